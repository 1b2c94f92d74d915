/*
 * Runs a one-time guided walkthrough of the Ikusei screen. StartTutorial asks TutorialManager
 * whether the Ikusei guide has played and, if not, queues Comment_1 to Comment_6 and then
 * FinalizeTutorial as click handlers for TutorialManager to run. Init, called from Start, loads
 * six messages into messageArray, and step N shows entry N-1 in a secretary balloon. Steps 2 to 4
 * each point at a different target with a highlight frame held in the shared frame field. Each
 * later step destroys the previous frame before making its own, so the steps depend on running in
 * the queued order.
 */
using UnityEngine;

public class Ikusei_Tutorial : MonoBehaviour
{
    /// <summary>
    /// Highlight frame of the current step: created in Comment_2, replaced in Comment_3 and
    /// Comment_4, left in place by Comment_5 and destroyed by Comment_6.
    /// </summary>
    GameObject frame;
    [SerializeField]
    private GameObject teamMemberClip;
    public UISprite basePlayerRect;
    public UISprite partnerTableRect;
    public UISprite teamPlayerRect;
    /// <summary>
    /// Hidden at step 1 and shown again with the DRAG type in FinalizeTutorial; both uses skip it
    /// when it is unassigned.
    /// </summary>
    public IKB_DragDropHighlight basePlayerHighlight;

    /// <summary>
    /// Filled by Init in the same order as the ids below; Comment_N reads index N-1.
    /// </summary>
    private string[] messageArray;

    /// <summary>
    /// Message ids looked up in the LdbMessage table, one per comment step, in step order.
    /// </summary>
    private int comment1MsgId = 188;
    private int comment2MsgId = 195;
    private int comment3MsgId = 196;
    private int comment4MsgId = 197;
    private int comment5MsgId = 530;
    private int comment6MsgId = 194;
    /// <summary>
    /// Init overwrites this with the id count, six, so the initial value never sizes messageArray.
    /// </summary>
    private int numTextMessage = 14;

    /// <summary>
    /// Local y given to every secretary balloon, so all six appear at the same height.
    /// </summary>
    private float secretaryPosY = -340;

    // Use this for initialization
    void Start()
    {
        Init();
    }

    void Update()
    {

    }

    public void Init()
    {
        // The order here fixes which step shows which text; for example, comment5MsgId becomes
        // messageArray[4], which Comment_5 reads.
        int[] tutorialMessageIdArray = new int[]{
            comment1MsgId,
            comment2MsgId,
            comment3MsgId,
            comment4MsgId,
            comment5MsgId,
            comment6MsgId
        };
        numTextMessage = tutorialMessageIdArray.Length;
        // Allocated only once, so a repeated Init call reuses the six-slot array and overwrites
        // each entry.
        if( messageArray == null )
            messageArray = new string[numTextMessage];

        int count = 0;
        LdbMessage mesdb = LDBManager.Instance.GetTable<LdbMessage>();
        foreach (int tutorialMessageId in tutorialMessageIdArray)
        {
            string message = mesdb.GetMessage(tutorialMessageId);
            messageArray[count] = message;
            count++;
        }
    }

    /// <summary>
    /// Shows the first text with an image and a large secretary, and hides the base-player drag
    /// highlight until FinalizeTutorial restores it.
    /// </summary>
    void Comment_1()
    {
        string commentText_1 = messageArray[0];

        if (basePlayerHighlight != null)
        {
            basePlayerHighlight.HideHighlight();
        }

        TutorialManager.ShowImage("tut_image_ikusei_01");
        GameObject comment1Secretary = TutorialManager.ShowTheLargeSecretarySayingThat(commentText_1);
        // localPosition is a struct copy, so y is changed on the copy and written back; every step
        // repeats this pattern.
        Vector3 tempVector = comment1Secretary.transform.localPosition;
        tempVector.y = secretaryPosY;
        comment1Secretary.transform.localPosition = tempVector;
    }

