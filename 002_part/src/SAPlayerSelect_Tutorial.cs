/*
 * Runs a one-time guided tutorial on the player selection screen. When StartTutorial finds the
 * StudyAbroadPlayer guide not yet played, it registers four message steps and a closing step with
 * TutorialManager and then waits. The first step hides the drag highlight, spawns a frame with an
 * arrow under this object and shows a small secretary bubble. Later steps show large bubbles, and
 * the second step removes the frame and arrow again. Every bubble is moved to the same vertical
 * position, and the closing step restores the highlight before handing back to TutorialManager.
 */
using UnityEngine;

public class SAPlayerSelect_Tutorial : MonoBehaviour
{
	public IKB_DragDropHighlight basePlayerHighlight;	// 初期所持のIKB_DragDropHighlight
	public UISprite basePlayerRect;		// 初期所持の選手枠
	public UISprite teamPlayerRect;		// 選手バッグの選手枠
	private GameObject frame = null;
	private GameObject arrow = null;
	public GameObject baseFrame = null;

	/// <summary>
	/// Keys passed to LdbMessage.GetMessage; each step looks up its text from the message table at
	/// the moment it runs.
	/// </summary>
	private int comment1MsgId = 609;	// 下の赤枠の選手から、競技する選手を
	private int comment2MsgId = 610;	// まずは下の大型選手を
	private int comment3MsgId = 611;	// 次に　赤枠の選手　を選ぼう
	private int comment4MsgId = 666;	// コメント4

	/// <summary>
	/// Only the y of each bubble's local position is replaced by this value, while x and z stay, so
	/// a bubble returned at (30, 100, 0) ends at (30, -245, 0).
	/// </summary>
	private float secretaryPosY = -245f;	// 秘書さん挙動調整枠

	private void Start()
	{
	}

	// 初期所持に移動
	private void Comment_1()
	{
		LdbMessage table = LDBManager.Instance.GetTable<LdbMessage>();

		// 初期所持を誘導する場合は移動箇所を光らせない
		if ( this.basePlayerHighlight != null ) {
			this.basePlayerHighlight.HideHighlight();
		}

		// The frame sits 400 units above this object's origin with its sprite scaled to 120 by
		// 120, and its TweenScale target is set to 1.1.
		GameObject frameObj = (GameObject)Resources.Load( "Prefabs/UI_Parts/Tutorial/Frame" );
		this.frame = Instantiate( frameObj, Vector3.zero, Quaternion.identity ) as GameObject;
		frame.transform.parent = transform;
		frame.transform.localScale = Vector3.one;
		frame.transform.localPosition = new Vector3( 0.0f, 400.0f, 0.0f );
		NGUITools.MarkParentAsChanged( frame );
		frame.transform.Find( "Sprite" ).localScale = new Vector3( 120.0f, 120.0f, 1.0f );
		frame.GetComponent<TweenScale>().to = new Vector3( 1.1f, 1.1f, 1.0f );
		
		GameObject arrowObj = (GameObject)Resources.Load( "Prefabs/UI_Parts/Tutorial/KyochoArrow" );
		this.arrow = Instantiate( arrowObj, Vector3.zero, Quaternion.identity ) as GameObject;
		// The arrow is parented to the frame rather than to this object. With the frame's unit
		// scale, its -70 offset places it at y 330 in this object's space, and it moves with the
		// frame.
		arrow.transform.parent = frame.transform;
		arrow.transform.localScale = Vector3.one;
		arrow.transform.localPosition = new Vector3( 0.0f, -70.0f, 0.0f );
		NGUITools.MarkParentAsChanged( arrow );

		GameObject buf = TutorialManager.ShowTheSmallSecretarySayingThat(table.GetMessage(comment1MsgId));
		Vector3 bufPos = buf.transform.localPosition;
		bufPos.y = this.secretaryPosY;
		buf.transform.localPosition = bufPos;

		// Grayout is turned off for this step only; Comment_2 turns it back on.
		TutorialManager.SetIsGrayout(false);
	}

	// 大型選手に移動
	private void Comment_2()
	{
		LdbMessage table = LDBManager.Instance.GetTable<LdbMessage>();
        
		GameObject buf = TutorialManager.ShowTheLargeSecretarySayingThat(table.GetMessage(comment2MsgId));
		Vector3 bufPos = buf.transform.localPosition;
		bufPos.y = this.secretaryPosY;
		buf.transform.localPosition = bufPos;
		
		TutorialManager.SetIsGrayout(true);
		
		// These fields are set only in Comment_1, so Comment_1 must run first; the registration
		// order in StartTutorial keeps that. Destroying the frame also removes the arrow, since
		// the arrow is its child.
		GameObject.Destroy( frame );
		GameObject.Destroy( arrow );
	}
	// 次に　赤枠の選手　を選ぼう
	private void Comment_3()
	{
		LdbMessage table = LDBManager.Instance.GetTable<LdbMessage>();
 
		GameObject buf = TutorialManager.ShowTheLargeSecretarySayingThat(table.GetMessage(comment3MsgId));
		Vector3 bufPos = buf.transform.localPosition;
		bufPos.y = this.secretaryPosY;
		buf.transform.localPosition = bufPos;
	}
	// コメント4
	private void Comment_4()
	{
		LdbMessage table = LDBManager.Instance.GetTable<LdbMessage>();
		
		GameObject buf = TutorialManager.ShowTheLargeSecretarySayingThat(table.GetMessage(comment4MsgId));
		Vector3 bufPos = buf.transform.localPosition;
		bufPos.y = this.secretaryPosY;
		buf.transform.localPosition = bufPos;
	}
    
    private void FinalizeTutorial()
    {
		// チュートリアル終了時に移動箇所を光らせる
		if ( this.basePlayerHighlight != null ) {
	        // Restores the highlight that Comment_1 hid, using the DRAG event type.
	        this.basePlayerHighlight.ShowHighlight( IKB_DragDropHighlight.HighlightDragEventType.DRAG );
		}

		TutorialManager.FinalizeTutorial();
    }
    
    public void StartTutorial()
    {
        // Nothing is registered when the guide has already been played, so none of the steps and
        // no FinalizeTutorial run in that case.
        bool isPlayed = TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.StudyAbroadPlayer);
        if (!isPlayed)
        {
            // Steps are registered in this order, with FinalizeTutorial last, so the highlight is
            // restored only after the four message steps.
            TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(this.Comment_1));
            TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(this.Comment_2));
			TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(this.Comment_3));
			TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(this.Comment_4));
            TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(this.FinalizeTutorial));
            TutorialManager.WaitForTutorial();
        }
    }
}
