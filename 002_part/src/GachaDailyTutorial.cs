/*
 * Walks the player through the daily gacha screen in thirteen messages, unless TutorialManager
 * reports this guide as already played. Awake loads the texts. StartTutorial stores four screen
 * elements with their base objects, then queues Comment_1 to Comment_13 and FinalizeTutorial with
 * TutorialManager. Comment_2, Comment_3, Comment_8 and Comment_12 each move one element under
 * tut_parts_root and switch on its base object. The next of those steps, or FinalizeTutorial,
 * moves it back. All of them share one parent_backup/z_backup pair, so the steps must run in
 * queued order: each restore reads what the previous move saved.
 */
using System;
using UnityEngine;

public class GachaDailyTutorial : MonoBehaviour
{
	[SerializeField]
	private GameObject mask_and_tut_parts;
	
	[SerializeField]
	private GameObject tut_parts_root;
	
	[SerializeField]
	private GameObject arrow;
	
	/// <summary>
	/// Thirteen message ids; Init copies them through commentArray so that messageArray[n] holds
	/// the text shown by Comment_{n+1}.
	/// </summary>
	private int comment1MsgId = 777;
	private int comment2MsgId = 778;
	private int comment3MsgId = 779;
	private int comment4MsgId = 780;
	private int comment5MsgId = 781;
	private int comment6MsgId = 782;
	private int comment7MsgId = 783;
	private int comment8MsgId = 784;
	private int comment9MsgId = 785;
	private int comment10MsgId = 786;
	private int comment11MsgId = 787;
	private int comment12MsgId = 788;
	private int comment13MsgId = 789;

	/// <summary>
	/// StartTutorial fills these. While an element is reparented into the tutorial layer, its _base
	/// object is switched on, and it is switched off when the element is restored.
	/// </summary>
	private GameObject lineup_players_parts  = null;
	private GameObject lineup_players_parts_base  = null;
	private GameObject player_update_button_parts  = null;
	private GameObject player_update_button_parts_base  = null;
	private GameObject gauge_parts  = null;
	private GameObject gauge_parts_base  = null;
	private GameObject get_player_button_parts  = null;
	private GameObject get_player_button_parts_base  = null;
	
	private string[] messageArray = null;
	private int numTextMessage = 13;
	
	/// <summary>
	/// Two bubble heights. secretaryPosY is used with the small secretary in Comment_8 to
	/// Comment_11, and secretaryPosY_upper with the large one in the other steps. With offset 50
	/// they sit at -250 and 68.
	/// </summary>
	private float secretaryPosY = -300.0f;
	private float secretaryPosY_upper = 18.0f;
	
	private float offset_y_position = 0.0f;
	
	private Action on_finished;
	
