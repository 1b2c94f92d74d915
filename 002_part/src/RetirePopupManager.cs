/*
 * Opens the retire popup as a child of this object and shows the stock box. For arena and
 * friend-event modes it replaces the popup's message text. The popup's bool answer comes back
 * through TouchButton, which hides the stock box and calls either the yes or the no method on the
 * caller.
 */
using UnityEngine;

public class RetirePopupManager : MonoBehaviour
{
    private GameObject target;
    private string yesFunctionName;
    private string noFunctionName;
    public PanelStockBoxManager stockBoxManager;

    /// <summary>
    /// The caller and both method names are kept in fields. A second call before an answer arrives
    /// overwrites them, so only the newest caller is answered.
    /// </summary>
    public void CreateRetirePopup(GameObject _target, string _yesFunctionName, string _noFunctionName)
    {
        target = _target;
        yesFunctionName = _yesFunctionName;
        noFunctionName = _noFunctionName;


        stockBoxManager.appear();
        GameObject popupObj = Resources.Load("Prefabs/Game/RetirePopup") as GameObject;
        GameObject retirePopup = NGUITools.AddChild(gameObject, popupObj);

        LdbGame ldb_game = LDBManager.Instance.GetTable<LdbGame>();
        if (ldb_game.game_mode == LdbGame.GameMode.ARENA)
        {
            GameObject message = retirePopup.transform.Find("Panel/RetireWindow/Message").gameObject;
            message.GetComponent<UILabel>().text = "リタイアすると\n[FFFF00]アリーナ戦で敗北し[FFFFFF]\nこの[FFFF00]ステージで取得した\n経験値/コイン/ストック選手を\n[FF0000]すべて失ってしまいます!\n[FFFFFF]本当にリタイアしますか？";
        }
        else if (ldb_game.game_mode == LdbGame.GameMode.FRIEND_EVENT)
        {
            GameObject message = retirePopup.transform.Find("Panel/RetireWindow/Message").gameObject;
            message.GetComponent<UILabel>().text = "リタイアすると\nこの[FFFF00]試合で取得した\n経験値/コイン/ストックアイテムを\n[FF0000]すべて失ってしまいます!\n[FFFFFF]本当にリタイアしますか？";
        }
        // RetirePopup answers by SendMessage, so this string must match the name of the
        // TouchButton method below.
        retirePopup.GetComponent<RetirePopup>().Init(gameObject, "TouchButton");
    }

    private void TouchButton(bool isYes)
    {
        // The stock box is hidden whichever answer is given.
        this.stockBoxManager.disappear(false);
        if (target != null)
        {
            // The chosen method is called with no argument; a target without that method is
            // ignored.
            target.SendMessage(isYes ? yesFunctionName : noFunctionName, SendMessageOptions.DontRequireReceiver);
        }
    }
}
