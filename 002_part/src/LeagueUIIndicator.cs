/*
 * Moves the league indicator up or down a ladder of six slots. Initialize sets the number and
 * crowns through SetOrder and snaps the indicator to its slot. RankUp and RankDown first show the
 * previous league, switch the number after the stopTime waits, and then tween to the new slot.
 * When the tween ends, EffectAfterStopping sends FinishAnimation to the object named
 * ui_popup_league_earlyweek(Clone).
 */
using UnityEngine;
using System.Collections;

public class LeagueUIIndicator : MonoBehaviour
{
	public GameObject leagueOrder;

	private int currentOrder;
	private GameObject kirakiraEffect;
	private GameObject shiningEffect;
	private GameObject crowns;

	public float[] stopTime = { 0.4f, 0.3f };

	/// <summary>
	/// Slot y for each order, indexed by order - 1, so orders run from 1 to 6; any other value
	/// makes SetPosition throw IndexOutOfRangeException. Order 3 sits at y = -25.
	/// </summary>
	private float[] position = { -120f, -72.5f, -25f, 22.5f, 70f, 110f };

	void Awake ()
	{
		kirakiraEffect = transform.Find ("Effect").Find ("Kirakira").gameObject;
		kirakiraEffect.SetActive (false);
		shiningEffect = transform.Find ("Effect").Find ("ShiningEffect").gameObject;
		shiningEffect.SetActive (false);
		int userLeague = LDBManager.Instance.GetTable<LdbUser> ().League_class;
		crowns = transform.Find ("Crowns").gameObject;
		crowns.SetActive (false);
	}
	
	private void Initialize (int order)
	{
		SetOrder (order);
		SetPosition ();
	}

	private void SetOrder (int order)
	{
		currentOrder = order;
		leagueOrder.SendMessage ("Init");
		leagueOrder.SendMessage ("SetNumber", order);
		if (crowns == null) crowns = transform.Find ("Crowns").gameObject;
		crowns.SetActive (order == 6);
	}

	private void SetPosition ()
	{
		transform.localPosition = new Vector3 (transform.localPosition.x, position [currentOrder - 1], transform.localPosition.z);
	}

	private void EffectAfterStopping ()
	{
		GameObject popup_earlyweek = GameObject.Find ("ui_popup_league_earlyweek(Clone)");
		popup_earlyweek.SendMessage ("FinishAnimation");
		kirakiraEffect.SetActive (true);
		shiningEffect.SetActive (false);
	}

	IEnumerator RankDown ()
	{
		Initialize (currentOrder + 1);
		yield return new WaitForSeconds (stopTime [0]);

		SetOrder (currentOrder - 1);
		yield return new WaitForSeconds (stopTime [1]);

		TweenPosition tp = GetComponent<TweenPosition> ();
		tp.from = transform.localPosition;
		tp.to = new Vector3 (transform.localPosition.x, position [currentOrder - 1], transform.localPosition.z);
		tp.eventReceiver = gameObject;
		tp.callWhenFinished = "EffectAfterStopping";
		tp.enabled = true;
	}

	IEnumerator RankUp ()
	{
		shiningEffect.SetActive (true);
		// currentOrder holds the new league here, so this shows the league below it. For new
		// league 3, the indicator shows 2 at y -72.5, after 0.4 s the number turns to 3, and after
		// 0.3 s it slides to y -25.
		Initialize (currentOrder - 1);
		yield return new WaitForSeconds (stopTime [0]);

		SetOrder (currentOrder + 1);
		yield return new WaitForSeconds (stopTime [1]);

		TweenPosition tp = GetComponent<TweenPosition> ();
		tp.from = transform.localPosition;
		tp.to = new Vector3 (transform.localPosition.x, position [currentOrder - 1], transform.localPosition.z);
		tp.eventReceiver = gameObject;
		tp.callWhenFinished = "EffectAfterStopping";
		tp.enabled = true;
	}
}
