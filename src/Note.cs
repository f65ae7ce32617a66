/*
 * A pitch class with an octave and a duration in beats, where Pitch -1 is silence. Duration in
 * beats is 2^(2 - Value): whole is 4, quarter 1, sixteenth 0.25. dotDuration tracks what the next
 * dot adds, and Duration's setter, Dot and ScaleDuration keep it in step.
 */
using UnityEngine;

[System.Serializable]
public struct Note {

    public enum PitchClass { C = 0, CSharp = 1, Dflat = 1, D = 2, DSharp = 3, EFlat = 3, E = 4, F = 5, FSharp = 6, GFlat = 6, G = 7, GSharp = 8, AFlat = 8, A = 9, ASharp = 10, BFlat = 10, B = 11, Silence = -1 }
    public enum Value { Whole = 0, Half = 1, Quarter = 2, Eighth = 3, Sixteenth = 4 }

    public int Pitch;
    public int Octave;
    float _duration;
    public float Duration {
        get { return _duration; }
        set {
            _duration = value;
            dotDuration = _duration * 0.5f;
        }
    }
    /// <summary>
    /// Half of what the last dot added, or half the base duration before any dot.
    /// </summary>
    float dotDuration;

    public int IntValue {
        // Absolute semitone number: A in octave 4 is 57.
        get { return 12 * Octave + Pitch; }
    }

    public static Note RandomNote {
        get {
            // The integer Random.Range excludes its upper bound, so pitches cover C to B and
            // durations Whole to Eighth.
            return new Note((PitchClass) Random.Range((int)PitchClass.C, (int)PitchClass.B + 1), (Value) Random.Range((int) Value.Whole, (int) Value.Sixteenth), 4);
        }
    }

    public Note(int pitch, float duration, int octave = 4) {
        this.Pitch = pitch;
        this.Duration = duration;
        this.Octave = octave;
	}

    public Note(Note.PitchClass pitch, Note.Value duration, int octave = 4) : this((int) pitch, Mathf.Pow(2, (2 - (int) duration)), octave) { }

	public Note(Note other) {
		Pitch = other.Pitch;
		Octave = other.Octave;
		Duration = other.Duration;
		// Set after Duration because the setter resets dotDuration, which would lose a dotted
		// note's state.
		dotDuration = other.dotDuration;
	}

    public void SetDuration(Note.Value duration) {
        this.Duration = Mathf.Pow(2, (2 - (int) duration));
    }

    public void SetPitch(Note.PitchClass pitch) {
        this.Pitch = (int) pitch;
    }

    public void Dot() {
        _duration += dotDuration;
        dotDuration *= 0.5f;
    }

    /// <summary>
    /// Transpose the note the given amount of halfsteps.
    /// </summary>
    /// <param name="halfsteps">The number of halfsteps to transpose the note by.</param>
    public void Transpose(int halfsteps) {
        if (Pitch >= 0) {
            Pitch += halfsteps;
            // Wraps into 0 to 11, carrying octaves: A-sharp (10) in octave 4 raised 5 becomes
            // D-sharp (3) in octave 5. Silence stays unchanged.
            while (Pitch < 0) {
                Pitch += 12;
                Octave--;
            }
            while (Pitch > 11) {
                Pitch -= 12;
                Octave++;
            }
        }
    }

    /// <summary>
    /// Scale the duration of the note by a given factor.
    /// </summary>
    /// <param name="scale">The duration scale factor.</param>
    public void ScaleDuration(float scale) {
        // Bypasses the setter so dotDuration scales too and later dots keep the same proportion.
        this._duration *= scale;
        dotDuration *= scale;
    }
}
