/*
 * Fills one raid boss banner from the values passed to Init and reports clicks on it. Init stores
 * the boss id and then fills, in order, name and level, emblem, player icon, state with timer and
 * DP gauge, and discoverer info. Every widget is null-checked, so a prefab without one of them
 * simply skips that part. OnClick, the NGUI click message, forwards the stored boss id to
 * onClicked when a listener is set.
 */
using UnityEngine;
using System;

public class UI_ERBT_BossBanner : MonoBehaviour
{
	public delegate void OnClicked(int selected_boss_id);
	public OnClicked onClicked;

	public UILabel 		label_name_and_level;
	public GameObject	go_emblem;
	public GameObject 	go_player_icon_root;
	public UISprite 	sprite_base;
	public UILabel 		label_remain_time;
	public UISprite 	sprite_attribute;
	public GameObject 	go_break;

	public UILabel 		label_DP_count;
	public Transform 	tr_DP_gauge;
	private const float dp_gauge_sp_width = 268.0f;

	public UILabel 		label_discover_team_name;
	public UILabel 		label_help_count;

	/// <summary>
	/// Stays -1 until Init runs, so a click before Init reports -1.
	/// </summary>
	private int boss_id = -1;

	/// <summary>
	/// Indexed directly by the attribute value, so the entry order must match the attribute
	/// numbering and only 0 to 2 are valid.
	/// </summary>
	private string[] type_sp_name = new string[]{ "text_POW", "text_SPE", "text_TCH" };

	void Start()
	{
	}
	
	public void Init(int _boss_id,
	                 bool _is_break,
	                 string _boss_name, int _boss_level, int _emblem_id, int _player_mst_id,
	                 int _remain_second,
	                 int _def_attr, int _dp, int _dp_max,
	                 string _friend_name, int _help_count, int _friend_user_id)
	{
		boss_id = _boss_id;

		SetBossNameAndLevel(_boss_name, _boss_level);
		SetEmblem(_emblem_id);
		SetPlayerIcon(_player_mst_id);
		SetBossInfo(_is_break, _remain_second, _def_attr, _dp, _dp_max);
		SetDiscoverInfo(_friend_name, _help_count, _friend_user_id);
	}

	// ボス名とレベルの設定
	private void SetBossNameAndLevel(string _boss_name, int _boss_level)
	{
		if (null != label_name_and_level)
		{
			label_name_and_level.text = _boss_name + " Lv." + _boss_level;
		}
	}

	// エンブレムの表示
	private void SetEmblem(int _emblem_id)
	{
		if (null != go_emblem)
		{
			go_emblem.SendMessage("SetEmblemId", _emblem_id);
		}
	}

	// プレイヤーアイコン
	private void SetPlayerIcon(int _player_mst_id)
	{
		if (null != go_player_icon_root)
		{
			// Each call adds a new icon child under the root.
			GameObject temp = NGUITools.AddChild(go_player_icon_root, Resources.Load("Prefabs/UI_Parts/PlayerIcon/PlayerIconTypeA_NoPanel") as GameObject);
			PlayerIconA script = temp.GetComponent<PlayerIconA> ();
			script.Init (_player_mst_id, false, false, 0.0f, true, true, false, false, -1, -1, true);
		}
	}

	// DP ゲージ
	private void SetBossInfo(bool _is_break, int _remain_second, int _def_attr, int _dp, int _dp_max)
	{
		if(!_is_break)
		{
			// 赤:発見中
			if (null != sprite_base)
			{
				sprite_base.spriteName = "rivalclub_banner_base";
			}
			if(null != label_remain_time)
			{
				string text_remain = string.Empty;
				// Zero or negative remaining time shows the expired text.
				if(0 >= _remain_second)
				{
					text_remain = "時間切れです";
				}
				else
				{
					// レイドイベント表示時間14日制限のためint範囲でOK
					int hour   = _remain_second / (60 * 60);		// 時
					int minute = (_remain_second % (60 * 60)) / 60;	// 分
					
					// The hour part is left out when it is zero. Examples: 5400 s gives hour 1 and
					// minute 30, so "残り 1時間30分"; 900 s gives "残り 15分".
					text_remain = "残り "+(0 >= hour? string.Empty : hour.ToString("0")+"時間")+minute.ToString("0")+"分";
				}
				
				label_remain_time.text = text_remain;
			}
			// Break
			if(null != go_break)
			{
				go_break.SetActive(false);
			}
		}
		else
		{
			// 青:倒した
			if (null != sprite_base)
			{
				sprite_base.spriteName = "rivalclub_banner_base_datou";
			}
			// 残り時間
			if (null != label_remain_time)
			{
				// The defeated state hides the timer. The non-defeated branch only sets its text
				// and does not reactivate it.
				label_remain_time.gameObject.SetActive(false);
			}
			// Break
			if(null != go_break)
			{
				go_break.SetActive(true);
			}
		}
		if (null != sprite_attribute)
		{
			sprite_attribute.spriteName = type_sp_name[_def_attr];
			sprite_attribute.MakePixelPerfect();
		}
		if (null != label_DP_count)
		{
			label_DP_count.text = _dp.ToString("D");
		}
		if (null != tr_DP_gauge)
		{
			Vector3 vec = tr_DP_gauge.localScale;
			// The gauge width is a fraction of 268. Example: dp 1 of dp_max 3 gives 268 × 0.333 ≈
			// 89.3.
			vec.x = dp_gauge_sp_width * (Convert.ToSingle(_dp) / Convert.ToSingle(_dp_max));
			tr_DP_gauge.localScale = vec;
		}
	}

	// 発見状況
	private void SetDiscoverInfo(string _friend_name, int _help_count, int _friend_user_id)
	{
		LdbLogin tbl_login = LDBManager.Instance.GetTable<LdbLogin>();
		// The discoverer is shown as self when the finder's user id equals the logged-in user's
		// id.
		bool is_mine = (tbl_login.User_id == _friend_user_id);
		
		if (null != label_discover_team_name)
		{
			if (is_mine)
			{
				label_discover_team_name.text = "発見者:自分";
			}
			else
			{
				label_discover_team_name.text = "発見者:" + _friend_name;
			}
		}
		if(null != label_help_count)
		{
			label_help_count.text = "助太刀してくれた回数:" + _help_count + "回";
		}
	}

	// クリック時
	private void OnClick()
	{
		if (onClicked != null)
		{
			onClicked(boss_id);
		}
	}
}
