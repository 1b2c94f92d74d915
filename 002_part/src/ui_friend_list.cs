/*
 * Shows the friend list screen and handles every action on it. Each server request follows the
 * same path: register a completion callback on the friend table, send the request, and open a
 * "connecting" popup. When the request completes, the list is redrawn by the _reflesh coroutine,
 * and that coroutine closes the popup. Popups opened here reach back into this object by method
 * name, through YesNoButtonPopup target and yesFunctionName. The handlers share two fields:
 * connectingPopup, which the last opener overwrites, and tempFriend, which keeps the friend an
 * action targets until a popup's yes button confirms it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class ui_friend_list : SeqBase
{
    public UILabel friendCountLabel;
    public GameObject bannerPrefab;
    public GameObject bannerParent;
    public UIPanel scrollPanel;
    public string TEXT_FRIEND_ACCEPTATION_ERROR;
    private GameObject connectingPopup;
    /// <summary>
    /// Friend chosen for dissolve or acceptance, read later by the yes-button handlers, which
    /// receive no argument.
    /// </summary>
    private LdbFriend.Friend tempFriend;
    /// <summary>
    /// Banners in the order they were created, built by _reflesh and scanned by Update for culling.
    /// </summary>
    private List<GameObject> gos_banner;

    /// <summary>
    /// Stays false while _reflesh is rebuilding the banners, so Update leaves gos_banner alone
    /// during that time.
    /// </summary>
    private bool refresh_finish;

    void Awake()
    {
        SequenceManager.Instance.ShowHeader();
        SequenceManager.Instance.ShowFooter();

        this.on_back_button = TouchBackButton;

        LdbFriend ldb = LDBManager.Instance.GetTable<LdbFriend>();
        // The callback is registered before the request is sent, so the completed list goes
        // straight into Reflesh, which also closes the popup opened below.
        ldb.onGetFriendListFinish = Reflesh;
        ldb.GetFriendList();

        connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -10f), this);
    }

    void OnDestroy()
    {
        // Closes a connecting popup that is still open when the screen is destroyed, for example
        // when a request has not finished.
        if (connectingPopup != null)
        {
            connectingPopup.GetComponent<SeqPopup>().Close();
            connectingPopup = null;
        }
    }

    private void TouchBackButton()
    {
        if (SequenceManager.Instance.IsChanging() == true)
        {
            return;
        }

        this.TouchBack();
    }

    private void TouchFriendBanner(LdbFriend.Friend friend)
    {
        if (SequenceManager.Instance.IsChanging() == true)
        {
            return;
        }

        // Touching a banner only opens a profile for a confirmed friend; a banner in any other
        // status does nothing.
        if (friend.status == LdbFriend.FriendStatus.Friend)
        {
            SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);

            LdbFriend ldb = LDBManager.Instance.GetTable<LdbFriend>();

            ldb.onGetFriendDetailFinish = OnGetFriendDetailFinish;
            ldb.GetFriendDetail(friend.user_id);

            connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -10f), this);
        }
    }

    private void OnGetFriendDetailFinish()
    {
        if (connectingPopup != null)
        {
            // The profile popup is opened from the connecting popup's onFinish callback rather
            // than here, so it appears only after the connecting popup has finished closing.
            connectingPopup.GetComponent<ui_popup_connecting>().onFinish = OnFinishConnectingPopup;
            connectingPopup.GetComponent<SeqPopup>().Close();
            connectingPopup = null;
        }
    }

    private void OnFinishConnectingPopup()
    {
        GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_friend_profile", new Vector3(0f, 0f, -10f), this);
        popup.GetComponent<ui_popup_team_profile>().Init(ui_popup_team_profile.Type.Friend, 0, -1, true ,null,null);
    }

    private void TouchFriendKaijoButton(LdbFriend.Friend friend)
    {
        if (SequenceManager.Instance.IsChanging() == true)
        {
            return;
        }

        // Kept for TouchKaijoPopupYesButton, which the dissolve popup calls by name with no
        // arguments.
        tempFriend = friend;

        GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_friend_kaijo", new Vector3(0f, 0f, -10f), this);
        popup.GetComponent<YesNoButtonPopup>().target = gameObject;
        popup.GetComponent<YesNoButtonPopup>().yesFunctionName = "TouchKaijoPopupYesButton";
        popup.GetComponent<ui_popup_friend_kaijo>().Init(friend);
    }

    private void TouchKaijoPopupYesButton()
    {
        LdbFriend ldb = LDBManager.Instance.GetTable<LdbFriend>();
        // A dissolve also reloads the rental player list, which then redraws this screen.
        ldb.onUpdateFinish = UpdateRentalPlayerList;
        ldb.UpdateFriend(tempFriend.user_id, LdbFriend.FriendStatus.Dissolve);

        connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -10f), this);
    }

    private void TouchFriendCancelButton(LdbFriend.Friend friend)
    {
        if (SequenceManager.Instance.IsChanging() == true)
        {
            return;
        }

        LdbFriend ldb = LDBManager.Instance.GetTable<LdbFriend>();
        // Cancelling a sent request or rejecting a received one only needs the list redrawn.
        ldb.onUpdateFinish = Reflesh;
        ldb.UpdateFriend(friend.user_id, LdbFriend.FriendStatus.Cancel);

        connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -10f), this);
    }

    private void TouchFriendRejectionButton(LdbFriend.Friend friend)
    {
        if (SequenceManager.Instance.IsChanging() == true)
        {
            return;
        }

        LdbFriend ldb = LDBManager.Instance.GetTable<LdbFriend>();
        ldb.onUpdateFinish = Reflesh;
        ldb.UpdateFriend(friend.user_id, LdbFriend.FriendStatus.Reject);

        connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -10f), this);
    }

    private void TouchFriendAcceptationButton(LdbFriend.Friend friend)
    {
        if (SequenceManager.Instance.IsChanging() == true)
        {
            return;
        }

        tempFriend = friend;
        CheckFriendAcceptation();
    }

    private void CheckFriendAcceptation()
    {
        LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
        LdbFriend ldbFriend = LDBManager.Instance.GetTable<LdbFriend>();

        // Only confirmed friends count toward the limit. For example, with 30 friends and
        // Friend_max 30, control goes to the else branch. There, Friend_max 50 with Friend_max_cap
        // 50 shows the "stock is max" popup, while Friend_max 30 with cap 50 offers an extension
        // instead.
        if (GetFriendCount() < ldbUser.Friend_max)
        {
            ldbFriend.onUpdateFinish = OnFriendAcceptationFinish;
            ldbFriend.UpdateFriend(tempFriend.user_id, LdbFriend.FriendStatus.Friend);

            connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -10f), this);
        }
        else
        {
            if (ldbUser.Friend_max >= ldbUser.Friend_max_cap)
            {
                SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_friend_stock_is_max", new Vector3(0f, 0f, -10f), this);
            }
            else
            {
                GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_lack_of_friend_stock", new Vector3(0f, 0f, -10f), this);
                popup.GetComponent<YesNoButtonPopup>().target = gameObject;
                popup.GetComponent<YesNoButtonPopup>().yesFunctionName = "TouchLackOfFriendStockYesButton";
            }
        }
    }

    private void TouchLackOfFriendStockYesButton()
    {
        LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();

        // A ticket is offered before Golden_ball. If the user has neither, the popup asks for 1
        // GB, and its yes button leads to the GB shop.
        if (ldb_user.Friend_max_increase_ticket > 0)
        {
            GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_friend_stock_extension_by_item", new Vector3(0f, 0f, -10f), this);
            popup.GetComponent<YesNoButtonPopup>().target = gameObject;
            // After the extension is confirmed, the capacity check runs again for the same
            // tempFriend, so the acceptance goes ahead once Friend_max has grown.
            popup.GetComponent<YesNoButtonPopup>().yesFunctionName = "CheckFriendAcceptation";
        }
        else if (ldb_user.Golden_ball > 0)
        {
            GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_friend_stock_extension_by_GB", new Vector3(0f, 0f, -10f), this);
            popup.GetComponent<YesNoButtonPopup>().target = gameObject;
            popup.GetComponent<YesNoButtonPopup>().yesFunctionName = "CheckFriendAcceptation";
        }
        else
        {
            GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_lack_of_GB", new Vector3(0f, 0f, -10f), this);
            popup.GetComponent<ui_popup_lack_of_GB>().SetGBCount(1);
            popup.GetComponent<YesNoButtonPopup>().target = gameObject;
            popup.GetComponent<YesNoButtonPopup>().yesFunctionName = "TouchLackOfGBYesButton";
        }
    }

    private void OnFriendAcceptationFinish()
    {
        LdbFriend ldbFriend = LDBManager.Instance.GetTable<LdbFriend>();

        // A result of 0 means the acceptance succeeded. Any other value closes the connecting
        // popup here, because no redraw will follow to close it, and then shows
        // TEXT_FRIEND_ACCEPTATION_ERROR.
        if (ldbFriend.friend_list_update_result == 0)
        {
            UpdateRentalPlayerList();
        }
        else
        {
            if (connectingPopup != null)
            {
                connectingPopup.GetComponent<SeqPopup>().Close();
                connectingPopup = null;
            }

            GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
            popup.GetComponent<ui_popup_message>().message.text = TEXT_FRIEND_ACCEPTATION_ERROR;
            popup.GetComponent<ResizePopup>().SizeToFit();
        }
    }

    private void TouchLackOfGBYesButton()
    {
        this.ChangeSequence("ui_shop_GB", false, true);
    }

    private void TouchDetailButton(LdbFriend.Friend friend)
    {
        if (SequenceManager.Instance.IsChanging() == true) { return; }
        StartCoroutine(waitGetManagerProfile(friend.user_id));
    }

    private IEnumerator waitGetManagerProfile(int user_id)
    {
        // A new connecting popup is opened only if none is already showing, so a second one is not
        // stacked on top.
        if(connectingPopup == null){ connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -10f), this); }
        
        LdbFriend lf = LDBManager.Instance.GetTable<LdbFriend>();
        bool is_finished = false;
        lf.onGetManagerProfileFinish = () => { is_finished = true; };
        lf.GetManagerProfile(user_id);

        // Polls once per frame until the GetManagerProfile callback sets the flag; there is no
        // timeout.
        while(is_finished == false){
            yield return null;
        }

        // If the profile cannot be browsed, a restriction message is shown. Otherwise the target
        // user is passed through the static seq_manager_profile.TargetUserId, and the screen
        // changes to the profile sequence.
        if( lf.manager_profile.browsable == false){
            
            if (connectingPopup != null)
            {
                connectingPopup.GetComponent<SeqPopup>().Close();
                connectingPopup = null;
            }

            GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
            popup.GetComponent<ui_popup_message>().SetTitle("閲覧制限",false,0);
            popup.GetComponent<ui_popup_message>().message.text = "ユーザーの設定により、\n監督プロフィールを閲覧できなくなっております。";
            popup.GetComponent<ResizePopup>().SizeToFit();
        }else{        
            seq_manager_profile.TargetUserId = user_id;
            this.ChangeSequence("ui_manager_profile", false, true);
        }
    }

    private void UpdateRentalPlayerList()
    {
        NwCmdRentalPlayerList nw = NetworkManager.Instance.GetCmd<NwCmdRentalPlayerList>();
        nw.ExecCmd();

        // Reflesh is started right after ExecCmd, without waiting for that command to finish.
        Reflesh();
    }

    private void Reflesh()
    {
        StartCoroutine("_reflesh");
    }

    private IEnumerator _reflesh()
    {
        refresh_finish = false;

        // Children are removed from last to first, so indexes do not shift during the loop. The
        // yield that follows lets Unity's deferred Destroy finish before the grid gets new
        // children.
        for (int i = bannerParent.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(bannerParent.transform.GetChild(i).gameObject);
        }
        yield return null;

        LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
        friendCountLabel.text = GetFriendCount().ToString() + "/" + ldbUser.Friend_max.ToString();

        LdbFriend ldbFriend = LDBManager.Instance.GetTable<LdbFriend>();
        // The table's array is copied first, so sorting does not reorder ldb.friend.
        List<LdbFriend.Friend> friendList = new List<LdbFriend.Friend>(ldbFriend.friend);

        friendList.Sort(CompareFriendStatus);

        gos_banner = new List<GameObject>();
        for (int i = 0; i < friendList.Count; i++)
        {
            // Rejected entries are never shown.
            if (friendList[i].status == LdbFriend.FriendStatus.Reject)
            {
                continue;
            }

            GameObject banner = NGUITools.AddChild(bannerParent, bannerPrefab);
            banner.GetComponent<FriendListBanner>().onTouchFriendBanner = TouchFriendBanner;
            banner.GetComponent<FriendListBanner>().onTouchFriendKaijoButton = TouchFriendKaijoButton;
            banner.GetComponent<FriendListBanner>().onTouchCancelButton = TouchFriendCancelButton;
            banner.GetComponent<FriendListBanner>().onTouchAcceptationButton = TouchFriendAcceptationButton;
            banner.GetComponent<FriendListBanner>().onTouchRejectionButton = TouchFriendRejectionButton;
            banner.GetComponent<FriendListBanner>().onTouchDetailButton = TouchDetailButton;
            banner.GetComponent<FriendListBanner>().Init(friendList[i]);
            gos_banner.Add(banner);
            // Waits for each banner's face texture before creating the next one, so banners appear
            // one at a time.
            while(!banner.GetComponent<FriendListBanner>().playerIcon.IsFaceTextureLoaded()){
                yield return null;
            }
        }

        // The grid is repositioned once, after every banner exists. The frame yield lets the
        // positions settle before the popup closes and Update starts culling.
        bannerParent.GetComponent<UIGrid>().repositionNow = true;
        yield return null;

        if (connectingPopup != null)
        {
            connectingPopup.GetComponent<SeqPopup>().Close();
            connectingPopup = null;
        }

        refresh_finish = true;
    }

    /// <summary>
    /// Counts only entries with status Friend, so pending requests do not use up Friend_max.
    /// </summary>
    private int GetFriendCount()
    {
        LdbFriend ldb = LDBManager.Instance.GetTable<LdbFriend>();

        int count = 0;

        for (int i = 0; i < ldb.friend.Length; i++)
        {
            if (ldb.friend[i].status == LdbFriend.FriendStatus.Friend)
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// Sort order for the list: WaitResponse first, Require second, Friend last. Any other status
    /// compares as 0 when it is the first argument. List.Sort is unstable, so entries that compare
    /// equal may change order between refreshes.
    /// </summary>
    private int CompareFriendStatus(LdbFriend.Friend a, LdbFriend.Friend b)
    {
        switch (a.status)
        {
            case LdbFriend.FriendStatus.WaitResponse:
                if (b.status == LdbFriend.FriendStatus.WaitResponse)
                {
                    return 0;
                }
                return -1;
            case LdbFriend.FriendStatus.Require:
                if (b.status == LdbFriend.FriendStatus.WaitResponse)
                {
                    return 1;
                }
                else if (b.status == LdbFriend.FriendStatus.Friend)
                {
                    return -1;
                }
                return 0;
            case LdbFriend.FriendStatus.Friend:
                if (b.status == LdbFriend.FriendStatus.Friend)
                {
                    return 0;
                }
                return 1;
        }

        return 0;
    }


    void Update()
    {
        if (refresh_finish == false)
            return;

        for (int i = 0; i < this.gos_banner.Count; ++i)
        {
            var pos = this.gos_banner[i].transform.localPosition;
            // clipRange is NGUI's Vector4 of centre and size, where y is the centre height and w
            // the height. For example, with y 0 and w 400, banners above 800 or below -800 are
            // hidden. The first and last banners are always kept active.
            if (pos.y > scrollPanel.clipRange.y + scrollPanel.clipRange.w * 2.0f
                || gos_banner[i].transform.localPosition.y < scrollPanel.clipRange.y - scrollPanel.clipRange.w * 2.0f)
            {
                if (i != 0 && i != this.gos_banner.Count - 1)
                {
                    gos_banner[i].SetActive(false);
                    continue;
                }
            }

            gos_banner[i].SetActive(true);
        }

        // Runs the base SeqBase update after culling. The early return above skips it until the
        // first refresh is done.
        base.Update();
    }
}
