/*
 * A player icon that holds a PlayerIconC and answers questions about the player it shows.
 * GetMyPlayer resolves that player from the LdbMyPlayer table, and the deck, lock and manage-id
 * queries all go through it; the mask and warning queries read PlayerIconC directly. StartSpread
 * plays a grow-in animation as a coroutine, which OnDestroy stops by name.
 */
using UnityEngine;
using System.Collections;

public class IKB_IconPlayer : MonoBehaviour
{
	// 選手アイコン
    public PlayerIconC playerIconTypeC;

	/* アイコンの種類 */
	public enum IconKind
	{
		PLAYER,
		ADDBENCH
	}
	
	/*** アイコンの種類 */
	public IconKind icon_kind;

	/*** アイコンの種類（プロパティ） */
	public IconKind iconKind
	{
		get { return icon_kind; }
	}

	void Awake()
    {
    }

	// Use this for initialization
	void Start()
	{
    }

	void OnDestroy()
	{
    	// Stopping by string only matches coroutines that were started by string, which is why
    	// StartSpread passes the name "Spread".
    	StopCoroutine("Spread");
	}

	// 生成時に徐々に大きくする演出を開始する
	public void StartSpread()
	{
		// Scale starts at 0.1 on x and y, with z fixed at 1; Spread grows only x and y.
		this.transform.localScale = new Vector3( 0.1f, 0.1f, 1f );
		StartCoroutine("Spread");
	}

	// 徐々に大きくする演出を再生する
	IEnumerator Spread()
	{
		// The loop continues only while both x and y are below 1. If either is already 1 or more,
		// it ends at once and the scale is snapped to 1.
		while (true)
		{
			// 初期化
			Vector3 scl = transform.localScale;

			// 足していく
			if (scl.x < 1f && scl.y < 1f)
			{
				// Each step adds 0.2 and waits 0.01 s. The values 0.3, 0.5, 0.7 and 0.9 are
				// applied as they are; the next sum, 1.1, is clamped to 1, and the following check
				// sees 1 and breaks, so full size takes five steps.
				scl.x += (0.2f);
				scl.y += (0.2f);
				if (scl.x < 1f && scl.y < 1f)
				{
					// 小さいのでそのまま足す
					this.transform.localScale = scl;
				}
				else
				{
					// 大きくしてよいのでサイズ調整
					this.transform.localScale = new Vector3(1f, 1f, 1);
				}
			}
			else
			{
				// ループ終了
				break;
			}

			// 小休止
			yield return new WaitForSeconds(0.01f);
		}

		this.transform.localScale = new Vector3(1f, 1f, 1);
	}

	// プレイヤーのデータを取得
    public LdbMyPlayer.MyPlayer GetMyPlayer()
    {
        // This blank record, with both ids at -1, is returned when playerIconTypeC is null, its
        // player_id is negative, or the table is missing. The -1 pair is also how the later steps
        // detect a failed lookup.
        LdbMyPlayer.MyPlayer data = new LdbMyPlayer.MyPlayer();
        data.player_id = -1;
        data.player_mng_id = -1;

        if( playerIconTypeC != null && playerIconTypeC.player_id >= 0 )
        {
            LdbMyPlayer LDB_MyPlayer = LDBManager.Instance.GetTable<LdbMyPlayer>();
            if ( LDB_MyPlayer != null )
            {
                var use_player_id = playerIconTypeC.player_id_is_master_id;						// trueならmaster_id、falseならplayer_mng_id
                var search_id = playerIconTypeC.player_id;										// master_idかplayer_mng_id

                // player_id_is_master_id chooses which table lookup runs; for GetPlayerById the
                // search_id is narrowed to int.
                if( ! use_player_id )
                {
                    data = LDB_MyPlayer.GetPlayerByMngId( search_id );
                }
                else
                {
                    data = LDB_MyPlayer.GetPlayerById( ((int)search_id) );
                }

                // Fallback: scan all owned players and compare the same kind of id. The loop has
                // no break, so if several players match, the last one in the array wins.
                if( data.player_id == -1 && data.player_mng_id == -1)
                {
                    MonoBehaviour.print("Trying Players Array...");
                    LdbMyPlayer.MyPlayer[] players = LDB_MyPlayer.Players;							// 所持選手全部
                    foreach( LdbMyPlayer.MyPlayer p in players )
                    {
                        var id = ( use_player_id ) ? p.player_id : p.player_mng_id;
                        if( id == search_id )
                        {
                            data = p;
                        }
                    }
                }

                // Still not found: both id fields are stamped with search_id, so callers get the
                // searched id back instead of -1, while the remaining fields are whatever the
                // lookups left.
                if( data.player_id == -1 && data.player_mng_id == -1)
                {
                    data.player_id = (int)search_id;
                    data.player_mng_id = search_id;
                }

            }
        }

        return data;
    }

    /***
	 * 修行中のマスクが表示されているかどうか
	 * @return 修行中のマスク	true:表示	false:非表示
	 */


	public bool GetStudyingMaskActive()
	{

		// activeSelf reads only this object's own flag, so it can be true while a parent keeps the
		// mask hidden.
		if (playerIconTypeC.go_studying_sprite.activeSelf)
		{
			return true;
		}

		return false;
	}

	/***
	 * マスクが表示されているかどうか
	 * @return マスク	true:表示	false:非表示
	 */
	public bool GetMaskActive()
	{
        // The same activeSelf rule as GetStudyingMaskActive applies to the plain mask.
        if (playerIconTypeC.go_mask_sprite.activeSelf)
        {
            return true;
        }

		return false;
	}

    public bool GetWarningActive()
    {
        return playerIconTypeC.IsUseWarning;
    }


    /// <summary>
    /// メンバー情報の状態に応じて選手アイコンのアップデート
    /// </summary>
    public void UpdateIconData()
    {
        playerIconTypeC.UpdateInformation();
    }

    /// <summary>
    /// 選手がデッキに登録されているか
    /// @return true: デッキに登録されている false:登録されていない
    /// </summary>
	public bool isStartingMember()
	{
		LdbMyPlayer.MyPlayer player = this.GetMyPlayer();
		LdbDeck deck = LDBManager.Instance.GetTable<LdbDeck>();

		// When no player is resolved, the id checked here is -1 or the fallback search id.
		return deck.CheckDeckMember(player.player_mng_id);
	}

    /// <summary>
    /// 選手のロック状態の確認
    /// @return ロック状態 true:される、false:されない
    /// </summary>
    public bool isLockedPlayer()
    {
		LdbMyPlayer.MyPlayer player = this.GetMyPlayer();

        // is_locked is read from whatever record GetMyPlayer returned, including the blank or
        // stamped fallback record.
        return player.is_locked;
    }

    /// <summary>
    /// 選手の管理IDを取得する。該当選手がいない場合は-1を返す。
    /// </summary>
    public long GetPlayerManageId()
    {
        // -1 comes back only when playerIconTypeC is null, its player_id is negative, or the table
        // is missing. An id that matches no owned player is returned as the searched id itself.
        var player = this.GetMyPlayer();
        return player.player_mng_id;
    }

    public void SetIconKind( IconKind _kind )
    {
        // icon_kind is written only here or in the inspector; iconKind exposes it read-only.
        this.icon_kind = _kind;
    }

}
