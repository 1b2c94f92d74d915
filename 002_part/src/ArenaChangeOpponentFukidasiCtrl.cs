/*
 * Shows how many opponent changes remain for the next arena match in a label, and hides its own
 * object when that count is negative.
 */
using UnityEngine;

public class ArenaChangeOpponentFukidasiCtrl : MonoBehaviour {
	[SerializeField]
	private GameObject go_remain_count_root;
	[SerializeField]
	private UILabel label_remain_count;
	
	void Awake () {
		this.Refresh();
	}
	void Update () {
	
	}
	/* ***********************************************************
	 * public function
	 * ***********************************************************/
	public void Refresh()
	{
		LdbArena ldbAre = LDBManager.Instance.GetTable<LdbArena>();
		// A count of zero still shows "0". Nothing in this class turns the object back on once it
		// has been hidden.
		if (0 > ldbAre.NextMatch.changable_count_op)
		{
			gameObject.SetActive(false);
			return;
		}
		label_remain_count.text = string.Format ("{0}", ldbAre.NextMatch.changable_count_op);
	}
}
