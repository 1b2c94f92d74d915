/*
 * Marks this select popup as the emblem variant as soon as it wakes.
 */
using UnityEngine;

public class ui_popup_club_edit_emblem_select : ClubEditSelectPopup {

	void Awake()
	{
		type = PopupType.EmblemSelectPopup;
	}
}
