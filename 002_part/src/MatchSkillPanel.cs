/*
 * Shows a skill's name from the skill master when the data manager exists, moves each direct child
 * below the safe-area top inset on such screens, then plays the attached Animation.
 */
using UnityEngine;


/*! スキル発動時の演出パネルを表示するクラス
*/
public class MatchSkillPanel : MonoBehaviour {

	public UILabel _skillNameLabel;

	public void SetSkillID(int id)
	{
		if( LDBManager.Instance ){
			LdbSkillMaster masterSkill = LDBManager.Instance.GetTable<LdbSkillMaster>();
			SkillMaster.Data skillMaster = masterSkill.GetSkill(id);
			
			_skillNameLabel.text = skillMaster.name;
		}

		if (SafeArea.ExistSafeArea) {
			Vector3 pos = Vector3.zero;
			float height = SafeArea.RangeFromTopToSafeArea;
			for(int i=0; i<gameObject.transform.childCount; ++i){
				pos = gameObject.transform.GetChild(i).transform.localPosition;
				// The y is replaced, not offset, so each child sits exactly that far below the
				// panel origin.
				pos.y = -height;
				gameObject.transform.GetChild(i).transform.localPosition = pos;
			}
		}

		GetComponent<Animation>().Play();
	}
}
