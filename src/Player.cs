/*
 * Player character that moves through whichever Motor is in Movement, using its controller's stick
 * and A button. It switches between walking, flying and sun movement by changing motor speed and
 * gravity. Start records the walking speed and gravity so WalkingMovement can restore them.
 */
using UnityEngine;

public class Player : MonoBehaviour {

    [HideInInspector]
	public AController Controller;
	public SpriteRenderer Visuals;
	public LinearMotor NormalMovement;
	public Motor Movement;
	public Transform WingPosition;
	public int WingTokens;
    public int SunTokens;

	public bool HasWings { get { return Wings != null; } }
	public Wings Wings;

	Vector2 originalSpeed;
	float originalGravity;

	// Use this for initialization
	void Start() {
		originalSpeed = Movement.Speed;
		originalGravity = rigidbody2D.gravityScale;
		WingTokens = 0;
        SunTokens = 0;
	}

	// Update is called once per frame
	void Update() {
		Movement.Move(Controller.LeftStick);
		if (Controller.AButtonDown) {
			Movement.Jump();
		}
	}

	public void DisableMovement() {
		this.enabled = false;
		// Kinematic stops physics from moving the body while input is off.
		rigidbody2D.isKinematic = true;
		Movement.enabled = false;
	}

	public void EnableMovement() {
		this.enabled = true;
		rigidbody2D.isKinematic = false;
		Movement.enabled = true;
	}

	public void FlyingMovement() {
		Movement.Speed = new Vector2(Wings.FlightSpeed, Wings.FlightSpeed);
		rigidbody2D.gravityScale = 0;
	}

    public void SunMovement() {
        // Horizontal speed is 0, and vertical speed takes the original horizontal speed.
        Movement.Speed = new Vector2(0, originalSpeed.x);
        rigidbody2D.gravityScale = 0;
    }

	public void WalkingMovement() {
		NormalMovement.enabled = true;
		// Switches back to the walking motor, since other code may have replaced Movement.
		Movement = NormalMovement;
		Movement.Speed = originalSpeed;
		rigidbody2D.gravityScale = originalGravity;
	}

	public void GiveWings(Wings w) {
        Wings = w;
		Wings.Pickup(this, WingPosition.position);
		FlyingMovement();
	}

	public void DropWings() {
		Wings.Drop();
		Wings = null;
		WalkingMovement();
	}

	void OnTriggerEnter2D(Collider2D other) {
		// The Powerup layer collects the powerup; the Player layer does nothing.
		switch (LayerMask.LayerToName(other.gameObject.layer)) {
			case "Powerup":
				other.GetComponent<Powerup>().Collect();
				break;
			case "Player":
				break;
		}
	}
}
