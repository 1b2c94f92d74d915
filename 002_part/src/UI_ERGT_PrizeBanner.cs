/*
 * Fills one rank-prize banner by first choosing the current or next sprites. With no rank set it
 * shows a greyed placeholder; otherwise it writes the rank range, spawns one entry per prize and
 * stretches the base to fit them. Each entry is given this object and the name of
 * OnClickPLayerIcon, which opens the player detail popup using the sequence stored by Init.
 */
using UnityEngine;

public class UI_ERGT_PrizeBanner : MonoBehaviour {

	public UILabel label_description;

	public UILabel label_prize_name;
	public GameObject itemIcon;
	public GameObject playerIcon;

	public GameObject go_prize_root;
	public GameObject one_prize_prefab;

	public UISprite sp_base;
	public UISprite sp_bonus;

	private SeqBase seq_base;
	/// <summary>
	/// In both arrays, index 0 is used for the current prize and index 1 for the next one.
	/// </summary>
	private readonly string[] base_sprite_name = new string[]{ "common_banner_base_db", "invitation_banner_base" };
	private readonly string[] bonus_sprite_name = new string[]{ "event_ranking_text_current-bonus", "event_ranking_text_next-bonus" };

	public void Init(seq_event_prize_detail_popup.Prize _prize, bool _is_next, SeqBase _seq)
	{
		seq_base = _seq;
		if(_is_next == false) {
			if(null != sp_base) {
				sp_base.spriteName = base_sprite_name[0];
			}
			if(null != sp_bonus) {
				sp_bonus.spriteName = bonus_sprite_name[0];
			}
		}
		else {
			if(null != sp_base) {
				sp_base.spriteName = base_sprite_name[1];
			}
			if(null != sp_bonus) {
				sp_bonus.spriteName = bonus_sprite_name[1];
			}
		}


		// A negative rank_min marks an empty slot. The texts become placeholders, itemIcon is
		// hidden, and every child widget has its red, green and blue scaled by 0.65 with alpha
		// untouched. The scaling multiplies the current colour, so a second call darkens it again.
		if(0 > _prize.rank_min) {
			if(null != label_description) {
				label_description.text = "----";
			}

			if(null != label_prize_name) {
				label_prize_name.text = "----";
			}

			itemIcon.SetActive(false);
			
			UIWidget[] ui_widgets = gameObject.GetComponentsInChildren<UIWidget>();
			float brightness = 0.65f;
			foreach(UIWidget one_widget in ui_widgets) {
				Color col = one_widget.color;
				col.r *= brightness;
				col.g *= brightness;
				col.b *= brightness;
				one_widget.color = col;

			}
		}
		else {
			if(null != label_description) {
				if(_prize.rank_min != _prize.rank_max) {
					label_description.text = string.Format("{0}位～{1}位の賞品" ,_prize.rank_min ,_prize.rank_max );
				}
				else {
					label_description.text = string.Format("{0}位の賞品" ,_prize.rank_min);
				}

				{
					// Shrinks only the x scale so the drawn width stays within 420; for example, a
					// label 600 wide gets a ratio of 0.7.
					float width_max = 420.0f;
					Vector3 temp = label_description.transform.localScale;
					float width = temp.x * label_description.relativeSize.x;
					if(width_max < width) {
						float ratio = width_max / width;
						temp.x *= ratio;
					}
					label_description.transform.localScale = temp;
				}
			}

			if(null != go_prize_root && null != one_prize_prefab) {
				UIGrid uigrid = go_prize_root.GetComponent<UIGrid>();

				// Children are only added here, never removed. Names get a two-digit index prefix
				// such as "03_", and the fourth argument is false only for the first entry.
				for(int i=0; i<_prize.prizes.Length; ++i) {
					GameObject one_object = NGUITools.AddChild(go_prize_root, one_prize_prefab);
					one_object.name = i.ToString("d2") + "_" + _prize.prizes[i].name;
					EPBfM_OnePrize banner = one_object.GetComponent<EPBfM_OnePrize>();
					banner.Init(gameObject
					            , "OnClickPLayerIcon"
					            , _prize.prizes[i]
					            , i == 0 ? false : true
					            ,false
					            ,false
					            );

					if(null != uigrid) {
						uigrid.repositionNow = true;
					}
				}
			}

			if(null != sp_base) {
				Vector3 temp = sp_base.transform.localScale;
				// Height grows 100 per prize on a base of 64, so 3 prizes give a y scale of 364.
				temp.y = _prize.prizes.Length * 100.0f + 64.0f;
				sp_base.transform.localScale = temp;
			}
		}

	}

	private void OnClickPLayerIcon(int _player_mst_id) {
		// Opens nothing while a detail popup is already open. seq_base comes from Init, so Init
		// must run before any click.
		if(0 == seq_player_detail_popup.IsOpen) {
			GameObject detail_object = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail" ,new Vector3(0.0f ,0.0f ,0.0f) ,seq_base);
			if(null != detail_object) {
				seq_player_detail_popup script = detail_object.GetComponent<seq_player_detail_popup>();
				if(null != script) {
					//script監督があるかもしれないので、とりあえず通常モード
					script.Init(_player_mst_id ,UI_PDP_ButtonsController.MODE.ONE_BUTTON ,seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER ,-10.0f ,null ,string.Empty ,true, -1, -1, -1);
				}
			}
		}
	}
}
