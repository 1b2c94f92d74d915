using UnityEngine;

/// <summary>
/// ポップアップにタイトル文字を表示する
/// </summary>
public abstract class PopupTitle : MonoBehaviour
{
	private void Start()
	{
		GetComponent<UISprite>().spriteName = IsWeekday() ? GetSpriteNameWeekday() : GetSpriteNameWeekend();
		// Scales the sprite to the atlas sprite's inner size, so a missing sprite name breaks
		// this.
		float width = GetComponent<UISprite>().GetAtlasSprite().inner.width;
		float height = GetComponent<UISprite>().GetAtlasSprite().inner.height;
		transform.localScale = new Vector3(width, height, 1);
	}

	/// <summary>
	/// 平日のスプライト名を取得
	/// </summary>
	/// <returns> 平日のスプライト名 </returns>
	protected abstract string GetSpriteNameWeekday();
	
	/// <summary>
	/// 休日のスプライト名を取得
	/// </summary>
	/// <returns> 休日のスプライト名 </returns>
	protected abstract string GetSpriteNameWeekend();

	/// <summary>
	/// 今日が平日か休日か
	/// </summary>
	/// <returns> 今日が平日true/今日が休日false </returns>
	protected virtual bool IsWeekday()
	{
		int dayOfWeek = LDBManager.Instance.GetTable<LdbLeagueInfo>().Dayofweek;
		return dayOfWeek < 5;
	}
}
