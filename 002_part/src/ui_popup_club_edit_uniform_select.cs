/*
 * Marks this select popup as the uniform variant as soon as it wakes.
 */
using UnityEngine;

public class ui_popup_club_edit_uniform_select : ClubEditSelectPopup {

	void Awake()
	{
		type = PopupType.UniformSelectPopup;
	}
}
