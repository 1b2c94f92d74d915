/*
 * Builds the text for a set of entry rules and stacks a title, the joined rule line, a bottom
 * message and a separator inside the banner. Both Init overloads follow the same flow: each block
 * that is present is placed at y = -total_height, then total_height grows by that block's measured
 * height plus a gap, so every later block starts below the earlier ones. The overloads differ in
 * where nation and club names come from, which rule types they know and the wording of a few
 * types. The second overload also sets the rule label width to 550.
 */
using UnityEngine;

public class EventRepresentativeOrRuleBanner : MonoBehaviour {
	public UILabel label_title;
	public Transform titleArrowL;
	public Transform titleArrowR;
	public UILabel label_rule;
	public UILabel label_bottom_message;
	public Transform sp_separator;

	/// <summary>
	/// Display names for rule type 3, indexed by the rule's param, so param must be 0, 1 or 2 or
	/// the lookup throws.
	/// </summary>
	private string[] attribute_name = new string[]{"力", "速", "技"};
	/// <summary>
	/// Init only activates objects and never deactivates any, so a skipped block keeps whatever
	/// active state it already had. Nation names come from LdbNationality and club names from the
	/// rule's own clubName.
	/// </summary>
	public void Init(LdbRegulation.Rule[] rule, string bottom_text = null, string title = null, bool show_separator = false){
		float total_height = 0.0f;
		// titleArrowL and titleArrowR are used without a null check, so they must be assigned
		// whenever a title is shown.
		if (null != label_title && !string.IsNullOrEmpty(title)) {
			label_title.transform.parent.gameObject.SetActive(true);
			label_title.text = title;
			// The label's x is read once under the Left pivot and once under the Right pivot, and
			// each arrow is placed 30 units outside the x read for its side. The label keeps the
			// Right pivot afterwards.
			label_title.pivot = UIWidget.Pivot.Left;
			float x = label_title.transform.localPosition.x - 30f;
			titleArrowL.localPosition = new Vector3(x,
			                                        titleArrowL.localPosition.y,
			                                        titleArrowL.localPosition.z);
			label_title.pivot = UIWidget.Pivot.Right;
			x = label_title.transform.localPosition.x + 30f;
			titleArrowR.localPosition = new Vector3(x,
			                                        titleArrowR.localPosition.y,
			                                        titleArrowR.localPosition.z);
			Vector3 pos = label_title.transform.parent.localPosition;
			pos.y = -total_height;
			label_title.transform.parent.localPosition = pos;
			
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(label_title.transform.parent, label_title.transform);
			// Example: a title block 36 units tall gives total_height 36 + 40 = 76, so the rule
			// label is placed at y = -76.
			total_height += bounds.size.y;
			total_height += 40.0f;
		}
		string rule_string = string.Empty;
		// The joiner goes before every entry after the first, so a type 2 rule with param 3
		// followed by a type 4 rule with param 50 gives "★3以下かつコスト50以下".
		for(int i=0; i<rule.Length; ++i){
			if (0 != i) {
				rule_string += "かつ";
			}
			switch(rule[i].type){
			case 1:
				rule_string += LdbNationality.country_name[rule[i].param].name + "国籍";
				break;
			case 2:
				rule_string += "★" + rule[i].param.ToString() + "以下";
				break;
			case 3:
				rule_string += string.Format("{0}属性限定", attribute_name[rule[i].param]);
				break;
			case 4:
				rule_string += "コスト" + rule[i].param.ToString() + "以下";
				break;
			case 5:
				rule_string += "1つのクラブ限定";
				break;
			case 6:
				rule_string += "レベル" + rule[i].param.ToString() + "以下";
				break;
			case 7:
				PlayerMasterAsset data = PlayerMasterManager.Instance.Get(rule[i].param);
				rule_string += "指定選手/監督" + "『" + data.name_l + "』";
				break;
			case 8:
				rule_string += "1つの国籍限定";
				break;
			case 9:
				rule_string += rule[i].clubName;
				break;
			// An unknown type appends nothing but replaces the bottom_text the caller passed. Its
			// joiner is still added, so an unknown type after a known one leaves the string ending
			// in the joiner.
			default:
				bottom_text = "参加条件はありません";
				break;
			}
		}

		// An empty rules array, or one holding only unknown types, leaves rule_string empty; the
		// label is then cleared and adds no height.
		if (!string.IsNullOrEmpty(rule_string)) {
			label_rule.text = rule_string;
			Vector3 pos = label_rule.transform.localPosition;
			pos.y = -total_height;
			label_rule.transform.localPosition = pos;
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(label_rule.transform.parent, label_rule.transform);
			total_height += bounds.size.y;
			total_height += 20.0f;
		}
		else {
			label_rule.text = string.Empty;
		}

		if ((null != label_bottom_message) && (!string.IsNullOrEmpty(bottom_text))) {
			label_bottom_message.transform.parent.gameObject.SetActive(true);
			label_bottom_message.text = bottom_text;
			Vector3 pos = label_bottom_message.transform.localPosition;
			pos.y = -total_height;
			label_bottom_message.transform.localPosition = pos;
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(label_bottom_message.transform.parent, label_bottom_message.transform);
			total_height += bounds.size.y;
			total_height += 20.0f;
		}

		// The separator appears only when the caller asks for it, and it sits below every other
		// block shown.
		if ((null != sp_separator) && (show_separator)) {
			sp_separator.gameObject.SetActive(true);
			Vector3 pos = sp_separator.localPosition;
			pos.y = -total_height;
			sp_separator.localPosition = pos;
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(sp_separator.parent, sp_separator);
			total_height += bounds.size.y;
			total_height += 20.0f;
		}
	}

