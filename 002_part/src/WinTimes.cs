/*
 * Sets its sprite from a win count, where 6, 5 and 4 pick named result sprites and other counts
 * pick a per-count win sprite. It then scales the object to the sprite's inner size and enables
 * the sprite.
 */
using UnityEngine;

public class WinTimes : MonoBehaviour
{
	private UISprite sprite;

	private void Awake()
	{
		sprite = gameObject.GetComponent<UISprite>();
	}
	
	private void ShowWinTimes( int winTimes )
	{
		if (winTimes == 6)
		{
			sprite.spriteName = "reward_text_yusho";
		}
		else if (winTimes == 5)
		{
			sprite.spriteName = "reward_text_shokaku";
		}
		else if (winTimes == 4)
		{
			sprite.spriteName = "reward_text_zanryu";
		}
		else
		{
			// e.g. a count of 2 gives "reward_text_2win".
			sprite.spriteName = "reward_text_" + winTimes.ToString() + "win";
		}

		float width = sprite.GetAtlasSprite().inner.width;
		float height = sprite.GetAtlasSprite().inner.height;
		
		transform.localScale = new Vector3(width, height, 1.0f);

		sprite.enabled = true;
	}
}
