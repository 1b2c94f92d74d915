using UnityEngine;

/// <summary>
/// 平日のポップアップの表示
/// </summary>
public class PopupLeagueWeekday : MonoBehaviour
{
	/// <summary>
	/// 最初のフレーム更新の前に処理を行う
	/// </summary>
	/// <remarks>
	/// 初回プレイ時の場合、チュートリアルが動いて口上説明開始
	/// <seealso cref="TutorialManager.HasPlayedTutorialEverAt"/>
	/// 経験済みの場合、ポップアップの口上説明
	/// </remarks>
	private void Start()
	{
		// First visit runs the league tutorial, otherwise the secretary guide. Both receive the
		// message only on components of this object.
		if(!TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.LeagueClass))
			this.SendMessage("ShowTutorial");
		else
			this.SendMessage("ShowSecretaryGuide");
	}
	
	/// <summary>
	/// 決定ボタンが押されたとき
	/// </summary>
	/// <see cref="PopupLeagueInfoNextbuttonGenerator"/>
	private void OnClickNextButton()
	{
		SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);
        // Finds the popup by its clone name; if it is absent the press only plays the sound.
        GameObject obj = GameObject.Find("ui_popup_league_information(Clone)");
        if (obj != null)
        {
            obj.SendMessage("OnClick");
        }
	}
}
