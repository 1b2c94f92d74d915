/*
 * Runs a one-time tutorial for the player entry screen. StartTutorial first checks whether the
 * PlayerEntry guide has been played before. If it has not, it registers Tutorial_0 to Tutorial_4
 * with TutorialManager.AddMethodOnClick in that order and then calls WaitForTutorial. Each step
 * shows a secretary message from the LdbMessage table, moved to local y = -300, and switches
 * panels, tweens or guide objects. The last step hides the tutorial panel and finalizes the
 * tutorial through TutorialManager.
 */
using UnityEngine;

public class Touroku_Tutorial : MonoBehaviour
{
	public GameObject tutorialPanel;
	/// <summary>
	/// スタンプ案内
	/// </summary>
	public TweenPosition guide_tween;
	/// <summary>
	/// 矢印
	/// </summary>
	public TweenPosition arrow_tween;

	/// <summary>
	/// NPCチームの選択欄。
	/// </summary>
	public GameObject selectBoxContainer;

	/// <summary>
	/// プレイヤーチームの欄の親オブジェクト。
	/// </summary>
	public GameObject playerBoxContainer;


	/// <summary>
	/// これからやるガイド
	/// </summary>
	public GameObject guideObject;
	/// <summary>
	/// NPCチームを選択して教えるガイド
	/// </summary>
	public GameObject decideGuideObject;

	#region MonoBehaviourメソッド

	// Use this for initialization
	void Start()
	{
		Init();
	}

	// Update is called once per frame
	void Update()
	{
	}

	#endregion


	/// <summary>
	/// 起動時の初期化
	/// </summary>
	public void Init()
	{
	}

	/// <summary>
	/// ガイドを移動させた後に行うメソッドです。
	/// </summary>
	private void OnFinishedMoveGuide()
	{
		// Turns the arrow tween back on, which Tutorial_2 switches off when it starts the guide
		// tween. The null check allows the arrow to be left unassigned.
		if(null != arrow_tween)
			arrow_tween.enabled = true;
	}

	private void Tutorial_0()
	{
		LdbMessage o_msg = LDBManager.Instance.GetTable<LdbMessage>();

		GameObject o_message_plate = TutorialManager.ShowTheSmallSecretarySayingThat(o_msg.GetMessage(205));
		Vector3 v_position         = o_message_plate.transform.localPosition;
		// Only y is overwritten, so the plate keeps its x and z but sits at -300 in its parent's
		// local space. Every message step repeats this.
		v_position.y               = -300;
		o_message_plate.transform.localPosition = v_position;

		// 暗くしない。
		TutorialManager.grayout.GetComponent<UISprite>().enabled = false;
	}

	private void Tutorial_1()
	{
		LdbMessage o_msg           = LDBManager.Instance.GetTable<LdbMessage>();
		GameObject o_message_plate = TutorialManager.ShowTheSmallSecretarySayingThat(o_msg.GetMessage(206));

		Vector3 v_position         = o_message_plate.transform.localPosition;
		v_position.y               = -300;
		o_message_plate.transform.localPosition = v_position;

		// The panel stays visible from this step until Tutorial_4 hides it again.
		tutorialPanel.SetActive(true);
	}

	private void Tutorial_2()
	{
		// The guide tween is started and the arrow tween stopped together, so only the guide moves
		// during this step.
		if(null != guide_tween)
			guide_tween.enabled = true;
		if(null != arrow_tween)
			arrow_tween.enabled = false;

		LdbMessage o_msg           = LDBManager.Instance.GetTable<LdbMessage>();
		GameObject o_message_plate = TutorialManager.ShowTheSmallSecretarySayingThat(o_msg.GetMessage(284));

		Vector3 v_position         = o_message_plate.transform.localPosition;
		v_position.y               = -300;
		o_message_plate.transform.localPosition = v_position;
	}

	private void Tutorial_3()
	{
		LdbMessage o_msg           = LDBManager.Instance.GetTable<LdbMessage>();
		GameObject o_message_plate = TutorialManager.ShowTheSmallSecretarySayingThat(o_msg.GetMessage(633));
		Vector3 v_position = o_message_plate.transform.localPosition;
		v_position.y               = -300;
		o_message_plate.transform.localPosition = v_position;

		// Both team lists are hidden and the general guide is swapped for the decide guide, so the
		// decide guide is the only guide left on screen.
		selectBoxContainer.SetActive(false);
		playerBoxContainer.SetActive(false);

		guideObject.SetActive(false);
		decideGuideObject.SetActive(true);
	}

	private void Tutorial_4()
	{
		tutorialPanel.SetActive(false);
		// Runs after the panel is hidden, and ends the sequence.
		TutorialManager.FinalizeTutorial();
	}

	/// <summary>
	/// どんなチュートリアルなのか確認して進めます。
	/// </summary>
	public void StartTutorial()
	{
		// 登場チュートリアルは一度のみになりました。
		if( !TutorialManager.HasPlayedTutorialEverAt( LdbTutorial.GuideMode.PlayerEntry ) )
		{
			// The registration order is the order of the steps, because later steps rely on state
			// set by earlier ones, such as the panel that Tutorial_1 activates.
			TutorialManager.AddMethodOnClick( Tutorial_0 );
			TutorialManager.AddMethodOnClick( Tutorial_1 );
			TutorialManager.AddMethodOnClick( Tutorial_2 );
			TutorialManager.AddMethodOnClick( Tutorial_3 );
			TutorialManager.AddMethodOnClick( Tutorial_4 );
			TutorialManager.WaitForTutorial();
		}
	}
}
