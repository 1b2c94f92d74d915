/**
 * @file GachaDailyTutorial_5.cs
 * デイリーガチャチュートリアル_5
 */

using UnityEngine;
using System;

/**
 * デイリーガチャチュートリアル_5
 */
public class GachaDailyTutorial_5 : MonoBehaviour
{
	[SerializeField]
	GameObject mask_and_tut_parts;
	
	[SerializeField]
	GameObject tut_parts_root;

	[SerializeField]
	GameObject arrow;
	
	GameObject gauge_parts;

	GameObject gauge_base_parts;

	GameObject get_player_button_parts;

	GameObject get_player_button_tutorial_base;

	/// <summary>
	/// Six message IDs, read into messageArray in this order for Comment_1 to Comment_6.
	/// </summary>
	private int comment1MsgId = 791;
	
	private int comment2MsgId = 792;
	
	private int comment3MsgId = 793;

	private int comment4MsgId = 794;

	private int comment5MsgId = 795;

	private int comment6MsgId = 796;
	
	private string[] messageArray;
	
	private int numTextMessage = 6;
	
	/// <summary>
	/// Steps 1 to 4 use -300 + offset and steps 5 and 6 use 18 + offset; with an offset of 20 these
	/// are -280 and 38.
	/// </summary>
	private float secretaryPosY_lower = -300.0f;
	
	private float secretaryPosY_upper = 18.0f;
	
	private float offset_y_position = 0f;
	
	private Action on_finished = null;
	
	/// <summary>
	/// A single slot shared by the gauge and the player button: Comment_5 restores the gauge before
	/// saving the button, so the steps must run in the registered order.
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
			
