using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MusicRuleTests {

	static Note N(Note.PitchClass pitch, int octave, Note.Value duration = Note.Value.Quarter) {
		return new Note(pitch, duration, octave);
	}

	static List<Note> Notes(params Note[] notes) {
		return new List<Note>(notes);
	}

	static IEnumerable<int> Values(IEnumerable<Note> notes) {
		return notes.Select(n => n.IntValue);
	}

	[Fact]
	public void SetModeGivesEachModesStepsFromAnyMode() {
		int[][] steps = {
			new[] { 0, 2, 4, 5, 7, 9, 11 }, new[] { 0, 2, 3, 5, 7, 9, 10 }, new[] { 0, 1, 3, 5, 7, 8, 10 }, new[] { 0, 2, 4, 6, 7, 9, 11 },
			new[] { 0, 2, 4, 5, 7, 9, 10 }, new[] { 0, 2, 3, 5, 7, 8, 10 }, new[] { 0, 1, 3, 5, 6, 8, 10 }
		};
		Key key = new Key(N(Note.PitchClass.C, 4), Key.Scale.Locrian);
		for (int mode = 0; mode < 7; mode++) {
			Assert.Equal(steps[mode], new Key(N(Note.PitchClass.C, 4), (Key.Scale)mode).halfSteps);
			key.SetMode((Key.Scale)mode);
			Assert.Equal(steps[mode], key.halfSteps);
		}
	}

	[Fact]
	public void ChangeModeAndChangeFundamentalMoveNotesWithinTheKeyAndBack() {
		List<Note> notes = Notes(N(Note.PitchClass.C, 4), N(Note.PitchClass.E, 4), N(Note.PitchClass.B, 4), N(Note.PitchClass.D, 5));
		List<int> original = Values(notes).ToList();
		Key key = new Key(N(Note.PitchClass.C, 4));

		key.ChangeMode(Key.Scale.Minor, notes);
		Assert.Equal(new[] { 48, 51, 58, 62 }, Values(notes));
		key.ChangeMode(Key.Scale.Major, notes);
		Assert.Equal(original, Values(notes));

		key.ChangeFundamental(N(Note.PitchClass.D, 4), notes);
		Assert.Equal(original.Select(v => v + 2), Values(notes));
		Assert.Equal(Note.PitchClass.D, (Note.PitchClass)key.Fundamental.Pitch);
		key.ChangeFundamental(N(Note.PitchClass.C, 4), notes);
		Assert.Equal(original, Values(notes));
	}

	[Fact]
	public void InvertMirrorsTheDegreesAroundTheFirstNote() {
		List<Note> notes = Notes(N(Note.PitchClass.C, 4), N(Note.PitchClass.E, 4), N(Note.PitchClass.G, 4), N(Note.PitchClass.B, 4));

		new Key(N(Note.PitchClass.C, 4)).Invert(notes);

		Assert.Equal(Values(Notes(N(Note.PitchClass.C, 4), N(Note.PitchClass.A, 3), N(Note.PitchClass.F, 3), N(Note.PitchClass.D, 3))), Values(notes));
	}

	[Fact]
	public void NoteDurationsAreBeatsAndEachDotAddsHalfTheLast() {
		Assert.Equal(new[] { 4f, 2f, 1f, 0.5f, 0.25f }, new[] { Note.Value.Whole, Note.Value.Half, Note.Value.Quarter, Note.Value.Eighth, Note.Value.Sixteenth }.Select(v => N(Note.PitchClass.C, 4, v).Duration));
		Note n = N(Note.PitchClass.C, 4);
		n.Dot();
		Assert.Equal(1.5f, n.Duration);
		n.Dot();
		Assert.Equal(1.75f, n.Duration);
		n.ScaleDuration(2);
		Assert.Equal(3.5f, n.Duration);
	}

	[Fact]
	public void TransposeCarriesAcrossOctavesAndLeavesSilence() {
		Note n = N(Note.PitchClass.B, 4);
		n.Transpose(1);
		Assert.Equal(new[] { 0, 5 }, new[] { n.Pitch, n.Octave });
		n.Transpose(-13);
		Assert.Equal(new[] { 11, 3 }, new[] { n.Pitch, n.Octave });
		n.Transpose(26);
		Assert.Equal(new[] { 1, 6 }, new[] { n.Pitch, n.Octave });
		Note rest = N(Note.PitchClass.Silence, 4);
		rest.Transpose(3);
		Assert.Equal(-1, rest.Pitch);
	}

	static Motif MotifOf(int count, params int[] fragments) {
		Motif m = new Motif(new Key(N(Note.PitchClass.C, 4)), null);
		for (int i = 0; i < count; i++)
			m.Notes.Add(N(Note.PitchClass.C, 4 + i));
		for (int i = 0; i < fragments.Length; i += 2)
			m.AddFragmentIndex(fragments[i], fragments[i + 1]);
		return m;
	}

	[Fact]
	public void RepeatAddsTheNotesAgainWithTheirFragmentsShifted() {
		Motif m = MotifOf(3, 0, 1, 2, 2);
		m.Repeat();
		Assert.Equal(new[] { 4, 5, 6, 4, 5, 6 }, m.Notes.Select(n => n.Octave));
		Assert.Equal(new[] { 0, 1, 2, 2, 3, 4, 5, 5 }, m.Fragments.SelectMany(f => new[] { f.First, f.Second }));
	}

	[Fact]
	public void FragmentsAreReadByIndexBeforeAndAfter() {
		Motif m = MotifOf(5, 0, 1, 2, 2, 3, 4);
		Assert.Equal(new[] { 6 }, m.GetFragment(1).Select(n => n.Octave));
		Assert.Equal(new[] { 4, 5, 6 }, m.GetFragmentsBefore(2).Select(n => n.Octave));
		Assert.Equal(new[] { 6, 7, 8 }, m.GetFragmentsAfter(0).Select(n => n.Octave));
		Assert.Equal(new[] { 7, 8 }, m.GetLastFragment().Select(n => n.Octave));
	}

	[Fact]
	public void CombineJoinsAsFirstFragmentToBsLastAsTwoFragments() {
		EngineHost.Reset();
		MotifCoordinator coordinator = new GameObject("Motifs").AddComponent<MotifCoordinator>();
		Motif a = MotifOf(3, 0, 0, 1, 2), b = MotifOf(4, 0, 1, 2, 3);

		Motif combined = coordinator.Combine(a, b);

		Assert.Equal(new[] { 4, 6, 7 }, combined.Notes.Select(n => n.Octave));
		Assert.Equal(new[] { 0, 0, 1, 2 }, combined.Fragments.SelectMany(f => new[] { f.First, f.Second }));
		Assert.Equal(new[] { 2, 3 }, new[] { b.Fragments[1].First, b.Fragments[1].Second });
	}

	[Fact]
	public void OverlapPutsTheSecondMotifInTheFirstsKeyOrAHalfStepAbove() {
		EngineHost.Reset();
		MotifCoordinator coordinator = new GameObject("Motifs").AddComponent<MotifCoordinator>();
		Motif a = MotifOf(2, 0, 1), b = MotifOf(2, 0, 1);
		b.ChangeKey(new Key(N(Note.PitchClass.E, 4), Key.Scale.Dorian));

		Motif[] consonant = coordinator.Overlap(a, b, true);
		Motif[] dissonant = coordinator.Overlap(a, b, false);

		Assert.Equal(a.Key.Fundamental.IntValue, consonant[1].Key.Fundamental.IntValue);
		Assert.Equal(a.Key.Mode, consonant[1].Key.Mode);
		Assert.Equal(a.Key.Fundamental.IntValue + 1, dissonant[1].Key.Fundamental.IntValue);
		Assert.Equal(4, consonant[1].Notes.Count);
	}
}

