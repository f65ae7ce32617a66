// The example program: plays the engine's part. It builds the scene, runs frames of 1/60 s, sets the
// pads from typed commands and clicks the test panels' buttons. The game's classes do all the rest.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using XInputDotNetPure;

public static class Program {

	public static void Main(string[] args) {
		// A seed from the first argument makes the random spawns repeat from run to run, given the
		// same commands.
		if (args.Length > 0)
			UnityEngine.Random.seed = int.Parse(args[0]);
		Scene.Build();
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
			// Null separators split on any whitespace and empty entries are dropped, so extra
			// spaces between words do no harm.
			string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length > 0 && !Run(words))
				Console.WriteLine("commands: wait S | press P B | release P B | stick P X Y | click Component.Method | quit");
		}
		EngineHost.Quit();
	}

	static bool Run(string[] words) {
		// The key joins the command and its word count, so "press 1 A" becomes "press 3"; a known
		// command with the wrong number of words falls through to false and the help line.
		switch (words[0] + " " + words.Length) {
			case "wait 2":
				Scene.Wait(Number(words[1]));
				PrintState();
				return true;
			case "press 3":
			case "release 3":
				// Pads are typed from 1 and stored from index 0.
				int pad = int.Parse(words[1]) - 1;
				// The buttons value is boxed once so that SetValue changes that one copy, which is
				// then written back to the pad; as a struct, setting a field on an unboxed value
				// through reflection would change a throwaway copy.
				object buttons = GamePad.States[pad].Buttons;
				// The button word must match a public field name exactly, such as A; any other
				// word returns false.
				FieldInfo button = typeof(GamePadButtons).GetField(words[2]);
				if (button == null)
					return false;
				button.SetValue(buttons, words[0] == "press" ? ButtonState.Pressed : ButtonState.Released);
				GamePad.States[pad].Buttons = (GamePadButtons)buttons;
				return true;
			case "stick 4":
				GamePad.States[int.Parse(words[1]) - 1].ThumbSticks.Left = new GamePadThumbStick { X = Number(words[2]), Y = Number(words[3]) };
				return true;
			case "click 2":
				return Click(words[1]);
		}
		return false;
	}

	/// <summary>
	/// Invariant culture reads a point as the decimal mark whatever the machine's locale; text that
	/// is not a number throws.
	/// </summary>
	static float Number(string word) {
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	// A panel's button: calls the method on the panel, then prints the notes of the panel's motifs.
	static bool Click(string target) {
		string[] parts = target.Split('.');
		// The component type is looked up by name in the game's own assembly, the one that holds
		// MotifController.
		Type type = typeof(MotifController).Assembly.GetType(parts[0]);
		UnityEngine.Object panel = type == null ? null : UnityEngine.Object.FindObjectOfType(type);
		// Only a public method with no parameters is taken, and only for a target with exactly one
		// dot whose panel exists in the scene.
		MethodInfo method = panel == null || parts.Length != 2 ? null : type.GetMethod(parts[1], Type.EmptyTypes);
		if (method == null)
			return false;
		method.Invoke(panel, null);
		// Every public field of type MotifBuilder is printed after the call, so a panel with two
		// motifs prints two lines.
		foreach (FieldInfo field in type.GetFields())
			if (field.FieldType == typeof(MotifBuilder))
				Console.WriteLine(Describe(((MotifBuilder)field.GetValue(panel)).motif));
		return true;
	}

	public static string Describe(Motif motif) {
		string[] names = { "C", "C#", "D", "D#", "E", "F", "F#", "G", "G#", "A", "A#", "B" };
		// Pitches index the twelve names from C at 0; a negative pitch prints as a rest.
		string text = motif.Name + " in " + names[motif.Key.Fundamental.Pitch] + " " + motif.Key.Mode + ":";
		foreach (Note n in motif.Notes)
			text += n.Pitch < 0 ? " rest" : string.Format(" {0}{1}/{2}", names[n.Pitch], n.Octave, n.Duration);
		return text;
	}

	static void PrintState() {
		GameManager game = GameManager.Instance;
		// Before any state has been entered, the phase prints as none.
		Console.WriteLine("time {0:0.00}  phase {1}  title alpha {2:0.00}  score notes \"{3}\"", Time.time,
			game.Machine.CurrentState == null ? "none" : game.Machine.CurrentState.GetType().Name,
			game.startup.TitleText.color.a, ScoreGenerator.Instance.ScoreNotes.text);
		PlayerManager players = PlayerManager.Instance;
		for (int i = 0; i < players.Players.Count; i++) {
			Player p = players.Players[i];
			Console.WriteLine("player {0} at {1}  wing tokens {2}  sun tokens {3}  {4}  score {5}", i + 1,
				p.transform.position.Flatten(), p.WingTokens, p.SunTokens, p.HasWings ? "wings" : "no wings", players.PlayerScoreText[i].text);
		}
		foreach (Type type in new[] { typeof(WingToken), typeof(SunToken), typeof(Powerup) })
			foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(type))
				Console.WriteLine("{0} at {1}", type.Name, ((Component)o).transform.position.Flatten());
	}
}
