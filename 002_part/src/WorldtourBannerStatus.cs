/*
 * Toggles two child sprites, New and Clear: each call enables one and disables the other. The area
 * banner's SetStatus reaches ShowNewIcon and ShowClearIcon by SendMessage.
 */
using UnityEngine;

public class WorldtourBannerStatus : MonoBehaviour
{
	private const int NEW = 0;
	private const int CLEAR = 1;
	
	private UISprite[] icons = new UISprite[2];
	
	private void Awake()
	{
		icons[NEW] = gameObject.transform.Find("New").gameObject.GetComponent<UISprite>();
		icons[CLEAR] = gameObject.transform.Find("Clear").gameObject.GetComponent<UISprite>();
	}
	
	public void ShowClearIcon()
	{
		icons[NEW].enabled = false;
		icons[CLEAR].enabled = true;
	}
	
	public void ShowNewIcon()
	{
		icons[NEW].enabled = true;
		icons[CLEAR].enabled = false;
	}
}
