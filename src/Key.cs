/*
 * Holds a fundamental note and a mode as a table of semitone offsets for the seven scale degrees,
 * and rewrites lists of notes when the mode, fundamental or contour changes. SetMode rotates the
 * offset table. ChangeMode reduces each note to its degree, rotates the table, then rebuilds the
 * note. ChangeFundamental shifts all notes by the fundamental's distance, and Invert mirrors
 * degrees around the first note. Key is a struct, so changes made through a copy leave the
 * original untouched.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public struct Key {

    public enum Scale { Major = 0, Dorian, Phrygian, Lydian, Mixolydian, Minor, Locrian }

	public Note Fundamental;
	public Scale Mode;
    /// <summary>
    /// Semitone offset of each degree above the fundamental for the current mode; entry 0 is 0.
    /// </summary>
    public int[] halfSteps;

    public Key(Note fundamental, Scale mode = Scale.Major) {
        // Starts from the major table with Mode set to Major, so SetMode can rotate from a known
        // mode.
        halfSteps = new int[] { 0, 2, 4, 5, 7, 9, 11 };
        this.Fundamental = fundamental;
        Mode = Scale.Major;
        SetMode(mode);
    }

	public void SetMode(Scale newMode) {
        int selfIndex = (int) this.Mode;
        int newIndex = (int) newMode;
        int diff = ((newIndex - selfIndex) + 7) % 7;
        int fundamentalValue = halfSteps[diff];
        int[] newSteps = new int[halfSteps.Length];

        // Rotates the table by diff degrees and re-bases it on the new first degree, with wrapped
        // entries gaining 12. From Major to Dorian, diff is 1 and the base is 2, so
        // {0,2,4,5,7,9,11} becomes {0,2,3,5,7,9,10}. Index 0 stays 0 from array initialization.
        for (int i = 1; i < halfSteps.Length; ++i) {
            int t = (diff + i) / 7;
            newSteps[i] = halfSteps[(diff + i) % 7] + 12 * t - fundamentalValue;
        }
        halfSteps = newSteps;

        this.Mode = newMode;
    }

    public void ChangeMode(Scale newMode, List<Note> notes) {
        // Move each note down to the fundamental and store its degree index in the current mode.
        List<Tuple<int, int>> indeces = new List<Tuple<int, int>>();
        for (int i = 0; i < notes.Count; i++) {
            Note n = notes[i];
            // Adding 144 keeps the remainder non-negative when the note lies below the
            // fundamental. A pitch between two degrees maps to the higher one.
            int pitch = (n.Pitch - this.Fundamental.Pitch + 12 * 12) % 12;
            for (int j = 0; j < halfSteps.Length; j++) {
                if (pitch <= halfSteps[j]) {
                    pitch = j;
                    break;
                }
            }
            if (n.Pitch >= 0) {
                n.Transpose(-halfSteps[pitch]);
            }
            notes[i] = n;
            indeces.Add(new Tuple<int, int>(i, pitch));
        }

        // Change the mode.
        this.SetMode(newMode);

        // Now, interpret our motif based off of the new mode.
        foreach (Tuple<int, int> pair in indeces) {
            Note n = notes[pair.First];
            if (n.Pitch >= 0) {
                // Example: in C Major, E is degree 2 and is lowered 4 semitones to C. After
                // switching to Minor, whose table is {0,2,3,5,7,8,10}, it is raised 3 to E-flat.
                n.Transpose(halfSteps[pair.Second]);
            }
            notes[pair.First] = n;
        }
    }

    public void SetFundamental(Note newFund) {
        this.Fundamental = newFund;
    }

    public void ChangeFundamental(Note newFund, List<Note> notes) {
        // Difference in absolute semitones, octave included: moving the fundamental from C3 to D3
        // raises every note by 2.
        int transposeBy = newFund.IntValue - this.Fundamental.IntValue;
        for (int i = 0; i < notes.Count; i++) {
            Note n = notes[i];
            if (n.Pitch >= 0) {
                n.Transpose(transposeBy);
            }
            notes[i] = n;
        }
        SetFundamental(newFund);
    }

    public void Invert(List<Note> notes) {
        List<Tuple<Note, int>> indeces = new List<Tuple<Note, int>>();
        for (int i = 0; i < notes.Count; i++) {
            Note n = notes[i];
            // Find where this pitch was relative to our fundamental and what our current key is.
            int pitch = (n.Pitch - this.Fundamental.Pitch + 12) % 12;
            int degree = 0;
            while (degree < halfSteps.Length) {
                if (pitch == halfSteps[degree]) {
                    pitch = degree;
                    break;
                }
                degree++;
            }
            indeces.Add(new Tuple<Note, int>(n, pitch));
        }
        // An empty list fails here. The first note is the axis and stays unchanged.
        int originalPitch = indeces[0].Second;
        for (int i = 1; i < indeces.Count; ++i) {
            Tuple<Note, int> pair = indeces[i];

            // Get the octave delta
            int octave = (pair.First.IntValue - notes[0].IntValue) / 12;

            // Invert the note
            int pitch = originalPitch - (pair.Second - originalPitch);

            // Wraps the degree into 0 to 6, carrying whole octaves.
            while (pitch < 0) {
                pitch += 7;
                octave--;
            }
            while (pitch > 6) {
                pitch -= 7;
                octave++;
            }
            // The target is the first note plus the mirrored interval. In C Major with first note
            // E4 (degree 2), G4 (degree 4) maps to degree 0 in the same octave, so transposeBy is
            // 0 - 4 + 0 - 3 = -7, giving C4.
            int transposeBy = halfSteps[pitch] - halfSteps[originalPitch] + 12 * octave - (pair.First.IntValue - notes[0].IntValue);
            Note n = pair.First;
            n.Transpose(transposeBy);
            notes[i] = n;
        }
    }
}
