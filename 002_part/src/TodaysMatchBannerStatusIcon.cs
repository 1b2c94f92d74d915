/*
 * Receives SetIcon and SetTimelimit messages, such as those TodaysMatchBanner sends, and switches
 * between its NotYet and Timelimit children.
 */
using UnityEngine;

/// <summary>
/// Keeps one child icon by hiding the other. The INVALID type destroys the whole icon.
/// </summary>
public class TodaysMatchBannerStatusIcon : MonoBehaviour {
	public enum IconType {
		INVALID = -1,
		NotYet = 0,
		Timelimit = 1,
	}
	
	private void SetIcon(IconType type) {
		// The Find checks let an icon that lacks either child still switch.
		switch(type) {
		case IconType.NotYet:
			if (transform.Find("Timelimit") != null) 	transform.Find("Timelimit").gameObject.SetActive(false);
			if (transform.Find("NotYet") != null)	transform.Find("NotYet").gameObject.SetActive(true);
			break;
		case IconType.Timelimit:
			if (transform.Find("NotYet") != null)	transform.Find("NotYet").gameObject.SetActive(false);
			if (transform.Find("Timelimit") != null)	transform.Find("Timelimit").gameObject.SetActive(true);
			break;
		default:
			Destroy (gameObject);
			break;
		}
	}
	
	/// <summary>
	/// Forwards the raw time-limit string unchanged to the Timelimit child by message.
	/// </summary>
	private void SetTimelimit(string timelimit) {
		transform.Find("Timelimit").gameObject.SendMessage("SetTimelimit", timelimit);
	}
}
