using LitJson;

/// <summary>
/// 指定範囲のプレゼント一覧取得
/// </summary>
public class NwCmdPresentRangeList : NwCmdBase
{
	public NwCmdPresentRangeList()
	{
	}

	public void ExecCmd(int range_start, int range_end)
	{
		Init();
		SetIntParam("range_start", range_start);
		SetIntParam("range_end", range_end);
		// the filter the present box's filter popup set (guessed parameter name)
		SetIntParam("box_filter", (int)LDBManager.Instance.GetTable<LdbPresent>().box_filter);
		Exec();
	}

	protected override int MakeData(JsonData data)
	{
		LdbPresent table = LDBManager.Instance.GetTable<LdbPresent>();
		table.UpdateRangeInfo(data["data"]);
		return 0;
	}
}