			,this.comment5MsgId
			,this.comment6MsgId
		};
		
		// Overwrites the field default so the array size matches the six IDs.
		this.numTextMessage = messageList.Length;
		
		// Allocated only once; a later Init refills the same array.
		if(this.messageArray == null)
		{
			this.messageArray = new string[this.numTextMessage];
		}
		
		int cnt = 0;
		// Init runs from Awake, so the message table must be loaded by then.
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
		
		// Steps 1 to 4 use the small secretary; steps 5 and 6 switch to the large one.
		GameObject secretaryObj
			= TutorialManager.ShowTheSmallSecretarySayingThat(
				mes);

		Vector3 pos = secretaryObj.transform.localPosition;
		pos.y = this.secretaryPosY_lower + this.offset_y_position;
		secretaryObj.transform.localPosition = pos;
		
		// Hides the grayout sprite when one exists so this step is not dimmed.
		UISprite sprite = TutorialManager.grayout.GetComponent<UISprite>() as UISprite;		
		
		if(null != sprite)
		{
			sprite.enabled = false;
		}
		
		this.parent_backup = this.gauge_parts.transform.parent;
		this.z_backup = this.gauge_parts.transform.localPosition.z;
		
		// Lifting the gauge under tut_parts_root shows it above the mask. Reparenting keeps the
		// world position, so the local z is reset to the saved value.
		this.gauge_parts.transform.parent = this.tut_parts_root.transform;
		NGUITools.MarkParentAsChanged(this.gauge_parts);
		
		pos = this.gauge_parts.transform.localPosition;
		pos.z = this.z_backup;
		this.gauge_parts.transform.localPosition = pos;
		
		// Shown while the gauge is lifted and hidden again in Comment_5.
		this.gauge_base_parts.SetActive(true);
	}
	
	void  Comment_2()
	{
		string mes = this.messageArray[1];
		
		GameObject secretaryObj3
			= TutorialManager.ShowTheSmallSecretarySayingThat(
				mes);
		
		Vector3 pos = secretaryObj3.transform.localPosition;
		pos.y = this.secretaryPosY_lower + this.offset_y_position;
		secretaryObj3.transform.localPosition = pos;
	}
	
	void  Comment_3()
	{
		string mes = this.messageArray[2];
		
		GameObject secretaryObj3
			= TutorialManager.ShowTheSmallSecretarySayingThat(
				mes);

		Vector3 pos = secretaryObj3.transform.localPosition;
		pos.y = this.secretaryPosY_lower + this.offset_y_position;
		secretaryObj3.transform.localPosition = pos;
	}
	
	void Comment_4()
	{
		string mes = this.messageArray[3];
		
		GameObject secretaryObj3
			= TutorialManager.ShowTheSmallSecretarySayingThat(
				mes);

		Vector3 pos = secretaryObj3.transform.localPosition;
		pos.y = this.secretaryPosY_lower + this.offset_y_position;
		secretaryObj3.transform.localPosition = pos;
	}
	
	void  Comment_5()
	{
		string mes = this.messageArray[4];
		
		GameObject secretaryObj3
			= TutorialManager.ShowTheLargeSecretarySayingThat(
				mes);

		Vector3 pos = secretaryObj3.transform.localPosition;
		pos.y = this.secretaryPosY_upper + this.offset_y_position;
		secretaryObj3.transform.localPosition = pos;
		
		// Restores the gauge from the backup made in Comment_1 before the slot is reused for the
		// player button.
		this.gauge_parts.transform.parent = parent_backup;
		NGUITools.MarkParentAsChanged(this.gauge_parts);
		
		pos = this.gauge_parts.transform.localPosition;
		pos.z = this.z_backup;
		this.gauge_parts.transform.localPosition = pos;
		
		this.gauge_base_parts.SetActive(false);
		
		this.parent_backup = this.get_player_button_parts.transform.parent;
		this.z_backup = this.get_player_button_parts.transform.localPosition.z;
		this.get_player_button_parts.transform.parent = this.tut_parts_root.transform;
		NGUITools.MarkParentAsChanged(this.get_player_button_parts);

		pos = this.get_player_button_parts.transform.localPosition;
		pos.z = this.z_backup;
		this.get_player_button_parts.transform.localPosition = pos;

		// Shown together with the lifted button and hidden again in FinalizeTutorial.
		this.get_player_button_tutorial_base.SetActive(true);
	}

	void  Comment_6()
	{
		string mes = this.messageArray[5];
		
		GameObject secretaryObj3
			= TutorialManager.ShowTheLargeSecretarySayingThat(
				mes);

		Vector3 pos = secretaryObj3.transform.localPosition;
		pos.y = this.secretaryPosY_upper + this.offset_y_position;
		secretaryObj3.transform.localPosition = pos;
	}

	/**
	 * 終了処理
	 */
	void FinalizeTutorial()
	{
		// Puts back the player button using the backup stored in Comment_5.
		this.get_player_button_parts.transform.parent = parent_backup;
		NGUITools.MarkParentAsChanged(this.get_player_button_parts);
		
		Vector3 pos = this.get_player_button_parts.transform.localPosition;	
		pos.z = this.z_backup;
		this.get_player_button_parts.transform.localPosition = pos;
		
		this.get_player_button_tutorial_base.SetActive(false);
		
		this.mask_and_tut_parts.SetActive(false);
		
		TutorialManager.FinalizeTutorial();
		
		// The callback fires only after every part is restored and the mask is hidden.
		if(null != this.on_finished)
		{
			this.on_finished();
		}
	}

	/**
	 * チュートリアルの開始
	 */
	public void StartTutorial(
		GameObject gauge
		, GameObject gauge_base
		, GameObject get_player_button
		, GameObject get_player_button_base
		, float offset_y_pos
		, Action on_finished_tutorial = null)
	{
		this.on_finished = on_finished_tutorial;
		
		bool played = TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.DailyGachaTutorial5);
		
		// On a first run, the parts are stored and all seven methods are queued in the order the
		// shared backup slot requires.
		if(false == played)
		{
			this.gauge_parts = gauge;
			this.gauge_base_parts = gauge_base;
			this.get_player_button_parts = get_player_button;
			this.get_player_button_tutorial_base = get_player_button_base;
			this.offset_y_position = offset_y_pos;

			TutorialManager.AddMethodOnClick(this.Comment_1);
			TutorialManager.AddMethodOnClick(this.Comment_2);
			TutorialManager.AddMethodOnClick(this.Comment_3);
			TutorialManager.AddMethodOnClick(this.Comment_4);
			TutorialManager.AddMethodOnClick(this.Comment_5);
			TutorialManager.AddMethodOnClick(this.Comment_6);
			TutorialManager.AddMethodOnClick(this.FinalizeTutorial);
			TutorialManager.WaitForTutorial();
		}else{
			// If the tutorial was already played, nothing is stored and the callback runs
			// immediately.
			if(null != this.on_finished)
			{
				this.on_finished();
			}
		}
	}
}
