/*
 * Plays the configured sound effect through SoundManager when an NGUI event matches the chosen
 * trigger: hover enter or exit, press or release, or click. Each component reacts to one trigger
 * only, and nothing plays while it is disabled.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/ButtonSound")]
public class ButtonSound : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease
	}

	public ButtonSound.Trigger trigger;

	public SoundManager.SeId se_id = SoundManager.SeId.Ok;

	/// <summary>
	/// NGUI sends OnHover with true on enter and false on exit; OnPress below works the same way
	/// for press and release.
	/// </summary>
	private void OnHover(bool isOver)
	{
		if (base.enabled && ((isOver && this.trigger == ButtonSound.Trigger.OnMouseOver) || (!isOver && this.trigger == ButtonSound.Trigger.OnMouseOut)))
		{
			SoundManager.Instance.PlaySE(this.se_id);
		}
	}

	private void OnPress(bool isPressed)
	{
		if (base.enabled && ((isPressed && this.trigger == ButtonSound.Trigger.OnPress) || (!isPressed && this.trigger == ButtonSound.Trigger.OnRelease)))
		{
			SoundManager.Instance.PlaySE(this.se_id);
		}
	}

	private void OnClick()
	{
		if (base.enabled && this.trigger == ButtonSound.Trigger.OnClick)
		{
			SoundManager.Instance.PlaySE(this.se_id);
		}
	}
}
