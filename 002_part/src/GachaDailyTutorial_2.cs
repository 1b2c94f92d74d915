/**
 * @file GachaDailyTutorial_2.cs
 * デイリーガチャチュートリアル_2
 */

using UnityEngine;
using System;

/**
 * デイリーガチャチュートリアル_2
 */
public class GachaDailyTutorial_2 : MonoBehaviour
{
	/// <summary>
	/// Shown in Comment_1 and hidden again in FinalizeTutorial; while it is active, parts moved
	/// under tut_parts_root appear above it.
	/// </summary>
	[SerializeField]
	GameObject mask_and_tut_parts;
	
	[SerializeField]
	GameObject tut_parts_root;

	[SerializeField]
	GameObject arrow;
	
	GameObject club_nation_buttons_parts;
	
	GameObject club_nation_buttons_base_parts;

	GameObject probability_button_parts;

	GameObject update_button_parts;
	
	/// <summary>
	/// Message table IDs for the four steps; Init reads them in this order, so messageArray[0] to
	/// [3] feed Comment_1 to Comment_4.
	/// </summary>
	private int comment1MsgId = 784;
	
	private int comment2MsgId = 785;
	
	private int comment3MsgId = 786;

	private int comment4MsgId = 787;
	
	private string[] messageArray;
	
	private int numTextMessage = 4;
	
	/// <summary>
	/// Local y of the secretary; every step adds offset_y_position, e.g. -320 + 40 = -280 for the
	/// lower spot and 18 + 40 = 58 for the upper one.
	/// </summary>
	private float secretaryPosY_lower = -320.0f;
	
	private float secretaryPosY_upper = 18.0f;
	
	private float offset_y_position = 0f;
	
	private Action on_finished = null;
	
	/// <summary>
	/// A single slot for the original parent and local z of whichever element is currently lifted;
	/// each step restores the previous element before saving the next one, so the steps must run in
	/// the registered order or an element returns to the wrong parent.
	/// </summary>
	Transform parent_backup = null;
	float z_backup = 0f;
	
	/**
	 * Awake
	 */
	void Awake()
	{
		this.Init();
	}
	
	/**
	  * 初期化
	  */
	public void Init()
	{
		int[] messageList =
		{
			this.comment1MsgId
			,this.comment2MsgId
			,this.comment3MsgId
			,this.comment4MsgId
		};
		
		// Overwrites the field default so the array size always matches the ID list.
		this.numTextMessage = messageList.Length;
		
		// Allocated only on the first call; a later Init reuses and refills the same array.
		if(this.messageArray == null)
		{
			this.messageArray = new string[this.numTextMessage];
		}
		
		int cnt = 0;
		// Init runs from Awake, so the message table must already be loaded when this component
		// wakes.
		LdbMessage mesTable = LDBManager.Instance.GetTable<LdbMessage>();
		foreach(int messageId in messageList)
		{
			string message = mesTable.GetMessage(messageId);
			this.messageArray[cnt] = message;
			cnt++;
		}
	}
	
	void Comment_1()
	{
		string mes = this.messageArray[0];
		
		this.mask_and_tut_parts.SetActive(true);
		this.arrow.SetActive(false);
		
		GameObject secretaryObj
			= TutorialManager.ShowTheLargeSecretarySayingThat(
				mes);
		
		Vector3 pos = secretaryObj.transform.localPosition;
		pos.y = this.secretaryPosY_lower + this.offset_y_position;
		secretaryObj.transform.localPosition = pos;
		
		// Hides the grayout's sprite so it does not dim this step; this is skipped when the
		// grayout has no UISprite.
		UISprite sprite = TutorialManager.grayout.GetComponent<UISprite>() as UISprite;		
		
		if(null != sprite)
		{
			sprite.enabled = false;
		}
		
		this.parent_backup = this.club_nation_buttons_parts.transform.parent;
		this.z_backup = this.club_nation_buttons_parts.transform.localPosition.z;
		
		// Moving the buttons under tut_parts_root shows them above the mask. Unity keeps the world
		// position when the parent changes, so the local z is reset to its saved value below.
		this.club_nation_buttons_parts.transform.parent = this.tut_parts_root.transform;
		NGUITools.MarkParentAsChanged(this.club_nation_buttons_parts);
		
		pos = this.club_nation_buttons_parts.transform.localPosition;
		pos.z = this.z_backup;
		this.club_nation_buttons_parts.transform.localPosition = pos;
		
		this.club_nation_buttons_base_parts.SetActive(true);
	}
	
	void  Comment_2()
	{
		string mes = this.messageArray[1];
		
		GameObject secretaryObj3
			= TutorialManager.ShowTheLargeSecretarySayingThat(
				mes);
		
		Vector3 pos = secretaryObj3.transform.localPosition;
		pos.y = this.secretaryPosY_lower + this.offset_y_position;
		secretaryObj3.transform.localPosition = pos;
	}
	
