/*
 * Queues one click handler per message ID, then a finalize step, and then waits on the tutorial
 * manager. Each click shows the next message and advances step, so messages appear in array order.
 */
using UnityEngine;

/// <summary>
/// スキル習得の初回導線. まだ見ていなければ messageIds の順に秘書のメッセージを出し、最後に完了を記録する
/// </summary>
public class Syuutoku_Tutorial : MonoBehaviour
{
	public	int[]	messageIds;				// 出すメッセージ (LdbMessage のID)
	private	int		step				= 0;

	protected virtual LdbTutorial.GuideMode guide_mode { get { return LdbTutorial.GuideMode.SkillSyuutoku; } }

	public void StartTutorial()
	{
		if (TutorialManager.HasPlayedTutorialEverAt(guide_mode) || messageIds == null)
		{
			return;
		}
		// Reset so that a restarted tutorial begins from the first message.
		step = 0;
		for (int i = 0; i < messageIds.Length; i++)
		{
			TutorialManager.AddMethodOnClick(ShowMessage);
		}
		TutorialManager.AddMethodOnClick(TutorialManager.FinalizeTutorial);
		TutorialManager.WaitForTutorial();
	}

	private void ShowMessage()
	{
		LdbMessage ldbMessage = LDBManager.Instance.GetTable<LdbMessage>();
		TutorialManager.ShowTheSmallSecretarySayingThat(ldbMessage.GetMessage(messageIds[step]));
		step++;
	}
}
