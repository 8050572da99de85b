using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The score table, the prefab Prefab/ScoreTable: each player's score of every round so far, and their total.
public class ScoreTable : MonoBehaviour
{
	public Text p1ScoreText;
	public Text p2ScoreText;
	public Text p3ScoreText;
	public Text p4ScoreText;

	void Start()
	{
		ShowScores(p1ScoreText, DB.Instance.p1Scores);
		ShowScores(p2ScoreText, DB.Instance.p2Scores);
		ShowScores(p3ScoreText, DB.Instance.p3Scores);
		ShowScores(p4ScoreText, DB.Instance.p4Scores);
	}

	void ShowScores(Text text, List<float> scores)
	{
		float total=0;
		text.text="";
		for(int i=0;i<scores.Count;i++)
		{
			text.text+=scores[i].ToString("0.0") + " ";
			total+=scores[i];
		}
		text.text+="TOTAL: " + total.ToString("0.0");
	}

	// The table's button: closes it during a round; after a round, deals the next, or goes home after the last.
	public void OnOk()
	{
		if(GameContoller.Instance.isGameInProgress)
			Destroy(gameObject);
		else if(DB.Instance.currentRound<DB.Instance.totalRounds)
			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		else
			GameContoller.Instance.OnHome();
	}
}
