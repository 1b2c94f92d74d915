/*
 * Fills the header emblem block from the user table: level and emblem id go to the Lv and Emblem
 * children by SendMessage, and the EmblemPlate sprite is picked from the premium membership type.
 * Header calls Refresh by message.
 */
using UnityEngine;

public class EmblemUIUnit : MonoBehaviour
{
	void Refresh()
	{
		LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();

		int			level	= lu.Level;
		GameObject	go_lv	= transform.Find( "Lv" ).gameObject;
		go_lv.SendMessage( "SetNumber",level );

		int emblem = lu.Emblem;
		GameObject go_emblem = transform.Find( "Emblem" ).gameObject;
		go_emblem.SendMessage( "SetEmblemId",emblem );

		// エンブレムプレートの描色の設定 
		UISprite plateSprite = transform.Find( "EmblemPlate" ).GetComponent<UISprite>();
		LdbUser.PremiumMemberType pmType = lu.GetUserPremiumMemberType( true );// 時間ベース更新をしてチェック 
		if( LdbUser.PremiumMemberType.NONE == pmType || LdbUser.PremiumMemberType.EXPIRED == pmType )
		{
			plateSprite.spriteName = "header_emblem_plate_normal";
		}
		else if( LdbUser.PremiumMemberType.GOLD == pmType )
		{
			plateSprite.spriteName = "header_emblem_plate_gold";
		}
		else if( LdbUser.PremiumMemberType.SILVER == pmType )
		{
			// SILVER maps to the regular plate; NONE, EXPIRED and any unlisted type get the normal
			// one.
			plateSprite.spriteName = "header_emblem_plate_regular";
		}
		else
		{
			plateSprite.spriteName = "header_emblem_plate_normal";
		}
	}
}
