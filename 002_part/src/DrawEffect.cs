/*
 * Slides the draw label in from x=640, then branches by game mode. In WORLD_TOUR or CUP it drops
 * the lose popup with the lose sound and hides the draw label; otherwise it plays the draw sound.
 * It then waits for a tap and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class DrawEffect : ResultEffect
{
	public GameObject draw;
	public GameObject youLose;

	// Use this for initialization
	private void Start ()
	{
		StartCoroutine("_action");
	}
	
	protected override IEnumerator _action ()
	{
		iTween.MoveFrom(draw, iTween.Hash("time", 1.0f, "x", 640, "islocal", true));
		yield return new WaitForSeconds(1.0f);
		
		// ペナルティポップ表示
		LdbGame lg = LDBManager.Instance.GetTable<LdbGame>();
		if(lg.game_mode == LdbGame.GameMode.WORLD_TOUR || lg.game_mode == LdbGame.GameMode.CUP) {
			youLose.SetActive(true);
			// ポップアップ画面を遠くに配置し近づける
			float pos = Screen.height * 0.5f + youLose.transform.localScale.y * 0.5f;
			// The popup starts half the screen height plus half its y scale above its place and
			// bounces down.
			iTween.MoveFrom(youLose, iTween.Hash("time", 0.8f, "y", pos, "islocal", true, "easetype", iTween.EaseType.easeOutBounce));
			SoundManager.Instance.PlaySE(SoundManager.SeId.ResultLose);
			
			yield return new WaitForSeconds(0.8f);
			draw.SetActive(false);
		}
		else {
			SoundManager.Instance.PlaySE(SoundManager.SeId.ResultDraw);
		}
		
		guideText.SetActive(true);			
		while(!waitEnd) {
			yield return null;
		}	
		Destroy(gameObject);
	}
}
