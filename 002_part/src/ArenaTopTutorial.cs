/*
 * Runs the arena top screen's first-time tutorial. Awake loads ten message strings, and
 * StartTutorial, when the ArenaTop guide has not been played, registers Comment_1 to Comment_10
 * and then FinalizeTutorial as click steps in that order. Each step shows the secretary with its
 * message at a set height and, for most steps, returns the part lifted by the previous step to its
 * old parent before moving another UI part under tut_parts_root. parent_backup and z_backup hold
 * only one lifted part at a time, so the steps must run in the registered order. FinalizeTutorial
 * hides the mask container and ends the tutorial.
 */
using UnityEngine;

public class ArenaTopTutorial : MonoBehaviour {

	//------------------------------------
	// Message ID
	//------------------------------------
	private int comment1MsgId = 747;
	private int comment2MsgId = 748;
	private int comment3MsgId = 749;
	private int comment4MsgId = 750;
	private int comment5MsgId = 751;
	private int comment6MsgId = 752;
	private int comment7MsgId = 753;
	private int comment8MsgId = 754;
	private int comment9MsgId = 755;
	private int comment10MsgId = 756;

	/// <summary>
	/// Overwritten in Init with the length of the message id array.
	/// </summary>
	private int numTextMessage = 10;
	/// <summary>
	/// Filled by Init; index n holds the message shown by Comment_(n+1).
	/// </summary>
	private string[] messageArray;
	/// <summary>
	/// Lower secretary height, used by Comment_1, 2, 6 and 7; the upper one below serves Comment_3,
	/// 4, 5, 8 and 9.
	/// </summary>
	private float secretaryPosY = -370f;
	private float secretaryPosY_upper = 185f;
	/// <summary>
	/// Never assigned, so Comment_10 places the secretary at y 0.
	/// </summary>
	private float secretaryPosY_center;

	[SerializeField]
	private GameObject mask_and_tut_parts;

	[SerializeField]
	private GameObject tut_parts_root;


	[SerializeField]
	private GameObject opponent_parts;
	/// <summary>
	/// Original parent and local z of the one part currently lifted under tut_parts_root.
	/// </summary>
	private UnityEngine.Transform parent_backup;
	private float z_backup;

	[SerializeField]
	private GameObject gup_prize_parts;
	[SerializeField]
	private GameObject gup_prize_base;

	[SerializeField]
	private GameObject losses_parts;
	[SerializeField]
	private GameObject losses_base;

	[SerializeField]
	private GameObject add_cond_parts;

	[SerializeField]
	private GameObject prize_parts;

	[SerializeField]
	private GameObject giveup_parts;

