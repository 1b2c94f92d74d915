/*
 * Builds and caches textures for player models. It combines the uniform parts described by a
 * preset from PlayerModelTextureConfigManager, a shared shoe texture and skin textures, then
 * either assigns the result to the SkinnedMeshRenderers of given models or returns it. A packed
 * uniform value splits into a preset id (value % 1000) and a color type (value / 1000). The preset
 * range picks the source: below 500 palette data, 500 to 599 textures from Resources, and 600 and
 * up textures from LoadABUniformTexture. Shoe, skin and staff costume textures live in static
 * fields shared by every instance; they load on first need and stay until ReleaseStaticData
 * unloads them. The merge-based methods unload what they loaded themselves before returning, while
 * GetTextures leaves what it loads cached.
 */
using UnityEngine;
using System;
public class PlayerModelTextureManager : MonoBehaviour
{
	/// <summary>
	/// Number of skin colors and the size of each block in tex_names_hand, so a skin color id is
	/// expected in 0 to 4, and the goalkeeper and staff blocks start 5 and 10 entries in.
	/// </summary>
	private const int SKIN_COLOR_COUNT = 5;

	/// <summary>
	/// Shoe texture shared by every normal model and every instance; it is loaded lazily from
	/// Resources and cleared by ReleaseStaticData.
	/// </summary>
	private static Texture2D spike_tex;
	/// <summary>
	/// Skin textures indexed like tex_names_hand. The array and its entries fill lazily: the
	/// single-model methods load one entry at a time, and the match method loads all missing
	/// entries at once.
	/// </summary>
	private static Texture2D[] skin_texes;
	//ノーマルコーチ
	private static Texture2D normal_coach_shs_tex;
	/// <summary>
	/// The staff costume fields are filled only by GetTextures and freed only by ReleaseStaticData.
	/// GetTextures puts each shs field in the SHOES slot, each sht field in the SHIRT slot and each
	/// pnt field in the PANTS slot.
	/// </summary>
	private static Texture2D normal_coach_sht_tex;
	private static Texture2D normal_coach_pnt_tex;
	//スキル習得コーチ
	private static Texture2D skill_coach_shs_tex;
	private static Texture2D skill_coach_sht_tex;
	private static Texture2D skill_coach_pnt_tex;
	//スポンサー
	private static Texture2D sponser_shs_tex;
	private static Texture2D sponser_sht_tex;
	private static Texture2D sponser_pnt_tex;
	//ヘッドコーチ
	private static Texture2D headcoach_shs_tex;
	private static Texture2D headcoach_sht_tex;
	private static Texture2D headcoach_pnt_tex;
	//コーチフォーヘッドコーチ
	private static Texture2D coach_for_hco_sht_tex;
	private static Texture2D coach_for_hco_pnt_tex;

	/// <summary>
	/// Slot indices of the array GetTextures returns; MAX (6) sizes that array. HAND holds the
	/// hand-block skin texture and HAND_NORMAL the plain skin texture, and both point to the same
	/// texture for non-goalkeepers and for staff.
	/// </summary>
	public enum E_KIND : int
	{
		SHIRT = 0,
		PANTS,
		SOCKS,
		SHOES,
		HAND,
		HAND_NORMAL,

		MAX,
	}
	public enum E_PEDESTAL_KIND : int
	{
		TOP = 0,
		SIDE,

		MAX,
	}

	/// <summary>
	/// Resource names under the Skin folder, in three blocks of SKIN_COLOR_COUNT: entries 0 to 4
	/// for normal hands, 5 to 9 for goalkeeper hands and 10 to 14 for staff. Any index is a
	/// HAND_TEX_OFFSET value plus a skin color id.
	/// </summary>
	string[] tex_names_hand = new string[]
	{
		"skn_xx00",
		"skn_xx01",
		"skn_xx02",
		"skn_xx03",
		"skn_xx04",
		"skn_gk00",
		"skn_gk01",
		"skn_gk02",
		"skn_gk03",
		"skn_gk04",
		"skn_xx00_ev",
		"skn_xx01_ev",
		"skn_xx02_ev",
		"skn_xx03_ev",
		"skn_xx04_ev",
	};

	/// <summary>
	/// Start of each block in tex_names_hand. Example: a goalkeeper with skin color 3 uses entry 5
	/// + 3 = 8.
	/// </summary>
	private enum HAND_TEX_OFFSET
	{
		NORMAL = 0,
		GK = 5,
		COACH = 10,
	}

	/// <summary>
	/// The empty constructor and the empty Unity lifecycle hooks hold no logic, because all cached
	/// state is static and is changed only by the explicit calls below.
	/// </summary>
	public PlayerModelTextureManager()
	{
	}

	void OnDestroy()
	{
	}

	void Start()
	{
	}

	void Update()
	{
	}

	/// <summary>
	/// Unloads every cached static texture through Resources.UnloadAsset and sets each field to
	/// null, so the next call of any texture method loads it again. Fields that are already null
	/// are skipped, so a second call does nothing. Textures made with new Texture2D or fetched from
	/// asset bundles are never stored in these fields, so this method does not reach them.
	/// </summary>
	static public void ReleaseStaticData()
	{
		if (null != spike_tex)
		{
			Resources.UnloadAsset(spike_tex);
			spike_tex = null;
		}
		if (skin_texes != null)
		{
			// Each skin slot is checked on its own, because the single-model methods fill only the
			// entries they need and leave the rest null.
			for (int i=0; i<skin_texes.Length; ++i)
			{
				if (null != skin_texes[i])
				{
					Resources.UnloadAsset(skin_texes[i]);
					skin_texes[i] = null;
				}
			}
			// Dropping the array makes the next caller allocate a fresh one sized from
			// tex_names_hand.
			skin_texes = null;
		}
		if (null != normal_coach_shs_tex)
		{
			Resources.UnloadAsset(normal_coach_shs_tex);
			normal_coach_shs_tex = null;
		}
		if (null != normal_coach_sht_tex)
		{
			Resources.UnloadAsset(normal_coach_sht_tex);
			normal_coach_sht_tex = null;
		}
		if (null != normal_coach_pnt_tex)
		{
			Resources.UnloadAsset(normal_coach_pnt_tex);
			normal_coach_pnt_tex = null;
		}
		if (null != skill_coach_shs_tex)
		{
			Resources.UnloadAsset(skill_coach_shs_tex);
			skill_coach_shs_tex = null;
		}
		if (null != skill_coach_sht_tex)
		{
			Resources.UnloadAsset(skill_coach_sht_tex);
			skill_coach_sht_tex = null;
		}
		if (null != skill_coach_pnt_tex)
		{
			Resources.UnloadAsset(skill_coach_pnt_tex);
			skill_coach_pnt_tex = null;
		}
		if (null != sponser_shs_tex)
		{
			Resources.UnloadAsset(sponser_shs_tex);
			sponser_shs_tex = null;
		}
		if (null != sponser_sht_tex)
		{
			Resources.UnloadAsset(sponser_sht_tex);
			sponser_sht_tex = null;
		}
		if (null != sponser_pnt_tex)
		{
			Resources.UnloadAsset(sponser_pnt_tex);
			sponser_pnt_tex = null;
		}
		if (null != headcoach_sht_tex)
		{
			Resources.UnloadAsset(headcoach_sht_tex);
			headcoach_sht_tex = null;
		}
		if (null != headcoach_pnt_tex)
		{
			Resources.UnloadAsset(headcoach_pnt_tex);
			headcoach_pnt_tex = null;
		}
		if (null != headcoach_shs_tex)
		{
			Resources.UnloadAsset(headcoach_shs_tex);
			headcoach_shs_tex = null;
		}
		if (null != coach_for_hco_sht_tex)
		{
			Resources.UnloadAsset(coach_for_hco_sht_tex);
			coach_for_hco_sht_tex = null;
		}
		if (null != coach_for_hco_pnt_tex)
		{
			Resources.UnloadAsset(coach_for_hco_pnt_tex);
			coach_for_hco_pnt_tex = null;
		}
	}

