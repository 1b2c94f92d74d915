/*
 * Holds reward definitions read from server JSON and sends reward claims to the server.
 * ResponseApplStart fills the SNS-link bonus, the SNS-post reward table, the review bonus and the
 * tutorial rewards, while ResponseInvite and ResponseInviteInfo fill the invite reward.
 * ReviewDone, SnsPost and SnsRenkei each set onRewardRequireFinish to a private handler and call
 * RewardRequire, whose coroutine sends the claim, refreshes the present list and then runs that
 * handler once. Each handler then runs the caller's onRewardFinish once and clears it, so a caller
 * sets onRewardFinish before starting a request, and a second request started before the first
 * finishes replaces the pending handler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class LdbReward : LDBTableBase {
    /// <summary>
    /// Order matters: SnsPost indexes sns_post_rewards by this enum's value, and ResponseApplStart
    /// converts the server's 1-based type number to it by subtracting one.
    /// </summary>
    public enum PostType {
        AreaClear,   //エリアクリア
        AreaComplete,//エリアコンプリート
        StageComplete,//ステージコンプリート
        LeagueClassUp,//リーグ昇格
        ShareNews,      //ニュースシェア
        Gacha           //クジ
    }

    public enum RewardRequireId {
        SnsRenkeiTwitter = 1,
        SnsRenkeiFacebook = 2,
        SNS_RENKEI_TW = SnsRenkeiTwitter,
        SNS_RENKEI_FB = SnsRenkeiFacebook,
        Review = 10,
        Review_close = 11,
        /// <summary>
        /// The SnsPost offsets are added to a per-post id, so AreaClear with info_id 5 is claimed
        /// as 10005.
        /// </summary>
        SnsPost_areaclear_offset = 10000,
        SnsPost_areacomplete_offset = 20000,
        SnsPost_stagecomplete_offset = 30000,
        SnsPost_news_offset = 60000
    }


    /// <summary>
    /// Overwritten by ResponseApplStart, and also copied into sns_renkei_present as its count.
    /// </summary>
    public int sns_renkei_bonus_gb_num = 3;
    private LdbPresent.Present sns_renkei_present;
    public struct SnsPostReward {
        public int id;
        public PostType post_type;
        public string start_date;
        public string end_date;

        public LdbPresent.PresentType present_type;
        public int present_num;
        public int present_param;
        public string present_name;
        public string present_description;
    }
    public SnsPostReward[] sns_post_rewards;
    public int[] tutorial_reward_player_id;

    public struct TutorialReward {
        public int present_type;
        public int present_param;
        public int present_num;
        public string present_name;
        public string present_description;
    };
    public TutorialReward[] tutorial_reward;

    public LdbPresent.Present review_bonus;
    public LdbPresent.Present invited_reward;

    public delegate void OnRewardRequireFinish();
    public OnRewardRequireFinish onRewardRequireFinish;
    public delegate void OnRewardFinish();
    public OnRewardFinish onRewardFinish;


    /// <summary>
    /// Must run before ReviewDone, SnsPost or SnsRenkei, since those send the presents and table
    /// entries filled here; each JSON table is keyed by two-digit row strings.
    /// </summary>
    public void ResponseApplStart(JsonData j){
        sns_renkei_bonus_gb_num = (int)j[ "53" ][ "00" ][ "00" ];
        sns_renkei_present.type = LdbPresent.PresentType.GoldenBall;
        sns_renkei_present.param = 1;
        sns_renkei_present.num = sns_renkei_bonus_gb_num;
        sns_renkei_present.name = j[ "53" ][ "00" ][ "01" ].ToString();
        sns_renkei_present.explanation = j[ "53" ][ "00" ][ "02" ].ToString();

        // One SnsPostReward per row of table "54"; the array is replaced, not appended to.
        int snsc = j[ "54" ].Count;
        sns_post_rewards = new SnsPostReward[snsc];
        for( int i = 0 ; i < snsc ; i ++ ){
            // Row keys are zero-padded, so i = 3 reads row "03".
            string k = string.Format( "{0:D2}", i );
            sns_post_rewards[i].id = (int)j[ "54" ][ k ][ "00" ];
            // The server's type number is 1-based, so 1 becomes AreaClear and 6 becomes Gacha.
            sns_post_rewards[i].post_type = (PostType)(((int)j[ "54" ][ k ][ "01" ]) - 1);
            sns_post_rewards[i].start_date = j[ "54" ][ k ][ "02" ].ToString();
            sns_post_rewards[i].end_date = j[ "54" ][ k ][ "03" ].ToString();
            // The present type is derived from the type code and the param column, because code 3
            // resolves to an item type through the param.
            sns_post_rewards[i].present_type = ConvPresetntType( (int)j[ "54" ][ k ][ "04" ], (int)j[ "54" ][ k ][ "06" ] );
            sns_post_rewards[i].present_num = (int)j[ "54" ][ k ][ "05" ];
            sns_post_rewards[i].present_param = (int)j[ "54" ][ k ][ "06" ];
            sns_post_rewards[i].present_name = j[ "54" ][ k ][ "07" ].ToString();
            sns_post_rewards[i].present_description = j[ "54" ][ k ][ "08" ].ToString();
        }

        review_bonus.type	= LdbPresent.ConvItemMasterId( (int)j[ "59" ][ "00" ][ "00" ] );
        review_bonus.param	= (int)j[ "59" ][ "00" ][ "01" ];
        review_bonus.num	= (int)j[ "59" ][ "00" ][ "02" ];
        review_bonus.name	= j[ "59" ][ "00" ][ "03" ].ToString();
        review_bonus.explanation = j[ "59" ][ "00" ][ "04" ].ToString();

        // tutorial_reward_player_id and tutorial_reward are filled in step and share each index.
        int tc = j[ "60" ].Count;
        tutorial_reward_player_id = new int[tc];
        tutorial_reward = new TutorialReward[ tc ];
        for( int i = 0 ; i < tc ; i ++ ){
            string k = string.Format( "{0:D2}", i );
            tutorial_reward_player_id[i] = (int)j[ "60" ][ k ][ "00" ];
            tutorial_reward[i].present_type = (int)j[ "60" ][ k ][ "03" ];
            tutorial_reward[i].present_param = (int)j[ "60" ][ k ][ "00" ];
            tutorial_reward[i].present_num = (int)j[ "60" ][ k ][ "04" ];
            tutorial_reward[i].present_name = j[ "60" ][ k ][ "01" ].ToString();
            tutorial_reward[i].present_description = j[ "60" ][ k ][ "02" ].ToString();
        }
    }
    
    public void RewardRequire( int r_id, LdbPresent.Present present ){
        StartCoroutine( _reward_require( r_id, present ) );
    }

    /// <summary>
    /// Each network command is polled once per frame until it finishes; the present list is
    /// refetched only after the claim completes, so the handler sees the updated list.
    /// </summary>
    private IEnumerator _reward_require( int r_id, LdbPresent.Present present ){
        NetworkManager nm = NetworkManager.Instance;

        NwCmdRewardRequire nc = nm.GetCmd<NwCmdRewardRequire>();
        nc.ExecCmd( r_id, present );
        while( !nc.IsFinished() ){ yield return null; }

        NwCmdPresentList pl = nm.GetCmd<NwCmdPresentList>();
        pl.ExecCmd();
        while( !pl.IsFinished() ){ yield return null; }
        // The handler is cleared after one call, so each request needs its handler set again
        // before RewardRequire.
        if( onRewardRequireFinish != null ){
            onRewardRequireFinish();
            onRewardRequireFinish = null;
        }

        yield return null;
    }


    /// <summary>
    /// Both choices send review_bonus, and only the accepting path's handler jumps to the store.
    /// </summary>
    public void ReviewDone( bool review_flag = true ){
        if( review_flag ){
            onRewardRequireFinish = _review_done_finish;
            RewardRequire( (int)RewardRequireId.Review, review_bonus );
        }else{
            onRewardRequireFinish = _review_close_done_finish;
            RewardRequire( (int)RewardRequireId.Review_close, review_bonus );
        }
    }
    
    /// <summary>
    /// Marks the review as done before leaving for the store, then passes completion to the caller.
    /// </summary>
    private void _review_done_finish(){
        LdbUser lu = LDBManager.Instance.GetTable<LdbUser>() as LdbUser;
        lu.Is_review_done = true;
        SequenceManager.Instance.JumpToStore();
        if( onRewardFinish != null ){
            onRewardFinish();
            onRewardFinish = null;
        }
    }

    /// <summary>
    /// Closing the prompt also sets Is_review_done, so the review prompt is treated as handled
    /// either way.
    /// </summary>
    private void _review_close_done_finish(){
        LdbUser lu = LDBManager.Instance.GetTable<LdbUser>() as LdbUser;
        lu.Is_review_done = true;
        if( onRewardFinish != null ){
            onRewardFinish();
            onRewardFinish = null;
        }
    }

    /// <summary>
    /// The reward comes from the table row at the post type's index; pass info_id -1 to use the
    /// current time in minutes as the id.
    /// </summary>
    public void SnsPost( PostType type, int info_id ){
        onRewardRequireFinish = _sns_post_finish;
        SnsPostReward spr = sns_post_rewards[(int)type];
        LdbPresent.Present present = new LdbPresent.Present();
        present.type = spr.present_type;
        present.param = spr.present_param;
        present.num = spr.present_num;
        present.name = spr.present_name;
        present.explanation = spr.present_description;

        // クジ機能用 info_idが渡されてこない場合は2013年1月1日からの経過分数を使う
        if (info_id == -1 ){
            // The minutes between the user's current time and a fixed base time become the id, so
            // a later post gets a larger id.
            LdbUser lu = LDBManager.Instance.GetTable<LdbUser>() as LdbUser;
            System.DateTime	now = lu.GetNow();
            System.DateTime init = new System.DateTime( 2013, 1, 1, 0, 0, 0, 0 );
            System.TimeSpan span = now - init;
            info_id = (int)span.TotalMinutes;
        }

        // LeagueClassUp and Gacha keep offset 0, so their claim id is info_id alone.
        int offset = 0;
        switch( type ){
        case PostType.AreaClear:    offset = (int)RewardRequireId.SnsPost_areaclear_offset; break;
        case PostType.AreaComplete: offset = (int)RewardRequireId.SnsPost_areacomplete_offset; break;
        case PostType.StageComplete:offset = (int)RewardRequireId.SnsPost_stagecomplete_offset; break;
        case PostType.ShareNews:    offset = (int)RewardRequireId.SnsPost_news_offset; break;
        }
        int p_info_id = offset + info_id;

        RewardRequire( p_info_id, present );
    }

    /// <summary>
    /// SNS投稿時の 獲得アイテム進呈完了
    /// </summary>
    private void _sns_post_finish(){
        if( onRewardFinish != null ){
            onRewardFinish();
            onRewardFinish = null;
        }
    }

    /// <summary>
    /// SNS連携時の ゴールデンボール進呈
    /// </summary>
    public void SnsRenkei( RewardRequireId r_id ){
        if( !(( r_id == RewardRequireId.SnsRenkeiFacebook )||( r_id == RewardRequireId.SnsRenkeiTwitter )) ){
            _sns_renkei_finish();
        }
        // The Twitter and Facebook cases send the GoldenBall present built in ResponseApplStart,
        // with the link id (1 or 2) as the claim id.
        onRewardRequireFinish = _sns_renkei_finish;
        RewardRequire( (int)r_id, sns_renkei_present );
    }

    /// <summary>
    /// SNS連携時の ゴールデンボール進呈完了
    /// </summary>
    private void _sns_renkei_finish(){
        if( onRewardFinish != null ){
            onRewardFinish();
            onRewardFinish = null;
        }
    }

    /// <summary>
    /// Reads the invite reward from key "03"; name, type, param and count come from columns "01",
    /// "00", "02" and "03", and icon and present ids are zeroed.
    /// </summary>
    public void ResponseInvite( JsonData j ){
        invited_reward.present_id = 0;
        invited_reward.icon_id = 0;
        invited_reward.name = j[ "03" ][ "01" ].ToString();
        invited_reward.explanation = string.Empty;

        invited_reward.type = (LdbPresent.PresentType)(int)j[ "03" ][ "00" ];
        invited_reward.param = (int)j[ "03" ][ "02" ];
        invited_reward.num = (int)j[ "03" ][ "03" ];

        // A GbPass reward is always shown with a count of one, whatever count the server sent.
        if( invited_reward.type == LdbPresent.PresentType.GbPass ){
            invited_reward.num = 1; 
        }
    }

    /// <summary>
    /// Same layout as ResponseInvite, read from key "04" instead of "03".
    /// </summary>
    public void ResponseInviteInfo( JsonData j ){
        invited_reward.present_id = 0;
        invited_reward.icon_id = 0;
        invited_reward.name = j[ "04" ][ "01" ].ToString();
        invited_reward.explanation = string.Empty;

        invited_reward.type = (LdbPresent.PresentType)(int)j[ "04" ][ "00" ];
        invited_reward.param = (int)j[ "04" ][ "02" ];
        invited_reward.num = (int)j[ "04" ][ "03" ];

        if( invited_reward.type == LdbPresent.PresentType.GbPass ){
            invited_reward.num = 1; 
        }
    }


    /// <summary>
    /// Maps server type codes: 1 Money, 2 FriendPoint, 3 an item type resolved from param, 4
    /// Player.
    /// </summary>
    public LdbPresent.PresentType ConvPresetntType( int type, int param ){
        LdbPresent.PresentType r = LdbPresent.PresentType.Money;
        switch( type ){
        case 1 : r = LdbPresent.PresentType.Money; break;
        case 2 : r = LdbPresent.PresentType.FriendPoint; break;
        case 3 : r = LdbPresent.ConvItemMasterId( param ); break;
        case 4 : r = LdbPresent.PresentType.Player; break;
        // Any other code keeps the Money default set above.
        default: break;
        }
        return r;
    }

}
