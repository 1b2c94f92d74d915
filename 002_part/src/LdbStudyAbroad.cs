/*
 * Holds the client-side state of the study-abroad feature: per-slot study progress, the country
 * and club master list, slot-unlock costs and the golden-ball cost to finish a study early. All of
 * it is filled from LitJson responses whose fields are keyed by two-digit strings. GetInfoData (or
 * its dummy) must run first, because the other methods index slotData, countryData or openSlot
 * without checking them. A selection flow stores the chosen slot and club in currentNo and
 * currentlSlot, and GetResistData, GetSlotResistMessage and IsClubReSelectEnable read them back.
 * Cost checks and dialog text read live item counts from LdbUser, and server responses write new
 * counts back to it.
 */
using System;
using System.Collections;
using LitJson;

public class LdbStudyAbroad : LDBTableBase
{
	#region local structs

	/// <summary>
	/// Slot states are stored as plain ints in SlotData.state. StateUpdate moves STUDYING slots to
	/// RESULT once their end time passes, and UpdateStudyAbroadOver returns a finished slot to
	/// UNLOCK.
	/// </summary>
	public enum eSLOT_STATE
	{
		LOCK		= 0,	//未解放
		UNLOCK		= 1,	//解放中
		STUDYING	= 2,	//留学中
		RESULT		= 3,	//結果待ち
	}

	public enum eCONTENT_TYPE
	{
		BROWSE = 0,	//閲覧
		SET = 1,	//留学選択
	}

	/// <summary>
	/// IsClubSelectEnable reuses these values as return codes: TICKET (0) means enough of the
	/// required item is held and MONEY (1) means not enough. It adds a bare 2 for an invalid
	/// selection or a club whose limit is used up.
	/// </summary>
	public enum eConditionType
	{
		TICKET	= 0,	//チケット
		MONEY	= 1,	//お金
	}

	/// <summary>
	/// conditionBonusType and conditionItemId form the same type/param pair that GetItemNum takes,
	/// and conditionNum is the amount consumed. isEnable and the two time strings are checked by
	/// IsEnableClub.
	/// </summary>
	public struct ClubData
	{
		public int id;				//判別内部ID
		public string name;			//名前
		public int[] getAbility;	//獲得能力ID
		public int conditionBonusType;	//条件のボーナスタイプ
		public int conditionItemId;	//条件のアイテムID
		public int conditionNum;	//条件個数
		public string conditionName;	//条件名
		public int needTime;		//時間
		public int emblemId;		//エンブレム画像ID
		public string upParam;		//能力補正
		public bool isEnable;		//選択許可
		public string enableSTime;	//選択許可開始時間
		public string enableETime;	//選択許可終了時間

		public bool study_limit;		//留学制限有無
		public int limit_num;		//留学可能数
	}

	public struct CountryData
	{
		public int id;					//判別内部ID
		public string name;				//国名
		public string description;		//解説
		public int iconId;				//アイコンID
		public ClubData[] club;			//クラブデータ
		public bool isEnable;		//選択許可
	}

	public struct OpenSlot
	{
		public int itemType;		//アイテムタイプ
		public int itemParam;		//アイテムパラム
		public string itemName;		//アイテム名
		public int itemNum;			//アイテム個数
		public int gbNum;			//ゴールデンボール個数
	}

	/// <summary>
	/// After a study finishes, UpdateStudyAbroadOver sets playerId, countryId and clubId to -1 to
	/// mark the slot empty. endTime is parsed with DateTime.Parse by GetTimeSpanToFull.
	/// </summary>
	public struct SlotData
	{
		public long playerId;		//選手マネージID
		public int countryId;		//留学中の国内部ID
		public int clubId;			//留学中のクラブ内部ID
		public int state;			//状態
		public string endTime;		//終了時刻
	}

	public struct StudiedBonusParam
	{
		public int shoot_bonus;		//シュート
		public int dribble_bonus;	//ドリブル
		public int pass_bonus;		//パス
		public int tackle_bonus;	//タックル
		public int passcut_bonus;	//パスカット
		public int saving_bonus;	//キャッチング
		public int highball_bonus;	//ハイボール
		public int pk_save_bonus;	//PKセーブ
		public int feed_bonus;		//フィード
		public int response_bonus;	//反応
		public int stamina_bonus;	//スタミナ
		public int power_bonus;		//パワー
		public int speed_bonus;		//スピード
		public int offense_bonus;	//攻撃参加
		public int defence_bonus;	//守備意識
	}

	/// <summary>
	/// Built from a finish response and passed to LdbMyPlayer.StudyAbroadUpdate. The bonus fields
	/// map in order to keys "00" to "14" of the response's "02" object.
	/// </summary>
	public struct StudiedParam
	{
		public int country_id;	//国id
		public int club_id;		//クラブid
		public int[] get_ability_id;//取得特殊能力
		public StudiedBonusParam bonus;	//能力値変化
	}
	#endregion

	//各スロットの留学情報
	public int slotNum;
	/// <summary>
	/// Sized to slotMaxNum, the count of unlock-cost entries, while slotNum holds the server's slot
	/// count. GetIsSlotSetEnable and IsStudyingPlayer check only the first slotNum entries, but
	/// StateUpdate and IsStateResult walk the whole array.
	/// </summary>
	public SlotData[] slotData;
	//国やクラブのマスターデータ
	public CountryData[] countryData;
	//スロットオープンの情報
	public OpenSlot[] openSlot;
	//現在選択中のスロット番号
	public int currentNo;
	//留学中のスロットデータ
	public SlotData currentlSlot;
	//選択中のコンテンツ
	public int contetnState;
	//通信の結果
	public int errorCode;
	//留学完了時の結果
	public int resultStatus;
	//留学完了のスロット番号
	public int resultSlotNo;
	//通信中フラグ
	private bool is_networking = false;
	//留学の開始演出に使うコース
	public string startSequence;
	//留学開始（登録）できであるか
	private int isResist;
	//スロットが解放できるか
	private int isSlotOpen;
	//最大スロット数(JA)
	private int slotMaxNum;
	//留学短縮に必要なゴールデンボール数
	private int shorteningGBNum;

