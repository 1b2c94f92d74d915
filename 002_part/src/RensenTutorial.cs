/*
 * Registers three secretary messages with TutorialManager, read from the LdbMessage table by ids
 * 362, 363 and 364. It then registers TutorialManager.FinalizeTutorial and starts the tutorial.
 */
using UnityEngine;

public class RensenTutorial : MonoBehaviour {

	private void PlayTutorial()
	{
        TutorialManager.AddMethodOnClick(Message362);
        TutorialManager.AddMethodOnClick(Message363);
        TutorialManager.AddMethodOnClick(Message364);
        // FinalizeTutorial is registered after every message step, so it is the last step in the
        // sequence.
        TutorialManager.AddMethodOnClick(TutorialManager.FinalizeTutorial);
        TutorialManager.StartTutorial();
	}

    private void Message362()
    {
        // The text is looked up when this step runs, not at registration.
        string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(362);
        TutorialManager.ShowTheSmallSecretarySayingThat(message);
    }

    private void Message363()
    {
        string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(363);
        TutorialManager.ShowTheSmallSecretarySayingThat(message);
    }

    private void Message364()
    {
        string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(364);
        TutorialManager.ShowTheSmallSecretarySayingThat(message);
    }
}
