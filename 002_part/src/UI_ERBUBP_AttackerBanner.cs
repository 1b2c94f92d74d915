/*
 * Fills one attacker row: name, emblem, player icon, level, a damage-or-defeat line, a
 * last-play-or-gacha line and a friend marker. Negative arguments mean "not provided" and switch
 * to the alternative text. Damage and last-play labels are squeezed horizontally to fit 320 units.
 * IsFriend checks the friend table stored on the device.
 */
using UnityEngine;

public class UI_ERBUBP_AttackerBanner : MonoBehaviour {

    public PLayerIconColliderSimple icon_collider;

    //初期化時に時設定しない場合に名前表示しないようにしている
    //フレンドランキングから表示する際以外、名前を表示しないようにしとくためpublicにしておく
    public UILabel         label_name;
	public GameObject		go_emblem;
	public GameObject		go_player_icon_root;	// フレンドアイコンを配置するルートGameObject
	public UILabel 			label_friend_level;		// フレンドレベル
	public UILabel			label_damage;			// ダメージ
	public UILabel 			label_last_play_time;	// 最終プレイ時間
	public GameObject		go_friend_icon;
	
	// 情報を設定し、アイコンの見た目を更新する
	public void Init(string _friend_name, int _emblem_id, int _player_mst_id, int _friend_level, int _damage, int _last_play_second, string _rival_name, int _rival_level, int _gacha_point, int _friend_user_id, GameObject _player_icon_click_msg_receiver)
	{
		// 項目編集
		SetFriendName(_friend_name);
		SetEmblem(_emblem_id);
		SetPlayerIcon(_player_mst_id, _player_icon_click_msg_receiver);
		SetFriendInfo(_friend_level, _damage, _last_play_second, _rival_name, _rival_level, _gacha_point);
        SetFriendIcon(_friend_user_id);
	}


	// フレンド名を表示する
	private void SetFriendName(string _friend_name)
	{
        if (null != label_name) {
			label_name.text = _friend_name;	
		}
	}

	// エンブレムを設定
	private void SetEmblem(int _emblem_id)
	{
		// エンブレム文字反映
		if (null != go_emblem)
		{
			go_emblem.SendMessage("SetEmblemId",_emblem_id);
		}
	}


	// プレイヤーアイコンを設定する
	private void SetPlayerIcon(int _player_mst_id, GameObject _player_icon_click_msg_receiver)
	{
		if (null != go_player_icon_root)
		{
			GameObject temp = NGUITools.AddChild(go_player_icon_root, Resources.Load("Prefabs/UI_Parts/PlayerIcon/PlayerIconTypeA_NoPanel") as GameObject);
			PlayerIconA script = temp.GetComponent<PlayerIconA> ();
			script.Init (_player_mst_id, false, false, 0.0f, true, true, false, false, -1, -1, true);

            // The icon collider is set up only when a receiver is passed. It then sends
            // "OnClickPLayerIcon" with the player master id to that receiver.
            if (null != icon_collider && null != _player_icon_click_msg_receiver)
            {
                icon_collider.Init(_player_mst_id, _player_icon_click_msg_receiver, false, "OnClickPLayerIcon", true);
            }
		}
	}

	// フレンドの情報を設定する
	private void SetFriendInfo(int _friend_level, int _damage, int _last_play_second,  string _rival_name, int _rival_level, int _gacha_point)
	{
		// レベル
		if (null != label_friend_level)
		{
            label_friend_level.text = "Lv." + _friend_level.ToString("D");
		}

		// ダメージ
		if (null != label_damage)
		{
			// Damage zero or more shows the damage text. Otherwise a non-empty rival name with
			// level zero or more shows the defeat text. If neither applies, the label keeps
			// whatever text it already had.
			if (0 <= _damage) {
                label_damage.text = string.Format("攻撃して{0}のダメージ！", _damage.ToString("D"));
				AdjustText(320.0f, label_damage);
			} else if ( !string.IsNullOrEmpty(_rival_name) && 0 <= _rival_level) {    
                label_damage.text = string.Format("＜{0}＞Lv.{1}を撃破", _rival_name, _rival_level.ToString("D"));
				AdjustText(320.0f, label_damage);
			}
		}

		// 最終プレイ時間
		if (null != label_last_play_time)
		{

			string disp = string.Empty;

			// Whole hours only: 5400 s shows 1 hour, and 3599 s shows 0. If both values are
			// negative, the label is set to an empty string.
			if (0 <= _last_play_second)
			{
				int hour = _last_play_second / 3600;
				disp = string.Format( "最終プレイ： {0}時間前", hour.ToString("D"));
			}
			else if (0 <= _gacha_point)
			{
				disp = string.Format("ガチャポイント{0}P", _gacha_point.ToString("D"));
			}
			

			label_last_play_time.text = disp;

			AdjustText(320.0f, label_last_play_time);
		}
	}

	// ユーザーIDを登録しているフレンドなら表示
	private void SetFriendIcon(int _friend_user_id)
	{
		if(null != go_friend_icon)
		{
			// フレンド一覧にいたら表示
			if(IsFriend(_friend_user_id))
			{
				go_friend_icon.SetActive(true);
			}else{
				go_friend_icon.SetActive(false);
			}
		}
	}

	// 横幅を圧縮
	// _area_width : 表示エリア幅
	// _label : ラベル
	private void AdjustText(float _area_width, UILabel _label)
	{
		Vector3 temp = _label.transform.localScale;
		// Only shrinks, never enlarges, and only on x. Example: x scale 1 and relativeSize.x 400
		// give width 400, which is over 320, so the scale becomes 320 / 400 = 0.8.
		if( _area_width < (temp.x * _label.relativeSize.x))
		{
			float scale = _area_width / (temp.x * _label.relativeSize.x);
			temp.x = temp.x * scale;
			_label.transform.localScale = temp;
		}
	}

	// 端末に保存してあるフレンド一覧から、指定ユーザーIDのフレンドかどうか調べる
	private bool IsFriend(int _user_id)
	{
		bool isFriend = false;
		LdbFriend tbl_friend = LDBManager.Instance.GetTable<LdbFriend>();
		foreach (LdbFriend.Friend fr in tbl_friend.friend)
		{
			// Being in the table is not enough; the entry's status must also be Friend.
			if ((fr.user_id == _user_id) && (fr.status == LdbFriend.FriendStatus.Friend))
			{
				isFriend = true;
				break;
			}
		}
		return isFriend;
	}
}
