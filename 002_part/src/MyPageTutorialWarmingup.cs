/*
 * On Start, fills this object's UILabel with a fixed message naming the first world tour area and
 * the first tutorial reward, both read from data tables. Awake caches the label first so Start can
 * use it.
 */
using UnityEngine;

public class MyPageTutorialWarmingup : MonoBehaviour
{
    private UILabel label;

    private void Awake()
    {
        label = GetComponent<UILabel>();
    }

    private void Start()
    {
        string tutorialAreaName = GetTutorialAreaName();
        string rewardName = GetRewardName();
        label.text = "[ff0000]チュートリアル終了後、12時間以内[ffffff]に\nワールドツアー<" + tutorialAreaName + ">の\n全ステージをクリアした監督には\n<" + rewardName + ">をプレゼント!";
    }

    private string GetTutorialAreaName()
    {
        LdbMyPage lDBManager = LDBManager.Instance.GetTable<LdbMyPage>();
        return lDBManager.Wt_area[0].area_name;
    }

    private string GetRewardName()
    {
        LdbReward lDBManager = LDBManager.Instance.GetTable<LdbReward>();
        return lDBManager.tutorial_reward[0].present_name;
    }
}
