/*
 * Spawns ActivePowerups powerups at start and one more each time one is collected, each at
 * SpawnRange.RandomPointInBounds().
 */
using UnityEngine;

public class PowerupManager : Singleton<PowerupManager> {

	public GameObject PowerupPrefab;
	public int ActivePowerups;
	public BoxCollider SpawnRange;

	void Start() {
		for (int i = 0; i < ActivePowerups; ++i) {
			SpawnPowerup();
		}
	}

	public void PowerupCollected() {
		SpawnPowerup();
	}

	void SpawnPowerup() {
		Instantiate(PowerupPrefab, SpawnRange.RandomPointInBounds(), Quaternion.identity);
	}
}
