// The game's one scene, built in code as the engine would load it: its objects, their inspector
// values and prefabs. Art is blank: a sprite's colour stands for it.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XInputDotNetPure;

public static class Scene {
	/// <summary>
	/// These are layer numbers; masks are built from them as 1 &lt;&lt; layer, so Ground 8 gives
	/// 256 and Wings 11 gives 2048.
	/// </summary>
	public const int GroundLayer = 8, PlayerLayer = 9, PowerupLayer = 10, WingsLayer = 11;
	/// <summary>
	/// One frame is 1/60 s; Wait turns seconds into a whole count of these frames.
	/// </summary>
	public const float FrameTime = 1 / 60f;

	public static void Build() {
		// The host is reset first, so building again starts from an empty world.
		EngineHost.Reset();
		EngineHost.LayerNames[0] = "Default";
		EngineHost.LayerNames[GroundLayer] = "Ground";
		EngineHost.LayerNames[PlayerLayer] = "Player";
		EngineHost.LayerNames[PowerupLayer] = "Powerup";
		EngineHost.LayerNames[WingsLayer] = "Wings";
		// Every pad starts connected; its other values keep their defaults until a command changes
		// them.
		for (int i = 0; i < GamePad.States.Length; i++)
			GamePad.States[i] = new GamePadState { IsConnected = true };

		// The level: a floor from x -12 to 12 with its top at y -6, and a wall at each side.
		Solid("Floor", new Vector3(0, -6.5f, 0), new Vector2(26, 1));
		// Each wall is 1 wide and centred at x ±12.5, so its inner face meets the floor's end at
		// ±12; at 14 high, it spans y -7 to 7.
		Solid("Left Wall", new Vector3(-12.5f, 0, 0), new Vector2(1, 14));
		Solid("Right Wall", new Vector3(12.5f, 0, 0), new Vector2(1, 14));

		Make("Input").AddComponent<InputManager>();

		PlayerManager players = Make("Players").AddComponent<PlayerManager>();
		players.PlayerPrefab = PlayerPrefab();
		players.PlayerPositions = new Transform[4];
		players.PlayerScoreText = new Text[4];
		for (int i = 0; i < 4; i++) {
			// Start positions fall at x -6, -2, 2 and 6, at y -5.5: half a unit above the floor's
			// top, where a player's 1-unit box stands on it.
			players.PlayerPositions[i] = Make("Player Position " + (i + 1), new Vector3(-6 + 4 * i, -5.5f, 0)).transform;
			players.PlayerScoreText[i] = Label("Score " + (i + 1), "0");
		}

		TokenManager tokens = Make("Tokens").AddComponent<TokenManager>();
		tokens.WingsTokenPrefab = WingTokenPrefab();
		tokens.SunTokenPrefab = SunTokenPrefab();
		tokens.SpawnBounds = Make("Spawn Bounds").transform;
		// Both spawn areas are triggers 20 wide, from x -10 to 10, so they mark space without
		// blocking: the walk area spans y -5.5 to -5 just over the floor, and the jump area spans
		// y -4 to -3.
		Box(Make("Walk Area", new Vector3(0, -5.25f, 0), tokens.SpawnBounds), new Vector2(20, 0.5f), true);
		Box(Make("Jump Area", new Vector3(0, -3.5f, 0), tokens.SpawnBounds), new Vector2(20, 1), true);

		// Program numbers are General MIDI numbers counted from 0: piano 0, flute 73, trumpet 56.
		Instrument piano = MakeInstrument("Piano", 0, Note.PitchClass.C);
		Instrument flute = MakeInstrument("Flute", 73, Note.PitchClass.G);
		Instrument trumpet = MakeInstrument("Trumpet", 56, Note.PitchClass.D);

		ScoreGenerator score = Make("Score").AddComponent<ScoreGenerator>();
		// Each motif is built on C4 whatever its mode; fragment numbers pair up, so 0, 2, 3, 5
		// gives the fragments 0 to 2 and 3 to 5.
		score.PlayerMotifs = new List<MotifBuilder> {
			Motif("Player 1", piano, Key.Scale.Major, "C4q E4q G4h C4e D4e E4q", 0, 2, 3, 5),
			Motif("Player 2", piano, Key.Scale.Dorian, "D4q F4e A4e D4h C4q A4q", 0, 3, 4, 5),
			Motif("Player 3", piano, Key.Scale.Lydian, "F4e G4e A4q C4q B4h F4q", 0, 2, 3, 5),
			Motif("Player 4", piano, Key.Scale.Minor, "A4h G4q E4q C4q. D4e A4h", 0, 1, 2, 5)
		};
		score.WingsMotif = Motif("Wings", flute, Key.Scale.Major, "C4e D4e E4e G4e C4q G4q E4h", 0, 3, 4, 6);
		score.SunMotif = Motif("Sun", trumpet, Key.Scale.Mixolydian, "C4q C4e G4e F4q E4q C4h", 0, 2, 3, 5);
		score.ScoreNotes = Label("Score Notes", "");

		Make("Sound").AddComponent<SoundEngine>().Tempo = 120;
		Make("Motifs").AddComponent<MotifCoordinator>();

		GameObject game = Make("Game");
		GameManager manager = game.AddComponent<GameManager>();
		// The phases are components on the Game object itself, and GameManager moves between them
		// on this machine.
		manager.Machine = new StateMachine();
		manager.startup = game.AddComponent<StartupPhase>();
		manager.startup.TitleText = Label("Title", "Wings and Suns");
		manager.grabWings = game.AddComponent<GrabWingsPhase>();
		// Three wing tokens earn the wings, and the sun phase follows three seconds later.
		manager.grabWings.TokensForWings = 3;
		manager.grabWings.AwardTime = 3;
		manager.grabWings.WingsPrefab = WingsPrefab();
		manager.grabSun = game.AddComponent<GrabSunPhase>();
		manager.shootSun = game.AddComponent<ShootSunPhase>();
		// This is a layer mask, not a layer number: 1 << 11 is 2048.
		manager.shootSun.WingsLayer = 1 << WingsLayer;
		// The shooters stand at x -10.5 and 10.5, y -3, just inside the walls' inner faces at ±12
		// and three units above the floor.
		manager.shootSun.ShooterPosition = new[] { Make("Left Shooter", new Vector3(-10.5f, -3, 0)).transform, Make("Right Shooter", new Vector3(10.5f, -3, 0)).transform };
		// The particles are a prefab and stay inactive until copied.
		GameObject particles = Prefab("Sun Beam Particles");
		particles.AddComponent<ParticleSystem>();
		manager.shootSun.SunBeamParticles = particles;
		GameObject sunLine = Make("Sun Line");
		manager.shootSun.SunLine = sunLine.AddComponent<ImprovedLineRenderer>();
		// The wrapper drives a LineRenderer on the same object and remembers the ends and width it
		// sets.
		manager.shootSun.SunLine.Line = sunLine.AddComponent<LineRenderer>();

		PowerupManager powerups = Make("Powerups").AddComponent<PowerupManager>();
		powerups.PowerupPrefab = PowerupPrefab();
		// Two powerups are kept active. They spawn in a 3D box 20 wide and 0.5 high on the walk
		// strip with no depth, so every spawn point has z 0.
		powerups.ActivePowerups = 2;
		powerups.SpawnRange = Make("Powerup Range", new Vector3(0, -5.25f, 0)).AddComponent<BoxCollider>();
		powerups.SpawnRange.size = new Vector3(20, 0.5f, 0);

		// The two test panels, each on motifs of its own.
		GameObject panel = Make("Motif Panel");
		panel.AddComponent<MotifController>().Motif = Motif("Panel Motif", piano, Key.Scale.Major, "C4q E4q G4q C4h", 0, 1, 2, 3);
		GameObject multiPanel = Make("Multi Motif Panel");
		MotifBuilder first = Motif("Motif A", piano, Key.Scale.Major, "C4q D4q E4q G4q", 0, 1, 2, 3);
		MotifBuilder second = Motif("Motif B", flute, Key.Scale.Major, "E4e F4e G4q A4q B4q", 0, 2, 3, 4);
		MultiMotifController multi = multiPanel.AddComponent<MultiMotifController>();
		multi.motif1 = first;
		multi.motif2 = second;
	}

