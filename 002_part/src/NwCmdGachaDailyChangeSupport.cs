using UnityEngine;

/// <summary>
/// ガチャデイリー 応援カテゴリ変更
/// </summary>
public class NwCmdGachaDailyChangeSupport : NwCmdBase
{

	//************************************
	// コンストラクタ
	//************************************

	public NwCmdGachaDailyChangeSupport () : base()
	{
	}

}
