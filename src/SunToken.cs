/*
 * Sun pickup: it scales in from zero while its colour loops between StartColor and EndColor. On
 * first touch it disables its collider, reports the pickup through TokenManager, then shrinks and
 * destroys itself.
 */
using UnityEngine;
using System.Collections;

public class SunToken : MonoBehaviour
{
	public SpriteRenderer SunVisual;
	public Color StartColor;
	public Color EndColor;

	private StoppableCoroutine colorBlend;

	void Start()
	{
		colorBlend = new StoppableCoroutine(blendColor(StartColor, EndColor));
		StartCoroutine(colorBlend);

		StartCoroutine(expand());
	}

	IEnumerator blendColor(Color start, Color end)
	{
		Timer t = new Timer(.7f, false);

		while (!t.IsFinished())
		{
			SunVisual.color = Color.Lerp(start, end, LerpUtility.Spherical(t.Percent()));
			yield return 0;
		}
		// Restarts itself with the colours swapped, so the blend goes back and forth every 0.7 s
		// until the object is destroyed.
		colorBlend = new StoppableCoroutine(blendColor(end, start));
		StartCoroutine(colorBlend);
	}

	public void Collect(Player p)
	{
		collider2D.enabled = false;

		TokenManager.Instance.CollectSunToken(this, p);
		
		StartCoroutine(shrink());
	}
	
	private IEnumerator expand()
	{
		yield return StartCoroutine(LerpUtility.LerpScale(transform, Vector3.zero, transform.localScale, new Timer(.7f, false), LerpUtility.HemiSpherical));
	}

	private IEnumerator shrink()
	{
		yield return StartCoroutine(LerpUtility.LerpScale(transform, transform.localScale, Vector3.zero, new Timer(.7f, false), LerpUtility.HemiSpherical));
		Destroy(gameObject);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		// Any trigger contact collects the token for whatever Player is found on the other
		// collider's parents; unlike WingToken, it does not wait for the scale-in.
		Player p = other.GetComponentInParent<Player>();
		Collect(p);
	}
}
