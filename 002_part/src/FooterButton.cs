/*
 * Gives each footer button its own behaviour. Each instance toggles its own highlight sprite and
 * greys or restores its sprites and collider. A static list of the five buttons, filled by name by
 * the first instance to wake, lets any button clear the others when it becomes selected.
 */
using UnityEngine;

public class FooterButton : MonoBehaviour {
	//--------------------------------------------------------------
	private UISprite selectSprite;
	private UISprite[] sprites;
	//--------------------------------------------------------------
	const int BUTTON_NUM = 5;
	/// <summary>
	/// Static, so shared by all instances; GameObject.Find returns only active objects, so the
	/// buttons must be active when the first Awake runs.
	/// </summary>
	private static GameObject[] buttons;
	//--------------------------------------------------------------

	// Use this for initialization
	void Awake () {
		//--------------------------------------------------------------
		selectSprite = this.gameObject.transform.Find("SelectSprite").gameObject.GetComponent<UISprite>();
		// Collected once here; sprites added under the button later are not tinted by SetGrayOut.
		sprites = this.gameObject.GetComponentsInChildren<UISprite>();
		if(buttons == null)
		{
			buttons = new GameObject[BUTTON_NUM];
			buttons[0] = GameObject.Find("HomeButton");
			buttons[1] = GameObject.Find("PlayerButton");
			buttons[2] = GameObject.Find("GachaButton");
			buttons[3] = GameObject.Find("ShopButton");
			buttons[4] = GameObject.Find("EtcButton");
		}
		//--------------------------------------------------------------
	}
	//--------------------------------------------------------------
	void Reset()
	{
		selectSprite.enabled = false;
		SetGrayOut(false);
		GetComponent<BoxCollider>().enabled = true;
	}
	//--------------------------------------------------------------
	protected virtual void Grayout()
	{
		selectSprite.enabled = false;
		SetGrayOut(true);
		GetComponent<BoxCollider>().enabled = false;
	}
	//--------------------------------------------------------------
	void WasSelected()
	{
		for(int i=0; i<BUTTON_NUM; ++i)
		{
			// The selected button only turns its highlight on and leaves its own colour and
			// collider as they are, while every other button is fully reset.
			if(buttons[i] == this.gameObject)
				selectSprite.enabled = true;
			else
				buttons[i].SendMessage("Reset");
		}
	}
	//--------------------------------------------------------------
	void SetGrayOut(bool _enable)
	{
		foreach(UISprite sprite in sprites)
		{
			// Only RGB changes and alpha is kept; e.g. a sprite at alpha 0.8 dims to (0.5, 0.5,
			// 0.5, 0.8) and restores to (1, 1, 1, 0.8).
			if(_enable)
				sprite.color = new Color(0.5f,0.5f,0.5f,sprite.color.a);
			else
				sprite.color = new Color(1.0f, 1.0f, 1.0f, sprite.color.a);
		}
	}
	//--------------------------------------------------------------

}
