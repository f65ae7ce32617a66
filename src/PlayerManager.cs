/*
 * Spawns one player per spawn point in Start and gives each a controller and a color. It also
 * keeps per-player scores, shown in the matching score texts.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PlayerManager : Singleton<PlayerManager> {
    [HideInInspector]
	public List<Player> Players;

    public Player PlayerPrefab;
	public Transform[] PlayerPositions;
	public Text[] PlayerScoreText;

	int[] playerScores;

	void Start() {
		Players = new List<Player>();
		for (int i = 0; i < PlayerPositions.Length; ++i) {
			Player p = Instantiate(PlayerPrefab, PlayerPositions[i].position, Quaternion.identity) as Player;
			Players.Add(p);
			p.Controller = InputManager.Instance.RequestController();
            // Hue steps 90 degrees per index: 0, 90, 180, 270.
            p.Visuals.color = new Extensions.HSVColor(i * 360 / 4f, 0.8f, 1, 1).ToRGB();
		}
		playerScores = new int[PlayerPositions.Length];
	}

	void UpdateScores() {
		for (int i = 0; i < playerScores.Length; ++i) {
			PlayerScoreText[i].text = playerScores[i].ToString();
		}
	}

	public void PlayerScored(Player p) {
		// Score slots follow the order of Players. PlayerScoreText needs at least one entry per
		// spawn point.
		int index = Players.IndexOf(p);
		playerScores[index]++;
		UpdateScores();
	}
}
