/*
 * Drops the lose popup in from above with a bounce and the lose sound. After one second it shows
 * the tap guide, waits for a tap and destroys itself, which fires onFinished.
 */
using UnityEngine;
using System.Collections;

public class LoseEffect : ResultEffect
{
	public GameObject youLose;

	// Use this for initialization
	private void Start ()
	{
		StartCoroutine("_action");
	}
	
	protected override IEnumerator _action ()
	{
		// ポップアップ画面を遠くに配置し近づける
		float pos = Screen.height * 0.5f + youLose.transform.localScale.y * 0.5f;
		iTween.MoveFrom(youLose, iTween.Hash("time", 0.8f, "y", pos, "islocal", true, "easetype", iTween.EaseType.easeOutBounce));
		SoundManager.Instance.PlaySE(SoundManager.SeId.ResultLose);
		
		yield return new WaitForSeconds(1.0f);
		
		guideText.SetActive(true);			
		while(!waitEnd) {
			yield return null;
		}	
		Destroy(gameObject);
	}
}
