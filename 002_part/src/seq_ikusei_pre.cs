/*
 * Opens ui_IKB_ikusei preset to a given player. It first waits for any sequence change to end,
 * plus 0.1 s. If the change succeeds, it pops a sequence and passes the player id to the new
 * screen.
 */
using UnityEngine;
using System.Collections;

public class seq_ikusei_pre : SeqBase
{
	
	private void ShowIkuseiWithDefaultPlayer(long _default_ply_mng_id)
	{
		StartCoroutine("WaitSequenceChange", _default_ply_mng_id);
	}
	
	private IEnumerator WaitSequenceChange(long _default_ply_mng_id)
	{
		while (SequenceManager.Instance.IsChanging()) {
			yield return null;
		}
		yield return new WaitForSeconds(0.1f);
		if (SequenceManager.Instance.ChangeSequence("ui_IKB_ikusei", false, true))
		{
			SequenceManager.Instance.ForcePopSequence();
			GameObject.Find("ui_IKB_ikusei(Clone)").SendMessage("ShowIkuseiWithDefaultPlayer", _default_ply_mng_id);
		}
	}
	
	void OnDestroy()
	{
		// Stops a pending wait so it cannot change sequences after this object is gone.
		StopCoroutine("WaitSequenceChange");
	}
	
}
