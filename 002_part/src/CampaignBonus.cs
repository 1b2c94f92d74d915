/*
 * Fills one bonus row from a LdbUser.BonusData and adds its icon. Type 5 puts the bonus name and a
 * tactical skill description, looked up by param, into the two _ts labels. Every other type writes
 * the name and count into lbl_name. Any label wider than 360 units is squeezed horizontally to
 * that width. A BonusIcon is then created under icon_parent, and only type 1 gets TouchPlayerIcon
 * as its touch handler, which opens a detail popup on top of the enclosing SeqPopup.
 */
using UnityEngine;

public class CampaignBonus : MonoBehaviour {

    public GameObject icon_parent;
    public UILabel lbl_name;
    public UILabel lbl_name_ts;
    public UILabel lbl_description_ts;

    public void Init(LdbUser.BonusData bonusInfo)
    {
        // For type 5, param is used as the tactical skill id, and lbl_name is cleared so only the
        // _ts labels show text.
        if (bonusInfo.type == 5)    // 戦術スキル
        {
            LdbTacticalSkill ldbTS = LDBManager.Instance.GetTable<LdbTacticalSkill>();

            TacticalSkillData.Data tsData = ldbTS.GetSkillInfo(bonusInfo.param);
            lbl_name.text = string.Empty;
            lbl_name_ts.cachedGameObject.SetActive(true);
            lbl_name_ts.text = bonusInfo.name;
            Vector3 tmpScale = lbl_name_ts.transform.localScale;
            // Rendered width is localScale.x times relativeSize.x; e.g. scale 1 and relativeSize
            // 450 gives 450 > 360, ratio 0.8, new scale.x 0.8, width 360; height is left alone.
            if(360.0f < tmpScale.x * lbl_name_ts.relativeSize.x)
            {
                float ratio = 360.0f / (tmpScale.x * lbl_name_ts.relativeSize.x);
                tmpScale.x *= ratio;
                lbl_name_ts.transform.localScale = tmpScale;
            }

            lbl_description_ts.cachedGameObject.SetActive(true);
            lbl_description_ts.text = tsData.Description;
            tmpScale = lbl_description_ts.transform.localScale;
            if(360.0f < tmpScale.x * lbl_description_ts.relativeSize.x)
            {
                float ratio = 360.0f / (tmpScale.x * lbl_description_ts.relativeSize.x);
                tmpScale.x *= ratio;
                lbl_description_ts.transform.localScale = tmpScale;
            }
        }
        else
        {
            // Other types show the count after the name, e.g. name "Ball" and num 3 give "Ball
            // ×3", then get the same 360-unit width limit.
            lbl_name.text = bonusInfo.name + " ×" + bonusInfo.num;
            Vector3 tmpScale = lbl_name.transform.localScale;
            if(360.0f < tmpScale.x * lbl_name.relativeSize.x)
            {
                float ratio = 360.0f / (tmpScale.x * lbl_name.relativeSize.x);
                tmpScale.x *= ratio;
                lbl_name.transform.localScale = tmpScale;
            }
        }

        // Only type 1 bonuses get a touch callback; for every other type null is passed to the
        // icon.
        BonusIcon.OnTouchBonusIcon tpiDelegate = null;
        if (bonusInfo.type == 1)
        {
            tpiDelegate = new BonusIcon.OnTouchBonusIcon(TouchPlayerIcon);
        }

        // The prefab is loaded and a new child added on every Init call, so each call adds another
        // icon under icon_parent.
        GameObject prefabEmblem = Resources.Load("Prefabs/UI_Parts/BonusIcon/BonusIcon") as GameObject;
        GameObject objIcon = NGUITools.AddChild(icon_parent, prefabEmblem);
        objIcon.GetComponent<BonusIcon>().Init(bonusInfo, PlayerIconManager.E_ICON_TYPE.A_NP, tpiDelegate, null, true);

    }

	/**
	 * 選手アイコンタッチ.
	 */
	private void TouchPlayerIcon(LdbUser.BonusData bonus)
	{
		// Does nothing unless this row sits under a SeqPopup; any popup opened here is a child of
		// that popup, placed 30 units lower in z.
		SeqPopup popup = NGUITools.FindInParents<SeqPopup>(gameObject);
		if (popup != null)
		{
            PlayerMasterAsset playerData = PlayerMasterManager.Instance.Get(bonus.param);

            // bonus.param is treated as a player id: non-EX misanga players open the skill4 detail
            // popup, EX misanga players open no popup in this method, and all other players open
            // the player detail popup.
            if ( ModelManager.IsMisanga( playerData ) )
            {
                // ミサンガ
                if ( ModelManager.IsExMisanga( playerData ) == false )
                {
                    // EX以外 (スキル4の効果説明)

                    var popObj = SequenceManager.Instance.OpenPopupFromPopup( "ui_popup_skill4_detail", 
                                                                              new Vector3(0, 0, popup.transform.localPosition.z - 30),
                                                                              popup
                                                                              );

                    seq_skill4_detail_popup skill4Popup = popObj.GetComponent<seq_skill4_detail_popup>();
                    skill4Popup.Init( bonus.param, popup.transform.localPosition.z - 30, true );
                }
            }
            else
            {
                // ミサンガでない選手

                GameObject pePDPopup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_player_detail",
                    new Vector3(0, 0, popup.transform.localPosition.z - 30),
                    popup);
                seq_player_detail_popup pePDScript = pePDPopup.GetComponent<seq_player_detail_popup>();
                // Player detail is shown in ONE_BUTTON mode with category OTHER, at the same z
                // offset as the popup itself.
                pePDScript.Init(bonus.param, UI_PDP_ButtonsController.MODE.ONE_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER, popup.transform.localPosition.z - 30, null, string.Empty, false, -1, -1, -1);
            }
		}
	}
}
