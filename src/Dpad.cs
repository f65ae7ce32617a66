/// <summary>
/// Names four directional pad directions; Length equals their count, 4.
/// </summary>
public enum Dpad {
	Xbox_Left,
	Xbox_Right,
	Xbox_Up,
	Xbox_Down,

	Length
}