	/// <summary>
	/// Textures a whole team in one pass. It builds one texture per skin color for outfield players
	/// and one goalkeeper texture, then assigns them by model index. _player_models[0] is treated
	/// as the goalkeeper, and every later model i takes the outfield texture for _skin_col_ids[i].
	/// So _skin_col_ids needs at least as many entries as there are models, each in 0 to 4. All
	/// five outfield textures are built even when no model uses some colors, and models sharing a
	/// skin color share one texture object.
	/// </summary>
	private void SetTextureToMatchPlayerModels(	GameObject[] _player_models,
												int[] _skin_col_ids,
												int _uni_preset_id,
												PlayerModelTextureConfigManager.E_HOME_OR_AWAY _uni_home_or_away,
												PlayerModelTextureConfigManager.E_COLOR_TYPE _uni_col_type)
	{
		// These flags record which static textures this call loaded itself, so only those are
		// unloaded at the end and textures cached by earlier calls stay loaded.
		bool need_unload_spike = false;
		bool need_unload_skins = false;
		// Marks, per entry, which skin textures this call loaded; it covers all three blocks,
		// including the staff entries.
		bool[] loaded_skins = new bool[tex_names_hand.Length];

		// The preset data holds separate shirt, pants and socks descriptions for the goalkeeper
		// kit and the non-goalkeeper kit.
		PlayerModelTextureConfigManager.S_PRESET_DATA table_data = PlayerModelTextureConfigManager.Instance.GetData( _uni_preset_id, _uni_home_or_away, _uni_col_type );

		if (null == spike_tex)
		{
			spike_tex = Resources.Load("Prefabs/Model/PlayerTextures/Shoes/spk_xx00") as Texture2D;
			need_unload_spike = true;
		}
		// A new array gets all 15 entries loaded. The outfield loop needs entries 0 to 4, and the
		// goalkeeper needs a GK-block entry chosen at run time; the staff block is loaded as well.
		if (skin_texes == null)
		{
			skin_texes = new Texture2D[tex_names_hand.Length];
			for (int i=0; i<skin_texes.Length; ++i)
			{
				skin_texes[i] = Resources.Load("Prefabs/Model/PlayerTextures/Skin/"+tex_names_hand[i]) as Texture2D;
				need_unload_skins = loaded_skins[i] = true;
			}
		}
		else
		{
			// Only missing entries are loaded, so a texture cached by an earlier call is reused
			// here and is not unloaded at the end.
			for (int i=0; i<skin_texes.Length; ++i)
			{
				if (null == skin_texes[i] )
				{
					skin_texes[i] = Resources.Load("Prefabs/Model/PlayerTextures/Skin/"+tex_names_hand[i]) as Texture2D;
					need_unload_skins = loaded_skins[i] = true;
				}
			}
		}

		// Five 256×256 ARGB32 targets, one per skin color, filled below by MargePlayerTexture.
		// Index i is paired with skin_texes[i] as the hand texture and null as the last argument.
		Texture2D[] non_gk_texes = new Texture2D[ PlayerModelTextureManager.SKIN_COLOR_COUNT ];
		for (int i = 0; i < PlayerModelTextureManager.SKIN_COLOR_COUNT; ++i)
		{
			non_gk_texes[i] = new Texture2D(256, 256, TextureFormat.ARGB32, false);
		}
		// Receives the goalkeeper kit with the GK-block hand texture and the plain skin texture of
		// _skin_col_ids[0]. Example: _skin_col_ids[0] = 2 uses skin_texes[7] and skin_texes[2].
		Texture2D gk_tex = new Texture2D(256, 256, TextureFormat.ARGB32, false);

		// Preset ranges pick the kit source. Below 500, parts are built from palette data through
		// PlayerModelTexturePaletTexture; 500 to 599 are ready textures from Resources; 600 and up
		// are ready textures from LoadABUniformTexture. The merge calls are identical in all three
		// branches.
		if (_uni_preset_id < 500)
		{
			//パレットから
			PlayerModelTexturePaletTexture non_gk_shirt_p = new PlayerModelTexturePaletTexture();
			// MakeDataArrays takes the part kind, a texture name and the preset's p_col and s_col
			// values. Each part needs its own palette object, and the goalkeeper kit gets a second
			// set because its preset entries differ.
			non_gk_shirt_p.MakeDataArrays(PlayerModelTexturePaletTexture.E_KIND.SHIRT, table_data.not_gk.shirt.texture_name, table_data.not_gk.shirt.p_col, table_data.not_gk.shirt.s_col);
			PlayerModelTexturePaletTexture non_gk_pants_p = new PlayerModelTexturePaletTexture();
			non_gk_pants_p.MakeDataArrays(PlayerModelTexturePaletTexture.E_KIND.PANTS, table_data.not_gk.pants.texture_name, table_data.not_gk.pants.p_col, table_data.not_gk.pants.s_col);
			PlayerModelTexturePaletTexture non_gk_socks_p = new PlayerModelTexturePaletTexture();
			non_gk_socks_p.MakeDataArrays(PlayerModelTexturePaletTexture.E_KIND.SOCKS, table_data.not_gk.socks.texture_name, table_data.not_gk.socks.p_col, table_data.not_gk.socks.s_col);

			PlayerModelTexturePaletTexture gk_shirt_p = new PlayerModelTexturePaletTexture();
			gk_shirt_p.MakeDataArrays(PlayerModelTexturePaletTexture.E_KIND.SHIRT, table_data.gk.shirt.texture_name, table_data.gk.shirt.p_col, table_data.gk.shirt.s_col);
			PlayerModelTexturePaletTexture gk_pants_p = new PlayerModelTexturePaletTexture();
			gk_pants_p.MakeDataArrays(PlayerModelTexturePaletTexture.E_KIND.PANTS, table_data.gk.pants.texture_name, table_data.gk.pants.p_col, table_data.gk.pants.s_col);
			PlayerModelTexturePaletTexture gk_socks_p = new PlayerModelTexturePaletTexture();
			gk_socks_p.MakeDataArrays(PlayerModelTexturePaletTexture.E_KIND.SOCKS, table_data.gk.socks.texture_name, table_data.gk.socks.p_col, table_data.gk.socks.s_col);

			for (int i = 0; i < PlayerModelTextureManager.SKIN_COLOR_COUNT; ++i)
			{
				PlayerModelTexture.MargePlayerTexture(false, non_gk_texes[i], non_gk_shirt_p, non_gk_pants_p, non_gk_socks_p, spike_tex, skin_texes[i], null);
			}

			PlayerModelTexture.MargePlayerTexture(true, gk_tex, gk_shirt_p, gk_pants_p, gk_socks_p, spike_tex, skin_texes[(int)HAND_TEX_OFFSET.GK + _skin_col_ids[0]], skin_texes[_skin_col_ids[0]]);
		}
		else if (_uni_preset_id < 600)
		{
			//全てのパーツがテクスチャ直持ち
			Texture2D non_gk_shirt_p = Resources.Load("Prefabs/Model/PlayerTextures/bundesliga/"+table_data.not_gk.shirt.texture_name) as Texture2D;
			Texture2D non_gk_pants_p = Resources.Load("Prefabs/Model/PlayerTextures/bundesliga/"+table_data.not_gk.pants.texture_name) as Texture2D;
			Texture2D non_gk_socks_p = Resources.Load("Prefabs/Model/PlayerTextures/bundesliga/"+table_data.not_gk.socks.texture_name) as Texture2D;

			Texture2D gk_shirt_p = Resources.Load("Prefabs/Model/PlayerTextures/bundesliga/"+table_data.gk.shirt.texture_name) as Texture2D;
			Texture2D gk_pants_p = Resources.Load("Prefabs/Model/PlayerTextures/bundesliga/"+table_data.gk.pants.texture_name) as Texture2D;
			Texture2D gk_socks_p = Resources.Load("Prefabs/Model/PlayerTextures/bundesliga/"+table_data.gk.socks.texture_name) as Texture2D;

			for (int i = 0; i < PlayerModelTextureManager.SKIN_COLOR_COUNT; ++i)
			{
				PlayerModelTexture.MargePlayerTexture(false, non_gk_texes[i], non_gk_shirt_p, non_gk_pants_p, non_gk_socks_p, spike_tex, skin_texes[i], null);
			}

			PlayerModelTexture.MargePlayerTexture(true, gk_tex, gk_shirt_p, gk_pants_p, gk_socks_p, spike_tex, skin_texes[(int)HAND_TEX_OFFSET.GK + _skin_col_ids[0]], skin_texes[_skin_col_ids[0]]);
		}
		else
		{
			//全てのパーツがテクスチャ直持ち(アセットバンドル)
			Texture2D non_gk_shirt_p = LoadABUniformTexture.Instance.GetUniformTexture(table_data.not_gk.shirt.texture_name);
			Texture2D non_gk_pants_p = LoadABUniformTexture.Instance.GetUniformTexture(table_data.not_gk.pants.texture_name);
			Texture2D non_gk_socks_p = LoadABUniformTexture.Instance.GetUniformTexture(table_data.not_gk.socks.texture_name);

			Texture2D gk_shirt_p = LoadABUniformTexture.Instance.GetUniformTexture(table_data.gk.shirt.texture_name);
			Texture2D gk_pants_p = LoadABUniformTexture.Instance.GetUniformTexture(table_data.gk.pants.texture_name);
			Texture2D gk_socks_p = LoadABUniformTexture.Instance.GetUniformTexture(table_data.gk.socks.texture_name);

			for (int i = 0; i < PlayerModelTextureManager.SKIN_COLOR_COUNT; ++i)
			{
				PlayerModelTexture.MargePlayerTexture(false, non_gk_texes[i], non_gk_shirt_p, non_gk_pants_p, non_gk_socks_p, spike_tex, skin_texes[i], null);
			}

			PlayerModelTexture.MargePlayerTexture(true, gk_tex, gk_shirt_p, gk_pants_p, gk_socks_p, spike_tex, skin_texes[(int)HAND_TEX_OFFSET.GK + _skin_col_ids[0]], skin_texes[_skin_col_ids[0]]);
		}

		// Renderers are collected from each model's children, so every skinned mesh under one
		// model gets the same texture. In Unity, renderer.material gives a per-renderer material
		// instance, so the shared material asset is left unchanged.
		SkinnedMeshRenderer[] renderers = null;
		// A null model array only skips assignment; the textures are still built.
		if (null != _player_models)
		{
			for (int i=0; i<_player_models.Length; ++i)
			{
				renderers = _player_models[i].GetComponentsInChildren<SkinnedMeshRenderer>();
				if( i == 0 )
				{
					//キーパー
					foreach (SkinnedMeshRenderer renderer in renderers)
					{
						renderer.material.mainTexture = gk_tex;
					}
				}
				else
				{
					//非キーパー
					foreach (SkinnedMeshRenderer renderer in renderers)
					{
						renderer.material.mainTexture = non_gk_texes[ _skin_col_ids[i] ];
					}
				}
			}
		}

		// The shoe texture is unloaded only when this call loaded it.
		if (need_unload_spike)
		{
			Resources.UnloadAsset(spike_tex);
		}
		if (skin_texes != null)
		{
			if (need_unload_skins)
			{
				for (int i=0; i<skin_texes.Length; ++i)
				{
					// Only entries loaded during this call are unloaded; entries that were already
					// present are kept for later callers.
					if (loaded_skins[i])
					{
						Resources.UnloadAsset(skin_texes[i]);
					}
				}
			}
		}
	}

