using UnityEngine;


/// <summary>
/// This is a Button controller with Inspector-assigned objects
/// </summary>
public class UI_FSP_ButtonController : MonoBehaviour
{
	public	UIButton	button_back;
	public	UIButton	button_image;

	void Awake()
	{

	}

	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{

	}

	// resister active state to Buttons.
	public void Activate(bool activate)
	{
		if(null != button_back)
		{
			// Only the back sprite's color follows the state; the image button is fully enabled or
			// disabled.
			button_back.UpdateColor(activate, false);
		}
		if(null != button_image)
		{
			button_image.isEnabled = activate;
		}

	}

}
