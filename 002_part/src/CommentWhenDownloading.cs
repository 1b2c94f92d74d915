/*
 * Rotates two labels to show a download guide and randomly ordered tips. Awake reads the tutorial
 * mode, finds the Label0 and Label1 children and starts a coroutine that fills tipsList once
 * TextMasterManager reports it is loaded. Start clears both labels and shows the first comment.
 * Update then calls ShowNextComment every INTERVAL seconds until StopMessage sets hasFinished.
 * Calls made before the coroutine finishes find tipsList null and show no tip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// =====================================================================================================================
///
/// <summary>
/// チュートリアルでアップデート後の再開時に出る文言の制御
/// </summary>
public class CommentWhenDownloading : MonoBehaviour
{
    private const string guideText = "[000000]追加データをダウンロードしています!\nしばらくお待ちくださいね!\n[ff0000]※電波の良いところで通信してください。\nWi-Fiでの通信をオススメします。";
    /// <summary>
    /// Message ids are read inclusively: 69..108 gives 40 tips and 384..400 gives 17, 57 in all.
    /// </summary>
    public const int INITIAL_TIPS_INDEX = 69;
    public const int FINAL_TIPS_INDEX = 108;
    public const int INITIAL_TIPS_INDEX_OF_NEXT_GROUP = 384;
    public const int FINAL_TIPS_INDEX_OF_NEXT_GROUP = 400;

    //-------------------------------------------------------
    //State
    //-------------------------------------------------------
    private LdbTutorial.FirstTutorialMode mode;
    private UILabel[] label = new UILabel[ 2 ];
    private float INTERVAL = 8;
    /// <summary>
    /// Picks the visible entry of label; each change flips it between 0 and 1 after hiding and
    /// clearing the outgoing label.
    /// </summary>
    private int currentLabelIndex;
    private List<string> tipsList;
    /// <summary>
    /// Tips at positions below tipsIndexMax have not been shown in the current round; shown ones
    /// are moved past it.
    /// </summary>
    private int tipsIndexMax;
    private float timer;
    private bool hasFinished;

    //-------------------------------------------------------
    //Method
    //-------------------------------------------------------
    private void Awake()
    {
        mode = LDBManager.Instance.GetTable<LdbTutorial>().GetFirstTutorialMode();
        label[ 0 ] = transform.Find( "Label0" ).GetComponent<UILabel>();
        label[ 1 ] = transform.Find( "Label1" ).GetComponent<UILabel>();
        StartCoroutine ( "_waitLoadTextMaster" );
    }

    IEnumerator _waitLoadTextMaster ()
    {
        while ( TextMasterManager.Instance.IsLoaded == false )
        {
            yield return null;
        }

        tipsList = new List<string>();

        LdbMessage lm = LDBManager.Instance.GetTable<LdbMessage>();
        for ( int i = INITIAL_TIPS_INDEX; i <= FINAL_TIPS_INDEX; ++i )
        {
            tipsList.Add( lm.GetMessage( i ) );
        }

        for ( int j = INITIAL_TIPS_INDEX_OF_NEXT_GROUP; j <= FINAL_TIPS_INDEX_OF_NEXT_GROUP; ++j )
        {
            tipsList.Add( lm.GetMessage( j ) );
        }

        tipsIndexMax = tipsList.Count;
    }

    private void Start ()
    {
        label[ 0 ].text = string.Empty;
        label[ 1 ].text = string.Empty;
        label[ 1 ].enabled = false;

        ShowNextComment();
    }

    void Update()
    {
        if ( hasFinished )
        {
            return;
        }

        timer += Time.deltaTime;
        if ( timer > INTERVAL )
        {
            ShowNextComment();
        }
    }

    /// <summary>
    /// 次のコメントを表示する
    /// </summary>
    private void ShowNextComment()
    {
        timer = 0f;

        //データDLしているか
        if ( label[ currentLabelIndex ].text != guideText
        && mode == LdbTutorial.FirstTutorialMode.Boot )
        {
            // In Boot mode the guide and a tip alternate: when the visible label is not showing
            // the guide, the guide goes up next. Starting from Start, the guide lands in label[1],
            // the next tip in label[0], and so on.
            label[ currentLabelIndex ].enabled = false;
            label[ currentLabelIndex ].text = string.Empty;
            currentLabelIndex = ( currentLabelIndex + 1 ) % 2;
            label[ currentLabelIndex ].text = guideText;
            label[ currentLabelIndex ].enabled = true;
                return;
        }

        var message = GetNextMessage();
        //文言がない場合は何も出力しない
        if ( string.IsNullOrEmpty( message ) )
        {
            // Returning here leaves the guide visible, so the next tick tries a tip again instead
            // of showing the guide twice.
            return;
        }

        label[ currentLabelIndex ].enabled = false;
        label[ currentLabelIndex ].text = string.Empty;
        currentLabelIndex = ( currentLabelIndex + 1 ) % 2;
        label[ currentLabelIndex ].text = message;
        label[ currentLabelIndex ].enabled = true;
    }

    /// <summary>
    /// チュートリアルダウンロードを抜けたので、文言を消す
    /// </summary>
    private void
    StopMessage()
    {
        label[ 0 ].text = string.Empty;
        label[ 1 ].text = string.Empty;
        this.hasFinished = true;
    }

    /// <summary>
    /// 次の文言を取得
    /// </summary>
    /// <returns>次の文言。ない場合はからの文字列</returns>
    private string GetNextMessage()
    {
        if ( tipsList == null )
        {
            return string.Empty;
        }
        // Shuffle-bag draw: Random.Range excludes its maximum, so only tips not yet used this
        // round can be picked; the pick moves to the end and the range shrinks. With 57 tips,
        // drawing index 10 moves that tip to position 56 and the next draw uses 0..55; after 57
        // draws the range resets to the full list.
        int index = Random.Range( 0, this.tipsIndexMax );
        string result = tipsList[ index ];
        tipsList.RemoveAt( index );
        tipsList.Add( result );
        tipsIndexMax--;
        if ( tipsIndexMax <= 0 )
        {
            tipsIndexMax = tipsList.Count;
        }

        return result;
    }
}