	void  Comment_3()
	{
		string mes = this.messageArray[2];
		
		GameObject secretaryObj3
			= TutorialManager.ShowTheLargeSecretarySayingThat(
				mes);

		Vector3 pos = secretaryObj3.transform.localPosition;
		pos.y = this.secretaryPosY_lower + this.offset_y_position;
		secretaryObj3.transform.localPosition = pos;
		
		// Returns the club and nation buttons saved by Comment_1 before parent_backup is
		// overwritten for the probability button.
		this.club_nation_buttons_parts.transform.parent = parent_backup;
		NGUITools.MarkParentAsChanged(this.club_nation_buttons_parts);
		
		pos = this.club_nation_buttons_parts.transform.localPosition;
		pos.z = this.z_backup;
		this.club_nation_buttons_parts.transform.localPosition = pos;
		
		this.club_nation_buttons_base_parts.SetActive(false);
		
		this.parent_backup = this.probability_button_parts.transform.parent;
		this.z_backup = this.probability_button_parts.transform.localPosition.z;
		this.probability_button_parts.transform.parent = this.tut_parts_root.transform;
		NGUITools.MarkParentAsChanged(this.probability_button_parts);
		
		pos = this.probability_button_parts.transform.localPosition;
		pos.z = this.z_backup;
		this.probability_button_parts.transform.localPosition = pos;
	}

	void  Comment_4()
	{
		string mes = this.messageArray[3];
		
		GameObject secretaryObj3
			= TutorialManager.ShowTheLargeSecretarySayingThat(
				mes);

		Vector3 pos = secretaryObj3.transform.localPosition;
		// Only this step puts the secretary at the upper spot, 18 + offset.
		pos.y = this.secretaryPosY_upper + this.offset_y_position;
		secretaryObj3.transform.localPosition = pos;
		
		// Restores the probability button saved in Comment_3, then lifts the update button into
		// the same slot.
		this.probability_button_parts.transform.parent = parent_backup;
		NGUITools.MarkParentAsChanged(this.probability_button_parts);
		
		pos = this.probability_button_parts.transform.localPosition;
		pos.z = this.z_backup;
		this.probability_button_parts.transform.localPosition = pos;
		
		this.parent_backup = this.update_button_parts.transform.parent;
		this.z_backup = this.update_button_parts.transform.localPosition.z;
		this.update_button_parts.transform.parent = this.tut_parts_root.transform;
		NGUITools.MarkParentAsChanged(this.update_button_parts);
		
		pos = this.update_button_parts.transform.localPosition;
		pos.z = this.z_backup;
		this.update_button_parts.transform.localPosition = pos;
	}

	/**
	 * 終了処理
	 */
	void FinalizeTutorial()
	{
		// Puts back the update button using the backup stored in Comment_4.
		this.update_button_parts.transform.parent = parent_backup;
		NGUITools.MarkParentAsChanged(this.update_button_parts);
		
		Vector3 pos = this.update_button_parts.transform.localPosition;	
		pos.z = this.z_backup;
		this.update_button_parts.transform.localPosition = pos;
		
		this.mask_and_tut_parts.SetActive(false);
		
		TutorialManager.FinalizeTutorialNotUpdateFlag();
		
		// The callback fires only after the mask is hidden and the tutorial manager has been
		// closed.
		if(null != this.on_finished)
		{
			this.on_finished();
		}
	}

	/**
	 * チュートリアルの開始
	 */
	public void StartTutorial(
		GameObject probability_button
		, GameObject club_nation_buttons
		, GameObject club_nation_buttons_base
		, GameObject update_button
		, float offset_y_pos
		, Action on_finished_tutorial = null)
	{
		this.on_finished = on_finished_tutorial;
		
		bool played = TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.DailyGachaTutorial2);
		
		// On a first run, the passed parts are stored and the steps are queued in the order their
		// shared backups require.
		if(false == played)
		{
			this.probability_button_parts = probability_button;
			this.club_nation_buttons_parts = club_nation_buttons;
			this.club_nation_buttons_base_parts = club_nation_buttons_base;
			this.update_button_parts = update_button;
			this.offset_y_position = offset_y_pos;

			TutorialManager.AddMethodOnClick(this.Comment_1);
			TutorialManager.AddMethodOnClick(this.Comment_2);
			TutorialManager.AddMethodOnClick(this.Comment_3);
			TutorialManager.AddMethodOnClick(this.Comment_4);
			TutorialManager.AddMethodOnClick(this.FinalizeTutorial);
			TutorialManager.WaitForTutorial();
		}else{
			// If the tutorial was already played, no parts are stored and the callback runs at
			// once, so the caller continues either way.
			if(null != this.on_finished)
			{
				this.on_finished();
			}
		}
	}
}
