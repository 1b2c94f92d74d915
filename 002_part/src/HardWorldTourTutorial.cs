/*
 * Plays the unlock and area-added sequences for a MyPageWindow on the same object. Each public
 * entry starts a coroutine that waits one second, runs a GameModeReleaseEffect against the window
 * and waits until it stops releasing. It then queues tutorial click steps with TutorialManager.
 * The release path queues four steps: messages, a highlight frame and arrow, an image, then a
 * how-to-play popup. The area path queues one step that shows a message popup. is_tutorialing
 * blocks overlapping runs.
 */
using UnityEngine;
using System.Collections;

public class HardWorldTourTutorial : MonoBehaviour
{
    public GameObject effect_camera_prefab;

    private GameObject frame;
    private GameObject arrow;

    int beginner_mission_id;

    /// <summary>
    /// True from the start of a coroutine, through the one-second wait, until the final step or
    /// popup callback clears it.
    /// </summary>
    bool is_tutorialing;

    public bool IsTutorialing
    {
        get { return is_tutorialing; }
    }

    void Awake()
    {
    }

	// アンロック演出
	public void ShowModeReleaseTutorial()
	{
        if (is_tutorialing)
        {
            return;
        }

        // Started by name, so StopCoroutine with the same string can also stop it.
        StartCoroutine("_show_release_effect");
	}