	//国アイコン
	private string[] countryName = new string[]{
		"study-abroad_icon_Africa",
		"study-abroad_icon_Asia",
		"study-abroad_icon_EU",
		"study-abroad_icon_N-America",
		"study-abroad_icon_S-America",
	};


	/// <summary>
	/// True from the start of the finish coroutine until its command reports finished, so callers
	/// can poll it while waiting for the response.
	/// </summary>
	public bool IsNetworking{ get { return is_networking; } }

	void Awake()
	{
	}

	//=====================================================

	public int GetIsResist()
	{
		return isResist;
	}

	public int GetIsSlotOpen()
	{
		return isSlotOpen;
	}

	public int GetSlotNum()
	{
		return slotNum;
	}

	public int GetSlotMax()
	{
		return slotMaxNum;
	}

	public bool GetIsSlotSetEnable()
	{
		// Only the first slotNum slots are checked, and a single UNLOCK slot is enough to return
		// true.
		for(int i = 0; i < slotNum; i++){
			if(slotData[i].state == (int)eSLOT_STATE.UNLOCK){
				return true;
			}
		}
		return false;
	}

	public int GetShorteningGBNum()
	{
		return shorteningGBNum;
	}

	//=====================================================

	//ここから初期化

	//全体的な情報を入れる
	public void GetInfoData(JsonData data)
	{
		int i, j;
		int dCnt, cCnt;
		int abilCnt;
		string numStr;
		string clubStr;

		// In the response, key "00" is the slot count, "01" the per-slot states, "02" the country
		// list, "03" the slot-unlock costs and "04" the golden-ball cost to shorten a study. Each
		// list is an object keyed by two-digit strings, so index 3 is read as "03".
		slotNum = (int)data["00"];

		//スロットの数が0以下だったらなにもしない
		if(slotNum <= 0){
			// Returning here leaves slotData, countryData, openSlot and shorteningGBNum as they
			// were. Any method that indexes them then depends on an earlier successful load.
			return;
		}
		//スロット情報を入れる
		slotMaxNum = data["03"].Count;
		slotData = new SlotData[slotMaxNum];

		for(i = 0; i < data["01"].Count; i++){
			numStr = string.Format("{0:D2}",i);

			// The player id is read through its string form and parsed as a long, rather than cast
			// like the other fields.
			slotData[i].playerId	= long.Parse(data["01"][numStr]["00"].ToString());
			slotData[i].countryId	= (int)data["01"][numStr]["01"];
			slotData[i].clubId		= (int)data["01"][numStr]["02"];
			slotData[i].state		= (int)data["01"][numStr]["03"];
			slotData[i].endTime		= data["01"][numStr]["04"].ToString();

		}
		//国一覧
		//クラブ一覧を入れる
		cCnt = data["02"].Count;
		dCnt = 0;
		abilCnt = 0;
		countryData = new CountryData[cCnt];
		for(i = 0; i < cCnt; i++){
			numStr = string.Format("{0:D2}",i);

			countryData[i].name			= data["02"][numStr]["00"].ToString();
			countryData[i].iconId		= (int)data["02"][numStr]["01"];
			dCnt = data["02"][numStr]["02"].Count;
			countryData[i].club = new ClubData[dCnt];
			countryData[i].id = (int)data["02"][numStr]["03"];
			countryData[i].description	= data["02"][numStr]["04"].ToString();
			// A server value of 0 means the country is selectable; any other value disables it.
			countryData[i].isEnable		= (int)data["02"][numStr]["05"] == 0 ? true : false;

			for(j = 0; j < dCnt; j++){
				clubStr = string.Format("{0:D2}",j);
				countryData[i].club[j].name = data["02"][numStr]["02"][clubStr]["00"].ToString();
				abilCnt = data["02"][numStr]["02"][clubStr]["01"].Count;
				// A first ability entry of -1 marks a club with no abilities, so the array is
				// created empty. Otherwise every entry of the list is copied; for example, entries
				// "00" to "02" give a length-3 array.
				if((int)data["02"][numStr]["02"][clubStr]["01"]["00"] == -1){
					abilCnt = 0;
				}
				countryData[i].club[j].getAbility = new int[abilCnt];
				for(int k = 0; k < abilCnt; k++){
					string kStr = string.Format("{0:D2}",k);
					countryData[i].club[j].getAbility[k] = (int)data["02"][numStr]["02"][clubStr]["01"][kStr];
				}
				countryData[i].club[j].conditionBonusType	= (int)data["02"][numStr]["02"][clubStr]["02"];
				countryData[i].club[j].conditionItemId		= (int)data["02"][numStr]["02"][clubStr]["03"];
				countryData[i].club[j].conditionNum			= (int)data["02"][numStr]["02"][clubStr]["04"];
				countryData[i].club[j].conditionName		= data["02"][numStr]["02"][clubStr]["05"].ToString();
				countryData[i].club[j].needTime				= (int)data["02"][numStr]["02"][clubStr]["06"];
				countryData[i].club[j].emblemId				= (int)data["02"][numStr]["02"][clubStr]["07"];
				countryData[i].club[j].upParam				= data["02"][numStr]["02"][clubStr]["08"].ToString();
				countryData[i].club[j].id					= (int)data["02"][numStr]["02"][clubStr]["09"];
				// As with countries, 0 means enabled. For study_limit the sense is reversed: any
				// nonzero value turns the per-club limit on.
				countryData[i].club[j].isEnable				= (int)data["02"][numStr]["02"][clubStr]["10"] == 0 ? true : false;
				countryData[i].club[j].enableSTime			= data["02"][numStr]["02"][clubStr]["11"].ToString();
				countryData[i].club[j].enableETime			= data["02"][numStr]["02"][clubStr]["12"].ToString();

				countryData[i].club[j].study_limit = (int)data["02"][numStr]["02"][clubStr]["13"] == 0 ? false : true;
				// limit_num is the remaining count that IsClubSelectEnable tests when study_limit
				// is on, and GetResistData overwrites it after each registration.
				countryData[i].club[j].limit_num = (int)data["02"][numStr]["02"][clubStr]["14"];
			}
		}
		//スロット解放アイテム情報
		openSlot = new OpenSlot[slotMaxNum];
		for(i = 0; i < slotMaxNum; i++){
			numStr = string.Format("{0:D2}",i);
			openSlot[i] = new OpenSlot();
			openSlot[i].itemType		= (int)data["03"][numStr]["00"];
			openSlot[i].itemParam		= (int)data["03"][numStr]["01"];
			openSlot[i].itemName		= data["03"][numStr]["02"].ToString();
			openSlot[i].itemNum			= (int)data["03"][numStr]["03"];
			openSlot[i].gbNum			= (int)data["03"][numStr]["04"];
		}
		//留学短縮に必要なゴールデンボールの数
		shorteningGBNum = (int)data["04"];
	}
	//ダミー用
	public void GetInfoDataDummy()
	{
		// Fills the same fields with fixed test values instead of a response: three slots of which
		// one is counted, three countries with one club each, and three unlock costs. It reads
		// player 0 from LdbMyPlayer, so that table must hold at least one player.
		LdbMyPlayer ldbPly = LDBManager.Instance.GetTable<LdbMyPlayer>();
		LdbMyPlayer.MyPlayer ply;
		int i;
		int dCnt, cCnt;
		int abilCnt = 30;

		slotNum = 1;
		slotMaxNum = 3;

		//スロット情報を入れる
		slotData = new SlotData[slotMaxNum];
		ply = ldbPly.Players[0];
		slotData[0].playerId = ply.player_mng_id;
		slotData[0].countryId = 0;
		slotData[0].clubId = 0;
		slotData[0].state = (int)eSLOT_STATE.UNLOCK;
		slotData[0].endTime = "2014-10-17 14:24:34";
		// slotNum was set to 1 just above, so GetSlotNum() returns 1 and this loop body does not
		// run. Slots 1 and 2 keep their default values.
		for(i = 1; i < GetSlotNum(); i++){
			ply = ldbPly.Players[i];
			slotData[i].playerId = ply.player_mng_id;
			slotData[i].countryId = 0;
			slotData[i].clubId = 0;
			slotData[i].state = (int)eSLOT_STATE.LOCK;
			slotData[i].endTime = string.Empty;
		}

		//国一覧
		//クラブ一覧を入れる
		cCnt = 3;
		dCnt = 1;
		int dCntLineNo = 0;
		abilCnt = 30;
		countryData = new CountryData[cCnt];
		countryData[0].name			= "アフリカ";
		countryData[0].description	= "アフリカです";
		countryData[0].id = 0;

		countryData[0].iconId		= 0;
		countryData[1].name			= "アジア";
		countryData[1].description	= "アジアです";
		countryData[1].id = 1;
		countryData[1].iconId		= 1;
		countryData[2].name			= "ヨーロッパ";
		countryData[2].description	= "ヨーロッパです";
		countryData[2].id = 2;
		countryData[2].iconId		= 2;

		countryData[0].club = new ClubData[dCnt];
		countryData[0].club[dCntLineNo].getAbility = new int[abilCnt];
		for(i = 0; i < 30; i++){
			// The first club gets 30 abilities cycling through 1, 2, 3, 4; for example, entry 5 is
			// 5 % 4 + 1 = 2.
			countryData[0].club[dCntLineNo].getAbility[i] = i % 4 + 1;
		}
		countryData[0].club[dCntLineNo].name				= "アメリカFC";
		countryData[0].club[dCntLineNo].conditionBonusType	= 2;
		countryData[0].club[dCntLineNo].conditionItemId		= 16;
		countryData[0].club[dCntLineNo].conditionNum		= 1;
		countryData[0].club[dCntLineNo].conditionName		= "留学チケット";
		countryData[0].club[dCntLineNo].needTime			= 24;
		countryData[0].club[dCntLineNo].emblemId			= dCntLineNo;
		countryData[0].club[dCntLineNo].upParam				= "ディフェンス、その他";
		countryData[0].club[dCntLineNo].isEnable			= true;
		countryData[0].club[dCntLineNo].enableSTime			= string.Empty;
		countryData[0].club[dCntLineNo].enableETime			= string.Empty;

		countryData[1].club = new ClubData[dCnt];
		countryData[1].club[dCntLineNo].name				= "イタリアFC";
		countryData[1].club[dCntLineNo].getAbility			= new int[abilCnt];
		countryData[1].club[dCntLineNo].getAbility[0]		= 0;
		countryData[1].club[dCntLineNo].conditionBonusType	= 2;
		countryData[1].club[dCntLineNo].conditionItemId		= 16;
		countryData[1].club[dCntLineNo].conditionNum		= 1;
		countryData[1].club[dCntLineNo].conditionName		= "留学チケット";
		countryData[1].club[dCntLineNo].needTime			= 10;
		countryData[1].club[dCntLineNo].emblemId			= dCntLineNo;
		countryData[1].club[dCntLineNo].upParam				= "タックル、その他";
		countryData[1].club[dCntLineNo].isEnable			= true;
		countryData[1].club[dCntLineNo].enableSTime			= string.Empty;
		countryData[1].club[dCntLineNo].enableETime			= string.Empty;

		countryData[2].club = new ClubData[dCnt];
		countryData[2].club[dCntLineNo].name				= "フランスFC";
		countryData[2].club[dCntLineNo].getAbility			= new int[abilCnt];
		countryData[2].club[dCntLineNo].getAbility[0]		= 0;
		countryData[2].club[dCntLineNo].conditionBonusType	= 2;
		countryData[2].club[dCntLineNo].conditionItemId		= 1;
		countryData[2].club[dCntLineNo].conditionNum		= 1;
		countryData[2].club[dCntLineNo].conditionName		= "留学チケット";
		countryData[2].club[dCntLineNo].needTime			= 12;
		countryData[2].club[dCntLineNo].emblemId			= dCntLineNo;
		countryData[2].club[dCntLineNo].upParam				= "シュート、その他";
		countryData[2].club[dCntLineNo].isEnable			= true;
		countryData[2].club[dCntLineNo].enableSTime			= "2015-1-8 17:05:00";
		countryData[2].club[dCntLineNo].enableETime			= "2015-1-8 17:08:00";

		//スロット解放アイテム情報
		openSlot = new OpenSlot[slotMaxNum];
		openSlot[0] = new OpenSlot();
		// Slot 0 starts in UNLOCK in this data, so its cost fields are all set to -1.
		openSlot[0].itemType = -1;
		openSlot[0].itemParam = -1;
		openSlot[0].itemName = string.Empty;
		openSlot[0].itemNum = -1;
		openSlot[0].gbNum = -1;

		openSlot[1] = new OpenSlot();
		openSlot[1].itemType = 2;
		openSlot[1].itemParam	= 10;
		openSlot[1].itemName	= "メダル";
		openSlot[1].itemNum		= 10000;
		openSlot[1].gbNum		= 10;

		openSlot[2] = new OpenSlot();
		openSlot[2].itemType	= 3;
		openSlot[2].itemParam	= 0;
		openSlot[2].itemName	= "コイン";
		openSlot[2].itemNum		= 1000;
		openSlot[2].gbNum		= 100;
	}

