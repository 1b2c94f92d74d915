/*
 * Loads four message strings from the message table. If the Kakusei guide has never been played,
 * it registers click handlers that show each message in turn in the small secretary popup,
 * followed by a finalizer. Init, called from Start, must fill messageArray before any Comment_
 * handler runs, because each handler reads a fixed slot. The base player highlight is hidden while
 * the messages show and is shown again for dragging when the tutorial finalizes.
 */
using UnityEngine;

public class Kakusei_Tutorial : MonoBehaviour
{
	public	IKB_DragDropHighlight	basePlayerHighlight	= null;
	private	string[]				messageArray		= null;
	/// <summary>
	/// Init reads these ids in this order, so slot 0 of messageArray holds the text for
	/// comment1MsgId and slot 3 holds the text for comment4MsgId.
	/// </summary>
	private	int						comment1MsgId		= 207;
	private	int						comment2MsgId		= 208;
	private	int						comment3MsgId		= 209;
	private	int						comment4MsgId		= 328;
	/// <summary>
	/// Init overwrites this with the length of its id list, which is 4.
	/// </summary>
	private	int						numTextMessage		= 4;
	
	/// <summary>
	/// Each Comment_ handler moves the popup to this local y and keeps the x and z it was created
	/// with.
	/// </summary>
	private	float					secretaryPosY		= -45f;
	
	
		
	// Use this for initialization
	void		Start()
	{
		Init();
	}
	
	// Update is called once per frame
	void		Update()
	{
	
	}
	
	
	public void	Init()
	{
		int[] msgIdList = {comment1MsgId, comment2MsgId, comment3MsgId, comment4MsgId};
		this.numTextMessage = msgIdList.Length;
		
		// The array is allocated only once; a second Init reuses it and overwrites every slot.
		if (this.messageArray == null)
		{
			this.messageArray = new string[this.numTextMessage];
		}
		
		int msgIndex = 0;
		
		LdbMessage ldbMessage = LDBManager.Instance.GetTable<LdbMessage>();
		foreach (int msgId in msgIdList)
		{
			string messageStr = ldbMessage.GetMessage(msgId);
			this.messageArray[msgIndex] = messageStr;
			
			++msgIndex;
		}
	}
	
	
	
	
	
	
	
	
		
	private	void	Comment_1()
	{
		string message = this.messageArray[0];
		
		if (this.basePlayerHighlight != null)
		{
			this.basePlayerHighlight.HideHighlight();
		}
		
		GameObject	go_thesecretary	= TutorialManager.ShowTheSmallSecretarySayingThat(message);
		
		// Vector3 is a value type, so the position is copied, its y is changed, and it must be
		// assigned back to take effect.
		Vector3		localPosition	= go_thesecretary.transform.localPosition;
		localPosition.y				= this.secretaryPosY;
		
		go_thesecretary.transform.localPosition = localPosition;
	}
	
	private	void	Comment_2()
	{
		string			message			= this.messageArray[1];
		GameObject		go_thesecretary	= TutorialManager.ShowTheSmallSecretarySayingThat(message);
		
		Vector3			localPosition	= go_thesecretary.transform.localPosition;
		localPosition.y					= this.secretaryPosY;
		go_thesecretary.transform.localPosition = localPosition;
	}
	
	private	void	Comment_3()
	{
		string			message			= this.messageArray[2];
		GameObject		go_thesecretary	= TutorialManager.ShowTheSmallSecretarySayingThat(message);
		
		Vector3			localPosition	= go_thesecretary.transform.localPosition;
		localPosition.y					= this.secretaryPosY;
		go_thesecretary.transform.localPosition = localPosition;
	}
	
	private	void	Comment_4()
	{
		string			message			= this.messageArray[3];
		GameObject		go_thesecretary	= TutorialManager.ShowTheSmallSecretarySayingThat(message);
		
		Vector3			localPosition	= go_thesecretary.transform.localPosition;
		localPosition.y					= this.secretaryPosY;
		go_thesecretary.transform.localPosition = localPosition;
	}
	
	private	void	FinalizeTutorial()
	{
		if (this.basePlayerHighlight != null)
		{
			this.basePlayerHighlight.ShowHighlight(IKB_DragDropHighlight.HighlightDragEventType.DRAG);
		}
		
		TutorialManager.FinalizeTutorial();
	}
	
	
	public	void	StartTutorial()
	{
		// When the guide has already been played, nothing is registered. Otherwise the handlers
		// are added in order: the four messages, then FinalizeTutorial.
		bool		hasAlreadyPlayTutorial	= TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.Kakusei);
		
		if (!hasAlreadyPlayTutorial)
		{
			TutorialManager.AddMethodOnClick(this.Comment_1);
			TutorialManager.AddMethodOnClick(this.Comment_2);
			TutorialManager.AddMethodOnClick(this.Comment_3);
			TutorialManager.AddMethodOnClick(this.Comment_4);
			
			TutorialManager.AddMethodOnClick(this.FinalizeTutorial);
			
			TutorialManager.WaitForTutorial();
		}
	}
}