	/// <summary>
	/// Builds one 256×256 texture for a single model and assigns it to all of that model's skinned
	/// meshes. Only the one or two skin entries it needs are loaded: hand_tex_id from the GK or
	/// normal block, and skin_tex_id, the plain skin color. For a non-goalkeeper the two ids are
	/// equal, so one texture is loaded, passed as the hand texture, and null goes in the last merge
	/// argument.
	/// </summary>
	private void SetTextureToPlayerModel(	bool _is_gk,
											GameObject _player_model,
											int _skin_col_id,
											int _uni_preset_id,
											PlayerModelTextureConfigManager.E_HOME_OR_AWAY _uni_home_or_away,
											PlayerModelTextureConfigManager.E_COLOR_TYPE _uni_col_type)
	{
		// Example: a goalkeeper with skin color 4 gives hand_tex_id 5 + 4 = 9 and skin_tex_id 4; a
		// field player with color 4 gives 4 and 4.
		int hand_tex_id = (_is_gk ? (int)HAND_TEX_OFFSET.GK : (int)HAND_TEX_OFFSET.NORMAL) + _skin_col_id;
		int skin_tex_id = _skin_col_id;
		// need_unload_skin tracks the entry at hand_tex_id and need_unload_skin_hand tracks the
		// entry at skin_tex_id. Each becomes true only when this call loaded that entry.
		bool need_unload_spike = false;
		bool need_unload_skin = false;
		bool need_unload_skin_hand = false;

		PlayerModelTextureConfigManager.S_PRESET_DATA table_data = PlayerModelTextureConfigManager.Instance.GetData( _uni_preset_id, _uni_home_or_away, _uni_col_type );

		if (null == spike_tex)
		{
			spike_tex = Resources.Load("Prefabs/Model/PlayerTextures/Shoes/spk_xx00") as Texture2D;
			need_unload_spike = true;
		}

		// A fresh array gets only the needed entries; the others stay null until another call
		// fills them.
		if (skin_texes == null)
		{
			skin_texes = new Texture2D[tex_names_hand.Length];

			skin_texes[hand_tex_id] = Resources.Load("Prefabs/Model/PlayerTextures/Skin/"+tex_names_hand[hand_tex_id]) as Texture2D;
			need_unload_skin = true;
			if (skin_tex_id != hand_tex_id)
			{
				skin_texes[skin_tex_id] = Resources.Load("Prefabs/Model/PlayerTextures/Skin/"+tex_names_hand[skin_tex_id]) as Texture2D;
				need_unload_skin_hand = true;
			}
		}
		else
		{
			if (null == skin_texes[hand_tex_id])
			{
				skin_texes[hand_tex_id] = Resources.Load("Prefabs/Model/PlayerTextures/Skin/"+tex_names_hand[hand_tex_id]) as Texture2D;
				need_unload_skin = true;
			}
			// The second entry is considered only when it differs from the first, which happens
			// only for goalkeepers.
			if (skin_tex_id != hand_tex_id && null == skin_texes[skin_tex_id])
			{
				skin_texes[skin_tex_id] = Resources.Load("Prefabs/Model/PlayerTextures/Skin/"+tex_names_hand[skin_tex_id]) as Texture2D;
				need_unload_skin_hand = true;
			}
		}

		// A new texture is made on every call, so each model owns its own texture. It is not
		// cached, and ReleaseStaticData does not free it.
		Texture2D my_model_tex = new Texture2D(256, 256, TextureFormat.ARGB32, false);

		if (_uni_preset_id < 500)
		{
			//パレットから
			PlayerModelTexturePaletTexture shirt_p  = new PlayerModelTexturePaletTexture();
			PlayerModelTexturePaletTexture pants_p  = new PlayerModelTexturePaletTexture();
			PlayerModelTexturePaletTexture socks_p  = new PlayerModelTexturePaletTexture();
			if (! _is_gk)
			{
				shirt_p.MakeDataArrays(PlayerModelTexturePaletTexture.E_KIND.SHIRT, table_data.not_gk.shirt.texture_name, table_data.not_gk.shirt.p_col, table_data.not_gk.shirt.s_col);
				pants_p.MakeDataArrays(PlayerModelTexturePaletTexture.E_KIND.PANTS, table_data.not_gk.pants.texture_name, table_data.not_gk.pants.p_col, table_data.not_gk.pants.s_col);
				socks_p.MakeDataArrays(PlayerModelTexturePaletTexture.E_KIND.SOCKS, table_data.not_gk.socks.texture_name, table_data.not_gk.socks.p_col, table_data.not_gk.socks.s_col);
			}
			else
			{
				shirt_p.MakeDataArrays(PlayerModelTexturePaletTexture.E_KIND.SHIRT, table_data.gk.shirt.texture_name, table_data.gk.shirt.p_col, table_data.gk.shirt.s_col);
				pants_p.MakeDataArrays(PlayerModelTexturePaletTexture.E_KIND.PANTS, table_data.gk.pants.texture_name, table_data.gk.pants.p_col, table_data.gk.pants.s_col);
				socks_p.MakeDataArrays(PlayerModelTexturePaletTexture.E_KIND.SOCKS, table_data.gk.socks.texture_name, table_data.gk.socks.p_col, table_data.gk.socks.s_col);
			}

			// The plain skin texture is passed only for goalkeepers; field players get null in
			// that argument.
			PlayerModelTexture.MargePlayerTexture(_is_gk, my_model_tex, shirt_p, pants_p, socks_p, spike_tex, skin_texes[hand_tex_id], !_is_gk ? null : skin_texes[skin_tex_id]);

			shirt_p = null;
			pants_p = null;
			socks_p = null;
		}
		else if (_uni_preset_id < 600)
		{
			//全てのパーツがテクスチャ直持ち
			Texture2D shirt_p = null;
			Texture2D pants_p = null;
			Texture2D socks_p = null;
			if (! _is_gk)
			{
				shirt_p = Resources.Load("Prefabs/Model/PlayerTextures/bundesliga/"+table_data.not_gk.shirt.texture_name) as Texture2D;
				pants_p = Resources.Load("Prefabs/Model/PlayerTextures/bundesliga/"+table_data.not_gk.pants.texture_name) as Texture2D;
				socks_p = Resources.Load("Prefabs/Model/PlayerTextures/bundesliga/"+table_data.not_gk.socks.texture_name) as Texture2D;
			}
			else
			{
				shirt_p = Resources.Load("Prefabs/Model/PlayerTextures/bundesliga/"+table_data.gk.shirt.texture_name) as Texture2D;
				pants_p = Resources.Load("Prefabs/Model/PlayerTextures/bundesliga/"+table_data.gk.pants.texture_name) as Texture2D;
				socks_p = Resources.Load("Prefabs/Model/PlayerTextures/bundesliga/"+table_data.gk.socks.texture_name) as Texture2D;
			}

			PlayerModelTexture.MargePlayerTexture(_is_gk, my_model_tex, shirt_p, pants_p, socks_p, spike_tex, skin_texes[hand_tex_id], !_is_gk ? null : skin_texes[skin_tex_id]);

			shirt_p = null;
			pants_p = null;
			socks_p = null;
		}
		else
		{
			//全てのパーツがテクスチャ直持ち(アセットバンドル)
			Texture2D shirt_p = null;
			Texture2D pants_p = null;
			Texture2D socks_p = null;
			if (! _is_gk)
			{
				shirt_p = LoadABUniformTexture.Instance.GetUniformTexture(table_data.not_gk.shirt.texture_name);
				pants_p = LoadABUniformTexture.Instance.GetUniformTexture(table_data.not_gk.pants.texture_name);
				socks_p = LoadABUniformTexture.Instance.GetUniformTexture(table_data.not_gk.socks.texture_name);
			}
			else
			{
				shirt_p = LoadABUniformTexture.Instance.GetUniformTexture(table_data.gk.shirt.texture_name);
				pants_p = LoadABUniformTexture.Instance.GetUniformTexture(table_data.gk.pants.texture_name);
				socks_p = LoadABUniformTexture.Instance.GetUniformTexture(table_data.gk.socks.texture_name);
			}

			PlayerModelTexture.MargePlayerTexture(_is_gk, my_model_tex, shirt_p, pants_p, socks_p, spike_tex, skin_texes[hand_tex_id], !_is_gk ? null : skin_texes[skin_tex_id]);

			shirt_p = null;
			pants_p = null;
			socks_p = null;
		}

		SkinnedMeshRenderer[] renderers = null;
		// With a null model the texture is still built but assigned nowhere.
		if (null != _player_model)
		{
			renderers = _player_model.GetComponentsInChildren<SkinnedMeshRenderer>();

			foreach (SkinnedMeshRenderer renderer in renderers)
			{
				renderer.material.mainTexture = my_model_tex;
			}
		}

		// Shoe and skin textures are unloaded only if this call loaded them. The ids are compared
		// again, so the second unload runs only when skin_tex_id names a separate entry.
		if (need_unload_spike)
		{
			Resources.UnloadAsset(spike_tex);
		}
		if (need_unload_skin)
		{
			Resources.UnloadAsset(skin_texes[hand_tex_id]);
		}
		if (skin_tex_id != hand_tex_id)
		{
			if (need_unload_skin_hand)
			{
				Resources.UnloadAsset(skin_texes[skin_tex_id]);
			}
		}
	}

