using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using XInputDotNetPure;
using Xunit;

public class GameTests {

	[Fact]
	public void StartupFadesTheTitleInPlaysEachPlayersMotifFadesItOutAndGrabWingsBegins() {
		Play.Start();
		UnityEngine.UI.Text title = GameManager.Instance.startup.TitleText;
		Scene.Wait(2.5f);
		Assert.Equal(1, title.color.a);
		List<int> motifs = ScoreGenerator.Instance.PlayerMotifs.SelectMany(m => m.motif.Notes).Select(n => n.IntValue).ToList();

		Scene.Wait(34);

		Assert.Equal(motifs, Play.NotesOn().Take(motifs.Count));
		Assert.Equal(0, title.color.a);
		Assert.IsType<GrabWingsPhase>(Play.Phase);
	}

	[Fact]
	public void APlayerWhoTouchesEnoughWingTokensGetsWingsFliesAndGrabSunBegins() {
		Play.ToGrabWings();

		// Each turn of the score plays one player's motif, or a fragment of it, in one form.
		ScoreGenerator score = ScoreGenerator.Instance;
		string playing = score.ScoreNotes.text;
		List<int> turns = new List<int>();
		for (int frame = 0; frame < 30 / Scene.FrameTime; frame++) {
			Scene.Wait(Scene.FrameTime);
			if (score.ScoreNotes.text != playing) {
				playing = score.ScoreNotes.text;
				turns.Add(0);
			}
			int notes = Play.NotesOn().Count;
			if (turns.Count > 0)
				turns[turns.Count - 1] += notes;
		}
		Assert.All(turns, notes => Assert.InRange(notes, 1, score.PlayerMotifs[0].motif.Notes.Count));

		Player p = Play.Players[2];
		for (int i = 1; i <= 3; i++) {
			Play.Collect<WingToken>(p);
			Assert.Equal(i, p.WingTokens);
			Assert.Equal(i == 3, p.HasWings);
		}

		p.transform.position = new Vector3(-11.3f, 0, 0);
		Scene.Wait(1);
		Assert.Equal(0, p.transform.position.y, 2);
		Play.Stick(2, 0, 1);
		Scene.Wait(0.5f);
		Assert.True(p.transform.position.y > 1);

		Scene.Wait(2);
		Assert.IsType<GrabSunPhase>(Play.Phase);
	}

	[Fact]
	public void TwoPlayersWithoutWingsWhoReachTwoSunsBecomeTheShooters() {
		Play.ToGrabSun();
		Assert.IsType<GrabSunPhase>(Play.Phase);
		Play.Printed();

		Play.ToShootSun();

		// The score recombines each shooter's motif with the sun's once, when he is chosen.
		Assert.Equal(2, Regex.Matches(Play.Printed(), "Sun thing").Count);

		Assert.IsType<ShootSunPhase>(Play.Phase);
		Assert.Equal(GameManager.Instance.shootSun.ShooterPosition[0].position.x, Play.Players[0].transform.position.x);
		Assert.Equal(GameManager.Instance.shootSun.ShooterPosition[1].position.x, Play.Players[1].transform.position.x);
	}

	// The shooters lock with A while the winged player is where the test puts him.
	static Player Shoot(float heightAboveBeam) {
		Player winged = Play.ToGrabSun();
		Play.ToShootSun();
		float beam = GameManager.Instance.shootSun.SunLine.GetPosition(0).y;
		winged.transform.position = new Vector3(0, winged.transform.position.y + beam + heightAboveBeam - winged.Wings.transform.position.y, 0);
		Play.Press(0, true);
		Play.Press(1, true);
		Scene.Wait(0.2f);
		Play.Press(0, false);
		Play.Press(1, false);
		return winged;
	}

	[Fact]
	public void ABeamThroughTheWingsMeltsThemAndTheShootersScore() {
		Player winged = Shoot(0);
		Wings wings = winged.Wings;
		Scene.Wait(6);

		Assert.Equal(new[] { "1", "1", "0", "0" }, PlayerManager.Instance.PlayerScoreText.Select(t => t.text));
		Assert.False(winged.HasWings);
		Assert.True(wings == null);
		Assert.IsType<GrabWingsPhase>(Play.Phase);
	}

	[Fact]
	public void ABeamThatMissesGivesTheWingedPlayerThePoint() {
		Player winged = Shoot(3);
		Scene.Wait(6);

		Assert.Equal(new[] { "0", "0", "1", "0" }, PlayerManager.Instance.PlayerScoreText.Select(t => t.text));
		Assert.True(winged.HasWings);
		Assert.IsType<GrabSunPhase>(Play.Phase);
	}

	[Fact]
	public void TheStickWalksAndAJumpsOnlyFromTheGround() {
		Play.Start();
		Player p = Play.Players[0];
		Play.Stick(0, 1, 0);
		Scene.Wait(0.5f);
		Play.Stick(0, 0, 0);
		Assert.True(p.transform.position.x > -9.8f);

		Play.Press(0, true);
		Scene.Wait(0.4f);
		Play.Press(0, false);
		Scene.Wait(0.1f);
		Play.Press(0, true);
		float peak = p.transform.position.y;
		for (int i = 0; i < 120; i++) {
			Scene.Wait(Scene.FrameTime);
			peak = System.Math.Max(peak, p.transform.position.y);
		}

		Assert.InRange(peak, -3f, -2f);
		Assert.Equal(-5.5f, p.transform.position.y, 3);
	}

