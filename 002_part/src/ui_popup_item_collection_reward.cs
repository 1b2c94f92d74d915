/*
 * Shows the crossed collection rewards one page at a time. Init stores the sorted list and shows
 * the first page straight away. Each TouchNextButton turns the front entry into a Present, removes
 * it, and adds a content page wired back to next and close. The first page appears in place; later
 * pages slide in from the right while the old one slides left, and the mask blocks input until
 * OnAnimationFinish destroys the old page. The back button works only once the last reward is
 * showing.
 */
using UnityEngine;
using System.Collections.Generic;

public class ui_popup_item_collection_reward : OneButtonPopup
{
	public GameObject              contentsPrefab;
	public GameObject              contentsParent;
	public BoxCollider             mask;
	
	List<LdbEventCollection.CollectionTotalReward> rewardList;
	GameObject              		contents;
	GameObject              		nextContents;
	
	protected override void Start () 
	{
		base.Start();
		// The back button is disabled until the final reward page is displayed.
		on_back_button = null;
	}
	
	public void Init(List<LdbEventCollection.CollectionTotalReward> _rewardList)
	{
		rewardList = _rewardList;
		
		TouchNextButton();
	}
	
	private void TouchCloseButton()
	{
		TouchButton();
	}
	
	/// <summary>
	/// The list must not be empty; the next button is offered only while entries remain.
	/// </summary>
	private void TouchNextButton()
	{
		LdbPresent.Present		reward = new LdbPresent.Present();

		// The listed reward_type values map to fixed present types; any other value is derived
		// from reward_param through ConvItemMasterId.
		switch(rewardList[0].reward_type)
		{
			case 1://イノセントガール
				reward.type = LdbPresent.PresentType.Player;
				break;
			case 3://円
				reward.type = LdbPresent.PresentType.Money;
				break;
			case 4://うれしすぎるふれんどポイント!
				reward.type = LdbPresent.PresentType.FriendPoint;
				break;
			case 8://ユニフォーム
				reward.type = LdbPresent.PresentType.Uniform;
				break;
			case 9://エンブレム
				reward.type = LdbPresent.PresentType.Emblem;
				break;
			case 10://GBパス
				reward.type = LdbPresent.PresentType.GbPass;
				break;
			default://アイテム系
				reward.type = LdbPresent.ConvItemMasterId(rewardList[0].reward_param);
				break;
		}
		reward.name = rewardList[0].reward_name;
		reward.param = rewardList[0].reward_param;
		reward.num = rewardList[0].reward_num;
		reward.explanation = rewardList[0].detail_message;
		
		int rewardTotal = rewardList[0].total;
		// The entry is removed before the page is built, so Count tells the page whether a next
		// reward exists.
		rewardList.RemoveRange(0, 1);

	    LdbEventCollection collection = LDBManager.Instance.GetTable<LdbEventCollection>();
		this.nextContents = (GameObject)NGUITools.AddChild(contentsParent, contentsPrefab);
		this.nextContents.GetComponent<ItemCollectionRewardContents>().touchCloseButton = TouchCloseButton;
		this.nextContents.GetComponent<ItemCollectionRewardContents>().touchNextButton = TouchNextButton;
		this.nextContents.GetComponent<ItemCollectionRewardContents>().Init( reward, 
																		collection.item_name,//アイテム名,
																		rewardTotal,
																		rewardList.Count > 0
																		);
		if(contents != null)
		{
			// Over 0.3 s the old page moves 640 to the left while the new one comes in from 640 to
			// the right.
			iTween.MoveTo(contents, iTween.Hash("time", 0.3f, "x", -640, "islocal", true));
			iTween.MoveFrom(nextContents, iTween.Hash("time", 0.3f, "x", 640, "islocal", true, "oncomplete", "OnAnimationFinish", "oncompletetarget", this.gameObject));
			mask.enabled = true;
		}
		else
		{
			contents = nextContents;
			if(rewardList.Count == 0)
			{
				on_back_button = TouchButton;
			}
		}
	}
	
	private void OnAnimationFinish()
	{
		// The old page is destroyed only after the slide ends, so both pages stay visible during
		// the move.
		Destroy(contents);
		contents = nextContents;
		mask.enabled = false;
		if(rewardList.Count == 0)
		{
			on_back_button = TouchButton;
		}
	}
}
