using UnityEngine;

/// <summary>
/// ダミー画面
/// </summary>
public class ui_dummy : SeqBase
{
	/// <summary>
	/// 初期化
	/// </summary>
	void Start ()
    {
        // 1秒後に、次のシーケンスへ移行する	
        Invoke( "ChangeSeqFromDummy", 1.0f );
	}

    /// <summary>
    /// ダミー画面から遷移
    /// </summary>
    private void ChangeSeqFromDummy()
    {
        // Moves on to whichever sequence the manager stored as the next one after the dummy
        // screen.
        ChangeSequence( SequenceManager.Instance.next_of_dummy, false, true );
    }
   
}
