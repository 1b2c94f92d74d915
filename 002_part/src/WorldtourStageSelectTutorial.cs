/*
 * Runs three scripted tutorial sequences on the world tour stage select screen: the first visit,
 * stage completion and area clear. Each entry point stores the given WorldtourStageSelect and
 * calls AddChild on it. It then registers its steps with TutorialManager.AddMethodOnClick, in the
 * order they should run, and starts the tutorial. The last step of each sequence finalizes the
 * tutorial and calls RemoveChild on the same stored reference. The first sequence also shares the
 * TPGauge field between two steps. It ends by leaving a frame and an arrow on a banner, with
 * scrolling locked. The other two sequences end by sending Initialize.
 */
using UnityEngine;

public class WorldtourStageSelectTutorial : MonoBehaviour
{
	private GameObject	TPGauge;
	private WorldtourStageSelect wt_stage_select = null;
	public WorldtourStageSelectTutorial(){}

	/// <summary>
	/// The reference is kept in a field so the finalizing step can undo AddChild; with null, both
	/// calls are skipped.
	/// </summary>
	private void ShowWorldtourTutorial(WorldtourStageSelect _wt_stage_select){
		wt_stage_select = _wt_stage_select;
		if( null != wt_stage_select){
			wt_stage_select.AddChild();
		}
//話しかけと画面タップ後
		TutorialManager.AddMethodOnClick(Message133);
		TutorialManager.AddMethodOnClick(Message236);
		TutorialManager.AddMethodOnClick(Message134);
		TutorialManager.AddMethodOnClick(Message316);
		// Registered last because it finalizes the tutorial and undoes AddChild.
		TutorialManager.AddMethodOnClick(FinalizeWorldtourTutorial);
		TutorialManager.WaitForTutorial();
	}
	private void Message133(){
		string str = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(133);
		TutorialManager.ShowTheSmallSecretarySayingThat(str);
	}
	private void Message236(){
		string str = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(236);
		TutorialManager.ShowTheSmallSecretarySayingThat(str);
		// The gauge created here is kept in TPGauge so Message134, registered right after this
		// step, can destroy it.
		GameObject parts = (GameObject)Resources.Load("Prefabs/UI_Parts/Header/TPGauge");
		TPGauge = Instantiate(parts, Vector3.zero, Quaternion.identity) as GameObject;
		TPGauge.transform.parent = transform;
		TPGauge.transform.localScale = Vector3.one;
		TPGauge.transform.localPosition = new Vector3(0f,0f,-5f);
	}
	private void Message134(){
		Destroy(TPGauge);
		string str = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(134);
		TutorialManager.ShowTheSmallSecretarySayingThat(str);
	}
	private void Message316(){
		string str = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(316);
		TutorialManager.ShowTheSmallSecretarySayingThat(str);
	}
	private void FinalizeWorldtourTutorial(){
	//枠
		GameObject parts = (GameObject)Resources.Load("Prefabs/UI_Parts/Tutorial/Frame");
		GameObject frame = Instantiate(parts, Vector3.zero, Quaternion.identity) as GameObject;
		frame.transform.parent = transform;
		GameObject target = GetComponent<WorldtourStageSelect>().GetFrameTargetBanner();
		// Moves the frame onto the target banner in world space, then pushes it to local z -5 so
		// it draws in front of the banner.
		frame.transform.position = target.transform.position;
		frame.transform.localPosition = new Vector3(frame.transform.localPosition.x, frame.transform.localPosition.y, -5f);
		frame.GetComponent<BannerIndicator>().targetBanner = target;
		frame.transform.localScale = Vector3.one;
		// Assigning transform.parent keeps the world position, so the frame stays over the banner
		// after it moves under the panel.
		frame.transform.parent = transform.Find("Anchor(Center)").Find("Panel");
	//矢印
		GameObject parts2 = (GameObject)Resources.Load("Prefabs/UI_Parts/Tutorial/KyochoArrow");
		GameObject arrow = Instantiate(parts2, Vector3.zero, Quaternion.identity) as GameObject;
		arrow.transform.parent = frame.transform;
		// Sits 100 units above the frame's centre in the frame's local space and is turned 180
		// degrees about z. It is then moved under the same panel, keeping that world pose.
		arrow.transform.localPosition = new Vector3(0f,100f,-5f);
		arrow.transform.rotation = Quaternion.Euler(0f, 0f, 180f);
		arrow.transform.localScale = Vector3.one;
		arrow.transform.parent = transform.Find("Anchor(Center)").Find("Panel");
	//スクロールはダメ
		GetComponent<WorldtourStageSelect>().scrollPanel.GetComponent<UIDraggablePanel>().enabled = false;
		//バナーの上キー禁止
		UIScrollBar scrollBar = GetComponentInChildren<UIScrollBar>();
		if(scrollBar!=null){
			// The scroll bar's colliders are turned off too, so it cannot move the list. This is
			// skipped when there is no scroll bar among the children.
			scrollBar.background.GetComponent<BoxCollider>().enabled = false;
			scrollBar.foreground.GetComponent<BoxCollider>().enabled = false;
		}

		TutorialManager.FinalizeTutorial();

		if( null != wt_stage_select){
			wt_stage_select.RemoveChild();
		}

	}

