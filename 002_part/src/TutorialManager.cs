/*
 * Runs click-driven tutorials from static state. A caller resets that state with
 * HasPlayedTutorialEverAt, queues step delegates with AddMethodOnClick, then starts with
 * StartTutorial or WaitForTutorial. A full-screen grayout under the tutorial camera sends taps to
 * OnClick, which either completes the text being written or runs the next queued step and then
 * blocks taps briefly. Steps call the Show and Hide helpers for the character, up to IMAGE_MAX
 * images, and frames and arrows; FinalizeTutorial removes them all and records the guide flag.
 * Awake must run before the static helpers, because it loads the prefabs and the camera reference.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialManager : Singleton<TutorialManager>
{  
    /// <summary>
    /// Used as the grayout's scale, so the grayout spans this many units along each axis under the
    /// tutorial camera.
    /// </summary>
    public static int SCREEN_WIDTH  = 1536;
    public static int SCREEN_HEIGHT = 2048;
    private const float WAIT_TIME = 0.7f;

    /// <summary>
    /// Nested singleton holding one shared character object. Every Show call reuses that object if
    /// it exists; HideSecretary destroys it, so the next Show creates a new one.
    /// </summary>
    private class SecretaryManager : Singleton<SecretaryManager>
    {
        public static Vector3 LARGE_SIZE_DEFAULT_POSITION = new Vector3(0, -234, -10);
        public static Vector3 SMALL_SIZE_DEFAULT_POSITION = new Vector3(0, 0, -10);

        private static GameObject tutorialCamera;
        private static GameObject secretaryPrefab;
        public static GameObject secretary;

        /// <summary>
        /// Called from TutorialManager.Awake. It loads the character prefab and finds
        /// TutorialCamera under the manager instance.
        /// </summary>
        public static void Awake()
        {
            secretaryPrefab = (GameObject)Resources.Load("Prefabs/UI_Parts/Tutorial/Secretary");
            tutorialCamera = Singleton<TutorialManager>.Instance.transform.Find("TutorialCamera").gameObject;
        }

        public static void HideSecretary()
        {
            Destroy(secretary);
        }

        public static GameObject ShowTheSmallSecretarySayingThat(string text)
        {
            SetSecretary();
            
            secretary.transform.localPosition = SMALL_SIZE_DEFAULT_POSITION;
            secretary.SendMessage("SetSmallSizeSecretary");
            secretary.SendMessage("SetComment", text);

            return secretary;
        }

        public static GameObject ShowTheLargeSecretarySayingThat(string text)
        {
            SetSecretary();

            secretary.transform.localPosition = LARGE_SIZE_DEFAULT_POSITION;
            secretary.SendMessage("SetLargeSizeSecretary");
            secretary.SendMessage("SetComment", text);

            return secretary;
        }

        private static void SetSecretary()
        {
            // Reusing the object keeps a single character, and its alternating comment labels
            // carry over from one step to the next.
            if(secretary != null) return;
            
            // Parented to the tutorial camera and reset to unit scale and zero local position;
            // each caller then applies its own layout position.
            secretary = Instantiate(secretaryPrefab, new Vector3(0, 0, -1), Quaternion.identity) as GameObject;
            secretary.transform.parent = tutorialCamera.transform;
            secretary.transform.localScale = Vector3.one;
            secretary.transform.localPosition = Vector3.zero;
        }
        
        public static GameObject ShowRivalClubOwner(string spriteName, string text)
        {
            SetSecretary();

            secretary.transform.localPosition = LARGE_SIZE_DEFAULT_POSITION;
            secretary.SendMessage("SetRivalClubOwner", spriteName);
            secretary.SendMessage("SetComment", text);

            return secretary;
        }

    }

    public delegate void MethodOnClick();
    /// <summary>
    /// When set, the next OnClick that comes after the text has finished runs this method instead
    /// of the queue, then clears both it and the queued steps.
    /// </summary>
    public static MethodOnClick externMethod;

    /// <summary>
    /// Index of the next queued step. StartTutorial, WaitForTutorial and Awake reset it to 0.
    /// </summary>
    private static int currentIndex = 0;
    public static LdbTutorial.GuideMode currentMode { get; private set; }
    private static List<MethodOnClick> methodOnNextClick = new List<MethodOnClick> ();
    /// <summary>
    /// True from HasPlayedTutorialEverAt until the first Show call, which then plays the
    /// character's intro TweenScale with taps disabled.
    /// </summary>
    private static bool isFirst = false;

    private static LdbTutorial ldbTutorial;

    private static GameObject grayoutPrefab;
    public static GameObject grayout { get; private set; }
    private static GameObject tutorialCamera;

    public static GameObject secretary { get; private set; }
    public const int IMAGE_MAX = 2;
    private static GameObject[] image;


    public static void StartTutorial()
    {
        currentIndex = 0;
        SetGrayout();

        Instance.OnClick();
    }

    public static void WaitForTutorial()
    {
        currentIndex = 0;
        Instance.StartCoroutine("WaitForOneSecond");
    }


    /// <summary>
    /// Clears the step queue and externMethod and arms the intro tween. currentMode is set only
    /// when the flag is still false, so for a mode already played it is left as it was. ldbTutorial
    /// must have been set in Start before this is called.
    /// </summary>
    public static bool HasPlayedTutorialEverAt(LdbTutorial.GuideMode mode)
    {
		externMethod = null;
        isFirst = true;
        methodOnNextClick.Clear();

        if(!ldbTutorial.GetGuideFlag(mode))
        {
            currentMode = mode;
        }
        return ldbTutorial.GetGuideFlag(mode);
    }

	public static void AddMethodOnClick(MethodOnClick nextMethod)
    {
        methodOnNextClick.Add(nextMethod);
    }

    public static GameObject ShowImage(string textureName, int index = 0)
    {
        // An index outside 0 to IMAGE_MAX-1 returns null; with IMAGE_MAX at 2, index 2 gives null.
        // A slot's object is created once and reused until HideImage destroys it.
        if(index >= IMAGE_MAX || index < 0)
        {
            return null;
        }
        if (image[index] == null)
        {
            image[index] = Instantiate((GameObject)Resources.Load("Prefabs/UI_Parts/Tutorial/TutorialImage"), Vector3.zero, Quaternion.identity) as GameObject;
            image[index].transform.parent = tutorialCamera.transform;
        }
        image[index].SendMessage("ShowImage", textureName);
        return image[index];
    }



    public static void SetGrayout()
    {
        // Disables the scene's UICamera on every call, even when the grayout already exists, so
        // taps reach only the tutorial layer. HideGrayout turns it back on.
        GameObject ui_camera = GameObject.Find("UICamera");

        if (ui_camera)
        {
            ui_camera.GetComponent<UICamera>().enabled= false;
        }

        if(grayout != null)   return;

        grayout = Instantiate(grayoutPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        grayout.transform.parent = tutorialCamera.transform;
        grayout.transform.localScale = new Vector3(SCREEN_WIDTH, SCREEN_HEIGHT, 0);
        grayout.transform.localPosition = Vector3.zero;
        // Taps on the grayout are sent to the object named TutorialManager; this is the route by
        // which OnClick is reached.
        grayout.GetComponent<UIButtonMessage>().target = GameObject.Find("TutorialManager");
        grayout.GetComponent<UISprite>().enabled = true;
    }

    public static void SetIsGrayout(bool flg)
    {
        if(grayout == null){ return; }
        grayout.GetComponent<UISprite>().enabled = flg;
    }

    public static void HideGrayout()
    {
        GameObject ui_camera = GameObject.Find("UICamera");

        if (ui_camera)
        {
            GameObject.Find("UICamera").GetComponent<UICamera>().enabled = true;
        }

        Destroy(grayout);
    }

    public static void HideSecretary()
    {
        SecretaryManager.HideSecretary();
    }

    public static void HideImage(int index = 0)
    {
        // A negative index destroys every slot, and an index of IMAGE_MAX or more does nothing.
        if (index >= IMAGE_MAX) { return; }
        if (index >= 0)
        {
            Destroy(image[index]);
        }
        else
        {
            foreach(var x in image)
            {
                Destroy(x);
            }
        }
    }

    public static GameObject ShowTheLargeSecretarySayingThat(string text)
    {
        secretary = SecretaryManager.ShowTheLargeSecretarySayingThat(text);

        // Only the first Show after HasPlayedTutorialEverAt does this: it makes the grayout
        // visible, disables taps and replays the TweenScale from its start.
        if (isFirst)
        {
            grayout.GetComponent<UISprite>().enabled = true;
            grayout.GetComponent<UIButtonMessage>().enabled = false;
            TweenScale tweenScale = secretary.GetComponent<TweenScale>();
            isFirst = false;
            tweenScale.Reset();
            tweenScale.enabled = true;
        }

        return secretary;
    }

    public static GameObject ShowTheSmallSecretarySayingThat(string text)
    {
        secretary = SecretaryManager.ShowTheSmallSecretarySayingThat(text);

        if (isFirst)
        {
            grayout.GetComponent<UISprite>().enabled = true;
            grayout.GetComponent<UISprite>().enabled = true;
            grayout.GetComponent<UIButtonMessage>().enabled = false;
            TweenScale tweenScale = secretary.GetComponent<TweenScale>();
            isFirst = false;
            tweenScale.Reset();
            tweenScale.enabled = true;
        }

        return secretary;
    }

    /// <summary>
    /// Re-enables taps on the grayout and clears isFirst, which ends the blocked state set up by
    /// the first Show call.
    /// </summary>
    public void FinishInEffect()
    {
        isFirst = false;
        grayout.GetComponent<UIButtonMessage>().enabled = true;
    }

    public static void FinalizeTutorial()
    {
        FinalizeTutorialNotUpdateFlag();

        UpdateFlag();
    }

    public static void UpdateFlag()
    {
        // Nochange and Max are skipped. currentMode becomes Max afterwards, so a second call
        // records nothing.
        if (currentMode != LdbTutorial.GuideMode.Nochange && currentMode != LdbTutorial.GuideMode.Max)
        {
            ldbTutorial.UpdateGuide(currentMode);
        }

        currentMode = LdbTutorial.GuideMode.Max;
    }

    /// <summary>
    /// Holds the "Sprite" child of each frame instance. HideFrameAndArrow destroys the parent of
    /// that child, the instance root, which also removes the arrows added under it.
    /// </summary>
    private static List<GameObject> frames = new List<GameObject>();
    public static List<GameObject> arrows = new List<GameObject>();

    public static List<GameObject> Frames
    {
        get { return frames; }
    }

    public static List<GameObject> Arrows
    {
        get { return arrows; }
    }

    public static void ShowFrameAndArrow(GameObject parent)
    {
        GameObject prefub = (GameObject)Resources.Load("Prefabs/UI_Parts/Tutorial/frame");
        GameObject sprite = NGUITools.AddChild(parent, prefub).transform.Find("Sprite").gameObject;
        frames.Add(sprite);
        ShowArrow();
    }

    public static void HideFrameAndArrow()
    {
        foreach (GameObject x in frames)
        {
            Destroy(x.transform.parent.gameObject);
        }
        frames.Clear();
        arrows.Clear();
    }

    public static void ShowArrow()
    {
        GameObject prefub = (GameObject)Resources.Load("Prefabs/UI_Parts/Tutorial/KyochoArrow");
        // Adds the arrow under the root of the most recent frame. At least one frame is needed;
        // with an empty list, frames[-1] throws.
        arrows.Add(NGUITools.AddChild(frames[frames.Count - 1].transform.parent.gameObject, prefub));
    }


    /// <summary>
    /// Removes everything in this order without touching the guide flag. HideImage(-1) clears all
    /// image slots.
    /// </summary>
    public static void FinalizeTutorialNotUpdateFlag()
    {
        HideSecretary();
        HideGrayout();
        HideFrameAndArrow();
        HideImage(-1);
    }

    public static void HideNextMarker()
    {
        secretary.SendMessage("HideNextMarker");
    }

    void Awake()
    {
        // Static state is reset here because statics outlive the object that set them.
        currentIndex = 0;
        isFirst = false;
        currentMode = LdbTutorial.GuideMode.Max;
        tutorialCamera = transform.Find("TutorialCamera").gameObject;
        grayoutPrefab = (GameObject)Resources.Load("Prefabs/UI_Parts/Tutorial/Grayout");
        SecretaryManager.Awake();
        image = new GameObject[IMAGE_MAX];
    }

    void Start()
    {
        ldbTutorial = LDBManager.Instance.GetTable<LdbTutorial>();
    }

    void OnClick()
    {
        // Does nothing once every queued step has run. After the last step the queue is cleared,
        // so taps stay ignored until StartTutorial or WaitForTutorial resets the index.
        if(currentIndex >= methodOnNextClick.Count) return;

        // While the typewriter is still writing, a tap only completes the text and does not
        // advance.
        if (TypewriterWithColor.isWriting)
        {
            secretary.SendMessage("ShowAllText");
        }
        else
        {
            if( externMethod != null )
            {
                grayout.GetComponent<UIButtonMessage>().enabled = false;
                externMethod.Invoke();
                externMethod = null;
                methodOnNextClick.Clear();
                return;
            }
            // The page sound plays for every step except the first and the last. With ten steps,
            // indexes 1 through 8 play it.
            if (currentIndex > 0 && currentIndex != methodOnNextClick.Count - 1)
            {
                SoundManager.Instance.PlaySE(SoundManager.SeId.ChangePage);
            }

            methodOnNextClick[currentIndex++].Invoke();
            if(currentIndex == methodOnNextClick.Count)
            {
                methodOnNextClick.Clear();
            }
            // Each step is followed by a tap lockout of WAIT_TIME, scaled by timeScale.
            StartCoroutine(TapDisable());
        }
    }

    IEnumerator TapDisable()
    {
        grayout.GetComponent<UIButtonMessage>().enabled = false;
        // WaitForSeconds already counts scaled time, so multiplying by timeScale keeps the real
        // wait at about 0.7 seconds. At timeScale 2 it waits 1.4 scaled seconds, which pass in 0.7
        // real seconds.
        yield return new WaitForSeconds(WAIT_TIME * Time.timeScale);
        // The grayout may have been destroyed during the wait, for example by FinalizeTutorial.
        if(grayout != null)
        {
            grayout.GetComponent<UIButtonMessage>().enabled = true;
        }
    }

    IEnumerator WaitForOneSecond()
    {
        // Creates the grayout hidden and untappable, waits 2 seconds, then runs the first step
        // itself. The first Show in that step makes the grayout visible.
        SetGrayout();
        grayout.GetComponent<UISprite>().enabled = false;
        grayout.GetComponent<UIButtonMessage>().enabled = false;
        yield return new WaitForSeconds(2);
        if(grayout != null)
        {
            grayout.GetComponent<UIButtonMessage>().enabled = true;
        }

        Instance.OnClick();
    }


    public static GameObject ShowRivalClubOwner(string spriteName, string text)
    {
        // Handles the intro the same way as the other Show calls; the character shows the given
        // sprite name.
        secretary = SecretaryManager.ShowRivalClubOwner(spriteName, text);

        if( isFirst )
        {
            grayout.GetComponent<UISprite>().enabled = true;
            grayout.GetComponent<UIButtonMessage>().enabled = false;
            TweenScale tweenScale = secretary.GetComponent<TweenScale>();
            isFirst = false;
            tweenScale.Reset();
            tweenScale.enabled = true;
        }

        return secretary;
    }
}
