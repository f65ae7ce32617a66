/*
 * Attaches to a Player and detaches when that player's controller reports B down; coroutines
 * either scale the explosion particles from 1 to 50 over 1.5 seconds, or grow and fade the sprite
 * before destroying the object.
 */
using UnityEngine;
using System.Collections;

public class Wings : MonoBehaviour {
	[HideInInspector]
	public Player Player;
	public SpriteRenderer Visuals;
	public ParticleSystem Explosion;
	public float FlightSpeed;
	public int ExtraJumps;
	private int remainingJumps;

	// Update is called once per frame
	void Update () {
		if(Player != null && Player.Controller.BButtonDown) {
			Drop();
		}
	}

	public void Pickup(Player p, Vector3 position) {
		Player = p;
		// Parenting to the player's transform makes the wings move with the player.
		transform.parent = p.gameObject.transform;
		transform.position = position;
	}

	public void Drop() {
		Player = null;
		transform.parent = null;
	}

	public IEnumerator Explode() {
		Vector3 start = Vector3.one;
		Vector3 end = 50 * start;
		Explosion.Play();
		// Yielding the started coroutine waits for the scaling to finish before the particles
		// stop.
		yield return StartCoroutine(LerpUtility.LerpScale(Explosion.transform, start, end, new Timer(1.5f, false), LerpUtility.Linear));
		Explosion.Stop();
	}

	public IEnumerator Melt() {
		Timer t = new Timer(2f, false);
		Color startColor = Visuals.color;
		Color endColor = startColor.Transparent();
		// Not yielded, so the scaling runs alongside the fade loop below.
		StartCoroutine(LerpUtility.LerpScale(transform, transform.localScale, 2 * transform.localScale, new Timer(2f, false), LerpUtility.HemiSpherical));
		while(!t.IsFinished()) {
			Visuals.color = Color.Lerp(startColor, endColor, LerpUtility.HemiSpherical(t.Percent()));
			yield return 0;
		}
		Destroy(gameObject);
	}
}
