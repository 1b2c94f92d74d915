/*
 * Loads a national flag texture for the first child UISprite. Init, or Awake with a positive id,
 * sets the sprite's x and y scale to the flag size and loads a texture from Resources. Ids 0 and
 * up build a file name from the size and a two-digit id, while ids -2 and -3 index
 * special_flag_tex_name. The loaded texture is copied and set as the main texture of the sprite
 * atlas's material.
 */
using UnityEngine;

/**
 * 国旗の管理をする
 */
public class NationalFlagManager : MonoBehaviour {

	public enum SPECIAL_FLAG
	{
		/// <summary>
		/// A equals START (-2), B is -3, and END (-4) is the exclusive lower bound of the special
		/// range.
		/// </summary>
		START	= -2,

		A		= START,
		B		= -3,

		END		= -4,
	};

	public int national_flag_id = -1;
	int national_flag_size = 64;				// 国旗の大きさ


	/// <summary>
	/// 特別ケース国旗テクスチャリスト
	/// </summary>
	static string[]			special_flag_tex_name = new string[]{
															"national_flag_64px_89",
															string.Empty,
															};

	void Awake () 
	{
		//国籍が指定されていて、通常の国籍だったら..
		if(0 < national_flag_id)
		{
			SetTexture();
		}
	}
	
	void Start () 
	{
	}
	
	void Update () 
	{
	}
	
	//900 常在戦場モード *国旗 add start ここから ------------
	/**
	 * @param _flag_id 使用する国旗ID-1～89)  ※サーバー値は0～90の為、設定する際は間違えのない様に...
	 * @param _flag_size 使用する国旗テクスチャサイズ（32,64,128）
	 */
	public	void	Init(int _flag_id, int _flag_size = 64)
	{
		national_flag_id = _flag_id;
		national_flag_size = _flag_size;
		SetTexture();
	}

	/**
	 * テクスチャを設定する
	 */
	void	SetTexture()
	{
		//	UISpriteを探してくる
		// TexのUIAtlasは毎回生成しないと同じアトラスをもつMaterialが複数生成されてしまう...
		// ５つ国旗を表示して、一つの国旗のサイズが変わると５つ全ての国旗のサイズが変わるバグ。
		//なので、UIAtlasではなくMaterialのMainTextureを差し替える。...
		UISprite sprite = transform.GetComponentInChildren<UISprite>();
		if( sprite != null ){
			//使用テクスチャサイズに合わせてUIサイズを設定
			Vector3 scale = sprite.transform.localScale;
			scale.x = scale.y = (float)national_flag_size;
			sprite.transform.localScale = scale;

			string path = string.Empty;

			//通常ケース（国旗）
			if( 0 <= national_flag_id ){
				// Example: size 64 and id 5 give national_flag_64px_05.
				path = "Prefabs/UI_Parts/PlayerDetailPopup/national_flag/" + "national_flag_" +national_flag_size.ToString("D")  + "px" + "_" + national_flag_id.ToString("D2");
			}
			//特別ケース（外人部隊、宇宙軍など）
			else if( (int)SPECIAL_FLAG.START >= national_flag_id && national_flag_id > (int)SPECIAL_FLAG.END ){
				// The index is START minus the id, so -2 maps to entry 0 and -3 to entry 1.
				path = "Prefabs/UI_Parts/PlayerDetailPopup/national_flag/" + special_flag_tex_name[(int)SPECIAL_FLAG.START - national_flag_id];
			}

			Texture2D loadedTex = (Texture2D)Resources.Load(path);
			// An id outside both ranges, such as -1, leaves path empty. A null load leaves the
			// material untouched.
			if( loadedTex == null ){
				return;
			}
			// Instantiate makes a copy of the loaded texture, and the copy is what goes on the
			// material.
			Texture2D nomalTex  = Instantiate(loadedTex) as Texture2D;

			UIAtlas atlas = sprite.atlas;
			Material mat = atlas.spriteMaterial;
			mat.mainTexture = nomalTex;
		}
	}
	//900 常在戦場モード *国旗 add start ここまで ------------
}
