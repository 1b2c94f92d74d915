/*
 * Shows a team's status panel: team name, emblem, key player icon and the win, loss and point
 * lines, then rebuilds the current prize banner underneath. Init hands each part of S_STATUS to
 * its own setter, and each setter skips its work when its target reference is unassigned.
 */
using UnityEngine;

public class UI_ERGT_Status : MonoBehaviour {

	public GameObject go_now_prize_root;
	public GameObject prefab_prize_banner;
	public Transform tr_base;

	public UILabel label_team_name;

	public GameObject go_emblem;

	public UILabel label_win_lose_draw;
	public UILabel label_point_1;
	public UILabel label_point_2;

	public GameObject go_player_icon_root;

	/// <summary>
	/// keyman_manage_id is passed to the player icon and emblem_id to the emblem object.
	/// </summary>
	public struct S_STATUS {
		public string team_name;
		public int emblem_id;
		public long keyman_manage_id;

		public int win;
		public int lose;
		public int draw;
		public int win_point;
		public int diff_point;
		public int total_point;
		public int win_rate;
	};

	public void Init(S_STATUS _status, seq_event_prize_detail_popup.Prize _now_prize ,SeqBase _seq ,int _now_rank)
	{
		SetTeamName(_status.team_name);
		SetEmblem(_status.emblem_id);
		SetPlayerIcon(_status.keyman_manage_id);

		SetMatchInfo(_status.win, _status.lose, _status.draw, _status.win_point, _status.diff_point, _status.total_point, _status.win_rate);

		if(null != go_now_prize_root && null != prefab_prize_banner) {
			// Old banners are destroyed first. Destroy is deferred to the end of the frame, so
			// they still exist while the new banner is added.
			foreach(Transform one_child in go_now_prize_root.transform) {
				GameObject.Destroy(one_child.gameObject);
			}
			// A rank of zero or below leaves the slot empty and tr_base at its old scale.
			if(0 < _now_rank) {
				GameObject one_now_prize = NGUITools.AddChild(go_now_prize_root, prefab_prize_banner);
				if(null != one_now_prize) {
					UI_ERGT_PrizeBanner script_now_prize = one_now_prize.GetComponent<UI_ERGT_PrizeBanner>();
					if(null != script_now_prize) {
						script_now_prize.Init(_now_prize, false ,_seq);
					}
				}

				if(null != tr_base) {
					Vector3 temp = tr_base.localScale;
					// Height is 100 per prize plus 260, so 2 prizes give 460.
					temp.y = _now_prize.prizes.Length * 100.0f + 260.0f;
					tr_base.localScale = temp;
				}
			}
		}
	}

	private void SetTeamName(string _team_name) {
		if(null != label_team_name) {
			label_team_name.text = _team_name;
		}
	}

	private void SetEmblem(int _emblem_id) {
		if(null != go_emblem) {
			// The emblem id reaches the emblem object by SendMessage, so a component on go_emblem
			// must handle SetEmblemId.
			go_emblem.SendMessage("SetEmblemId" ,_emblem_id);
		}
	}

	private void SetPlayerIcon(long _player_manage_id) {
		if(null != go_player_icon_root) {
			foreach(Transform one_child in go_player_icon_root.transform) {
				GameObject.Destroy(one_child.gameObject);
			}
			// The prefab is loaded from Resources on every call, and the previous icon is
			// destroyed first, so a new Init replaces the icon rather than stacking another.
			GameObject player_icon_prefab = NGUITools.AddChild(go_player_icon_root, Resources.Load("Prefabs/UI_Parts/PlayerIcon/PlayerIconTypeA_NoPanel") as GameObject);
			PlayerIconA playericon = player_icon_prefab.GetComponent<PlayerIconA>();
			playericon.Init(_player_manage_id, false, false, 0.0f, false, true, false, false, -1 ,-1 ,true);
		}

	}

	private void SetMatchInfo(int _win, int _lose, int _draw, int _win_point, int _diff_point,int _total_point, int _win_rate) {
		// Each of the three lines is squeezed in x only when it is wider than 330. For example, 3
		// wins, 1 loss and 2 draws read "3勝1敗2引き分け".
		float max_width = 330.0f;

		if(null != label_win_lose_draw) {
			label_win_lose_draw.text = _win.ToString("d") + "勝" + _lose.ToString("d") + "敗" + _draw.ToString("d") + "引き分け";

			{
				Vector3 temp = label_win_lose_draw.transform.localScale;
				float width = temp.x * label_win_lose_draw.relativeSize.x;

				if(max_width < width) {
					float ratio = max_width / width;
					temp.x *= ratio;
				}
				label_win_lose_draw.transform.localScale = temp;
			}
		}

		if(null != label_point_1) {
			label_point_1.text = "勝ち点" + _win_point.ToString("d") + " / 得失点" + _diff_point.ToString("d");
			{
				Vector3 temp = label_point_1.transform.localScale;
				float width = temp.x * label_point_1.relativeSize.x;
				
				if(max_width < width) {
					float ratio = max_width / width;
					temp.x *= ratio;
				}
				label_point_1.transform.localScale = temp;
			}
		}

		if(null != label_point_2) {
			label_point_2.text = "総得点" + _total_point.ToString("d") + " / 勝率" + _win_rate.ToString("d") + "％";
			{
				Vector3 temp = label_point_2.transform.localScale;
				float width = temp.x * label_point_2.relativeSize.x;
				
				if(max_width < width) {
					float ratio = max_width / width;
					temp.x *= ratio;
				}
				label_point_2.transform.localScale = temp;
			}
		}
	}
}
