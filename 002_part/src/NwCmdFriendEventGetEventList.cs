/*
 * Requests the friend event list filtered by weather, key number, rule type and rule parameter,
 * normalising the inputs before they are sent. MakeData passes the response's data node to the
 * friend event table.
 */
using LitJson;

/// <summary>
/// フレンドイベント 一覧取得
/// </summary>
public class NwCmdFriendEventGetEventList : NwCmdBase
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NwCmdFriendEventGetEventList()
        : base()
    {
    }

    /// <summary>
    /// コマンド実行
    /// </summary>
    public void ExecCmd(int rule_weather_id, string rule_key_number, int rule_type, int rule_param)
    {
		Init();
		
		// A negative weather id is sent as 0.
		if (0 > rule_weather_id) {
			rule_weather_id = 0;
		}
		// A key number that is null, or does not parse as an int, is sent as an empty string, so
		// "12" stays "12" but "1a" becomes "".
		if (string.IsNullOrEmpty(rule_key_number))
		{
			rule_key_number = string.Empty;
		}
		else
		{
			int tmp = 0;
			if (!int.TryParse(rule_key_number, out tmp))
			{
				rule_key_number = string.Empty;
			}
		}
		// A negative rule parameter is sent as 0; rule_type goes out unchanged.
		if (0 > rule_param) {
			rule_param = 0;
		}
		
		SetIntParam("rule_weather_id", rule_weather_id);
		SetStrParam("rule_key_number", rule_key_number);
		SetIntParam("rule_type", rule_type);
		SetIntParam("rule_param", rule_param);

		Exec();
    }

    /// <summary>
    /// データ書き出し
    /// </summary>
    /// <param name="data">戻り値データ</param>
    protected override int MakeData(JsonData data)
    {
        LdbFriendEvent table = LDBManager.Instance.GetTable<LdbFriendEvent>();
        table.ResponseGetEventList(data["data"]);

        return 0;
    }
}
