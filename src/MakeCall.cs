using UnityEngine;

// The call dialog, the prefab Prefab/MakeCall: player 1 chooses how many tricks they will take.
public class MakeCall : MonoBehaviour
{
	public void OnCall(int call)
	{
		GameContoller.Instance.p1_SelectedCall=call;
		GameContoller.Instance.UpdateRoundText();
		Destroy(gameObject);
		GameContoller.Instance.PerformTurnBased();
	}
}