	/// <summary>
	/// A single slot for whichever element is currently moved. It is overwritten at each hand-over,
	/// so only one element can be away from its parent at a time.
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
								comment7MsgId,
								comment8MsgId,
								comment9MsgId,
								comment10MsgId,
								comment11MsgId,
								comment12MsgId,
								comment13MsgId
							 };
		
		// numTextMessage follows the id list, so an added id also enlarges messageArray when it is
		// first allocated.
		numTextMessage = commentArray.Length;
		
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

		// The first step shows the mask and hides the arrow before any element is moved.
		mask_and_tut_parts.SetActive(true);
		arrow.SetActive(false);
		
		var comment = TutorialManager.ShowTheLargeSecretarySayingThat(msg);
		
		var pos = comment.transform.localPosition;
		pos.y = secretaryPosY_upper + offset_y_position;
		comment.transform.localPosition = pos;
		
		// Disables the UISprite on TutorialManager.grayout if that object has one.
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
		
		// These values are consumed by the first block of Comment_3, which puts the lineup back.
		parent_backup = lineup_players_parts.transform.parent;
		z_backup = lineup_players_parts.transform.localPosition.z;
		
		{
			// Setting transform.parent keeps the world position, so the old local z is written
			// back. MarkParentAsChanged lets NGUI widgets refresh their panel.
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
			// Must run before parent_backup is overwritten just below, or the lineup's original
			// parent would be lost.
			lineup_players_parts.transform.parent = parent_backup;
			NGUITools.MarkParentAsChanged(lineup_players_parts);
			
			var pos_tmp = lineup_players_parts.transform.localPosition;
			pos_tmp.z = z_backup;
			lineup_players_parts.transform.localPosition = pos_tmp;
			
			lineup_players_parts_base.SetActive(false);
		}
		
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

	/// <summary>
	/// Comment_4 to Comment_7 only change the text; the update button stays moved from Comment_3.
	/// </summary>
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
	}
	
	private void Comment_6()
	{
		string msg = messageArray[5];
		
		var comment = TutorialManager.ShowTheLargeSecretarySayingThat(msg);
		
		var pos = comment.transform.localPosition;
		pos.y = secretaryPosY_upper + offset_y_position;
		comment.transform.localPosition = pos;
	}
	
	private void Comment_7()
	{
		string msg = messageArray[6];
		
		var comment = TutorialManager.ShowTheLargeSecretarySayingThat(msg);
		
		var pos = comment.transform.localPosition;
		pos.y = secretaryPosY_upper + offset_y_position;
		comment.transform.localPosition = pos;
	}

	private void Comment_8()
	{
		string msg = messageArray[7];
		
		// Switches to the small secretary at the lower height, returns the update button and moves
		// the gauge.
		var comment = TutorialManager.ShowTheSmallSecretarySayingThat(msg);
		
		var pos = comment.transform.localPosition;
		pos.y = secretaryPosY + offset_y_position;
		comment.transform.localPosition = pos;
		
		{
			player_update_button_parts.transform.parent = parent_backup;
			NGUITools.MarkParentAsChanged(player_update_button_parts);
			
			var pos_tmp = player_update_button_parts.transform.localPosition;
			pos_tmp.z = z_backup;
			player_update_button_parts.transform.localPosition = pos_tmp;
			
			player_update_button_parts_base.SetActive(false);
		}
		
		parent_backup = gauge_parts.transform.parent;
		z_backup = gauge_parts.transform.localPosition.z;
		
		{
			gauge_parts.transform.parent = tut_parts_root.transform;
			NGUITools.MarkParentAsChanged(gauge_parts);
			
			var pos_tmp = gauge_parts.transform.localPosition;
			pos_tmp.z = z_backup;
			gauge_parts.transform.localPosition = pos_tmp;
			
			gauge_parts_base.SetActive(true);
		}
	}

	private void Comment_9()
	{
		string msg = messageArray[8];
		
		var comment = TutorialManager.ShowTheSmallSecretarySayingThat(msg);
		
		var pos = comment.transform.localPosition;
		pos.y = secretaryPosY + offset_y_position;
		comment.transform.localPosition = pos;
	}
	
	private void Comment_10()
	{
		string msg = messageArray[9];
		
		var comment = TutorialManager.ShowTheSmallSecretarySayingThat(msg);
		
		var pos = comment.transform.localPosition;
		pos.y = secretaryPosY + offset_y_position;
		comment.transform.localPosition = pos;
	}

	private void Comment_11()
	{
		string msg = messageArray[10];
		
		var comment = TutorialManager.ShowTheSmallSecretarySayingThat(msg);
		
		var pos = comment.transform.localPosition;
		pos.y = secretaryPosY + offset_y_position;
		comment.transform.localPosition = pos;
	}
	
	private void Comment_12()
	{
		string msg = messageArray[11];
		
		// Back to the large secretary; the gauge returns and the get-player button is moved for
		// the last two messages.
		var comment = TutorialManager.ShowTheLargeSecretarySayingThat(msg);
		
		var pos = comment.transform.localPosition;
		pos.y = secretaryPosY_upper + offset_y_position;
		comment.transform.localPosition = pos;
		
		{
			gauge_parts.transform.parent = parent_backup;
			NGUITools.MarkParentAsChanged(gauge_parts);
			
			var pos_tmp = gauge_parts.transform.localPosition;
			pos_tmp.z = z_backup;
			gauge_parts.transform.localPosition = pos_tmp;
			
			gauge_parts_base.SetActive(false);
		}
		
		parent_backup = get_player_button_parts.transform.parent;
		z_backup = get_player_button_parts.transform.localPosition.z;
		
		{
			get_player_button_parts.transform.parent = tut_parts_root.transform;
			NGUITools.MarkParentAsChanged(get_player_button_parts);
			
			var pos_tmp = get_player_button_parts.transform.localPosition;
			pos_tmp.z = z_backup;
			get_player_button_parts.transform.localPosition = pos_tmp;
			
			get_player_button_parts_base.SetActive(true);
		}
	}

	private void Comment_13()
	{
		string msg = messageArray[12];
		
		var comment = TutorialManager.ShowTheLargeSecretarySayingThat(msg);
		
		var pos = comment.transform.localPosition;
		pos.y = secretaryPosY_upper + offset_y_position;
		comment.transform.localPosition = pos;
	}

	private void FinalizeTutorial()
	{
		{
			// Uses the backup taken in Comment_12, the last move before finalizing.
			get_player_button_parts.transform.parent = parent_backup;
			NGUITools.MarkParentAsChanged(get_player_button_parts);
		
			var poco_position = get_player_button_parts.transform.localPosition;
			poco_position.z = z_backup;
			get_player_button_parts.transform.localPosition = poco_position;

			get_player_button_parts_base.SetActive(false);
		}
		
		// The mask is hidden only after the element is restored; then TutorialManager ends and the
		// callback runs.
		mask_and_tut_parts.SetActive(false);
		TutorialManager.FinalizeTutorial();

		if(null != on_finished)
		{
			on_finished();
		}
	}
	
	/********************** public **********************/
	public void StartTutorial(GameObject lineup_players, GameObject lineup_players_base, GameObject player_update_button, GameObject player_update_button_base, GameObject gauge, GameObject gauge_base, GameObject get_player_button, GameObject get_player_button_base, float offset_y_pos, Action on_finished_tutorial)
	{
		on_finished = on_finished_tutorial;
		
		// If the guide is already recorded as played, on_finished runs at once and no element is
		// touched.
		bool has_played = TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.DailyGachaTop);
		
		if(has_played == false)
		{
			lineup_players_parts      = lineup_players;
			lineup_players_parts_base = lineup_players_base;
			player_update_button_parts = player_update_button;
			player_update_button_parts_base = player_update_button_base;
			gauge_parts = gauge;
			gauge_parts_base = gauge_base;
			get_player_button_parts = get_player_button;
			get_player_button_parts_base = get_player_button_base;
			
			offset_y_position = offset_y_pos;

			// Registration order is the step order; reordering would break the save and restore
			// pairs through parent_backup.
			TutorialManager.AddMethodOnClick(this.Comment_1);
			TutorialManager.AddMethodOnClick(this.Comment_2);
			TutorialManager.AddMethodOnClick(this.Comment_3);
			TutorialManager.AddMethodOnClick(this.Comment_4);
			TutorialManager.AddMethodOnClick(this.Comment_5);
			TutorialManager.AddMethodOnClick(this.Comment_6);
			TutorialManager.AddMethodOnClick(this.Comment_7);
			TutorialManager.AddMethodOnClick(this.Comment_8);
			TutorialManager.AddMethodOnClick(this.Comment_9);
			TutorialManager.AddMethodOnClick(this.Comment_10);
			TutorialManager.AddMethodOnClick(this.Comment_11);
			TutorialManager.AddMethodOnClick(this.Comment_12);
			TutorialManager.AddMethodOnClick(this.Comment_13);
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
