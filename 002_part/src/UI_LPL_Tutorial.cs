/*
 * Runs the one-time guide for the LoungeList mode. It checks whether the guide has been played
 * before. If not, it shows the guide content, turns off the host sequence's hardware back button
 * and registers six step handlers with TutorialManager as click callbacks, in step order. Each
 * step shows a numbered message in a secretary popup moved down to y = -300. Steps 2 and 4 place
 * the guide marker over the send and sell buttons. The last step finalizes the tutorial, hides the
 * content, disables the collider mask and re-enables back navigation.
 */
using UnityEngine;

public class UI_LPL_Tutorial : MonoBehaviour
{
	/// <summary>
	/// Left enabled for the whole guide; disabled in Awake when the guide was already played, and
	/// again in the final step.
	/// </summary>
	public BoxCollider collider_mask;
	public GameObject go_guide;
	public GameObject go_contents_root;
	public Transform target_button_send;
	public Transform target_button_sell;
	/// <summary>
	/// May be null; both uses are null-checked, so the guide still runs without a host sequence,
	/// just without touching its back button.
	/// </summary>
	public seq_lounge_player_list seq_base;
	
	private void Awake()
	{
		// Only a first visit starts the guide; any later visit only disables the collider mask.
		if (!TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.LoungeList))
		{
			StartTutorial();
		}
		else
		{
			collider_mask.enabled = false;
		}
	}
	
	// チュートリアル(タッチ待ち)
	void Tutorial_0()
	{
		{
			LdbMessage ldb_message = LDBManager.Instance.GetTable<LdbMessage>();
			GameObject popup = TutorialManager.ShowTheSmallSecretarySayingThat(ldb_message.GetMessage(806));
			Vector3 pos = popup.transform.localPosition;
			// Only y is overwritten; x and z keep the popup's own local values.
			pos.y = -300;
			popup.transform.localPosition = pos;
			
			// このチュートリアルは画面を暗くしない
			TutorialManager.grayout.GetComponent<UISprite>().enabled = false;
		}
	}
	
	// チュートリアル(タッチ待ち)
	void Tutorial_1()
	{
		{
			LdbMessage ldb_message = LDBManager.Instance.GetTable<LdbMessage>();
			GameObject popup = TutorialManager.ShowTheSmallSecretarySayingThat(ldb_message.GetMessage(807));
			Vector3 pos = popup.transform.localPosition;
			pos.y = -300;
			popup.transform.localPosition = pos;
		}
	}
	
	// チュートリアル(送る)
	void Tutorial_2()
	{
		// The marker is positioned before being activated, so it first appears already over the
		// send button.
		SetObjectPosition(target_button_send);
		go_guide.SetActive(true);
		
		{
			LdbMessage ldb_message = LDBManager.Instance.GetTable<LdbMessage>();
			GameObject popup = TutorialManager.ShowTheSmallSecretarySayingThat(ldb_message.GetMessage(808));
			Vector3 pos = popup.transform.localPosition;
			pos.y = -300;
			popup.transform.localPosition = pos;
		}
	}
	
	// チュートリアル(タッチ待ち)
	void Tutorial_3()
	{
		{
			LdbMessage ldb_message = LDBManager.Instance.GetTable<LdbMessage>();
			GameObject popup = TutorialManager.ShowTheSmallSecretarySayingThat(ldb_message.GetMessage(809));
			Vector3 pos = popup.transform.localPosition;
			pos.y = -300;
			popup.transform.localPosition = pos;
		}
	}
	
	// チュートリアル(元に戻す)
	void Tutorial_4()
	{
		// Moves the marker, which is still active from step 2, onto the sell button.
		SetObjectPosition(target_button_sell);
		
		{
			LdbMessage ldb_message = LDBManager.Instance.GetTable<LdbMessage>();
			GameObject popup = TutorialManager.ShowTheSmallSecretarySayingThat(ldb_message.GetMessage(810));
			Vector3 pos = popup.transform.localPosition;
			pos.y = -300;
			popup.transform.localPosition = pos;
		}
	}
	
	// チュートリアル(お疲れ様)
	void Tutorial_5()
	{
		// The marker is hidden before FinalizeTutorial so it does not stay on screen after the
		// guide ends.
		go_guide.SetActive(false);
		
		// チュートリアル完了
		TutorialManager.FinalizeTutorial();
		
		// 非アクティブ化
		go_contents_root.SetActive(false);
		
		collider_mask.enabled = false;

		if (null != seq_base)
		{
			// 戻るボタンシーケンスの有効化
			seq_base.SetBackSequenceFlag(true);
		}
	}
	
	// -------------------------------------------------
	
	private void StartTutorial()
	{
		// Back navigation stays off from here until the final step turns it on again.
		if (null != seq_base)
		{
			// 戻るボタンシーケンスの無効化
			seq_base.SetBackSequenceFlag(false);
		}
		
		// アクティブ化
		go_contents_root.SetActive(true);
		
		// メソッドの登録
		TutorialManager.AddMethodOnClick(Tutorial_0);
		// Registration order is the step order, so inserting a step means adding a handler at the
		// matching position.
		TutorialManager.AddMethodOnClick(Tutorial_1);
		TutorialManager.AddMethodOnClick(Tutorial_2);
		TutorialManager.AddMethodOnClick(Tutorial_3);
		TutorialManager.AddMethodOnClick(Tutorial_4);
		TutorialManager.AddMethodOnClick(Tutorial_5);
		
		// Called only after every step handler is registered.
		TutorialManager.WaitForTutorial();
	}
	
	/// <summary>
	/// Converts the button's world position into go_contents_root's local space and uses it as
	/// go_guide's localPosition. This lines up only when go_guide's parent shares that space. For
	/// example, a button at world (1, 2, 5) with an unrotated, unscaled root at the origin gives
	/// (1, 2, 0). A null target leaves the marker where it was.
	/// </summary>
	private void SetObjectPosition(Transform target_button)
	{
		if (null != target_button)
		{
			Vector3 pos = go_contents_root.transform.InverseTransformPoint(target_button.position);
			// Depth is dropped so the marker stays on the content root's plane whatever the
			// button's z.
			pos.z = 0;
			go_guide.transform.localPosition = pos;
		}
	}
}
