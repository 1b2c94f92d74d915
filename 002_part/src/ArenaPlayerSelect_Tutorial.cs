/*
 * Plays a four-step tutorial on the arena player selection screen the first time this guide mode
 * is reached. Init loads four texts by id from the message table into messageArray. StartTutorial
 * queues Comment_1 to Comment_4 and then FinalizeTutorial on the tutorial manager, and each click
 * advances one step. Each step shows the small secretary with one text at a fixed height; the last
 * step reveals mask_and_decide_button and finalizing hides it again. Init must run, through Start,
 * before the first step, or messageArray is still null.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArenaPlayerSelect_Tutorial : MonoBehaviour
{
	[SerializeField]
	private GameObject mask_and_decide_button;

	private string[] messageArray;

	/// <summary>
	/// Keys into the message table, in display order.
	/// </summary>
	private int comment1MsgId = 743;

	private int comment2MsgId = 744;

	private int comment3MsgId = 745;

	private int comment4MsgId = 746;

	private int numTextMessage = 4;

	private float secretaryPosY = -370f;

	private void Start()
	{
		Init();
	}

	private void Update()
	{
	}

	public void Init()
	{
		List<int> list = new List<int>();
		list.Add(comment1MsgId);
		list.Add(comment2MsgId);
		list.Add(comment3MsgId);
		list.Add(comment4MsgId);
		int[] array = list.ToArray();
		// The array is sized by the id count only when first created; a later Init refills the
		// same array.
		numTextMessage = array.Length;
		if (messageArray == null)
		{
			messageArray = new string[numTextMessage];
		}
		int num = 0;
		LdbMessage table = LDBManager.Instance.GetTable<LdbMessage>();
		int[] array2 = array;
		foreach (int key in array2)
		{
			string message = table.GetMessage(key);
			messageArray[num] = message;
			num++;
		}
	}

	private void Comment_1()
	{
		string comment = messageArray[0];
		GameObject gameObject = TutorialManager.ShowTheSmallSecretarySayingThat(comment);
		Vector3 localPosition = gameObject.transform.localPosition;
		localPosition.y = secretaryPosY;
		gameObject.transform.localPosition = localPosition;
		// Only the first step disables the grayout sprite; later steps leave it as it is.
		UISprite component = TutorialManager.grayout.GetComponent<UISprite>();
		if (null != component)
		{
			component.enabled = false;
		}
	}

	private void Comment_2()
	{
		string comment = messageArray[1];
		GameObject gameObject = TutorialManager.ShowTheSmallSecretarySayingThat(comment);
		Vector3 localPosition = gameObject.transform.localPosition;
		localPosition.y = secretaryPosY;
		gameObject.transform.localPosition = localPosition;
	}

	private void Comment_3()
	{
		string comment = messageArray[2];
		GameObject gameObject = TutorialManager.ShowTheSmallSecretarySayingThat(comment);
		Vector3 localPosition = gameObject.transform.localPosition;
		localPosition.y = secretaryPosY;
		gameObject.transform.localPosition = localPosition;
	}

	private void Comment_4()
	{
		string comment = messageArray[3];
		mask_and_decide_button.SetActive(true);
		GameObject gameObject = TutorialManager.ShowTheSmallSecretarySayingThat(comment);
		Vector3 localPosition = gameObject.transform.localPosition;
		localPosition.y = secretaryPosY;
		gameObject.transform.localPosition = localPosition;
	}

	private void FinalizeTutorial()
	{
		mask_and_decide_button.SetActive(false);
		TutorialManager.FinalizeTutorial();
	}

	public void StartTutorial()
	{
		// An already-played tutorial queues nothing, so the screen runs with no steps.
		bool flag = TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.ArenaPlayerRegist);
		if (!flag)
		{
			TutorialManager.AddMethodOnClick(Comment_1);
			TutorialManager.AddMethodOnClick(Comment_2);
			TutorialManager.AddMethodOnClick(Comment_3);
			TutorialManager.AddMethodOnClick(Comment_4);
			TutorialManager.AddMethodOnClick(FinalizeTutorial);
			TutorialManager.WaitForTutorial();
		}
	}
}