public class StateMachineTests {

	class LoggedState : State {
		public List<string> Log;

		public override IEnumerator OnEnter() {
			Log.Add(name + " enter");
			yield return new WaitForSeconds(0.1f);
			Log.Add(name + " entered");
		}

		public override void OnUpdate() {
			if (Log.Last() != name + " update")
				Log.Add(name + " update");
		}

		public override IEnumerator OnExit() {
			Log.Add(name + " exit");
			yield return new WaitForSeconds(0.1f);
		}
	}

	[Fact]
	public void ASwitchExitsThenEntersAndNothingUpdatesWhileItSwitches() {
		EngineHost.Reset();
		List<string> log = new List<string>();
		LoggedState a = new GameObject("a").AddComponent<LoggedState>(), b = new GameObject("b").AddComponent<LoggedState>();
		a.Log = b.Log = log;
		StateMachine machine = new StateMachine();

		foreach (LoggedState next in new[] { a, b }) {
			a.StartCoroutine(machine.SwitchState(next));
			for (int i = 0; i < 20; i++) {
				machine.Update();
				EngineHost.Step(Scene.FrameTime);
			}
		}

		Assert.Equal(new[] { "a enter", "a entered", "a update", "a exit", "b enter", "b entered", "b update" }, log);
	}
}
