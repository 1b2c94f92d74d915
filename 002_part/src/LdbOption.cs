using System;

/// <summary>
/// The option settings, one row in SQLite: hand, weather and match speed switches (0 or 1), push-off flag, and the
/// BGM and SE volumes as levels 0..255.
/// </summary>
public class LdbOption : LDBTableBase
{
	private string query_column = "id INTEGER PRIMARY KEY,hand_mode INTEGER,weather_mode INTEGER,match_speed_mode INTEGER,disable_push INTEGER,bgm_level INTEGER,se_level INTEGER";

	public int hand_mode = 0;
	public int weather_mode = 0;
	public int match_speed_mode = 0;
	public int bgm_level = 255;
	public int se_level = 255;
	private int disable_push = 0;

	public override void Initialize()
	{
		table_name = "option";
		MakeColumns(query_column);
	}

	public override void CreateTable(SQLiteDB _db)
	{
		CreateTableQuery(_db, query_column);
	}

	/// <summary>
	/// Reads the stored row (writing the defaults when there is none) and sets the sound volumes from it.
	/// </summary>
	public void AppBoot()
	{
		SQLiteDB db = LDBManager.Instance.openDB();
		bool found = false;
		try {
			if (isExistTable(db) == false) {
				CreateTableQuery(db, query_column);
			}
			query = new SQLiteQuery(db, "SELECT hand_mode,weather_mode,match_speed_mode,disable_push,bgm_level,se_level FROM option WHERE id=1;");
			while (query.Step()) {
				hand_mode = query.GetInteger("hand_mode");
				weather_mode = query.GetInteger("weather_mode");
				match_speed_mode = query.GetInteger("match_speed_mode");
				disable_push = query.GetInteger("disable_push");
				bgm_level = query.GetInteger("bgm_level");
				se_level = query.GetInteger("se_level");
				found = true;
			}
			query.Release();
		}
		catch (Exception) {}
		LDBManager.Instance.closeDB();

		if (!found) {
			UpdateOption();
		}
		SoundManager.Instance.VolumeBGM = bgm_level / 255f;
		SoundManager.Instance.VolumeSE = se_level / 255f;
	}

	/// <summary>
	/// Writes the current fields as the one row.
	/// </summary>
	public void UpdateOption()
	{
		SQLiteDB db = LDBManager.Instance.openDB();
		try {
			query = new SQLiteQuery(db, "INSERT OR REPLACE INTO option (id,hand_mode,weather_mode,match_speed_mode,disable_push,bgm_level,se_level) VALUES(1,?,?,?,?,?,?);");
			query.Bind(hand_mode);
			query.Bind(weather_mode);
			query.Bind(match_speed_mode);
			query.Bind(disable_push);
			query.Bind(bgm_level);
			query.Bind(se_level);
			query.Step();
			query.Release();
		}
		catch (Exception) {}
		LDBManager.Instance.closeDB();
	}

	public bool IsDisablePush()
	{
		return disable_push == 1;
	}

	public void SetDisablePush(bool _disable)
	{
		disable_push = _disable ? 1 : 0;
	}

	public void SetBgmVolume(float _volume)
	{
		SoundManager.Instance.VolumeBGM = _volume;
	}

	public void SetSeVolume(float _volume)
	{
		SoundManager.Instance.VolumeSE = _volume;
	}
}
