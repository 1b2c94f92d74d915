/*
 * Plays a timed mission-start effect sequence while a mission-start network request runs, then
 * opens a beginner popup once both are done. PlayMissionEffect sends the request and starts the
 * visuals at the same time. The visuals advance from shine to zoom to sparkle, driven partly by
 * the timer in Update and partly by a tween's finish callback. The shared network_finish flag
 * joins the two paths, and taskNum is carried through every step.
 */
using UnityEngine;
using System.Collections;

public class MissionPopupEffect : MonoBehaviour {

	private delegate void AfterTimeCount();
	private AfterTimeCount afterTimeCountMethod;

	public GameObject cameraPrefab;
	private GameObject effectCamera;
	private int taskNum;
	private bool network_finish;
	
	private float timer;
	
	private const float SHINE_EFFECT_TIME = 0.7f;

	private GameObject shineEffect;
	private GameObject sparkEffect;
	private GameObject warmingupCamera;
	private GameObject kirakiraEffect;
	
	private float TIME_TO_OPEN_POPUP = 2.2f;

	/// <summary>
	/// The callback is assigned before NetworkKadaiStart so that a completion during the request
	/// still reaches this object.
	/// </summary>
	private void PlayMissionEffect(int task)
	{
		taskNum = task;
		network_finish = false;
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		user.onKadaiStartFinish = OnKadaiStartFinish;
		user.NetworkKadaiStart(taskNum);
		ReadyForEffect();
	}

	void OnKadaiStartFinish()
	{
		StartCoroutine("_on_kdadai_start_finish");
	}

	IEnumerator _on_kdadai_start_finish()
	{
		LdbMission lm_mission = LDBManager.Instance.GetTable<LdbMission>();
		// If the mission found locally does not match taskNum, the mission list is refreshed, and
		// this waits frame by frame until that refresh finishes before notifying the banner.
		if(lm_mission.HasBeginnerMission()){
			LdbMission.Mission mission = lm_mission.SearchMission(taskNum);
			if(mission.mission_id != taskNum){
				lm_mission.UpdateMission();
				while(lm_mission.IsNetworking){
					yield return null;
				}
			}
		}

		MyPageBanner banner = GetComponentInChildren<MyPageBanner>();
		if(banner != null){
			banner.SendMessage("StartMission", taskNum);
		}

		if(taskNum == 2){
			LdbTutorial user_tutorial = LDBManager.Instance.GetTable<LdbTutorial>();
			user_tutorial.beginner_mission_2_start = false;
			LdbKeyValue key_value = LDBManager.Instance.GetTable<LdbKeyValue>();
			key_value.ReplaceKeyValue("beginner_mission_2_start", user_tutorial.beginner_mission_2_start.ToString());
		}
		// The flag is set last, so _wait_network proceeds only after the banner update and the
		// saved key-value step are done.
		network_finish = true;
	}

	/// <summary>
	/// The callback fires once, on the frame the timer drops below zero. For example, 0.7 seconds
	/// at about 0.016 seconds per frame is about 44 frames. The timer is then reset and the
	/// callback cleared so it does not fire again.
	/// </summary>
	void Update () {
		if(timer>0){
			timer -= Time.deltaTime;
			if(timer < 0 && afterTimeCountMethod != null){
				afterTimeCountMethod();
				timer = 0f;
				afterTimeCountMethod = null;
			}
		}
	}

	void ReadyForEffect()
	{
		TutorialManager.SetGrayout();
		// The camera is placed away from the scene at x=100. With depth 6 and depth-only clearing,
		// it draws its effects over lower-depth cameras.
		effectCamera = Instantiate (cameraPrefab, new Vector3 (100, 0, 0), Quaternion.identity) as GameObject;
		effectCamera.GetComponent<Camera>().depth = 6;
		effectCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;

		ShineEffect();
	}

	void ShineEffect()
	{
		shineEffect = effectCamera.transform.Find("eff_No28").gameObject;
		shineEffect.transform.localPosition = new Vector3(0,-0.1f,2.5f);
		shineEffect.SetActive(true);
		
		SoundManager.Instance.PlaySE(SoundManager.SeId.IkuseiEffectFlash);
		
		afterTimeCountMethod = ZoomEffect;
		timer = SHINE_EFFECT_TIME;
	}

	void ZoomEffect()
	{
		shineEffect.SetActive(false);
		GameObject warmingupCameraPrefab = (GameObject)Resources.Load("Prefabs/UI_Parts/MyPage/Warmingup/WarmingupCamera");
		warmingupCamera = NGUITools.AddChild(transform.parent.gameObject,warmingupCameraPrefab);
		warmingupCamera.transform.localPosition = new Vector3(1000, 0, 0);
		
		Singleton<TutorialAtlasManager>.Instance.SetTexture("atlas_Tutorial_worldtour_and_beginner");
		
		if(taskNum == 2){
			warmingupCamera.transform.Find("Panel").Find("Title").GetComponent<UISprite>().spriteName = "tut_text_lv10-wo-mezase";
			warmingupCamera.transform.Find("Panel").Find("Title").GetComponent<TweenScale>().to = new Vector3(578, 68, 1);
		}

		// The tween calls KirakiraEffect by name when it finishes, so this step continues from
		// there and not from the timer.
		warmingupCamera.transform.Find("Panel").Find("Title").GetComponent<TweenScale>().eventReceiver = gameObject;
		warmingupCamera.transform.Find("Panel").Find("Title").GetComponent<TweenScale>().callWhenFinished = "KirakiraEffect";
	}
	
	void KirakiraEffect()
	{
		SoundManager.Instance.PlaySE(SoundManager.SeId.UserLevelUp);
		kirakiraEffect = effectCamera.transform.Find("eff_No15").gameObject;
		kirakiraEffect.SetActive(true);
		Destroy(sparkEffect);
		afterTimeCountMethod = WaitNetwork;
		timer = TIME_TO_OPEN_POPUP;
	}
	
	void WaitNetwork()
	{
		StartCoroutine("_wait_network");
	}

	IEnumerator _wait_network()
	{
		//次に最初に表示した演出用CameraとGrayoutを削除
		Destroy(warmingupCamera);
		Destroy(effectCamera);
		TutorialManager.HideGrayout();
		// While the request is still pending, a connecting popup is polled each frame. OpenPopup
		// is set as its onFinish before Close, so it runs after that popup closes.
		if(network_finish == false){
			//ネットワーク処理完了待機中の表示
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0,0,-10), GetComponent<SeqBase>());
			while(network_finish == false){
				yield return null;
			}
			popup.GetComponent<ui_popup_connecting>().onFinish = OpenPopup;
			popup.GetComponent<SeqPopup>().Close();
		}else{
			OpenPopup();
		}
	}

	void OpenPopup()
	{
		SendMessage("ShowPopupForBeginner", taskNum);
	}
	
	
	
	
	
}
