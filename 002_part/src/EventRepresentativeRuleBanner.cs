/*
 * Fills a single rule banner: the rule type picks the title, the short rule line and the detail
 * note, and the detail label is then moved to sit directly under the rule label.
 */
using UnityEngine;

public class EventRepresentativeRuleBanner : MonoBehaviour {
	public UILabel label_title;
	public UILabel label_rule;
	public UILabel label_detail;					// 規定理由
	//Localize
	private string[] attribute_name = new string[]{"パワー", "スピード", "テクニック"};

	/// <summary>
	/// A type outside 1 to 9 changes neither the title nor the detail and leaves the rule label
	/// empty. Type 7 reads the player's name_l from PlayerMasterManager.
	/// </summary>
	public void Init(LdbRegulation.Rule rule){

		string rule_string = string.Empty;
		switch(rule.type) {
		case 1: //特定国籍
			label_title.text = "国籍限定";
			rule_string += LdbNationality.country_name[rule.param].name;
			label_detail.text = "※これらのうち、いずれか１つの国籍で\n　編成されていることが条件となりますので\n　これらによる複合チームでは\n　参加登録することができません";
			break;
		case 2: //特定レアリティ以下
			label_title.text = "レアリティ限定";
			rule_string = "★" + rule.param.ToString() + "以下限定\n";
			label_detail.text = "※指定のレアリティ以下の選手で\n　編成されていることが条件となります";
			break;
		case 3: //特定属性
			label_title.text = "属性限定";
			rule_string = string.Format("{0} 属性限定\n", attribute_name[rule.param]);
			label_detail.text = "※チーム内の選手が指定属性で\n　編成されていることが条件となります";
			break;
		case 4: //指定コスト
			label_title.text = "コスト限定";
			rule_string = "コスト" + rule.param.ToString() + "以下限定\n";
			label_detail.text = "※指定のコスト以下のチームで\n　編成されていることが条件となります";
			break;
		case 5: //特定クラブ
			label_title.text = "クラブ限定";
			rule_string = "クラブ別制限\n";
			//対象クラブは"クラブ"には表示しないので、イベントのRuleクラスでもとから持ってる
			label_detail.text = "※チームが同じクラブの選手で\n　編成されていることが条件となります";
			break;
		case 6: //特定レベル
			label_title.text = "選手レベル限定";
			rule_string = "レベル" + rule.param.ToString() + "以下限定\n";
			label_detail.text = "※指定のレベル以下の選手で\n　編成されていることが条件となります";
			break;
		case 7: //特定の選手/監督指定
			label_title.text = "特定の選手/監督指定";
			PlayerMasterAsset data = PlayerMasterManager.Instance.Get(rule.param);
			rule_string = "指定選手/監督" + "『" + data.name_l + "』\n";
			label_detail.text = "※指定の選手/監督が編成されていることが\n　条件となります\n　レンタル選手は指定の選手として\n　参加条件に含まれません";
			break;
		case 8: //国限定戦
			label_title.text = "国限定戦";
			rule_string = "国限定\n";
			label_detail.text = "※チームが同じ国籍の選手で\n　編成されていることが条件となります";
			break;
		case 9: //特定クラブ
			label_title.text = "クラブ限定";
			rule_string += rule.clubName;
			label_detail.text = "※これらのうち、いずれか１つのクラブで\n　編成されていることが条件となりますので\n　これらによる複合チームでは\n　参加登録することができません";
			break;
		}
		label_rule.text = rule_string;

		Vector3 pos = label_rule.transform.localPosition;
		// The detail's new y is the rule label's y minus the rule's height measured relative to
		// this banner, and its own x is kept. For example, a rule at y -20 that is 48 units tall
		// puts the detail at y -68.
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(base.gameObject.transform, label_rule.transform);
		pos.y = pos.y - bounds.size.y;
		pos.x = label_detail.gameObject.transform.localPosition.x;
		label_detail.gameObject.transform.localPosition = pos;
	}
}
