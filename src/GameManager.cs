using UnityEngine;
using System.Collections;

/// <summary>
/// The game's start: runs the phases on its state machine.
/// </summary>
public class GameManager : Singleton<GameManager>
{
	public StateMachine Machine;
	public StartupPhase startup;
	public GrabWingsPhase grabWings;
	public GrabSunPhase grabSun;
	public ShootSunPhase shootSun;

	[HideInInspector]
	public Player WingedPlayer;

	public bool IsGrabWingsPhase { get { return Machine.CurrentState == grabWings; } }
	public bool IsGrabSunsPhase { get { return Machine.CurrentState == grabSun; } }
	public bool IsShootSunPhase { get { return Machine.CurrentState == shootSun; } }

	IEnumerator Start()
	{
		yield return StartCoroutine(Machine.SwitchState(startup));
		yield return StartCoroutine(Machine.SwitchState(grabWings));
	}

	void Update()
	{
		Machine.Update();
	}

	/// <summary>
	/// The shooters melted the wings: they score and a new round begins.
	/// </summary>
	public void SunBeamHit()
	{
		PlayerManager.Instance.PlayerScored(grabSun.LeftShooter);
		PlayerManager.Instance.PlayerScored(grabSun.RightShooter);
		StartCoroutine(Machine.SwitchState(grabWings));
	}

	/// <summary>
	/// The beam missed: the winged player scores and keeps the wings.
	/// </summary>
	public void SunBeamMissed()
	{
		PlayerManager.Instance.PlayerScored(WingedPlayer);
		StartCoroutine(Machine.SwitchState(grabSun));
	}
}
