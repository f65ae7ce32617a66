/*
 * Collectible that spins with a randomly drifting rotation. When collected, it tells
 * PowerupManager, then plays a 0.4-second expand-and-fade effect before destroying itself.
 */
using UnityEngine;
using System.Collections;

public class Powerup : MonoBehaviour {

	public GameObject CollectEffect;

	public FloatRange DirectionChangeTime;
	public float Acceleration;

	public float ExpansionAmount = 2;
	public float MaxVelocity;

	Vector3 rotationalVelocity;
	Vector3 accelerationDirection;

	Timer directionChange;

	void Start() {
        directionChange = new Timer(DirectionChangeTime.RandomSample(), false);
        directionChange.Restart();
        accelerationDirection = new Vector3(Random.value - 0.5f, Random.value - 0.5f, Random.value - 0.5f) * 2;
    }

	void Update() {
		// Each time the random interval from DirectionChangeTime runs out, a new direction with
		// components in -1 to 1 and a new interval are picked.
		if (directionChange.Percent() >= 1) {
            accelerationDirection = new Vector3(Random.value - 0.5f, Random.value - 0.5f, Random.value - 0.5f) * 2;

            directionChange.SetInterval(DirectionChangeTime.RandomSample());
            directionChange.Restart();
		}

		rotationalVelocity += Acceleration * accelerationDirection * Time.deltaTime;
		// Normalizing keeps the spin rate at MaxVelocity degrees per frame while only its axis
		// drifts.
		rotationalVelocity = rotationalVelocity.normalized * MaxVelocity;
		transform.Rotate(rotationalVelocity);
	}

	public void Collect() {
		PowerupManager.Instance.PowerupCollected();
		StartCoroutine(collect());
	}

	IEnumerator collect() {
		// Removing the collider first stops the powerup from being collected again during the
		// effect.
		Destroy(collider);
		CollectEffect.SetActive(true);
		Vector3 startScale = CollectEffect.transform.localScale;
		// An ExpansionAmount of 2 grows the effect to three times its start scale.
		Vector3 endScale = (1 + ExpansionAmount) * startScale;
		Color startColor = CollectEffect.renderer.material.color;
		Color endColor = startColor;
		endColor.a = 0;
		Material trailMat = transform.GetChild(1).GetComponent<TrailRenderer>().material;
		Color trailStart = trailMat.color;
		Color trailEnd = trailStart;
		trailEnd.a = 0;
		Timer t = new Timer(0.4f, false);
		while (t.Percent() < 1) {
			CollectEffect.transform.localScale = Vector3.Lerp(startScale, endScale, LerpUtility.HemiSpherical(t.Percent()));
			foreach (TrailRenderer tr in GetComponentsInChildren<TrailRenderer>()) {
				// Trail lifetime is 1 minus 1.5 times the eased progress.
				tr.time = 1f - LerpUtility.HemiSpherical(t.Percent()) * 1.5f;
			}
			CollectEffect.renderer.material.color = Color.Lerp(startColor, endColor, LerpUtility.HemiSpherical(t.Percent()));
			yield return 0;
		}
		Destroy(gameObject);
	}
}