	public void GetResistData(JsonData data, int id, long plyId, int countryId, int clubId)
	{
		// Applies the response to registering a study. Key "00" is the result code, "01" the end
		// time, "02" and "03" the item type and param that was paid, "04" its new amount, and "06"
		// the club's new remaining limit.
		isResist = (int)data["00"];

		int itemType = (int)data["02"];
		int itemParam = (int)data["03"];
		long money = 0;
		int itemNum;

		int up_limit_num;
		up_limit_num = (int)data["06"];

		// The limit is written to the club held in currentlSlot, not the club given by the
		// countryId and clubId arguments. SetCurrentClub must therefore have pointed currentlSlot
		// at the same club before this call.
		int country = ChangeCountryIDToIndex(currentlSlot.countryId);
		int club = ChangeClubIDToIndex(currentlSlot.clubId);
		countryData[country].club[club].limit_num = up_limit_num;

		// Type 3 is coins, sent as a long and stored with SetMoney; every other type goes through
		// UpdateItemNum. The new amount is applied whatever the result code is.
		if(itemType == 3){
			money = long.Parse(data["04"].ToString());
			LDBManager.Instance.GetTable<LdbUser>().SetMoney(money);
		}
		else{
			itemNum = (int)data["04"];
			UpdateItemNum(itemType, itemParam, itemNum);
		}

		// Only a zero result code puts the slot into STUDYING with the given player, country and
		// club and the server's end time.
		if(isResist == 0){
			slotData[id].playerId = plyId;
			slotData[id].state = (int)eSLOT_STATE.STUDYING;
			slotData[id].countryId = countryId;
			slotData[id].clubId = clubId;
			slotData[id].endTime = data["01"].ToString();
		}
	}
	public void GetResistDataDummy(int id, long plyId, int countryId, int clubId)
	{
		// Offline version of registration: it marks the slot as STUDYING with a fixed end time and
		// does not touch item counts or club limits.
		slotData[id].playerId = plyId;
		slotData[id].state = (int)eSLOT_STATE.STUDYING;
		slotData[id].countryId = countryId;
		slotData[id].clubId = clubId;
		slotData[id].endTime = "2014-10-10 18:20:34";
	}

