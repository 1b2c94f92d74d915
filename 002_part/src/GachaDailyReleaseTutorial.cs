/*
 * Runs a two-message tutorial when the daily gacha opens, unless TutorialManager reports this
 * guide as already played. Awake loads both texts into messageArray. StartTutorial stores the tab
 * and callback, then queues Comment_1, Comment_2 and FinalizeTutorial with TutorialManager in that
 * order. Comment_2 saves the daily tab's parent and local z, moves the tab under tut_parts_root
 * and tints it white. FinalizeTutorial puts it back, tints it gray and calls on_finished.
 */
using System;
using UnityEngine;

/// <summary>
/// 新デイリーガチャ開幕チュートリアル(2文章表示のみ)
/// </summary>
public class GachaDailyReleaseTutorial : MonoBehaviour
{
	[SerializeField]
	private GameObject mask_and_tut_parts;
	
	[SerializeField]
	private GameObject tut_parts_root;
	
	[SerializeField]
	private GameObject arrow;
	
	/// <summary>
	/// Keys into the LdbMessage table; Init turns them into messageArray[0] and [1] for Comment_1
	/// and Comment_2.
	/// </summary>
	private int comment1MsgId = 775;
	private int comment2MsgId = 776;
	
	/// <summary>
	/// Set only by StartTutorial when the tutorial will run. Comment_2 and FinalizeTutorial
	/// dereference it.
	/// </summary>
	private GameObject daily_tab_parts = null;
	
	private string[] messageArray = null;
	private int numTextMessage = 2;

	private float secretaryPosY = -280.0f;
	private float secretaryPosY_upper = 70.0f;
	private float secretaryPosY_center = -85.0f;
	
	/// <summary>
	/// Added to the secretary y in both steps; with an offset of 20 the bubble lands at -85 + 20 =
	/// -65.
	/// </summary>
	private float offset_y_position = 0.0f;

	private Action on_finished;
	
	private GachaTop gacha_top = null;
	/// <summary>
	/// Comment_2 writes these and FinalizeTutorial reads them, so the tab returns to its original
	/// parent and local z.
	/// </summary>
	private Transform parent_backup = null;
	private float z_backup = 0;
	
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
								comment2MsgId
							 };
		
		numTextMessage = commentArray.Length;
		
		// The array is allocated only once; a second Init refills the same slots.
		if(messageArray == null)
		{
			messageArray = new string[numTextMessage];
		}
		
		int count = 0;
		// Ids are looked up in order, so messageArray keeps the order of commentArray.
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
		var comment = TutorialManager.ShowTheSmallSecretarySayingThat(msg);
		
		var pos = comment.transform.localPosition;
		pos.y = secretaryPosY_center + offset_y_position;
		comment.transform.localPosition = pos;
		
		// Disables the UISprite on TutorialManager.grayout when it has one; if it has none, this
		// step is skipped.
		var tutorial_grayout = TutorialManager.grayout.GetComponent <UISprite>();
		if(null != tutorial_grayout)
		{
			tutorial_grayout.enabled = false;
		}
	}
	
	private void Comment_2()
	{
		string msg = messageArray[1];

		// The mask and tutorial parts appear only at the second message, and the arrow is hidden.
		mask_and_tut_parts.SetActive(true);
		arrow.SetActive(false);
		
		var comment = TutorialManager.ShowTheSmallSecretarySayingThat(msg);
		
		var pos = comment.transform.localPosition;
		pos.y = secretaryPosY_center + offset_y_position;
		comment.transform.localPosition = pos;
		
		parent_backup = daily_tab_parts.transform.parent;
		z_backup = daily_tab_parts.transform.localPosition.z;
		
		{
			// Setting transform.parent keeps the world position, so the saved local z is written
			// back afterwards. MarkParentAsChanged lets NGUI widgets under the tab re-find their
			// panel.
			daily_tab_parts.transform.parent = tut_parts_root.transform;
			NGUITools.MarkParentAsChanged(daily_tab_parts);
			
			var pos_tmp = daily_tab_parts.transform.localPosition;
			pos_tmp.z = z_backup;
			daily_tab_parts.transform.localPosition = pos_tmp;
			
			// Tints the tab white through GachaTop; FinalizeTutorial tints it gray again.
			gacha_top.ChangeColor(daily_tab_parts, Color.white, 3);
		}
	}

	private void FinalizeTutorial()
	{
		{
			daily_tab_parts.transform.parent = parent_backup;
			NGUITools.MarkParentAsChanged(daily_tab_parts);
		
			var poco_position = daily_tab_parts.transform.localPosition;
			poco_position.z = z_backup;
			daily_tab_parts.transform.localPosition = poco_position;
			
			gacha_top.ChangeColor(daily_tab_parts, Color.gray, 3);
		}
		
		// The mask is hidden only after the tab is back under its own parent. TutorialManager then
		// ends the session and the caller's callback runs last.
		mask_and_tut_parts.SetActive(false);
		TutorialManager.FinalizeTutorial();
		
		if(null != on_finished)
		{
			on_finished();
		}
	}

	/********************** public **********************/
	public void StartTutorial(GameObject daily_tab, float offset_y_pos, GachaTop _gacha_top, Action on_finished_tutorial)
	{
		on_finished = on_finished_tutorial;
		gacha_top   = _gacha_top;
			
		bool has_played = TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.DailyGachaRelease);
		
		// If the guide is already recorded as played, nothing is queued and on_finished runs at
		// once.
		if(has_played == false)
		{
			daily_tab_parts      = daily_tab;
			offset_y_position = offset_y_pos;
			
			// The queue order matters: FinalizeTutorial restores the state that Comment_2 saves.
			TutorialManager.AddMethodOnClick(this.Comment_1);
			TutorialManager.AddMethodOnClick(this.Comment_2);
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
