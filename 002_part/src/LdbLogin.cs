/*
 * Keeps the signed-in account's id, password, token, invite id and tutorial flag in a one-table
 * local SQLite store, and turns server JSON into login-bonus, stamp-bonus, premium-membership and
 * service-termination data. Insert, Select, UpdateToken, SetInviteUerId and Transfer each open the
 * database through LDBManager, run one statement and close it, keeping the same values in private
 * fields that the accessors expose. The response methods walk JSON objects whose children are
 * keyed by two-digit index strings, and they fill public arrays that IsLoginBonus and the premium
 * checks read later. CheckLoginBonus, GetPremiumMemberShipInfo and GetServiceTerminationInfo start
 * coroutines that run network commands, poll them each frame until they finish, and then fire a
 * callback.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using LitJson;

/////////////////////////////////////////////////////////////////////////////////////
//
//  SQL login テーブル
//
public class LdbLogin : LDBTableBase
{
    /// <summary>
    /// Stays -1 until Select or Insert assigns it, and Reset puts it back. Select also sets it to
    /// -1 when reading throws. UpdateToken and SetInviteUerId use it as the WHERE key, so they only
    /// affect a row once an id has been loaded or inserted.
    /// </summary>
    private int    user_id       = -1;              // ユーザーID
    private string password      = null;            // パスワード
    private string token         = null;            // トークン
    /// <summary>
    /// Written to the row by Insert and SetInviteUerId and read back by Select, which also copies
    /// it into AtomManager.
    /// </summary>
    private int    invite_user_id =-1;              // 維持招待ユーザーID
    /// <summary>
    /// Stored as an INTEGER column. Insert writes the current value and Select overwrites it from
    /// the row.
    /// </summary>
    private int    tutorial       = 0;              // チュートリアルから開始したか

    // ログインボーナスの情報
    public struct LoginBonus
    {
        public int mode;
        public int banner_id;
        public string title;
        public int day;
        /// <summary>
        /// Filled by ResponseLoginBonus or ResponseLoginBonusSingle. Each array is empty, not null,
        /// when the server marks its first entry's type as -1.
        /// </summary>
        public LdbUser.BonusData[] current_bonuses;
        public LdbUser.BonusData[] next_bonuses;
    }

    /// <summary>
    /// Numbered from 0 in declaration order, so StartDash is 0 and Platinum is 4.
    /// </summary>
    public enum LoginBonusMode
    {
        StartDash = 0,      // 入所ログインボーナス
        ComeBack,           // 復帰ログインボーナス
        Normal,             // 通常ログインボーナス
        OneDay,             // 日替わりログインボーナス
        Platinum,           // プレミアムログインボーナス
    }
    

    /// <summary>
    /// Replaced as a whole by each response parse or by ResetNormalLoginBonus. IsNormalLoginBonus
    /// reads its Length, so it must be assigned before that check runs.
    /// </summary>
    public LdbLogin.LoginBonus[] login_bonuses;

    // スタンプログインボーナスの情報
    public struct StampLoginBonus
    {
        public int mode;
        public int banner_id;            // バナー画像ID
        public string title;
        public int day;
        public DateTime start_time;
        public DateTime end_time;
        /// <summary>
        /// One entry per login day, each holding that day's rewards.
        /// </summary>
        public LdbLogin.StampLoginBonus.Bonus[] bonuses;

        public struct Bonus
        {
            public int day;
            public LdbUser.BonusData[] bonuses;
        }
    }
    /// <summary>
    /// SetStampLoginBonusData and ResetStampLoginBonus both store an empty array, not null, when
    /// there is nothing to show.
    /// </summary>
    public LdbLogin.StampLoginBonus[] stamp_login_bonuses;

    // ログインボーナスコールバック
    public delegate void OnCheckLoginBonusFinish(bool is_login_bonus);
    /// <summary>
    /// Invoked once by _check_login_bonus and then cleared, so a handler must be set before each
    /// CheckLoginBonus call.
    /// </summary>
    public OnCheckLoginBonusFinish onCheckLoginBonusFinish;

    // プレミアムメンバーシップ情報
    public class PREMIUM_MEMBERSHIP_INFO
    {
        public class BONUS_ITEM
        {
            public int day;
            public class ITEM
            {
                public int type;
                public int param;
                public string name;
                public int    num;
            }
            public ITEM[] items;
        }
        public class RECEPTION_BONUS
        {
            public int id;
            public string name;
            public int limit;
            public int need_rank;
            public int banner_id;
            public BONUS_ITEM[] bonus_items;
        }
        /// <summary>
        /// Sorted by ascending id after parsing, while active_bonuses is sorted by descending id.
        /// </summary>
        public RECEPTION_BONUS[] reception_bonuses;
        public class ACTIVE_BONUS
        {
            public int id;
            public string name;
            /// <summary>
            /// DateTime.MinValue when the server sends an empty limit string.
            /// </summary>
            public DateTime day_of_limit;
            public int day_of_received;
            public int banner_id;
            public int need_rank;
            public BONUS_ITEM[] bonus_items;
        }
        public ACTIVE_BONUS[] active_bonuses;
    }
    public PREMIUM_MEMBERSHIP_INFO premium_membership_info;
    /// <summary>
    /// Cleared after it fires, in the same way as onCheckLoginBonusFinish.
    /// </summary>
    public System.Action onGetPremiumMemberShipInfoFinish;

    // サービス終了情報
    public class SERVICE_TERMINATION_INFO
    {
        public class PAYBACK_INFO
        {
            public string text;
            public string url;
        }
        public PAYBACK_INFO payback_info;
        public class USER_INFO
        {
            public string user_id;
            public string transfer_id;
            public string user_name;
            public int    payment_gb;
            public string text;
        }
        public USER_INFO user_info;
        /// <summary>
        /// Holds LdbInformation.Information values built from the notice list in
        /// ResponseServiceTerminationInfo.
        /// </summary>
        public System.Collections.ArrayList info_array;
    }
    public SERVICE_TERMINATION_INFO service_termination_info;

    /////////////////////////////////////////////////////////////////
    //
    //  アクセッサ
    //
    //  ユーザーID
    public int User_id {
        get{ return user_id; }
    }

    // パスワード取得
    public string Password {
        get{ return password; }
    }

    // トークン取得
    public string Token {
        get{ return token; }
    }

    // チュートリアル経由かどうか
    public int Tutorial {
        get{ return tutorial; }
    }

    // 維持招待ユーザーID取得
    public int Invite_user_id {
        get{ return invite_user_id; }
    }
    
    /////////////////////////////////////////////////////////////////
    //
    //  初期化
    //
    public override void Initialize(){
        // テーブル名設定
        table_name = "login";

        // query_column is set by a field initializer, so it already holds the schema when
        // Initialize runs.
        MakeColumns( query_column );
    }
    
    public override void CreateTable(SQLiteDB _db){
        
        CreateTableQuery( _db , query_column );
    }

    //---------------------------------------------------------
    // リセット
    //---------------------------------------------------------
    public void Reset()
    {
        user_id = -1;
        // Clears the credentials to empty strings rather than the null they start with.
        // invite_user_id and tutorial are left as they are.
        password = string.Empty;
        token = string.Empty;
    }

    /////////////////////////////////////////////////////////////////
    //
    //  DB操作
    //
    //  insert
    private string query_column = "user_id INTEGER PRIMARY KEY,password TEXT,token TEXT,invite_user_id INTEGER,tutorial INTEGER";

    /// <summary>
    /// Sets the fields first, then writes one row with all five columns bound in the order of the
    /// column list. invite_user_id and tutorial come from the current field values. Any exception
    /// is caught and ignored, so on failure only the in-memory fields have changed.
    /// </summary>
    public void Insert(int uid , string pwd , string tkn ){
        user_id = uid;
        password = pwd;
        token = tkn;
    
        SQLiteDB db = LDBManager.Instance.openDB();
        try{
            query = new SQLiteQuery( db,
                				"INSERT INTO login (user_id,password,token,invite_user_id,tutorial) VALUES(?,?,?,?,?);"
            					);
            query.Bind(user_id);
            query.Bind(password);
            query.Bind(token);
            query.Bind(invite_user_id);
            query.Bind(tutorial);
                                      
            query.Step();
            query.Release();
        }
        catch(Exception){}
        
        // Reached whether or not the statement threw, because the catch above takes every
        // exception.
        LDBManager.Instance.closeDB();

    }

    // トークン更新
    public void UpdateToken( string new_token ){
        SQLiteDB db = LDBManager.Instance.openDB();
        try{
            // Matches on the cached user_id, so it changes no row if no row has that id.
            query = new SQLiteQuery( db, "UPDATE login SET token=? WHERE user_id=?;" );
            query.Bind(new_token);
            query.Bind(user_id);
                                      
            query.Step();
            query.Release();

            // Runs only after Step and Release return, so after an exception the cached token
            // keeps its old value.
            token = new_token;
        }
        catch(Exception){}
        
        LDBManager.Instance.closeDB();
        
    }

    // 全レコード取得
    public void Select(){
        SQLiteDB db = LDBManager.Instance.openDB();
        try{
            query = new SQLiteQuery( db, "SELECT user_id,password,token,invite_user_id,tutorial FROM login;" );
            // Each row read overwrites the fields, so with several rows the last one returned
            // wins. With no rows the fields keep their previous values.
            while(query.Step()){
                user_id    = query.GetInteger("user_id" );
                password   = query.GetString("password");
                token      = query.GetString("token"   );
                invite_user_id = query.GetInteger("invite_user_id");
                // チュートリアル時に一度取り出した値を保持するためセットしておく
                AtomManager.Instance.invite_user_id = invite_user_id;
                tutorial = query.GetInteger("tutorial");
            }
            query.Release();
        }
        catch(Exception){user_id = -1;}
        
        LDBManager.Instance.closeDB();
    }

    // レスポンスからログインボーナス取得
    public int ResponseLoginBonus(JsonData j)
    {
        int is_shinkyu_login_bonus = 0;  // 0:入所ログインボーナスなし 1:入所ログインボーナスあり
        // A start day above zero marks a new-player bonus and makes the method return 1. For
        // example, a day of 3 returns 1, while 0 or a negative value returns 0.
        int start_shinkyu_login_bonus_day = (int)j["04"];
        if(0 < start_shinkyu_login_bonus_day) is_shinkyu_login_bonus = 1;

        // When j["05"] converts to an empty string the loop runs zero times; otherwise it runs
        // once per child of j["05"].
        int login_bonus_banner_num = string.IsNullOrEmpty(j["05"].ToString())==true?0:j["05"].Count;
        List<LoginBonus> login_bonus_list = new List<LoginBonus>();
        for(int i=0 ; i<login_bonus_banner_num ; ++i)
        {
            // Children are keyed by two-digit index strings, so index 3 becomes "03". The same
            // scheme is used at every level below.
            string str = string.Format("{0:D2}",i);
            // bonus がない場合は ( j["05"][str] == null ) になる。
            if(j["05"][str]==null) break;

            // A struct local: every field is assigned before Add, which the compiler requires
            // before the value can be copied into the list.
            LoginBonus login_bonus;
            login_bonus.mode      = (int)j["05"][str]["00"];
            login_bonus.banner_id = (int)j["05"][str]["01"];
            login_bonus.title     = j["05"][str]["02"].ToString();
            login_bonus.day       = (int)j["05"][str]["03"];

            // 現在のボーナス情報
            int current_bonus_num = (int)j["05"][str]["04"]["00"]["00"]==-1 ? 0 : j["05"][str]["04"].Count;
            login_bonus.current_bonuses = new LdbUser.BonusData[current_bonus_num];
            for(int j1=0 ; j1<current_bonus_num ; ++j1){
                string str1 = string.Format("{0:D2}",j1);

                login_bonus.current_bonuses[j1].type  = (int)j["05"][str]["04"][str1]["00"];
                login_bonus.current_bonuses[j1].param = (int)j["05"][str]["04"][str1]["01"];
                login_bonus.current_bonuses[j1].name  = j["05"][str]["04"][str1]["02"].ToString();
                login_bonus.current_bonuses[j1].num   = (int)j["05"][str]["04"][str1]["03"];

                // プレミアムメダルの場合はnumが無いのでクライアント側で設定
                if( login_bonus.current_bonuses[j1].type == (int)LdbUser.rewardType.PREMIUM_MEDAL ){
                    // Forced to 1 so that the reward always has a count. The same rule is applied
                    // to next bonuses, stamp bonuses and premium items.
                    login_bonus.current_bonuses[j1].num = 1 ;
                }
            }
            // 次回のボーナス情報
            int next_bonus_num = (int)j["05"][str]["05"]["00"]["00"]==-1 ? 0 : j["05"][str]["05"].Count;
            login_bonus.next_bonuses = new LdbUser.BonusData[next_bonus_num];
            for(int j2=0 ; j2<next_bonus_num ; ++j2){
                string str2 = string.Format("{0:D2}",j2);

                login_bonus.next_bonuses[j2].type  = (int)j["05"][str]["05"][str2]["00"];
                login_bonus.next_bonuses[j2].param = (int)j["05"][str]["05"][str2]["01"];
                login_bonus.next_bonuses[j2].name  = j["05"][str]["05"][str2]["02"].ToString();
                login_bonus.next_bonuses[j2].num   = (int)j["05"][str]["05"][str2]["03"];

                // プレミアムメダルの場合はnumが無いのでクライアント側で設定
                if( login_bonus.next_bonuses[j2].type == (int)LdbUser.rewardType.PREMIUM_MEDAL ){
                    login_bonus.next_bonuses[j2].num = 1 ;
                }
            }

            login_bonus_list.Add(login_bonus);
        }
        // Replaces the previous array even when the new list is empty.
        login_bonuses = login_bonus_list.ToArray();

        // Stamp data is optional. Passing null makes SetStampLoginBonusData store an empty array,
        // so old stamp data does not survive.
        if ( ((IDictionary)j).Contains("06") == true ) {
            SetStampLoginBonusData(j["06"]);
        } else {
            SetStampLoginBonusData(null);
        }

        return is_shinkyu_login_bonus;
    }
    
    // 単独でログインボーナス配列取得
    public void ResponseLoginBonusSingle(JsonData j){

        // Uses the same layout as the "05" block of ResponseLoginBonus, but the banner list is at
        // "00" and stamp data at "01". No new-player day is read and nothing is returned.
        int login_bonus_banner_num = string.IsNullOrEmpty(j["00"].ToString())==true?0:j["00"].Count;
        List<LoginBonus> login_bonus_list = new List<LoginBonus>();
        for(int i=0 ; i<login_bonus_banner_num ; ++i)
        {
            string str = string.Format("{0:D2}",i);
            // bonus がない場合は ( j["00"][str] == null ) になる。
            if(j["00"][str]==null) break;

            LoginBonus login_bonus;
            login_bonus.mode      = (int)j["00"][str]["00"];
            login_bonus.banner_id = (int)j["00"][str]["01"];
            login_bonus.title     = j["00"][str]["02"].ToString();
            login_bonus.day       = (int)j["00"][str]["03"];

            // 現在のボーナス情報
            int current_bonus_num = (int)j["00"][str]["04"]["00"]["00"]==-1 ? 0 : j["00"][str]["04"].Count;
            login_bonus.current_bonuses = new LdbUser.BonusData[current_bonus_num];
            for(int j1=0 ; j1<current_bonus_num ; ++j1)
            {
                string str1 = string.Format("{0:D2}",j1);

                login_bonus.current_bonuses[j1].type  = (int)j["00"][str]["04"][str1]["00"];
                login_bonus.current_bonuses[j1].param = (int)j["00"][str]["04"][str1]["01"];
                login_bonus.current_bonuses[j1].name  = j["00"][str]["04"][str1]["02"].ToString();
                login_bonus.current_bonuses[j1].num   = (int)j["00"][str]["04"][str1]["03"];

                // プレミアムメダルの場合はnumが無いのでクライアント側で設定
                if( login_bonus.current_bonuses[j1].type == (int)LdbUser.rewardType.PREMIUM_MEDAL ){
                    login_bonus.current_bonuses[j1].num = 1 ;
                }
            }
            // 次回のボーナス情報
            int next_bonus_num = (int)j["00"][str]["05"]["00"]["00"]==-1 ? 0 : j["00"][str]["05"].Count;
            login_bonus.next_bonuses = new LdbUser.BonusData[next_bonus_num];
            for(int j2=0 ; j2<next_bonus_num ; ++j2){
                string str2 = string.Format("{0:D2}",j2);

                login_bonus.next_bonuses[j2].type  = (int)j["00"][str]["05"][str2]["00"];
                login_bonus.next_bonuses[j2].param = (int)j["00"][str]["05"][str2]["01"];
                login_bonus.next_bonuses[j2].name  = j["00"][str]["05"][str2]["02"].ToString();
                login_bonus.next_bonuses[j2].num   = (int)j["00"][str]["05"][str2]["03"];

                // プレミアムメダルの場合はnumが無いのでクライアント側で設定
                if( login_bonus.next_bonuses[j2].type == (int)LdbUser.rewardType.PREMIUM_MEDAL ){
                    login_bonus.next_bonuses[j2].num = 1 ;
                }
            }

            login_bonus_list.Add(login_bonus);
        }
        login_bonuses = login_bonus_list.ToArray();

        // As in ResponseLoginBonus, a missing "01" clears the stamp bonuses to an empty array.
        if ( ((IDictionary)j).Contains("01") == true ) {
            SetStampLoginBonusData(j["01"]);
        } else {
            SetStampLoginBonusData(null);
        }
    }
    
    // スタンプログインボーナスのデータを設定
    private void SetStampLoginBonusData(JsonData j){
        // Null input, or input that converts to an empty string, gives zero entries and so an
        // empty stamp_login_bonuses.
        int stamp_login_bonus_banner_num = ((j != null) && string.IsNullOrEmpty(j.ToString())==false)?j.Count:0;
        List<StampLoginBonus> stamp_login_bonus_list = new List<StampLoginBonus>();
        for(int i=0 ; i<stamp_login_bonus_banner_num ; ++i) {
            string str = string.Format("{0:D2}",i);
            // bonus がない場合は ( j[str] == null ) になる。
            if(j[str] == null) break;

            StampLoginBonus stamp_login_bonus;
            stamp_login_bonus.mode      = (int)j[str]["00"];
            // A mode of -1 ends the list, dropping this entry and every later one. For example,
            // entries "00" and "01" with modes 1 and -1 give one stamp bonus.
            if (stamp_login_bonus.mode == -1) break;
            stamp_login_bonus.banner_id = (int)j[str]["01"];
            stamp_login_bonus.title     = j[str]["02"].ToString();
            stamp_login_bonus.day       = (int)j[str]["03"];
            // DateTime.Parse reads the text using the current culture's rules. Text it cannot read
            // throws, and this method catches nothing.
            stamp_login_bonus.start_time= DateTime.Parse(j[str]["04"].ToString());
            stamp_login_bonus.end_time  = DateTime.Parse(j[str]["05"].ToString());

            // 各ログイン日数のボーナス情報
            int login_day_num = (int)j[str]["06"]["00"]["00"]==-1 ? 0 : j[str]["06"].Count;
            stamp_login_bonus.bonuses = new LdbLogin.StampLoginBonus.Bonus[login_day_num];
            for(int j1=0 ; j1<login_day_num ; ++j1){
                string str1 = string.Format("{0:D2}",j1);

                stamp_login_bonus.bonuses[j1].day = (int)j[str]["06"][str1]["00"];

                // Each day's rewards sit under "01" with the same rule: a first reward of type -1
                // gives that day no rewards.
                int bonus_num = (int)j[str]["06"][str1]["01"]["00"]["00"]==-1 ? 0 : j[str]["06"][str1]["01"].Count;
                stamp_login_bonus.bonuses[j1].bonuses = new LdbUser.BonusData[bonus_num];
                for(int j2=0 ; j2<bonus_num ; ++j2){
                    string str2 = string.Format("{0:D2}",j2);

                    stamp_login_bonus.bonuses[j1].bonuses[j2].type  = (int)j[str]["06"][str1]["01"][str2]["00"];
                    stamp_login_bonus.bonuses[j1].bonuses[j2].param = (int)j[str]["06"][str1]["01"][str2]["01"];
                    stamp_login_bonus.bonuses[j1].bonuses[j2].name  = j[str]["06"][str1]["01"][str2]["02"].ToString();
                    stamp_login_bonus.bonuses[j1].bonuses[j2].num   = (int)j[str]["06"][str1]["01"][str2]["03"];

                    // プレミアムメダルの場合はnumが無いのでクライアント側で設定
                    if( stamp_login_bonus.bonuses[j1].bonuses[j2].type == (int)LdbUser.rewardType.PREMIUM_MEDAL ){
                        stamp_login_bonus.bonuses[j1].bonuses[j2].num = 1 ;
                    }
                }
            }

            stamp_login_bonus_list.Add(stamp_login_bonus);
        }
        // Assigned even when empty, so IsStampLoginBonus returns false instead of reporting
        // earlier data.
        stamp_login_bonuses = stamp_login_bonus_list.ToArray();
    }

    /////////////////////////////////////////////////////////////////
    //
    //  ログインボーナスチェック
    //
    public void CheckLoginBonus()
    {
        // Runs the check as a coroutine, so the result arrives only through
        // onCheckLoginBonusFinish.
        StartCoroutine( _check_login_bonus() );
    }

    // ログインボーナスコールバック
    private System.Collections.IEnumerator _check_login_bonus()
    {
        bool is_login_bonus = false;

        NetworkManager nm = NetworkManager.Instance;
        NwCmdLoginBonusGet nc = nm.GetCmd<NwCmdLoginBonusGet>();
        nc.ExecCmd();
        // Polls once per frame until the command reports that it has finished.
        while ( ! nc.IsFinished() )
        {
            yield return null;
        }

        // ログインボーナスの有無を確認しておく
        is_login_bonus = this.IsLoginBonus();

        // プレミアムメンバーシップ情報
        NwCmdPremiummemberLoginbonusInfo ncpi = NetworkManager.Instance.GetCmd<NwCmdPremiummemberLoginbonusInfo>();
        // The bonus flag was read before this second request, so the value passed to the callback
        // reflects the arrays as they stood when the first command finished.
        ncpi.ExecCmd();
        while( false == ncpi.IsFinished() ) {
            yield return null;
        }

        // Fires after both requests finish, then clears the handler so that it runs at most once
        // per assignment.
        if ( onCheckLoginBonusFinish != null ) {
            onCheckLoginBonusFinish( is_login_bonus );
            onCheckLoginBonusFinish = null;
        }
    }
    
    /////////////////////////////////////////////////////////////////
    //
    // ログインボーナスの有無チェック
    //
    //  通常ログインボーナスかスタンプログインボーナスがあるか
    public bool IsLoginBonus()
    {
        // Short-circuits: when normal bonuses exist, the stamp array is not checked.
        return (IsNormalLoginBonus() || IsStampLoginBonus());
    }
    //  通常ログインボーナスがあるか
    public bool IsNormalLoginBonus()
    {
        // Reads Length directly, so login_bonuses must first be assigned by a response parse or by
        // ResetNormalLoginBonus.
        return (login_bonuses.Length > 0);
    }
    //  スタンプログインボーナスがあるか
    public bool IsStampLoginBonus()
    {
        return (stamp_login_bonuses != null && stamp_login_bonuses.Length > 0);
    }

    // ログインボーナスの情報をリセット
    public void ResetLoginBonus() 
    {
        ResetNormalLoginBonus();
        ResetStampLoginBonus();
    }

    public void ResetNormalLoginBonus() {
        // Empty arrays rather than null keep both Length checks false.
        login_bonuses = new LoginBonus[0];
    }

    public void ResetStampLoginBonus() {
        stamp_login_bonuses = new LdbLogin.StampLoginBonus[0];
    }

    /////////////////////////////////////////////////////////////////
    //
    //  引継ぎ
    //
    public void Transfer(int new_user_id , string _passwd)
    {
        user_id  = new_user_id;
        password = _passwd;

        // The database is deleted first. The isExistTable check below then decides whether the
        // login table must be created again.
        LDBManager.Instance.deleteDatabase();

        SQLiteDB db = LDBManager.Instance.openDB();
        
        if( isExistTable( db ) == false ){
            CreateTableQuery(db,query_column);
        }
        
        // Insert opens and closes the database on its own, so this connection is closed before
        // Insert is called.
        LDBManager.Instance.closeDB();
        
        // Writes the new id and password together with the cached token. invite_user_id and
        // tutorial also come from the current fields.
        Insert(user_id , password , token );
    }
    
    // 招待した方のユーザーID書き込み
    public void SetInviteUerId(int uid)
    {
        // Cached before the update, so the field changes even if the SQL write throws.
        invite_user_id = uid;
        
        // sqlite update
        SQLiteDB db = LDBManager.Instance.openDB();
        try{
            query = new SQLiteQuery( db, "UPDATE login SET invite_user_id=? WHERE user_id=?;" );
            query.Bind(invite_user_id);
            // Targets the row that has the cached user_id.
            query.Bind(user_id);
                                      
            query.Step();
            query.Release();
        }
        catch(Exception){}
        
        LDBManager.Instance.closeDB();
    }

    /////////////////////////////////////////////////////////////////
    //
    //  プレミアムメンバーシップ情報
    //
    public void GetPremiumMemberShipInfo()
    {
        // The coroutine waits for the command and fires onGetPremiumMemberShipInfoFinish; it does
        // not touch premium_membership_info itself.
        StartCoroutine(_get_premium_membership_info());
    }

    private System.Collections.IEnumerator _get_premium_membership_info()
    {
        NetworkManager nm = NetworkManager.Instance;
        NwCmdPremiummemberLoginbonusInfo nc = nm.GetCmd<NwCmdPremiummemberLoginbonusInfo>();
        nc.ExecCmd();
        while ( ! nc.IsFinished() ) {
            yield return null;
        }

        if ( onGetPremiumMemberShipInfoFinish != null ) {
            onGetPremiumMemberShipInfoFinish();
            onGetPremiumMemberShipInfoFinish = null;
        }
    }

    public void ResponsePremiummemberInfo( JsonData j )
    {
        // A payload that is not an object leaves the previous premium_membership_info untouched.
        if (j.IsObject == false)	return ;		// データがおかしい
        // データを設定
        try
        {
            // Replaced before parsing starts. If a read throws, the catch keeps this new object
            // with only the arrays reached so far, and later arrays stay null.
            premium_membership_info = new PREMIUM_MEMBERSHIP_INFO();
            // 初回ボーナス情報
            {
                List< PREMIUM_MEMBERSHIP_INFO.RECEPTION_BONUS > bonus_list = new List<PREMIUM_MEMBERSHIP_INFO.RECEPTION_BONUS>();
                for( int i = 0 ; i < j["00"].Count ; ++i ) {
                    string str = string.Format("{0:D2}",i);
                    PREMIUM_MEMBERSHIP_INFO.RECEPTION_BONUS rb = new PREMIUM_MEMBERSHIP_INFO.RECEPTION_BONUS();

                    rb.id = (int)j["00"][str]["00"];
                    // An id of -1 ends the list, and entries after it are ignored.
                    if( rb.id == -1 ) {
                        break;
                    }
                    string str_name = j["00"][str]["01"].ToString();
                    // An empty name leaves rb.name null.
                    if( string.IsNullOrEmpty(str_name) == false ) {
                        rb.name = str_name;
                    }
                    rb.limit      = (int)j["00"][str]["02"];
                    rb.need_rank  = (int)j["00"][str]["03"];
                    rb.banner_id  = (int)j["00"][str]["04"];

                    List< PREMIUM_MEMBERSHIP_INFO.BONUS_ITEM > bi_list = new List<PREMIUM_MEMBERSHIP_INFO.BONUS_ITEM>();
                    for( int j1 = 0 ; j1 < j["00"][str]["05"].Count ; ++j1 ) {
                        string str1 = string.Format("{0:D2}",j1);
                        PREMIUM_MEMBERSHIP_INFO.BONUS_ITEM bi = new PREMIUM_MEMBERSHIP_INFO.BONUS_ITEM();
                        bi.day = (int)j["00"][str]["05"][str1]["00"];

                        List< PREMIUM_MEMBERSHIP_INFO.BONUS_ITEM.ITEM > items_list = new List<PREMIUM_MEMBERSHIP_INFO.BONUS_ITEM.ITEM>();
                        for( int i2 = 0 ; i2 < j["00"][str]["05"][str1]["01"].Count ; ++i2 ) {
                            string str2 = string.Format("{0:D2}",i2);
                            PREMIUM_MEMBERSHIP_INFO.BONUS_ITEM.ITEM item = new PREMIUM_MEMBERSHIP_INFO.BONUS_ITEM.ITEM();

                            item.type  = (int)j["00"][str]["05"][str1]["01"][str2]["00"];
                            item.param = (int)j["00"][str]["05"][str1]["01"][str2]["01"];
                            item.name  = j["00"][str]["05"][str1]["01"][str2]["02"].ToString();
                            item.num   = (int)j["00"][str]["05"][str1]["01"][str2]["03"];

                            // プレミアムメダルの場合はnumが無いのでクライアント側で設定
                            if( item.type == (int)LdbUser.rewardType.PREMIUM_MEDAL ) {
                                item.num = 1 ;
                            }
                            items_list.Add(item);
                        }
                        bi.items = items_list.ToArray();
                        bi_list.Add(bi);
                    }
                    // 日付でソート
                    bi_list.Sort((PREMIUM_MEMBERSHIP_INFO.BONUS_ITEM _a, PREMIUM_MEMBERSHIP_INFO.BONUS_ITEM _b) => { return _a.day-_b.day; });
                    rb.bonus_items = bi_list.ToArray();

                    // After the loop the list is sorted by ascending id, so ids 7, 2 and 5 become
                    // 2, 5 and 7.
                    bonus_list.Add(rb);
                }
                // ID順でソート
                bonus_list.Sort((PREMIUM_MEMBERSHIP_INFO.RECEPTION_BONUS _a, PREMIUM_MEMBERSHIP_INFO.RECEPTION_BONUS _b) => { return _a.id-_b.id; });
                // 情報を格納
                premium_membership_info.reception_bonuses = bonus_list.ToArray();
            }
        
            // 未受取ボーナス情報
            {
                List< PREMIUM_MEMBERSHIP_INFO.ACTIVE_BONUS > bonus_list = new List<PREMIUM_MEMBERSHIP_INFO.ACTIVE_BONUS>();
                for( int i = 0 ; i < j["01"].Count ; ++i ) {
                    string str = string.Format("{0:D2}",i);
                    PREMIUM_MEMBERSHIP_INFO.ACTIVE_BONUS ab = new PREMIUM_MEMBERSHIP_INFO.ACTIVE_BONUS();

                    ab.id = (int)j["01"][str]["00"];
                    if( ab.id == -1 ) {
                        break;
                    }
                    ab.name = j["01"][str]["01"].ToString();
                    string str_dol = j["01"][str]["02"].ToString();
                    if( string.IsNullOrEmpty(str_dol) == false ) {
                        // Parsed with DateTime.Parse, while an empty string gives
                        // DateTime.MinValue instead.
                        ab.day_of_limit = DateTime.Parse(str_dol);
                    }
                    else {
                        ab.day_of_limit = DateTime.MinValue;
                    }
                    ab.day_of_received = (int)j["01"][str]["03"];
                    ab.banner_id  = (int)j["01"][str]["04"];

                    List< PREMIUM_MEMBERSHIP_INFO.BONUS_ITEM > bi_list = new List<PREMIUM_MEMBERSHIP_INFO.BONUS_ITEM>();
                    for( int j1 = 0 ; j1 < j["01"][str]["05"].Count ; ++j1 ) {
                        string str1 = string.Format("{0:D2}",j1);
                        PREMIUM_MEMBERSHIP_INFO.BONUS_ITEM bi = new PREMIUM_MEMBERSHIP_INFO.BONUS_ITEM();
                        bi.day = (int)j["01"][str]["05"][str1]["00"];

                        List< PREMIUM_MEMBERSHIP_INFO.BONUS_ITEM.ITEM > items_list = new List<PREMIUM_MEMBERSHIP_INFO.BONUS_ITEM.ITEM>();
                        for( int i2 = 0 ; i2 < j["01"][str]["05"][str1]["01"].Count ; ++i2 ) {
                            string str2 = string.Format("{0:D2}",i2);
                            PREMIUM_MEMBERSHIP_INFO.BONUS_ITEM.ITEM item = new PREMIUM_MEMBERSHIP_INFO.BONUS_ITEM.ITEM();

                            item.type  = (int)j["01"][str]["05"][str1]["01"][str2]["00"];
                            item.param = (int)j["01"][str]["05"][str1]["01"][str2]["01"];
                            item.name  = j["01"][str]["05"][str1]["01"][str2]["02"].ToString();
                            item.num   = (int)j["01"][str]["05"][str1]["01"][str2]["03"];

                            // プレミアムメダルの場合はnumが無いのでクライアント側で設定
                            if( item.type == (int)LdbUser.rewardType.PREMIUM_MEDAL ) {
                                item.num = 1 ;
                            }
                            items_list.Add(item);
                        }
                        bi.items = items_list.ToArray();
                        bi_list.Add(bi);
                    }
                    // 日付でソート
                    bi_list.Sort((PREMIUM_MEMBERSHIP_INFO.BONUS_ITEM _a, PREMIUM_MEMBERSHIP_INFO.BONUS_ITEM _b) => { return _a.day-_b.day; });
                    ab.bonus_items = bi_list.ToArray();
                    // need_rank sits at key "06", after the items list at "05".
                    ab.need_rank  = (int)j["01"][str]["06"];

                    // After the loop these are sorted by descending id, the reverse of the
                    // reception bonuses, so ids 5, 9 and 7 become 9, 7 and 5.
                    bonus_list.Add(ab);
                }
                // ID逆順でソート
                bonus_list.Sort((PREMIUM_MEMBERSHIP_INFO.ACTIVE_BONUS _a, PREMIUM_MEMBERSHIP_INFO.ACTIVE_BONUS _b) => { return _b.id-_a.id; });
                // 情報を格納
                premium_membership_info.active_bonuses = bonus_list.ToArray();
            }
        }
        catch(Exception)
        {}
    }

    public bool IsAnyPremiumMemberShipLoginBonus()
    {
        // True only when at least one reception bonus exists, the first one (the lowest id after
        // sorting) is not -1, and at least one active bonus exists. It reads
        // premium_membership_info and its arrays directly, so a completed
        // ResponsePremiummemberInfo must come first.
        if( 0 < premium_membership_info.reception_bonuses.Length &&
            premium_membership_info.reception_bonuses[0].id!=-1  &&
            0 < premium_membership_info.active_bonuses.Length 
        ) {
            return true;
        }
        return false;
    }

    public bool IsShowPremiumMemberShipLoginBonusIcon()
    {
        LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
        // Without a valid membership on the user table, the icon is hidden whatever bonuses exist.
        if( user.IsValidPremiumMemberShip == false ) {
            return false;
        }
        // 有効なプレミアムボーナスが存在するか
        bool is_show = false;
        foreach( var active_bonus in premium_membership_info.active_bonuses ) {
            // Any active bonus with a positive id shows the icon; ids of zero or below are
            // skipped.
            if(0 < active_bonus.id) {
                is_show = true;
                break;
            }
        }
        return is_show;
    }

    //////////////////////////////////////////////////////////////////////////////////
    //
    //  サービス終了情報
    //
    public void GetServiceTerminationInfo( System.Action on_finished = null )
    {
        // The callback is passed in rather than stored in a field, so nothing needs clearing
        // afterwards.
        StartCoroutine(_get_service_termination_info( on_finished ));
    }

    private System.Collections.IEnumerator _get_service_termination_info( System.Action on_finished = null )
    {
        NwCmdServiceterminationInfo nc = NetworkManager.Instance.GetCmd<NwCmdServiceterminationInfo>();
        // Sends the cached password with the request.
        nc.ExecCmd( password );
        while ( ! nc.IsFinished() ) {
            yield return null;
        }

        if ( on_finished != null ) {
            on_finished();
        }
    }

    public void ResponseServiceTerminationInfo( JsonData j )
    {
        // A payload that is not an object leaves the previous service_termination_info in place.
        if (j.IsObject == false) return ;		// データがおかしい
        // データを設定
        try
        {
            // Replaced before reading, so a throw partway through leaves a partly filled object.
            service_termination_info = new SERVICE_TERMINATION_INFO();
            // 払い戻し情報
            service_termination_info.payback_info = new SERVICE_TERMINATION_INFO.PAYBACK_INFO();
            service_termination_info.payback_info.text = j["00"]["00"].ToString();
            service_termination_info.payback_info.url  = j["00"]["01"].ToString();

            // ユーザー情報
            service_termination_info.user_info = new SERVICE_TERMINATION_INFO.USER_INFO();
            // The server's ids are kept as strings here, separate from the int user_id cached by
            // this class.
            service_termination_info.user_info.user_id		= j["01"]["00"].ToString();
            service_termination_info.user_info.transfer_id	= j["01"]["01"].ToString();
            service_termination_info.user_info.user_name	= j["01"]["02"].ToString();
            service_termination_info.user_info.payment_gb	= (int)j["01"]["03"];
            service_termination_info.user_info.text		    = j["01"]["04"].ToString();

            // お知らせ
            service_termination_info.info_array = new System.Collections.ArrayList();
            LdbInformation.Information info;
            // One Information value is created before the loop and filled again for each notice.
            info = new LdbInformation.Information();
            // Notices under "02" are keyed "00", "01" and so on. Count sets how many are read, and
            // no -1 entry ends the list.
            for(int num = 0;num < j["02"].Count;num++){
	            string str = string.Format("{0:D2}",num);
            	
	            info.info_id = (int)j["02"][str]["00"];
	            info.title   = j["02"][str]["01"].ToString();
	            info.content = (string)j["02"][str]["02"];
	            info.image_id  = (int)j["02"][str]["03"];
	            info.datetime  = (string)j["02"][str]["04"];
	            info.category_id = (LdbInformation.Category)((int)j["02"][str]["06"]);
	            info.jump_id     = (int)j["02"][str]["07"];
	            int wk = (int)j["02"][str]["05"];
	            // Any nonzero value at key "05" marks the notice as an SNS notice.
	            if(wk != 0)
	            {
	                info.is_sns = true;
	            }
	            else
	            {
	                info.is_sns = false;
	            }
	            info.event_name = j["02"][str]["08"].ToString();
	            info.event_start = j["02"][str]["09"].ToString();
	            info.event_end = j["02"][str]["10"].ToString();
	            info.sns_post_message = j["02"][str]["11"].ToString();
	            // link_url is always null and link_param_2 always -1 here; only link_param_1 comes
	            // from the payload.
	            info.link_url = null;
                info.link_param_1 = (int)j["02"][str]["13"];
                info.link_param_2 = -1;
                info.pickup_start = j["02"][str]["15"].ToString();
                info.pickup_end = j["02"][str]["16"].ToString();

	            // Added to an untyped ArrayList, so readers must cast entries back to
	            // LdbInformation.Information.
	            service_termination_info.info_array.Add(info);
            }
        }
        catch(Exception)
        {}
    }
}
