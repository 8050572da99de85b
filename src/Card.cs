using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

// A card: the prefab Prefab/Card. rank is its suit (1 Spade, 2 Heart, 3 Club, 4 Diamond), id its value (2 to 14, 14 the ace).
public class Card : MonoBehaviour
{
	public Image sprite;
	public Sprite frontSide;
	public int id;
	public int rank;
	public int playerId;
	static Vector3[] places = new Vector3[] { new Vector3(0,-100,0), new Vector3(100,0,0), new Vector3(0,100,0), new Vector3(-100,0,0) };

	// The card's button: player 1 plays it on their turn.
	public void OnClick()
	{
		GameContoller gc=GameContoller.Instance;
		if(playerId!=0 || !gc.canMove)
			return;
		gc.canMove=false;
		MoveCard();
		gc.players[0].cards.Remove(gameObject);
		gc.SetPlayerCardPositions();
	}

	public void MoveCard()
	{
		GameContoller gc=GameContoller.Instance;
		sprite.sprite=frontSide;
		sprite.color=new Color(1,1,1,1);
		transform.localRotation=Quaternion.Euler(new Vector3(0,0,0));
		transform.SetParent(gc.discardArea.transform);
		transform.DOLocalMove(places[playerId], 0.3f).OnComplete(()=>gc.disArea.OnCardPlaced(this));
	}
}