    void Comment_2()
    {
        // Removes the image shown by Comment_1, the only step that shows one.
        TutorialManager.HideImage();

        string commentText_2 = messageArray[1];
        // The target of this step is the BasePlayerFrame child of the scene object named Header
        // Popup Ikusei.
        GameObject BotRightFrame = GameObject.Find("Header Popup Ikusei").transform.Find("BasePlayerFrame").gameObject;

        GameObject framePrefab = Resources.Load("Prefabs/UI_Parts/Tutorial/Frame") as GameObject;
        frame = (GameObject)Instantiate(framePrefab, Vector3.zero, Quaternion.identity);
        // Parented to the tutorial object with unit scale, so the sprite sizes below are in this
        // object's local units.
        frame.transform.parent = this.transform;
        frame.transform.localScale = Vector3.one;

        // World position is copied from the target, then local z is reset so the frame lies on
        // this object's plane.
        frame.transform.position = BotRightFrame.transform.position;
        frame.transform.localPosition = new Vector3(frame.transform.localPosition.x, frame.transform.localPosition.y, 0);

        // Tells NGUI that the frame's parent changed, so its widgets attach to the right panel.
        NGUITools.MarkParentAsChanged(frame);
        // A square 120 by 120 outline for one player slot; the TweenScale target of 1.1 makes it
        // pulse slightly larger.
        frame.transform.Find("Sprite").localScale = new Vector3(120, 120, 1);
        frame.GetComponent<TweenScale>().to = new Vector3(1.1f, 1.1f, 1);

        GameObject arrowPrefab = Resources.Load("Prefabs/UI_Parts/Tutorial/KyochoArrow") as GameObject;
        GameObject kyochoArrow = (GameObject)Instantiate(arrowPrefab, Vector3.zero, Quaternion.identity);
        kyochoArrow.transform.parent = frame.transform;
        kyochoArrow.transform.localScale = Vector3.one;
        // The arrow is a child of the frame, so its -70 y offset is measured from the frame's
        // centre and it moves with the frame.
        kyochoArrow.transform.localPosition = new Vector3(0, -70, 0);

        NGUITools.MarkParentAsChanged(kyochoArrow);

        //Secretary will appear
        TutorialManager.grayout.GetComponent<UISprite>().enabled = false;
        // The grayout sprite is disabled just above this line and is not re-enabled anywhere in
        // this class, so the step-2 target stays visible while a small secretary shows the text.
        GameObject comment2Secretary = TutorialManager.ShowTheSmallSecretarySayingThat(commentText_2);
        Vector3 tempVector = comment2Secretary.transform.localPosition;
        tempVector.y = secretaryPosY;
        comment2Secretary.transform.localPosition = tempVector;
    }

    void Comment_3()
    {
        string commentText_3 = messageArray[2];
        // Removes the step-2 frame, and its child arrow with it, before a new frame is built.
        Destroy(frame);

        // The target of this step is the scene object named Sprite (selectbox_base).
        GameObject botRightFrame = GameObject.Find("Sprite (selectbox_base)").gameObject;
        GameObject framePrefab = Resources.Load("Prefabs/UI_Parts/Tutorial/Frame") as GameObject;
        frame = (GameObject)Instantiate(framePrefab, Vector3.zero, Quaternion.identity);
        frame.transform.parent = this.transform;
        frame.transform.localScale = Vector3.one;
        // Only the target's world y is used; x is forced to 0, so the frame is centred
        // horizontally on that row.
        frame.transform.position = new Vector3(0, botRightFrame.transform.position.y, 0);
        frame.transform.localPosition = new Vector3(frame.transform.localPosition.x, frame.transform.localPosition.y, -2);

        NGUITools.MarkParentAsChanged(frame);
        // A wide 620 by 120 outline that covers the whole row rather than one slot; no pulse
        // target is set here.
        frame.transform.Find("Sprite").localScale = new Vector3(620, 120, 1);

        GameObject arrowPrefab = Resources.Load("Prefabs/UI_Parts/Tutorial/KyochoArrow") as GameObject;
        GameObject kyochoArrow = (GameObject)Instantiate(arrowPrefab, Vector3.zero, Quaternion.identity);
        kyochoArrow.transform.parent = frame.transform;
        kyochoArrow.transform.localScale = Vector3.one;
        // Unlike Comment_2, the arrow is turned 180 degrees and offset +80 on y, which puts it on
        // the other side of the frame.
        kyochoArrow.transform.rotation = Quaternion.Euler(0,0,180);
        kyochoArrow.transform.localPosition = new Vector3(0,80,0);

        NGUITools.MarkParentAsChanged(kyochoArrow);

        //Secretary will appear
        GameObject comment3Secretary = TutorialManager.ShowTheSmallSecretarySayingThat(commentText_3);
        Vector3 tempVector = comment3Secretary.transform.localPosition;
        tempVector.y = secretaryPosY;
        comment3Secretary.transform.localPosition = tempVector;
    }