	//------------------------------------
	// setup objects
	//------------------------------------
	void Awake()
	{
		// Messages are loaded as soon as the component awakes.
		Init ();
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	//------------------------------------
	//	Meth: Message
	//------------------------------------
	public void Init()
	{
		int[] textMsgIndexArray = new int[] {
			comment1MsgId,
			comment2MsgId,
			comment3MsgId,
			comment4MsgId,
			comment5MsgId,
			comment6MsgId,
			comment7MsgId,
			comment8MsgId,
			comment9MsgId,
			comment10MsgId,
		};

		numTextMessage = textMsgIndexArray.Length;
		// The array is allocated only once; a second Init call refills the same array.
		if ( messageArray == null )
		{
			messageArray = new string[numTextMessage];
		}

		int messageIndex = 0;
		LdbMessage ldbMessage = LDBManager.Instance.GetTable<LdbMessage>();
		// Messages are stored in the order of the id array, so entry 0 belongs to Comment_1.
		foreach ( int textMsgIndex in textMsgIndexArray )
		{
			string message = ldbMessage.GetMessage( textMsgIndex ) ;
			messageArray[messageIndex] = message;
			++messageIndex;
		}
	}

	private void Comment_1()
	{
		string message = messageArray [0];
		GameObject go = TutorialManager.ShowTheSmallSecretarySayingThat (message);
		Vector3 localPos = go.transform.localPosition;
		localPos.y = secretaryPosY;
		go.transform.localPosition = localPos;

		// Disables only the grayout's UISprite, if it has one, leaving the grayout object itself
		// active.
		UISprite us_backcolor = TutorialManager.grayout.GetComponent<UISprite> ();
		if (null != us_backcolor) {
			us_backcolor.enabled = false;
		}
	}
	
	private void Comment_2()
	{
		string message = messageArray [1];
		// Activates the container that receives the lifted parts.
		mask_and_tut_parts.SetActive (true);
		GameObject go = TutorialManager.ShowTheSmallSecretarySayingThat (message);
		Vector3 localPos = go.transform.localPosition;
		localPos.y = secretaryPosY;
		go.transform.localPosition = localPos;

		// Records parent and local z before reparenting; setting parent keeps the world position,
		// so only z is put back to its old local value afterwards.
		parent_backup = opponent_parts.transform.parent;
		z_backup = opponent_parts.transform.localPosition.z;
		opponent_parts.transform.parent = tut_parts_root.transform;
		// Lets NGUI widgets inside the moved part react to their new parent.
		NGUITools.MarkParentAsChanged( opponent_parts );
		{
			Vector3 localPos2 = opponent_parts.transform.localPosition;
			localPos2.z = z_backup;
			opponent_parts.transform.localPosition = localPos2;
		}
	}

	private void Comment_3()
	{
		string message = messageArray [2];
		GameObject go = TutorialManager.ShowTheSmallSecretarySayingThat (message);
		Vector3 localPos = go.transform.localPosition;
		localPos.y = secretaryPosY_upper;
		go.transform.localPosition = localPos;

		// Returns the part lifted by Comment_2 before the backup slot is reused.
		opponent_parts.transform.parent = parent_backup;
		NGUITools.MarkParentAsChanged( opponent_parts );
		Vector3 localPos2 = opponent_parts.transform.localPosition;
		localPos2.z = z_backup;
		opponent_parts.transform.localPosition = localPos2;

		parent_backup = gup_prize_parts.transform.parent;
		z_backup = gup_prize_parts.transform.localPosition.z;
		gup_prize_parts.transform.parent = tut_parts_root.transform;
		NGUITools.MarkParentAsChanged( gup_prize_parts );
		{
			localPos2 = gup_prize_parts.transform.localPosition;
			localPos2.z = z_backup;
			gup_prize_parts.transform.localPosition = localPos2;
		}

		// Shows a backdrop for the lifted prize part; Comment_4 hides it again.
		gup_prize_base.SetActive (true);
	}
	
	private void Comment_4()
	{
		string message = messageArray [3];
		GameObject go = TutorialManager.ShowTheSmallSecretarySayingThat (message);
		Vector3 localPos = go.transform.localPosition;
		localPos.y = secretaryPosY_upper;
		go.transform.localPosition = localPos;

		gup_prize_parts.transform.parent = parent_backup;
		NGUITools.MarkParentAsChanged( gup_prize_parts );
		Vector3 localPos2 = gup_prize_parts.transform.localPosition;
		localPos2.z = z_backup;
		gup_prize_parts.transform.localPosition = localPos2;

		gup_prize_base.SetActive (false);

		parent_backup = losses_parts.transform.parent;
		z_backup = losses_parts.transform.localPosition.z;
		losses_parts.transform.parent = tut_parts_root.transform;
		NGUITools.MarkParentAsChanged( losses_parts );
		{
			localPos2 = losses_parts.transform.localPosition;
			localPos2.z = z_backup;
			losses_parts.transform.localPosition = localPos2;
		}

		losses_base.SetActive (true);
	}
	
	private void Comment_5()
	{
		string message = messageArray [4];

		GameObject go = TutorialManager.ShowTheSmallSecretarySayingThat (message);
		Vector3 localPos = go.transform.localPosition;
		localPos.y = secretaryPosY_upper;
		go.transform.localPosition = localPos;

		losses_parts.transform.parent = parent_backup;
		NGUITools.MarkParentAsChanged( losses_parts );
		Vector3 localPos2 = losses_parts.transform.localPosition;
		localPos2.z = z_backup;
		losses_parts.transform.localPosition = localPos2;

		losses_base.SetActive (false);
		//-------------------------------
		parent_backup = add_cond_parts.transform.parent;
		z_backup = add_cond_parts.transform.localPosition.z;
		add_cond_parts.transform.parent = tut_parts_root.transform;
		NGUITools.MarkParentAsChanged( add_cond_parts );
		{
			localPos2 = add_cond_parts.transform.localPosition;
			localPos2.z = z_backup;
			add_cond_parts.transform.localPosition = localPos2;
		}
	}
	
	private void Comment_6()
	{
		string message = messageArray [5];

		GameObject go = TutorialManager.ShowTheSmallSecretarySayingThat (message);
		Vector3 localPos = go.transform.localPosition;
		localPos.y = secretaryPosY;
		go.transform.localPosition = localPos;

		add_cond_parts.transform.parent = parent_backup;
		NGUITools.MarkParentAsChanged( add_cond_parts );
		Vector3 localPos2 = add_cond_parts.transform.localPosition;
		localPos2.z = z_backup;
		add_cond_parts.transform.localPosition = localPos2;
		//-------------------------------
		parent_backup = prize_parts.transform.parent;
		z_backup = prize_parts.transform.localPosition.z;
		prize_parts.transform.parent = tut_parts_root.transform;
		NGUITools.MarkParentAsChanged( prize_parts );
		{
			localPos2 = prize_parts.transform.localPosition;
			localPos2.z = z_backup;
			prize_parts.transform.localPosition = localPos2;
		}
	}

	private void Comment_7()
	{
		// Text only; prize_parts stays lifted until Comment_8.
		string message = messageArray [6];

		GameObject go = TutorialManager.ShowTheSmallSecretarySayingThat (message);
		Vector3 localPos = go.transform.localPosition;
		localPos.y = secretaryPosY;
		go.transform.localPosition = localPos;
	}
	
	private void Comment_8()
	{
		string message = messageArray [7];
		GameObject go = TutorialManager.ShowTheSmallSecretarySayingThat (message);
		Vector3 localPos = go.transform.localPosition;
		localPos.y = secretaryPosY_upper;
		go.transform.localPosition = localPos;

		prize_parts.transform.parent = parent_backup;
		NGUITools.MarkParentAsChanged( prize_parts );
		Vector3 localPos2 = prize_parts.transform.localPosition;
		localPos2.z = z_backup;
		prize_parts.transform.localPosition = localPos2;
		//-------------------------------
		parent_backup = giveup_parts.transform.parent;
		z_backup = giveup_parts.transform.localPosition.z;
		giveup_parts.transform.parent = tut_parts_root.transform;
		NGUITools.MarkParentAsChanged( giveup_parts );
		{
			localPos2 = giveup_parts.transform.localPosition;
			localPos2.z = z_backup;
			giveup_parts.transform.localPosition = localPos2;
		}
	}
	
	private void Comment_9()
	{
		// Text only; giveup_parts stays lifted until Comment_10.
		string message = messageArray [8];
		GameObject go = TutorialManager.ShowTheSmallSecretarySayingThat (message);
		Vector3 localPos = go.transform.localPosition;
		localPos.y = secretaryPosY_upper;
		go.transform.localPosition = localPos;
	}
	
	private void Comment_10()
	{
		string message = messageArray [9];

		// The last lifted part is returned before the final message, so nothing stays under
		// tut_parts_root.
		giveup_parts.transform.parent = parent_backup;
		NGUITools.MarkParentAsChanged( giveup_parts );
		Vector3 localPos2 = giveup_parts.transform.localPosition;
		localPos2.z = z_backup;
		giveup_parts.transform.localPosition = localPos2;

		GameObject go = TutorialManager.ShowTheSmallSecretarySayingThat (message);
		Vector3 localPos = go.transform.localPosition;
		localPos.y = secretaryPosY_center;
		go.transform.localPosition = localPos;
	}

	//------------------------------------
	//	Meth: Tutorial
	//------------------------------------
	private void FinalizeTutorial()
	{
		// Hides the mask container before TutorialManager ends the tutorial.
		mask_and_tut_parts.SetActive (false);
		TutorialManager.FinalizeTutorial ();
	}

	public void StartTutorial( GameObject go_handicap_button )
	{
		// Steps are registered only when the ArenaTop guide has not been played.
		bool result = TutorialManager.HasPlayedTutorialEverAt (LdbTutorial.GuideMode.ArenaTop);

		if ( result == false )
		{
			// Replaces the serialized add_cond_parts with the given button, so Comment_5 lifts
			// that object.
			add_cond_parts = go_handicap_button;

			// Registration order sets the step order that the shared backup slot depends on.
			TutorialManager.AddMethodOnClick( this.Comment_1 );
			TutorialManager.AddMethodOnClick( this.Comment_2 );
			TutorialManager.AddMethodOnClick( this.Comment_3 );
			TutorialManager.AddMethodOnClick( this.Comment_4 );
			TutorialManager.AddMethodOnClick( this.Comment_5 );
			TutorialManager.AddMethodOnClick( this.Comment_6 );
			TutorialManager.AddMethodOnClick( this.Comment_7 );
			TutorialManager.AddMethodOnClick( this.Comment_8 );
			TutorialManager.AddMethodOnClick( this.Comment_9 );
			TutorialManager.AddMethodOnClick( this.Comment_10 );
			TutorialManager.AddMethodOnClick( this.FinalizeTutorial );

			TutorialManager.WaitForTutorial();
		}
	}
}
