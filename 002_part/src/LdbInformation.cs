//
// We want more Gb Get!
//
// Unity3D
// -----------------------------------------------------------
// LocalDatabaseManager
// ローカルデータベース管理情報
// 2014/01/20
// -----------------------------------------------------------

using System;
using LitJson;

//=============================================
// お知らせ情報
//=============================================

/// <summary>
/// Ldb information.
/// </summary>
public class LdbInformation : LDBTableBase {
	/// <summary>
	/// Cast directly from the reply's "06" value, so an out-of-range number gives an unnamed
	/// Category value rather than an error.
	/// </summary>
	public enum Category {
		Pickup = 0,
		Maintenance,
		Operation,
	}
	public struct Information {
		public int		info_id;
		public string	title;
		public string	content;
		public int		image_id;
		public string	datetime;
		public Category	category_id;
		public int		jump_id;
		public bool		is_sns;
		public bool		is_read;
		public string	event_name;
		public string	event_start;
		public string	event_end;
		public string	sns_post_message;
		public int		link_param_1;
		public int		link_param_2;
		public string	link_url;
		public string	pickup_start;
		public string	pickup_end;
	}

	/// <summary>
	/// Holds boxed Information structs. Changing a field means unboxing a copy, editing it and
	/// storing it back at the same index, as SetupReadFlag, SetReadFlag and ResetSnsFlag do.
	/// </summary>
	System.Collections.ArrayList	info_array = new System.Collections.ArrayList();
	public System.Collections.ArrayList	Info_array { get{ return info_array; } }

	/// <summary>
	/// Only the id and read flag are stored locally. Every other Information field lives only in
	/// info_array for the current session.
	/// </summary>
	string		query_column = "info_id INTEGER PRIMARY KEY,is_read INTEGER";

	/// <summary>
	/// Initialize this instance.
	/// </summary>
	public override void Initialize () {
		// Must run before any query here, because the SQL strings below concatenate table_name.
		table_name = "information";
		MakeColumns(query_column);
	}

	/// <summary>
	/// Creates an account tabel.
	/// </summary>
	/// <param name="_db">_db.</param>
	public override void CreateTable (SQLiteDB _db) {
		CreateTableQuery(_db,query_column);
	}

	/// <summary>
	/// お知らせ情報(起動時APIレスポンス)を更新する
	/// </summary>
	/// <param name="j">J.</param>
	public void UpdateApplStart(JsonData j) {
		// The old list is cleared before validation, so a reply that is not an object leaves the
		// list empty rather than stale.
		info_array.Clear();
		Information info = default(Information);
		if(j.IsObject == false) {
			return;
		}

		try {
			// Entries are keyed by zero-padded index strings. For example, i = 3 reads j["03"] and
			// i = 12 reads j["12"]. The loop trusts j.Count to match those keys.
			for(int i=0; i<j.Count; i++) {
				// {0:D2} pads to at least two digits, so i = 100 still gives "100".
				string strIndex = string.Format("{0:D2}", i);
				info.info_id		= (int)j[strIndex]["00"];
				info.title			= j[strIndex]["01"].ToString();
				info.content		= (string)j[strIndex]["02"];
				info.image_id		= (int)j[strIndex]["03"];
				info.datetime		= (string)j[strIndex]["04"];
				info.category_id	= (Category)(int)j[strIndex]["06"];
				info.jump_id		= (int)j[strIndex]["07"];
				// Any nonzero value in "05" turns is_sns on; for example 2 and -1 both give true.
				int flag			= (int)j[strIndex]["05"];
				if(flag != 0) {
					info.is_sns		= true;
				}else {
					info.is_sns		= false;
				}
				info.event_name			= j[strIndex]["08"].ToString();
				info.event_start		= j[strIndex]["09"].ToString();
				info.event_end			= j[strIndex]["10"].ToString();
				info.sns_post_message	= j[strIndex]["11"].ToString();
				// link_url and link_param_2 are always set to fixed values, and the keys "12" and
				// "14" are never read.
				info.link_url			= null;
				info.link_param_1		= (int)j[strIndex]["13"];
				info.link_param_2		= -1;
				info.pickup_start	= j[strIndex]["15"].ToString();
				info.pickup_end		= j[strIndex]["16"].ToString();
			
				// Because info is a struct, Add boxes a copy. Reusing the same local on the next
				// pass therefore does not change entries already added.
				info_array.Add(info);
			}
			// Read flags are loaded only after every entry parsed. If a cast throws midway, the
			// catch returns with the entries added so far and their is_read left false.
			SetupReadFlag();
		}catch(System.Exception e) {
			return;
		}
	}
	
