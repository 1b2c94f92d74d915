/*
 * Fills a head coach skill popup from UI_headcoach_skill_datas for one skill ID. It adds a banner
 * with the name, effect text and icon, then writes the use count and three time values. Each time
 * value is split by 60 into a whole part and a two-digit remainder.
 */
using UnityEngine;


public class ui_popup_headcoach_skill : OneButtonPopup 
{
    public UILabel labelEffect;
    public UILabel labelCount;
    public UILabel labelCharge;
    public UILabel labelRecharge;

    public GameObject bannerRoot;
    public GameObject bannerSkillPrefab;
    public void Init(int skillId)
    {
        var name = UI_headcoach_skill_datas.get_skill_data(skillId, UI_headcoach_skill_datas.SKILL_DATA_INDEX.NAME) as string;
        var text = UI_headcoach_skill_datas.get_skill_data(skillId, UI_headcoach_skill_datas.SKILL_DATA_INDEX.EFFECT) as string;
        // The icon, count and time fields are unboxed with (int) casts, so the stored value must
        // be an int; the name and effect use as string and give null on a mismatch.
        var icon_id = (int)UI_headcoach_skill_datas.get_skill_data(skillId, UI_headcoach_skill_datas.SKILL_DATA_INDEX.ICON_ID);
        // A new banner is added on each Init call.
        GameObject bannerSkill = NGUITools.AddChild(bannerRoot, bannerSkillPrefab);
        
        var content = bannerSkill.GetComponentInChildren<SkillPanelBanner_ShowController>();
        content.Init(SkillPanelBanner_ShowController.KIND.COACH,
                             name,
                             text,
                             icon_id,
							 -1,
							 -1,
							 false);
        

        // 技能発動回数
        var count = (int)UI_headcoach_skill_datas.get_skill_data(skillId, UI_headcoach_skill_datas.SKILL_DATA_INDEX.COUNT);
        // Appends the 回 counter suffix to the number.
        labelCount.text = count.ToString () + "回";

        // 技能発動可能時間
        var effect = (int)UI_headcoach_skill_datas.get_skill_data(skillId, UI_headcoach_skill_datas.SKILL_DATA_INDEX.DURATION);

        // 技能発動猶予時間
        var charge = (int)UI_headcoach_skill_datas.get_skill_data(skillId, UI_headcoach_skill_datas.SKILL_DATA_INDEX.LEADTIME);
        // ゲージたまるまでの時間
        var recharge = (int)UI_headcoach_skill_datas.get_skill_data(skillId, UI_headcoach_skill_datas.SKILL_DATA_INDEX.INTERVAL);

        // For example, 125 gives 125/60 = 2 and 125%60 = 5, shown as "2:05".
        labelEffect.text = (effect / 60).ToString () + ":" + string.Format ("{0:D2}", effect % 60);
        labelCharge.text = (charge / 60).ToString () + ":" + string.Format ("{0:D2}", charge % 60);
        labelRecharge.text = (recharge / 60).ToString () + ":" + string.Format ("{0:D2}", recharge % 60);
    }

}
