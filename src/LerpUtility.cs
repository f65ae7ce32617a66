using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

/// <summary>
/// Easing curves (each 0 at 0 and 1 at 1) and coroutines that move a value along one over a timer.
/// </summary>
public static class LerpUtility {

	public static float Linear(float t) {
		return t;
	}

	/// <summary>
	/// Eases in and out: a quarter circle up to the middle, then one down from it.
	/// </summary>
	public static float Spherical(float t) {
		return t < 0.5f ? AntiHemiSpherical(2 * t) / 2 : 0.5f + HemiSpherical(2 * t - 1) / 2;
	}

	/// <summary>
	/// Eases out: a quarter circle, fast at first.
	/// </summary>
	public static float HemiSpherical(float t) {
		return Mathf.Sqrt(1 - (1 - t) * (1 - t));
	}

	/// <summary>
	/// Eases in: a quarter circle, slow at first.
	/// </summary>
	public static float AntiHemiSpherical(float t) {
		return 1 - Mathf.Sqrt(1 - t * t);
	}

	public static IEnumerator LerpColor(Text text, Color from, Color to, Timer timer, Func<float, float> curve) {
		return Lerp(timer, curve, p => text.color = Color.Lerp(from, to, p));
	}

	public static IEnumerator LerpScale(Transform transform, Vector3 from, Vector3 to, Timer timer, Func<float, float> curve) {
		return Lerp(timer, curve, p => transform.localScale = Vector3.Lerp(from, to, p));
	}

	public static IEnumerator LerpPosition(Transform transform, Vector3 from, Vector3 to, Timer timer, Func<float, float> curve) {
		return Lerp(timer, curve, p => transform.position = Vector3.Lerp(from, to, p));
	}

	static IEnumerator Lerp(Timer timer, Func<float, float> curve, Action<float> apply) {
		while (!timer.IsFinished()) {
			apply(curve(timer.Percent()));
			yield return 0;
		}
		apply(1);
	}
}