	/// <summary>
	/// Linear search that returns the position of the first matching id, or -1 when the id is
	/// absent.
	/// </summary>
	public int		GetIndexById(int info_id) {
		int idx = -1;
		
		for(int i=0; i<info_array.Count; i++) {
			if(((Information)info_array[i]).info_id == info_id) {
				idx = i;
				break;
			}
		}
		return idx;
	}

	/// <summary>
	/// Setups the read flag.
	/// </summary>
	public void SetupReadFlag() {
		// Opens the shared database and creates the table on first use, so GetIsReadFlag can
		// always query it.
		SQLiteDB	db = LDBManager.Instance.openDB();
		if(isExistTable(db) == false) {
			CreateTable(db);
		}
		for(int i=0; i<info_array.Count; i++) {
			Information	info = (Information)info_array[i];
			info.is_read = GetIsReadFlag(db,info.info_id);
			info_array[i] = info;
		}
		LDBManager.Instance.closeDB();
	}
	/// <summary>
	/// Reads the stored flag for one id. If the id has no row, the method inserts one with is_read
	/// = 0 and returns false, so every id seen once gets a row.
	/// </summary>
	bool	GetIsReadFlag(SQLiteDB _db,int info_id) {
		bool	flag = false;

		// This reuses the inherited query field, so calls must not overlap with other queries on
		// this instance.
		query = new SQLiteQuery(_db,"SELECT is_read FROM " + table_name + " WHERE info_id=?;");
		query.Bind(info_id);
		bool isSelect = query.Step();
		if(isSelect == true) {
			int	is_read = query.GetInteger("is_read");
			if(is_read > 0) {
				flag = true;
			}else {
				flag = false;
			}
			query.Release();
		}else {
			query.Release();
			query = new SQLiteQuery(_db,"INSERT INTO " + table_name + " (info_id,is_read) VALUES (?,?);");
			query.Bind(info_id);
			query.Bind(0);
			query.Step();
			query.Release();
		}

		return flag;
	}

	/// <summary>
	/// Sets the read flag.
	/// </summary>
	/// <param name="info_id">Info_id.</param>
	/// <param name="flag">If set to <c>true</c> flag.</param>
	public void	SetReadFlag(int info_id,bool flag) {
		// SetReadFlag writes only ids that are already in info_array. Its catch swallows any
		// error, so the database is still closed at the end.
		SQLiteDB	db = LDBManager.Instance.openDB();
		try {
			int idx = GetIndexById(info_id);
			if(idx >= 0) {
				query = new SQLiteQuery(db,"UPDATE " + table_name + " SET is_read=? WHERE info_id=?;");
				int	is_read = 0;
				if(flag == true) {
					// The flag is stored as an integer: true becomes 1 and false becomes 0. On
					// reading, GetIsReadFlag treats any value above 0 as read.
					is_read = 1;
				}
				query.Bind(is_read);
				query.Bind(info_id);
				query.Step();
				query.Release();
				Information info = (Information)info_array[idx];
				info.is_read = flag;
				info_array[idx] = info;
			}
		}catch(Exception e) {
		}
		LDBManager.Instance.closeDB();
	}

	public Information	SearchInformation(int info_id) {
		Information	found = default(Information);
		// An info_id of -1 marks "not found", because the struct return value cannot be null.
		found.info_id = -1;
		foreach(Information info in info_array) {
			if(info.info_id == info_id) {
				found = info;
				break;
			}
		}
		return found;
	}

	/// <summary>
	/// Clears is_sns only in memory for the first matching entry. Nothing is written to the
	/// database, so the next UpdateApplStart takes the value from the server again.
	/// </summary>
	public void ResetSnsFlag(int info_id) {
		for(int i = 0;i < info_array.Count;i++) {
			Information info = (Information)info_array[i];
			if(info.info_id == info_id) {
				info.is_sns = false;
				info_array[i] = info;
				break;
			}
		}
	}
}
