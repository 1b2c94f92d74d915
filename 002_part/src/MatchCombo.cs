/*
 * Shows a combo counter of up to two digits, with sprite names from a table row picked by side, so
 * side must be 0 or 1. Counts of 1 or less hide the counter, counts above 99 show 99, and each
 * update punches the label and first digit.
 */
using UnityEngine;

public class MatchCombo : MonoBehaviour
{
	public UISprite _combo;
	public UISprite _number;
	public UISprite _number2;

	string[,] numberTable =
	{
		{"combo_num_0", "combo_num_1", "combo_num_2", "combo_num_3", "combo_num_4", "combo_num_5", "combo_num_6", "combo_num_7", "combo_num_8", "combo_num_9",},
		{"combo_enemy_num_0", "combo_enemy_num_1", "combo_enemy_num_2", "combo_enemy_num_3", "combo_enemy_num_4", "combo_enemy_num_5", "combo_enemy_num_6", "combo_enemy_num_7", "combo_enemy_num_8", "combo_enemy_num_9",},
	};

	void Start()
	{
		gameObject.SetActive(false);
	}

	public void SetComboCount(int side, int n)
	{
		if (n <= 1)
		{
			gameObject.SetActive(false);
			return;
		}

		if (n > 99)
		{
			n = 99;
		}

		// For example, 27 gives _number "2" and _number2 "7", while 5 puts "5" in _number and
		// hides _number2.
		int n1 = n % 10;
		int n10 = n / 10;

		if (0 < n10)
		{
			_number2.gameObject.SetActive(true);
		}
		else
		{
			_number2.gameObject.SetActive(false);
		}

		if (n > 0)
		{
			gameObject.SetActive(true);

			if (0 < n10)
			{
				_number.spriteName = numberTable[side, n10];
				_number2.spriteName = numberTable[side, n1];
			}
			else
			{
				_number.spriteName = numberTable[side, n1];
				_number2.spriteName = numberTable[side, 0];
			}

			iTween.PunchScale(_combo.gameObject, iTween.Hash("x", 40f, "y", 40f, "time", 0.5f));
			iTween.PunchScale(_number.gameObject, iTween.Hash("x", 40f, "y", 40f, "time", 0.5f));
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
