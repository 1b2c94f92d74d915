//
// We want more Gb Get!
//
// Unity3D
// -----------------------------------------------------------
// LocalDatabaseManager
// ローカルデータベース管理情報
// 2014/01/20
// -----------------------------------------------------------

using UnityEngine;
using System;

/// <summary>
/// Ldb key value.
/// </summary>
public class LdbKeyValue : LDBTableBase {
	/// <summary>
	/// _key is the primary key, so each key has at most one row. ReplaceKeyValue relies on this to
	/// choose between insert and update.
	/// </summary>
	string		query_column	=	"_key TEXT PRIMARY KEY,_value TEXT";
	/// <summary>
	/// A marker string that SelectValue returns when the key has no row or the query throws. A
	/// stored value equal to this string cannot be told apart from a missing key.
	/// </summary>
	public string NO_VALUE = "!no_valueX0%";
	
	/// <summary>
	/// アプリ起動時の処理
	/// </summary>
	public void		AppBoot() {
		// IDが無いときは何もしない
		if(NetworkManager.Instance.user_id == -1) {
			return ;
		}
		
		SQLiteDB		db = LDBManager.Instance.openDB();
		if(isExistTable(db) == false) {
			CreateTableQuery(db,query_column);
		}
		db.Close();
	}

	/// <summary>
	/// Initialize this instance.
	/// </summary>
	public override void Initialize () {
		table_name = "keyvalue";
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
	/// The caller owns the open database. Errors, such as a duplicate key, are silently ignored.
	/// </summary>
	public void	InsertKeyValue(SQLiteDB _db, string _key, string _value) {
		try {
			query = new SQLiteQuery(_db,"INSERT INTO keyvalue (_key,_value) VALUES(?,?);");
			query.Bind(_key);
			query.Bind(_value);
			query.Step();
			query.Release();
		}catch(Exception e) {
		}
	}

	public void ReplaceKeyValue(string _key, string _value) {
		var db = LDBManager.Instance.openDB();
		// Performs a read followed by an insert or update on the same open database, closing it
		// once at the end.
		string value = this.SelectValue(db, _key);
		if (value == NO_VALUE)
			this.InsertKeyValue(db, _key, _value);
		else
			this.UpdateKeyValue(db, _key, _value);
		LDBManager.Instance.closeDB();
	}

	public void UpdateKeyValue(SQLiteDB _db, string _key, string _value) {
		try {
			query = new SQLiteQuery(_db,"UPDATE keyvalue SET _value=? WHERE _key=?;");
			query.Bind(_value);
			query.Bind(_key);
			query.Step();
			query.Release();
		}catch(Exception e) {
		}
	}

	public string SelectValue(string _key) {
		var db = LDBManager.Instance.openDB();
		// Opens and closes the database around the query. The overload below expects an already
		// open database.
		string value = this.SelectValue(db, _key);
		LDBManager.Instance.closeDB();
		return value;
	}

	public string		SelectValue(SQLiteDB _db, string _key) {
		string		value = NO_VALUE;
		try {
			query = new SQLiteQuery(_db,"SELECT _value FROM keyvalue WHERE _key=?;");
			query.Bind(_key);
			// With a primary key at most one row matches. If several did, the last one read would
			// win.
			while(query.Step()) {
				value = query.GetString("_value");
			}
			query.Release();
		}catch(Exception e) {
		}
		return value;
	}

	public void DeleteKeyValue(string _key) {
		var _db = LDBManager.Instance.openDB();
		// This method has no try block, unlike the others, so a failing query throws before
		// closeDB is reached.
		query = new SQLiteQuery(_db, "DELETE FROM keyvalue WHERE _key=?;");
		query.Bind(_key);
		query.Step();
		query.Release();
		LDBManager.Instance.closeDB();
	}
}
