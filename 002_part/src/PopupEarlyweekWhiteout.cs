/*
 * Flashes the whiteout sprite. StartWhiteout enables the sprite and its TweenColor, and Update
 * turns both off, along with this component, once more than one second has passed.
 */
using UnityEngine;

public class PopupEarlyweekWhiteout : MonoBehaviour
{
	private float timer;

	private const float TIME_TO_STOP = 1f;
	private bool isCounting;

	void Awake ()
	{
		timer = 0f;
	}
	
	private void StartWhiteout ()
	{
		GetComponent<UISprite> ().enabled = true;
		GetComponent<TweenColor> ().enabled = true;

		isCounting = true;
	}
	
	void Update ()
	{
		if (isCounting) {
			timer += Time.deltaTime;

			if (timer > TIME_TO_STOP) {
				GetComponent<TweenColor> ().enabled = false;
				GetComponent<UISprite> ().enabled = false;
				enabled = false;
				isCounting = false;
				timer = 0;
			}
		}
	}
}
