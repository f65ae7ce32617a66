// Stand-in for the gamepad library (namespace XInputDotNetPure): four pads whose state the host (the
// example program, or a test) sets; vibration keeps the two motor values and prints them.
using System;

namespace XInputDotNetPure {
	public enum PlayerIndex { One, Two, Three, Four }

	public enum ButtonState { Released, Pressed }

	public struct GamePadButtons {
		public ButtonState A, B, X, Y, LeftShoulder, RightShoulder, Back, Start, LeftStick, RightStick;
	}

	public struct GamePadThumbStick {
		public float X, Y;
	}

	public struct GamePadThumbSticks {
		public GamePadThumbStick Left, Right;
	}

	public struct GamePadTriggers {
		public float Left, Right;
	}

	public struct GamePadDPad {
		public ButtonState Up, Down, Left, Right;
	}

	public struct GamePadState {
		public bool IsConnected;
		public GamePadButtons Buttons;
		public GamePadThumbSticks ThumbSticks;
		public GamePadTriggers Triggers;
		public GamePadDPad DPad;
	}

	public static class GamePad {
		// The host's side: each pad's state, and its two motors.
		public static readonly GamePadState[] States = new GamePadState[4];
		public static readonly float[] LeftMotor = new float[4], RightMotor = new float[4];

		public static GamePadState GetState(PlayerIndex index) {
			return States[(int)index];
		}

		public static void SetVibration(PlayerIndex index, float leftMotor, float rightMotor) {
			LeftMotor[(int)index] = leftMotor;
			RightMotor[(int)index] = rightMotor;
			Console.WriteLine("pad {0} vibration {1} {2}", (int)index + 1, leftMotor, rightMotor);
		}
	}
}