	/// <summary>
	/// Runs frames for the given game seconds.
	/// </summary>
	public static void Wait(float seconds) {
		// Seconds are rounded to whole frames: 1.5 s gives 90 steps, 0.005 s rounds to 0 and runs
		// none, and a negative time also runs none.
		for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
			EngineHost.Step(FrameTime);
	}

	static Player PlayerPrefab() {
		GameObject go = Prefab("Player");
		go.layer = PlayerLayer;
		Player player = go.AddComponent<Player>();
		player.Visuals = go.AddComponent<SpriteRenderer>();
		// This solid 1 by 1 box is also handed to the motor below as its collider.
		BoxCollider2D box = Box(go, new Vector2(1, 1), false);
		go.AddComponent<Rigidbody2D>();
		LinearMotor motor = go.AddComponent<LinearMotor>();
		motor.Collider = box;
		// The motor collides only with layer 8, the ground; the Player layer set above is not in
		// its mask.
		motor.Collision = 1 << GroundLayer;
		motor.Acceleration = 0.5f;
		motor.Drag = 0.3f;
		motor.JumpSpeed = 8;
		motor.Speed = new Vector2(6, 0);
		player.NormalMovement = motor;
		player.Movement = motor;
		// The wing anchor is a child 0.75 above the player's centre; wings granted in the wings
		// phase are created at its position.
		player.WingPosition = Make("Wing Position", new Vector3(0, 0.75f, 0), go.transform).transform;
		return player;
	}

	static Wings WingsPrefab() {
		GameObject go = Prefab("Wings");
		go.layer = WingsLayer;
		Wings wings = go.AddComponent<Wings>();
		wings.Visuals = Sprite(go, new Color(1, 1, 1, 1));
		// The wings' box is a trigger 2 wide, on the Wings layer that the shoot phase's mask
		// selects.
		Box(go, new Vector2(2, 0.5f), true);
		wings.Explosion = Make("Explosion", Vector3.zero, go.transform).AddComponent<ParticleSystem>();
		wings.FlightSpeed = 6;
		return wings;
	}

