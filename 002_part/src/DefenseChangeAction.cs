/*
 * Shows a side-specific plate with a text sprite for certain team defence-state changes. It is
 * hidden at start and whenever SetAction gets a negative code. SetAction maps a state code to a
 * column of the 2×9 sprite table, replays the animation, then widens the plate to fit the text.
 */
using UnityEngine;

public class DefenseChangeAction : MonoBehaviour
{
	public UISprite _sprite;
	public UISprite _panel;

	string[]		panelSpriteTable = { "game_common_plate_user", "game_common_plate_enemy" };
	string[,]		spriteTable =	{{ "kodo_UI_text_user_01", "kodo_UI_text_user_02", "kodo_UI_text_user_03",
										"kodo_UI_text_user_04", "kodo_UI_text_user_05", "kodo_UI_text_user_06",
										"kodo_UI_text_user_07", "kodo_UI_text_user_08", "kodo_UI_text_user_09"},
									{ "kodo_UI_text_enemy_01", "kodo_UI_text_enemy_02", "kodo_UI_text_enemy_03",
										"kodo_UI_text_enemy_04", "kodo_UI_text_enemy_05", "kodo_UI_text_enemy_06",
										"kodo_UI_text_enemy_07", "kodo_UI_text_enemy_08", "kodo_UI_text_enemy_09"}};
	
	void Start ()
	{
		gameObject.SetActive(false);
	}

	void Update ()
	{		
	}

	public void SetAction(int side, int no)
	{
		if(no < 0)
		{
			gameObject.SetActive(false);
			return;
		}
		
		// Stays -1 for any state not listed in the switch, so the display is left as it was;
		// columns 3 and 6 are never chosen.
		var index = -1;
		switch((LANTEBEX.TEAMSTATS)no) {
		case LANTEBEX.TEAMSTATS.DEFENCE_STABLE_UP_:
			index = 1;
			break;
		case LANTEBEX.TEAMSTATS.DEFENCE_STABLE_DOWN_:
			index = 0;
			break;
		case LANTEBEX.TEAMSTATS.DEFENCE_NOWEAK_UP_:
			index = 7;
			break;
		case LANTEBEX.TEAMSTATS.DEFENCE_NOWEAK_OFF_:
			index = 4;
			break;
		case LANTEBEX.TEAMSTATS.DEFENCE_NOWEAK_DOWN_:
			index = 5;
			break;
		case LANTEBEX.TEAMSTATS.DEFENCE_GUARD_UP_:
			index = 2;
			break;
		case LANTEBEX.TEAMSTATS.DEFENCE_ON:
			index = 8;
			break;
		}
		
		if(index >= 0)
		{
			GetComponent<Animation>().Stop();
			GetComponent<Animation>().Play();
			gameObject.SetActive(true);
			_panel.spriteName = panelSpriteTable[side];
			_sprite.spriteName = spriteTable[side, index];
			_sprite.MakePixelPerfect();
			// The plate's x scale becomes the text's x scale after MakePixelPerfect plus 40, e.g.
			// 120 gives 160.
			float a = _sprite.transform.localScale.x;
			a += 40;
			Vector3 se = _panel.transform.localScale;
			se.x = a;
			_panel.transform.localScale = se;
		}
	}
}
