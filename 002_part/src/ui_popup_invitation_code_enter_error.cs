// Token: 0x02000C9A RID: 3226
public class ui_popup_invitation_code_enter_error : SeqPopup
{
	// Token: 0x0600574A RID: 22346 RVA: 0x0006F993 File Offset: 0x0006DB93
	private void TouchScreen()
	{
		// Closing the error resets the entry form, so the code has to be entered again.
		this.invitationCodeEnter.Reset();
		this.Close();
	}

	// Token: 0x04007536 RID: 30006
	public ui_invitation_code_enter invitationCodeEnter;
}
