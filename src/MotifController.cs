/*
 * Forwards UI actions to a MotifBuilder one to one. Its Invert uses the chromatic
 * SimpleInvertMotif rather than the scale-based InvertMotif.
 */
using UnityEngine;

public class MotifController : MonoBehaviour {

	public MotifBuilder Motif;

	public void Play() {
		Motif.PlayMotif();
	}

	public void Augment() {
		Motif.AugmentMotif();
	}

	public void Diminish() {
		Motif.DiminishMotif();
	}

	public void Retrograde() {
		Motif.RetrogradeMotif();
	}

	public void Invert() {
		Motif.SimpleInvertMotif();
	}

	public void TransposeUp() {
		Motif.TransposeMotifHalfStepUp();
	}

	public void TransposeDown() {
		Motif.TransposeMotifHalfStepDown();
	}

	public void ModUp() {
		Motif.IncreaseMotifMode();
	}

	public void ModDown() {
		Motif.DecreaseMotifMode();
	}
}
