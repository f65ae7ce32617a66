/*
 * Builds a Motif from note and fragment data edited in the inspector when the scene starts. Each
 * transformation is exposed as a parameterless method for callers such as UI buttons. All methods
 * act on the motif field, which BuildMotif replaces.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MotifBuilder : MonoBehaviour {

	[Serializable]
	public class NoteInfo {
		public Note.PitchClass Pitch;
		public int Octave;
		public Note.Value Duration;
		public int Dots;
	}

	[Serializable]
	public class FragmentInfo {
		public int Start;
		public int End;
	}

	public Instrument Instrument;
	public Note.PitchClass Fundamental;
	public int FundamentalOctave = 3;
	public Key.Scale Mode;
	public List<NoteInfo> Notes;
    public List<FragmentInfo> Fragments;

    public Motif motif;

	void Start() {
		BuildMotif();
	}

	public void BuildMotif() {
		// Key reads only the fundamental's pitch and octave. Notes are entered as already
		// belonging to this mode and are not transformed.
		motif = new Motif(new Key(new Note(Fundamental, Note.Value.Whole, FundamentalOctave), this.Mode), this.Instrument);
		foreach (NoteInfo inf in Notes) {
			Note n = new Note(inf.Pitch, inf.Duration, inf.Octave);
			for (int i = 0; i < inf.Dots; ++i) {
				// Each dot adds half of the previous addition: a quarter with two dots lasts 1.75
				// beats.
				n.Dot();
			}
			motif.Notes.Add(n);
		}
        foreach (FragmentInfo info in Fragments) {
            motif.AddFragmentIndex(info.Start, info.End);
        }
        // Shifts all notes so the key's fundamental matches the instrument's fundamental.
        motif.ChangeInstrument(motif.Instrument);
        motif.Name = this.name;
	}

	public void PlayMotif() {
		StartCoroutine(SoundEngine.Instance.PlayMotif(motif));
	}

    public void AugmentMotif() {
		motif.Augment();
	}

	public void DiminishMotif() {
		motif.Diminish();
	}

	public void RetrogradeMotif() {
		motif.Retrograde();
	}

	public void InvertMotif() {
		motif.Invert();
	}

	public void SimpleInvertMotif() {
		motif.SimpleInvert();
	}

	public void TransposeMotifHalfStepUp() {
		motif.Transpose(1);
	}

	public void TransposeMotifHalfStepDown() {
		motif.Transpose(-1);
	}

	public void IncreaseMotifMode() {
		motif.ChangeMode(motif.Key.Mode + 1);
	}

	public void DecreaseMotifMode() {
		motif.ChangeMode(motif.Key.Mode - 1);
	}

}
