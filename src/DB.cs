/*
 * Keeps the match state in one instance, made on first use, which outlives scene loads because it
 * is static: the round count, the turn, each player's per-round scores, the hint and sound flags,
 * and the last trick winner (-1 for none).
 */
using System.Collections.Generic;

// The game's state, kept across scenes.
public class DB
{
	public enum Turn
	{
		None,
		Player1,
		Player2,
		Player3,
		Player4,
	}

	public int currentRound;
	public int totalRounds=5;
	public int cardBackGroundId=0;
	public Turn playerTurn=Turn.None;
	public List<float> p1Scores=new List<float>();
	public List<float> p2Scores=new List<float>();
	public List<float> p3Scores=new List<float>();
	public List<float> p4Scores=new List<float>();
	public bool canShowHint;
	public bool isSoundsOn=true;
	public int lastWinnerId=-1;
	private static DB instance = null;

	public static DB Instance
	{
		get
		{
			if(instance == null)
				instance=new DB();
			return instance;
		}
	}
}
