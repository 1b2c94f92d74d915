/*
 * Fills the reward popup: Init sets the title and message, adds a present banner and shows either
 * Next or Close, and the button handlers call the assigned delegates, doing nothing when none is
 * set.
 */
using UnityEngine;

public class ItemCollectionRewardContents : MonoBehaviour {
	
	public delegate void TouchButton();

	public TouchButton touchCloseButton;
	public TouchButton touchNextButton;

	public UILabel titleLabel;
	public UILabel messageLabel;

	public GameObject closeButton;
	public GameObject nextButton;

	public GameObject presentBannerPrefab;
	public GameObject presentBannerRoot;

	public void Init( LdbPresent.Present present, string itemName, int itemNum, bool hasNext ) {
		// The label's current text is the format template, so a second Init call would format the
		// already filled text.
		titleLabel.text    = string.Format( titleLabel.text, present.name );
		Vector3 labelScale = titleLabel.transform.localScale;
		// Caps the title's rendered width at 574: scale x 1 with width 700 gives a factor of 0.82,
		// shrinking the width to 574.
		if( 574.0f < labelScale.x * titleLabel.relativeSize.x ) {
			float scale = 574.0f / ( labelScale.x * titleLabel.relativeSize.x );
			labelScale.x = labelScale.x * scale;
			titleLabel.transform.localScale = labelScale;
		}
		messageLabel.text = string.Format( messageLabel.text, itemName, itemNum );

		{
			GameObject banner = NGUITools.AddChild( presentBannerRoot, presentBannerPrefab );
			banner.transform.localPosition = new Vector3( 0f, -3f, 0f );
			banner.GetComponent< PresentBanner >().Init( present, null, true, null, null );

			if( hasNext ) {
				nextButton.SetActive( true );
			}
			else {
				closeButton.SetActive( true );
			}
		}
	}

	private void TouchCloseButton() {
		if( null != touchCloseButton ) {
			touchCloseButton();
		}
	}

	private void TouchNextButton() {
		if( null != touchNextButton ) {
			touchNextButton();
		}
	}
}
