/*
 * Shows a player's status icons on a UI base object, driven by flags read from the native match
 * plugin each time SetStatus is called. SetStatus merges the plugin's two split flag words, the
 * player's HP, the offense side and the skill-probability flags into a status list and a count. It
 * compares these with the stored values and starts a coroutine: a one-shot pop-in for one icon, a
 * timed cycle for several, a persistent display while the name is shown, or a fade-out. The
 * coroutines animate _base with iTween scale, punch and alpha tweens.
 */
using System;
using System.Collections;
using UnityEngine;

public class MatchPlayerStatus : MonoBehaviour
{
	/// <summary>
	/// NORMAL is -1, so _GOOD through _PARALYS take the values 0 to 8. These match both the flag
	/// bit positions and the indices into spriteTable and otherSpriteTable, and MAX equals the
	/// table length of 9.
	/// </summary>
	public enum Status
	{
		NORMAL = -1,
		_GOOD,
		_ANGRY,
		_HURRY,
		BIBIRI,
		_EXCITE,
		SENI,
		BATE,
		DFBROKEN,
		_PARALYS,
		MAX
	}

	public UISprite _sprite;

	public GameObject _base;

	private MatchPlayerStatus.Status _status;

	private bool _isDispName;

	private int _statusCount;

	private string[] spriteTable = new string[]
	{
		"jotai_icon_kouchou",
		"jotai_icon_ikari",
		"jotai_icon_aseri",
		"jotai_icon_bibiri",
		"jotai_icon_kouhun",
		"jotai_icon_seni-sositsu",
		"jotai_icon_bate",
		"jotai_icon_df-broken",
		"jotai_icon_mahi"
	};

	/// <summary>
	/// The non-null slots, indices 5, 6 and 7, mark the statuses whose bit is read from the second
	/// flag word in SetStatus. Every other index is read from the first word.
	/// </summary>
	private string[] otherSpriteTable = new string[]
	{
		null,
		null,
		null,
		null,
		null,
		"jotai_icon_seni-sositsu",
		"jotai_icon_bate",
		"jotai_icon_df-broken",
		null
	};

	/// <summary>
	/// Holds the statuses found on the last SetStatus call in bit order, with the unused tail
	/// padded with NORMAL. SetStatus replaces the whole array on each call.
	/// </summary>
	private MatchPlayerStatus.Status[] _statusList = new MatchPlayerStatus.Status[9];

	private void Start()
	{
		this._status = MatchPlayerStatus.Status.NORMAL;
		for (int i = 0; i < this._statusList.Length; i++)
		{
			this._statusList[i] = MatchPlayerStatus.Status.NORMAL;
		}
		this._statusCount = 0;
	}

	public void Initialize()
	{
		this._status = MatchPlayerStatus.Status.NORMAL;
		for (int i = 0; i < this._statusList.Length; i++)
		{
			this._statusList[i] = MatchPlayerStatus.Status.NORMAL;
		}
		this._statusCount = 0;
	}

	public void Restart()
	{
		this._status = MatchPlayerStatus.Status.NORMAL;
		for (int i = 0; i < this._statusList.Length; i++)
		{
			this._statusList[i] = MatchPlayerStatus.Status.NORMAL;
		}
		this._statusCount = 0;
		// Unlike Initialize, Restart also cancels any running tween and hides the icon.
		iTween.Stop(this._base);
		this._base.SetActive(false);
	}

