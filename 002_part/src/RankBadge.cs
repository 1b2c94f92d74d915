/*
 * Sets a rank badge. Rank 1 gets its own icon and returns early. The player's own badge uses the
 * user icon, and other ranks pick one of two icons by the border rank. A rank of 0 or less shows a
 * bar instead of a number.
 */
using UnityEngine;

public class RankBadge : MonoBehaviour {

	public UISprite spr_base;
	public DisplayNumber number;
	public UISprite spr_rank;
	public UISprite spr_bar;

	/// <summary>
	/// 順位表示
	/// </summary>
	/// <param name="rank">プレイヤーの順位</param>
	/// <param name="isMe">自身のバッジかどうか</param>
	public void Init(int rank, bool isMe, int border_rank, bool is_top10)
	{
		// Because rank 1 returns here, the number, the bar and the x shift below are never touched
		// for it.
		if(rank == 1){
			spr_base.spriteName = "league_icon_rank1";
			spr_base.MakePixelPerfect();

			spr_rank.enabled = false;
			return;
		}

		if(isMe){
			spr_base.spriteName = "league_icon_rank-user";
		}
		else{
			// The upper icon is used for positive ranks when there is no border (0 or less), when
			// the rank is within the border, or when is_top10 is set. For example, rank 12 with
			// border 10 and is_top10 false gets the lower icon.
			if(rank > 0 && (border_rank <= 0 || rank <= border_rank || is_top10)){
				spr_base.spriteName = "league_icon_rank2-8";
			}
			else{
				spr_base.spriteName = "league_icon_rank9-16";
			}
		}
		spr_base.MakePixelPerfect();

		if(rank <= 0){
			spr_bar.enabled = true;
		}else{
			number.SendMessage ("Init");
			number.SendMessage ("SetNumber", rank);
		}
		// Ranks below 10, including 0 and negatives, move both the number and the rank sprite to x
		// 5.
		if (rank < 10) {
			number.transform.localPosition = new Vector3 (5f, number.transform.localPosition.y, number.transform.localPosition.z);
			spr_rank.transform.localPosition = new Vector3 (5f, spr_rank.transform.localPosition.y, spr_rank.transform.localPosition.z);
		}
	}
}
