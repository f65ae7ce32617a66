/// <summary>
/// Names eleven controller buttons; trailing Length equals that count, 11.
/// </summary>
public enum Button {
	Xbox_A, 
	Xbox_B,
	Xbox_X,
	Xbox_Y,
	Xbox_RightBumper,
	Xbox_LeftBumper,
	Xbox_Start,
	Xbox_Back,
	Xbox_Home,
	Xbox_AnalogLeft,
	Xbox_AnalogRight,
	
	Length
}
