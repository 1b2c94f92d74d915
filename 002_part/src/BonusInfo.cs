/*
 * Builds one reward row: it turns a reward record into bonus data, spawns a bonus icon under
 * iconParent, and writes the reward name into a label that is squeezed horizontally to fit 420
 * units. Only rewards of type 1 get a touch handler. Touching such an icon opens either a skill
 * detail popup or a player detail popup. The new popup stacks above the enclosing popup when one
 * is open, and above the enclosing sequence otherwise.
 */
using UnityEngine;

public class BonusInfo : MonoBehaviour {
	
	//出場表示用プレイヤーアイコン親
	public GameObject iconParent;

	public UILabel bonusNameLabel;

	public void Init(LdbRepresent.RewardData reward)
	{
		LdbUser.BonusData data = new LdbUser.BonusData (reward.type, reward.param, reward.name, reward.num);

		BonusIcon.OnTouchBonusIcon func = null;
		// For any type other than 1, func stays null, so the icon is given no touch callback.
		if (data.type == 1) {
			func = this.TouchPlayerIcon;
		}

		GameObject go = NGUITools.AddChild(this.iconParent, Resources.Load("Prefabs/UI_Parts/BonusIcon/BonusIcon") as GameObject);
		go.GetComponent<BonusIcon>().Init(data, PlayerIconManager.E_ICON_TYPE.A_NP, func);

		bonusNameLabel.text = reward.name;
		Vector3 newscale = bonusNameLabel.transform.localScale;
		// The drawn width is the local x scale times the label's relative width. For example,
		// scale 20 and relative width 25 give 500, so the ratio is 0.84 and the x scale becomes
		// 16.8, while the height is left unchanged.
		if((newscale.x*bonusNameLabel.relativeSize.x) > 420){
			float ratio = 420/(newscale.x*bonusNameLabel.relativeSize.x);
			newscale.x = newscale.x * ratio;
			bonusNameLabel.transform.localScale = newscale;
		}
	}

	private void TouchPlayerIcon(LdbUser.BonusData bonus)
	{
		//Popupクリック
		SeqPopup popup = NGUITools.FindInParents<SeqPopup>(this.gameObject);
		// The popup case is tried first. A popup that is closing is skipped and handling falls
		// through to the sequence lookup below.
		if(popup != null && !popup.IsClosing)
		{
			// Misanga params open the skill detail popup, except the Ex kind, which opens nothing.
			if(ModelManager.IsMisanga(bonus.param))
			{
				if(ModelManager.IsExMisanga(bonus.param))
				{
					return;
				}
				// The z value is set 5 below the parent popup's local z, so the new popup is drawn
				// in front of it.
				GameObject skill_go = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_skill4_detail", new Vector3(0.0f, 0.0f, popup.transform.localPosition.z - 5.0f), popup);
				skill_go.GetComponent<seq_skill4_detail_popup>().Init(bonus.param, -10.0f, true);
				return;
			}
			GameObject go = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_player_detail", new Vector3(0.0f, 0.0f, popup.transform.localPosition.z - 5.0f), popup);
			go.GetComponent<seq_player_detail_popup>().Init((long)bonus.param, UI_PDP_ButtonsController.MODE.ONE_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER, popup.transform.localPosition.z - 5, null);
			return;
		}
		
		//Sequenceクリック
		SeqBase seq_parent = NGUITools.FindInParents<SeqBase>(this.gameObject);
		// Touches are ignored while a sequence change is in progress.
		if(seq_parent != null && !SequenceManager.Instance.IsChanging())
		{
			if(ModelManager.IsMisanga(bonus.param))
			{
				if(ModelManager.IsExMisanga(bonus.param))
				{
					return;
				}
				GameObject skill_go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_skill4_detail", new Vector3(0.0f, 0.0f, -10.0f), seq_parent);
				skill_go.GetComponent<seq_skill4_detail_popup>().Init(bonus.param, -10.0f, true);
				return;
			}
			GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail", new Vector3(0.0f, 0.0f, -10.0f), seq_parent);
			go.GetComponent<seq_player_detail_popup>().Init((long)bonus.param, UI_PDP_ButtonsController.MODE.ONE_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER);
			return;
		}
	}
}
