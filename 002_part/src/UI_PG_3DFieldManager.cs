/*
 * Sets up two off-screen 3D views and exposes each to NGUI as a one-sprite atlas. Awake
 * instantiates two UI Root prefabs from Resources. It points each prefab's Camera at a new square
 * RenderTexture, 1024 and 256 pixels, and wraps that texture in a UIAtlas added to this
 * GameObject. SetSprite and SetSprite_E put those atlases on a UISprite, so they need Awake to
 * have run. Init passes a defence attribute to the field effect controller from the E prefab.
 * OnDestroy destroys both instantiated roots and releases both textures.
 */
using UnityEngine;

public class UI_PG_3DFieldManager : MonoBehaviour {


    /// <summary>
    /// Instantiated root of the main view; Release destroys it.
    /// </summary>
    GameObject go_render_tex_root = null;
	GameObject go_camera = null;                    // 表示用Camera
	Camera render_camera = null;
	GameObject go_icon_root = null;

	/// <summary>
	/// Assigned in Awake once the prefab's Camera is found, and released in Release.
	/// </summary>
	public RenderTexture	render_texture;
	public UIAtlas			atlas_render_texture;


	// E版
	GameObject go_render_tex_root_e = null;
	GameObject go_camera_e = null;                  // 表示用Camera
	Camera render_camera_e = null;
	
	public RenderTexture	render_texture_e;
	public UIAtlas			atlas_render_texture_e;

	/// <summary>
	/// Name of the single sprite in each atlas; SetSprite and SetSprite_E select it by these names.
	/// </summary>
	string sp_name = "Sprite_3DField";
	string sp_name_e = "Sprite_3DField_E";

	// エフェクト
	GameObject go_field_effect;
	UI_PG_FieldEffectController field_effect;

