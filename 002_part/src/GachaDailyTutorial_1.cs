/*
 * Runs a seven-message walkthrough of the daily gacha screen, unless TutorialManager reports this
 * guide as already played. Awake loads the texts. StartTutorial stores the screen elements, then
 * queues Comment_1 to Comment_7 and FinalizeTutorial with TutorialManager. In turn, the lineup,
 * the update date, the lineup again and the update button are each moved under tut_parts_root with
 * their base object shown, and each is moved back at the next hand-over. One
 * parent_backup/z_backup pair is shared, so the steps depend on the queued order.
 */
using System;
using UnityEngine;

public class GachaDailyTutorial_1 : MonoBehaviour
{
	[SerializeField]
	private GameObject mask_and_tut_parts;
	
	[SerializeField]
	private GameObject tut_parts_root;
	
	[SerializeField]
	private GameObject arrow;
	
	/// <summary>
	/// Seven message ids, read by Init in order into messageArray[0] to [6].
	/// </summary>
	private int comment1MsgId = 777;
	private int comment2MsgId = 778;
	private int comment3MsgId = 779;
	private int comment4MsgId = 780;
	private int comment5MsgId = 781;
	private int comment6MsgId = 782;
	private int comment7MsgId = 783;

	/// <summary>
	/// StartTutorial fills these. A moved element has its _base object switched on until it is put
	/// back.
	/// </summary>
	private GameObject lineup_players_parts  = null;
	private GameObject lineup_players_parts_base  = null;
	private GameObject player_update_date_parts  = null;
	private GameObject player_update_date_parts_base  = null;
	private GameObject player_update_button_parts  = null;
	private GameObject player_update_button_parts_base  = null;
	private GameObject gauge_parts  = null;
	private GameObject gauge_parts_base  = null;
	private GameObject get_player_button_parts  = null;
	private GameObject get_player_button_parts_base  = null;
	
	private string[] messageArray = null;
	private int numTextMessage = 7;
	
	private float secretaryPosY = -300.0f;
	/// <summary>
	/// Every step places the large secretary at secretaryPosY_upper plus the offset; with an offset
	/// of -40 that is 18 - 40 = -22.
	/// </summary>
	private float secretaryPosY_upper = 18.0f;
	private float secretaryPosY_center = -220.0f;
	
	private float offset_y_position = 0.0f;
	
	private Action on_finished;
	
	/// <summary>
	/// The one saved parent and local z, overwritten at each hand-over.
	/// </summary>
	private Transform parent_backup = null;
	private float z_backup = 0;
	