	/// <summary>
	/// Builds the same texture as SetTextureToPlayerModel but returns it instead of assigning it.
	/// The 256×256 texture is created inside each preset branch after its parts are prepared. The
	/// three branches cover every preset id, so a texture is returned for any id. The caller holds
	/// the only reference, and ReleaseStaticData does not cover it.
	/// </summary>
	public Texture2D GetTexture(bool _is_gk, int _skin_col_id, int _uni_preset_id,
								PlayerModelTextureConfigManager.E_HOME_OR_AWAY _uni_home_or_away,
								PlayerModelTextureConfigManager.E_COLOR_TYPE _uni_col_type)
	{
		// Example: a non-goalkeeper with skin color 1 gives hand_tex_id and skin_tex_id both 1, so
		// one skin entry is loaded and the last merge argument is null.
		int hand_tex_id = (_is_gk ? (int)HAND_TEX_OFFSET.GK : (int)HAND_TEX_OFFSET.NORMAL) + _skin_col_id;
		int skin_tex_id = _skin_col_id;
		bool need_unload_spike = false;
		bool need_unload_skin = false;
		bool need_unload_skin_hand = false;

		// Stays null until one of the preset branches creates it.
		Texture2D my_model_tex = null;

		PlayerModelTextureConfigManager.S_PRESET_DATA table_data = PlayerModelTextureConfigManager.Instance.GetData( _uni_preset_id, _uni_home_or_away, _uni_col_type );

		if (null == spike_tex)
		{
			spike_tex = Resources.Load("Prefabs/Model/PlayerTextures/Shoes/spk_xx00") as Texture2D;
			need_unload_spike = true;
		}

		if (skin_texes == null)
		{
			skin_texes = new Texture2D[tex_names_hand.Length];

			skin_texes[hand_tex_id] = Resources.Load("Prefabs/Model/PlayerTextures/Skin/"+tex_names_hand[hand_tex_id]) as Texture2D;
			need_unload_skin = true;
			if (skin_tex_id != hand_tex_id)
			{
				skin_texes[skin_tex_id] = Resources.Load("Prefabs/Model/PlayerTextures/Skin/"+tex_names_hand[skin_tex_id]) as Texture2D;
				need_unload_skin_hand = true;
			}
		}
		else
		{
			if (null == skin_texes[hand_tex_id])
			{
				skin_texes[hand_tex_id] = Resources.Load("Prefabs/Model/PlayerTextures/Skin/"+tex_names_hand[hand_tex_id]) as Texture2D;
				need_unload_skin = true;
			}
			if (skin_tex_id != hand_tex_id && null == skin_texes[skin_tex_id])
			{
				skin_texes[skin_tex_id] = Resources.Load("Prefabs/Model/PlayerTextures/Skin/"+tex_names_hand[skin_tex_id]) as Texture2D;
				need_unload_skin_hand = true;
			}
		}

		if (_uni_preset_id < 500)
		{
			//パレットから
			PlayerModelTexturePaletTexture shirt_p = new PlayerModelTexturePaletTexture();
			PlayerModelTexturePaletTexture pants_p = new PlayerModelTexturePaletTexture();
			PlayerModelTexturePaletTexture socks_p = new PlayerModelTexturePaletTexture();
			if (! _is_gk)
			{
				shirt_p.MakeDataArrays(PlayerModelTexturePaletTexture.E_KIND.SHIRT, table_data.not_gk.shirt.texture_name, table_data.not_gk.shirt.p_col, table_data.not_gk.shirt.s_col);
				pants_p.MakeDataArrays(PlayerModelTexturePaletTexture.E_KIND.PANTS, table_data.not_gk.pants.texture_name, table_data.not_gk.pants.p_col, table_data.not_gk.pants.s_col);
				socks_p.MakeDataArrays(PlayerModelTexturePaletTexture.E_KIND.SOCKS, table_data.not_gk.socks.texture_name, table_data.not_gk.socks.p_col, table_data.not_gk.socks.s_col);
			}
			else
			{
				shirt_p.MakeDataArrays(PlayerModelTexturePaletTexture.E_KIND.SHIRT, table_data.gk.shirt.texture_name, table_data.gk.shirt.p_col, table_data.gk.shirt.s_col);
				pants_p.MakeDataArrays(PlayerModelTexturePaletTexture.E_KIND.PANTS, table_data.gk.pants.texture_name, table_data.gk.pants.p_col, table_data.gk.pants.s_col);
				socks_p.MakeDataArrays(PlayerModelTexturePaletTexture.E_KIND.SOCKS, table_data.gk.socks.texture_name, table_data.gk.socks.p_col, table_data.gk.socks.s_col);
			}

			my_model_tex = new Texture2D(256, 256, TextureFormat.ARGB32, false);
			PlayerModelTexture.MargePlayerTexture(_is_gk, my_model_tex, shirt_p, pants_p, socks_p, spike_tex, skin_texes[hand_tex_id], !_is_gk ? null : skin_texes[skin_tex_id]);

			shirt_p = null;
			pants_p = null;
			socks_p = null;
		}
		else if (_uni_preset_id < 600)
		{
			//全てのパーツがテクスチャ直持ち
			Texture2D shirt_p = null;
			Texture2D pants_p = null;
			Texture2D socks_p = null;
			if (! _is_gk)
			{
				shirt_p = Resources.Load("Prefabs/Model/PlayerTextures/bundesliga/"+table_data.not_gk.shirt.texture_name) as Texture2D;
				pants_p = Resources.Load("Prefabs/Model/PlayerTextures/bundesliga/"+table_data.not_gk.pants.texture_name) as Texture2D;
				socks_p = Resources.Load("Prefabs/Model/PlayerTextures/bundesliga/"+table_data.not_gk.socks.texture_name) as Texture2D;
			}
			else
			{
				shirt_p = Resources.Load("Prefabs/Model/PlayerTextures/bundesliga/"+table_data.gk.shirt.texture_name) as Texture2D;
				pants_p = Resources.Load("Prefabs/Model/PlayerTextures/bundesliga/"+table_data.gk.pants.texture_name) as Texture2D;
				socks_p = Resources.Load("Prefabs/Model/PlayerTextures/bundesliga/"+table_data.gk.socks.texture_name) as Texture2D;
			}

			my_model_tex = new Texture2D(256, 256, TextureFormat.ARGB32, false);
			PlayerModelTexture.MargePlayerTexture(_is_gk, my_model_tex, shirt_p, pants_p, socks_p, spike_tex, skin_texes[hand_tex_id], !_is_gk ? null : skin_texes[skin_tex_id]);

			shirt_p = null;
			pants_p = null;
			socks_p = null;
		}
		else
		{
			//全てのパーツがテクスチャ直持ち(アセットバンドル)
			Texture2D shirt_p = null;
			Texture2D pants_p = null;
			Texture2D socks_p = null;
			if (! _is_gk)
			{
				shirt_p = LoadABUniformTexture.Instance.GetUniformTexture(table_data.not_gk.shirt.texture_name);
				pants_p = LoadABUniformTexture.Instance.GetUniformTexture(table_data.not_gk.pants.texture_name);
				socks_p = LoadABUniformTexture.Instance.GetUniformTexture(table_data.not_gk.socks.texture_name);
			}
			else
			{
				shirt_p = LoadABUniformTexture.Instance.GetUniformTexture(table_data.gk.shirt.texture_name);
				pants_p = LoadABUniformTexture.Instance.GetUniformTexture(table_data.gk.pants.texture_name);
				socks_p = LoadABUniformTexture.Instance.GetUniformTexture(table_data.gk.socks.texture_name);
			}

			my_model_tex = new Texture2D(256, 256, TextureFormat.ARGB32, false);
			PlayerModelTexture.MargePlayerTexture(_is_gk, my_model_tex, shirt_p, pants_p, socks_p, spike_tex, skin_texes[hand_tex_id], !_is_gk ? null : skin_texes[skin_tex_id]);

			shirt_p = null;
			pants_p = null;
			socks_p = null;
		}

		// Shoe and skin textures loaded by this call are unloaded before returning, the same as in
		// SetTextureToPlayerModel.
		if (need_unload_spike)
		{
			Resources.UnloadAsset(spike_tex);
		}
		if (need_unload_skin)
		{
			Resources.UnloadAsset(skin_texes[hand_tex_id]);
		}
		if (skin_tex_id != hand_tex_id)
		{
			if (need_unload_skin_hand)
			{
				Resources.UnloadAsset(skin_texes[skin_tex_id]);
			}
		}

		return my_model_tex;
	}

