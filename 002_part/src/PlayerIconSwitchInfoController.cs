/*
 * Chooses which extra info each player icon shows from the saved sort genres, before the base icon
 * set-up in Awake. SetSwitchInfo maps the two entries of PlayerSorter.PlayerSelectionGenre2 to
 * display types in switch_disp_info2. It counts in select_genre_num how many of them add info.
 * AddSwitchInfo can append more types afterward. The static is_ikusei and showSeson flags are
 * shared by all instances and must be set before the icons wake.
 */
using System;

public class PlayerIconSwitchInfoController : PlayerIconBase
{
	/// <summary>
	/// When false, SetSwitchInfo keeps the current switch_disp_info2 and only applies the season
	/// flag.
	/// </summary>
	public bool is_get_setting_from_save_data = true;

	public static bool is_ikusei;

	public static bool showSeson;

	/// <summary>
	/// Runs first so the types are chosen before base.Awake.
	/// </summary>
	protected override void Awake()
	{
		SetSwitchInfo();
		base.Awake();
	}

	public void SetSwitchInfo()
	{
		if (is_get_setting_from_save_data)
		{
			select_genre_num = 0;
			bool flag = false;
			bool flag2 = false;
			// NONE, NAME, RARITY, GET_ORDER and unlisted genres are not counted. In slot 0 they
			// set flag.
			for (int i = 0; i < 2; i++)
			{
				switch (PlayerSorter.PlayerSelectionGenre2[i])
				{
				case LdbMyPlayer.E_PLAYER_SELECTION_GENRE_KIND.NONE:
					// With is_ikusei, the first NONE slot shows BONUS_EX and is counted. flag2
					// keeps any second NONE slot at DEFAULT.
					if (is_ikusei && !flag2)
					{
						switch_disp_info2[i] = E_SWITCH_DISP_INFO_TYPE.BONUS_EX;
						select_genre_num++;
						flag2 = true;
						break;
					}
					switch_disp_info2[i] = E_SWITCH_DISP_INFO_TYPE.DEFAULT;
					if (i == 0)
					{
						flag = true;
					}
					break;
				case LdbMyPlayer.E_PLAYER_SELECTION_GENRE_KIND.NAME:
					switch_disp_info2[i] = E_SWITCH_DISP_INFO_TYPE.DEFAULT;
					if (i == 0)
					{
						flag = true;
					}
					break;
				case LdbMyPlayer.E_PLAYER_SELECTION_GENRE_KIND.OF:
					switch_disp_info2[i] = E_SWITCH_DISP_INFO_TYPE.OFFENCE;
					select_genre_num++;
					break;
				case LdbMyPlayer.E_PLAYER_SELECTION_GENRE_KIND.DF:
					switch_disp_info2[i] = E_SWITCH_DISP_INFO_TYPE.DEFENCE;
					select_genre_num++;
					break;
				case LdbMyPlayer.E_PLAYER_SELECTION_GENRE_KIND.RARITY:
					switch_disp_info2[i] = E_SWITCH_DISP_INFO_TYPE.RARITY;
					if (i == 0)
					{
						flag = true;
					}
					break;
				case LdbMyPlayer.E_PLAYER_SELECTION_GENRE_KIND.COST:
					switch_disp_info2[i] = E_SWITCH_DISP_INFO_TYPE.COST;
					select_genre_num++;
					break;
				case LdbMyPlayer.E_PLAYER_SELECTION_GENRE_KIND.LIMIT_BRAKE:
					switch_disp_info2[i] = E_SWITCH_DISP_INFO_TYPE.BONUS;
					select_genre_num++;
					break;
				case LdbMyPlayer.E_PLAYER_SELECTION_GENRE_KIND.LEVEL:
					switch_disp_info2[i] = E_SWITCH_DISP_INFO_TYPE.LEVEL;
					select_genre_num++;
					break;
				case LdbMyPlayer.E_PLAYER_SELECTION_GENRE_KIND.SKILL_ID:
					switch_disp_info2[i] = E_SWITCH_DISP_INFO_TYPE.SKILL;
					select_genre_num++;
					break;
				case LdbMyPlayer.E_PLAYER_SELECTION_GENRE_KIND.GET_ORDER:
					switch_disp_info2[i] = E_SWITCH_DISP_INFO_TYPE.GET_ORDER;
					if (i == 0)
					{
						flag = true;
					}
					break;
				case LdbMyPlayer.E_PLAYER_SELECTION_GENRE_KIND.NATIONALITY:
					switch_disp_info2[i] = E_SWITCH_DISP_INFO_TYPE.NATIONALITY;
					select_genre_num++;
					break;
				case LdbMyPlayer.E_PLAYER_SELECTION_GENRE_KIND.ORIGINAL_TEAM:
					switch_disp_info2[i] = E_SWITCH_DISP_INFO_TYPE.ORIGINAL_TEAM;
					select_genre_num++;
					break;
				case LdbMyPlayer.E_PLAYER_SELECTION_GENRE_KIND.STUDIED_COUNT:
					switch_disp_info2[i] = E_SWITCH_DISP_INFO_TYPE.STUDIED_COUNT;
					select_genre_num++;
					break;
				case LdbMyPlayer.E_PLAYER_SELECTION_GENRE_KIND.SKILL_NAME:
					switch_disp_info2[i] = E_SWITCH_DISP_INFO_TYPE.SKILL_NAME;
					select_genre_num++;
					break;
				default:
					if (i == 0)
					{
						flag = true;
					}
					break;
				}
			}
			// When slot 0 held an uncounted genre, slot 1 moves up and slot 1 becomes DEFAULT. For
			// example, RARITY then OF gives RARITY and OFFENCE with flag set, so the result is
			// OFFENCE then DEFAULT, with a count of 1.
			if (flag)
			{
				switch_disp_info2[0] = switch_disp_info2[1];
				switch_disp_info2[1] = E_SWITCH_DISP_INFO_TYPE.DEFAULT;
			}
		}
		ShowSeson(showSeson);
	}

	public void AddSwitchInfo(E_SWITCH_DISP_INFO_TYPE[] types, bool dedupe)
	{
		E_SWITCH_DISP_INFO_TYPE[] array = types;
		for (int i = 0; i < array.Length; i++)
		{
			E_SWITCH_DISP_INFO_TYPE type = array[i];
			// With dedupe, a type already present is skipped and not counted.
			if (dedupe && 0 <= Array.FindIndex(switch_disp_info2, (E_SWITCH_DISP_INFO_TYPE _d) => _d == type))
			{
				continue;
			}
			// Each type fills the first DEFAULT slot; when none is left, the array grows by one.
			// For example, [OFFENCE, DEFAULT] plus LEVEL gives [OFFENCE, LEVEL], and adding COST
			// then gives three slots.
			int num = Array.FindIndex(switch_disp_info2, (E_SWITCH_DISP_INFO_TYPE _d) => _d == E_SWITCH_DISP_INFO_TYPE.DEFAULT);
			if (0 <= num)
			{
				switch_disp_info2[num] = type;
			}
			else
			{
				Array.Resize(ref switch_disp_info2, switch_disp_info2.Length + 1);
				switch_disp_info2[switch_disp_info2.Length - 1] = type;
			}
			select_genre_num++;
		}
	}
}