	public void SetStatus(int status_flag, bool isDispName, int team_side, int index)
	{
		MatchPlayerStatus.Status status = MatchPlayerStatus.Status.NORMAL;
		MatchPlayerStatus.Status[] array = new MatchPlayerStatus.Status[9];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = MatchPlayerStatus.Status.NORMAL;
		}
		int num = 0;
		bool flag = false;
		bool flag2 = false;
		bool[] array2 = new bool[3];
		for (int i = 0; i < array2.Length; i++)
		{
			array2[i] = false;
		}
		PlayerInfo playerInfo = NativeMatchPlugin.Plugin_GetPlayerInfo(team_side, index);
		NativePluginMatchPlayer.PluginPlayer_GetSkillTypeProbGeneralDynamicCorrect((LANTEBEX.TEAM_SIDE)team_side, index, ref flag, ref flag2);
		int num2 = 0;
		int num3 = 0;
		NativePluginMatchPlayer.PluginPlayer_GetSpecialStateFlagSplitBySkill((LANTEBEX.TEAM_SIDE)team_side, index, ref num2, ref num3);
		// A player with no HP gets bit 6 (BATE) forced on. For example, num3 = 0 becomes 64.
		if (playerInfo.hp <= 0f)
		{
			num3 |= 64;
		}
		int num4 = NativeMatchPlugin.Plugin_GetOffenseSide();
		if (num4 == team_side)
		{
			// -129 clears only bit 7, so DFBROKEN is never shown for the side that is attacking.
			// For example, 0xC0 becomes 0x40.
			num3 &= -129;
		}
		status_flag = num3;
		for (int i = 0; i < 9; i++)
		{
			// For each bit 0 to 8, the first set status becomes the primary status and all set
			// statuses are appended in order. Bits 5 to 7 are tested in status_flag and the others
			// in num2.
			if (this.otherSpriteTable[i] != null)
			{
				if ((status_flag & 1 << i) != 0)
				{
					if (num == 0)
					{
						status = (MatchPlayerStatus.Status)i;
					}
					array[num] = (MatchPlayerStatus.Status)i;
					num++;
				}
			}
			else if ((num2 & 1 << i) != 0)
			{
				if (num == 0)
				{
					status = (MatchPlayerStatus.Status)i;
				}
				array[num] = (MatchPlayerStatus.Status)i;
				num++;
			}
			// These skill-caused states add to the count without entering the list. Bit 2 is
			// tested in num2 above as well, so num2 = 4 yields _HURRY in the list, array2[0] set
			// and num = 2.
			if (i == 2 && (num2 & 4) != 0)
			{
				array2[0] = true;
				num++;
			}
			if (i == 5 && (num2 & 32) != 0)
			{
				array2[1] = true;
				num++;
			}
			if (i == 7 && (num2 & 128) != 0)
			{
				array2[2] = true;
				num++;
			}
		}
		// Skill probability up or down also counts as an extra icon, which pushes the display into
		// the multi-icon path.
		if (flag)
		{
			num++;
		}
		if (flag2)
		{
			num++;
		}
		bool flag3 = false;
		bool flag4 = false;
		for (int j = 0; j < this._statusList.Length; j++)
		{
			if (this._statusList[j] != array[j])
			{
				flag4 = true;
			}
		}
		if (this._statusCount != num)
		{
			flag3 = true;
		}
		// Name display switching on starts a display that persists until it is switched off.
		// Switching it off fades the icon out. Otherwise, any change in primary status, list or
		// count replays a timed display.
		if (!this._isDispName && isDispName)
		{
			if (status != MatchPlayerStatus.Status.NORMAL || flag || flag2 || array2[0] || array2[1] || array2[2])
			{
				if (num > 1)
				{
					string[] array3 = this.arrangementOfDispName(array, flag, flag2, array2);
					if (array3.Length > 0)
					{
						base.StartCoroutine(this._dispWithNames(array3));
					}
				}
				else if (flag || flag2 || array2[0] || array2[1] || array2[2])
				{
					// When only one icon applies, the priority is skill up, then skill down, then
					// the three skill-caused states.
					if (flag)
					{
						this._sprite.spriteName = "jotai_icon_skill_up";
					}
					else if (flag2)
					{
						this._sprite.spriteName = "jotai_icon_skill_down";
					}
					else if (array2[0])
					{
						this._sprite.spriteName = "jotai_icon_aseri";
					}
					else if (array2[1])
					{
						this._sprite.spriteName = "jotai_icon_yowaki";
					}
					else if (array2[2])
					{
						this._sprite.spriteName = "jotai_icon_kinchou";
					}
					this._sprite.MakePixelPerfect();
					base.StartCoroutine("_dispWithName");
				}
				else
				{
					// This branch is reached only when status is not NORMAL, because every flag is
					// false here, so the index is 0 to 8.
					string text = this.spriteTable[(int)status];
					if (this.otherSpriteTable[(int)status] == null)
					{
						text = this.spriteTable[(int)status];
					}
					if (text != null)
					{
						this._sprite.spriteName = text;
						this._sprite.MakePixelPerfect();
						base.StartCoroutine("_dispWithName");
					}
				}
			}
		}
		else if (this._isDispName && !isDispName)
		{
			base.StartCoroutine("_hideWithName");
		}
		else if (this._status != status || flag4 || flag3)
		{
			if (status != MatchPlayerStatus.Status.NORMAL || flag || flag2 || array2[0] || array2[1] || array2[2])
			{
				if (num > 1)
				{
					string[] array4 = this.arrangementOfDispName(array, flag, flag2, array2);
					if (array4.Length > 0)
					{
						base.StartCoroutine(this._disps(array4));
					}
				}
				else if (flag || flag2 || array2[0] || array2[1] || array2[2])
				{
					if (flag)
					{
						this._sprite.spriteName = "jotai_icon_skill_up";
					}
					else if (flag2)
					{
						this._sprite.spriteName = "jotai_icon_skill_down";
					}
					else if (array2[0])
					{
						this._sprite.spriteName = "jotai_icon_aseri";
					}
					else if (array2[1])
					{
						this._sprite.spriteName = "jotai_icon_yowaki";
					}
					else if (array2[2])
					{
						this._sprite.spriteName = "jotai_icon_kinchou";
					}
					this._sprite.MakePixelPerfect();
					base.StartCoroutine("_disp");
				}
				else
				{
					string text2 = this.spriteTable[(int)status];
					if (text2 != null)
					{
						this._sprite.spriteName = text2;
						this._sprite.MakePixelPerfect();
						base.StartCoroutine("_disp");
					}
				}
			}
			else if (status == MatchPlayerStatus.Status.NORMAL)
			{
				if (num == 0)
				{
					base.StartCoroutine("_hideWithName");
				}
				else
				{
					string[] array5 = this.arrangementOfDispName(array, flag, flag2, array2);
					if (array5.Length > 0)
					{
						base.StartCoroutine(this._disps(array5));
					}
				}
			}
		}
		if (this._base.activeSelf)
		{
			// The icon sits further left, at -70 instead of -25, while the name is shown. It is
			// moved only when visible.
			this._base.transform.localPosition = new Vector3((float)((!isDispName) ? -25 : -70), 0f, 0f);
		}
		this._status = status;
		this._isDispName = isDispName;
		this._statusList = array;
		this._statusCount = num;
	}

	/// <summary>
	/// Pops the icon in over 0.2 s, holds it for about 1 s, fades it out and deactivates it.
	/// ChangeAlpha receives the tweened alpha value on each update.
	/// </summary>
	private IEnumerator _disp()
	{
		this._base.SetActive(true);
		this._base.transform.localScale = new Vector3(0f, 0f, 1f);
		iTween.ScaleTo(this._base, iTween.Hash(new object[]
		{
			"x",
			1f,
			"y",
			1f,
			"time",
			0.2f
		}));
		iTween.PunchPosition(this._base, iTween.Hash(new object[]
		{
			"x",
			0.3f,
			"y",
			0.3f,
			"time",
			0.5f
		}));
		iTween.ValueTo(this._base, iTween.Hash(new object[]
		{
			"from",
			0f,
			"to",
			1f,
			"time",
			0.25f,
			"onupdate",
			"ChangeAlpha"
		}));
		yield return new WaitForSeconds(1f);
		iTween.ValueTo(this._base, iTween.Hash(new object[]
		{
			"from",
			1f,
			"to",
			0f,
			"time",
			0.25f,
			"onupdate",
			"ChangeAlpha"
		}));
		yield return new WaitForSeconds(0.2f);
		iTween.Stop(this._base);
		this._base.SetActive(false);
		yield break;
	}

	/// <summary>
	/// Same pop-in as _disp, with a smaller punch, but it never hides the icon. _hideWithName ends
	/// it when name display turns off.
	/// </summary>
	private IEnumerator _dispWithName()
	{
		this._base.SetActive(true);
		this._base.transform.localScale = new Vector3(0f, 0f, 1f);
		iTween.ScaleTo(this._base, iTween.Hash(new object[]
		{
			"x",
			1f,
			"y",
			1f,
			"time",
			0.2f
		}));
		iTween.PunchPosition(this._base, iTween.Hash(new object[]
		{
			"x",
			0.1f,
			"y",
			0.1f,
			"time",
			0.5f
		}));
		iTween.ValueTo(this._base, iTween.Hash(new object[]
		{
			"from",
			0f,
			"to",
			1f,
			"time",
			0.25f,
			"onupdate",
			"ChangeAlpha"
		}));
		yield break;
	}

	/// <summary>
	/// Shows each name once, for 0.75 s visible plus 0.25 s fading, then hides the icon. It stops
	/// early if name display has come on, so that mode can take over.
	/// </summary>
	private IEnumerator _disps(string[] names)
	{
		this._sprite.spriteName = names[0];
		this._sprite.MakePixelPerfect();
		this._base.SetActive(true);
		this._base.transform.localScale = new Vector3(0f, 0f, 1f);
		iTween.ScaleTo(this._base, iTween.Hash(new object[]
		{
			"x",
			1f,
			"y",
			1f,
			"time",
			0.2f
		}));
		iTween.PunchPosition(this._base, iTween.Hash(new object[]
		{
			"x",
			0.3f,
			"y",
			0.3f,
			"time",
			0.5f
		}));
		for (int i = 0; i < names.Length; i++)
		{
			this._sprite.spriteName = names[i];
			this._sprite.MakePixelPerfect();
			iTween.ValueTo(this._base, iTween.Hash(new object[]
			{
				"from",
				0f,
				"to",
				1f,
				"time",
				0.25f,
				"onupdate",
				"ChangeAlpha"
			}));
			yield return new WaitForSeconds(0.75f);
			iTween.ValueTo(this._base, iTween.Hash(new object[]
			{
				"from",
				1f,
				"to",
				0f,
				"time",
				0.25f,
				"onupdate",
				"ChangeAlpha"
			}));
			yield return new WaitForSeconds(0.25f);
			if (this._isDispName)
			{
				break;
			}
		}
		iTween.Stop(this._base);
		this._base.SetActive(false);
		yield break;
	}

	/// <summary>
	/// Cycles the names endlessly, wrapping to the first after the last, until SetStatus clears
	/// _isDispName. It leaves hiding to _hideWithName, which is started in the same call.
	/// </summary>
	private IEnumerator _dispWithNames(string[] names)
	{
		this._sprite.spriteName = names[0];
		this._sprite.MakePixelPerfect();
		this._base.SetActive(true);
		this._base.transform.localScale = new Vector3(0f, 0f, 1f);
		iTween.ScaleTo(this._base, iTween.Hash(new object[]
		{
			"x",
			1f,
			"y",
			1f,
			"time",
			0.2f
		}));
		iTween.PunchPosition(this._base, iTween.Hash(new object[]
		{
			"x",
			0.1f,
			"y",
			0.1f,
			"time",
			0.5f
		}));
		int count = 0;
		while (true)
		{
			this._sprite.spriteName = names[count];
			this._sprite.MakePixelPerfect();
			iTween.ValueTo(this._base, iTween.Hash(new object[]
			{
				"from",
				0f,
				"to",
				1f,
				"time",
				0.25f,
				"onupdate",
				"ChangeAlpha"
			}));
			yield return new WaitForSeconds(0.75f);
			iTween.ValueTo(this._base, iTween.Hash(new object[]
			{
				"from",
				1f,
				"to",
				0f,
				"time",
				0.25f,
				"onupdate",
				"ChangeAlpha"
			}));
			yield return new WaitForSeconds(0.25f);
			count++;
			if (count >= names.Length)
			{
				count = 0;
			}
			if (!this._isDispName)
			{
				break;
			}
		}
		yield break;
	}

	private IEnumerator _hideWithName()
	{
		iTween.ValueTo(this._base, iTween.Hash(new object[]
		{
			"from",
			1f,
			"to",
			0f,
			"time",
			0.25f,
			"onupdate",
			"ChangeAlpha"
		}));
		yield return new WaitForSeconds(0.2f);
		iTween.Stop(this._base);
		this._base.SetActive(false);
		yield break;
	}

	/// <summary>
	/// Builds the cycle order from a fixed display table rather than from bit order. A name is kept
	/// if a listed status maps to it through spriteTable, or if its skill flag is set. For example,
	/// [_GOOD, BATE] with skillprob_up gives kouchou, skill_up, bate.
	/// </summary>
	private string[] arrangementOfDispName(MatchPlayerStatus.Status[] statusList, bool skillprob_up, bool skillprob_down, bool[] skillstate)
	{
		int num = 0;
		// This buffer has room for the 9 list entries plus 2 extra. It is trimmed to num entries
		// before it is returned.
		string[] array = new string[statusList.Length + 2];
		string[] array2 = new string[]
		{
			"jotai_icon_kouchou",
			"jotai_icon_ikari",
			"jotai_icon_aseri",
			"jotai_icon_bibiri",
			"jotai_icon_kouhun",
			"jotai_icon_yowaki",
			"jotai_icon_kinchou",
			"jotai_icon_mahi",
			"jotai_icon_skill_up",
			"jotai_icon_skill_down",
			"jotai_icon_seni-sositsu",
			"jotai_icon_df-broken",
			"jotai_icon_bate",
			null
		};
		for (int i = 0; i < array2.Length; i++)
		{
			if (array2[i] != null)
			{
				for (int j = 0; j < statusList.Length; j++)
				{
					// NORMAL padding entries are skipped by the >= 0 test, which keeps spriteTable
					// from being indexed with -1.
					if ((int)statusList[j] >= 0 && array2[i].Equals(this.spriteTable[(int)statusList[j]]))
					{
						array[num] = array2[i];
						num++;
						break;
					}
				}
				if (((array2[i].Equals("jotai_icon_skill_up") && skillprob_up) || (array2[i].Equals("jotai_icon_skill_down") && skillprob_down)) || ((array2[i].Equals("jotai_icon_aseri") && skillstate[0]) || (array2[i].Equals("jotai_icon_yowaki") && skillstate[1])) || (array2[i].Equals("jotai_icon_kinchou") && skillstate[2]))
				{
					array[num] = array2[i];
					num++;
				}
			}
		}
		string[] array3 = new string[num];
		for (int k = 0; k < num; k++)
		{
			array3[k] = array[k];
		}
		return array3;
	}
}
