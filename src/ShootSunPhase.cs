/*
 * Runs the sun-beam duel. A line is drawn between the left and right players, each player locks in
 * by pressing A, and once both have, a circle cast along the line checks for anything on
 * WingsLayer. OnEnter grows the line and starts the shoot score, OnUpdate tracks the lock-ins, and
 * OnExit plays the result music, fires the beam and moves both players back to their shooter
 * positions. SetPlayers must be called before entering, since every step uses left and right.
 */
using UnityEngine;
using System.Collections;

public class ShootSunPhase : State
{
	public LayerMask WingsLayer;
	public Transform[] ShooterPosition;
	public GameObject SunBeamParticles;

	public ImprovedLineRenderer SunLine;

	private Player left;
	private Player right;
	private Player winged;

	private bool leftLocked;
	private bool rightLocked;
	
	private GameObject leftParticles;
	private GameObject rightParticles;

	private bool meltedWings;
	
	public override IEnumerator OnEnter()
	{
		float endWidth = 0.7f;
		// Widens the line from 0 to 0.7 over one second while keeping its ends on the moving
		// players.
		Timer t = new Timer(1, false);
		while (!t.IsFinished())
		{
			SetLinePosition();
			SunLine.SetWidth(Mathf.Lerp(0, endWidth, LerpUtility.HemiSpherical(t.Percent())));
			yield return 0;
		}
		SunLine.SetWidth(endWidth);

		// The locks are cleared only after the intro; the state machine does not call OnUpdate
		// while it is still switching.
		leftLocked = false;
		rightLocked = false;

		ScoreGenerator.Instance.ShootSunScore();
	}
	
	public override void OnUpdate()
	{
		SetLinePosition();
		if (!leftLocked && left.Controller.AButtonDown)
		{
			left.DisableMovement();
			AddParticles(left, false);
			leftLocked = true;
		}
		
		if (!rightLocked && right.Controller.AButtonDown)
		{
			right.DisableMovement();
			AddParticles(right, true);
			rightLocked = true;
		}

		// With both players locked, the outcome is checked on this update and again on every later
		// update while this state stays current.
		if (leftLocked && rightLocked)
		{
			DecideOutcome();
		}
	}

	public override IEnumerator OnExit()
	{
		// The melt runs in the background while the wings are dropped. The result music starts
		// before the beam so the two play together.
		if (meltedWings)
		{
			StartCoroutine(winged.Wings.Melt());
			winged.DropWings();
			ScoreGenerator.Instance.ShootingSunScore(true);
		}
		else
		{
			ScoreGenerator.Instance.ShootingSunScore(false);		
		}

		yield return StartCoroutine(ShootSunRay());

		// Relies on both particle objects that AddParticles created when the players locked in.
		leftParticles.particleSystem.Stop();
		rightParticles.particleSystem.Stop();
		
		// Both players move back over one second in parallel; waiting on the right one is enough
		// because the timers match.
		StartCoroutine(LerpUtility.LerpPosition(left.transform, left.transform.position, ShooterPosition[0].position, new Timer(1, false), LerpUtility.HemiSpherical));
		yield return StartCoroutine(LerpUtility.LerpPosition(right.transform, right.transform.position, ShooterPosition[1].position, new Timer(1, false), LerpUtility.HemiSpherical));

		Destroy(leftParticles);
		Destroy(rightParticles);

		left.EnableMovement();
		left.WalkingMovement();
		right.EnableMovement();
		right.WalkingMovement();
	}

	private IEnumerator ShootSunRay()
	{
		// The beam runs in three stages: it widens to 3 over 0.3 s while _Thickness eases to 0.3,
		// holds for 3 s, then shrinks to zero width over 1 s with the thickness restored. Finally
		// both ends collapse to the origin.
		float startWidth = SunLine.StartWidth;
		float endWidth = 3f;

		float startThickness = SunLine.Line.material.GetFloat("_Thickness");
		float endThickness = 0.3f;

		Timer t = new Timer(.3f, false);
		while (!t.IsFinished())
		{
			SunLine.SetWidth(Mathf.Lerp(startWidth, endWidth, LerpUtility.AntiHemiSpherical(t.Percent())));
			SunLine.Line.material.SetFloat("_Thickness", Mathf.Lerp(startThickness, endThickness, LerpUtility.AntiHemiSpherical(t.Percent())));
			yield return 0;
		}
		SunLine.SetWidth(endWidth);

		t.Restart();
		t.SetInterval(3f);
		while (!t.IsFinished())
		{
			yield return 0;
		}

		t.Restart();
		t.SetInterval(1f);
		while (!t.IsFinished())
		{
			SunLine.SetWidth(Mathf.Lerp(endWidth, 0, LerpUtility.AntiHemiSpherical(t.Percent())));
			SunLine.Line.material.SetFloat("_Thickness", Mathf.Lerp(endThickness, startThickness, LerpUtility.AntiHemiSpherical(t.Percent())));
			yield return 0;
		}

		SunLine.SetPosition(0, Vector3.zero);
		SunLine.SetPosition(1, Vector3.zero);
	}

	private void DecideOutcome()
	{
		// Casts a circle of radius 0.1 from the left end toward the right end, up to 1000 units,
		// against WingsLayer only; any collider hit counts as melted wings.
		RaycastHit2D hit = Physics2D.CircleCast(SunLine.GetPosition(0), 0.1f, (SunLine.GetPosition(1) - SunLine.GetPosition(0)).normalized, 1000, WingsLayer.value);
		meltedWings = hit.collider != null;

		if (meltedWings)
		{
			GameManager.Instance.SunBeamHit();
		}
		else
		{
			GameManager.Instance.SunBeamMissed();
		}
	}

	private void AddParticles(Player p, bool right)
	{
		GameObject particles = (GameObject)Instantiate(SunBeamParticles, p.transform.position, Quaternion.identity);
		// Offsets the particles one unit toward the other player and points them that way.
		// Parenting keeps them with the player.
		particles.transform.position += right ? Vector3.left : Vector3.right;
		particles.transform.forward = right ? Vector3.left : Vector3.right;
		particles.transform.parent = p.transform;
		if (right)
			rightParticles = particles;
		else leftParticles = particles;
	}
	
	public void SetLinePosition()
	{
		// Each end sits one unit up and one unit inward from its player, moved 3 units along
		// negative z.
		SunLine.SetPosition(0, left.transform.position + Vector3.up + Vector3.right - 3 * Vector3.forward);
		SunLine.SetPosition(1, right.transform.position + Vector3.up + Vector3.left - 3 * Vector3.forward);
	}

	public void SetPlayers(Player l, Player r, Player w)
	{
		left = l;
		right = r;
		winged = w;
	}
}
