/*
 * While otherPlayer is set, pressing B replaces its velocity with velocity.Flatten() and pushes it
 * up with ThrowForce × 1000.
 */
using UnityEngine;

public class PlayerThrow : MonoBehaviour {

	public Player Player;
	public float ThrowForce;
	public Rigidbody otherPlayer;

	void Start() {
		
	}

	void Update() {
		if (otherPlayer != null) {
			if (Player.Controller.BButtonDown) {
				otherPlayer.velocity = otherPlayer.velocity.Flatten();
    			otherPlayer.AddForce(Vector3.up * ThrowForce * 1000);
			}
		}
	}
}
