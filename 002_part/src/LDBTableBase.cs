/*
 * Base class for the local table components. Subclasses set table_name and build their column
 * list, and the helpers here run CREATE, DROP, existence checks and ALTER statements against a
 * passed SQLiteDB. Each helper does nothing while table_name is empty.
 */
using UnityEngine;
using System.Collections;

public class LDBTableBase : MonoBehaviour
{
    protected SQLiteQuery query;    
    protected string table_name = string.Empty;
    protected ArrayList columns;
    
    public virtual void Initialize()
    {
    }

    public virtual void CreateTable(SQLiteDB _db)
    {
    }
    
    protected void CreateTableQuery(SQLiteDB _db, string columns)
    {
        if (table_name != string.Empty)
        {
            query = new SQLiteQuery ( _db, "CREATE TABLE IF NOT EXISTS " + table_name + " (" + columns + ");" );
            query.Step ();
            query.Release ();
        }
    }
    
    public void DropTable(SQLiteDB _db)
    {
        if (table_name != string.Empty) {
            query = new SQLiteQuery (_db, "DROP TABLE IF EXISTS " + table_name);
            query.Step ();
            query.Release ();
        }
    }
    
    public bool isExistTable(SQLiteDB _db)
    {
        bool ret = false;
    
        if (table_name != string.Empty) {
            // Doubles single quotes for the SQL string literal, so a name a'b is matched as
            // 'a''b'.
            string escaped_name = table_name != null ? table_name.Replace ("'", "''") : table_name;
            query = new SQLiteQuery (_db, "SELECT name FROM sqlite_master WHERE type='table' AND name='" +  escaped_name + "'");
            query.Step ();
            
            // The table counts as present only if reading the name field after Step does not
            // throw.
            try {
                int type = query.GetFieldType("name");
                ret = true;
            }catch{}
            
            query.Release ();
        }
    
        return ret;
    }

    // カラムの存在確認
    public bool isExistColumn(SQLiteDB _db, string _column_name)
    {
        bool ret = false;
    
        if (table_name != string.Empty) {
            // ret becomes true only when constructing the query does not throw; the query is never
            // stepped.
            try {
                query = new SQLiteQuery (_db, "SELECT " + _column_name + " FROM " + table_name + ";");
                ret = true;

                query.Release ();
            }catch{}
        }
    
        return ret;
    }

    public void addColumn(SQLiteDB _db, string _column_name, string _column_type, string _default)
    {
        if (table_name != string.Empty) {
            query = new SQLiteQuery (_db, "ALTER TABLE " + table_name + " ADD COLUMN " + _column_name + " " + _column_type + " DEFAULT " + _default + ";");
            query.Step ();
            query.Release ();
        }
    }
    
    /// <summary>
    /// Keeps only the text before the first space of each comma-separated definition, so "id
    /// INT,name TEXT" gives id and name; with a space after a comma, the stored name is empty.
    /// </summary>
    protected void MakeColumns(string qc){
        columns = new ArrayList();
        string[] col = qc.Split(','); // カラム定義文字列をカラム毎に分解
        foreach( string s in col){
            string[] coldef = s.Split(' '); // カラムの定義文字列をスペースで分割(ex."id INT" → "id"と"INT")
            columns.Add (coldef[0]); // カラムの名前を配列に格納
        }
    }
    
    /// <summary>
    /// Requires MakeColumns to have run. With id and name it builds "id,name," and then drops the
    /// trailing comma; an empty list makes Substring throw.
    /// </summary>
    protected string MakeColumnsString(){
        string ret = string.Empty;
        foreach( string s in columns){
            ret += s + ",";
        }
        ret = ret.Substring (0, ret.Length-1); // 最後のカンマを取る
        return ret;
    }

    protected int GetColumnNum(){
        return columns.Count;
    }

}
