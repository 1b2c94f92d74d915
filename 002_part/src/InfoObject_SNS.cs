/*
 * Fills in the share message with the name of the first ShareNews reward and greys out the
 * Facebook or Twitter button when that service is not logged in. A touch on a button opens the
 * posting popup for that service. When posting finishes, the entry's SNS flag is reset in the
 * information table.
 */
using UnityEngine;

public class InfoObject_SNS : InfoObject
{
	public UILabel message;
	public UIButton facebookButton;
	public UIButton twitterButton;

    public override void Init(GameObject _target, LdbInformation.Information info)
	{
		base.Init(_target, info);

		// Only the first ShareNews reward fills the placeholder; with none, message.text keeps its
		// unformatted template.
		LdbReward reward_table = LDBManager.Instance.GetTable<LdbReward>();
		foreach( var s in reward_table.sns_post_rewards )
		{
			if( s.post_type == LdbReward.PostType.ShareNews )
			{
				message.text = string.Format(message.text, s.present_name);
				break;
			}
		}

		if( !FbManager.Instance.isLoggedIn() )
		{
			facebookButton.isEnabled = false;
		}
		if( !TwManager.Instance.isLoggedIn() )
		{
			twitterButton.isEnabled = false;			
		}

		// Runs after the text is formatted so the bounds match the final label.
		CalculateBounds();
	}
	
	private void TouchFacebookButton()
	{
		SeqPopup parent = NGUITools.FindInParents<SeqPopup>(this.gameObject);
		// Touches are ignored while the enclosing popup is closing.
		if (parent != null && parent.IsClosing) return;

		// The posting popup sits 3 units nearer on z than the owning popup and chains from it; the
		// finish callback is set before InitShareTopic.
		GameObject popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_posting", new Vector3(0f, 0f, target.transform.localPosition.z - 3f), this.target.GetComponent<SeqPopup>());
		popup.GetComponent<ui_popup_posting>().onPostingFinished = OnPostingFinished;
		popup.GetComponent<ui_popup_posting>().InitShareTopic(ui_popup_posting.SnsType.Facebook, information.sns_post_message, information.info_id);
	}

	private void TouchTwitterButton()
	{
		SeqPopup parent = NGUITools.FindInParents<SeqPopup>(this.gameObject);
		if (parent != null && parent.IsClosing) return;

		GameObject popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_posting", new Vector3(0f, 0f, target.transform.localPosition.z - 3f), this.target.GetComponent<SeqPopup>());
		popup.GetComponent<ui_popup_posting>().onPostingFinished = OnPostingFinished;
		popup.GetComponent<ui_popup_posting>().InitShareTopic(ui_popup_posting.SnsType.Twitter, information.sns_post_message, information.info_id);
	}

	void OnPostingFinished()
	{
		LdbInformation l = LDBManager.Instance.GetTable<LdbInformation>();
		l.ResetSnsFlag(information.info_id);
	
		// Both buttons stay disabled after a post from either service.
		facebookButton.isEnabled = false;
		twitterButton.isEnabled = false;
	}
}
