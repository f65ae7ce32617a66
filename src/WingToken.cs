/*
 * Wing pickup: it scales in, then becomes active and starts pulsing in size while looping its
 * colour. Only while active can a touch collect it, which disables the collider, reports to
 * TokenManager and shrinks it away. Deactivate can also be called directly to retire the token.
 */
using UnityEngine;
using System.Collections;

public class WingToken : MonoBehaviour
{
	public SpriteRenderer WingVisual;
	public Color StartColor;
	public Color EndColor;
	public float GrowPercent;

	private StoppableCoroutine colorBlend;
	private StoppableCoroutine throb;

	private bool active;

	void Start()
	{
		StartCoroutine(expand());
	}

	IEnumerator blendColor(Color start, Color end)
	{
		Timer t = new Timer(.7f, false);
		
		while (!t.IsFinished())
		{
			WingVisual.color = Color.Lerp(start, end, LerpUtility.Spherical(t.Percent()));
			yield return 0;
		}
		colorBlend = new StoppableCoroutine(blendColor(end, start));
		StartCoroutine(colorBlend);
	}

	IEnumerator throbRoutine(Vector3 start, Vector3 end)
	{
		Timer t = new Timer(.5f, false);
		
		while (!t.IsFinished())
		{
			transform.localScale = Vector3.Lerp(start, end, LerpUtility.Spherical(t.Percent()));
			yield return 0;
		}
		// Pulses back and forth between the two scales every half second. throb always holds the
		// latest run, so Deactivate can stop it.
		throb = new StoppableCoroutine(throbRoutine(end, start));
		StartCoroutine(throb);
	}

	public void Collect(Player p)
	{
		collider2D.enabled = false;

		TokenManager.Instance.CollectWingToken(this, p);

		Deactivate();
	}
	
	private IEnumerator expand()
	{
		yield return StartCoroutine(LerpUtility.LerpScale(transform, Vector3.zero, transform.localScale, new Timer(.7f, false), LerpUtility.HemiSpherical));
		active = true;

		// Pulses between the scaled-in size and that size times 1 + GrowPercent; a GrowPercent of
		// 0.1 gives a scale from 1 to 1.1.
		throb = new StoppableCoroutine(throbRoutine(transform.localScale, transform.localScale * (1f + GrowPercent)));
		StartCoroutine(throb);

		colorBlend = new StoppableCoroutine(blendColor(StartColor, EndColor));
		StartCoroutine(colorBlend);
	}

	public void Deactivate()
	{   
		active = false;
		// The pulse is stopped first so it does not keep writing localScale while shrink animates
		// it. shrink starts from the current scale, which may be partway through a pulse.
		throb.Stop();
		StartCoroutine(shrink());
	}

	private IEnumerator shrink()
	{
		yield return StartCoroutine(LerpUtility.LerpScale(transform, transform.localScale, Vector3.zero, new Timer(.7f, false), LerpUtility.HemiSpherical));
		Destroy(gameObject);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (active)
		{
			Player p = other.GetComponentInParent<Player>();
			Collect(p);
		}
	}
}
