/*
 * Runs the three-step guide shown when no player is set. Steps 0 and 1 show messages at y -300,
 * step 0 also hides the grayout sprite, and step 1 shows go_guide. Step 2 finalizes the tutorial,
 * deactivates this object and calls OnFinished.
 */
using UnityEngine;
using System;

public class hco_settings_tutorial_unregist : MonoBehaviour
{
    /// <summary>
    /// Turned on in step 1 and not turned off anywhere in this class.
    /// </summary>
    public GameObject go_guide;
    
    public Action OnFinished;

	void Start()
	{
		StartTutorial();
	}

	void Tutorial_0()
	{
		LdbMessage tbl_message = LDBManager.Instance.GetTable<LdbMessage>();
		GameObject temp = TutorialManager.ShowTheSmallSecretarySayingThat( tbl_message.GetMessage( 675 ) );
		Vector3 pos = temp.transform.localPosition;
		pos.y = -300;
		temp.transform.localPosition = pos;

		TutorialManager.grayout.GetComponent<UISprite>().enabled = false;
	}

	void Tutorial_1()
    {
        LdbMessage tbl_message = LDBManager.Instance.GetTable<LdbMessage>();
        GameObject temp = TutorialManager.ShowTheSmallSecretarySayingThat(tbl_message.GetMessage(676));
        Vector3 pos = temp.transform.localPosition;
        pos.y = -300;
        temp.transform.localPosition = pos;

        // 主人公にやらせたいことがあるよっていうガイドラインを示す
        go_guide.SetActive(true);
	}

	void Tutorial_2()
	{
		TutorialManager.FinalizeTutorial();
        // The object is hidden first, then OnFinished runs if it is set.
        gameObject.SetActive(false);
        if (null != OnFinished)
        {
            OnFinished();
        }
	}

	public void StartTutorial()
	{
		TutorialManager.AddMethodOnClick(this.Tutorial_0);
		TutorialManager.AddMethodOnClick(this.Tutorial_1);
		TutorialManager.AddMethodOnClick(this.Tutorial_2);

		TutorialManager.WaitForTutorial();
	}
}
