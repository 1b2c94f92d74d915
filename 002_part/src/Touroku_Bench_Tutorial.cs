using UnityEngine;

/// <summary>
/// ベンチ登録の導線. まだ見ていなければ messageIds の順に秘書のメッセージを出し、最後に完了を記録する
/// </summary>
public class Touroku_Bench_Tutorial : MonoBehaviour
{
	public	int[]	messageIds;				// 出すメッセージ (LdbMessage のID)
	private	int		step				= 0;

	public void StartTutorial()
	{
		if (TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.BenchSetting) || messageIds == null)
		{
			return;
		}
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