	static WingToken WingTokenPrefab() {
		GameObject go = Prefab("Wing Token");
		WingToken token = go.AddComponent<WingToken>();
		token.WingVisual = Sprite(go, new Color(0.85f, 0.9f, 1, 1));
		// StartColor copies the sprite colour set just above, so the token and its start colour
		// begin the same.
		token.StartColor = token.WingVisual.color;
		token.EndColor = new Color(0.6f, 0.7f, 1, 1);
		token.GrowPercent = 0.2f;
		Box(go, new Vector2(1, 1), true);
		return token;
	}

	static SunToken SunTokenPrefab() {
		GameObject go = Prefab("Sun Token");
		SunToken token = go.AddComponent<SunToken>();
		token.SunVisual = Sprite(go, new Color(1, 0.85f, 0.2f, 1));
		token.StartColor = token.SunVisual.color;
		token.EndColor = new Color(1, 0.5f, 0.1f, 1);
		Box(go, new Vector2(1, 1), true);
		return token;
	}

	static GameObject PowerupPrefab() {
		GameObject go = Prefab("Powerup");
		go.layer = PowerupLayer;
		Powerup powerup = go.AddComponent<Powerup>();
		Box(go, new Vector2(0.6f, 0.6f), true);
		// The collect effect is a child that stays inactive until something turns it on.
		powerup.CollectEffect = Make("Collect Effect", Vector3.zero, go.transform);
		powerup.CollectEffect.AddComponent<SpriteRenderer>();
		powerup.CollectEffect.SetActive(false);
		Make("Trail", Vector3.zero, go.transform).AddComponent<TrailRenderer>().time = 1;
		powerup.DirectionChangeTime = new FloatRange { Min = 1, Max = 3 };
		powerup.Acceleration = 1;
		powerup.MaxVelocity = 90;
		return go;
	}

	static Instrument MakeInstrument(string name, int program, Note.PitchClass fundamental) {
		Instrument instrument = Make(name).AddComponent<Instrument>();
		instrument.MidiInstrument = (Midi.Instrument)program;
		// Each instrument's fundamental is a whole note in octave 5 of the given pitch class.
		instrument.Fundamental = new Note(fundamental, Note.Value.Whole, 5);
		return instrument;
	}

	// Notes as "C4q": pitch, octave, duration (w h q e s), a dot for each dot; fragments as start, end pairs.
	static MotifBuilder Motif(string name, Instrument instrument, Key.Scale mode, string notes, params int[] fragments) {
		MotifBuilder builder = Make(name).AddComponent<MotifBuilder>();
		builder.Instrument = instrument;
		builder.Fundamental = Note.PitchClass.C;
		builder.FundamentalOctave = 4;
		builder.Mode = mode;
		builder.Notes = new List<MotifBuilder.NoteInfo>();
		foreach (string n in notes.Split(' ')) {
			// For "C4q." the pitch is C from the first letter, the octave is 4 from the one digit
			// after it, the duration is the index of q in "whqes", which is 2, and each character
			// after the third counts as a dot, giving 1.
			builder.Notes.Add(new MotifBuilder.NoteInfo {
				Pitch = (Note.PitchClass)Enum.Parse(typeof(Note.PitchClass), n.Substring(0, 1)),
				Octave = n[1] - '0',
				Duration = (Note.Value)"whqes".IndexOf(n[2]),
				Dots = n.Length - 3
			});
		}
		builder.Fragments = new List<MotifBuilder.FragmentInfo>();
		// Numbers are taken as start, end pairs; an odd count reads past the array and throws.
		for (int i = 0; i < fragments.Length; i += 2)
			builder.Fragments.Add(new MotifBuilder.FragmentInfo { Start = fragments[i], End = fragments[i + 1] });
		return builder;
	}

	static GameObject Make(string name, Vector3 position = new Vector3(), Transform parent = null) {
		GameObject go = new GameObject(name);
		go.transform.position = position;
		go.transform.parent = parent;
		return go;
	}

	/// <summary>
	/// A prefab is an inactive object in the scene, kept as a template to be copied.
	/// </summary>
	static GameObject Prefab(string name) {
		GameObject go = Make(name);
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// A solid is a non-trigger box on the Ground layer, the layer the players' motors collide
	/// with.
	/// </summary>
	static void Solid(string name, Vector3 position, Vector2 size) {
		GameObject go = Make(name, position);
		go.layer = GroundLayer;
		Box(go, size, false);
	}

	/// <summary>
	/// Trigger boxes report overlaps without blocking, while solid ones block.
	/// </summary>
	static BoxCollider2D Box(GameObject go, Vector2 size, bool trigger) {
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	static SpriteRenderer Sprite(GameObject go, Color color) {
		SpriteRenderer sprite = go.AddComponent<SpriteRenderer>();
		sprite.color = color;
		return sprite;
	}

	static Text Label(string name, string text) {
		Text label = Make(name).AddComponent<Text>();
		label.text = text;
		return label;
	}
}