	public void localDataClear()
	{
		// Resets the selection scratch slot. The ids and state become -1, but countryId becomes 0,
		// so ChangeCountryIDToIndex still finds a country whose id is 0.
		currentlSlot.playerId = -1;
		currentlSlot.countryId = 0;
		currentlSlot.clubId = -1;
		currentlSlot.state = -1;
		currentlSlot.endTime = string.Empty;
	}

	public void localDataSave(int no, SlotData slot)
	{
		// Copies the slot's ids and end time into the scratch slot. State is not copied and keeps
		// whatever value it held.
		currentNo = no;
		currentlSlot.playerId = slot.playerId;
		currentlSlot.countryId = slot.countryId;
		currentlSlot.clubId = slot.clubId;
		currentlSlot.endTime = slot.endTime;
	}

	//ここまで初期化
	//======================================================

	//ここからメソッド

	public TimeSpan GetTimeSpanToFull(int no)
	{
		// Returns the time left until the slot's endTime, using the user table's current time. A
		// RESULT slot returns one negative tick, and a slot past slotNum or without an end time
		// returns zero, so StateUpdate's TotalSeconds <= 0 test treats all three as finished.
		// Example: endTime 18:20 and now 18:00 give 20 minutes.
		LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();

		DateTime now = ldbUser.GetNow();

		if(slotData[no].state == (int)eSLOT_STATE.RESULT){
			return new TimeSpan(-1);
		}

		if(no >= GetSlotNum()){
			return new TimeSpan(0);
		}

		if(string.IsNullOrEmpty(slotData[no].endTime)){
			return new TimeSpan(0);
		}

		DateTime dt = DateTime.Parse(slotData[no].endTime);
		TimeSpan ts = dt.Subtract(now);

		return ts;
	}

	public void ProccessShortening(int no)
	{
		// Only the local state changes to RESULT; item counts are not touched here.
		slotData[no].state = (int)eSLOT_STATE.RESULT;
	}

