/// <summary>
/// Names the two analog sticks; Length equals their count, 2.
/// </summary>
public enum Analog {
	Xbox_Right,
	Xbox_Left,

	Length
}