	/********************** MonoBehavior **********************/
	void Awake()
	{
		Init();
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	// 各文章の取得
	public void Init()
	{
		int[] commentArray = {	comment1MsgId,
								comment2MsgId,
								comment3MsgId,
								comment4MsgId,
								comment5MsgId,
								comment6MsgId,
								comment7MsgId
							 };
		
		numTextMessage = commentArray.Length;
		
		// Allocated only on the first Init; later calls refill the same array.
		if(messageArray == null)
		{
			messageArray = new string[numTextMessage];
		}
		
		int count = 0;
		LdbMessage table = LDBManager.Instance.GetTable <LdbMessage>();
		foreach(int index in commentArray)
		{
			string msg = table.GetMessage(index);
			messageArray[count] = msg;
			count++;
		}
	}

	private void Comment_1()
	{
		string msg = messageArray[0];

		// The mask is shown and the arrow hidden at the first message.
		mask_and_tut_parts.SetActive(true);
		arrow.SetActive(false);
		
		var comment = TutorialManager.ShowTheLargeSecretarySayingThat(msg);
		
		var pos = comment.transform.localPosition;
		pos.y = secretaryPosY_upper + offset_y_position;
		comment.transform.localPosition = pos;
		
		// Disables the UISprite on TutorialManager.grayout when present.
		var tutorial_grayout = TutorialManager.grayout.GetComponent <UISprite>();
		if(null != tutorial_grayout)
		{
			tutorial_grayout.enabled = false;
		}
	}
	
	private void Comment_2()
	{
		string msg = messageArray[1];
		
		var comment = TutorialManager.ShowTheLargeSecretarySayingThat(msg);
		
		var pos = comment.transform.localPosition;
		pos.y = secretaryPosY_upper + offset_y_position;
		comment.transform.localPosition = pos;
		
		// Saved for Comment_3, which restores the lineup.
		parent_backup = lineup_players_parts.transform.parent;
		z_backup = lineup_players_parts.transform.localPosition.z;
		
		{
			// Setting transform.parent keeps the world position, so the saved local z is
			// reapplied. NGUI is told the parent changed.
			lineup_players_parts.transform.parent = tut_parts_root.transform;
			NGUITools.MarkParentAsChanged(lineup_players_parts);
			
			var pos_tmp = lineup_players_parts.transform.localPosition;
			pos_tmp.z = z_backup;
			lineup_players_parts.transform.localPosition = pos_tmp;
			
			lineup_players_parts_base.SetActive(true);
		}
	}
	
	private void Comment_3()
	{
		string msg = messageArray[2];
		
		var comment = TutorialManager.ShowTheLargeSecretarySayingThat(msg);
		
		var pos = comment.transform.localPosition;
		pos.y = secretaryPosY_upper + offset_y_position;
		comment.transform.localPosition = pos;
		
		{
			// Restores the lineup before parent_backup is reused for the update date.
			lineup_players_parts.transform.parent = parent_backup;
			NGUITools.MarkParentAsChanged(lineup_players_parts);
			
			var pos_tmp = lineup_players_parts.transform.localPosition;
			pos_tmp.z = z_backup;
			lineup_players_parts.transform.localPosition = pos_tmp;
			
			lineup_players_parts_base.SetActive(false);
		}
		
		// The update date stays moved through Comment_4 and returns in Comment_5.
		parent_backup = player_update_date_parts.transform.parent;
		z_backup = player_update_date_parts.transform.localPosition.z;
		
		{
			player_update_date_parts.transform.parent = tut_parts_root.transform;
			NGUITools.MarkParentAsChanged(player_update_date_parts);
			
			var pos_tmp = player_update_date_parts.transform.localPosition;
			pos_tmp.z = z_backup;
			player_update_date_parts.transform.localPosition = pos_tmp;
			
			player_update_date_parts_base.SetActive(true);
		}
	}

	private void Comment_4()
	{
		string msg = messageArray[3];
		
		var comment = TutorialManager.ShowTheLargeSecretarySayingThat(msg);
		
		var pos = comment.transform.localPosition;
		pos.y = secretaryPosY_upper + offset_y_position;
		comment.transform.localPosition = pos;
	}
	
	private void Comment_5()
	{
		string msg = messageArray[4];
		
		var comment = TutorialManager.ShowTheLargeSecretarySayingThat(msg);
		
		var pos = comment.transform.localPosition;
		pos.y = secretaryPosY_upper + offset_y_position;
		comment.transform.localPosition = pos;
		
		{
			player_update_date_parts.transform.parent = parent_backup;
			NGUITools.MarkParentAsChanged(player_update_date_parts);
			
			var pos_tmp = player_update_date_parts.transform.localPosition;
			pos_tmp.z = z_backup;
			player_update_date_parts.transform.localPosition = pos_tmp;
			
			player_update_date_parts_base.SetActive(false);
		}
		
		// The lineup is moved a second time with fresh backups and is put back in Comment_6.
		parent_backup = lineup_players_parts.transform.parent;
		z_backup = lineup_players_parts.transform.localPosition.z;
		
		{
			lineup_players_parts.transform.parent = tut_parts_root.transform;
			NGUITools.MarkParentAsChanged(lineup_players_parts);
			
			var pos_tmp = lineup_players_parts.transform.localPosition;
			pos_tmp.z = z_backup;
			lineup_players_parts.transform.localPosition = pos_tmp;
			
			lineup_players_parts_base.SetActive(true);
		}
	}
	
	private void Comment_6()
	{
		string msg = messageArray[5];
		
		var comment = TutorialManager.ShowTheLargeSecretarySayingThat(msg);
		
		var pos = comment.transform.localPosition;
		pos.y = secretaryPosY_upper + offset_y_position;
		comment.transform.localPosition = pos;

		{
			lineup_players_parts.transform.parent = parent_backup;
			NGUITools.MarkParentAsChanged(lineup_players_parts);
			
			var pos_tmp = lineup_players_parts.transform.localPosition;
			pos_tmp.z = z_backup;
			lineup_players_parts.transform.localPosition = pos_tmp;
			
			lineup_players_parts_base.SetActive(false);
		}

		// The update button stays moved through Comment_7 and is restored by FinalizeTutorial.
		parent_backup = player_update_button_parts.transform.parent;
		z_backup = player_update_button_parts.transform.localPosition.z;
		
		{
			player_update_button_parts.transform.parent = tut_parts_root.transform;
			NGUITools.MarkParentAsChanged(player_update_button_parts);
			
			var pos_tmp = player_update_button_parts.transform.localPosition;
			pos_tmp.z = z_backup;
			player_update_button_parts.transform.localPosition = pos_tmp;
			
			player_update_button_parts_base.SetActive(true);
		}
	}

	private void Comment_7()
	{
		string msg = messageArray[6];
		
		var comment = TutorialManager.ShowTheLargeSecretarySayingThat(msg);
		
		var pos = comment.transform.localPosition;
		pos.y = secretaryPosY_upper + offset_y_position;
		comment.transform.localPosition = pos;
	}

	private void FinalizeTutorial()
	{
		{
			// Restores the update button from the backup taken in Comment_6.
			player_update_button_parts.transform.parent = parent_backup;
			NGUITools.MarkParentAsChanged(player_update_button_parts);
		
			var poco_position = player_update_button_parts.transform.localPosition;
			poco_position.z = z_backup;
			player_update_button_parts.transform.localPosition = poco_position;

			player_update_button_parts_base.SetActive(false);
		}
		
		// The mask is hidden, TutorialManager is finalized and the callback runs, in that order.
		mask_and_tut_parts.SetActive(false);
		TutorialManager.FinalizeTutorial();

		if(null != on_finished)
		{
			on_finished();
		}
	}
	
	/********************** public **********************/
	public void StartTutorial(GameObject lineup_players, GameObject lineup_players_base, GameObject player_update_date, GameObject player_update_date_base, GameObject player_update_button, GameObject player_update_button_base, GameObject gauge, GameObject gauge_base, GameObject get_player_button, GameObject get_player_button_base, float offset_y_pos, Action on_finished_tutorial)
	{
		on_finished = on_finished_tutorial;
		
		// If the guide is already recorded as played, nothing is queued and on_finished runs at
		// once.
		bool has_played = TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.DailyGachaTutorial1);
		
		if(has_played == false)
		{
			lineup_players_parts      = lineup_players;
			lineup_players_parts_base = lineup_players_base;
			player_update_date_parts = player_update_date;
			player_update_date_parts_base = player_update_date_base;
			player_update_button_parts = player_update_button;
			player_update_button_parts_base = player_update_button_base;
			gauge_parts = gauge;
			gauge_parts_base = gauge_base;
			get_player_button_parts = get_player_button;
			get_player_button_parts_base = get_player_button_base;
			
			offset_y_position = offset_y_pos;

			// The queue order is required: each step restores what the one before it moved.
			TutorialManager.AddMethodOnClick(this.Comment_1);
			TutorialManager.AddMethodOnClick(this.Comment_2);
			TutorialManager.AddMethodOnClick(this.Comment_3);
			TutorialManager.AddMethodOnClick(this.Comment_4);
			TutorialManager.AddMethodOnClick(this.Comment_5);
			TutorialManager.AddMethodOnClick(this.Comment_6);
			TutorialManager.AddMethodOnClick(this.Comment_7);
			TutorialManager.AddMethodOnClick(this.FinalizeTutorial);
			
			TutorialManager.WaitForTutorial();
		}
		else
		{
			if(null != on_finished)
			{
				on_finished();
			}
		}
	}
}