    void Comment_4()
    {
        // Drops the step-3 frame before looking up the new target.
        Destroy(frame);

        string comment_4 = messageArray[3];
        
        GameObject topRightPlayerFrame = null;
        // Takes the first transform named "Frame 0" in GetComponentsInChildren order, which
        // includes teamMemberClip itself.
        Transform[] childrenTransForms = teamMemberClip.GetComponentsInChildren<Transform>();
        foreach (Transform trans in childrenTransForms)
        {
            if (trans.name == "Frame 0")
            {
                topRightPlayerFrame = trans.gameObject;
                break;
            }
        }

        GameObject framePrefab = Resources.Load("Prefabs/UI_Parts/Tutorial/Frame") as GameObject;

        frame = (GameObject)Instantiate(framePrefab, Vector3.zero, Quaternion.identity);
        frame.transform.parent = this.transform;
        frame.transform.localScale = Vector3.one;
        // The frame takes the found slot's world position with local z -2 and uses the same
        // square, pulsing outline as step 2.
        frame.transform.position = topRightPlayerFrame.transform.position;
        frame.transform.localPosition = new Vector3(frame.transform.localPosition.x, frame.transform.localPosition.y, -2);

        NGUITools.MarkParentAsChanged(frame);
        frame.transform.Find("Sprite").localScale = new Vector3(120, 120, 1);
        frame.GetComponent<TweenScale>().to = new Vector3(1.1f, 1.1f, 1);

        //arrow
        GameObject arrowPrefab = Resources.Load("Prefabs/UI_Parts/Tutorial/KyochoArrow") as GameObject;
        GameObject kyochoArrow = (GameObject)Instantiate(arrowPrefab, Vector3.zero, Quaternion.identity);
        kyochoArrow.transform.parent = frame.transform;
        kyochoArrow.transform.localScale = Vector3.one;
        kyochoArrow.transform.rotation = Quaternion.Euler(0, 0, 180);
        kyochoArrow.transform.localPosition = new Vector3(0, 80, 0);
        NGUITools.MarkParentAsChanged(kyochoArrow);

        //finger
        GameObject fingerPrefab = Resources.Load("Prefabs/UI_Parts/Tutorial/FingerSuggestion") as GameObject;
        // A finger pointer is added as a second child of the frame, tilted 45 degrees and offset
        // (20, 50) from its centre.
        GameObject fingerArrow = (GameObject)Instantiate(fingerPrefab, Vector3.zero, Quaternion.identity);
        fingerArrow.transform.parent = frame.transform;
        fingerArrow.transform.localScale = Vector3.one;
        fingerArrow.transform.rotation = Quaternion.Euler(0, 0, 45);
        fingerArrow.transform.localPosition = new Vector3(20, 50, 0);
        NGUITools.MarkParentAsChanged(fingerArrow);

        //Secretary will appears
        GameObject comment4Secretary = TutorialManager.ShowTheSmallSecretarySayingThat(comment_4);
        Vector3 tempVector = comment4Secretary.transform.localPosition;
        tempVector.y = secretaryPosY;
        comment4Secretary.transform.localPosition = tempVector;
    }
    
    void Comment_5()
    {
        // Shows only text with the large secretary; the step-4 frame and its arrow and finger stay
        // on screen until Comment_6.
        string commentText_5 = messageArray[4];

        //Secretary will appears
        GameObject comment5Secretary = TutorialManager.ShowTheLargeSecretarySayingThat(commentText_5);
        Vector3 tempVector = comment5Secretary.transform.localPosition;
        tempVector.y = secretaryPosY;
        comment5Secretary.transform.localPosition = tempVector;
    }

    void Comment_6()
    {
        // Removes the last frame together with its arrow and finger children.
        Destroy(frame);
        
        string commentText_6 = messageArray[5];

        //Secretary will appears
        GameObject comment6Secretary = TutorialManager.ShowTheLargeSecretarySayingThat(commentText_6);
        Vector3 tempVector = comment6Secretary.transform.localPosition;
        tempVector.y = secretaryPosY;   
        comment6Secretary.transform.localPosition = tempVector;
    }

    /// <summary>
    /// Runs after the sixth text: restores the drag highlight hidden in Comment_1, hides
    /// teamPlayerRect if it is set, then hands control back to TutorialManager.
    /// </summary>
    void FinalizeTutorial()
    {
        if (basePlayerHighlight != null)
            basePlayerHighlight.ShowHighlight(IKB_DragDropHighlight.HighlightDragEventType.DRAG);

        if (teamPlayerRect != null)
            teamPlayerRect.gameObject.SetActive(false);

        TutorialManager.FinalizeTutorial();
    }

    public void StartTutorial()
    {
        // Nothing is queued when the Ikusei guide has played before, so the walkthrough appears
        // only once.
        bool hasPlayed = TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.Ikusei);
        if (hasPlayed == false)
        {
            // Registered in step order, which the frame handling above depends on, with
            // FinalizeTutorial last.
            TutorialManager.AddMethodOnClick(Comment_1);
            TutorialManager.AddMethodOnClick(Comment_2);
            TutorialManager.AddMethodOnClick(Comment_3);
            TutorialManager.AddMethodOnClick(Comment_4);
            TutorialManager.AddMethodOnClick(Comment_5);
            TutorialManager.AddMethodOnClick(Comment_6);
            TutorialManager.AddMethodOnClick(FinalizeTutorial);
            TutorialManager.WaitForTutorial();
        }
    }
}