	public string GetSlotOpenMessage(int no)
	{
		string m = string.Empty;
		LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
		int itemType;
		int itemParam;
		int nowItemNum = -1, nextItemNum = -1;
		
		// A negative slot number yields an empty string, the same guard the other message builders
		// use.
		if(no <= -1){
			return string.Empty;
		}

		itemType = openSlot[no].itemType;

		// Coins and medals take both the current and the remaining amount from LdbUser's display
		// helpers. Golden balls and friendship points set only the current amount, and any other
		// type leaves both at -1.
		switch(itemType){
		case 3://コイン
			nowItemNum	= ldbUser.GetDispMoney();
			nextItemNum	= ldbUser.DispSubMoney(openSlot[no].itemNum);
			break;
		case 2://金属
			itemParam = openSlot[no].itemParam;
			switch(itemParam){
			case 10://メダル
				nowItemNum	= ldbUser.GetDispMedal();
				nextItemNum	= ldbUser.DispSubMedal(openSlot[no].itemNum);
				break;
			case 1://ゴールデンボール
				nowItemNum	= ldbUser.Golden_ball;
				break;
			}
			break;
		case 4://友情P
			nowItemNum = ldbUser.GetDispFriendPoint();
			break;
		}

		// When no helper supplied the remaining amount, it is computed as current minus cost. For
		// example, 300 friendship points with a cost of 100 shows 300 → 200.
		if(nextItemNum == -1){
			nextItemNum = nowItemNum - openSlot[no].itemNum;
		}

		// The bracketed hex codes color the cost and the resulting amount red, then switch back to
		// white. The slot is shown one-based, so index 1 reads as slot 2.
		m = "[FF0000]" + GetItemAndNumMessage(no) + "[FFFFFF]を消費して\nスロット" + (no+1).ToString() + "を解放しますか？\n\n"
			 + nowItemNum.ToString() + " → [FF0000]" + nextItemNum.ToString()
			 + "[FFFFFF]";

		return m;
	}

	public string GetItemAndNumMessage(int no)
	{
		string m = string.Empty;

		if(no <= -1){
			return string.Empty;
		}

		int itemType = openSlot[no].itemType;

		// Coins show only the amount, while metal items and friendship points put the item name
		// first. An unknown type returns an empty string.
		switch(itemType){
		case 3://コイン
			m = openSlot[no].itemNum.ToString() + "コイン";
			break;
		case 2://金属
			m = openSlot[no].itemName + openSlot[no].itemNum.ToString() + "個";
			break;
		case 4://友情P
			m = openSlot[no].itemName + openSlot[no].itemNum.ToString() + "ポイント";
			break;
		}

		return m;
	}

	public string GetSlotOpenMessageGB(int no, bool isCheck)
	{
		if(no <= -1){
			return string.Empty;
		}
		string m = string.Empty;
		LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();

		// isCheck chooses between the plain offer and a text that first says the normal unlock
		// conditions are not met.
		if(isCheck){
			m = "[FF0000]ゴールデンボール" + openSlot[no].gbNum + "個[FFFFFF]を消費して\nスロット" + (no+1).ToString() + "を解放できます\n\n";
		}
		else{
			m = "スロット" + (no+1).ToString() + "の解放条件を満たしていません。\n代わりに"
			   + "[FF0000]ゴールデンボール" + openSlot[no].gbNum + "個[FFFFFF]を消費して\nスロット"
			   + (no+1).ToString() + "を解放できます\n\n";
		}
		// A positive value is the shortage: with a cost of 10 and 4 golden balls held it is 6, and
		// the text asks to buy more. At zero or below it shows the balance change instead, such as
		// 15 → 5.
		int dispItemNum = IsSlotGBNeed(no);

		if(dispItemNum > 0){
			m = m + "ゴールデンボールが[FF0000]" + dispItemNum.ToString() + "個[FFFFFF]不足しています。\n"
					+ "ゴールデンボールを購入しますか？";
		}
		else{
			m = m + ldbUser.Golden_ball.ToString() + " → [FF0000]" + (ldbUser.Golden_ball - openSlot[no].gbNum).ToString()
				+ "[FFFFFF]\n\n";
			m += "スロットを解放しますか？";
		}

		return m;
	}

	public bool IsSlotOpenItemEnable(int no)
	{
		if(no <= -1){
			return false;
		}

		bool b = false;
		int itemNum = -1;

		// The slot counts as affordable when the held amount equals or exceeds the cost.
		itemNum = GetItemNum(openSlot[no].itemType, openSlot[no].itemParam);

		if(openSlot[no].itemNum <= itemNum){
			b = true;
		}

		return b;
	}

	public int GetItemNum(int itemType, int itemParam)
	{
		LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
		// Maps an item type and param to the user's held count: type 3 is coins, type 2 with param
		// 10, 1, 16 or 21, and type 4 is friendship points. Any other combination gives 0, so a
		// check against a positive cost fails.
		int itemNum = 0;

		switch(itemType){
		case 3://コイン
			itemNum = ldbUser.GetDispMoney();
			break;
		case 2://金属
			switch(itemParam){
			case 10://メダル
				itemNum = ldbUser.GetDispMedal();
				break;
			case 1://ゴールデンボール
				itemNum = ldbUser.Golden_ball;
				break;
			case 16:
				itemNum = ldbUser.Study_aborad_ticket;
				break;
			case 21:
				itemNum = ldbUser.Special_Study_aborad_ticket;
				break;
			}
			break;
		case 4://友情P
			itemNum = ldbUser.GetDispFriendPoint();
			break;
		}

		return itemNum;
	}