	/// <summary>
	/// Returns the separate part textures for one model in a six-slot array indexed by E_KIND,
	/// instead of one merged texture. _player_master_id selects staff costumes or special models,
	/// and an id of 0 or less skips every role check and takes the normal kit path. Slots a branch
	/// does not fill stay null: staff branches set shoes, shirt and pants but not socks. The
	/// special-model branch fills only parts whose id is 0 or more. Textures loaded here stay
	/// cached in static fields, and nothing is unloaded.
	/// </summary>
	private Texture2D[] GetTextures(bool _is_gk, int _skin_col_id, int _uni_preset_id,
									PlayerModelTextureConfigManager.E_HOME_OR_AWAY _uni_home_or_away,
									PlayerModelTextureConfigManager.E_COLOR_TYPE _uni_col_type,
									int _player_master_id)
	{
		// Convert.ToInt32 yields the enum's int value; MAX is 6, giving one slot per part kind.
		Texture2D[] ans_texes = new Texture2D[ Convert.ToInt32(E_KIND.MAX) ];
		int hand_tex_id = (_is_gk ? (int)HAND_TEX_OFFSET.GK : (int)HAND_TEX_OFFSET.NORMAL) + _skin_col_id;
		int skin_tex_id = _skin_col_id;

		// Staff in any of the four roles use the staff skin block for both hand and plain skin,
		// whatever _is_gk says. Example: skin color 3 gives index 10 + 3 = 13 for both slots.
		if (0 < _player_master_id)
		{
			if (ModelManager.IsSponsor(_player_master_id) || ModelManager.IsCoach(_player_master_id) || ModelManager.IsHeadCoach(_player_master_id) || ModelManager.IsCoachForHeadCoach(_player_master_id))
			{
				//コーチ類は専用の肌テクスチャを使う
				hand_tex_id = (int)HAND_TEX_OFFSET.COACH + _skin_col_id;
				skin_tex_id = hand_tex_id;
			}
		}

		PlayerModelTextureConfigManager.S_PRESET_DATA table_data = PlayerModelTextureConfigManager.Instance.GetData( _uni_preset_id, _uni_home_or_away, _uni_col_type );

		// Skin entries loaded here are never unloaded by this method; they remain in skin_texes
		// for later calls until ReleaseStaticData.
		if (skin_texes == null)
		{
			skin_texes = new Texture2D[tex_names_hand.Length];

			skin_texes[hand_tex_id] = Resources.Load("Prefabs/Model/PlayerTextures/Skin/"+tex_names_hand[hand_tex_id]) as Texture2D;
			if (skin_tex_id != hand_tex_id)
			{
				skin_texes[skin_tex_id] = Resources.Load("Prefabs/Model/PlayerTextures/Skin/"+tex_names_hand[skin_tex_id]) as Texture2D;
			}
		}
		else
		{
			if (null == skin_texes[hand_tex_id])
			{
				skin_texes[hand_tex_id] = Resources.Load("Prefabs/Model/PlayerTextures/Skin/"+tex_names_hand[hand_tex_id]) as Texture2D;
			}
			if (skin_tex_id != hand_tex_id && null == skin_texes[skin_tex_id])
			{
				skin_texes[skin_tex_id] = Resources.Load("Prefabs/Model/PlayerTextures/Skin/"+tex_names_hand[skin_tex_id]) as Texture2D;
			}
		}

		// HAND and HAND_NORMAL are filled before any branch, so every result has them, including
		// special models.
		ans_texes[ Convert.ToInt32(E_KIND.HAND) ] = skin_texes[hand_tex_id];
		ans_texes[ Convert.ToInt32(E_KIND.HAND_NORMAL) ] = skin_texes[skin_tex_id];

		// The special-model check comes first. A special model that also has a staff role
		// therefore gets its own suit textures, while its skin still comes from the staff block
		// chosen above.
		if (0 < _player_master_id && ModelManager.IsExModelPlayer( _player_master_id ))
		{
			//特殊モデル
			ModelManager.ExModelInfo info = ModelManager.Instance.GetExModelInfo( _player_master_id );

			// A null info leaves the four clothing slots null.
			if (null != info)
			{
				// A negative id means no texture for that part. Names are a prefix plus the id
				// zero-padded to five digits, so suit_tex_id 42 requests "jkt_00042" from
				// LoadABBodyModel.
				if (0 <= info.suit_tex_id)
				{
					//ユニフォーム
					Texture2D shirt_p = LoadABBodyModel.Instance.GetObject("jkt_"+info.suit_tex_id.ToString("D5")) as Texture2D;
					ans_texes[ Convert.ToInt32(E_KIND.SHIRT) ] = shirt_p;
				}
				if (0 <= info.pants_tex_id)
				{
					Texture2D pants_p = LoadABBodyModel.Instance.GetObject("pnt_"+info.pants_tex_id.ToString("D5")) as Texture2D;
					ans_texes[ Convert.ToInt32(E_KIND.PANTS) ] = pants_p;
				}
				if (0 <= info.shoes_tex_id)
				{
					//シューズ
					Texture2D shs_p = LoadABBodyModel.Instance.GetObject("shs_"+info.shoes_tex_id.ToString("D5")) as Texture2D;
					ans_texes[ Convert.ToInt32(E_KIND.SHOES) ] = shs_p;
				}
				if (0 <= info.sox_tex_id)
				{
					//ソックス
					Texture2D sox_p = LoadABBodyModel.Instance.GetObject("sox_"+info.sox_tex_id.ToString("D5")) as Texture2D;
					ans_texes[ Convert.ToInt32(E_KIND.SOCKS) ] = sox_p;
				}
			}
		}
		else if (0 < _player_master_id && ModelManager.IsCoach(_player_master_id) )
		{
			// Coaches with skill-add status get a second shirt and pants set; every other coach
			// gets the first set. Both sets load the same shoe path but cache it in separate
			// fields.
			if (ModelManager.IsSkillAddCoach(_player_master_id))
			{
				//スキル習得コーチ
				if (null == skill_coach_shs_tex)
				{
					skill_coach_shs_tex = Resources.Load("Prefabs/Model/PlayerTextures/Coach/Normal/sps_shs_001") as Texture2D;
				}
				if (null == skill_coach_sht_tex)
				{
					skill_coach_sht_tex = Resources.Load("Prefabs/Model/PlayerTextures/Coach/SkillKeisyou/jrs_sht_003") as Texture2D;
				}
				if (null == skill_coach_pnt_tex)
				{
					skill_coach_pnt_tex = Resources.Load("Prefabs/Model/PlayerTextures/Coach/SkillKeisyou/jrs_pnt_003") as Texture2D;
				}
				ans_texes[ Convert.ToInt32(E_KIND.SHOES) ] = skill_coach_shs_tex;
				ans_texes[ Convert.ToInt32(E_KIND.SHIRT) ] = skill_coach_sht_tex;
				ans_texes[ Convert.ToInt32(E_KIND.PANTS) ] = skill_coach_pnt_tex;
			}
			else
			{
				//ノーマルコーチ
				if (null == normal_coach_shs_tex)
				{
					normal_coach_shs_tex = Resources.Load("Prefabs/Model/PlayerTextures/Coach/Normal/sps_shs_001") as Texture2D;
				}
				if (null == normal_coach_sht_tex)
				{
					normal_coach_sht_tex = Resources.Load("Prefabs/Model/PlayerTextures/Coach/Normal/jrs_sht_001") as Texture2D;
				}
				if (null == normal_coach_pnt_tex)
				{
					normal_coach_pnt_tex = Resources.Load("Prefabs/Model/PlayerTextures/Coach/Normal/jrs_pnt_001") as Texture2D;
				}
				ans_texes[ Convert.ToInt32(E_KIND.SHOES) ] = normal_coach_shs_tex;
				ans_texes[ Convert.ToInt32(E_KIND.SHIRT) ] = normal_coach_sht_tex;
				ans_texes[ Convert.ToInt32(E_KIND.PANTS) ] = normal_coach_pnt_tex;
			}
		}
		else if (0 < _player_master_id && ModelManager.IsSponsor(_player_master_id) )
		{
			//スポンサー
			if (null == sponser_shs_tex)
			{
				sponser_shs_tex = Resources.Load("Prefabs/Model/PlayerTextures/Sponser/sut_shs_001") as Texture2D;
			}
			if (null == sponser_sht_tex)
			{
				sponser_sht_tex = Resources.Load("Prefabs/Model/PlayerTextures/Sponser/sut_sht_001") as Texture2D;
			}
			if (null == sponser_pnt_tex)
			{
				sponser_pnt_tex = Resources.Load("Prefabs/Model/PlayerTextures/Sponser/sut_pnt_001") as Texture2D;
			}
			// Sponsor textures are loaded once and kept in the static fields, and later calls
			// reuse them.
			ans_texes[ Convert.ToInt32(E_KIND.SHOES) ] = sponser_shs_tex;
			ans_texes[ Convert.ToInt32(E_KIND.SHIRT) ] = sponser_sht_tex;
			ans_texes[ Convert.ToInt32(E_KIND.PANTS) ] = sponser_pnt_tex;
		}
		else if (0 < _player_master_id && ModelManager.IsHeadCoach(_player_master_id))
		{
			//ヘッドコーチ
			if (null == headcoach_shs_tex)
			{
				headcoach_shs_tex = Resources.Load("Prefabs/Model/PlayerTextures/HeadCoach/hco_shs_00") as Texture2D;
			}
			if (null == headcoach_sht_tex)
			{
				headcoach_sht_tex = Resources.Load("Prefabs/Model/PlayerTextures/HeadCoach/hco_shh_00") as Texture2D;
			}
			if (null == headcoach_pnt_tex)
			{
				headcoach_pnt_tex = Resources.Load("Prefabs/Model/PlayerTextures/HeadCoach/hco_pnh_00") as Texture2D;
			}
			// headcoach_shs_tex is also the shoe texture of the coach-for-head-coach branch, so
			// whichever branch runs first loads it for both.
			ans_texes[Convert.ToInt32(E_KIND.SHOES)] = headcoach_shs_tex;
			ans_texes[Convert.ToInt32(E_KIND.SHIRT)] = headcoach_sht_tex;
			ans_texes[Convert.ToInt32(E_KIND.PANTS)] = headcoach_pnt_tex;
		}
		else if (0 < _player_master_id && ModelManager.IsCoachForHeadCoach(_player_master_id))
		{
			//コーチフォーHD
			if (null == headcoach_shs_tex)
			{
				headcoach_shs_tex = Resources.Load("Prefabs/Model/PlayerTextures/HeadCoach/hco_shs_00") as Texture2D;
			}
			if (null == coach_for_hco_sht_tex)
			{
				coach_for_hco_sht_tex = Resources.Load("Prefabs/Model/PlayerTextures/CoachForHCO/sco_shh_00") as Texture2D;
			}
			if (null == coach_for_hco_pnt_tex)
			{
				coach_for_hco_pnt_tex = Resources.Load("Prefabs/Model/PlayerTextures/CoachForHCO/sco_pnh_00") as Texture2D;
			}
			// Shoes come from the head coach field, which is loaded here if the head coach branch
			// has not loaded it yet.
			ans_texes[Convert.ToInt32(E_KIND.SHOES)] = headcoach_shs_tex;
			ans_texes[Convert.ToInt32(E_KIND.SHIRT)] = coach_for_hco_sht_tex;
			ans_texes[Convert.ToInt32(E_KIND.PANTS)] = coach_for_hco_pnt_tex;
		}
		else
		{
			//通常モデル
			if (null == spike_tex)
			{
				spike_tex = Resources.Load("Prefabs/Model/PlayerTextures/Shoes/spk_xx00") as Texture2D;
			}
			// Normal models use the shared spike_tex for shoes; unlike in the merge methods, it is
			// not unloaded afterwards.
			ans_texes[ Convert.ToInt32(E_KIND.SHOES) ] = spike_tex;

			// For palette presets, each part gets a new texture sized from the palette's
			// image_width and image_height and filled by MakePlayerTexture. These new textures are
			// not cached, and ReleaseStaticData does not free them.
			if (_uni_preset_id < 500)
			{
				//パレットから
				PlayerModelTexturePaletTexture shirt_p = new PlayerModelTexturePaletTexture();
				PlayerModelTexturePaletTexture pants_p = new PlayerModelTexturePaletTexture();
				PlayerModelTexturePaletTexture socks_p = new PlayerModelTexturePaletTexture();
				if (! _is_gk)
				{
					shirt_p.MakeDataArrays(PlayerModelTexturePaletTexture.E_KIND.SHIRT, table_data.not_gk.shirt.texture_name, table_data.not_gk.shirt.p_col, table_data.not_gk.shirt.s_col);
					pants_p.MakeDataArrays(PlayerModelTexturePaletTexture.E_KIND.PANTS, table_data.not_gk.pants.texture_name, table_data.not_gk.pants.p_col, table_data.not_gk.pants.s_col);
					socks_p.MakeDataArrays(PlayerModelTexturePaletTexture.E_KIND.SOCKS, table_data.not_gk.socks.texture_name, table_data.not_gk.socks.p_col, table_data.not_gk.socks.s_col);
				}
				else
				{
					shirt_p.MakeDataArrays(PlayerModelTexturePaletTexture.E_KIND.SHIRT, table_data.gk.shirt.texture_name, table_data.gk.shirt.p_col, table_data.gk.shirt.s_col);
					pants_p.MakeDataArrays(PlayerModelTexturePaletTexture.E_KIND.PANTS, table_data.gk.pants.texture_name, table_data.gk.pants.p_col, table_data.gk.pants.s_col);
					socks_p.MakeDataArrays(PlayerModelTexturePaletTexture.E_KIND.SOCKS, table_data.gk.socks.texture_name, table_data.gk.socks.p_col, table_data.gk.socks.s_col);
				}

				Texture2D shirt_tex = new Texture2D(shirt_p.image_width, shirt_p.image_height, TextureFormat.ARGB32, false);
				PlayerModelTexture.MakePlayerTexture( shirt_tex, shirt_p );
				ans_texes[ Convert.ToInt32(E_KIND.SHIRT) ] = shirt_tex;

				Texture2D pants_tex = new Texture2D(pants_p.image_width, pants_p.image_height, TextureFormat.ARGB32, false);
				PlayerModelTexture.MakePlayerTexture( pants_tex, pants_p );
				ans_texes[ Convert.ToInt32(E_KIND.PANTS) ] = pants_tex;

				Texture2D socks_tex = new Texture2D(socks_p.image_width, socks_p.image_height, TextureFormat.ARGB32, false);
				PlayerModelTexture.MakePlayerTexture( socks_tex, socks_p );
				ans_texes[ Convert.ToInt32(E_KIND.SOCKS) ] = socks_tex;
			}
			else if (_uni_preset_id < 600)
			{
				//全てのパーツがテクスチャ直持ち
				Texture2D shirt_p = null;
				Texture2D pants_p = null;
				Texture2D socks_p = null;
				if (! _is_gk)
				{
					shirt_p = Resources.Load("Prefabs/Model/PlayerTextures/bundesliga/"+table_data.not_gk.shirt.texture_name) as Texture2D;
					pants_p = Resources.Load("Prefabs/Model/PlayerTextures/bundesliga/"+table_data.not_gk.pants.texture_name) as Texture2D;
					socks_p = Resources.Load("Prefabs/Model/PlayerTextures/bundesliga/"+table_data.not_gk.socks.texture_name) as Texture2D;
				}
				else
				{
					shirt_p = Resources.Load("Prefabs/Model/PlayerTextures/bundesliga/"+table_data.gk.shirt.texture_name) as Texture2D;
					pants_p = Resources.Load("Prefabs/Model/PlayerTextures/bundesliga/"+table_data.gk.pants.texture_name) as Texture2D;
					socks_p = Resources.Load("Prefabs/Model/PlayerTextures/bundesliga/"+table_data.gk.socks.texture_name) as Texture2D;
				}

				// For Resources and asset-bundle presets, the loaded textures go straight into the
				// slots, with no merge and no new texture.
				ans_texes[ Convert.ToInt32(E_KIND.SHIRT) ] = shirt_p;
				ans_texes[ Convert.ToInt32(E_KIND.PANTS) ] = pants_p;
				ans_texes[ Convert.ToInt32(E_KIND.SOCKS) ] = socks_p;
			}
			else
			{
				//全てのパーツがテクスチャ直持ち(アセットバンドル)
				Texture2D shirt_p = null;
				Texture2D pants_p = null;
				Texture2D socks_p = null;
				if (! _is_gk)
				{
					shirt_p = LoadABUniformTexture.Instance.GetUniformTexture(table_data.not_gk.shirt.texture_name);
					pants_p = LoadABUniformTexture.Instance.GetUniformTexture(table_data.not_gk.pants.texture_name);
					socks_p = LoadABUniformTexture.Instance.GetUniformTexture(table_data.not_gk.socks.texture_name);
				}
				else
				{
					shirt_p = LoadABUniformTexture.Instance.GetUniformTexture(table_data.gk.shirt.texture_name);
					pants_p = LoadABUniformTexture.Instance.GetUniformTexture(table_data.gk.pants.texture_name);
					socks_p = LoadABUniformTexture.Instance.GetUniformTexture(table_data.gk.socks.texture_name);
				}

				ans_texes[ Convert.ToInt32(E_KIND.SHIRT) ] = shirt_p;
				ans_texes[ Convert.ToInt32(E_KIND.PANTS) ] = pants_p;
				ans_texes[ Convert.ToInt32(E_KIND.SOCKS) ] = socks_p;
			}
		}

		return ans_texes;
	}