	[Fact]
	public void TheMotifPanelPlaysItsMotifAndChangesItAsTheButtonSays() {
		Play.Start();
		Scene.Wait(16);
		MotifController panel = (MotifController)Object.FindObjectOfType(typeof(MotifController));
		List<Note> before = new List<Note>(panel.Motif.motif.Notes);
		Play.NotesOn();

		panel.Play();
		Scene.Wait(2);
		Assert.Equal(before.Select(n => n.IntValue), Play.NotesOn());

		panel.Augment();
		panel.TransposeUp();
		Assert.Equal(before.Select(n => n.Duration * 2), panel.Motif.motif.Notes.Select(n => n.Duration));
		Assert.Equal(before.Select(n => n.IntValue + 1), panel.Motif.motif.Notes.Select(n => n.IntValue));
	}

	[Fact]
	public void TheTwoMotifPanelPlaysAsFirstFragmentThenBsLastAndOverlapsTwoMotifs() {
		Play.Start();
		Scene.Wait(16);
		MultiMotifController panel = (MultiMotifController)Object.FindObjectOfType(typeof(MultiMotifController));
		Motif a = panel.motif1.motif, b = panel.motif2.motif;
		Play.NotesOn();

		panel.Combine();
		Scene.Wait(3);
		List<int> played = Play.NotesOn();
		// Whichever comes first, the two fragments are played in one key: compare the intervals.
		List<int> aThenB = a.GetFragment(0).Select(n => n.IntValue).Concat(b.GetLastFragment().Select(n => n.IntValue - b.Key.Fundamental.IntValue + a.Key.Fundamental.IntValue)).ToList();
		List<int> bThenA = b.GetFragment(0).Select(n => n.IntValue).Concat(a.GetLastFragment().Select(n => n.IntValue - a.Key.Fundamental.IntValue + b.Key.Fundamental.IntValue)).ToList();
		Assert.Contains(played.Select(p => p - played[0]).ToList(), new[] { aThenB.Select(p => p - aThenB[0]).ToList(), bThenA.Select(p => p - bThenA[0]).ToList() });

		panel.Overlap();
		Assert.Equal(2, Play.NotesOn().Count);
		Scene.Wait(10);
		Assert.Contains(2 + Play.NotesOn().Count, new[] { a.Notes.Count + 2 * b.Notes.Count, b.Notes.Count + 2 * a.Notes.Count });
	}

	[Fact]
	public void PowerupsSpawnInTheRangeAndOneTouchedIsCollectedAndReplaced() {
		Play.Start();
		Bounds range = PowerupManager.Instance.SpawnRange.bounds;
		Powerup[] spawned = Object.FindObjectsOfType(typeof(Powerup)).Cast<Powerup>().ToArray();
		Assert.Equal(PowerupManager.Instance.ActivePowerups, spawned.Length);
		Assert.All(spawned, s => Assert.InRange(s.transform.position.x, range.min.x, range.max.x));

		Vector3 away = Play.Players[0].transform.position;
		Play.Players[0].transform.position = spawned[0].transform.position;
		Scene.Wait(Scene.FrameTime);
		Play.Players[0].transform.position = away;
		Scene.Wait(0.5f);

		Powerup[] now = Object.FindObjectsOfType(typeof(Powerup)).Cast<Powerup>().ToArray();
		Assert.True(spawned[0] == null);
		Assert.Equal(2, now.Length);
	}

	[Fact]
	public void APadGivesOneFrameButtonDownsTheStickAndVibratesInItsPattern() {
		Play.Start();
		AController controller = Play.Players[0].Controller;
		Play.Press(0, true, true);
		Play.Stick(0, 0.5f, -1);
		int aDowns = 0, bDowns = 0;
		for (int i = 0; i < 10; i++) {
			Scene.Wait(Scene.FrameTime);
			aDowns += controller.AButtonDown ? 1 : 0;
			bDowns += controller.BButtonDown ? 1 : 0;
		}
		Assert.Equal(1, aDowns);
		Assert.Equal(1, bDowns);
		Assert.Equal(new Vector2(0.5f, -1), controller.LeftStick);

		controller.Vibrate(1, 0.8f, VibrationPattern.ShortRepeat);
		Assert.Equal(0.8f, GamePad.LeftMotor[0]);
		Scene.Wait(controller.shortRepeat + Scene.FrameTime);
		Assert.Equal(0, GamePad.LeftMotor[0]);
		Scene.Wait(controller.pause);
		Assert.Equal(0.8f, GamePad.RightMotor[0]);
		Scene.Wait(1);
		Assert.Equal(0, GamePad.RightMotor[0]);
	}

	[Fact]
	public void BThrowsTheOtherPlayersBodyUpward() {
		Play.Start();
		PlayerThrow thrower = Play.Players[0].gameObject.AddComponent<PlayerThrow>();
		thrower.Player = Play.Players[0];
		thrower.ThrowForce = 1;
		thrower.otherPlayer = Play.Players[1].gameObject.AddComponent<Rigidbody>();
		Play.Press(0, false, true);

		Scene.Wait(0.1f);

		Assert.True(thrower.otherPlayer.velocity.y > 0);
	}
}
