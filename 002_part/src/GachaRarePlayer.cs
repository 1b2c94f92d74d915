/*
 * Lays out the rare-gacha list: one cell per entry of the gacha activity array from the local
 * database, stacked top to bottom, with the table collider, this object's collider and the
 * background resized to fit. Init must run first. It caches the activity array and the logged-in
 * user id, then starts the SettingUi coroutine only if this object is active in the hierarchy.
 * SettingUi builds the cells, waits a frame and adds a collider. The table's onReposition callback
 * then places the cells and does the resizing. Cells call RequireButtonsRenewal, which writes back
 * into the activity array by index, so cell order must match array order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// レアガチャで排出されたプレイヤー一覧の表示を担当するスクリプト
/// </summary>
public class GachaRarePlayer : MonoBehaviour 
{
	/// <summary>
	/// Each cell is pushed down by this much, and it is added once per cell to the total height:
	/// three cells 100 high with 10 padding give a total of 330.
	/// </summary>
	public float cellPaddingY = 10f;	// セル間のパディング

	public UITable rarePlayerTable;		// 各セルの自動整列を行うUITableコンポーネント
	public GameObject rarePlayerTableCellPrefab;	// UITableで使用するセルのプレハブ
	public UISprite rarePlayerBGSprite;	// 背景のUISprite(高さのみ変更して枠の大きさとして使う)

	public UIDraggablePanel gatchaClip;

	public GameObject go_base_sprite;	// 表示待ちの際に非表示にするスプライト
	public GameObject go_title_sprite;	// 表示待ちの際に非表示にするスプライト

	private List<GameObject> rarePlayerCellList;// ガチャセル用コンポーネントへのアクセスを容易にするためのリスト

	/// <summary>
	/// Entry i describes the i-th cell in rarePlayerCellList; RequireButtonsRenewal relies on this
	/// pairing.
	/// </summary>
	private LdbGacha.GachaActivity[] gacha_activity;

	/// <summary>
	/// Stays -1 until Init reads the login table; rows whose user_id equals it get no friend
	/// buttons.
	/// </summary>
	private long my_user_id = -1;

	public GachaTop sc_gacha_top;

	void OnDestroy()
	{
		// Stopped by name because Init started it by the same string name.
		StopCoroutine ("SettingUi");
	}

	public void Init()
	{
		LdbGacha _ldb_gacha = LDBManager.Instance.GetTable<LdbGacha>();
		
		gacha_activity = _ldb_gacha.GachaActivityList;

		LdbLogin _ldb_login = LDBManager.Instance.GetTable<LdbLogin>();
		my_user_id = _ldb_login.User_id;

		// Unity will not start a coroutine on an inactive object, so while inactive no cells are
		// built until Init runs again.
		if (gameObject.activeInHierarchy == true) {
			StartCoroutine("SettingUi");
		}
	}

	/// <summary>
	/// ガチャ表示セットアップ
	/// </summary>
	private IEnumerator SettingUi()
	{
		InitNotifyTable();

		// The collider is added one frame after the cells are created, so its size comes from the
		// widgets under this object at that point.
		yield return null;
		
		BoxCollider _bc = NGUITools.AddWidgetCollider(gameObject);
		Vector3	_center = _bc.center;
		// Flattens the collider's depth offset so it lies in the widget plane.
		_center.z = 0f;
		_bc.center = _center;
	}

	private void Start () 
	{
	}
	
	private void Update () 
	{
		
	}

	/// <summary>
	/// お知らせテーブルの初期化
	/// </summary>
	private void InitNotifyTable()
	{
		if (rarePlayerCellList == null) {
			rarePlayerCellList = new List<GameObject>();
		}
		rarePlayerCellList.Clear();

		int _cell_count = 3;

		// Cells are built only when the array is non-empty and its first entry has a positive
		// player_id; otherwise the count is zero and the base and title sprites are hidden. Five
		// entries with a first player_id of 0 give no cells.
		if (gacha_activity != null && 
			0 < gacha_activity.Length &&
			0 < gacha_activity[0].player_id) {
			_cell_count = gacha_activity.Length;
		}
		else {
			_cell_count = 0;
		}

		if (0 >= _cell_count) {
			if (null != go_base_sprite) {
				go_base_sprite.SetActive(false);
			}
			if (null != go_title_sprite) {
				go_title_sprite.SetActive(false);
			}
		}
		else {
			if (null != go_base_sprite) {
				go_base_sprite.SetActive(true);
			}
			if (null != go_title_sprite) {
				go_title_sprite.SetActive(true);
			}
		}

		for (int i = 0; i < _cell_count; ++i) 
		{
			// Parenting under the table lets UITable arrange the new cell.
			GameObject _instance = NGUITools.AddChild(rarePlayerTable.gameObject, rarePlayerTableCellPrefab);
			_instance.name = "Player " + i;

			UIDragPanelContents _drag_content = _instance.GetComponent<UIDragPanelContents>();
			if (_drag_content != null)
			{
				// Linking the cell to the draggable panel lets a drag that starts on a cell scroll
				// the list.
				_drag_content.draggablePanel = gatchaClip;
			}

			GachaRarePlayerCell _notify_cell = _instance.GetComponent<GachaRarePlayerCell>();
			if(_notify_cell != null)
			{
				// The master record supplies the display name shown as the player name text.
				PlayerMasterAsset _player_ms = PlayerMasterManager.Instance.Get(gacha_activity[i].player_id);

				_notify_cell.Init(gacha_activity[i].user_id, sc_gacha_top, this);
				_notify_cell.SetTeamName(gacha_activity[i].name);
				_notify_cell.SetPlayerName(_player_ms.name_l+"をゲット！");
				_notify_cell.SetPlayerIcon(gacha_activity[i].player_id);
				_notify_cell.SetBanIcon(gacha_activity[i].isBan);
				_notify_cell.SetStarIcon(gacha_activity[i].isBan, gacha_activity[i].star_num);
				// Own row: no buttons. Pending incoming request (WaitResponse): accept/reject
				// only. Already Friend or Require: none. Any other status: the friend request
				// button.
				if(gacha_activity[i].user_id == my_user_id)
				{
					_notify_cell.ShowAorRButton(false);
					_notify_cell.ShowFriendButton(false);
				}
				else if(gacha_activity[i].friend_status == LdbFriend.FriendStatus.WaitResponse)
				{
					_notify_cell.ShowAorRButton(true);
					_notify_cell.ShowFriendButton(false);
				}
				else
				{
					_notify_cell.ShowAorRButton(false);
					if(gacha_activity[i].friend_status != LdbFriend.FriendStatus.Friend &&
						gacha_activity[i].friend_status != LdbFriend.FriendStatus.Require)
					{
						_notify_cell.ShowFriendButton(true);
					}
					else
					{
						_notify_cell.ShowFriendButton(false);
					}
				}
			}

			rarePlayerCellList.Add(_instance);
		}

		UITable _u_table = rarePlayerTable.GetComponent<UITable>();
		// Once repositionNow is set, the table calls RepositionGachaRarePlayerTable, which
		// overrides the table's own cell placement.
		_u_table.onReposition += RepositionGachaRarePlayerTable;
		_u_table.repositionNow = true;
	}
	
	/// <summary>
	/// ガチャ表示リポジション
	/// </summary>
	void RepositionGachaRarePlayerTable()
	{
		if (rarePlayerTable == null) {
			return;
		}
		
		float totalHeight = 0f;			// ボーダーの全体の高さ
		float centerY = 0f;				// ボーダーの全体の中央

		int cellCount = rarePlayerCellList.Count;
		GachaRarePlayerCell prevCell = null;
		
		// 各セルの配置
		for (int i = 0; i < cellCount; i++ )
		{
			GameObject cell = rarePlayerCellList[ i ];
			GachaRarePlayerCell notifyCell = cell.GetComponent<GachaRarePlayerCell>();

			Transform cellTransform;

			BoxCollider cellBoxCollider = notifyCell.GetComponent<BoxCollider>();
			Vector3 cellSize = cellBoxCollider.size;
			cellTransform = notifyCell.transform;
			Vector3 localPos = cellTransform.localPosition;

			// The first cell keeps its current y minus the padding. Each later cell goes under the
			// previous one: previous y minus previous collider height minus padding. First at 0
			// gives -10; a second cell after a 100-high one gives -120.
			if (prevCell != null)
			{
				BoxCollider pBoxCollider = prevCell.GetComponent<BoxCollider>();
				Vector3 pCellSize = pBoxCollider.size;
				Vector3 pPos = prevCell.transform.localPosition;
				localPos.y = pPos.y + (-pCellSize.y);
			}
			localPos.z = -1.0f;
			localPos.y += -cellPaddingY;

			cellTransform.localPosition = localPos;

			totalHeight += cellSize.y + cellPaddingY;

			prevCell = notifyCell;
		}
		
		// 中央位置の算出
		centerY = totalHeight / 2f;
		
		// UITableのリポジション
		BoxCollider tableBC = rarePlayerTable.GetComponent<BoxCollider>();
		
		Vector3 tableSize = tableBC.size;
		Vector3 tableCenter = tableBC.center;
		
		Vector3 table_lp = rarePlayerTable.transform.localPosition;
		
		// The collider height is the sum of cells and padding, and its center is half that. The
		// center turns negative when the table sits below its parent's origin: a total of 330
		// gives 165 or -165.
		tableSize.y = totalHeight;
		tableCenter.y = centerY;
		
		if (table_lp.y < 0f) {
			tableCenter.y = -tableCenter.y;
		}

		tableBC.size = tableSize;
		tableBC.center = tableCenter;

		// コンテンツ全体のリポジション
		BoxCollider mybc = gameObject.GetComponent<BoxCollider>();
		Vector3 mybc_size = mybc.size;
		Vector3 mybc_center = mybc.center;

		// Covers the cells, the table's vertical offset and one more padding, centered below the
		// origin. A total of 330, a table y of -50 and padding of 10 give size 390 and center
		// -195.
		mybc_size.y = totalHeight + Math.Abs(table_lp.y) + cellPaddingY;
		mybc_center.y = -(mybc_size.y/2f);

		mybc.size = mybc_size;
		mybc.center = mybc_center;

		// 背景
		float padding = 10.0f;
		Transform bgt = rarePlayerBGSprite.transform;
		Vector3 bg_scale =  bgt.localScale;
		// The background is resized by scale rather than by sprite size; 390 plus 10 gives 400.
		bg_scale.y = mybc_size.y + padding;
		bgt.localScale = bg_scale;
	}

	/// <summary>
	/// 同意/却下ボタン表示
	/// </summary>
	public void RequireButtonsRenewal(long _erace_user_id, LdbFriend.FriendStatus _change_status)
	{
		// Every cell whose user matches loses both buttons, and the same index in gacha_activity
		// takes the new status, so a later rebuild shows the updated state.
		if(rarePlayerCellList != null)
		{
			for(int i = 0; i < rarePlayerCellList.Count; i++)
			{
				if(null == rarePlayerCellList[i])
				{
					continue;
				}

				GachaRarePlayerCell _notify_cell = rarePlayerCellList[i].GetComponent<GachaRarePlayerCell>();
				if(_erace_user_id == _notify_cell.UserId)
				{
					if(_notify_cell != null)
					{
						_notify_cell.ShowFriendButton(false);
						_notify_cell.ShowAorRButton(false);
					}
					gacha_activity[i].friend_status = _change_status;
				}
			}
		}
	}

	/// <summary>
	/// リセット
	/// </summary>
	public void Reset()
	{
		
		if (null != go_base_sprite) 
		{
			go_base_sprite.SetActive(false);
		}
		if (null != go_title_sprite) 
		{
			go_title_sprite.SetActive(false);
		}
		
		if(rarePlayerCellList != null)
		{
			foreach(var obj in rarePlayerCellList)
			{
				// The list keeps its now-destroyed entries; InitNotifyTable clears it before
				// rebuilding.
				Destroy(obj.gameObject);
			}
		}
	}

}
