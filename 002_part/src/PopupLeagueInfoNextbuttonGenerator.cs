using UnityEngine;

/// <summary>
/// 決定ボタンを生成する
/// </summary>
/// <remarks>
/// <list type="bullet">
/// <item>
/// <description>次へボタンを生成して、<see cref="UIButtonMessage"/> を使用して、<see cref="PopupLeagueWeekday.OnClickNextButton"/>を呼ぶ</description>
/// </item>
/// <item>
/// <description>AdminUIの場合、<see cref="SwitchEffect"/>スクリプトを無効にして瞬時に消えるようにする</description>
/// </item>
/// </list>
/// </remarks>
public class PopupLeagueInfoNextbuttonGenerator : ObjectGenerator
{
	protected override void InstantiatePrefab()
	{
		base.InstantiatePrefab();
		// With SwitchEffect disabled the button vanishes at once instead of animating.
		instance.GetComponent<SwitchEffect>().enabled = false;
		// Finds the target by its instantiated clone name; renaming the prefab breaks the link and
		// leaves no target.
		instance.GetComponent<UIButtonMessage>().target = GameObject.Find("ui_popup_league_weekday(Clone)");
		instance.GetComponent<UIButtonMessage>().functionName = "OnClickNextButton";
	}
}
