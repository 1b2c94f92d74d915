/*
 * Runs a fever time overlay. Start spawns a title effect and a grayout whose tap calls
 * FinishEffect, which skips the title animation and rewires the grayout to HideEffect. After that,
 * a second tap or TIME_TO_HIDE seconds counted in Update destroys both objects and fires
 * methodOnFinish once. OnDestroy clears the table's fever_time_effect flag.
 */
using UnityEngine;

public class FeverTime : SeqBase
{
    public delegate void MethodOnFinish();

    public GameObject           grayoutPrefab;
    private GameObject          grayout;

    public GameObject           feverTimeTitlePrefab;
    private GameObject          feverTimeTitle;

    private bool                hasFinished;

    private const float         TIME_TO_HIDE = 2.0f;
    /// <summary>
    /// Static, so all instances share it; FinishEffect zeroes it before the counting in Update
    /// starts.
    /// </summary>
    private static float           timer;

    public MethodOnFinish       methodOnFinish;

    void Start()
    {
        back_sequence = string.Empty;
        hasFinished = false;
        ShowFeverTimeEffect();
    }

    void OnDestroy()
    {
        LdbEventCollection eventCollection = LDBManager.Instance.GetTable<LdbEventCollection>();
        eventCollection.fever_time_effect  = false;
    }

    void Update()
    {
        if (hasFinished)
        {
            timer += Time.deltaTime;
            if (timer > TIME_TO_HIDE)
            {
                HideEffect();
            }
        }
    }

    private void ShowFeverTimeEffect()
    {
        feverTimeTitle = GameObject.Instantiate(feverTimeTitlePrefab, Vector3.zero, Quaternion.identity) as GameObject;

        grayout = GameObject.Instantiate(grayoutPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        grayout.transform.parent = transform;
        grayout.transform.localPosition = new Vector3(0, 0, -10);
        // The 640 by 960 scale makes the grayout the tap target over that whole area.
        grayout.transform.localScale = new Vector3(640, 960, 1);
        grayout.GetComponent<UIButtonMessage>().target = gameObject;
        grayout.GetComponent<UIButtonMessage>().functionName = "FinishEffect";
    }

    private void FinishEffect()
    {
        timer = 0.0f;
        hasFinished = true;

        feverTimeTitle.SendMessage("EffectSkip");

        grayout.GetComponent<UIButtonMessage>().functionName = "HideEffect";
    }

    private void HideEffect()
    {
        Destroy(grayout);
        Destroy(feverTimeTitle);

        // Clearing the delegate after the call stops it from firing again when HideEffect runs on
        // later frames or after a later tap.
        if (null != methodOnFinish)
        {
            methodOnFinish();
            methodOnFinish = null;
        }
    }
}
