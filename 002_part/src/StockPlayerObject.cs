/*
 * Shows one stocked player's icon with an optional new badge and opens a detail popup when the
 * icon is tapped.
 */
using UnityEngine;

public class StockPlayerObject : MonoBehaviour 
{
	public GameObject playerIconPrefab;
	
	public UISprite newIconSprite;
	
	private SeqBase seqBase;
	private int player_id;
	
	/// <summary>
	/// Adds the icon as a child 10 units down, registers this object and the method name
	/// TouchPlayerIcon with an added collider, and adds UIDragPanelContents so that dragging the
	/// icon drags the enclosing scroll panel.
	/// </summary>
	public void Init(SeqBase seqBase, int player_id, int player_level = 1, bool is_new = false)
	{
		this.seqBase = seqBase;
		this.player_id = player_id;
		
		LdbAllPlayer ldbAllPlayer = LDBManager.Instance.GetTable<LdbAllPlayer>();
		
		GameObject playerIconObj = NGUITools.AddChild(gameObject, playerIconPrefab);
		playerIconObj.transform.localPosition = new Vector3(0, -10, 0);
		playerIconObj.GetComponent<PlayerIconBase>().Init(player_id, false, false, 0f, true, false, false, false, -1, -1, true);
		PLayerIconColliderSimple playerIconCollider = playerIconObj.AddComponent<PLayerIconColliderSimple>();
		playerIconCollider.Init(player_id, gameObject, true, "TouchPlayerIcon", true);
		playerIconObj.AddComponent<UIDragPanelContents>();
		
		newIconSprite.enabled = is_new;
	}
	
	/// <summary>
	/// Ignored while a sequence change is under way. Misanga players open the skill detail popup,
	/// except ex-misanga ones, which open nothing; every other player opens the player detail popup
	/// in one-button mode. Both popups open at z = -10 from the stored seqBase.
	/// </summary>
	private void TouchPlayerIcon(int _id)
	{
		if (SequenceManager.Instance.IsChanging() == true)
		{
			return;
		}
		
		if (ModelManager.IsMisanga(player_id))
		{
			if (ModelManager.IsExMisanga(player_id))
			{
				return;
			}
			
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_skill4_detail", new Vector3(0f, 0f, -10f), seqBase);
			seq_skill4_detail_popup popupEvent = popup.GetComponent<seq_skill4_detail_popup>();
			popupEvent.Init(player_id, -10f, true);
		}
		else
		{
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail", new Vector3(0.0f, 0.0f, -10f), seqBase);
			seq_player_detail_popup popup_component = popup.GetComponent<seq_player_detail_popup>();
			popup_component.Init((long)player_id, UI_PDP_ButtonsController.MODE.ONE_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER, -10f, null, string.Empty, false, 1, 1, 0);
		}
	}
}
