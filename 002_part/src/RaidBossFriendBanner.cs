/*
 * Fills a banner for another player's raid activity and opens player details when its icon is
 * touched. Both public Init overloads run the private Init for the name, emblem, icon and friend
 * mark. One then adds a rival club line with the time since last play; the other adds an icon with
 * points. TouchPlayerIcon opens the player's own deck keyman, a fetched friend's player, or the
 * given player. The friend path is asynchronous: it opens a connecting popup, and the detail opens
 * only after the fetch ends and that popup closes.
 */
using UnityEngine;

public class RaidBossFriendBanner : MonoBehaviour
{
    public UILabel teamNameLabel;
    public GameObject emblem;
    public GameObject playerIconPrefab;
    public GameObject playerIconRoot;
    public GameObject friendIcon;
    public UILabel levelLabel;
    public UILabel middleLabel;
    public UILabel lowerLabel;
    public UISprite middleSprite;   

    public string TEXT_RIVAL_CLUB_DEFEAT;   // ライバルクラブ(Lv17)を撃破
    public string TEXT_RIVAL_CLUB_ATTACK;   // ライバルクラブ(Lv17)を攻撃

    public string TEXT_GACHA_POINT;         // ガチャロワイヤルポイント +1000
    public string TEXT_DP_DAMAGE;           // DPダメージ +50000

    public string TEXT_FORMAT_LASTPLAY;     // 最終プレイ %sh前
    public string TEXT_BEFORE_DAY;          // (数字)日
    public string TEXT_BEFORE_HOUR;         // (数字)時間
    public string TEXT_BEFORE_MINUTE;       // (数字)分

    private int userId;
    private GameObject connectingPopup;
    private long tempPlayerId;

    public void Init(string teamName, int emblemId, long playerMasterId, int _userId, int level, bool isDefeat, string rivalClubName, int rivalClubLevel, System.DateTime lastPlay)
    {
        Init(teamName, emblemId, playerMasterId, _userId, level);
        middleLabel.gameObject.SetActive(true);
        middleLabel.text = string.Format(isDefeat ? TEXT_RIVAL_CLUB_DEFEAT : TEXT_RIVAL_CLUB_ATTACK, rivalClubName, rivalClubLevel);
        middleLabel.color = isDefeat ? Color.red : new Color(1.0f, 0.58f, 0f);

        Vector3 local_scale = middleLabel.transform.localScale;
        // Shrinks the label horizontally only when it is wider than 318. For example, scale 20 and
        // relative width 20 give 400, so the rate is 0.795 and the scale becomes 15.9, for a width
        // of 318; the y scale is untouched.
        if (318f < local_scale.x * middleLabel.relativeSize.x)
        {
            float rate = 318f / (local_scale.x * middleLabel.relativeSize.x);
            local_scale.x *= rate;
            middleLabel.transform.localScale = local_scale;
        }

        LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();
        // Elapsed time uses the largest unit present: 2 days 5 hours shows days, 3 hours 20
        // minutes shows 3 hours, and 45 minutes shows 45 minutes. The number is joined to the unit
        // text and passed as a single format argument.
        System.TimeSpan time_span = ldb_user.GetNow() - lastPlay;
        if (time_span.Days > 0)
        {
            lowerLabel.text = string.Format(TEXT_FORMAT_LASTPLAY, time_span.Days + TEXT_BEFORE_DAY);
        }
        else if (time_span.Hours > 0)
        {
            lowerLabel.text = string.Format(TEXT_FORMAT_LASTPLAY, time_span.Hours + TEXT_BEFORE_HOUR);
        }
        else
        {
            lowerLabel.text = string.Format(TEXT_FORMAT_LASTPLAY, time_span.Minutes + TEXT_BEFORE_MINUTE);
        }
    }

    public void Init(string teamName, int emblemId, long playerMasterId, int _userId, int level, bool isDefeat, int lowerPoint)
    {
        Init(teamName, emblemId, playerMasterId, _userId, level);
        middleSprite.gameObject.SetActive(true);
        // isDefeat picks both the icon and the text: gacha points in red, or DP damage in orange.
        middleSprite.spriteName = isDefeat ? "event_rivalclub_icon_datou" : "event_rivalclub_icon_kogeki";
        middleSprite.MakePixelPerfect();
        lowerLabel.text = string.Format(isDefeat ? TEXT_GACHA_POINT : TEXT_DP_DAMAGE, lowerPoint);
        lowerLabel.color = isDefeat ? Color.red : new Color(1.0f, 0.58f, 0f);
    }

