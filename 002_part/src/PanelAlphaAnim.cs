/*
 * Sets the alpha of the UIPanel on this object or, if it has none, of one found in its children.
 * When neither exists, calls do nothing.
 */
using UnityEngine;

public class PanelAlphaAnim : MonoBehaviour {

	private UIPanel panel;
	
	// Use this for initialization
	void Start () {
		// The panel is found in Start, so alpha calls made before Start are ignored.
		panel = gameObject.GetComponent<UIPanel>();
		if( null == panel ){
			panel = gameObject.GetComponentInChildren<UIPanel>();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ChangeAlpha( float value )
	{
		if( null != panel ){
			panel.alpha = value;
		}
	}

	/// <summary>
	/// The SetAlpha_ methods ignore every value except their threshold, where they snap alpha to 1
	/// or 0.
	/// </summary>
	public void SetAlpha_One( float value )
	{
		if( null != panel ){
			if( 1 <= value ){
				panel.alpha = 1;
			}
		}
	}

	public void SetAlpha_One_at0( float value )
	{
		if( null != panel ){
			if( 0 >= value ){
				panel.alpha = 1;
			}
		}
	}

	public void SetAlpha_Zero( float value )
	{
		if( null != panel ){
			if( 0 >= value ){
				panel.alpha = 0;
			}
		}
	}

}
