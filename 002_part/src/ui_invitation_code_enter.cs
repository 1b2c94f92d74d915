using UnityEngine;

// Token: 0x02000C97 RID: 3223
public class ui_invitation_code_enter : SeqBase
{
	// Token: 0x0600573E RID: 22334 RVA: 0x0006F817 File Offset: 0x0006DA17
	private void Start()
	{
		this.Init();
	}

	// Token: 0x0600573F RID: 22335 RVA: 0x00002DA0 File Offset: 0x00000FA0
	private void Update()
	{
	}

	// Token: 0x06005740 RID: 22336 RVA: 0x002ABBA8 File Offset: 0x002A9DA8
	private void TouchDecisionButton()
	{
		Debug.Log("Touch Decision Button.");
		GameObject gameObject = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_invitation_code_enter_error", new Vector3(0f, 0f, -10f), this);
		gameObject.GetComponent<ui_popup_invitation_code_enter_error>().invitationCodeEnter = this;
	}

	// Token: 0x06005741 RID: 22337 RVA: 0x0006F81F File Offset: 0x0006DA1F
	private void TouchBackButton()
	{
		Debug.Log("Touch Back Button.");
		base.TouchBack();
	}

	// Token: 0x06005742 RID: 22338 RVA: 0x0006F831 File Offset: 0x0006DA31
	private void OnSubmit(string inputString)
	{
		Debug.Log("OnSubmit:" + inputString);
		// Decide can be pressed only when the input length exactly equals maxChars.
		this.decisionButton.isEnabled = (inputString.Length == (int)this.entryform.maxChars);
		if (string.IsNullOrEmpty(inputString))
		{
			// An empty submit restores the placeholder look and disables the button again.
			this.Init();
		}
		this.hasSubmitted = true;
	}

	// Token: 0x06005743 RID: 22339 RVA: 0x0006F86D File Offset: 0x0006DA6D
	private void OnSelect(bool selected)
	{
		Debug.Log("OnSelect:" + selected);
		if (selected)
		{
			Vector3 localScale = this.entryform.label.transform.localScale;
			localScale.x = (localScale.y = this.inputLabelSize);
			this.entryform.label.transform.localScale = localScale;
			this.entryform.label.color = Color.black;
			Vector3 localPosition = this.panel.transform.localPosition;
			localPosition.y = this.slide;
			TweenPosition.Begin(this.panel, this.duration, localPosition);
		}
		else
		{
			// Losing focus without a submit still runs the length check. hasSubmitted stops it
			// running twice when a submit already happened.
			if (!this.hasSubmitted)
			{
				this.OnSubmit(this.entryform.text);
			}
			this.hasSubmitted = false;
			Vector3 localPosition2 = this.panel.transform.localPosition;
			localPosition2.y = 0f;
			TweenPosition.Begin(this.panel, this.duration, localPosition2);
		}
	}

	// Token: 0x06005744 RID: 22340 RVA: 0x0006F8A7 File Offset: 0x0006DAA7
	public void Reset()
	{
		this.entryform.text = string.Empty;
		this.Init();
	}

	// Token: 0x06005745 RID: 22341 RVA: 0x0006F8C1 File Offset: 0x0006DAC1
	private void Init()
	{
		// Init does not clear the text; Reset clears it first.
		this.entryform.defaultText = this.defaultLabelText;
		Vector3 localScale = this.entryform.label.transform.localScale;
		localScale.x = (localScale.y = this.defaultLabelSize);
		this.entryform.label.transform.localScale = localScale;
		this.entryform.label.color = Color.gray;
		this.decisionButton.isEnabled = false;
	}

	// Token: 0x0400752C RID: 29996
	public SwitchableButton decisionButton;

	// Token: 0x0400752D RID: 29997
	public UIInput entryform;

	// Token: 0x0400752E RID: 29998
	public string defaultLabelText;

	// Token: 0x0400752F RID: 29999
	public float defaultLabelSize;

	// Token: 0x04007530 RID: 30000
	public float inputLabelSize;

	// Token: 0x04007531 RID: 30001
	public GameObject panel;

	// Token: 0x04007532 RID: 30002
	public float slide;

	// Token: 0x04007533 RID: 30003
	public float duration;

	// Token: 0x04007534 RID: 30004
	private bool hasSubmitted;
}
