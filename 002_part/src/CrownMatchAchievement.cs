/*
 * Fills in one CrownMatch achievement card from a record and stacks its sections vertically to
 * size the card. Init first checks whether the record belongs to the current CrownMatch event by
 * matching its target event id against the event's RP entries. That flag, together with a positive
 * rank, decides which of the rank, RP and button rows are shown and laid out. The background
 * height is then set from the total stacked offset. TouchRpDetailButton reads the record stored by
 * Init, so Init must run before that button is used.
 */
using UnityEngine;

public class CrownMatchAchievement : MonoBehaviour
{

	[SerializeField]
	private UILabel			label_title			= null;
	[SerializeField]
	private UISprite		sprite_title_base	= null;
	[SerializeField]
	private UILabel			label_text			= null;
	[SerializeField]
	private UILabel			label_rank			= null;
	[SerializeField]
	private UILabel			label_rp			= null;

	[SerializeField]
	private Transform		tr_title_root		= null;
	[SerializeField]
	private Transform		tr_text_root		= null;
	[SerializeField]
	private Transform		tr_rank_root		= null;
	[SerializeField]
	private Transform		tr_rp_root			= null;
	[SerializeField]
	private Transform		tr_button_root		= null;

	[SerializeField]
	private Transform		tr_base				= null;

	/// <summary>
	/// Set by Init; TouchRpDetailButton reads its target event id for the detail popup.
	/// </summary>
	private LdbCrownMatch.RECORD	record;



	public void Init(LdbCrownMatch.RECORD _record)
	{
		record		= _record;

		// 今イベントの報酬かどうか
		bool	is_target_reward	= false;

		LdbCrownMatch	cm	= LDBManager.Instance.GetTable<LdbCrownMatch>();
		LdbEvent	ldb_event	= LDBManager.Instance.GetTable<LdbEvent>();
		LdbEvent.EventInfo event_info	= ldb_event.SearchEvent(LdbEvent.Event_Type.CrownMatch);
		// The scan runs only when SearchEvent reports a CrownMatch event; otherwise the record is
		// treated as another event's reward.
		if(event_info.type == LdbEvent.Event_Type.CrownMatch) {
			foreach(LdbCrownMatch.GET_RP get_rp in cm.event_info.get_rps) {
				if(get_rp.target_event_id == record.target_event_id) {
					is_target_reward	= true;
					break;
				}
			}
		}

		this.label_title.text	= record.title;
		UI_PDP_Utils.SetUILabelWidth(this.label_title, 400);
		this.sprite_title_base.color	= record.color;
		this.label_text.text	= record.text;
		this.label_rank.text	= record.rank.ToString()+"位";
		this.label_rp.text		= record.rp.ToString()+"pt";

		// 他イベントの報酬なら、ランキング、獲得RPは非表示。
		if(record.rank <= 0 || !is_target_reward) {
			this.tr_rank_root.gameObject.SetActive(false);
			this.tr_rp_root.gameObject.SetActive(false);
		}

		// Each section is placed at the running offset, then the offset drops by that section's
		// height plus a 15 gap. Example: a title 30 high and a text 40 high put the title at -15
		// and the text at -60, and leave the offset at -115.
		float	ofs_y	= 15;
		{
			float	tmp_ofs_y	= 0;
			tmp_ofs_y	-= ofs_y;
			this.tr_title_root.localPosition	= new Vector3(this.tr_title_root.localPosition.x, tmp_ofs_y, this.tr_title_root.localPosition.z);
			Bounds	bounds	= NGUIMath.CalculateRelativeWidgetBounds(this.tr_title_root.parent, this.tr_title_root);
			tmp_ofs_y	-= ofs_y + bounds.size.y;

			this.tr_text_root.localPosition	= new Vector3(this.tr_text_root.localPosition.x, tmp_ofs_y, this.tr_text_root.localPosition.z);
			bounds	= NGUIMath.CalculateRelativeWidgetBounds(this.tr_text_root.parent, this.tr_text_root);
			tmp_ofs_y	-= ofs_y + bounds.size.y;

			// 順位情報あり＆今イベントの報酬
			if(record.rank > 0 && is_target_reward != false) {
				this.tr_rank_root.localPosition	= new Vector3(this.tr_rank_root.localPosition.x, tmp_ofs_y, this.tr_rank_root.localPosition.z);
				bounds	= NGUIMath.CalculateRelativeWidgetBounds(this.tr_rank_root.parent, this.tr_rank_root);
				tmp_ofs_y	-= ofs_y + bounds.size.y;

				if(is_target_reward) {
					this.tr_button_root.gameObject.SetActive(true);
					this.tr_button_root.localPosition	= new Vector3(this.tr_button_root.localPosition.x, tmp_ofs_y, this.tr_button_root.localPosition.z);
				}
				else {
					this.tr_button_root.gameObject.SetActive(false);
				}

				// The RP row starts at the same offset as the button, and only the RP row's height
				// is subtracted afterwards.
				this.tr_rp_root.localPosition	= new Vector3(this.tr_rp_root.localPosition.x, tmp_ofs_y, this.tr_rp_root.localPosition.z);
				bounds	= NGUIMath.CalculateRelativeWidgetBounds(this.tr_rp_root.parent, this.tr_rp_root);
				tmp_ofs_y	-= ofs_y + bounds.size.y;
			}
			else {
				// Without the rank rows, an extra 15 gap is added before the button, so in the
				// example above the button sits at -130.
				tmp_ofs_y	-= ofs_y;

				// 今イベントの報酬
				if(is_target_reward) {
					this.tr_button_root.gameObject.SetActive(true);
					this.tr_button_root.localPosition	= new Vector3(this.tr_button_root.localPosition.x, tmp_ofs_y, this.tr_button_root.localPosition.z);
					bounds	= NGUIMath.CalculateRelativeWidgetBounds(this.tr_button_root.parent, this.tr_button_root);
					tmp_ofs_y	-= ofs_y + bounds.size.y;
				}
				else {
					this.tr_button_root.gameObject.SetActive(false);
				}
			}




			// The offset is negative, so its negation is the card height used as the base's y
			// scale. Continuing the example, a button 50 high leaves -195 and gives a scale of
			// 195.
			this.tr_base.localScale	= new Vector3(this.tr_base.localScale.x, -tmp_ofs_y, this.tr_base.localScale.z);
		}
	}

	private void TouchRpDetailButton()
	{
		// Nothing happens during a sequence change; the popup opens only for an active CrownMatch
		// event and only when a SeqBase ancestor exists to host it.
		if(SequenceManager.Instance.IsChanging()) return;

		LdbEvent le	= LDBManager.Instance.GetTable<LdbEvent>();
		LdbEvent.EventInfo event_info	= le.SearchEvent(LdbEvent.Event_Type.CrownMatch);
		if(event_info.type == LdbEvent.Event_Type.CrownMatch) {
			SeqBase seq_base	= this.transform.GetComponentInParent<SeqBase>();
			if(seq_base != null) {
				GameObject go	= SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_crownmatch_getRP_detail", new Vector3(0,0,-10), seq_base);
				ui_popup_crownmatch_getRP_detail ex_popup	= go.GetComponent<ui_popup_crownmatch_getRP_detail>();
				ex_popup.Init(this.record.target_event_id);

			}
		}
	}
}
