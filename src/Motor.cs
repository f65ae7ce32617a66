/*
 * Base for movement components that Player drives with stick input and jump presses.
 */
using UnityEngine;

public abstract class Motor : MonoBehaviour {

	public Vector2 Speed;

	public abstract void Move(Vector2 direction);
	public abstract void Jump(bool ignore = false);
}
