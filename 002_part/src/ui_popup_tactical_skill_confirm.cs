/*
 * Extends ui_popup_confirm with six more message labels, message2 through message7, set in the
 * inspector.
 */
using UnityEngine;


public class ui_popup_tactical_skill_confirm : ui_popup_confirm
{
	[SerializeField] public UILabel message2;
	[SerializeField] public UILabel message3;
	[SerializeField] public UILabel message4;
	[SerializeField] public UILabel message5;
	[SerializeField] public UILabel message6;
	[SerializeField] public UILabel message7;
}
