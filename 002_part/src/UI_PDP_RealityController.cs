/*
 * Shows a rarity star icon by building its sprite name from a fixed prefix, a size letter and the
 * rarity number. Init then resizes the sprite to pixel-perfect dimensions.
 */
using UnityEngine;

public class UI_PDP_RealityController : MonoBehaviour
{
	// ========================================
	public enum E_SIZE
	{
		S = 0,
		L,
	};
	// ----------------------------------------
	private static string sp_name_prefix = "icon_rarelity";
	/// <summary>
	/// Indexed by (int)E_SIZE, so the entries must stay in the same order as the enum.
	/// </summary>
	private static string[] sp_name_size = 
	{
		"S",
		"L"
	};

	public GameObject go_star;
	public UISprite sp_star;

	// ========================================
	public void Init( int rarity, E_SIZE size )
	{
		if( null != sp_star )
		{
			sp_star.spriteName = GetSpriteName( rarity, size );
			sp_star.MakePixelPerfect();
		}
	}
	// ========================================
	// "icon_rarelity_L_2"
	public static string GetSpriteName( int rarity, E_SIZE size )
	{
		// The rarity is written with the "d" format, so a negative value keeps its minus sign.
		return  sp_name_prefix + "_" + sp_name_size[(int)size] + "_" + rarity.ToString("d");
	}
	// ========================================
}
