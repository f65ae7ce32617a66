/*
 * A sequence of notes in a key, played by an instrument, with inclusive index ranges (fragments)
 * into the note list. Transformations rewrite Notes in place and delegate pitch work to the Key
 * field. Because Key is a struct held in a field, changes made through it persist on the motif.
 * Fragment accessors copy ranges of notes out so motifs can be recombined.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Midi;

public class Motif {

    public string Name = "Motif";
    public int Tempo;
    public Key Key;
    public List<Note> Notes = new List<Note>();
    public List<Tuple<int, int>> Fragments = new List<Tuple<int, int>>();
    public Instrument Instrument;

    public Motif(Key key, Instrument instrument) {
        this.Key = key;
        this.Instrument = instrument;
    }

    /// <summary>
    /// Copies key, instrument, notes, fragments and name; the Note values go into this motif's own
    /// list.
    /// </summary>
    public Motif(Motif m) : this(m.Key, m.Instrument) {
        Notes.AddRange(m.Notes);
        Fragments.AddRange(m.Fragments);
        Name = m.Name;
    }

    #region Motif Modification

    public void Augment() {
        // Note is a struct, so each element is copied, changed and stored back. Calling
        // ScaleDuration on Notes[i] directly would change only a temporary copy.
        for (int i = 0; i < Notes.Count; i++) {
            Note n = Notes[i];
            n.ScaleDuration(2);
            Notes[i] = n;
        }
	}

	public void Diminish() {
        for (int i = 0; i < Notes.Count; i++) {
            Note n = Notes[i];
            n.ScaleDuration(0.5f);
            Notes[i] = n;
        }
	}

    public void Transpose(int halfsteps) {
        Note n = Key.Fundamental;
        // Moves the fundamental by halfsteps with octave carry, then shifts every note by the same
        // distance, so -12 drops everything one octave.
        n.Transpose(halfsteps);
        Key.ChangeFundamental(n, Notes);
    }

    public void Modulate(Key newKey) {
        Key.ChangeMode(newKey.Mode, Notes);
        Key.ChangeFundamental(newKey.Fundamental, Notes);
    }

    public void ChangeMode(Key.Scale newMode) {
        Key.ChangeMode(newMode, Notes);
    }

    public void ChangeInstrument(Instrument newInstrument) {
        Instrument = newInstrument;
        // Shifts notes so the key's fundamental matches the new instrument's fundamental, octave
        // included.
        Key.ChangeFundamental(newInstrument.Fundamental, Notes);
    }

    public void Retrograde() {
        Notes.Reverse();
    }

    public void SimpleInvert() {
        for (int i = 1; i < Notes.Count; i++) {
            Note n = Notes[i];
            // Chromatic mirror about the first note: with a first note of 60 and this one at 64,
            // it moves by -8 to 56.
            n.Transpose(2 * (Notes[0].IntValue - n.IntValue));
            Notes[i] = n;
        }
    }

    public void Invert() {
        Key.Invert(Notes);
    }

    public void Repeat() {
        int previousCount = Notes.Count;
        int previousFragments = Fragments.Count;
        // Appends the current notes after themselves, then adds each fragment's range shifted by
        // the old count. With 4 notes, (0,3) adds (4,7).
        Notes.AddRange(Notes);
        for (int i = 0; i < previousFragments; ++i) {
            Tuple<int, int> prevFragment = Fragments[i];
            prevFragment.First += previousCount;
            prevFragment.Second += previousCount;
            Fragments.Add(prevFragment);
        }
    }

    #endregion

    #region Self-Reference

    public void AddFragmentIndex(int start, int end) {
        Fragments.Add(new Tuple<int, int>(start, end));
    }

    public Motif ToMotif(List<Note> fragment) {
       // The given list itself becomes the new motif's Notes, not a copy, while fragments come
       // from this motif.
       return new Motif(this) { Notes = fragment };
    }

    public List<Note> GetFragment(int index) {
        List<Note> fragment = new List<Note>();
        int start = Fragments[index].First;
        // The end index is inclusive: fragment (2,4) yields three notes.
        while (start <= Fragments[index].Second) {
            fragment.Add(Notes[start]);
            ++start;
        }
        return fragment;
    }

    public List<Note> GetRandomFragment() {
        // The integer Range excludes its upper bound, so any existing index can be picked. An
        // empty Fragments list fails.
        return GetFragment(UnityEngine.Random.Range(0, Fragments.Count));
    }

    public List<Note> GetFragmentsBefore(int index) {
        List<Note> fragment = new List<Note>();
        // Joins fragments 0 to index - 1 in order, excluding index itself.
        for (int i = 0; i < index; ++i) {
            fragment.AddRange(GetFragment(i));
        }
        return fragment;
    }

    public List<Note> GetFragmentsAfter(int index) {
        List<Note> fragment = new List<Note>();
        for (int i = index + 1; i < Fragments.Count; ++i) {
            fragment.AddRange(GetFragment(i));
        }
        return fragment;
    }

    public List<Note> GetLastFragment() {
        return GetFragment(Fragments.Count - 1);
    }

    public void ChangeKey(Key newKey) {
        Key.ChangeFundamental(newKey.Fundamental, Notes);
        Key.ChangeMode(newKey.Mode, Notes);
    }

    #endregion
}
