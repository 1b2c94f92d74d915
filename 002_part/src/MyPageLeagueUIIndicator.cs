/*
 * Shows a league order number and moves this object vertically to one of six fixed y slots. The
 * Crowns child is shown only for the top order.
 */
using UnityEngine;

//リーグ表示管理
public class MyPageLeagueUIIndicator : MonoBehaviour 
{
	public GameObject leagueOrder;

	private int currentOrder;

	private GameObject crowns;

	private float[] position = new float[] { -80.0f, -50.0f, -20.0f, 15.0f, 45.0f, 80.0f };

	private void Awake()
	{
		crowns = transform.Find("Crowns").gameObject;
		// Crowns start hidden and are only ever switched on here, for order 6.
		crowns.SetActive(false);
	}

	void Initialize(int order)
	{
		SetOrder(order);
		SetPosition();
	}

	void SetOrder(int order)
	{
		currentOrder = order;
		leagueOrder.SendMessage("SetNumber", order);
        
		if(order == 6)
		{
			crowns.SetActive(true);
		}
	}

	void SetPosition()
	{
		// Order 1 to 6 maps to index order-1: for example, order 3 gives y = -20. Values outside 1
		// to 6 index out of range.
		transform.localPosition = new Vector3(transform.localPosition.x,
											position[ currentOrder - 1 ],
											transform.localPosition.z
											);
	}
}
