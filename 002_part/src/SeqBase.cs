/*
 * Base behaviour for screen sequences. Update watches the hardware Escape key and, when a sequence
 * change is not in progress and the back button is enabled, runs a one-shot callback and then
 * navigates via back_sequence. Child screens use AddChild/RemoveChild to suspend the back key and
 * later restore its previous state.
 */
using UnityEngine;

public class SeqBase : MonoBehaviour {

	protected delegate void OnBackButton();

	private GameObject main_menu_object;

	/// <summary>
	/// Runs at most once per assignment, because Update clears it after calling it.
	/// </summary>
	protected OnBackButton on_back_button;

	/// <summary>
	/// "back" pops the previous sequence, empty means no navigation, and any other value is the
	/// name of the sequence to open.
	/// </summary>
	protected string back_sequence = string.Empty;

	// Update is called once per frame
	protected void Update ()
	{
		if(Input.GetKeyDown (KeyCode.Escape) && !SequenceManager.Instance.IsChanging()) {

			if( !canReturnByHWButton ) return;

			if( on_back_button != null ) {
				on_back_button();
				on_back_button = null;
			}

			// The callback has already run at this point, so it executes before the navigation.
			if(back_sequence == "back") {
				SequenceManager.Instance.BackSequence();
			} else if(back_sequence != string.Empty) {
				ChangeSequence(back_sequence);
			}
		}
	}

	public bool ChangeSequence(string next, bool is_force = false, bool push_to_stack = true)
	{
		// CloseSequence has an empty body, so this call only forwards to SequenceManager.
		CloseSequence(next);
		return SequenceManager.Instance.ChangeSequence(next, is_force, push_to_stack);
	}

	public void ForceChangeSequence(string next)
	{
		CloseSequence(next);
		SequenceManager.Instance.ChangeSequence(next, true);
	}

	protected void TouchBack()
	{
		SequenceManager.Instance.BackSequence();
	}

	protected void TouchBackMyPage()
	{
		// Resetting first means the my-page change starts from a cleared back history.
		SequenceManager.Instance.ResetBackSequence();
		ChangeSequence("ui_mypage");
	}

	protected void CloseSequence(string next)
	{
	}

	protected void Kill()
	{
		if(main_menu_object) {
			Destroy(main_menu_object);
			main_menu_object = null;
		}
	}

	#region back-button
	protected bool canReturnByHWButton = true;

	public void EnableBackButton() {
		canReturnByHWButton = true;
	}

	public void DisableBackButton() {
		canReturnByHWButton = false;
	}

	public bool IsBackButtonEnabled() {
		return canReturnByHWButton;
	}
	#endregion

	#region back-button-temporary
	protected bool canReturnByHWButton_temp = true;

	public void EnableBackButtonTmp() {
		canReturnByHWButton_temp = true;
	}

	public void DisableBackButtonTmp() {
		canReturnByHWButton_temp = false;
	}
	#endregion

	#region child-iscontrol-back-button
	protected int child_num = 0;
	/// <summary>
	/// The first child saves the current enabled state; later children keep that saved value.
	/// Example: enabled, AddChild twice → child_num 2, disabled; RemoveChild twice → enabled again.
	/// </summary>
	public void AddChild() {
		if( child_num == 0 ) {
			canReturnByHWButton_temp = canReturnByHWButton;
		}

		DisableBackButton();
		++child_num;
	}
	
	public void RemoveChild() {
		child_num--;
		// Extra RemoveChild calls clamp at zero, and each such call reapplies the saved state.
		if( child_num < 0 ) child_num = 0;

		if( child_num == 0 ) {
			if( canReturnByHWButton_temp ) {
				EnableBackButton();
			} else {
				DisableBackButton();
			}
		}
	}

	#endregion
}
