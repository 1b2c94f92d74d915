/*
 * Registers four secretary messages with TutorialManager, read from the LdbMessage table by ids
 * 349 to 352. It then registers TutorialManager.FinalizeTutorial and starts the tutorial.
 */
using UnityEngine;

public class StockPlayerTutorial : MonoBehaviour {

	private void PlayTutorial()
	{
        TutorialManager.AddMethodOnClick(Message349);
        TutorialManager.AddMethodOnClick(Message350);
        TutorialManager.AddMethodOnClick(Message351);
        TutorialManager.AddMethodOnClick(Message352);
        // FinalizeTutorial is registered after every message step, so it comes last; a new message
        // added below this line would follow the finalize step.
        TutorialManager.AddMethodOnClick(TutorialManager.FinalizeTutorial);
        TutorialManager.StartTutorial();
	}

    private void Message349()
    {
        // The text is read from the LdbMessage table when this step runs, not when PlayTutorial
        // registers it, so it reflects the table at that moment.
        string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(349);
        TutorialManager.ShowTheSmallSecretarySayingThat(message);
    }

    private void Message350()
    {
        string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(350);
        TutorialManager.ShowTheSmallSecretarySayingThat(message);
    }

    private void Message351()
    {
        string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(351);
        TutorialManager.ShowTheSmallSecretarySayingThat(message);
    }

    private void Message352()
    {
        string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(352);
        TutorialManager.ShowTheSmallSecretarySayingThat(message);
    }

}
