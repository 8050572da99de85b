using System.Collections.Generic;
using UnityEngine;

// A seat at the table and the cards in its hand.
public class Player : MonoBehaviour
{
	public List<GameObject> cards=new List<GameObject>();
}
