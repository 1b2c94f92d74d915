using UnityEngine;

/// <summary>
/// ポップアップの背景　起動時の１回目のログインか判断して大きさを変更する
/// </summary>
/// <remarks>
/// 最初のログイン時には、側面ランキングを表示する前に、
/// 励ましコメントの口上説明。
/// その日の２回目のログインの場合、直接側面ランキングを表示
/// ランキングはスライドインしないといけないので、背景、昇格、見方により大きさが異なる。
/// </remarks>
public class PopupleagueBackGround : PopupLeague
{
	private void Start()
	{
		Initialize();
	}
	
	/// <summary>
	/// スクリプト変数の初期化
	/// </summary>
	private void Initialize()
	{
		// The background height depends on whether yesterday's rank is shown. The width is fixed
		// at 640.
		transform.localScale = DontShowYesterdayRank() ? new Vector3(640, BACK_GROUND_HEIGHT_MORE_THAN_1_TIME_LOGIN_WITHIN_A_DAY, 0) : new Vector3(640, BACK_GROUND_HEIGHT_FIRST_LOGIN, 0);
	}
}
