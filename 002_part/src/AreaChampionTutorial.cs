/*
 * Registers three secretary messages with TutorialManager, read from the LdbMessage table by ids
 * 356, 357 and 358. It then registers TutorialManager.FinalizeTutorial and starts the tutorial.
 */
using UnityEngine;

public class AreaChampionTutorial : MonoBehaviour {

	private void PlayTutorial()
	{
        TutorialManager.AddMethodOnClick(Message356);
        TutorialManager.AddMethodOnClick(Message357);
        TutorialManager.AddMethodOnClick(Message358);
        // FinalizeTutorial is registered after every message step, so it is the last step in the
        // sequence.
        TutorialManager.AddMethodOnClick(TutorialManager.FinalizeTutorial);
        TutorialManager.StartTutorial();
	}

    private void Message356()
    {
        // The text is fetched from the table when this step runs, not when it is registered.
        string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(356);
        TutorialManager.ShowTheSmallSecretarySayingThat(message);
    }

    private void Message357()
    {
        string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(357);
        TutorialManager.ShowTheSmallSecretarySayingThat(message);
    }

    private void Message358()
    {
        string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(358);
        TutorialManager.ShowTheSmallSecretarySayingThat(message);
    }

}
