/*
 * Queues four secretary messages read by id from the message table (216, 217, 370, 371), then
 * TutorialManager.FinalizeTutorial. It hands the queue to WaitForTutorial, and each click advances
 * one step in that order.
 */
using UnityEngine;

/// <summary>
/// リーグのチュートリアル
/// </summary>
public class PopupLeagueTutorial : MonoBehaviour
{
	/// <summary>
	/// チュートリアル開始
	/// </summary>
	private void ShowTutorial()
	{
		TutorialManager.AddMethodOnClick(Message216);
		TutorialManager.AddMethodOnClick(Message217);
		TutorialManager.AddMethodOnClick(Message370);
		TutorialManager.AddMethodOnClick(Message371);
		// Finalizing is the fifth step, so it runs only after the last message.
		TutorialManager.AddMethodOnClick(TutorialManager.FinalizeTutorial);
		TutorialManager.WaitForTutorial();
	}

	private void Message216()
	{
		string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(216);
		TutorialManager.ShowTheSmallSecretarySayingThat(message);
	}

	private void Message217()
	{
		string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(217);
		TutorialManager.ShowTheSmallSecretarySayingThat(message);
	}

	private void Message370()
	{
		string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(370);
		TutorialManager.ShowTheSmallSecretarySayingThat(message);
	}

	private void Message371()
	{
		string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(371);
		TutorialManager.ShowTheSmallSecretarySayingThat(message);
	}
}