	public int GetSubItemNum(int itemType, int itemParam, int haveItemNum, int subItemNum)
	{
		LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
		// Gives the amount left after paying subItemNum. Coins and medals ask LdbUser's display
		// helpers and ignore haveItemNum; the other known items subtract from haveItemNum, and
		// unknown ones return 0.
		int dispItemNum = 0;

		switch(itemType){
		case 3://コイン
			dispItemNum = ldbUser.DispSubMoney(subItemNum);
			break;
		case 2://金属
			switch(itemParam){
			case 10://メダル
				dispItemNum = ldbUser.DispSubMedal(subItemNum);
				break;
			case 1://ゴールデンボール
			case 16:
			case 21:
				dispItemNum = haveItemNum - subItemNum;
				break;
			}
			break;
		case 4://友情P
			dispItemNum = haveItemNum - subItemNum;
			break;
		}
		return dispItemNum;
	}

	public string GetSlotShorteningMessage()
	{
		string m = string.Empty;
		LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
		int gbNum = GetShorteningGBNum();

		// Works like GetSlotOpenMessageGB, but uses the single shortening cost from
		// shorteningGBNum instead of a per-slot cost.
		m = "[FF0000]ゴールデンボール" + gbNum + "個[FFFFFF]を消費して\n留学をすぐに完了できます\n\n";
		int dispItemNum = IsShorteningGBNeed();

		if(dispItemNum > 0){
			m = m + "ゴールデンボールが[FF0000]" + dispItemNum.ToString() + "個[FFFFFF]不足しています\n"
					+ "ゴールデンボールを購入しますか？";
		}
		else{
			m = m + ldbUser.Golden_ball.ToString() + " → [FF0000]" + (ldbUser.Golden_ball - gbNum).ToString()
				+ "[FFFFFF]\n\n";
			m += "すぐに完了させますか？";
		}

		return m;
	}

	public string GetSlotResistMessage()
	{
		string m = string.Empty;
		// Reads the selected club from currentlSlot, so SetCurrentClub or localDataSave must run
		// first. The text names the cost item and amount, then the held count and the count after
		// paying.
		int country = ChangeCountryIDToIndex(currentlSlot.countryId);
		int club = ChangeClubIDToIndex(currentlSlot.clubId);
		m = "留学には必要経費として\n[FF0000]";
		m+= countryData[country].club[club].conditionName + "×" + countryData[country].club[club].conditionNum.ToString()
		   + "[FFFFFF]が使われます\n\n";
		int haveItemNum = GetItemNum(countryData[country].club[club].conditionBonusType, countryData[country].club[club].conditionItemId);
		int dispItemNum = GetSubItemNum(countryData[country].club[club].conditionBonusType,
										countryData[country].club[club].conditionItemId,
										haveItemNum,
										countryData[country].club[club].conditionNum);
		m+= haveItemNum.ToString() + " → [FF0000]" + dispItemNum.ToString() + "[FFFFFF]\n\n";
		m+= "留学させてよろしいですか？";
		return m;
	}

	public int IsClubReSelectEnable()
	{
		// Rechecks the club already held in currentlSlot by converting its ids back to array
		// indexes.
		return IsClubSelectEnable(ChangeCountryIDToIndex(currentlSlot.countryId), ChangeClubIDToIndex(currentlSlot.clubId));
	}

	//選択していいかチェックする
	public int IsClubSelectEnable(int country_index, int club_index)
	{
		// Returns 2 for a missing index or for a limited club with no places left. Otherwise it
		// returns TICKET (0) when the held count covers conditionNum and MONEY (1) when it does
		// not. The limit is checked first, so a full club reports 2 even when enough items are
		// held.
		if(country_index <= -1 || club_index <= -1){
			return 2;
		}

		int error = 0;
		int itemNum = -1;

		itemNum = GetItemNum(countryData[country_index].club[club_index].conditionBonusType, countryData[country_index].club[club_index].conditionItemId);

		if(countryData[country_index].club[club_index].study_limit == true && countryData[country_index].club[club_index].limit_num <= 0){
			error = 2;
		}
		else if(countryData[country_index].club[club_index].conditionNum <= itemNum){
			error = (int)eConditionType.TICKET;
		}
		else{
			error = (int)eConditionType.MONEY;
		}
		return error;
	}

	//条件を満たしてないときの文章
	public string GetItemNotAvailableMessage(int country_index, int club_index)
	{
		if(country_index <= -1 || club_index <= -1){
			return string.Empty;
		}
		string m = string.Empty;
		int itemNum = -1;
		itemNum = GetItemNum(countryData[country_index].club[club_index].conditionBonusType, countryData[country_index].club[club_index].conditionItemId);
		// The shortage is cost minus held; for example, a cost of 3 with 1 held shows ×2 in red.
		m = "不足分:" + countryData[country_index].club[club_index].conditionName
			+ "×[FF0000]" + (countryData[country_index].club[club_index].conditionNum - itemNum).ToString();
		return m;
	}

	public int IsSlotGBNeed(int no)
	{
		LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
		int rcvGB = ldbUser.Golden_ball;
		// A positive result is how many golden balls are missing; zero or below means enough are
		// held.
		return openSlot[no].gbNum - rcvGB;
	}

	public int IsShorteningGBNeed()
	{
		LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
		return GetShorteningGBNum() - ldbUser.Golden_ball;
	}

	public void UpdateItemNum(int itemType, int itemParam, int itemNum)
	{
		// Stores the counts sent by the server through LdbUser's setters. Type 3 is not handled
		// here, because callers send coins to SetMoney themselves; unknown types and params are
		// ignored.
		LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
		
		switch(itemType){
		case 2://金属
			switch(itemParam){
			case 10://メダル
				ldbUser.SetMedal(itemNum);
				break;
			case 1://ゴールデンボール
				ldbUser.SetGoldenBall(itemNum);
				break;
			case 16:						//留学チケット
				ldbUser.SetStudyAbroadTicket(itemNum);
				break;
			case 21:						//スペシャル留学チケット
				ldbUser.SetSpecialStudyAbroadTicket(itemNum);
				break;
			}
			break;
		case 4://友情P
			ldbUser.Friendship_point = itemNum;
			break;
		}
	}

