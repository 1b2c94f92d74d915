/*
 * On Start, fills this object's UILabel with a fixed message naming the second tutorial reward;
 * Awake caches the label first so Start can use it.
 */
using UnityEngine;

public class MyPageTutorialLv10 : MonoBehaviour
{
    private UILabel label;

    private void Awake()
    {
        label = GetComponent<UILabel>();
    }

    private void Start()
    {
        string rewardName = GetRewardName();
        label.text = "48時間以内にLv.10になった監督には\n<" + rewardName + ">\nをプレゼント!";
    }

    private string GetRewardName()
    {
        LdbReward lDBManager = LDBManager.Instance.GetTable<LdbReward>();
        return lDBManager.tutorial_reward[1].present_name;
    }
}
