/*
 * Runs the seven-step guide shown when a player is set. StartTutorial registers Tutorial_0 to
 * Tutorial_6 with TutorialManager in that order and then waits. Steps 0 to 5 each show a message
 * by id from the message table, with its object placed at y -300. Step 0 also hides the grayout
 * sprite. Step 6 finalizes the tutorial, deactivates this object and calls OnFinished.
 */
using UnityEngine;
using System;

public class hco_settings_tutorial_registed : MonoBehaviour
{
    /// <summary>
    /// Set by hco_settings_tutorial_controller before activation. A null value is skipped at the
    /// end.
    /// </summary>
    public Action OnFinished;

    /// <summary>
    /// Start runs on first activation, which the controller triggers with SetActive(true).
    /// </summary>
    void Start()
    {
        StartTutorial();
    }

    void Tutorial_0()
    {
        LdbMessage tbl_message = LDBManager.Instance.GetTable<LdbMessage>();
        GameObject temp = TutorialManager.ShowTheSmallSecretarySayingThat( tbl_message.GetMessage( 677 ) );
        Vector3 pos = temp.transform.localPosition;
        // Only y is replaced, so the message keeps its x and z.
        pos.y = -300;
        temp.transform.localPosition = pos;

        // Only the first step turns the grayout sprite off. Later steps leave it as it is.
        TutorialManager.grayout.GetComponent<UISprite>().enabled = false;
    }

    void Tutorial_1()
    {
        LdbMessage tbl_message = LDBManager.Instance.GetTable<LdbMessage>();
        GameObject temp = TutorialManager.ShowTheSmallSecretarySayingThat( tbl_message.GetMessage( 678 ) );
        Vector3 pos = temp.transform.localPosition;
        pos.y = -300;
        temp.transform.localPosition = pos;
    }

    void Tutorial_2()
    {
        LdbMessage tbl_message = LDBManager.Instance.GetTable<LdbMessage>();
        GameObject temp = TutorialManager.ShowTheSmallSecretarySayingThat(tbl_message.GetMessage(679));
        Vector3 pos = temp.transform.localPosition;
        pos.y = -300;
        temp.transform.localPosition = pos;
    }

    void Tutorial_3()
    {
        LdbMessage tbl_message = LDBManager.Instance.GetTable<LdbMessage>();
        GameObject temp = TutorialManager.ShowTheSmallSecretarySayingThat(tbl_message.GetMessage(680));
        Vector3 pos = temp.transform.localPosition;
        pos.y = -300;
        temp.transform.localPosition = pos;
    }

    void Tutorial_4()
    {
        LdbMessage tbl_message = LDBManager.Instance.GetTable<LdbMessage>();
        GameObject temp = TutorialManager.ShowTheSmallSecretarySayingThat(tbl_message.GetMessage(681));
        Vector3 pos = temp.transform.localPosition;
        pos.y = -300;
        temp.transform.localPosition = pos;
    }

    void Tutorial_5()
    {
        LdbMessage tbl_message = LDBManager.Instance.GetTable<LdbMessage>();
        GameObject temp = TutorialManager.ShowTheSmallSecretarySayingThat(tbl_message.GetMessage(682));
        Vector3 pos = temp.transform.localPosition;
        pos.y = -300;
        temp.transform.localPosition = pos;
    }

    void Tutorial_6()
    {
        TutorialManager.FinalizeTutorial();
        // This object is deactivated before the callback, so OnFinished runs with the guide
        // already hidden.
        gameObject.SetActive(false);
        if (null != OnFinished)
        {
            OnFinished();
        }
    }

    public void StartTutorial()
    {
        // Registration order is step order. A new step must go before Tutorial_6 so that finishing
        // stays last.
        TutorialManager.AddMethodOnClick(this.Tutorial_0);
        TutorialManager.AddMethodOnClick(this.Tutorial_1);
        TutorialManager.AddMethodOnClick(this.Tutorial_2);
        TutorialManager.AddMethodOnClick(this.Tutorial_3);
        TutorialManager.AddMethodOnClick(this.Tutorial_4);
        TutorialManager.AddMethodOnClick(this.Tutorial_5);
        TutorialManager.AddMethodOnClick(this.Tutorial_6);

        TutorialManager.WaitForTutorial();
    }
}
