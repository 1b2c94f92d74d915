/*
 * Spends items to raise the lounge limit. MakeData updates LdbUser twice from the same data node:
 * first the lounge maximum, then the premium member player maximum.
 */
using UnityEngine;

public class NwCmdLoungeMaxIncrease : NwCmdBase
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public	NwCmdLoungeMaxIncrease()
	{
	}

	/// <summary>
	/// 実行
	/// </summary>
	public	void	ExecCmd(LdbUser.ItemId use_item_id, int use_item_num)
	{
		Init();

		SetIntParam("use_item_id", (int)use_item_id);
		SetIntParam("use_item_num", use_item_num);

		Exec();
	}

	protected	override	int		MakeData( LitJson.JsonData data )
	{
		LdbUser	ldb	= LDBManager.Instance.GetTable<LdbUser>();
		ldb.UpdateLoungeMax(data["data"]);

		// The same table is fetched again; this update reads field 03.
		LdbUser	lu	= LDBManager.Instance.GetTable<LdbUser>();
		lu.UpdateToPremiumMemberPlayerMax(data["data"], "03");		// ★プレミアム会員

		return 0;
	}
}
