/*
 * Runs the one-time StaffRoomTutorial guide and follows the same pattern as the lounge guide. On a
 * first visit it shows the guide content, disables the host sequence's back button and registers
 * five click-step handlers with TutorialManager. Each step shows one of messages 811–814 in a
 * secretary popup lowered to y = -300. The marker moves to the send button and then the sell
 * button. The fifth step finalizes the guide, hides it, disables the collider mask and restores
 * back navigation.
 */
using UnityEngine;

public class UI_SRL_Tutorial : MonoBehaviour
{
	/// <summary>
	/// Disabled immediately when the guide was already played, otherwise only by the final step.
	/// </summary>
	public BoxCollider collider_mask;
	public GameObject go_guide;
	public GameObject go_contents_root;
	public Transform target_button_send;
	public Transform target_button_sell;
	/// <summary>
	/// Optional; every use is null-checked.
	/// </summary>
	public seq_lounge_player_list seq_base;
	
	private void Awake()
	{
		// Keyed to the StaffRoomTutorial mode, so completing the lounge guide does not skip this
		// one.
		if (!TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.StaffRoomTutorial))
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
			GameObject popup = TutorialManager.ShowTheSmallSecretarySayingThat(ldb_message.GetMessage(811));
			Vector3 pos = popup.transform.localPosition;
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
			GameObject popup = TutorialManager.ShowTheSmallSecretarySayingThat(ldb_message.GetMessage(812));
			Vector3 pos = popup.transform.localPosition;
			pos.y = -300;
			popup.transform.localPosition = pos;
		}
	}
	
	// チュートリアル(送る)
	void Tutorial_2()
	{
		// Placed before activation so the marker never shows at a stale position.
		SetObjectPosition(target_button_send);
		go_guide.SetActive(true);
		
		{
			LdbMessage ldb_message = LDBManager.Instance.GetTable<LdbMessage>();
			GameObject popup = TutorialManager.ShowTheSmallSecretarySayingThat(ldb_message.GetMessage(813));
			Vector3 pos = popup.transform.localPosition;
			pos.y = -300;
			popup.transform.localPosition = pos;
		}
	}
	
	// チュートリアル(元に戻す)
	void Tutorial_3()
	{
		// Unlike the lounge guide, there is no plain tap step between the send and sell steps.
		SetObjectPosition(target_button_sell);
		
		{
			LdbMessage ldb_message = LDBManager.Instance.GetTable<LdbMessage>();
			GameObject popup = TutorialManager.ShowTheSmallSecretarySayingThat(ldb_message.GetMessage(814));
			Vector3 pos = popup.transform.localPosition;
			pos.y = -300;
			popup.transform.localPosition = pos;
		}
	}
	
	// チュートリアル(お疲れ様)
	void Tutorial_4()
	{
		// Hidden before finalizing so no marker remains after the guide closes.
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
		// Keeps hardware back disabled while the guide runs; Tutorial_4 turns it back on.
		if (null != seq_base)
		{
			// 戻るボタンシーケンスの無効化
			seq_base.SetBackSequenceFlag(false);
		}

		// アクティブ化
		go_contents_root.SetActive(true);
		
		// メソッドの登録
		TutorialManager.AddMethodOnClick(Tutorial_0);
		// Handlers must be added in step order; WaitForTutorial is called only once all five are
		// registered.
		TutorialManager.AddMethodOnClick(Tutorial_1);
		TutorialManager.AddMethodOnClick(Tutorial_2);
		TutorialManager.AddMethodOnClick(Tutorial_3);
		TutorialManager.AddMethodOnClick(Tutorial_4);
		
		TutorialManager.WaitForTutorial();
	}
	
	/// <summary>
	/// Maps the button's world position into go_contents_root's local space and zeroes z, then
	/// assigns it as go_guide's local position. A null button leaves the marker unmoved.
	/// </summary>
	private void SetObjectPosition(Transform target_button)
	{
		if (null != target_button)
		{
			Vector3 pos = go_contents_root.transform.InverseTransformPoint(target_button.position);
			pos.z = 0;
			go_guide.transform.localPosition = pos;
		}
	}
}
