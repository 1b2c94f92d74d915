using UnityEngine;
using System.Collections.Generic;

public class LDBManager : MonoBehaviour
{
    private static LDBManager instance = null;
    /// <summary>
    /// Set in Awake, so it is null until this component has awoken; if several LDBManagers awake,
    /// the last one wins.
    /// </summary>
    public static LDBManager Instance { get { return instance; } }

    public static SQLiteDB sqliteDB;

    private string sqlite_key = "<SQLITE_HEX_KEY>";

    private string db_file_name;

    private SQLiteQuery query;

    private Dictionary<System.Type, Component> tables;

    /// <summary>
    /// Every entry must derive from LDBTableBase, because Awake casts each component to it. Every
    /// entry must also appear only once, because Dictionary.Add throws on a repeated key.
    /// </summary>
    private System.Type[] tablelist = {
        typeof(LdbLogin),
        typeof(LdbUser),
        typeof(LdbInformation),
        typeof(LdbMyPage),
        typeof(LdbLeagueInfo),
        typeof(LdbRentalList),
        typeof(LdbMyPlayer),
        typeof(LdbShop),
        typeof(LdbPresent),
        typeof(LdbGame),
        typeof(LdbDeck),
        typeof(LdbAllPlayer),
        typeof(LdbOption),
        typeof(LdbMessage),
        typeof(LdbSkillMaster),
        typeof(LdbGacha),
        typeof(LdbFriend),
        typeof(LdbTutorial),
        typeof(LdbPayment),
        typeof(LdbInvite),
        typeof(LdbReward),
        typeof(LdbEvent),
        typeof(LdbEventRaid),
        typeof(LdbEventCollection),
        typeof(LdbKeyValue),
        typeof(LdbItemShop),
        typeof(LdbLeague2),
        typeof(LdbMedalShop),
        typeof(LdbRepresent),
        typeof(LdbManagerSkill),
        typeof(LdbTacticalSkill),
        typeof(LdbNationality),
        typeof(LdbAtom),
        typeof(LdbStudyAbroad),
        typeof(LdbAbility),
        typeof(LdbMission),
        typeof(LdbWeather),
        typeof(LdbCompetition),
        typeof(LdbProfile),
        typeof(LdbEventTimeAtack),
        typeof(LdbEventGoalRush),
        typeof(LdbCollaboration),
        typeof(LdbMasterDatas),
        typeof(LdbCrownMatch),
        typeof(LdbArena),
        typeof(LdbGbDiscount),
        typeof(LdbBadword),
        typeof(LdbFriendEvent),
        typeof(LdbPenetrateEvent),
    };

    void Awake()
    {
        instance = this;

        sqliteDB = new SQLiteDB();

        db_file_name = Application.persistentDataPath + "/ldb.db";

        tables = new Dictionary<System.Type, Component>();
        foreach (System.Type type in tablelist) {
            tables.Add(type, this.gameObject.AddComponent (type));
        }

        foreach (KeyValuePair<System.Type, Component> pair in tables) {
            LDBTableBase ldbt = (LDBTableBase)pair.Value;
            ldbt.Initialize ();
        }
    }
    
    void Update()
    {
    
    }

    public void createDatabase()
    {
        // Any exception from opening or creating stops the loop and is swallowed, so later tables
        // are not created and closeDB is not reached.
        try {
            openDB ();
    
            foreach( KeyValuePair<System.Type, Component> pair in tables ){
                LDBTableBase ldbt = (LDBTableBase)pair.Value;
                ldbt.CreateTable (sqliteDB);
            }
    
            closeDB();
        }catch (System.Exception){
            
        }
    }

    public void deleteDatabase()
    {
        try {
            openDB ();

            foreach( KeyValuePair<System.Type, Component> pair in tables ) {
                LDBTableBase ldbt = (LDBTableBase)pair.Value;
                ldbt.DropTable(sqliteDB);
            }

            closeDB();
        }catch (System.Exception){}
    }

    public SQLiteDB openDB()
    {
        sqliteDB.Open (db_file_name);

        query = new SQLiteQuery (sqliteDB, "PRAGMA hexkey=\"" + sqlite_key + "\";");
        query.Step ();
        query.Release ();
    
        return sqliteDB;
    }
    
    public void closeDB()
    {
        sqliteDB.Close ();
    }

    public Type GetTable<Type>() where Type: LDBTableBase
    {
        // Throws KeyNotFoundException when the requested type was not listed in tablelist.
        return (Type)tables [typeof(Type)];
    }
}