    private IEnumerator _show_release_effect()
    {
        if (is_tutorialing == false)
        {
            is_tutorialing = true;

            MyPageWindow target_window = null;
            target_window = gameObject.GetComponent<MyPageWindow>();

            // Without a MyPageWindow on this object nothing is shown, and the else branch resets
            // the flag.
            if (target_window != null)
            {
                yield return new WaitForSeconds(1.0f);

                GameObject    go            = NGUITools.AddChild(gameObject, Resources.Load("Prefabs/UI_Parts/MyPage/GameModeReleaseEffect") as GameObject);
                GameModeReleaseEffect effect = go.GetComponent<GameModeReleaseEffect>();

                effect.gameObject.transform.localPosition = new Vector3(effect.gameObject.transform.localPosition.x, effect.gameObject.transform.localPosition.y, -15.0f);
                effect.Action(target_window);

                // Polls once per frame until the effect reports it has finished releasing.
                while (effect.IsReleasing)
                {
                    yield return null;
                }

                TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.HWTRelease);

                // The steps are queued in this order. HWTRelease_01 creates the frame and arrow
                // that HWTRelease_03 destroys, so the two must keep this sequence.
                TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(this.HWTRelease_01));
                TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(this.HWTRelease_02));
                TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(this.HWTRelease_03));
                TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(this.HWTRelease_04));
                TutorialManager.StartTutorial();
                TutorialManager.SetIsGrayout(false);
            }
            else
            {
                is_tutorialing = false;
            }
        }
    }

    private void HWTRelease_01()
    {
        string msg = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(659);
        GameObject secretary =  TutorialManager.ShowTheSmallSecretarySayingThat(msg);
        // Each secretary bubble is moved 240 units down from where TutorialManager placed it.
        secretary.transform.localPosition += new Vector3(0.0f, -240.0f, 0.0f);

        // 枠
        Transform tutorial_camera = GameObject.Find("TutorialCamera").transform;
        frame = GameObject.Instantiate(Resources.Load("Prefabs/UI_Parts/Tutorial/Frame") as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
        NGUITools.SetLayer(frame, LayerMask.NameToLayer("TUTORIAL"));

        // Frame and arrow are parented to the object named TutorialCamera on the TUTORIAL layer,
        // and both stay in fields until HWTRelease_03.
        frame.transform.parent = tutorial_camera;
        frame.transform.localPosition = new Vector3(150.0f, 195.0f, -10.0f);

        frame.transform.Find("Sprite").localScale = new Vector3(300.0f, 60.0f, 1.0f);
        // 矢印
        arrow = GameObject.Instantiate(Resources.Load("Prefabs/UI_Parts/Tutorial/KyochoArrow") as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
        NGUITools.SetLayer(arrow, LayerMask.NameToLayer("TUTORIAL"));

        arrow.transform.parent = tutorial_camera;
        // Sits 35 units below the frame at (150,195) and 10 units to its left.
        arrow.transform.localPosition = new Vector3(140.0f, 160.0f, -10.0f);
        arrow.transform.localScale = Vector3.one;
    }

    private void HWTRelease_02()
    {
        string msg = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(660);
        GameObject secretary =  TutorialManager.ShowTheSmallSecretarySayingThat(msg);
        secretary.transform.localPosition += new Vector3(0.0f, -240.0f, 0.0f);
    }

    private void HWTRelease_03()
    {
        GameObject.Destroy(frame);
        GameObject.Destroy(arrow);

        TutorialManager.ShowImage("tut_image_technicaltour", 0);
        string msg = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(661);
        GameObject secretary =  TutorialManager.ShowTheSmallSecretarySayingThat(msg);
        secretary.transform.localPosition += new Vector3(0.0f, -240.0f, 0.0f);
    }

    private void HWTRelease_04()
	{
        // The flag is cleared before the popup opens. OnHowToPlayPopupFinish clears it again and
        // finalizes the tutorial when the popup's button is touched.
        is_tutorialing = false;

        TutorialManager.HideImage(0);
        TutorialManager.HideSecretary();
        TutorialManager.HideGrayout();

        GameObject instance = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_tutorial_how_to_play", new Vector3(0.0f, 0.0f, -15.0f), GetComponent<SeqBase>());
        instance.GetComponent<ui_popup_tutorial_how_to_play>().SetTitle("テクニカルツアーとは");
        instance.GetComponent<ui_popup_tutorial_how_to_play>().Init(ui_popup_tutorial_how_to_play.Type.HardWorldTour);
        instance.GetComponent<OneButtonPopup>().onTouchButton = new OneButtonPopup.OnTouchButton(OnHowToPlayPopupFinish);
	}

    /// <summary>
    /// Shared button callback for both the how-to-play popup and the area-added message popup.
    /// </summary>
    private void OnHowToPlayPopupFinish()
    {
        TutorialManager.FinalizeTutorial();
        is_tutorialing = false;
    }

    // エリア追加演出
    public void ShowAreaOpenPopup()
    {
        // This method has no early return; the coroutine itself checks is_tutorialing.
        StartCoroutine("_show_open_effect");
    }

    private IEnumerator _show_open_effect()
    {
        if (is_tutorialing == false)
        {
            is_tutorialing = true;

            MyPageWindow target_window = null;
            target_window = gameObject.GetComponent<MyPageWindow>();

            if (target_window != null)
            {
                yield return new WaitForSeconds(1.0f);

                GameObject    go            = NGUITools.AddChild(gameObject, Resources.Load("Prefabs/UI_Parts/MyPage/GameModeReleaseEffect") as GameObject);
                GameModeReleaseEffect effect = go.GetComponent<GameModeReleaseEffect>();

                effect.gameObject.transform.localPosition = new Vector3(effect.gameObject.transform.localPosition.x, effect.gameObject.transform.localPosition.y, -15.0f);
                effect.Action(target_window);

                while (effect.IsReleasing)
                {
                    yield return null;
                }

                // Only one step is queued, and it finalizes the tutorial at once before showing a
                // message popup.
                TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(this.HWTOpen_01));
                TutorialManager.StartTutorial();
                TutorialManager.SetIsGrayout(false);
            }
            else
            {
                is_tutorialing = false;
            }
        }
    }

    private void HWTOpen_01()
    {
        // The tutorial is finalized and the flag cleared before the popup opens, so the popup's
        // callback repeats both.
        TutorialManager.FinalizeTutorial();
        is_tutorialing = false;

        GameObject ins0 = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0.0f, 0.0f, -20.0f), GetComponent<SeqBase>());
        ins0.GetComponent<ui_popup_message>().message.text = "テクニカルツアー\n新たなエリアが追加！\n\n※ステージを進めると開放されます";
        ins0.GetComponent<ui_popup_message>().SetTitle("エリア追加", false, 0);
        ins0.GetComponent<ResizePopup>().SizeToFit();
        ins0.GetComponent<OneButtonPopup>().onTouchButton = new OneButtonPopup.OnTouchButton(OnHowToPlayPopupFinish);
    }
}