    void Awake()
    {
		{
        GameObject go = (GameObject)Resources.Load("Prefabs/UI_Parts/PreGame/UI Root (3D_Field)");
        
        go_render_tex_root = (GameObject)Instantiate(go);
        
        if (null != go_render_tex_root)
        {
            Transform tRoot = go_render_tex_root.transform;
            if (null != tRoot)
            {
                {
                    Transform t = tRoot.Find("Camera/Panel");
                    if(null != t)
                    {
                        go_icon_root = (t as Transform).gameObject;
                    }
                }

                {
                    Transform t = tRoot.Find("Camera");
                    if(null != t)
                    {
                        go_camera = t.gameObject;
                    }
                }
                if (null != go_camera)
                {
					// A depth of 0 creates no depth buffer; bilinear filtering smooths the texture
					// when it is scaled on screen.
					render_texture = new RenderTexture(1024, 1024, 0, RenderTextureFormat.Default);
					render_texture.Create();
					render_texture.filterMode = FilterMode.Bilinear;

					render_camera = go_camera.GetComponent<Camera>();
					if (null != render_camera)
					{
						// From here the camera draws into the texture instead of the screen.
						render_camera.targetTexture = render_texture;
					}

					atlas_render_texture = gameObject.AddComponent<UIAtlas>();
					// With the render texture as the main texture, NGUI draws it like any atlas
					// through this shader.
					atlas_render_texture.spriteMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
					atlas_render_texture.spriteMaterial.mainTexture = render_texture;

					// One sprite covers the whole texture; equal outer and inner rects with zero
					// padding mean no sliced border.
					UIAtlas.Sprite sp = new UIAtlas.Sprite();
					sp.name = sp_name;
					sp.outer = new Rect(0, 0, render_texture.width, render_texture.height);
					sp.inner = new Rect(0, 0, render_texture.width, render_texture.height);
					sp.paddingLeft = 0f;
					sp.paddingRight = 0f;
					sp.paddingTop = 0.0f;
					sp.paddingBottom = 0f;
					atlas_render_texture.spriteList.Add(sp);
				}
            }
        }
		}
		{
			GameObject go = (GameObject)Resources.Load("Prefabs/UI_Parts/PreGame/UI Root (3D_Field_E)");
		
			go_render_tex_root_e = (GameObject)Instantiate(go);
		
			if (null != go_render_tex_root_e)
			{
				Transform tRoot = go_render_tex_root_e.transform;
				if (null != tRoot)
				{
					{
						Transform t = tRoot.Find("Camera");
						if(null != t)
						{
							go_camera_e = t.gameObject;
						}
					}
					if (null != go_camera_e)
					{
						// Same setup as the main view at 256 × 256; its UIAtlas is a second
						// component on this GameObject.
						render_texture_e = new RenderTexture(256, 256, 0, RenderTextureFormat.Default);
						render_texture_e.Create();
						render_texture_e.filterMode = FilterMode.Bilinear;
			
						render_camera_e = go_camera_e.GetComponent<Camera>();
						if (null != render_camera_e)
						{
							render_camera_e.targetTexture = render_texture_e;
						}
			
						atlas_render_texture_e = gameObject.AddComponent<UIAtlas>();
						atlas_render_texture_e.spriteMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
						atlas_render_texture_e.spriteMaterial.mainTexture = render_texture_e;
			
						UIAtlas.Sprite sp_e = new UIAtlas.Sprite();
						sp_e.name = sp_name_e;
						sp_e.outer = new Rect(0, 0, render_texture_e.width, render_texture_e.height);
						sp_e.inner = new Rect(0, 0, render_texture_e.width, render_texture_e.height);
						sp_e.paddingLeft = 0f;
						sp_e.paddingRight = 0f;
						sp_e.paddingTop = 0.0f;
						sp_e.paddingBottom = 0f;
						atlas_render_texture_e.spriteList.Add(sp_e);
					}

					//エフェクト用の取得
					{
						// The field effect is taken from the E prefab; if it is not found, Init
						// does nothing.
						Transform t = tRoot.Find("Camera/Panel/Field/FieldEffect");
						if(null != t)
						{
							go_field_effect = t.gameObject;
						}
					}
					if(null != go_field_effect)
					{
						field_effect = go_field_effect.GetComponent<UI_PG_FieldEffectController>();
					}
				}
			}
		}
    }

	void OnDestroy()
	{
		Release();
	}

	/// <summary>
	/// Each reference is nulled after cleanup, so a second call finds nothing left to destroy or
	/// release.
	/// </summary>
	private void Release()
	{
		if (null != go_render_tex_root)
		{
			Destroy(go_render_tex_root);
			go_render_tex_root = null;
		}

		if (null != render_texture)
		{
			render_texture.Release();
			render_texture = null;
		}

		if (null != go_render_tex_root_e)
		{
			Destroy(go_render_tex_root_e);
			go_render_tex_root_e = null;
		}
		
		if (null != render_texture_e)
		{
			render_texture_e.Release();
			render_texture_e = null;
		}
	}

    void Start()
    {
    
    }

    void Update()
    {
    }







	// 表示初期化
	public void Init( UI_get_comm_datas.E_DEFENCE_ATTRIBUTE _defence_attribute)
	{
			// The enum is passed on as its integer value.
			if( null != field_effect )
			{
				field_effect.Init( System.Convert.ToInt32( _defence_attribute ) );
			}
	}

	/// <summary>
	/// Needs the atlas that Awake built; otherwise the sprite gets a null atlas.
	/// </summary>
	public void SetSprite( UISprite _sp )
	{
		_sp.atlas = atlas_render_texture;
		_sp.spriteName = sp_name;
	}

	/// <summary>
	/// Same as SetSprite, for the E view's atlas and sprite name.
	/// </summary>
	public void SetSprite_E( UISprite _sp )
	{
		_sp.atlas = atlas_render_texture_e;
		_sp.spriteName = sp_name_e;
	}
}
