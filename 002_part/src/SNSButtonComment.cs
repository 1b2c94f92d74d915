/*
 * Fills this UILabel with the SNS post reward name, found by using the post type as an index into
 * sns_post_rewards.
 */
using UnityEngine;

public class SNSButtonComment : MonoBehaviour
{
	private UILabel label;

	void Awake()
	{
		label = GetComponent<UILabel>();
	}

	void ShowComment(LdbReward.PostType type)
	{
		var item = LDBManager.Instance.GetTable<LdbReward>().sns_post_rewards[(int)type];
		label.text = "SNSへ投稿して<" + item.present_name + ">ゲット!\n獲得したボーナスはプレゼントBOXへ送られます。";
	}
}
