/*
 * Runs one round of a four-seat card game. Start builds a 52-card deck from sprite resources,
 * deals 13 random cards to each seat with DOTween moves, and gives the three computer seats a
 * random bid. When each seat's last deal tween finishes, that hand is grouped by rank and laid out
 * again, and the fourth seat's callback also opens the MakeCall prompt. Play then advances through
 * PerformTurnBased, which rotates DB.Instance.playerTurn, and OnWinningTurn, which credits a win
 * and gives the lead to the winner. Once every hand is empty, the round's scores are appended to
 * DB, which also carries the round counter, turn, hint and sound settings between scenes.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class GameContoller : MonoBehaviour
{
	/// <summary>
	/// Declared in the same order as cardPaths, so Spade to Diamond line up with the suit indices 0
	/// to 3 used when loading sprites.
	/// </summary>
	enum Suit
{
    Spade,
    Heart,
    Club,
    Diamond,
}

	public Image currentSuit;
	/// <summary>
	/// Seat 0 is the local player, whose cards are dealt face up; seats 1 to 3 are played by
	/// OnPlayer2Turn, OnPlayer3Turn and OnPlayer4Turn.
	/// </summary>
	public Player[] players =new Player[4];
	public Sprite[] suitArray=new Sprite[4];
	/// <summary>
	/// Filled with all 52 card objects by InitialiseCards and emptied again by DealCards, which
	/// removes each card as it is dealt.
	/// </summary>
	List<GameObject> deck = new List<GameObject>();
	/// <summary>
	/// Resource folder for each suit index; a card's sprite is loaded from folder + "/" + its id,
	/// e.g. "Club/14".
	/// </summary>
	string[] cardPaths = new string[] { "Spade", "Heart", "Club", "Diamond"};
	/// <summary>
	/// Set true when seat 0 gets the turn, in PerformTurnBased and in OnWinningTurn.
	/// </summary>
	[HideInInspector]
	public bool canMove;
	/// <summary>
	/// SelectedCall is a seat's bid and ScoredCall the number of wins it has taken this round;
	/// UpdateRoundText shows them as scored/selected, and CalculateScore compares them.
	/// </summary>
	public int p1_SelectedCall {get;set;}
	public int p1_ScoredCall {get;set;}
	public int p2_SelectedCall {get;set;}
	public int p2_ScoredCall {get;set;}
	public int p3_SelectedCall {get;set;}
	public int p3_ScoredCall {get;set;}
	public int p4_SelectedCall {get;set;}
	public int p4_ScoredCall {get;set;}
	public Text p1RoundText;
	public Text p2RoundText;
	public Text p3RoundText;
	public Text p4RoundText;
	public Text totalRoundText;
	public GameObject canvas;
	/// <summary>
	/// Card-back sprites, indexed by DB.Instance.cardBackGroundId and shown on the three computer
	/// hands.
	/// </summary>
	public Sprite[] cardBgAray = new Sprite[2];
	/// <summary>
	/// Set true at the end of Start and false by CheckForRoundCompletion once all hands are empty.
	/// </summary>
	public bool isGameInProgress;
	public GameObject discardArea;
	public DiscardArea disArea;
	/// <summary>
	/// Rank that turns are matched against. With 0, the computer seats play a random card, and the
	/// hint's fallback pass lights no card.
	/// </summary>
	public int currentRank;
	public int currentId;
	private static GameContoller instance = null;


	
	/// <summary>
	/// Found once by the scene object name "GameController" and cached in the static field; the
	/// lookup needs that object to exist and to carry this component.
	/// </summary>
	public static GameContoller Instance
	{
		get
		{
			if(instance == null)
			{
				instance=GameObject.Find("GameController").transform.GetComponent<GameContoller>();
				
			}
			
			return instance;
		}
	}
	
	
	// Use this for initialization
	void Start () {
		
		AdsHelper.Instance.RemoveBannerAd();
		// Each scene load counts as a new round, so the counter in DB goes up before the round
		// text is drawn.
		DB.Instance.currentRound++;
		InitialiseCards();
		p1_ScoredCall=0;
		p2_ScoredCall=0;
		p3_ScoredCall=0;
		p4_ScoredCall=0;
		// Random.Range with int arguments excludes the upper bound, so each computer bid is 1, 2
		// or 3; the local seat's bid starts at 0.
		p2_SelectedCall=Random.Range(1,4);
		p3_SelectedCall=Random.Range(1,4);
		p4_SelectedCall=Random.Range(1,4);
		p1_SelectedCall=0;
		UpdateRoundText();
		isGameInProgress=true;
	}
	
	/// <summary>
	/// Builds the deck in suit order: every 13 cards the suit index advances and the face value
	/// resets to 2, so ids run from 2 to 14 and rank is the suit index plus 1 (1 to 4). For i = 16,
	/// suitIndex is 1 and cardIndex is 5, which gives the path "Heart/5", id 5 and rank 2.
	/// </summary>
	void InitialiseCards()
	{
		int suitIndex=0;
		int cardIndex=2;
		for(int i=0;i<52;i++)
		{
			if(i%13==0 &&i!=0)
			{
				suitIndex++;
				cardIndex=2;
			}
			GameObject card=Instantiate(Resources.Load("Prefab/Card") as GameObject);
			string path=cardPaths[suitIndex] + "/" + cardIndex.ToString();
			Sprite sprite=Resources.Load(path,typeof(Sprite)) as Sprite;
			Card cardScript=card.transform.GetComponent<Card>();
			// The face sprite is set on every card here; DealCards later swaps in the back sprite
			// for seats 1 to 3 but leaves seat 0 showing faces.
			cardScript.sprite.sprite=sprite;
			cardScript.frontSide=sprite;
			cardScript.id=cardIndex;
			cardScript.rank=suitIndex+1;
			deck.Add(card);
			cardIndex++;
		}
		// Dealing starts at once, so the deck has to be complete before this call.
		DealCards();
	}
	
	/// <summary>
	/// Each seat shows scored/selected, e.g. "1/3" for 1 win on a bid of 3; the total line reads
	/// "ROUND: 2/5" when currentRound is 2 and totalRounds is 5.
	/// </summary>
	public void UpdateRoundText()
	{
		p1RoundText.text=p1_ScoredCall.ToString() + "/" +p1_SelectedCall.ToString();
		p2RoundText.text=p2_ScoredCall.ToString() + "/" +p2_SelectedCall.ToString();
		p3RoundText.text=p3_ScoredCall.ToString() + "/" +p3_SelectedCall.ToString();
		p4RoundText.text=p4_ScoredCall.ToString() + "/" +p4_SelectedCall.ToString();
		totalRoundText.text="ROUND: " +DB.Instance.currentRound.ToString() + "/" + DB.Instance.totalRounds.ToString();
	}

	/// <summary>
	/// Deals four hands of 13 cards by drawing a random index from the shrinking deck and removing
	/// that card, so no card is dealt twice and all 52 are used. Each tween lasts 0.1 + 0.05·i
	/// seconds, so the 13th card of a seat (0.7 s) arrives last, and only that tween gets the
	/// OnComplete that sorts the hand.
	/// </summary>
	void DealCards()
	{
		float xPos=-900;
		Tween c = null;
		for(int i=0;i<13;i++)
		{
			int randomNo= Random.Range(0,deck.Count);
			GameObject card=deck[randomNo];
			card.transform.SetParent(players[0].gameObject.transform,false);
			players[0].cards.Add(card);
			Card cardScript=card.transform.GetComponent<Card>();
			cardScript.playerId=0;
			// Setting the world position after SetParent makes every card travel from the world
			// origin to its local slot.
			card.transform.position=new Vector3(0,0,0);
			// Seat 0's slots start at x = -900 and step by 150, so the 13th card lands at 900.
			c =card.transform.DOLocalMove(new Vector3(xPos,0,0), 0.1f + (0.05f*i));
			xPos+=150;
			deck.RemoveAt(randomNo);
		}
		// c holds the last card's tween, which has the longest duration, so sorting runs only
		// after the whole hand has arrived.
		c.OnComplete(SetPlayer1CardRank);
		Tween c2 =null;
		float yPos=300;
		for(int i=0;i<13;i++)
		{
			int randomNo= Random.Range(0,deck.Count);
			GameObject card=deck[randomNo];
			card.transform.SetParent(players[1].gameObject.transform,false);
			players[1].cards.Add(card);
			card.transform.position=new Vector3(0,0,0);
			c2 =card.transform.DOLocalMove(new Vector3(0,yPos,0), 0.1f + (0.05f*i));
			// Seats 1 and 3 are side hands: their cards are turned 90 degrees and stacked down the
			// y axis from 300 in steps of 50.
			card.transform.localRotation= Quaternion.Euler(new Vector3(0,0,90));
			Card cardScript=card.transform.GetComponent<Card>();
			cardScript.sprite.sprite=cardBgAray[DB.Instance.cardBackGroundId];//Card back
			cardScript.playerId=1;
			yPos-=50;
			deck.RemoveAt(randomNo);
		}
		c2.OnComplete(SetPlayer2CardRank);
		Tween c3 =null;
		// Seat 2 is laid out horizontally with 50-unit spacing, from x = -200 to 400.
		xPos=-200;
		for(int i=0;i<13;i++)
		{
			int randomNo= Random.Range(0,deck.Count);
			GameObject card=deck[randomNo];
			card.transform.SetParent(players[2].gameObject.transform,false);
			players[2].cards.Add(card);
			card.transform.position=new Vector3(0,0,0);
			c3 =card.transform.DOLocalMove(new Vector3(xPos,0,0), 0.1f + (0.05f*i));
			Card cardScript=card.transform.GetComponent<Card>();
			cardScript.sprite.sprite=cardBgAray[DB.Instance.cardBackGroundId];//Card back
			cardScript.playerId=2;
			xPos+=50;
			deck.RemoveAt(randomNo);
		}
		c3.OnComplete(SetPlayer3CardRank);
		Tween c4 =null;
		yPos=300;
		for(int i=0;i<13;i++)
		{
			int randomNo= Random.Range(0,deck.Count);
			GameObject card=deck[randomNo];
			card.transform.SetParent(players[3].gameObject.transform,false);
			players[3].cards.Add(card);
			card.transform.position=new Vector3(0,0,0);
			c4 =card.transform.DOLocalMove(new Vector3(0,yPos,0), 0.1f + (0.05f*i));
			card.transform.localRotation= Quaternion.Euler(new Vector3(0,0,90));
			Card cardScript=card.transform.GetComponent<Card>();
			cardScript.sprite.sprite=cardBgAray[DB.Instance.cardBackGroundId];//Card back
			cardScript.playerId=3;
			yPos-=50;
			deck.RemoveAt(randomNo);
		}
		c4.OnComplete(SetPlayer4CardRank);
	}

	/// <summary>
	/// Enables the Animator under the given seat and disables it on the other three, marking whose
	/// turn it is; an id outside 0 to 3 turns all of them off.
	/// </summary>
	void AnimatePlayerText(int id)
	{
		for(int i=0;i<players.Length;i++)
		{
			if(i==id)
				players[i].GetComponentInChildren<Animator>().enabled=true;
			else
				players[i].GetComponentInChildren<Animator>().enabled=false;
		}
	}

	/// <summary>
	/// Advances the turn first and then acts for the new seat: seat 0 gets canMove and a hint
	/// refresh and waits for input, while seats 1 to 3 play a card at once.
	/// </summary>
	public void PerformTurnBased()
	{
		ChangeTurn();
		switch (DB.Instance.playerTurn) 
		{
		case DB.Turn.Player1:
			
				AnimatePlayerText(0);
				canMove=true;
				OnPlayer1Turn();
			break;
		case DB.Turn.Player2:
			AnimatePlayerText(1);
				OnPlayer2Turn();
			break;
		case DB.Turn.Player3:
			AnimatePlayerText(2);
				OnPlayer3Turn();
			break;
		case DB.Turn.Player4:
			AnimatePlayerText(3);
				OnPlayer4Turn();
			break;
		}


	}

	/// <summary>
	/// Cycles None → Player1 → Player2 → Player3 → Player4 → Player1; None is the state set by
	/// OnHome and the Escape handler, and it always leads to Player1.
	/// </summary>
	void ChangeTurn()
	{
		if(DB.Instance.playerTurn == DB.Turn.None)
			DB.Instance.playerTurn = DB.Turn.Player1;
		else if(DB.Instance.playerTurn == DB.Turn.Player1)
			DB.Instance.playerTurn = DB.Turn.Player2;
		else if(DB.Instance.playerTurn == DB.Turn.Player2)
			DB.Instance.playerTurn = DB.Turn.Player3;
		else if(DB.Instance.playerTurn == DB.Turn.Player3)
		DB.Instance.playerTurn = DB.Turn.Player4;
		else if(DB.Instance.playerTurn == DB.Turn.Player4)
			DB.Instance.playerTurn = DB.Turn.Player1;

	}

	/// <summary>
	/// Credits one win to the seat with winningID (0 to 3) and makes it the current turn, so the
	/// next PerformTurnBased continues from the seat after the winner. If cards remain, the winner
	/// leads at once: seat 0 through canMove, the others by playing straight away. Any other id
	/// only refreshes the round text.
	/// </summary>
	public void OnWinningTurn(int winningID)
	{
		if(winningID==0)
		{
			p1_ScoredCall++;
			DB.Instance.playerTurn=DB.Turn.Player1;
			if(!CheckForRoundCompletion())
			{
				AnimatePlayerText(0);
				canMove=true;
				OnPlayer1Turn();
			}
		}
		else if(winningID==1)
		{
			p2_ScoredCall++;
			DB.Instance.playerTurn=DB.Turn.Player2;
			if(!CheckForRoundCompletion())
			{
				AnimatePlayerText(1);
				OnPlayer2Turn();
			}
		}
		else if(winningID==2)
		{
			p3_ScoredCall++;
			DB.Instance.playerTurn=DB.Turn.Player3;
			if(!CheckForRoundCompletion())
			{
				AnimatePlayerText(2);
				OnPlayer3Turn();
			}
		}
		else if(winningID==3)
		{
			p4_ScoredCall++;
			DB.Instance.playerTurn=DB.Turn.Player4;
			if(!CheckForRoundCompletion())
			{
				AnimatePlayerText(3);
				OnPlayer4Turn();
			}
		}
		// Runs after the completion check, so the text includes the last win even when the round
		// has just ended.
		UpdateRoundText();
	}

	/// <summary>
	/// The round ends only when all four hands are empty. It then clears isGameInProgress, opens
	/// the score table under the canvas and appends this round's scores to DB.
	/// </summary>
	bool CheckForRoundCompletion()
	{
		if(players[0].cards.Count==0&&players[1].cards.Count==0&&players[2].cards.Count==0&&players[3].cards.Count==0)
		{
			isGameInProgress=false;
			GameObject canvasScore = Instantiate(Resources.Load("Prefab/ScoreTable") as GameObject);
			canvasScore.transform.SetParent(canvas.transform,false);
			CalculateScore();
			return true;
		}
		return false;

	}

	/// <summary>
	/// Scores each seat the same way: meeting or beating the bid earns the bid plus 0.1 for each
	/// extra win, and missing it costs the whole bid. A bid of 2 with 5 wins gives 2.3, a bid of 3
	/// with 2 wins gives -3, and a bid of 0 with 4 wins gives 0.4.
	/// </summary>
	void CalculateScore()
	{
		if(p1_ScoredCall>=p1_SelectedCall)
		{
			float scoredValue=p1_SelectedCall;
			float additionalValue=(p1_ScoredCall-p1_SelectedCall) * 0.1f;
			scoredValue+=additionalValue;
			DB.Instance.p1Scores.Add(scoredValue);
		}
		else
		{
			float scoredValue=-p1_SelectedCall;
			DB.Instance.p1Scores.Add(scoredValue);
		}

		if(p2_ScoredCall>=p2_SelectedCall)
		{
			float scoredValue=p2_SelectedCall;
			float additionalValue=(p2_ScoredCall-p2_SelectedCall) * 0.1f;
			scoredValue+=additionalValue;
			DB.Instance.p2Scores.Add(scoredValue);
		}
		else
		{
			float scoredValue=-p2_SelectedCall;
			DB.Instance.p2Scores.Add(scoredValue);
		}

		if(p3_ScoredCall>=p3_SelectedCall)
		{
			float scoredValue=p3_SelectedCall;
			float additionalValue=(p3_ScoredCall-p3_SelectedCall) * 0.1f;
			scoredValue+=additionalValue;
			DB.Instance.p3Scores.Add(scoredValue);
		}
		else
		{
			float scoredValue=-p3_SelectedCall;
			DB.Instance.p3Scores.Add(scoredValue);
		}

		if(p4_ScoredCall>=p4_SelectedCall)
		{
			float scoredValue=p4_SelectedCall;
			float additionalValue=(p4_ScoredCall-p4_SelectedCall) * 0.1f;
			scoredValue+=additionalValue;
			DB.Instance.p4Scores.Add(scoredValue);
		}
		else
		{
			float scoredValue=-p4_SelectedCall;
			DB.Instance.p4Scores.Add(scoredValue);
		}
	}
	
	/// <summary>
	/// Seat 0 plays through input, so its turn only refreshes the hint according to the saved
	/// setting.
	/// </summary>
	void OnPlayer1Turn()
	{
		ShowHint(DB.Instance.canShowHint);
	}

	/// <summary>
	/// With flag true, cards whose rank equals currentRank stay fully opaque and the rest are
	/// dimmed to half alpha. If none match, rank 1 cards are lit instead when a rank is set; if
	/// that also finds nothing, the method calls itself with false, which restores full alpha on
	/// every card.
	/// </summary>
	public void ShowHint(bool flag)
	{
		bool hasSimilarCard=false;
		for(int i=0;i<Instance.players[0].cards.Count;i++)
		{
			Card card=Instance.players[0].cards[i].GetComponent<Card>();
			if(flag)
			{
				if(card.rank==currentRank)
				{
					hasSimilarCard=true;
					// Sets the colour to opaque white and so replaces any tint, whereas the other
					// branches change only the alpha.
					card.sprite.color=new Color(1,1,1,1);
				}
				else
				{
					Color col=card.sprite.color;
					col.a=0.5f;
					card.sprite.color=col;
				}
			}
			else
			{
				Color col=card.sprite.color;
				col.a=1f;
				card.sprite.color=col;
			}
		}
		if(flag && !hasSimilarCard)
		{
			for(int i=0;i<Instance.players[0].cards.Count;i++)
			{
				Card card=Instance.players[0].cards[i].GetComponent<Card>();
				// Rank 1 cards are the fallback when the hand holds none of currentRank; with
				// currentRank 0 no card qualifies here.
				if(currentRank!=0 && card.rank==1)
				{
					Color col=card.sprite.color;
					col.a=1f;
					card.sprite.color=col;
					hasSimilarCard=true;

				}
				else
				{
					Color col=card.sprite.color;
					col.a=0.5f;
					card.sprite.color=col;
				}
			}
			if(!hasSimilarCard)
				ShowHint(false);
		}
	}

	/// <summary>
	/// Chooses seat 1's card. With a rank set, it takes the first card of that rank, else the first
	/// of a lower rank, else the first of a higher rank; with rank 0 it takes a random card.
	/// SetPlayer2CardRank orders the hand with rank 1 first and by falling id within each rank, so
	/// "first" means the highest id of the chosen rank. For currentRank 3 and a hand of ranks 1, 2
	/// and 4, the lower-rank pass picks the highest-id rank 1 card.
	/// </summary>
	void OnPlayer2Turn()
	{
		int randomIndex=0;
		bool hasSimilarCard=false;
		if(currentRank!=0)
		{
			for(int i=0;i<players[1].cards.Count;i++)
			{
				Card card=players[1].cards[i].GetComponent<Card>();
				if(card.rank==currentRank)
				{
					randomIndex=i;
					hasSimilarCard=true;
					break;
				}
			}
			bool hasSmallRank=false;
			if(!hasSimilarCard)
			{
				for(int i=0;i<players[1].cards.Count;i++)
				{
					Card card=players[1].cards[i].GetComponent<Card>();
					if(card.rank<currentRank)
					{
						randomIndex=i;
						hasSmallRank=true;
						break;
					}
				}
				if(!hasSmallRank && !hasSimilarCard)
				{
					for(int i=0;i<players[1].cards.Count;i++)
					{
						Card card=players[1].cards[i].GetComponent<Card>();
						if(card.rank>currentRank)
						{
							randomIndex=i;
							break;
						}
					}
				}
			}
			
			
		}
		else{
			randomIndex = Random.Range(0,players[1].cards.Count);
		}
		// The chosen card is animated out by its own MoveCard, then dropped from the hand, and the
		// remaining cards are laid out again to close the gap.
		players[1].cards[randomIndex].transform.GetComponent<Card>().MoveCard();
		players[1].cards.RemoveAt(randomIndex);
		SetPlayer2CardPositions();
	}

	/// <summary>
	/// Same choice rules as OnPlayer2Turn, applied to seat 2.
	/// </summary>
	void OnPlayer3Turn()
	{
		int randomIndex=0;
		bool hasSimilarCard=false;
		if(currentRank!=0)
		{
			for(int i=0;i<players[2].cards.Count;i++)
			{
				Card card=players[2].cards[i].GetComponent<Card>();
				if(card.rank==currentRank)
				{
					randomIndex=i;
					hasSimilarCard=true;
					break;
				}
			}
			bool hasSmallRank=false;
			if(!hasSimilarCard)
			{
				for(int i=0;i<players[2].cards.Count;i++)
				{
					Card card=players[2].cards[i].GetComponent<Card>();
					if(card.rank<currentRank)
					{
						randomIndex=i;
						hasSmallRank=true;
						break;
					}
				}
				if(!hasSmallRank && !hasSimilarCard)
				{
					for(int i=0;i<players[2].cards.Count;i++)
					{
						Card card=players[2].cards[i].GetComponent<Card>();
						if(card.rank>currentRank)
						{
							randomIndex=i;
							break;
						}
					}
				}
			}
			
			
		}
		else{
			randomIndex = Random.Range(0,players[2].cards.Count);
		}
		players[2].cards[randomIndex].transform.GetComponent<Card>().MoveCard();
		players[2].cards.RemoveAt(randomIndex);
		SetPlayer3CardPositions();
	}

	/// <summary>
	/// Same choice rules as OnPlayer2Turn, applied to seat 3.
	/// </summary>
	void OnPlayer4Turn()
	{
		int randomIndex=0;
		bool hasSimilarCard=false;
		if(currentRank!=0)
		{
			for(int i=0;i<players[3].cards.Count;i++)
			{
				Card card=players[3].cards[i].GetComponent<Card>();
				if(card.rank==currentRank)
				{
					randomIndex=i;
					hasSimilarCard=true;
					break;
				}
			}
			bool hasSmallRank=false;
			if(!hasSimilarCard)
			{
				for(int i=0;i<players[3].cards.Count;i++)
				{
					Card card=players[3].cards[i].GetComponent<Card>();
					if(card.rank<currentRank)
					{
						randomIndex=i;
						hasSmallRank=true;
						break;
					}
				}
				if(!hasSmallRank && !hasSimilarCard)
				{
					for(int i=0;i<players[3].cards.Count;i++)
					{
						Card card=players[3].cards[i].GetComponent<Card>();
						if(card.rank>currentRank)
						{
							randomIndex=i;
							break;
						}
					}
				}
			}
			
			
		}
		else{
			randomIndex = Random.Range(0,players[3].cards.Count);
		}
		players[3].cards[randomIndex].transform.GetComponent<Card>().MoveCard();
		players[3].cards.RemoveAt(randomIndex);
		SetPlayer4CardPositions();
	}

	/// <summary>
	/// Rebuilds seat 0's hand in place: cards are bucketed by rank value 1 to 4, each bucket is
	/// sorted by ascending id, and the buckets are written back in rank order before the hand is
	/// laid out.
	/// </summary>
	void SetPlayer1CardRank()
	{
		List<GameObject> diamond = new List<GameObject>();
		List<GameObject> spade = new List<GameObject>();
		List<GameObject> heart = new List<GameObject>();
		List<GameObject> club = new List<GameObject>();

		for(int i=0;i<players[0].cards.Count;i++)
		{
			Card card= players[0].cards[i].GetComponent<Card>();
			if(card.rank==1)
				diamond.Add(players[0].cards[i]);
			else if (card.rank==2)
				spade.Add(players[0].cards[i]);
			else if (card.rank==3)
				heart.Add(players[0].cards[i]);
			else if (card.rank==4)
				club.Add(players[0].cards[i]);
		}

		diamond.Sort((a,b)=> 
		{
			return a.GetComponent<Card>().id.CompareTo(b.GetComponent<Card>().id);
		});
		spade.Sort((a,b)=> 
		{
			return a.GetComponent<Card>().id.CompareTo(b.GetComponent<Card>().id);
		});
		heart.Sort((a,b)=> 
		{
			return a.GetComponent<Card>().id.CompareTo(b.GetComponent<Card>().id);
		});
		club.Sort((a,b)=> 
		{
			return a.GetComponent<Card>().id.CompareTo(b.GetComponent<Card>().id);
		});

		// The buckets overwrite the existing slots, which needs their sizes to add up to the
		// hand's count, i.e. every card has a rank from 1 to 4.
		for(int i=0;i<diamond.Count;i++)
		{
			players[0].cards[i]=diamond[i];
		}

		for(int i=0;i<spade.Count;i++)
		{
			players[0].cards[diamond.Count+i]=spade[i];
		}

		for(int i=0;i<heart.Count;i++)
		{
			players[0].cards[diamond.Count+spade.Count+i]=heart[i];
		}

		for(int i=0;i<club.Count;i++)
		{
			players[0].cards[diamond.Count+spade.Count+heart.Count+i]=club[i];
		}
		
		SetPlayerCardPositions();
	}

	/// <summary>
	/// Same grouping as SetPlayer1CardRank but with descending id inside each rank, which is the
	/// order the first-match search in OnPlayer2Turn needs in order to pick the highest card of a
	/// rank.
	/// </summary>
	void SetPlayer2CardRank()
	{
		List<GameObject> diamond = new List<GameObject>();
		List<GameObject> spade = new List<GameObject>();
		List<GameObject> heart = new List<GameObject>();
		List<GameObject> club = new List<GameObject>();

		for(int i=0;i<players[1].cards.Count;i++)
		{
			Card card= players[1].cards[i].GetComponent<Card>();
			if(card.rank==1)
				diamond.Add(players[1].cards[i]);
			else if (card.rank==2)
				spade.Add(players[1].cards[i]);
			else if (card.rank==3)
				heart.Add(players[1].cards[i]);
			else if (card.rank==4)
				club.Add(players[1].cards[i]);
		}
		
		diamond.Sort((a,b)=> 
		{
			return b.GetComponent<Card>().id.CompareTo(a.GetComponent<Card>().id);
		});
		spade.Sort((a,b)=> 
		{
			return b.GetComponent<Card>().id.CompareTo(a.GetComponent<Card>().id);
		});
		heart.Sort((a,b)=> 
		{
			return b.GetComponent<Card>().id.CompareTo(a.GetComponent<Card>().id);
		});
		club.Sort((a,b)=> 
		{
			return b.GetComponent<Card>().id.CompareTo(a.GetComponent<Card>().id);
		});

		for(int i=0;i<diamond.Count;i++)
		{
			players[1].cards[i]=diamond[i];
		}

		for(int i=0;i<spade.Count;i++)
		{
			players[1].cards[diamond.Count+i]=spade[i];
		}

		for(int i=0;i<heart.Count;i++)
		{
			players[1].cards[diamond.Count+spade.Count+i]=heart[i];
		}

		for(int i=0;i<club.Count;i++)
		{
			players[1].cards[diamond.Count+spade.Count+heart.Count+i]=club[i];
		}
		
		SetPlayer2CardPositions();
	}

	/// <summary>
	/// Seat 2 version of SetPlayer2CardRank.
	/// </summary>
	void SetPlayer3CardRank()
	{
		List<GameObject> diamond = new List<GameObject>();
		List<GameObject> spade = new List<GameObject>();
		List<GameObject> heart = new List<GameObject>();
		List<GameObject> club = new List<GameObject>();

		for(int i=0;i<players[2].cards.Count;i++)
		{
			Card card= players[2].cards[i].GetComponent<Card>();
			if(card.rank==1)
				diamond.Add(players[2].cards[i]);
			else if (card.rank==2)
				spade.Add(players[2].cards[i]);
			else if (card.rank==3)
				heart.Add(players[2].cards[i]);
			else if (card.rank==4)
				club.Add(players[2].cards[i]);
		}
		
		diamond.Sort((a,b)=> 
		{
			return b.GetComponent<Card>().id.CompareTo(a.GetComponent<Card>().id);
		});
		spade.Sort((a,b)=> 
		{
			return b.GetComponent<Card>().id.CompareTo(a.GetComponent<Card>().id);
		});
		heart.Sort((a,b)=> 
		{
			return b.GetComponent<Card>().id.CompareTo(a.GetComponent<Card>().id);
		});
		club.Sort((a,b)=> 
		{
			return b.GetComponent<Card>().id.CompareTo(a.GetComponent<Card>().id);
		});

		for(int i=0;i<diamond.Count;i++)
		{
			players[2].cards[i]=diamond[i];
		}

		for(int i=0;i<spade.Count;i++)
		{
			players[2].cards[diamond.Count+i]=spade[i];
		}

		for(int i=0;i<heart.Count;i++)
		{
			players[2].cards[diamond.Count+spade.Count+i]=heart[i];
		}

		for(int i=0;i<club.Count;i++)
		{
			players[2].cards[diamond.Count+spade.Count+heart.Count+i]=club[i];
		}
		
		SetPlayer3CardPositions();
	}

	/// <summary>
	/// Seat 3 version of SetPlayer2CardRank; it also opens the MakeCall prefab under the canvas.
	/// </summary>
	void SetPlayer4CardRank()
	{
		List<GameObject> diamond = new List<GameObject>();
		List<GameObject> spade = new List<GameObject>();
		List<GameObject> heart = new List<GameObject>();
		List<GameObject> club = new List<GameObject>();

		for(int i=0;i<players[3].cards.Count;i++)
		{
			Card card= players[3].cards[i].GetComponent<Card>();
			if(card.rank==1)
				diamond.Add(players[3].cards[i]);
			else if (card.rank==2)
				spade.Add(players[3].cards[i]);
			else if (card.rank==3)
				heart.Add(players[3].cards[i]);
			else if (card.rank==4)
				club.Add(players[3].cards[i]);
		}
		
		diamond.Sort((a,b)=> 
		{
			return b.GetComponent<Card>().id.CompareTo(a.GetComponent<Card>().id);
		});
		spade.Sort((a,b)=> 
		{
			return b.GetComponent<Card>().id.CompareTo(a.GetComponent<Card>().id);
		});
		heart.Sort((a,b)=> 
		{
			return b.GetComponent<Card>().id.CompareTo(a.GetComponent<Card>().id);
		});
		club.Sort((a,b)=> 
		{
			return b.GetComponent<Card>().id.CompareTo(a.GetComponent<Card>().id);
		});

		for(int i=0;i<diamond.Count;i++)
		{
			players[3].cards[i]=diamond[i];
		}

		for(int i=0;i<spade.Count;i++)
		{
			players[3].cards[diamond.Count+i]=spade[i];
		}

		for(int i=0;i<heart.Count;i++)
		{
			players[3].cards[diamond.Count+spade.Count+i]=heart[i];
		}

		for(int i=0;i<club.Count;i++)
		{
			players[3].cards[diamond.Count+spade.Count+heart.Count+i]=club[i];
		}
		
		SetPlayer4CardPositions();

		// The MakeCall prompt is created only from seat 3's completion callback, so it appears
		// after that seat's last card has landed.
		GameObject make = Instantiate(Resources.Load("Prefab/MakeCall") as GameObject);
		make.transform.SetParent(canvas.transform,false);
		
	}

	/// <summary>
	/// Starts at x = -70 times the hand size and steps by 150, so 13 cards span -910 to 890 and 5
	/// cards span -350 to 250. The sibling index follows list order, so later cards draw above
	/// earlier ones.
	/// </summary>
	public void SetPlayerCardPositions()
	{
		float xPos=-70*(players[0].cards.Count);
		for(int i=0;i<players[0].cards.Count;i++)
		{
			players[0].cards[i].gameObject.transform.localPosition=new Vector3(xPos,0.0f,0.0f);
			players[0].cards[i].gameObject.transform.SetSiblingIndex(i);
			xPos+=150;
		}
	}

	/// <summary>
	/// Vertical layout starting at y = 30 times the hand size and stepping down by 50; 13 cards run
	/// from 390 to -210.
	/// </summary>
	public void SetPlayer2CardPositions()
	{
		float yPos=30*(players[1].cards.Count);
		for(int i=0;i<players[1].cards.Count;i++)
		{
			players[1].cards[i].gameObject.transform.localPosition=new Vector3(0f,yPos,0.0f);
			players[1].cards[i].gameObject.transform.SetSiblingIndex(i);
			yPos-=50;
		}
	}

	/// <summary>
	/// Starts at x = -20 times the hand size and steps by 50; 13 cards run from -260 to 340.
	/// </summary>
	public void SetPlayer3CardPositions()
	{
		float xPos=-20*(players[2].cards.Count);
		for(int i=0;i<players[2].cards.Count;i++)
		{
			players[2].cards[i].gameObject.transform.localPosition=new Vector3(xPos,0.0f,0.0f);
			players[2].cards[i].gameObject.transform.SetSiblingIndex(i);
			xPos+=50;
		}
	}

	/// <summary>
	/// Same vertical layout as SetPlayer2CardPositions, for seat 3.
	/// </summary>
	public void SetPlayer4CardPositions()
	{
		float yPos=30*(players[3].cards.Count);
		for(int i=0;i<players[3].cards.Count;i++)
		{
			players[3].cards[i].gameObject.transform.localPosition=new Vector3(0f,yPos,0.0f);
			players[3].cards[i].gameObject.transform.SetSiblingIndex(i);
			yPos-=50;
		}
	}

	/// <summary>
	/// Opens a score table under the canvas on demand, with the click sound when sounds are on.
	/// </summary>
	public void OnScoreBoard()
	{
		GameObject canvasScore = Instantiate(Resources.Load("Prefab/ScoreTable") as GameObject);
		canvasScore.transform.SetParent(canvas.transform,false);
		if(DB.Instance.isSoundsOn)
			SoundManager.PlaySFX("cardPlace1", false);
	}

	/// <summary>
	/// Flips the saved hint setting but reapplies it only while it is seat 0's turn; otherwise the
	/// new setting is used at seat 0's next OnPlayer1Turn. An interstitial ad is requested on every
	/// press.
	/// </summary>
	public void OnHintButton()
	{
		DB.Instance.canShowHint=!DB.Instance.canShowHint;
		if(DB.Instance.playerTurn==DB.Turn.Player1)
			ShowHint(DB.Instance.canShowHint);
		if(DB.Instance.isSoundsOn)
			SoundManager.PlaySFX("cardPlace1", false);
		AdsHelper.Instance.ShowInterstitial();
	}

	/// <summary>
	/// Stores the sound setting in DB; the click plays only when sound has just been turned on.
	/// </summary>
	public void OnSoundButton(bool flag)
	{
		DB.Instance.isSoundsOn=flag;
		if(DB.Instance.isSoundsOn)
			SoundManager.PlaySFX("cardPlace1", false);
		
	}

	/// <summary>
	/// Resets the match state kept in DB (round counter, last winner, turn and all four score
	/// lists) before loading the Main scene, so the next game's Start counts from round 1 with the
	/// turn at None.
	/// </summary>
	public void OnHome()
	{
		if(DB.Instance.isSoundsOn)
			SoundManager.PlaySFX("cardPlace1", false);

		DB.Instance.currentRound=0;
		DB.Instance.lastWinnerId=-1;
		DB.Instance.playerTurn=DB.Turn.None;
		DB.Instance.p1Scores.Clear();
		DB.Instance.p2Scores.Clear();
		DB.Instance.p3Scores.Clear();
		DB.Instance.p4Scores.Clear();
		AdsHelper.Instance.ShowRewardedVideo(null,true);
		SceneManager.LoadScene("Main");
	}

	/// <summary>
	/// Escape performs the same DB reset and scene load as OnHome, without the sound or the
	/// rewarded video.
	/// </summary>
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{

			DB.Instance.currentRound=0;
			DB.Instance.lastWinnerId=-1;
			DB.Instance.playerTurn=DB.Turn.None;
			DB.Instance.p1Scores.Clear();
			DB.Instance.p2Scores.Clear();
			DB.Instance.p3Scores.Clear();
			DB.Instance.p4Scores.Clear();
			SceneManager.LoadScene("Main");
		}
	}
}
