/*
 * Drives a 2D rigidbody through its own velocity, _speed. Move adds scaled input on each call.
 * FixedUpdate probes around the collider to set IsGrounded, applies gravity or clamping, and
 * writes _speed to the rigidbody. LateUpdate applies drag only on frames where Move received
 * nonzero input. A gravityScale of zero switches to free movement, with drag and clamping on y as
 * well.
 */
using UnityEngine;
using System;

public class LinearMotor: Motor
{
    public LayerMask Collision;
	public Collider2D Collider;
    [Range(0, 1)]
    public float Acceleration, Drag;
    public float JumpSpeed;
    public bool IsGrounded;
    Collider2D[] walls;
    public Vector2 _speed;
	public bool isMoving;
    private Vector2 extents;
    private Vector2 center;
    // Use this for initialization
    void Start ()
    {
        walls = new Collider2D[1];
    }

    void LateUpdate()
    {
        // Move sets isMoving and it is cleared right after, so drag applies on any frame without
        // input; for example, Drag 0.2 takes _speed.x from 10 to 8.
        if (!isMoving)
        {
            if (rigidbody2D.gravityScale == 0)
                _speed = Vector2.Lerp(_speed, Vector2.zero, Drag);
            else
                _speed.x = Mathf.Lerp(_speed.x, 0, Drag);
        }
        isMoving = false;
    }

    void FixedUpdate()
    {
        center = Collider.bounds.center.Flatten();
        extents = Collider.bounds.extents.Flatten();
        // The probe box spans 95% of the collider's width and runs from its center to 5% of the
        // half-height below its bottom edge.
        walls = Physics2D.OverlapAreaAll(center - extents.x * Vector2.right * 0.95f, center + extents.x * Vector2.right * 0.95f - extents.y * Vector2.up * 1.05f, Collision.value);
        IsGrounded = walls.Length > 0;
        
        _speed.x = Mathf.Clamp(_speed.x, -Speed.x, Speed.x);
        // A grounded body keeps upward speed, so a jump set before this step survives, but it
        // loses any downward speed.
        if (rigidbody2D.gravityScale == 0)
            _speed.y = Mathf.Clamp(_speed.y, -Speed.y, Speed.y);
        else if (!IsGrounded)
            _speed.y += Physics2D.gravity.y * Time.deltaTime * rigidbody2D.gravityScale;
        else
            _speed.y = Mathf.Clamp(_speed.y, 0, float.MaxValue);

        // This box covers 95% of the width and 80% of the height, shifted by one step of _speed;
        // any hit stops horizontal motion while gravity is on.
        walls = Physics2D.OverlapAreaAll(center + extents.x * Vector2.right * 0.95f + extents.y * 0.8f * Vector2.up + _speed * Time.deltaTime, center - extents.x * Vector2.right * 0.95f - extents.y * 0.8f * Vector2.up + _speed * Time.deltaTime, Collision.value);
        if (walls.Length > 0)
        {
            if (rigidbody2D.gravityScale != 0) _speed.x = 0;
        }
        rigidbody2D.velocity = _speed;
    }

    public override void Move(Vector2 direction)
    {
        direction.Scale(Speed);
        if (direction != Vector2.zero)
            isMoving = true;
        // Hits are written into walls, so the count cannot exceed that array's current length;
        // more than one hit skips acceleration.
        if (Physics2D.OverlapAreaNonAlloc((Collider.bounds.center).Flatten() + 0.95f * Collider.bounds.extents.Flatten() + direction * Acceleration * Time.deltaTime, Collider.bounds.center.Flatten() - 0.95f * Collider.bounds.extents.Flatten() + direction * Acceleration * Time.deltaTime, walls, Collision.value) > 1)
            return;
        _speed += direction * Acceleration;
    }

    public override void Jump(bool ignoreGround = false)
    {
        Jump(JumpSpeed, ignoreGround);
    }

    public void Jump(float jumpSpeed, bool ignoreGround = false)
    {
        // IsGrounded comes from the latest FixedUpdate.
        if (IsGrounded || ignoreGround)
        {
            jump(jumpSpeed);
        }
    }

    void jump(float speed)
    {
        _speed.y = speed;
    }
}
