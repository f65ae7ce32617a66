/*
 * Holds a float range; RandomSample draws from it with Random.Range.
 */
using UnityEngine;

[System.Serializable]
public class FloatRange {

	public float Min;
	public float Max;

	public float RandomSample() {
		return Random.Range(Min, Max);
	}
}