	public void SetOpenSlotData(JsonData data)
	{
		int itemType, itemParam;
		int itemNum;
		long money = 0;

		// Key "00" is the unlock result returned by GetIsSlotOpen, "01" and "02" the paid item
		// type and param, and "03" its new amount, which is handled like the payment in
		// GetResistData.
		isSlotOpen = (int)data["00"];
		itemType = (int)data["01"];
		itemParam = (int)data["02"];
		
		if(itemType == 3){
			money = long.Parse(data["03"].ToString());
			LDBManager.Instance.GetTable<LdbUser>().SetMoney(money);
		}
		else{
			itemNum = (int)data["03"];
			UpdateItemNum(itemType, itemParam, itemNum);
		}
	}

	public void SetCurrentClub(int country_index, int club_index)
	{
		// Takes array indexes and stores the matching ids. A negative club index records -1,
		// meaning a country with no club chosen yet.
		currentlSlot.countryId = countryData[country_index].id;
		if(club_index < 0){
			currentlSlot.clubId = -1;
		}
		else{
			currentlSlot.clubId = countryData[country_index].club[club_index].id;
		}
	}

	//留学終了処理
	public void NetworkStudyAbroadOver()
	{
		// The game table's random code is refreshed before the command starts. The coroutine is
		// started by name, so this string must match the method name.
		LDBManager.Instance.GetTable<LdbGame>().UpdateRandomCode();
		StartCoroutine("_network_study_abroad_over");
	}
	IEnumerator _network_study_abroad_over()
	{
		is_networking = true;
		NwCmdStudyAbroadOver cmd = NetworkManager.Instance.GetCmd<NwCmdStudyAbroadOver>();
		// resultSlotNo must be set before NetworkStudyAbroadOver is called, because it is the slot
		// sent with the command.
		cmd.ExecCmd(resultSlotNo);
		// Yielding once per frame keeps is_networking true until the command reports finished.
		while(!cmd.IsFinished()){
			yield return null;
		}
		is_networking = false;
	}
	public void UpdateStudyAbroadOver(JsonData j)
	{
		// Only error code 0 is applied; any other code is stored in errorCode and leaves all other
		// state unchanged.
		errorCode = (int)j["00"];

		if(errorCode == 0){
			resultStatus = (int)j["01"];

			StudiedParam param = new StudiedParam();
			param.country_id = slotData[resultSlotNo].countryId;
			param.club_id = slotData[resultSlotNo].clubId;
			param.bonus.shoot_bonus = (int)j["02"]["00"];						//シュート
			param.bonus.dribble_bonus = (int)j["02"]["01"];					//ドリブル
			param.bonus.pass_bonus = (int)j["02"]["02"];						//パス
			param.bonus.tackle_bonus = (int)j["02"]["03"];					//タックル
			param.bonus.passcut_bonus = (int)j["02"]["04"];					//パスカット
			param.bonus.saving_bonus = (int)j["02"]["05"];					//キャッチング
			param.bonus.highball_bonus = (int)j["02"]["06"];					//ハイボール
			param.bonus.pk_save_bonus = (int)j["02"]["07"];					//PKセーブ
			param.bonus.feed_bonus = (int)j["02"]["08"];						//フィード
			param.bonus.response_bonus = (int)j["02"]["09"];					//反応
			param.bonus.stamina_bonus = (int)j["02"]["10"];					//	スタミナ
			param.bonus.power_bonus = (int)j["02"]["11"];						//パワー
			param.bonus.speed_bonus = (int)j["02"]["12"];						//	スピード
			param.bonus.offense_bonus = (int)j["02"]["13"];					//	攻撃参加
			param.bonus.defence_bonus = (int)j["02"]["14"];					//	守備意識

			// A first entry of -1 means no abilities were gained; otherwise every entry of "03" is
			// copied in order.
			int abi_cnt = (int)j["03"]["00"] == -1 ? 0 : j["03"].Count;
			param.get_ability_id = new int[abi_cnt];
			for(int i=0;i<abi_cnt;++i){
				string num = string.Format("{0:D2}",i);
				param.get_ability_id[i] = (int)j["03"][num];						//特殊能力ID
			}

			// いろいろ書き換え
			LdbMyPlayer ldbPly = LDBManager.Instance.GetTable<LdbMyPlayer>();
			ldbPly.StudyAbroadUpdate((long)slotData[resultSlotNo].playerId, param);

			// The finished slot is copied into currentlSlot before the slot is reset below, so
			// callers can still see which player, country and club just finished. Reversing the
			// order would copy the -1 values.
			localDataClear();
			currentNo = resultSlotNo;
			currentlSlot.clubId = slotData[resultSlotNo].clubId;
			currentlSlot.countryId = slotData[resultSlotNo].countryId;
			currentlSlot.playerId = slotData[resultSlotNo].playerId;
			currentlSlot.state = (int)eSLOT_STATE.UNLOCK;


			//元データのリセット
			slotData[resultSlotNo].playerId		= -1;
			// The reset returns the slot to UNLOCK with -1 ids. IsStudyingPlayer then no longer
			// matches this player, and GetIsSlotSetEnable can offer the slot again.
			slotData[resultSlotNo].clubId		= -1;
			slotData[resultSlotNo].countryId	= -1;
			slotData[resultSlotNo].state		= (int)eSLOT_STATE.UNLOCK;
			slotData[resultSlotNo].endTime		= string.Empty;
		}
	}

