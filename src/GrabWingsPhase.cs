/*
 * Runs the wings phase: entry zeroes every player's wing tokens and spawns one token. Each pickup
 * is counted; at TokensForWings a player gets wings at their WingPosition and becomes the winged
 * player, and AwardTime seconds later the sun phase begins. Below that count, another token
 * spawns.
 */
using UnityEngine;
using System.Collections;

public class GrabWingsPhase : State
{
	public int TokensForWings;
	public Wings WingsPrefab;
	public float AwardTime;

	public override IEnumerator OnEnter()
	{
		foreach (Player p in PlayerManager.Instance.Players)
		{
			p.WingTokens = 0;
		}
		ScoreGenerator.Instance.GrabWingsScore();
		TokenManager.Instance.SpawnWingToken();
		yield break;
	}

	public void CollectedToken(WingToken w, Player p)
	{
		p.WingTokens++;
		if (p.WingTokens >= TokensForWings)
		{
			p.GiveWings((Wings) Instantiate(WingsPrefab, p.WingPosition.position, Quaternion.identity));
			GameManager.Instance.WingedPlayer = p;
			ScoreGenerator.Instance.AwardWingsScore();
			StartCoroutine(awardWings());
		}
		else
		{
			TokenManager.Instance.SpawnWingToken();
		}
	}

	private IEnumerator awardWings()
	{
		yield return new WaitForSeconds(AwardTime);
		yield return StartCoroutine(Machine.SwitchState(GameManager.Instance.grabSun));
	}
}
