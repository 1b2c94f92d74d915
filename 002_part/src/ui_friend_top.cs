/*
 * Shows the friend top screen. It asks for the friend list and, when that arrives, shows the
 * number of confirmed friends against Friend_max. Its touch handlers do nothing while a sequence
 * change is in progress; otherwise they go back, or switch to the friend list or the username
 * search.
 */
using UnityEngine;

public class ui_friend_top : SeqBase
{
	public UILabel friendCountLabel;

	void Awake()
	{
		SequenceManager.Instance.ShowHeader();
		SequenceManager.Instance.ShowFooter();

		this.on_back_button = TouchBackButton;

		LdbFriend ldb = LDBManager.Instance.GetTable<LdbFriend>();
		ldb.onGetFriendListFinish = OnGetFriendListFinish;
		ldb.GetFriendList();
	}

	private void OnGetFriendListFinish()
	{
		LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
		LdbFriend ldbFriend = LDBManager.Instance.GetTable<LdbFriend>();

		int count = 0;
		// Counts only entries with status Friend, the same rule ui_friend_list uses for its label.
		for (int i = 0; i < ldbFriend.friend.Length; i++)
		{
			if (ldbFriend.friend[i].status == LdbFriend.FriendStatus.Friend)
			{
				count++;
			}
		}
		friendCountLabel.text = count.ToString() + "/" + ldbUser.Friend_max.ToString();
	}

	private void TouchBackButton()
	{
		if (SequenceManager.Instance.IsChanging() == true)
		{
			return;
		}

		this.TouchBack();
	}

	private void TouchFriendListBanner()
	{
		if (SequenceManager.Instance.IsChanging() == true)
		{
			return;
		}

		this.ChangeSequence("ui_friend_list", false, true);
	}

	private void TouchSearchBanner()
	{
		if (SequenceManager.Instance.IsChanging() == true)
		{
			return;
		}

		this.ChangeSequence("ui_search_username", false, true);
	}
}
