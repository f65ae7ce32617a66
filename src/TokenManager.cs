/*
 * Spawns sun and wing tokens at random points inside the child colliders of SpawnBounds and
 * forwards pickups to the matching phase on GameManager.
 */
using UnityEngine;

public class TokenManager : Singleton<TokenManager>
{
	public SunToken SunTokenPrefab;
	public WingToken WingsTokenPrefab;
	public Transform SpawnBounds;

	private Collider2D[] colliders;
	private float[] colliderAreas;
	
	private float totalArea;

	/// <summary>
	/// Caches each collider's bounds area and their sum once, for the weighted pick in
	/// getRandomPosition.
	/// </summary>
	void Start()
	{
		colliders = SpawnBounds.GetComponentsInChildren<Collider2D>();
		colliderAreas = new float[colliders.Length];
		
		for (int i = 0; i < colliders.Length; i++)
		{
			colliderAreas[i] = colliders[i].bounds.Area();
			totalArea += colliderAreas[i];
		}
	}

	Vector3 getRandomPosition()
	{
		Vector3 spawnPos = Vector3.zero;
		// Picks a collider with chance proportional to its area. Areas 2 and 6 give weights 0.25
		// and 0.75, so a draw of 0.4 skips the first, drops to 0.15 and lands in the second. If no
		// collider is picked, as when there are none, the position stays at the origin.
		float rand = Random.value;
		for (int i = 0; i < colliders.Length; i++)
		{
			float weight = colliderAreas[i] / totalArea;
			if (rand < weight)
			{
				spawnPos = colliders[i].RandomPointInBounds();
				break;
			}
			rand -= weight;
		}

		return spawnPos;
	}

	public WingToken SpawnWingToken()
	{
		return (WingToken) Instantiate(WingsTokenPrefab, getRandomPosition(), Quaternion.identity);
	}

	public SunToken SpawnSunToken()
	{
		return (SunToken)Instantiate(SunTokenPrefab, getRandomPosition(), Quaternion.identity);
	}

	public void CollectSunToken(SunToken s, Player p)
	{
		GameManager.Instance.grabSun.CollectedToken(s, p);
	}

	public void CollectWingToken(WingToken w, Player p)
	{
		GameManager.Instance.grabWings.CollectedToken(w, p);
	}
}
