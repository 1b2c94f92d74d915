/*
 * Fills one selectable skill panel from the values passed to Init and passes its click on to
 * another object. Init stores the panel index and the click target, wires the click listener,
 * shrinks the name and description labels horizontally when their text is too wide, and picks the
 * icon and base sprites. It also sets up the mask controller. The Show methods later forward
 * display changes to the mask controller. A click sends the stored function name with the panel
 * index to the receiver through SendMessage.
 */
using UnityEngine;

public class UI_TS_SkillSelectPanelController : MonoBehaviour
{
	public UILabel		label_name;
	public UILabel		label_description;
	public UILabel		label_level;
	public UISprite		sp_icon;
	public UISprite		sp_base;
	public UIEventListener click_panel;
	public UI_DP_MaskWindowController	mask_controller;

	public GameObject	badgeObj;
	public PlayerIconBadge	badge;


	private GameObject	message_receiver = null;
	private string	click_func_name = null;
	private int		panel_index = 0;

	private const float NAME_AREA_WIDTH = 300.0f;
	private const float DESC_AREA_WIDTH = 420.0f;
	/// <summary>
	/// Base sprites indexed by selection state: index 0 for an unselected panel, index 1 for a
	/// selected one, as chosen in Init.
	/// </summary>
	private string[] base_sp_name = new string[] {
			"common_banner_base_wt",
			"common_banner_base_pi",
	};

	/// <summary>
	/// Must run before clicks are handled, since OnClickPanel relies on the receiver and function
	/// name stored here; each null UI reference is skipped on its own.
	/// </summary>
	public void Init (
		int _panel_index,
		string _name,
		string _description,
		int _level,
		int _icon_id,
		bool _is_selected,
        bool _is_using,
		GameObject _click_message_receiver,
		string _click_func_name
		)
	{
		// 受け継ぎ
		panel_index = _panel_index;

		message_receiver = _click_message_receiver;
		click_func_name = _click_func_name;

		// パネルの初期化 
		if (null != click_panel) {
			click_panel.onClick
				= new UIEventListener.VoidDelegate (
						this.OnClickPanel
						);
		}

		if (badgeObj != null) {
			// The badge starts hidden on every Init; ShowBadge turns it on later.
			badgeObj.SetActive(false);
		}


		// 名前ラベル 
		if (null != label_name) {
			label_name.text = _name;

			Vector3 scale = label_name.transform.localScale;
			// Rendered width is the x scale times relativeSize.x, and only text wider than 300 is
			// shrunk: scale 1 and width 400 give rate 0.75 and a new x scale of 0.75, leaving the
			// height unchanged.
			if (NAME_AREA_WIDTH < scale.x * label_name.relativeSize.x) {
				float rate = NAME_AREA_WIDTH
					/ (scale.x * label_name.relativeSize.x);

				scale.x = scale.x * rate;

				label_name.transform.localScale = scale;
			}
		}

		// 解説ラベル 
		if (null != label_description) {
			label_description.text = _description;

			Vector3 scale = label_description.transform.localScale;
			// Same fit as the name label with a 420 limit: width 600 at scale 1 gives rate 0.7.
			if (DESC_AREA_WIDTH < scale.x * label_description.relativeSize.x) {
				float rate = DESC_AREA_WIDTH
					/ (scale.x * label_description.relativeSize.x);

				scale.x = scale.x * rate;

				label_description.transform.localScale = scale;
			}
		}

		// Lv. ラベル 
		if (null != label_level) {
			// Format d prints the level as a plain integer, so 5 becomes Lv.5.
			label_level.text = "Lv." + _level.ToString ("d");
		}

		// アイコンスプライト 
		if (null != sp_icon) {
			int skill_count = LoadTacticalSkill.Instance.tactical.table.Length;
			// Icon ids are valid from 0 up to one less than the tactical skill table length; any
			// other id hides the icon object instead.
			if ( (0 <= _icon_id) && (skill_count > _icon_id) ) {
				if (_icon_id == 0) {
					sp_icon.spriteName = "s-skill_icon_none";
				}
				else {
					// d2 pads to two digits, so id 7 gives s_skill_icon_07; id 0 takes the
					// separate none sprite above.
					sp_icon.spriteName = "s_skill_icon_" + _icon_id.ToString ("d2");
				}
				sp_icon.MakePixelPerfect ();

			} else {
				sp_icon.gameObject.SetActive (false);
			}
		}

		// 下地ベース画像 
		if (null != sp_base) {
			sp_base.spriteName = base_sp_name [ (_is_selected) ? (1) : (0) ];
		}

		// 他窓を隠す窓 
		if (null != mask_controller) {
			mask_controller.Init ();
			mask_controller.ShowUsing (_is_using);
			// A selected panel never shows the mask window; otherwise the mask is shown only while
			// the skill is in use.
			mask_controller.ShowMaskWindow (_is_selected ? false : _is_using);
		}
	}

	public void ShowUsing (
		bool _show
		)
	{
		if (null != mask_controller) {
			mask_controller.ShowUsing (_show);
		}
	}

    public void ShowUsingOther(
        bool _show
        )
    {
        if (null != mask_controller) {
            mask_controller.ShowUsingOther(_show);
        }
    }

	public void ShowMaskWindow (
		bool _show,
		bool _isCollision = true
		)
	{
		if (null != mask_controller) {
			mask_controller.ShowMaskWindow (_show, _isCollision);
		}
	}

	public void ShowSelectFrame (
		bool _show,
		UI_DP_MaskWindowController.E_COPY_TARGET _target
		)
	{
		if (null != mask_controller) {
			mask_controller.ShowSelectFrame (_show, _target);
		}
	}

	/// <summary>
	/// Hiding only deactivates badgeObj and leaves the number set earlier on badge.
	/// </summary>
	public void ShowBadge(bool _show, int number = 0)
	{
		if (! _show) {
			badgeObj.SetActive(false);
			return;
		}
		badgeObj.SetActive(true);
		badge.SetNumber(number);
	}
	
	
	/// <summary>
	/// Click handler wired in Init; nothing is sent until a receiver and a non-empty function name
	/// have been stored.
	/// </summary>
	private void OnClickPanel (
		GameObject	_go
		)
	{
		if (	   (null != message_receiver)
				&& (! string.IsNullOrEmpty (click_func_name))
		   ) {
			message_receiver.SendMessage (
					click_func_name,
					panel_index
					);
		}
	}
}