	private void ShowStageCompTutorial(WorldtourStageSelect _wt_stage_select){
		wt_stage_select = _wt_stage_select;
		if( null != wt_stage_select){
			wt_stage_select.AddChild();
		}
		TutorialManager.AddMethodOnClick(Message218);
		TutorialManager.AddMethodOnClick(Message290);
		TutorialManager.AddMethodOnClick(Message219);
		TutorialManager.AddMethodOnClick(Message291);
		TutorialManager.AddMethodOnClick(StageCompFinalize);

		// Unlike the first-visit sequence, this one starts with StartTutorial instead of
		// WaitForTutorial.
		TutorialManager.StartTutorial();
	}

	private void Message218(){
		string str = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(218);
		TutorialManager.ShowTheSmallSecretarySayingThat(str);
	}
	private void Message290(){
		string str = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(290);
		TutorialManager.ShowTheSmallSecretarySayingThat(str);
	}
	private void Message219(){
		string str = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(219);
		TutorialManager.ShowTheSmallSecretarySayingThat(str);
	}
	private void Message291(){
		string str = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(291);
		TutorialManager.ShowTheSmallSecretarySayingThat(str);
	}
	private void StageCompFinalize(){
		TutorialManager.FinalizeTutorial();

		if( null != wt_stage_select){
			wt_stage_select.RemoveChild();
		}
		// Sends Initialize to the components on this GameObject once the tutorial has been torn
		// down.
		SendMessage("Initialize");
	}

	/// <summary>
	/// Follows the same pattern as the stage-completion sequence: register the reference, queue
	/// four messages, then finalize and send Initialize.
	/// </summary>
	private void ShowAreaClearTutorial(WorldtourStageSelect _wt_stage_select){
		wt_stage_select = _wt_stage_select;
		if( null != wt_stage_select){
			wt_stage_select.AddChild();
		}
		TutorialManager.AddMethodOnClick(Message372);
		TutorialManager.AddMethodOnClick(Message373);
		TutorialManager.AddMethodOnClick(Message374);
		TutorialManager.AddMethodOnClick(Message375);
		TutorialManager.AddMethodOnClick(AreaClearFinalize);
		TutorialManager.StartTutorial();
	}
	private void Message372(){
		string str = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(372);
		TutorialManager.ShowTheSmallSecretarySayingThat(str);
	}
	private void Message373(){
		string str = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(373);
		TutorialManager.ShowTheSmallSecretarySayingThat(str);
	}
	private void Message374(){
		string str = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(374);
		TutorialManager.ShowTheSmallSecretarySayingThat(str);
	}
	private void Message375(){
		string str = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(375);
		TutorialManager.ShowTheSmallSecretarySayingThat(str);
	}
	private void AreaClearFinalize(){
		TutorialManager.FinalizeTutorial();

		if( null != wt_stage_select){
			wt_stage_select.RemoveChild();
		}
		SendMessage("Initialize");
	}
}
