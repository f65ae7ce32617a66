/*
 * Runs the sun phase: entry clears every player's sun tokens and both shooters, then spawns a sun
 * token. The first two wingless players to reach exactly two tokens become the left and then the
 * right shooter; once both exist, they move to the shooter positions and the machine enters the
 * shoot phase. Otherwise another token spawns.
 */
using UnityEngine;
using System.Collections;

public class GrabSunPhase : State
{
	[HideInInspector]
	public Player LeftShooter;
	[HideInInspector]
	public Player RightShooter;

	public override IEnumerator OnEnter()
	{
		foreach (Player p in PlayerManager.Instance.Players)
		{
			p.SunTokens = 0;
		}
		LeftShooter = null;
		RightShooter = null;
		ScoreGenerator.Instance.GrabSunScore();
		TokenManager.Instance.SpawnSunToken();
		yield break;
	}

	public void CollectedToken(SunToken s, Player p)
	{
		p.SunTokens++;
		if (!p.HasWings && p.SunTokens == 2)
		{
			if (LeftShooter == null)
				LeftShooter = p;
			else if (RightShooter == null)
				RightShooter = p;
		}

		if (RightShooter != null)
		{
			ShootSunPhase shootSun = GameManager.Instance.shootSun;
			LeftShooter.transform.position = shootSun.ShooterPosition[0].position;
			RightShooter.transform.position = shootSun.ShooterPosition[1].position;
			LeftShooter.SunMovement();
			RightShooter.SunMovement();
			shootSun.SetPlayers(LeftShooter, RightShooter, GameManager.Instance.WingedPlayer);
			StartCoroutine(Machine.SwitchState(shootSun));
		}
		else
		{
			TokenManager.Instance.SpawnSunToken();
		}
	}
}
