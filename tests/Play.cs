using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the example's scene as a user would: frames, pads, and what is printed.
static class Play {

	public static StringWriter Output;

	public static List<Player> Players { get { return PlayerManager.Instance.Players; } }

	public static State Phase { get { return GameManager.Instance.Machine.CurrentState; } }

	// Builds the scene; the players are put out of the tokens' and powerups' way at the level's left end.
	public static void Start() {
		Output = new StringWriter();
		Console.SetOut(Output);
		UnityEngine.Random.seed = 7;
		Scene.Build();
		foreach (Transform position in PlayerManager.Instance.PlayerPositions)
			position.position = new Vector3(-11.3f, -5.5f, 0);
		Scene.Wait(0.1f);
	}

	// What was printed since the last call.
	public static string Printed() {
		string text = Output.ToString();
		Output.GetStringBuilder().Clear();
		return text;
	}

	// The pitches of the notes sent to the MIDI device since the last call.
	public static List<int> NotesOn() {
		return Regex.Matches(Printed(), @"MIDI note on Channel0 pitch (\d+)").Select(m => int.Parse(m.Groups[1].Value)).ToList();
	}

	// From the start, with every player out of the tokens' and powerups' way at the level's left end.
	public static void ToGrabWings() {
		Start();
		Scene.Wait(37);
		Assert.IsType<GrabWingsPhase>(Phase);
	}

	// Player 3 collects the wings, and grab sun begins.
	public static Player ToGrabSun() {
		ToGrabWings();
		Player winged = Players[2];
		while (!winged.HasWings)
			Collect<WingToken>(winged);
		Scene.Wait(GameManager.Instance.grabWings.AwardTime);
		return winged;
	}

	// Players 1 and 2 collect two suns each, and shoot sun begins.
	public static void ToShootSun() {
		while (!GameManager.Instance.IsShootSunPhase)
			Collect<SunToken>(Players[Players[0].SunTokens < 2 ? 0 : 1]);
		Scene.Wait(1.1f);
	}

	// The player touches the live token and, unless that made him a shooter, goes back where he was.
	public static void Collect<T>(Player p) where T : Component {
		Scene.Wait(0.8f);
		T token = UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().Single(t => t.collider2D.enabled);
		Vector3 away = p.transform.position;
		p.transform.position = token.transform.position;
		Scene.Wait(0.1f);
		if (!GameManager.Instance.IsShootSunPhase)
			p.transform.position = away;
	}

	public static void Press(int pad, bool a, bool b = false) {
		XInputDotNetPure.GamePad.States[pad].Buttons.A = a ? XInputDotNetPure.ButtonState.Pressed : XInputDotNetPure.ButtonState.Released;
		XInputDotNetPure.GamePad.States[pad].Buttons.B = b ? XInputDotNetPure.ButtonState.Pressed : XInputDotNetPure.ButtonState.Released;
	}

	public static void Stick(int pad, float x, float y) {
		XInputDotNetPure.GamePad.States[pad].ThumbSticks.Left = new XInputDotNetPure.GamePadThumbStick { X = x, Y = y };
	}
}