	/// <summary>
	/// Entry point that takes the packed uniform value: the last three digits are the preset id and
	/// the rest is the color type. Example: 2345 gives preset 345, a palette preset since it is
	/// below 500, and color type 2.
	/// </summary>
	public void SetTextureToMatchPlayerModels(		GameObject[] _player_models,
													int[] _skin_col_ids,
													int _uni_id_and_col,
													PlayerModelTextureConfigManager.E_HOME_OR_AWAY _uni_home_or_away)
	{
		int uni_preset_id  = _uni_id_and_col % 1000;
		PlayerModelTextureConfigManager.E_COLOR_TYPE uni_col_type = (PlayerModelTextureConfigManager.E_COLOR_TYPE)(_uni_id_and_col / 1000);

		SetTextureToMatchPlayerModels( _player_models, _skin_col_ids, uni_preset_id, _uni_home_or_away, uni_col_type);
	}

	/// <summary>
	/// Unpacks the uniform value the same way and builds a texture for one model.
	/// </summary>
	public void SetTextureToPlayerModel(	bool _is_gk,
											GameObject _player_model,
											int _skin_col_id,
											int _uni_id_and_col,
											PlayerModelTextureConfigManager.E_HOME_OR_AWAY _uni_home_or_away)
	{
		int uni_preset_id  = _uni_id_and_col % 1000;
		PlayerModelTextureConfigManager.E_COLOR_TYPE uni_col_type = (PlayerModelTextureConfigManager.E_COLOR_TYPE)(_uni_id_and_col / 1000);

		SetTextureToPlayerModel(_is_gk, _player_model, _skin_col_id, uni_preset_id, _uni_home_or_away, uni_col_type);
	}

