/*
 * Runs a clear or complete celebration screen. Awake spawns the title, with its TweenScale
 * reporting to this object, and also the hikari effect when isAreaClear is false. PlaySound spawns
 * hikari for a clear and plays the matching managed SE; PlayingSE then polls until the SE ends,
 * spawns kirakira and removes TapToSkip. SkipEffect jumps straight to that end state. TouchScreen
 * stops any SE still playing, destroys this object and asks target for the matching bonus screen,
 * and OnDestroy removes the three spawned objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EffectScreen : MonoBehaviour {
	
	public GameObject hikariEffectPrefab;
	public GameObject kirakiraEffectPrefab;
	public GameObject titlePrefab;

	private GameObject hikariEffect;
	private GameObject kirakiraEffect;
	private GameObject title;

	private bool hasFinishedPlayingEffect;
	private GameObject target;
	/// <summary>
	/// -1 means no SE was started; TouchScreen skips its stop check in that case.
	/// </summary>
	private int chunnel;

	public bool isAreaClear = true;

	void Awake () {
		
		chunnel = -1;
		hasFinishedPlayingEffect = false;
		if (title == null) {
			title = (GameObject)(Instantiate (titlePrefab, Vector3.zero, Quaternion.identity));
			title.transform.Find ("UICamera").Find ("Title").GetComponent<TweenScale> ().eventReceiver = gameObject;
			if (!isAreaClear) {
				hikariEffect = (GameObject)(Instantiate (hikariEffectPrefab, Vector3.zero, Quaternion.identity));
			}
		}
	}

	void SetTarget (GameObject gameObject) {
		target = gameObject;		
	}

	void PlaySound () {
		
		// Set by PlayingSE or SkipEffect, so a PlaySound call arriving after a skip starts
		// nothing.
		if (hasFinishedPlayingEffect) {
			return;
		}
		
		if (isAreaClear) {		
			hikariEffect = (GameObject)(Instantiate(hikariEffectPrefab, Vector3.zero, Quaternion.identity));
		}
		
		if (isAreaClear) {
			chunnel = SoundManager.Instance.PlayManagedSe (SoundManager.SeId.AreaClear);
		} else {
			chunnel = SoundManager.Instance.PlayManagedSe (SoundManager.SeId.AreaComplete);
		}
		// Started by name, with chunnel passed as its single argument.
		StartCoroutine ("PlayingSE", chunnel);
	}

	// finish se, start showing/playing coroutine => show kirakira effect -> set TouchScreen enable
	IEnumerator PlayingSE (int chunnel) {
		while (SoundManager.Instance.GetStatusManagedSe(chunnel) != CriAtomSource.Status.PlayEnd) {
			yield return null;
		}
		
		// After SkipEffect has already spawned kirakira and destroyed TapToSkip, this check keeps
		// the coroutine from looking up TapToSkip again.
		if( kirakiraEffect == null )
		{
			kirakiraEffect = (GameObject)(Instantiate(kirakiraEffectPrefab, Vector3.zero,Quaternion.identity));
			hasFinishedPlayingEffect = true;
			Destroy (transform.Find ("TapToSkip").gameObject); // destroy tap to skip text
		}
	}

	void TouchScreen () {
		
		if(chunnel != -1 && SoundManager.Instance.GetStatusManagedSe(chunnel) != CriAtomSource.Status.PlayEnd){
			SoundManager.Instance.StopManagedSe(chunnel);	
		}
		
		// Destroy takes effect after the current frame, so the messages below are still sent.
		Destroy (gameObject);

		// エリアクリアボーナス表示用画面起動
		if( target != null )
		{
			if (isAreaClear) {

				target.SendMessage("ShowAreaClearBonusScreen");
			}
			else{
				// When it is not a clear, a target whose name contains "area" gets the
				// area-complete screen and any other target gets the stage-complete one.
				if( target.name.Contains("area") )
				{
					target.SendMessage("ShowAreaCompleteBonusScreen");
				}
				else
				{
					target.SendMessage("ShowStageCompleteBonusScreen");
				}
			}
		}
	}

	// スキップボタンを押すと、スキップしてタッチ画面有効に
	void SkipEffect () {

		SoundManager.Instance.StopManagedSe(chunnel);
		
		// エフェクトがあらかじめ生成されていなかったら生成する
		if( kirakiraEffect == null )
		{
			kirakiraEffect = (GameObject)(Instantiate(kirakiraEffectPrefab, Vector3.zero, Quaternion.identity));
		}
		if( hikariEffect == null )
		{
			hikariEffect = (GameObject)(Instantiate (hikariEffectPrefab, Vector3.zero, Quaternion.identity));
		}

		// タイトルのTweenScaleのそれぞれのeventReceiver(イベント受信)とcallWhenFinished(イベント発生)を空にすることで、
		// TweenScale(拡大・縮小アニメーション)を終了時に自動でスタートするのを止めることができる
		title.transform.Find ("UICamera").Find ("Title").GetComponent<TweenScale> ().eventReceiver = null;
		title.transform.Find ("UICamera").Find ("Title").GetComponent<TweenScale> ().callWhenFinished = "";
		// タイトルのスケールを元に戻す
		title.transform.Find ("UICamera").Find ("Title").transform.localScale = new Vector3 (1, 1, 1);		

		Destroy (transform.Find ("TapToSkip").gameObject);
		hasFinishedPlayingEffect = true;
		
	}

	void DestroyObjects () {

		Destroy(hikariEffect);
		Destroy(kirakiraEffect);
		Destroy(title);
	}

	void OnDestroy()
	{
		DestroyObjects();
	}
	
}
