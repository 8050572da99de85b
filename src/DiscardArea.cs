using System.Collections.Generic;
using UnityEngine;

// The table: takes the cards of a trick and gives the trick to the highest spade, else to the highest card of the led suit.
public class DiscardArea : MonoBehaviour
{
	List<Card> trick=new List<Card>();
	Card winner;

	public void OnCardPlaced(Card card)
	{
		GameContoller gc=GameContoller.Instance;
		if(trick.Count==0)
		{
			gc.currentRank=card.rank;
			gc.currentSuit.sprite=gc.suitArray[card.rank-1];
		}
		trick.Add(card);
		if(winner==null || (card.rank==winner.rank && card.id>gc.currentId) || (card.rank==1 && winner.rank!=1))
		{
			winner=card;
			gc.currentId=card.id;
		}
		if(trick.Count<4)
		{
			gc.PerformTurnBased();
			return;
		}
		for(int i=0;i<trick.Count;i++)
			Destroy(trick[i].gameObject);
		trick.Clear();
		int winnerId=winner.playerId;
		winner=null;
		gc.currentRank=0;
		DB.Instance.lastWinnerId=winnerId;
		gc.OnWinningTurn(winnerId);
	}
}
