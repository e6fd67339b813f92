/*
 * Fills the high score menu from saved preferences each time it is enabled. It uses 0 and 'Top
 * Dog' when nothing has been stored.
 */
using UnityEngine;

public class MenuHighScore : MonoBehaviour {
	
	public UILabel RunningGameScore;
	public UILabel RunningGameScorePlayer;
	public UILabel RunningGameYards;
	public UILabel RunningGameYardsPlayer;
	public UILabel RunningGamePowerups;
	public UILabel RunningGamePowerupsPlayer;
	
	public UILabel PassingGameScore;
	public UILabel PassingGameScorePlayer;
	public UILabel PassingGameTime;
	public UILabel PassingGameTimePlayer;
	public UILabel PassingGamePowerups;
	public UILabel PassingGamePowerupsPlayer;
	
	// Use this for initialization
	void OnEnable () {
		
		// The n0 format groups thousands with no decimals; for example, 12345 becomes 12,345 in an
		// English culture.
		RunningGameScore.text = PlayerPrefs.GetInt("RunningGameScore", 0).ToString("n0");
		RunningGameScorePlayer.text = PlayerPrefs.GetString("RunningGameScorePlayer", "Top Dog");
		// Yards keep one decimal through the n1 format.
		RunningGameYards.text = PlayerPrefs.GetFloat("RunningGameYards", 0.0f).ToString("n1");
		RunningGameYardsPlayer.text = PlayerPrefs.GetString("RunningGameYardsPlayer", "Top Dog");
		RunningGamePowerups.text = PlayerPrefs.GetInt("RunningGamePowerups", 0).ToString();
		RunningGamePowerupsPlayer.text = PlayerPrefs.GetString("RunningGamePowerupsPlayer", "Top Dog");
		
		PassingGameScore.text = PlayerPrefs.GetInt("PassingGameScore", 0).ToString("n0");
		PassingGameScorePlayer.text = PlayerPrefs.GetString("PassingGameScorePlayer", "Top Dog");
		// Stored seconds become minutes and two-digit seconds: 125 gives floor(125/60) = 2 and
		// floor(125 % 60) = 5, shown as 2:05.
		PassingGameTime.text = Mathf.Floor(PlayerPrefs.GetFloat("PassingGameTime", 0.0f) / 60.0f).ToString() + ":" + Mathf.Floor(PlayerPrefs.GetFloat("PassingGameTime", 0.0f) % 60.0f).ToString("00");
		PassingGameTimePlayer.text = PlayerPrefs.GetString("PassingGameTimePlayer", "Top Dog");
		PassingGamePowerups.text = PlayerPrefs.GetInt("PassingGamePowerups", 0).ToString();
		PassingGamePowerupsPlayer.text = PlayerPrefs.GetString("PassingGamePowerupsPlayer", "Top Dog");
		
	}
	
	
}
