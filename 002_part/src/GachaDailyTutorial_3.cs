/**
 * @file GachaDailyTutorial_3.cs
 * デイリーガチャチュートリアル_3
 */

using UnityEngine;
using System;

/**
 * デイリーガチャチュートリアル_3
 */
public class GachaDailyTutorial_3 : MonoBehaviour
{
	[SerializeField]
	GameObject mask_and_tut_parts;
	
	[SerializeField]
	GameObject tut_parts_root;

	[SerializeField]
	GameObject arrow;

	GameObject gacha_button_parts;

	/// <summary>
	/// IDs for the three steps, read into messageArray in this order.
	/// </summary>
	private int comment1MsgId = 788;
	
	private int comment2MsgId = 789;
	
	private int comment3MsgId = 790;
	
	private string[] messageArray;
	
	private int numTextMessage = 3;
	
	/// <summary>
	/// Lower spot is -300 + offset, e.g. -300 + 40 = -260; the upper spot, 18 + offset, is used
	/// only by Comment_1.
	/// </summary>
	private float secretaryPosY_lower = -300.0f;
	
	private float secretaryPosY_upper = 18.0f;
	
	private float offset_y_position = 0f;
	
	private Action on_finished = null;
	
	/// <summary>
	/// Original parent and local z of the gacha button, saved in Comment_2 and restored in
	/// FinalizeTutorial.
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
		};
		
		this.numTextMessage = messageList.Length;
		
		// Allocated once; later Init calls refill the same array.
		if(this.messageArray == null)
		{
			this.messageArray = new string[this.numTextMessage];
		}
		
		int cnt = 0;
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

		GameObject secretaryObj3
			= TutorialManager.ShowTheLargeSecretarySayingThat(
				mes);

		Vector3 pos = secretaryObj3.transform.localPosition;
		pos.y = this.secretaryPosY_upper + this.offset_y_position;
		secretaryObj3.transform.localPosition = pos;
		
		// Hides the grayout sprite if one is present, so the screen is not dimmed from this step
		// on.
		UISprite sprite = TutorialManager.grayout.GetComponent<UISprite>() as UISprite;		
		
		if(null != sprite)
		{
			sprite.enabled = false;
		}
	}
	
	void Comment_2()
	{
		string mes = this.messageArray[1];
		
		// From this step on, the mask is shown, the arrow is hidden and the gacha button is lifted
		// above the mask.
		this.mask_and_tut_parts.SetActive(true);
		this.arrow.SetActive(false);
		
		GameObject secretaryObj3
			= TutorialManager.ShowTheLargeSecretarySayingThat(
				mes);

		Vector3 pos = secretaryObj3.transform.localPosition;
		pos.y = this.secretaryPosY_lower + this.offset_y_position;
		secretaryObj3.transform.localPosition = pos;
		
		this.parent_backup = this.gacha_button_parts.transform.parent;
		this.z_backup = this.gacha_button_parts.transform.localPosition.z;
		
		// Reparenting keeps the world position, so the local z is restored to its saved value
		// below.
		this.gacha_button_parts.transform.parent = this.tut_parts_root.transform;
		NGUITools.MarkParentAsChanged(this.gacha_button_parts);
		
		pos = this.gacha_button_parts.transform.localPosition;
		pos.z = this.z_backup;
		this.gacha_button_parts.transform.localPosition = pos;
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
	}

	/**
	 * 終了処理
	 */
	void FinalizeTutorial()
	{
		// Depends on Comment_2 having filled parent_backup, so this must run after that step.
		this.gacha_button_parts.transform.parent = parent_backup;
		NGUITools.MarkParentAsChanged(this.gacha_button_parts);
		
		Vector3 pos = this.gacha_button_parts.transform.localPosition;
		pos.z = this.z_backup;
		this.gacha_button_parts.transform.localPosition = pos;
		
		this.mask_and_tut_parts.SetActive(false);
		
		TutorialManager.FinalizeTutorial();
		
		if(null != this.on_finished)
		{
			this.on_finished();
		}
	}

	/**
	 * チュートリアルの開始
	 */
	public void StartTutorial(
		GameObject gacha_button
		, float offset_y_pos
		, Action on_finished_tutorial = null)
	{
		this.on_finished = on_finished_tutorial;
		
		bool played = TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.DailyGachaTutorial3);
		
		// If not yet played, the button and offset are stored and the steps are queued in order;
		// otherwise only the callback runs.
		if(false == played)
		{
			this.gacha_button_parts = gacha_button;
			this.offset_y_position = offset_y_pos;

			TutorialManager.AddMethodOnClick(this.Comment_1);
			TutorialManager.AddMethodOnClick(this.Comment_2);
			TutorialManager.AddMethodOnClick(this.Comment_3);
			TutorialManager.AddMethodOnClick(this.FinalizeTutorial);
			TutorialManager.WaitForTutorial();
		}else{
			if(null != this.on_finished)
			{
				this.on_finished();
			}
		}
	}
}
