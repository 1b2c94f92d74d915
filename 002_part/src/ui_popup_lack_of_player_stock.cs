/*
 * Tells the player how many player slots they lack, and asks whether to expand the slots.
 */
using UnityEngine;

public class ui_popup_lack_of_player_stock : YesNoButtonPopup
{
    public UILabel contents;
    const string contents_text = "選手保有枠が\n[FF0000]{0:D}人分[FFFFFF]不足しています。\n選手保有枠を拡大しますか？";

	void Awake()
	{
        LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
        // When the count is not positive, the prefab's own text stays.
        int lack_count = ldbUser.CheckPlayerMaxOver();
        if (lack_count > 0)
        {
            contents.text = string.Format(contents_text, lack_count);
        }
	}

    public void SetContentsText(int _increase_player_count = 0)
    {
        LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
        // Adds the players about to be gained. For 2 already over and 3 more, it shows 5.
        int lack_count = ldbUser.CheckPlayerMaxOver() + _increase_player_count;
        if (lack_count > 0)
        {
            contents.text = string.Format(contents_text, lack_count);
        }
    }
}
