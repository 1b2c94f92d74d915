/*
 * Copies the my-page announcement strings from the LdbMyPage table into announce_message, shuffles
 * the copy into a random order in place, and only then runs the base class initialisation.
 */
using UnityEngine;

/// <summary>
/// アナウンスメント（マイページ下部のテキスト）を管理するサブクラス
/// </summary>
public class AnnounceManager : AnnounceManagerBase
{
    // ************************************************************
    // 【必要メソッドの実装】
    // ************************************************************

    /// <summary>
    /// 初期化処理
    /// </summary>
    public override void Init()
    {
		LdbMyPage ldb = LDBManager.Instance.GetTable<LdbMyPage>();
		
		// 各ゲーム仕様に合わせたアナウンス文を取得しておく
		announce_message = new string[ldb.announce_message.Length];
		// Copying first means the shuffle reorders announce_message only, while the table's own
		// announce_message array keeps its order.
		for (int i = 0; i < announce_message.Length; i++) {
			announce_message[i] = ldb.announce_message[i];
		}
		
		// Fisher–Yates shuffle （シャッフル処理
		for (int i = announce_message.Length - 1; i > 0; i--) {
			// The integer overload of Random.Range excludes its upper bound, so i + 1 lets slot i
			// swap with itself; e.g. i = 3 picks from 0 to 3. With zero or one message the loop
			// never runs.
			int swap_index = Random.Range(0, i + 1);

			string tmp = announce_message[i];
			announce_message[i] = announce_message[swap_index];
			announce_message[swap_index] = tmp;
		}
		
        base.Init();
    }
}
