/// <summary>
/// Names the two triggers; trailing Length equals their count, 2.
/// </summary>
public enum Trigger {
	Xbox_Right,
	Xbox_Left,

	Length
}
