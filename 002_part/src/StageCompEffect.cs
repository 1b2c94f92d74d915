/*
 * Stage completion variant of the bonus effect. It tags posts as StageComplete and tells the
 * target it is returning from the bonus screen before the base Next handling. EffectSkip, which
 * FeverTime sends to its title, jumps every animated part to its end state.
 */
using UnityEngine;

public class StageCompEffect : BonusEffectManager
{
    // Use this for initialization
    protected override void Awake ()
    {
        // Assigned before base.Awake, so the base initialization already sees StageComplete.
        postType = LdbReward.PostType.StageComplete;
        base.Awake ();
    }

    protected override void TouchNextButton()
    {
		target.SendMessage("ReturnFromAreaCompleteBonusScreen");
        base.TouchNextButton();
    }

    public void EffectSkip()
    {
        transform.Find("Grayout").GetComponent<UIButtonMessage>().enabled = false;

        title.GetComponent<TweenPosition>().enabled = false;
        title.transform.localPosition = new Vector3(0.0f, 700.0f, 0.0f);
        ShowComment();

        if (effectCamera == null)
        {
            effectCamera = GameObject.Instantiate(effectCameraPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        }

        // With no prize yet, one is instantiated from prizePrefab; otherwise the existing one is
        // found again by its clone root's name.
        if (prize == null)
        {
            GameObject tmpPrize = GameObject.Instantiate(prizePrefab, Vector3.zero, Quaternion.identity) as GameObject;
            prize = tmpPrize.transform.Find("UICamera").Find("Prize").gameObject;
        }
        else
        {
            prize = GameObject.Find("UI Root (StageComp)(Clone)").transform.Find("UICamera").Find("Prize").gameObject;
        }

        // Tweens are turned off first so they can't move the prize away from its final spot at
        // (0,270,-1) and unit scale.
        prize.GetComponent<TweenPosition>().enabled = false;
        prize.GetComponent<TweenScale>().enabled = false;
        prize.transform.localPosition = new Vector3(0.0f, 270.0f, -1.0f);
        prize.transform.localScale    = Vector3.one;

        prize.SendMessage("SkipEffect");
        GameObject.Find("EffectCamera(AreaClear)(Clone)").SendMessage("SkipEffect");
    }
}