    private void Init(string teamName, int emblemId, long playerMasterId, int _userId, int level)
    {
        // userId is kept for the friend check here and for the own-user check in TouchPlayerIcon.
        userId = _userId;
        teamNameLabel.text = teamName;
        LoadABEmblem.Instance.CreateEmblem(emblem, emblemId);
        LoadABEmblem.Instance.UnloadAssetBundle();
        GameObject obj = NGUITools.AddChild(playerIconRoot, playerIconPrefab);
        obj.GetComponent<PlayerIconBase>().Init(playerMasterId, false, false, 0f, true, false, false, false, -1, -1, true);

        // プレイヤー情報を表示するためのコンポーネント
        PlayerIconMessage msg = obj.AddComponent<PlayerIconMessage>();
        msg.target = this.gameObject;
        // This string must match the private TouchPlayerIcon method name; PlayerIconMessage is
        // given playerMasterId for the call.
        msg.functionName = "TouchPlayerIcon";
        msg.Init(playerMasterId);

        // アイコンクリック用Collider
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.isTrigger = true;
        collider.size = new Vector3(90, 90, 1);

        // フレンド判定
        LdbFriend ldb_friend =  LDBManager.Instance.GetTable<LdbFriend>();
        friendIcon.SetActive(ldb_friend.IsFriend(userId));

        // LV表示
        levelLabel.text = "Lv. " + level;
    }

    // プレイヤー詳細ポップアップを開く
    private void TouchPlayerIcon(long playerMasterId)
    {
        // ポップアップを表示する
        SeqPopup parent_popup = NGUITools.FindInParents<SeqPopup>(this.gameObject);
        // Does nothing without a parent SeqPopup or while that popup is closing; every popup
        // opened here sits 5 units in front of it in z.
        if (parent_popup != null && parent_popup.IsClosing == false)
        {
            LdbLogin ldb_login = LDBManager.Instance.GetTable<LdbLogin>();
            LdbFriend ldb_friend = LDBManager.Instance.GetTable<LdbFriend>();

            // For the local user the touched id is ignored and the current deck's keyman is shown
            // as MY.
            if (userId == ldb_login.User_id)
            {
                LdbDeck ldb_deck = LDBManager.Instance.GetTable<LdbDeck>();

                GameObject obj = SequenceManager.Instance.OpenPopupFromPopup(
                    "ui_popup_player_detail",
                    new Vector3(0f, 0f, parent_popup.transform.localPosition.z - 5f),
                    parent_popup
                    );
                obj.GetComponent<seq_player_detail_popup>().Init(
                    ldb_deck.GetCurDeck().keyman_player_mng_id,
                    UI_PDP_ButtonsController.MODE.ONE_BUTTON,
                    seq_player_detail_popup.E_PLAYER_CATEGORY.MY,
                    parent_popup.transform.localPosition.z - 5f,
                    null
                    );
            }
            else if (ldb_friend.IsFriend(userId))
            {
                // Stored for OnFinishConnectingPopup, which matches it against the fetched
                // players.
                tempPlayerId = playerMasterId;

                // The handler lives on the shared friend table, so assigning it replaces any
                // handler set by another banner.
                ldb_friend.onGetFriendDetailFinish = this.OnGetFriendDetailFinish;
                ldb_friend.GetFriendDetail(userId);

                connectingPopup = SequenceManager.Instance.OpenPopupFromPopup(
                    "ui_popup_connecting",
                    new Vector3(0f, 0f, parent_popup.transform.localPosition.z - 5f),
                    parent_popup
                    );
            }
            else
            {
                GameObject obj = SequenceManager.Instance.OpenPopupFromPopup(
                    "ui_popup_player_detail",
                    new Vector3(0f, 0f, parent_popup.transform.localPosition.z - 5f),
                    parent_popup
                    );
                obj.GetComponent<seq_player_detail_popup>().Init(
                    playerMasterId,
                    UI_PDP_ButtonsController.MODE.ONE_BUTTON,
                    seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER,
                    parent_popup.transform.localPosition.z - 5f,
                    null
                    );
            }            
        }
    }

    private void OnGetFriendDetailFinish()
    {
        if (connectingPopup != null)
        {
            // The detail popup opens from the connecting popup's onFinish, after that popup has
            // closed; clearing the field makes a repeat callback do nothing.
            connectingPopup.GetComponent<ui_popup_connecting>().onFinish = this.OnFinishConnectingPopup;
            connectingPopup.GetComponent<SeqPopup>().Close();
            connectingPopup = null;
        }

    }

    private void OnFinishConnectingPopup()
    {
        // ポップアップを表示する
        SeqPopup parent_popup = NGUITools.FindInParents<SeqPopup>(this.gameObject);
        if (parent_popup != null)
        {
            LdbFriend ldb_friend = LDBManager.Instance.GetTable<LdbFriend>();

            // Opens the first player whose player_id matches tempPlayerId, using its
            // player_mng_id; with no match, nothing opens.
            foreach (LdbGame.GamePlayer player in ldb_friend.friend_detail.players)
            {
                if (player.player_id == tempPlayerId)
                {
                    GameObject obj = SequenceManager.Instance.OpenPopupFromPopup(
                        "ui_popup_player_detail",
                        new Vector3(0f, 0f, parent_popup.transform.localPosition.z - 5f),
                        parent_popup
                        );
                    obj.GetComponent<seq_player_detail_popup>().Init(
                        player.player_mng_id,
                        UI_PDP_ButtonsController.MODE.ONE_BUTTON,
                        seq_player_detail_popup.E_PLAYER_CATEGORY.FRIEND,
                        parent_popup.transform.localPosition.z - 5f,
                        null
                        );
                    break;
                }
            }
        }
    }
}
