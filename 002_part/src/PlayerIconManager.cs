/// <summary>
/// 選手アイコンの種類と、種類・レイヤーごとのプレハブ名
/// </summary>
public class PlayerIconManager
{
	/// <summary>
	/// アイコンの種類 (NP = パネルなし, w_I = 情報つき). 値は prefab_name の添字
	/// </summary>
	public enum E_ICON_TYPE
	{
		A, A_NP,
		B, B_NP, B_NP_w_I,
		C, C_NP, C_NP_w_I,
		D,
		E, E_NP,
		F, F_NP, F_NP_w_I,
		H, H_NP, H_NP_w_I,
		I, I_NP,
		NONE,
	}

	/// <summary>
	/// 生成するレイヤー. 値は layer_name の添字
	/// </summary>
	public enum E_LAYER
	{
		NONE,
		FRAME,		// 枠だけ
		COMBINED,	// 枠とアイコンを合わせたもの
	}

	public static readonly string[] prefab_name = {
		"PlayerIconTypeA", "PlayerIconTypeA_NoPanel",
		"PlayerIconTypeB", "PlayerIconTypeB_NoPanel", "PlayerIconTypeB_NoPanel_w_I",
		"PlayerIconTypeC", "PlayerIconTypeC_NoPanel", "PlayerIconTypeC_NoPanel_w_I",
		"PlayerIconTypeD_NoPanel",
		"PlayerIconTypeE", "PlayerIconTypeE_NoPanel",
		"PlayerIconTypeF", "PlayerIconTypeF_NoPanel", "PlayerIconTypeF_NoPanel_w_I",
		"PlayerIconTypeH", "PlayerIconTypeH_NoPanel", "PlayerIconTypeH_NoPanel_w_I",
		"PlayerIconTypeI", "PlayerIconTypeI_NoPanel",
		"",
	};

	public static readonly string[] layer_name = { "", "_Frame", "_Combined" };
}
