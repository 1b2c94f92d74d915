/*
 * Runs the league tutorial as a chain of steps registered with TutorialManager in order, followed
 * by Finalize, which ends the tutorial and calls onFinish. Step 1_3 builds a copy of the league
 * reward table, a frame and an arrow under the tutorial camera, and step 1_4 removes them through
 * Clear. The steps therefore depend on running in the registered order. Each step shows a message
 * from the message table, and some also show a tutorial image.
 */
using UnityEngine;

public class LeagueTutorial : MonoBehaviour
{
    public delegate void OnFinish();
    public OnFinish onFinish;

    public GameObject tutorialObjectParent;

    private GameObject reward;
    private GameObject frame;
    private GameObject arrow;

    public void StartTutorial()
    {
        TutorialManager.AddMethodOnClick(tutorial_1_1);
        TutorialManager.AddMethodOnClick(tutorial_1_2);
        TutorialManager.AddMethodOnClick(tutorial_1_3);
        TutorialManager.AddMethodOnClick(tutorial_1_4);
        TutorialManager.AddMethodOnClick(tutorial_1_5);
        // Finalize is registered last so onFinish fires after every step.
        TutorialManager.AddMethodOnClick(Finalize);
        TutorialManager.WaitForTutorial();
    }

    public void Clear()
    {
        // Each object is destroyed only if present and its field is then nulled, so Clear can run
        // more than once.
        if (reward != null)
        {
            Destroy(reward);
            reward = null;
        }

        if (frame != null)
        {
            Destroy(frame);
            frame = null;
        }

        if (arrow != null)
        {
            Destroy(arrow);
            arrow = null;
        }
    }

    private void tutorial_1_1()
    {
        TutorialManager.ShowImage("tut_image_league_01", 0);
        LdbMessage table = LDBManager.Instance.GetTable<LdbMessage>();
        TutorialManager.ShowTheLargeSecretarySayingThat(table.GetMessage(137));
    }

    private void tutorial_1_2()
    {
        LdbMessage table = LDBManager.Instance.GetTable<LdbMessage>();
        TutorialManager.ShowTheLargeSecretarySayingThat(table.GetMessage(138));
    }

    private void tutorial_1_3()
    {
        // If the tutorial camera is missing, the table, frame and arrow are skipped and only the
        // image and message appear.
        GameObject camera = GameObject.Find("TutorialCamera");

        if (camera != null)
        {
            // リーグ報酬表
            reward = GameObject.Instantiate(GetComponent<ui_league_top2>().leaguePanelManager.rewardPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            // An own UIPanel lets this copy render as a separate NGUI panel once it is moved under
            // the tutorial camera.
            reward.AddComponent<UIPanel>();
            LdbLeague2 leagueTable = LDBManager.Instance.GetTable<LdbLeague2>();
            // Built for the player's current league with stamps off, so no cell is stamped or
            // highlighted, then SetCollider(false) is called on its cells.
            reward.GetComponent<LeagueRewardTable>().Init(leagueTable.my_league, false);
            reward.GetComponent<LeagueRewardTable>().SetCollider(false);

            // The copy is moved onto the camera's layer so the tutorial camera draws it; its scale
            // is reset to one after parenting.
            ChangeLayer(reward.transform, camera.layer);
            reward.transform.parent = camera.transform;
            reward.transform.localPosition = new Vector3(0, 220f, -1f);
            reward.transform.localScale = Vector3.one;

            // フレーム
            frame = GameObject.Instantiate(Resources.Load("Prefabs/UI_Parts/Tutorial/Frame") as GameObject) as GameObject;
            ChangeLayer(frame.transform, camera.layer);
            frame.transform.parent = camera.transform;
            frame.transform.localPosition = new Vector3(-220f, 133f, -5f);
            frame.transform.localScale = Vector3.one;
            frame.GetComponentInChildren<UISprite>().transform.localScale = new Vector3(118f, 103f, 1f);

            // 矢印
            arrow = GameObject.Instantiate(Resources.Load("Prefabs/UI_Parts/Tutorial/KyochoArrow") as GameObject) as GameObject;
            ChangeLayer(arrow.transform, camera.layer);
            arrow.transform.parent = camera.transform;
            arrow.transform.localPosition = new Vector3(-220f, 185f, -5f);
            arrow.transform.localScale = Vector3.one;
            // Sits 52 units above the frame at the same x and is turned 180 degrees about z.
            arrow.transform.localEulerAngles = new Vector3(0, 0, 180f);
        }

        GameObject result = TutorialManager.ShowImage("tut_image_league_02", 0);
        result.transform.localPosition = new Vector3(-288f, 98f, -5f);
        LdbMessage table = LDBManager.Instance.GetTable<LdbMessage>();
        TutorialManager.ShowTheLargeSecretarySayingThat(table.GetMessage(140));
    }

    private void tutorial_1_4()
    {
        Clear();

        GameObject result = TutorialManager.ShowImage("tut_image_league_03", 0);
        result.transform.localPosition = new Vector3(-300f, 300f, -5f);

        LdbMessage table = LDBManager.Instance.GetTable<LdbMessage>();
        TutorialManager.ShowTheLargeSecretarySayingThat(table.GetMessage(141));
    }

    private void tutorial_1_5()
    {
        TutorialManager.HideImage(0);
        LdbMessage table = LDBManager.Instance.GetTable<LdbMessage>();
        TutorialManager.ShowTheLargeSecretarySayingThat(table.GetMessage(142));
    }

    private void Finalize()
    {
        TutorialManager.FinalizeTutorial();

        if (onFinish != null) onFinish();
    }

    private void ChangeLayer(Transform tr, int layer)
    {
        tr.gameObject.layer = layer;

        // Recurses so every descendant also moves to the layer, not just the root.
        foreach (Transform childTr in tr)
        {
            ChangeLayer(childTr, layer);
        }
    }
}
