/*
 * Popup that places a new next button under Anchor/Panel/Frame/NextButton. When pressed, it tells
 * the object that spawned it that the popup is closing, then closes itself.
 */
using UnityEngine;

/// <summary>
/// チーム順位一覧をポップアップで表示するスクリプト
/// </summary>
public class PopupLeagueTableRanking : SeqPopup
{
	/// <summary>
	/// このオブジェクトは誰（どのオブジェクト）の子オブジェクトなのか、その親オブジェクトを取得
	/// </summary>
	/// <remarks>
	/// notice: as title.
	/// このポップアップは、とある場所からprefab生成される。
	/// 場所によって、このポップアップの親オブジェクトが異なる。
	/// 基本ランキングポップアップがブロックしているため、閉じることを親オブジェクトに通知する。
	/// </remarks>
    public GameObject targetObject;
    /// <summary>
    /// Must be assigned before Start. The prefab needs SwitchEffect and UIButtonMessage components,
    /// because Start calls members on both lookups.
    /// </summary>
    public GameObject nextButtonPrefab;

	/// <summary>
	/// 次へボタンを生成して、押されたときに<see cref="OnClick"/>を呼ぶように設定する
	/// </summary>
	protected override void Start()
	{
        base.Start();

		// Requires this exact child path; a missing level makes Find return null, and the chain
		// fails.
		GameObject obj = transform.Find("Anchor").Find("Panel").Find("Frame").Find("NextButton").gameObject;

        GameObject newButton = GameObject.Instantiate(nextButtonPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        newButton.GetComponent<SwitchEffect>().enabled = false;
        newButton.transform.parent   = obj.transform;
        newButton.transform.localPosition = Vector3.zero;
        newButton.transform.localScale    = Vector3.one;

        UIButtonMessage btnMsg  = newButton.GetComponent<UIButtonMessage>();
        btnMsg.target           = gameObject;
        btnMsg.functionName     = "OnClick";
	}

	/// <summary>
	/// Reached by UIButtonMessage through functionName "OnClick". The notice does not require a
	/// receiver, and Close runs even when targetObject is unset.
	/// </summary>
	private void OnClick()
	{
		if (targetObject != null)
			targetObject.SendMessage("OnPopupClose", SendMessageOptions.DontRequireReceiver);

		Close();
	}
}
