/*
 * Runs the player-list tutorial the first time this screen is reached. If TutorialManager reports
 * it has not been played, StartTutorial turns off the sequence's back flag, shows the tutorial
 * root, registers Tutorial_0 through Tutorial_7 as click handlers and calls WaitForTutorial. Each
 * step shows a message from the message table at y -300 and shows or hides go_guide, which
 * SetObjectPosition places over a target button. Tutorial_7 finalizes, hides the root, disables
 * the collider mask and restores the back flag. When the tutorial was already played, Awake only
 * disables the collider mask.
 */
using UnityEngine;

public class UI_HPL_Tutorial : MonoBehaviour
{

	/// <summary>
	/// Left enabled while the tutorial runs and disabled once it ends or was already played.
	/// </summary>
	public BoxCollider collider_mask = null;

	public GameObject go_guide = null;
	public GameObject go_contents_root = null;

	public Transform target_button_send = null;
	[SerializeField]
	private Transform target_button_staffroom = null;

	public seq_hold_player_list seq_base;

	void Awake()
	{
		if (!TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.PlayerList))
		{
			this.StartTutorial();
		}
		else
		{
			this.collider_mask.enabled = false;
		}
	}

	void Tutorial_0()
	{
		LdbMessage message = LDBManager.Instance.GetTable<LdbMessage>();
		GameObject obj = TutorialManager.ShowTheSmallSecretarySayingThat(message.GetMessage(799));
		Vector3 pos = obj.transform.localPosition;
		pos.y = -300f;
		obj.transform.localPosition = pos;
		// Only the first step hides the grayout sprite.
		TutorialManager.grayout.GetComponent<UISprite>().enabled = false;
	}
	void Tutorial_1()
	{
		this.SetObjectPosition(this.target_button_send);
		this.go_guide.SetActive(false);

		LdbMessage message = LDBManager.Instance.GetTable<LdbMessage>();
		GameObject obj = TutorialManager.ShowTheSmallSecretarySayingThat(message.GetMessage(800));
		Vector3 pos = obj.transform.localPosition;
		pos.y = -300f;
		obj.transform.localPosition = pos;
	}
	void Tutorial_2()
	{
		this.go_guide.SetActive(false);

		LdbMessage message = LDBManager.Instance.GetTable<LdbMessage>();
		GameObject obj = TutorialManager.ShowTheSmallSecretarySayingThat(message.GetMessage(801));
		Vector3 pos = obj.transform.localPosition;
		pos.y = -300f;
		obj.transform.localPosition = pos;
	}
	void Tutorial_3()
	{
		this.go_guide.SetActive(true);

		LdbMessage message = LDBManager.Instance.GetTable<LdbMessage>();
		GameObject obj = TutorialManager.ShowTheSmallSecretarySayingThat(message.GetMessage(802));
		Vector3 pos = obj.transform.localPosition;
		pos.y = -300f;
		obj.transform.localPosition = pos;
	}
	void Tutorial_4()
	{
		this.go_guide.SetActive(true);

		LdbMessage message = LDBManager.Instance.GetTable<LdbMessage>();
		GameObject obj = TutorialManager.ShowTheSmallSecretarySayingThat(message.GetMessage(803));
		Vector3 pos = obj.transform.localPosition;
		pos.y = -300f;
		obj.transform.localPosition = pos;
	}
	void Tutorial_5()
	{
		this.SetObjectPosition(this.target_button_staffroom);
		this.go_guide.SetActive(true);

		LdbMessage message = LDBManager.Instance.GetTable<LdbMessage>();
		GameObject obj = TutorialManager.ShowTheSmallSecretarySayingThat(message.GetMessage(804));
		Vector3 pos = obj.transform.localPosition;
		pos.y = -300f;
		obj.transform.localPosition = pos;
	}
	void Tutorial_6()
	{
		this.go_guide.SetActive(false);

		LdbMessage message = LDBManager.Instance.GetTable<LdbMessage>();
		GameObject obj = TutorialManager.ShowTheSmallSecretarySayingThat(message.GetMessage(805));
		Vector3 pos = obj.transform.localPosition;
		pos.y = -300f;
		obj.transform.localPosition = pos;
	}

	void Tutorial_7()
	{
		TutorialManager.FinalizeTutorial();

		// きちんと消す
		this.go_contents_root.SetActive(false);
		this.collider_mask.enabled = false;

		if (null != this.seq_base)
		{
			// Restores the back flag that StartTutorial turned off.
			this.seq_base.SetBackSequenceFlag(true);
		}
	}



	void StartTutorial()
	{
		if (null != this.seq_base)
		{
			this.seq_base.SetBackSequenceFlag(false);
		}

		this.go_contents_root.SetActive(true);

		// Handlers are registered in step order. Tutorial_1 and Tutorial_5 are the only steps that
		// move the guide, so steps 3 and 4 show it at the position set in step 1.
		TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(this.Tutorial_0));
		TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(this.Tutorial_1));
		TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(this.Tutorial_2));
		TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(this.Tutorial_3));
		TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(this.Tutorial_4));
		TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(this.Tutorial_5));
		TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(this.Tutorial_6));
		TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(this.Tutorial_7));

		TutorialManager.WaitForTutorial();
	}

	/// <summary>
	/// Converts the button's world position into the root's local space, with z zeroed; a null
	/// target leaves the guide where it was.
	/// </summary>
	void SetObjectPosition(Transform target_button)
	{
		if (null != target_button)
		{
			Vector3 local_pos = this.go_contents_root.transform.InverseTransformPoint(target_button.position);
			local_pos.z = 0;
			this.go_guide.transform.localPosition = local_pos;
		}
	}

}
