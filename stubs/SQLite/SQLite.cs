// Stand-in for the SQLite plugin's SQLiteDB / SQLiteQuery: a real database file opened with Microsoft.Data.Sqlite, statements run through its sqlite3 handle.
using System;
using System.Collections.Generic;
using Microsoft.Data.Sqlite;
using SQLitePCL;

/// <summary>
/// One database file. Open on an open database does nothing; Close finalizes any query not yet released.
/// </summary>
public class SQLiteDB
{
	internal SqliteConnection connection;
	internal readonly List<SQLiteQuery> queries = new List<SQLiteQuery>();

	public void Open(string filename)
	{
		if (connection != null) return;
		connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = filename, Pooling = false }.ToString());
		connection.Open();
	}

	public void Close()
	{
		if (connection == null) return;
		foreach (SQLiteQuery q in queries.ToArray()) q.Release();
		connection.Dispose();
		connection = null;
	}
}

/// <summary>
/// One prepared statement. The constructor throws when the SQL does not prepare (e.g. an unknown column), Bind fills the
/// ? marks in order, Step returns true while a row is there and throws on an error (e.g. a duplicate key), and the
/// getters read the current row by column name, throwing when there is no row.
/// </summary>
public class SQLiteQuery
{
	private readonly SQLiteDB db;
	private sqlite3_stmt stmt;
	private int bound;
	private bool row, done;

	public SQLiteQuery(SQLiteDB db, string query)
	{
		if (db == null || db.connection == null) throw new Exception("SQLite: database is not open");
		this.db = db;
		if (raw.sqlite3_prepare_v2(db.connection.Handle, query, out stmt) != raw.SQLITE_OK)
		{
			string message = raw.sqlite3_errmsg(db.connection.Handle).utf8_to_string();
			stmt?.Dispose();
			throw new Exception("SQLite: " + message);
		}
		db.queries.Add(this);
	}

	public void Bind(int value) { Check(raw.sqlite3_bind_int(stmt, ++bound, value)); }

	public void Bind(string value) { Check(value == null ? raw.sqlite3_bind_null(stmt, ++bound) : raw.sqlite3_bind_text(stmt, ++bound, value)); }

	public bool Step()
	{
		row = false;
		if (done || stmt == null || stmt.IsInvalid) return false;
		int rc = raw.sqlite3_step(stmt);
		if (rc == raw.SQLITE_ROW) return row = true;
		done = true;
		if (rc != raw.SQLITE_DONE) Check(rc);
		return false;
	}

	public int GetInteger(string field) { return raw.sqlite3_column_int(stmt, Column(field)); }

	public string GetString(string field)
	{
		int i = Column(field);
		return raw.sqlite3_column_type(stmt, i) == raw.SQLITE_NULL ? null : raw.sqlite3_column_text(stmt, i).utf8_to_string();
	}

	/// <summary>SQLite's type code of the field in the current row: 1 integer, 2 float, 3 text, 4 blob, 5 null.</summary>
	public int GetFieldType(string field) { return raw.sqlite3_column_type(stmt, Column(field)); }

	public void Release()
	{
		db.queries.Remove(this);
		if (stmt != null) stmt.Dispose();
		stmt = null;
	}

	private int Column(string field)
	{
		if (!row) throw new Exception("SQLite: no row for field " + field);
		int n = raw.sqlite3_column_count(stmt);
		for (int i = 0; i < n; i++)
		{
			if (string.Equals(raw.sqlite3_column_name(stmt, i).utf8_to_string(), field, StringComparison.OrdinalIgnoreCase)) return i;
		}
		throw new Exception("SQLite: no field " + field);
	}

	private void Check(int rc)
	{
		if (rc != raw.SQLITE_OK) throw new Exception("SQLite: " + raw.sqlite3_errmsg(db.connection.Handle).utf8_to_string());
	}
}
