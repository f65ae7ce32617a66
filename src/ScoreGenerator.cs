/*
 * Generates the background music as one coroutine per game phase, each started by a public Score
 * method that first stops whatever score is running. Each phase plays MotifBuilder material
 * through SoundEngine, choosing variations at random with the weights in the probability arrays.
 * Update reacts to token pickups by swapping instruments and, in the sun phase, by filling
 * leftPlayer and rightPlayer and merging their motifs with the sun motif. The phases depend on one
 * another: the wings score builds duplicatedPlayerMotifs, the sun score builds wingCombinedMotif
 * and clears both slots, and the shoot score uses all of these.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ScoreGenerator : Singleton<ScoreGenerator>
{
	public MotifBuilder WingsMotif;
	public MotifBuilder SunMotif;
	public List<MotifBuilder> PlayerMotifs;

	public Text ScoreNotes;
	public Transform NotesPosition;

	private StoppableCoroutine currentScore;

	private int leftPlayer;
	private int rightPlayer;

	/// <summary>
	/// Each five-entry array feeds elaborate in case order: sequence, fragment, transpose, change
	/// mode, plain play. Entries are taken cumulatively, so player_grabWingsPhase gives chances of
	/// 0%, 20%, 30%, 10% and 40%.
	/// </summary>
	private float[] player_grabWingsPhase = new float[] {0, 0.2f, 0.3f, 0.1f, 0.4f};
	private float[] wingsPlayer_grabWingsPhase = new float[] {0.2f, 0.2f, 0.2f, 0.2f, 0.2f};
	private float[] wingCombination_grabSunPhase = new float[] {0.2f, 0.2f, 0.2f, 0.2f, 0.2f};
	private float[] player_grabSunPhase = new float[] {0, 0.4f, 0.2f, 0.2f, 0.2f};

	/// <summary>
	/// Sun-phase weights, indexed like PlayerManager's player list. A player gets 0.2 once they
	/// hold a sun token, and any probability left over plays the combined wings motif.
	/// </summary>
	float[] sunsPhaseProbs;

	private float gap = 0.5f;

	List<Motif> duplicatedPlayerMotifs;
	/// <summary>
	/// The wings-phase pick and the pick before it. oldRand starts at -1, so the first pick is
	/// unrestricted.
	/// </summary>
	int rand;
	int oldRand = -1;

	Motif wingCombinedMotif;

	Motif[] combinations;

	IEnumerator Start()
	{
		// Waits one frame before changing modes, so these changes run after the first frame's
		// Start calls.
		yield return 0;
		sunsPhaseProbs = new float[4];


		SunMotif.motif.ChangeMode(Key.Scale.Phrygian);
		PlayerMotifs[1].motif.ChangeMode(Key.Scale.Mixolydian);
	}

	void Update()
	{
		if (GameManager.Instance.IsGrabWingsPhase)
		{
			for (int i = 0; i < PlayerManager.Instance.Players.Count; i++)
			{
				Player player = PlayerManager.Instance.Players[i];
				// The instrument comparison makes the swap happen once per player rather than
				// every frame. duplicatedPlayerMotifs must already exist; grabWingsScore creates
				// it before its first yield.
				if (player.WingTokens > 0 && duplicatedPlayerMotifs[i].Instrument != WingsMotif.Instrument)
				{
					duplicatedPlayerMotifs[i].ChangeInstrument(WingsMotif.Instrument);
				}
			}
		}
		else if (GameManager.Instance.IsGrabSunsPhase)
		{
			for (int i = 0; i < PlayerManager.Instance.Players.Count; i++)
			{
				Player player = PlayerManager.Instance.Players[i];
				// Players holding wings are skipped. Anyone else with a sun token switches to the
				// sun instrument and joins the weighted draw in grabSunScore.
				if (!player.HasWings && player.SunTokens > 0 && duplicatedPlayerMotifs[i].Instrument != SunMotif.Instrument)
				{
					duplicatedPlayerMotifs[i].ChangeInstrument(SunMotif.Instrument);
					sunsPhaseProbs[i] = 0.2f;
				}

				// A player reaching exactly two sun tokens takes the first empty slot, left before
				// right, and their motif is merged with the sun motif. The checks against both
				// slots stop the merge from repeating on later frames, and once both slots are
				// filled no one else is merged.
				if (!player.HasWings && player.SunTokens == 2 && leftPlayer != i && rightPlayer != i && (leftPlayer < 0 || rightPlayer < 0))
				{
					if (leftPlayer < 0)
						leftPlayer = i;
					else if (rightPlayer < 0)
						rightPlayer = i;
					Debug.Log("Sun thing");
					duplicatedPlayerMotifs[i] = MotifCoordinator.Instance.Combine(duplicatedPlayerMotifs[i], SunMotif.motif, false);
				}
			}
		}
		else if (GameManager.Instance.IsShootSunPhase)
		{

		}
	}

	public void StartupScore()
	{
		// Stops the running score and any nested coroutines it started before starting the new
		// one. The other Score methods follow the same pattern and also interrupt SoundEngine,
		// which this one does not.
		if (currentScore != null)
		{
			currentScore.Stop();
			StopAllCoroutines();
		}
		currentScore = new StoppableCoroutine(startupScore());
		StartCoroutine(currentScore);
	}

	IEnumerator startupScore()
	{
		// Plays each player motif once, in list order, waiting for each to finish.
		foreach (MotifBuilder motif in PlayerMotifs)
		{
			Debug.Log(motif.name);
			yield return StartCoroutine(SoundEngine.Instance.PlayMotif(motif.motif));
		}
		PlayerMotifs[leftPlayer].motif.ChangeMode(Key.Scale.Lydian);
		PlayerMotifs[rightPlayer].motif.ChangeMode(Key.Scale.Phrygian);
	}

	public void GrabWingsScore()
	{
		if (currentScore != null)
		{
			currentScore.Stop();
			StopAllCoroutines();
			SoundEngine.Instance.Interrupt();
		}
		currentScore = new StoppableCoroutine(grabWingsScore());
		StartCoroutine(currentScore);
	}

	private IEnumerator grabWingsScore()
	{
		// Builds a new Motif from each builder's motif. Later phases index this list by player
		// position and change its entries, not the builders' motifs.
		duplicatedPlayerMotifs = new List<Motif>();
		foreach (MotifBuilder m in PlayerMotifs)
		{
			duplicatedPlayerMotifs.Add(new Motif(m.motif));
		}

		while (true)
		{
			// Redraws until the index differs from the previous pick, so the same motif never
			// plays twice in a row.
			do
			{
				rand = Random.Range(0, duplicatedPlayerMotifs.Count);
			}
			while (rand == oldRand);

			// The on-screen label names the motif being played and takes its colour from
			// MotifCoordinator by that name.
			ScoreNotes.text = duplicatedPlayerMotifs[rand].Name;
			ScoreNotes.color = MotifCoordinator.Instance.GetMotifColor(ScoreNotes.text);

			yield return StartCoroutine(elaborate(duplicatedPlayerMotifs[rand], player_grabWingsPhase));

			oldRand = rand;
		}
	}

	public void AwardWingsScore()
	{
		if (currentScore != null)
		{
			currentScore.Stop();
			StopAllCoroutines();
			SoundEngine.Instance.Interrupt();
		}
		currentScore = new StoppableCoroutine(awardWingsScore());
		StartCoroutine(currentScore);
	}

	private IEnumerator awardWingsScore()
	{
		ScoreNotes.text = WingsMotif.name;
		ScoreNotes.color = MotifCoordinator.Instance.GetMotifColor(ScoreNotes.text);
		yield return StartCoroutine(SoundEngine.Instance.PlayMotif(WingsMotif.motif));
	}

	public void GrabSunScore()
	{
		if (currentScore != null)
		{
			currentScore.Stop();
			StopAllCoroutines();
			SoundEngine.Instance.Interrupt();
		}
		for (int i = 0; i < sunsPhaseProbs.Length; i++)
			sunsPhaseProbs[i] = 0f;
		leftPlayer = -1;
		rightPlayer = -1;
		currentScore = new StoppableCoroutine(grabSunScore());
		StartCoroutine(currentScore);
	}

	private IEnumerator grabSunScore()
	{
		int wingedIndex = PlayerManager.Instance.Players.IndexOf(GameManager.Instance.WingedPlayer);
		// Merges the winged player's motif with a new Motif built from the wings motif. This needs
		// duplicatedPlayerMotifs from the wings phase.
		wingCombinedMotif = MotifCoordinator.Instance.Combine(duplicatedPlayerMotifs[wingedIndex], new Motif(WingsMotif.motif), false);

		while (true)
		{
			// Cumulative draw over sunsPhaseProbs. With weights 0.2, 0.2, 0, 0, a draw of 0.3
			// stops at index 1 (running total 0.4), while a draw of 0.5 passes every entry and
			// falls through to the combined wings motif below.
			float prob = 0;
			float rand = Random.value;
			for (int i = 0; i < sunsPhaseProbs.Length; i++)
			{
				prob += sunsPhaseProbs[i];
				if (rand < prob)
				{
					ScoreNotes.text = duplicatedPlayerMotifs[i].Name;
					ScoreNotes.color = MotifCoordinator.Instance.GetMotifColor(ScoreNotes.text);

					yield return StartCoroutine(elaborate(duplicatedPlayerMotifs[i], player_grabSunPhase));
					// Leaves the for loop once the motif has played. rand is then below prob, so
					// the wings branch is skipped.
					break;
				}
			}
			if (rand >= prob)
			{
				ScoreNotes.text = wingCombinedMotif.Name;
				ScoreNotes.color = MotifCoordinator.Instance.GetMotifColor(ScoreNotes.text);

				yield return StartCoroutine(elaborate(wingCombinedMotif, wingCombination_grabSunPhase));
			}
		}
	}

	/// <summary>
	/// Plays one random variation of a new Motif built from motif. The case is chosen by
	/// subtracting each probs entry in turn from a single draw, and if the entries sum to less than
	/// one, the leftover range plays nothing. For a fragment (isFrag true) the fragment case is
	/// skipped but its entry is still subtracted, so a draw in that range turns negative and lands
	/// in the transpose case.
	/// </summary>
	private IEnumerator elaborate(Motif motif, float[] probs, bool isFrag = false)
	{
		Motif dupMotif = new Motif(motif);
		float rand = Random.value;
		if (rand < probs[0])
		{
			// One to three steps, because the integer Random.Range excludes its upper bound.
			yield return StartCoroutine(sequence(dupMotif, Random.Range(1, 4)));
			yield break;
		}
		rand -= probs[0];

		if (!isFrag && rand < probs[1])
		{
			if (!isFrag)
			{
				// Recurses once on a random fragment with isFrag set, so the fragment is varied
				// itself but never fragmented again.
				Motif frag = dupMotif.ToMotif(dupMotif.GetRandomFragment());
				yield return StartCoroutine(elaborate(frag, probs, true));
				yield break;
			}
			else
			{
				//Play pattern with fragment
				yield return StartCoroutine(sequence(dupMotif, Random.Range(1, 4)));
				yield break;
			}
		}
		rand -= probs[1];
		if (rand < probs[2])
		{
			Debug.Log("Change keys!");
			// Transposes by a value from -5 to 4.
			dupMotif.Transpose(Random.Range(-5, 5));
			yield return StartCoroutine(SoundEngine.Instance.PlayMotif(dupMotif));
			yield break;
		}
		rand -= probs[2];
		if (rand < probs[3])
		{
			Debug.Log("Change modes!");
			Key.Scale newMode = motif.Key.Mode;
			// Retries until the mode differs from the source motif's mode, drawing from the values
			// 0 to 6 cast to Key.Scale.
			while (newMode == motif.Key.Mode)
			{
				newMode = (Key.Scale) Random.Range(0, 7);
			}

			dupMotif.ChangeMode(newMode);
			yield return StartCoroutine(SoundEngine.Instance.PlayMotif(dupMotif));

			yield break;
		}
		rand -= probs[3];
		if (rand < probs[4])
		{
			yield return StartCoroutine(SoundEngine.Instance.PlayMotif(dupMotif));
		}

		yield break;
	}

	public void ShootSunScore()
	{
		if (currentScore != null)
		{
			currentScore.Stop();
			StopAllCoroutines();
			SoundEngine.Instance.Interrupt();
		}
		currentScore = new StoppableCoroutine(shootSunScore());
		StartCoroutine(currentScore);
		ScoreNotes.text = "Overlaps";
		ScoreNotes.color = MotifCoordinator.Instance.GetMotifColor(ScoreNotes.text);
	}

	private IEnumerator shootSunScore()
	{
		while (true)
		{
			float rand = Random.value;

			// The combined wings motif is mutated on every loop. Then one of four equal-chance
			// cases picks which sun player's motif joins it and which of the two is passed first
			// to Overlap.
			mutateMotif(wingCombinedMotif);

			if (rand < 0.25f)
			{
				// leftPlayer and rightPlayer must both have been filled during the sun phase,
				// because here they index duplicatedPlayerMotifs.
				mutateMotif(duplicatedPlayerMotifs[leftPlayer]);
				combinations = MotifCoordinator.Instance.Overlap(wingCombinedMotif, duplicatedPlayerMotifs[leftPlayer], Random.value > 0.5f);
			}
			else if (rand < 0.5f)
			{
				mutateMotif(duplicatedPlayerMotifs[rightPlayer]);
				combinations = MotifCoordinator.Instance.Overlap(wingCombinedMotif, duplicatedPlayerMotifs[rightPlayer], Random.value > 0.5f);
			}
			else if (rand < 0.75f)
			{
				mutateMotif(duplicatedPlayerMotifs[leftPlayer]);
				combinations = MotifCoordinator.Instance.Overlap(duplicatedPlayerMotifs[leftPlayer], wingCombinedMotif, Random.value > 0.5f);
			}
			else
			{
				mutateMotif(duplicatedPlayerMotifs[rightPlayer]);
				combinations = MotifCoordinator.Instance.Overlap(duplicatedPlayerMotifs[rightPlayer], wingCombinedMotif, Random.value > 0.5f);
			}

			// The first part starts without waiting and the loop waits only for the second, so the
			// two parts sound together and the second one paces the loop.
			StartCoroutine(SoundEngine.Instance.PlayMotif(combinations[0]));
			yield return StartCoroutine(SoundEngine.Instance.PlayMotif(combinations[1]));
		}
	}

	/// <summary>
	/// Chooses one of four equal-chance outcomes: transpose by -5 to 4, switch to a different mode,
	/// do both, or (for draws of 0.75 and up) change nothing.
	/// </summary>
	void mutateMotif(Motif m)
	{
		float rand = Random.value;
		if (rand < 0.25f)
		{
			//transpose
			m.Transpose(Random.Range(-5, 5));
		}
		else if (rand < 0.5f)
		{
			//change mode
			Key.Scale newMode = m.Key.Mode;
			while (newMode == m.Key.Mode)
				newMode = (Key.Scale) Random.Range(0, 7);
			m.ChangeMode(newMode);
		}
		else if (rand < 0.75f)
		{
			//change mode and transpose
			m.Transpose(Random.Range(-5, 5));
			Key.Scale newMode = m.Key.Mode;
			while (newMode == m.Key.Mode)
				newMode = (Key.Scale) Random.Range(0, 7);
			m.ChangeMode(newMode);
		}
	}

	public void ShootingSunScore(bool hit)
	{
		if (currentScore != null)
		{
			currentScore.Stop();
			StopAllCoroutines();
			SoundEngine.Instance.Interrupt();
		}
		currentScore = new StoppableCoroutine(shootingSunScore(hit));
		StartCoroutine(currentScore);
	}

	private IEnumerator shootingSunScore(bool hit)
	{
		// A hit plays the sun motif in Lydian and a miss plays it in Minor.
		Motif dupSun = new Motif(SunMotif.motif);
		if (hit)
			dupSun.ChangeMode(Key.Scale.Lydian);
		else
			dupSun.ChangeMode(Key.Scale.Minor);

		ScoreNotes.text = SunMotif.name;
		ScoreNotes.color = MotifCoordinator.Instance.GetMotifColor(ScoreNotes.text);

		yield return StartCoroutine(SoundEngine.Instance.PlayMotif(dupSun));
	}

	/// <summary>
	/// Plays motif once per step, moving its key by one scale degree of the starting key each time.
	/// The semitone offset comes from halfSteps plus 12 for every 8 steps, and the mode moves up by
	/// the same number of steps. It changes the key of the motif passed in, which elaborate
	/// supplies as dupMotif.
	/// </summary>
	private IEnumerator sequence(Motif motif, int steps)
	{
		int[] halfSteps = motif.Key.halfSteps;
		Key startKey = motif.Key;
		// For the 1 to 3 steps elaborate passes, i runs from 1 to steps and stepIndex equals i.
		int i = (int) Mathf.Sign(steps);


		while (i <= Mathf.Abs(steps))
		{
			int stepIndex = (int) Mathf.Sign(steps) * i;

			//Finding proper number of halfsteps to modulate by
			int halfIndex = (stepIndex + halfSteps.Length * i) % halfSteps.Length;

			// halfIndex is stepIndex wrapped into halfSteps; adding halfSteps.Length * i keeps the
			// sum non-negative before the modulo. With a 7-entry table, step 2 reads halfSteps[2]
			// and adds no octave, since 2 / 8 is 0 in integer division.
			int halfs = halfSteps[halfIndex] + (stepIndex / 8) * 12;
               
			//Setting fundamental of our new key
			Note curFund = startKey.Fundamental;               
			curFund.Transpose(halfs);
			Key curKey = startKey;
			curKey.SetFundamental(curFund);

			//Setting proper mode for new key
			int mode = (int) startKey.Mode;
			// The mode moves by the same count as the degree, so step 2 from mode 0 gives mode 2.
			mode += stepIndex;

			curKey.SetMode((Key.Scale) mode);


			motif.ChangeKey(curKey);

			yield return StartCoroutine(SoundEngine.Instance.PlayMotif(motif));
			i++;
		}
	}
}