	private void UpdateStudyAbroadOverDummy()
	{
		// Offline counterpart of UpdateStudyAbroadOver with fixed bonuses and no abilities. It
		// sets club_id but leaves country_id at 0.
		errorCode = 0;
		resultStatus = 0;
		StudiedParam param = new StudiedParam();
		param.club_id = slotData[resultSlotNo].clubId;
		param.bonus.shoot_bonus = 10;					//シュート
		param.bonus.dribble_bonus = 2;					//ドリブル
		param.bonus.pass_bonus = 0;						//パス
		param.bonus.tackle_bonus = 0;					//タックル
		param.bonus.passcut_bonus = 5;					//パスカット
		param.bonus.saving_bonus = 6;					//キャッチング
		param.bonus.highball_bonus = 7;					//ハイボール
		param.bonus.pk_save_bonus = 0;					//PKセーブ
		param.bonus.feed_bonus = 9;						//フィード
		param.bonus.response_bonus = 10;					//	反応
		param.bonus.stamina_bonus = 111;					//	スタミナ
		param.bonus.power_bonus = 222;						//パワー
		param.bonus.speed_bonus = 333;						//	スピード
		param.bonus.offense_bonus = 20;						//攻撃参加
		param.bonus.defence_bonus = 30;						//守備意識

		int abi_cnt = 0;
		param.get_ability_id = new int[abi_cnt];
		for(int i=0;i<abi_cnt;++i){
			param.get_ability_id[i] = -1;						//特殊能力ID
		}
		
		
		// いろいろ書き換え
		LdbMyPlayer ldbPly = LDBManager.Instance.GetTable<LdbMyPlayer>();
		ldbPly.StudyAbroadUpdate((long)slotData[resultSlotNo].playerId, param);
		

		
		localDataClear();
		currentNo = resultSlotNo;
		currentlSlot.clubId = slotData[resultSlotNo].clubId;
		currentlSlot.countryId = slotData[resultSlotNo].countryId;
		currentlSlot.playerId = slotData[resultSlotNo].playerId;
		currentlSlot.state = (int)eSLOT_STATE.UNLOCK;
		
		
		//元データのリセット
		slotData[resultSlotNo].playerId		= -1;
		slotData[resultSlotNo].clubId		= -1;
		slotData[resultSlotNo].countryId	= -1;
		slotData[resultSlotNo].state		= (int)eSLOT_STATE.UNLOCK;
		slotData[resultSlotNo].endTime		= string.Empty;
	}

	public void StateUpdate()
	{
		// Moves every STUDYING slot whose end time has passed to RESULT and leaves other states
		// alone. It covers the whole array, including slots beyond slotNum.
		for(int i = 0; i < slotData.Length; i++){
			if(slotData[i].state == (int)eSLOT_STATE.STUDYING){
				if(GetTimeSpanToFull(i).TotalSeconds <= 0){
					slotData[i].state = (int)eSLOT_STATE.RESULT;
				}
			}
		}
	}

	//留学結果が見ていいかどうか
	public bool IsStateResult()
	{
		// True if any slot in the whole array is waiting for its result to be viewed.
		for(int i = 0; i < slotData.Length; i++){
			if(slotData[i].state == (int)eSLOT_STATE.RESULT){
				return true;
			}
		}
		return false;
	}

	public int ChangeClubIDToIndex(int id)
	{
		// Negative ids map to -1. The search runs over every country and returns the position of
		// the first matching club within its own country's array. The result points at the
		// intended club only when club ids are unique across countries.
		if(id < 0){
			return -1;
		}
		for(int i = 0; i < countryData.Length; i++){
			for(int j = 0; j < countryData[i].club.Length; j++){
				if(id == countryData[i].club[j].id){
					return j;
				}
			}
		}
		return -1;
	}

	public int ChangeCountryIDToIndex(int id)
	{
		// A linear search for the array index of the country with this id, returning -1 when none
		// matches.
		for(int i = 0; i < countryData.Length; i++){
			if(id == countryData[i].id){
				return i;
			}
		}
		return -1;
	}

	public string GetCountrySpriteName(int id)
	{
		string name = string.Empty;
		// The id is used as an index into the five icon names; any value outside 0 to 4 gives an
		// empty name.
		if(id >= 0 && countryName.Length > id){
			name = countryName[id];
		}
		return name;
	}

	//クラブを利用できかどうか、時間による制限を見る
	public bool IsEnableClub(int countryId, int clubId)
	{
		// The arguments are used directly as array indexes. A disabled club is rejected first, and
		// a club missing either time string is always open. Otherwise it is open only while start
		// <= now <= end; for example, a 17:05 to 17:08 window is open at 17:06 and closed at
		// 17:09.
		if(!countryData[countryId].club[clubId].isEnable){
			return false;
		}

		if(string.IsNullOrEmpty(countryData[countryId].club[clubId].enableSTime) || 
		   string.IsNullOrEmpty(countryData[countryId].club[clubId].enableETime)){
			return true;
		}

		LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();

		DateTime dt = DateTime.Parse(countryData[countryId].club[clubId].enableSTime);
		TimeSpan ts = dt.Subtract(ldbUser.GetNow());

		if(ts <= TimeSpan.Zero)
		{
			dt = DateTime.Parse(countryData[countryId].club[clubId].enableETime);
			ts = dt.Subtract(ldbUser.GetNow());

			if(ts >= TimeSpan.Zero)
			{
				return true;
			}					
		}

		return false;
	}

	public bool CheckStudyingPlayerCurrentDeck()
	{
		// The current deck counts as blocked if any starter or bench player is found in a slot.
		LdbDeck.Deck curDeck = LDBManager.Instance.GetTable<LdbDeck>().GetCurDeck();

		for( int i=0;i<curDeck.player_mng_id.Length;++i){
			if(IsStudyingPlayer(curDeck.player_mng_id[i]))
				return true;
		}
		for( int i=0;i<curDeck.bench_info.player_mng_ids.Length;++i){
			if(IsStudyingPlayer(curDeck.bench_info.player_mng_ids[i]))
				return true;
		}

		return false;
	}

	public bool IsStudyingPlayer(long _playerId)
	{
		// -1 is the empty-slot player id, so it never matches. Only the first slotNum slots are
		// scanned, and a slot in RESULT still holds its player until UpdateStudyAbroadOver resets
		// it.
		if(	_playerId == -1 )
			return false;

		for( int i=0;i<slotNum;++i){
			if(slotData[i].playerId == _playerId)
				return true;
		}

		return false;
	}
	
}
