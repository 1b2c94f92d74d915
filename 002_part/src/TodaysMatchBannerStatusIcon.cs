using UnityEngine;

/// <summary>
/// Keeps one child icon by destroying the other. The INVALID type destroys the whole icon.
/// </summary>
public class TodaysMatchBannerStatusIcon : MonoBehaviour {
	public enum IconType {
		INVALID = -1,
		NotYet = 0,
		Timelimit = 1,
	}
	
	private void SetIcon(IconType type) {
		switch(type) {
		case IconType.NotYet:
			if (transform.Find("Timelimit") != null) 	Destroy(transform.Find("Timelimit").gameObject);
			break;
		case IconType.Timelimit:
			if (transform.Find("NotYet") != null)	Destroy(transform.Find("NotYet").gameObject);
			break;
		default:
			Destroy (gameObject);
			break;
		}
	}
	
	/// <summary>
	/// Assumes the "Timelimit" child still exists, so it is called only after SetIcon with
	/// Timelimit.
	/// </summary>
	private void SetTimelimit(string timelimit) {
		transform.Find("Timelimit").gameObject.SendMessage("SetTimelimit", timelimit);
	}
}