	/// <summary>
	/// Uses the same layout flow as the first overload, but names for types 1 and 9 are looked up
	/// by param in the passed tables, and types 10 and 11 are also handled.
	/// </summary>
	public void Init(LdbRegulation.Rule[] rules, System.Collections.Generic.Dictionary<int, LdbRegulation.NATION_GROUP> nationTbl, System.Collections.Generic.Dictionary<int, LdbRegulation.CLUB_GROUP> clubTbl, string bottom_text = null, string title = null, bool show_separator = false)
	{
		float total_height = 0.0f;
		if (null != label_title && !string.IsNullOrEmpty(title)) {
			label_title.transform.parent.gameObject.SetActive(true);
			label_title.text = title;
			label_title.pivot = UIWidget.Pivot.Left;
			float x = label_title.transform.localPosition.x - 30f;
			titleArrowL.localPosition = new Vector3(x,
                                                    titleArrowL.localPosition.y,
			                                        titleArrowL.localPosition.z);
			label_title.pivot = UIWidget.Pivot.Right;
			x = label_title.transform.localPosition.x + 30f;
			titleArrowR.localPosition = new Vector3(x,
			                                        titleArrowR.localPosition.y,
			                                        titleArrowR.localPosition.z);
			Vector3 pos = label_title.transform.parent.localPosition;
			pos.y = -total_height;
			label_title.transform.parent.localPosition = pos;
			
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(label_title.transform.parent, label_title.transform);
			total_height += bounds.size.y;
			total_height += 40.0f;
		}
		string rule_string = string.Empty;
		for(int i=0; i<rules.Length; ++i){
			if (0 != i) {
				rule_string += "かつ";
			}
			switch(rules[i].type){
			case 1:
				// Dictionary indexing throws KeyNotFoundException when param has no entry, so both
				// tables must hold every nation and club id the rules refer to.
				rule_string += nationTbl[rules[i].param].name;
				break;
			case 9:
				rule_string += clubTbl[rules[i].param].name;
				break;
			case 2:
				rule_string += "★" + rules[i].param.ToString() + "以下";
				break;
			case 3:
				rule_string += string.Format("{0}属性限定", attribute_name[rules[i].param]);
				break;
			case 4:
				rule_string += "コスト" + rules[i].param.ToString() + "以下";
				break;
			case 5:
				rule_string += "1つのクラブ限定";
				break;
			case 6:
				rule_string += "選手レベル" + rules[i].param.ToString() + "以下";
				break;
			case 7:
				PlayerMasterAsset data = PlayerMasterManager.Instance.Get(rules[i].param);
				rule_string += "指定選手/監督" + "『" + data.name_l + "』";
				break;
			case 8:
				rule_string += "1つの国籍限定";
				break;
			case 10:
				rule_string += "クラブレベル" + rules[i].param.ToString() + "以下";
				break;
			case 11:
				// This is the only type that reads param2. For example, param 1200 and param2 900
				// give "OF値1200以下かつDF値900以下".
				rule_string += "OF値" + rules[i].param + "以下かつDF値" + rules[i].param2 + "以下";
				break;
			default:
				bottom_text = "参加条件はありません";
				break;
			}
		}

		if (!string.IsNullOrEmpty(rule_string)) {
			label_rule.text = rule_string;
			// This is called before the bounds are measured below, so the height taken there
			// already reflects the width set here.
			UI_PDP_Utils.SetUILabelWidth(label_rule, 550);
			Vector3 pos = label_rule.transform.localPosition;
			pos.y = -total_height;
			label_rule.transform.localPosition = pos;
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(label_rule.transform.parent, label_rule.transform);
			total_height += bounds.size.y;
			total_height += 20.0f;
		}
		else {
			label_rule.text = string.Empty;
		}
		
		if ((null != label_bottom_message) && (!string.IsNullOrEmpty(bottom_text))) {
			label_bottom_message.transform.parent.gameObject.SetActive(true);
			label_bottom_message.text = bottom_text;
			Vector3 pos = label_bottom_message.transform.localPosition;
			pos.y = -total_height;
			label_bottom_message.transform.localPosition = pos;
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(label_bottom_message.transform.parent, label_bottom_message.transform);
			total_height += bounds.size.y;
			total_height += 20.0f;
		}
		
		if ((null != sp_separator) && (show_separator)) {
			sp_separator.gameObject.SetActive(true);
			Vector3 pos = sp_separator.localPosition;
			pos.y = -total_height;
			sp_separator.localPosition = pos;
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(sp_separator.parent, sp_separator);
			total_height += bounds.size.y;
			total_height += 20.0f;
		}

	}
}
