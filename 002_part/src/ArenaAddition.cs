/*
 * Shows an effect text in a label and fits that label to a fixed 540-unit width through the shared
 * width helper.
 */
using UnityEngine;

/// <summary>
/// 攻撃力・防御力への補正を表示するpanelの表示制御
/// </summary>
public class ArenaAddition : MonoBehaviour 
{

	public GameObject go_spriteL;

	public GameObject go_spriteR;
	
	public UILabel effect_Label;

	const float AREA_WIDTH = 540f;

    public void Init(string effectText)
    {
		effect_Label.text = effectText;

		UI_PDP_Utils.SetUILabelWidth(effect_Label, AREA_WIDTH);
    }
}
