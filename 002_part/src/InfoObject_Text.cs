/*
 * Shows one text piece of an information entry, then recomputes its bounds.
 */
using UnityEngine;

public class InfoObject_Text : InfoObject
{
	public UILabel textLabel;

	public void Init(GameObject _target, LdbInformation.Information info, string text)
	{
		base.Init(_target, info);
		textLabel.text = text;

		CalculateBounds();
	}
}