	/// <summary>
	/// Unpacks the uniform value and returns a newly built texture for one model.
	/// </summary>
	public Texture2D GetTexture(	bool _is_gk,
									int _skin_col_id,
									int _uni_id_and_col,
									PlayerModelTextureConfigManager.E_HOME_OR_AWAY _uni_home_or_away)
	{
		int uni_preset_id  = _uni_id_and_col % 1000;
		PlayerModelTextureConfigManager.E_COLOR_TYPE uni_col_type = (PlayerModelTextureConfigManager.E_COLOR_TYPE)(_uni_id_and_col / 1000);

		return GetTexture(_is_gk, _skin_col_id, uni_preset_id, _uni_home_or_away, uni_col_type);
	}

	/// <summary>
	/// Unpacks the uniform value and returns the per-part texture array; _player_master_id is
	/// passed through unchanged.
	/// </summary>
	public Texture2D[] GetTextures(		bool _is_gk,
										int _skin_col_id,
										int _uni_id_and_col,
										PlayerModelTextureConfigManager.E_HOME_OR_AWAY _uni_home_or_away,
										int _player_master_id)
	{
		int uni_preset_id  = _uni_id_and_col % 1000;
		PlayerModelTextureConfigManager.E_COLOR_TYPE uni_col_type = (PlayerModelTextureConfigManager.E_COLOR_TYPE)(_uni_id_and_col / 1000);

		return GetTextures(_is_gk, _skin_col_id, uni_preset_id, _uni_home_or_away, uni_col_type, _player_master_id);
	}

