/*
 * Forwards NGUI's OnSelect(bool) to eventReceiver by SendMessage under functionName. A receiver
 * without that method is ignored, but eventReceiver itself must be set.
 */
using UnityEngine;

/// <summary>
/// フォーカスを取ったか取っていないかを検出するスクリプト
/// 
/// 使用説明:
/// NGUI内部で使われているOnSelect()が疑似キーボード操作をすると呼ばれるのでScriptName名のついたゲームオブジェクトに
/// アタッチすると以下変数にイベントレシーバーとなるゲームオブジェクトの名前をいれると
/// フォーカスが取れたかどうか変数名+OnSelectという関数名のスクリプトになげる。
/// 
/// 呼ばれる関数の例: UI::LongPressButton::OnSelect()
/// </summary>
public class FocusCheck : MonoBehaviour {
    public GameObject eventReceiver = null;
    public string functionName = "OnSelect";

	void Start () {
	
	}
	
	void Update ()
    {
	
	}

    void OnSelect(bool selected)
    {
        eventReceiver.SendMessage(functionName, selected, SendMessageOptions.DontRequireReceiver);
    }
}
