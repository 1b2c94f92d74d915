/*
 * Parses the uniform CSV into a list of presets held by a lazily created single instance, and
 * looks presets up by id, home/away and colour type. Init must run before lookups; if the asset is
 * missing, the list stays empty and GetData returns default presets.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ユニフォームのプリセット設定 (部位ごとのテクスチャ名と1色目・2色目).
/// uniform_master のアセットバンドルにある "uniform_config" (1行1設定のCSV) から読む.
/// 行: プリセットID,ホーム(0)/アウェイ(1),色タイプ,NPC色タイプ, 続いて GK以外のシャツ・パンツ・ソックス, GKのシャツ・パンツ・ソックス の順に テクスチャ名,1色目(RRGGBB),2色目(RRGGBB)
/// </summary>
public class PlayerModelTextureConfigManager
{
	public enum E_HOME_OR_AWAY
	{
		HOME,
		AWAY,
	}

	/// <summary>
	/// 色タイプ. ユニフォームIDの千の位. NONE はチーム固有色なし
	/// </summary>
	public enum E_COLOR_TYPE
	{
		NONE,
	}

	public struct S_PART_DATA
	{
		public string texture_name;
		public Color p_col;
		public Color s_col;
	}

	public struct S_UNIFORM_DATA
	{
		public S_PART_DATA shirt;
		public S_PART_DATA pants;
		public S_PART_DATA socks;
	}

	public struct S_PRESET_DATA
	{
		public int preset_id;
		public E_HOME_OR_AWAY home_or_away;
		public E_COLOR_TYPE col_type;
		public E_COLOR_TYPE npc_col_type;
		public S_UNIFORM_DATA not_gk;
		public S_UNIFORM_DATA gk;
	}

	private static PlayerModelTextureConfigManager instance;
	public static PlayerModelTextureConfigManager Instance
	{
		get {
			if (instance == null) {
				instance = new PlayerModelTextureConfigManager();
			}
			return instance;
		}
	}

	private List<S_PRESET_DATA> presets = new List<S_PRESET_DATA>();

	/// <summary>
	/// アセットバンドルから設定を読み直す
	/// </summary>
	public void Init()
	{
		// Cleared first, so calling Init again replaces the presets instead of adding to them.
		presets.Clear();
		TextAsset asset = LoadABUniformMaster.Instance.GetData("uniform_config") as TextAsset;
		if (asset == null) {
			return;
		}
		foreach (string line in asset.text.Split('\n')) {
			string[] v = line.Trim().Split(',');
			// Rows with fewer than 4 + 6 × 3 = 22 fields, such as blank lines, are skipped. A
			// non-numeric value in the first four fields makes int.Parse throw out of Init.
			if (v.Length < 4 + 6 * 3) {
				continue;
			}
			S_PRESET_DATA d = new S_PRESET_DATA();
			d.preset_id		= int.Parse(v[0]);
			d.home_or_away	= (E_HOME_OR_AWAY)int.Parse(v[1]);
			d.col_type		= (E_COLOR_TYPE)int.Parse(v[2]);
			d.npc_col_type	= (E_COLOR_TYPE)int.Parse(v[3]);
			d.not_gk.shirt	= ToPart(v, 4);
			d.not_gk.pants	= ToPart(v, 7);
			d.not_gk.socks	= ToPart(v, 10);
			d.gk.shirt		= ToPart(v, 13);
			d.gk.pants		= ToPart(v, 16);
			d.gk.socks		= ToPart(v, 19);
			presets.Add(d);
		}
	}

	/// <summary>
	/// Reads three fields starting at i: the name, the first colour and the second colour. For i =
	/// 4 that covers v[4]..v[6].
	/// </summary>
	private static S_PART_DATA ToPart(string[] v, int i)
	{
		S_PART_DATA p = new S_PART_DATA();
		p.texture_name	= v[i];
		p.p_col			= ToColor(v[i + 1]);
		p.s_col			= ToColor(v[i + 2]);
		return p;
	}

	private static Color ToColor(string rgb)
	{
		// Hex RRGGBB: "FF8000" gives 0xFF8000, so r = 1, g = 128 / 255 ≈ 0.50 and b = 0. The
		// three-argument Color sets alpha to 1.
		int c = Convert.ToInt32(rgb, 16);
		return new Color(((c >> 16) & 0xff) / 255f, ((c >> 8) & 0xff) / 255f, (c & 0xff) / 255f);
	}

	/// <summary>
	/// 指定の色タイプの設定. 無ければそのプリセットの最初の設定
	/// </summary>
	public S_PRESET_DATA GetData(int _preset_id, E_HOME_OR_AWAY _home_or_away, E_COLOR_TYPE _col_type)
	{
		int found = presets.FindIndex(d => d.preset_id == _preset_id && d.home_or_away == _home_or_away && d.col_type == _col_type);
		if (found < 0) {
			// Fallback: the first row for this preset and side with any colour type. If there is
			// none, a default struct with preset_id 0 and null texture names is returned.
			found = presets.FindIndex(d => d.preset_id == _preset_id && d.home_or_away == _home_or_away);
		}
		return (found < 0) ? new S_PRESET_DATA() : presets[found];
	}

	/// <summary>
	/// NPCチームがこのプリセットを着るときの色タイプ
	/// </summary>
	public E_COLOR_TYPE GetNpcColorType(int _preset_id, E_HOME_OR_AWAY _home_or_away)
	{
		// Asks for NONE, so it reads the NONE row or else the fallback row.
		return GetData(_preset_id, _home_or_away, E_COLOR_TYPE.NONE).npc_col_type;
	}
}