	/// <summary>
	/// Only the preset part of the packed value is used and any color type it carries is dropped.
	/// The config manager's NPC color type for that preset and side is returned.
	/// </summary>
	public PlayerModelTextureConfigManager.E_COLOR_TYPE GetNpcColorType(int _uni_id_and_col, PlayerModelTextureConfigManager.E_HOME_OR_AWAY _uni_home_or_away)
	{
		PlayerModelTextureConfigManager.E_COLOR_TYPE ans = PlayerModelTextureConfigManager.E_COLOR_TYPE.NONE;
		int uni_preset_id  = _uni_id_and_col % 1000;

		ans = PlayerModelTextureConfigManager.Instance.GetNpcColorType(uni_preset_id, _uni_home_or_away);

		return ans;
	}

	/// <summary>
	/// Compares the color type packed in the player's value with the NPC's. When the NPC value
	/// carries a color type other than NONE, the two packed types are compared directly; otherwise
	/// the NPC's type is looked up from its preset and side, as in GetNpcColorType. The player's
	/// own preset part is never used. Example: 3010 and 3450 compare type 3 with type 3 and return
	/// true, provided 3 is not NONE.
	/// </summary>
	public bool IsEqualUniformColorType(int _my_uni_id_and_col, int _npc_uni_id_and_col, PlayerModelTextureConfigManager.E_HOME_OR_AWAY _npc_uni_home_or_away)
	{
		bool ans = false;
		PlayerModelTextureConfigManager.E_COLOR_TYPE my_col_type = (PlayerModelTextureConfigManager.E_COLOR_TYPE)(_my_uni_id_and_col / 1000);
		PlayerModelTextureConfigManager.E_COLOR_TYPE npc_col_type = (PlayerModelTextureConfigManager.E_COLOR_TYPE)(_npc_uni_id_and_col / 1000);

		if (PlayerModelTextureConfigManager.E_COLOR_TYPE.NONE != npc_col_type)
		{
			ans = (my_col_type == npc_col_type);
		}
		else
		{
			int npc_uni_preset_id = _npc_uni_id_and_col % 1000;
			ans = (my_col_type == PlayerModelTextureConfigManager.Instance.GetNpcColorType(npc_uni_preset_id, _npc_uni_home_or_away));
		}

		return ans;
	}
}
