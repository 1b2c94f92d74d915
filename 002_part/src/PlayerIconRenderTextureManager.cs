/*
 * Renders player icons into one shared RenderTexture and cuts it into NGUI sprites. Create
 * instantiates a prefab whose Camera/IconRoot holds a grid of icon cells, points the camera at a
 * new RenderTexture, and wraps that texture in a runtime UIAtlas; Release destroys the prefab and
 * releases the texture. CreateOne adds a cell under IconRoot and stores it in list_render_tex,
 * whose index is the cell id. GetRtexSettings, SetSprite, CopyIcon, SwapIcon and GetPlayerIcon all
 * look cells up by that id. SetSprite adds an atlas sprite whose rectangle is the cell's grid
 * area, so the sprite shows what the camera drew there.
 */
using UnityEngine;
using System.Collections;

public class PlayerIconRenderTextureManager : MonoBehaviour 
{
	/// <summary>
	/// This is the base for sprite depth: SetSprite uses icon_max - id, so lower ids draw above
	/// higher ones.
	/// </summary>
	public const int		icon_max				= 21;

	private GameObject			go_render_tex_root		= null;
	private GameObject			go_camera				= null;
	private Camera				render_camera			= null;
	private GameObject			go_icon_root			= null;
	
	private UIGrid				grid					= null;
	
	/// <summary>
	/// Holds the cell objects, indexed by id; a removed cell leaves a null entry that CreateOne
	/// fills again.
	/// </summary>
	private ArrayList			list_render_tex			= new ArrayList();
	
	private RenderTexture		render_texture			= null;
	private UIAtlas				atlas_render_texture	= null;
	
	public Vector2				icon_size				= new Vector2(77f, 77f);
	public bool					is_show_mark			= true;
	public Vector2				mark_size				= new Vector2(37.4f, 39.6f);
	public Vector2				grid_offset				= new Vector2(-210f, 209.0f);
	public string				prefab_name				= "Prefabs/UI_Parts/PlayerIcon/" + "UI Root (PlayerIcons)";

	public Vector2				render_texture_size		= new Vector2( 512.0f, 512.0f );
	
	/// ////////////////////////////////////
	/// / Method
	/// /////////////////////////////////////
	/// <summary>
	/// 起動時
	/// </summary>
	void Awake()
	{
		Create();
	}
	
	void OnDestroy()
	{
		Release();
	}
	
	private void Release()
	{
		if( null != go_render_tex_root ){
			Destroy (go_render_tex_root);
			go_render_tex_root = null;
		}
		if( null != render_texture ){
			render_texture.Release();
			render_texture = null;
		}
	}
	
	/// <summary>
	/// 生成時
	/// </summary>
	private void Create()
	{
		//	テクスチャに描画するオブジェクトの初期化
		go_render_tex_root 	= Instantiate( Resources.Load(prefab_name) as GameObject ) as GameObject;
		if( null != go_render_tex_root )
		{
			Transform t		= go_render_tex_root.transform;
			
			if( null != t ){
				
				//テクスチャに描画するオブジェクトの初期化
				go_icon_root = t.Find("Camera/IconRoot").gameObject;
				if( null != go_icon_root )
				{
					Vector3 temp_v = go_icon_root.transform.localPosition;
					temp_v.x = grid_offset.x;
					temp_v.y = grid_offset.y;
					go_icon_root.transform.localPosition = temp_v;
					
					grid = go_icon_root.GetComponent<UIGrid>();
					if( null != grid ){
						// Each cell is wide enough for an icon plus its mark, e.g. 77 + 37.4 =
						// 114.4 with the defaults.
						grid.cellWidth = icon_size.x + mark_size.x;
						grid.cellHeight = icon_size.y;
					}
				}

				//RenderTexture用のカメラ
				go_camera = t.Find("Camera").gameObject;
				if( null != go_camera )
				{
					// With the defaults this is 512 by 512, ARGB32, with no depth buffer.
					render_texture	= new RenderTexture( System.Convert.ToInt32(render_texture_size.x), System.Convert.ToInt32(render_texture_size.y), 0, RenderTextureFormat.ARGB32 );
					render_texture.Create();
					render_texture.filterMode	= FilterMode.Bilinear;
					
					render_camera				= go_camera.GetComponent<Camera>();
					if( null != render_camera ){
						render_camera.targetTexture			= render_texture;
						render_camera.transparencySortMode	= TransparencySortMode.Orthographic;
					}
					
					//UIAtlasの生成
					atlas_render_texture			= this.gameObject.AddComponent<UIAtlas>();
					// The atlas material samples the render texture, so sprites added to this
					// atlas show the camera output.
					atlas_render_texture.spriteMaterial = new Material( Shader.Find( "Unlit/Transparent Colored" ) );
					atlas_render_texture.spriteMaterial.mainTexture = render_texture;
				}
			}
		}
	}
	
	/// <summary>
	/// リセット
	/// </summary>
	public void ReSet()
	{
		Release();
		Create();
		
		// The old cells were destroyed along with the prefab, so the id list is cleared to match.
		list_render_tex.Clear();
	}
	
	
	/// <summary>
	/// 起動初期設定.
	/// </summary>
	void Start()
	{
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	void Update()
	{
	}
	
	/// <summary>
	/// プレイヤーアイコン１つ分の領域を生成
	/// </summary>
	///<return> 生成したid -1:失敗</return>
	public int CreateOne( int _id = -1 )
	{
		int new_id = -1;
		if( 0 <= _id ){
			new_id = _id;
		}else if( null != go_render_tex_root && null != go_icon_root ){
			// The first null entry is reused; when there is none the new cell goes at the end,
			// e.g. a list [A, null, C] gives id 1.
			int count = list_render_tex.IndexOf( null );
			if( count < 0 ){ count = list_render_tex.Count; }
			
			GameObject go = NGUITools.AddChild( go_icon_root );
			if( null != go ){
				// The name is id + 1 in two digits, e.g. id 0 becomes 01; RemoveOne and SetSprite
				// rebuild the same names from the id.
				go.name = (count + 1).ToString("D2");
				go.AddComponent<PlayerIconRenderTextureSettings>();
				if( count < list_render_tex.Count ){ list_render_tex[ count ] = go; }else{ list_render_tex.Add( go ); }
				
				if( null != grid ){
					Vector3 pos	= go.transform.localPosition;
					
					//前提条件:axis == UIGrid.Axis.X
					int index_x	= count % grid.maxPerLine;
					// With maxPerLine 4, id 5 sits at column 1 and row -1, one cellHeight below
					// the first row.
					int index_y	= ( count / grid.maxPerLine ) * (-1);	//Axis == Xなのでy座標を減らしていく
					pos.x		= grid.cellWidth * index_x;
					pos.y		= grid.cellHeight * index_y;

					go.transform.localPosition = pos;
				}
				
				// The id is the first free list slot, so a slot emptied by a removal is reused.
				new_id = count;
			}
		}
		
		return new_id;
	}
	
	/// <summary>
	/// プレイヤーアイコンの領域を削除.
	/// </summary>
	/// <param name="_id"></param>
	public void RemoveOne( int _id, GameObject _sprite_parent )
	{
		UI_PDP_Utils.DeleteChildren( _sprite_parent, false );
		
		string name = (_id + 1).ToString("D2");

		// Cells are found by name; the list slot is emptied so later ids keep their list
		// positions.
		Transform t = go_icon_root.transform.Find( name );
		if( null != t ){
			int index = list_render_tex.IndexOf( t.gameObject );
			if( 0 <= index ){ list_render_tex[ index ] = null; }
			Destroy( t.gameObject );
		}
	}
	
	/// <summary>
	/// PlayerIconRenderTextureSettingsの取得
	/// </summary>
	public PlayerIconRenderTextureSettings GetRtexSettings( int _id )
	{
		PlayerIconRenderTextureSettings pirts = null;
		// Ids at or past the list end, or of an emptied slot, return null.
		if( _id < list_render_tex.Count ){
			GameObject go					= list_render_tex[ _id ] as GameObject;
			if( null != go ){
				pirts				= go.GetComponent<PlayerIconRenderTextureSettings>();
			}
		}
		return pirts;
	}
	
	/// <summary>
	/// プレイヤーアイコンの描画領域の取得
	/// </summary>
	private Rect GetTexRect( int _id )
	{
		Vector2 pos		= Vector2.zero;
		Vector2 size	= Vector2.zero;
		if( null != grid )
		{
			int index_x = _id % grid.maxPerLine;
			// Uses the same cell indexing as CreateOne, but the row index stays positive because
			// it measures a rectangle in the texture: id 5 with maxPerLine 4 gives a rect at
			// (cellWidth, cellHeight).
			int index_y = _id / grid.maxPerLine;
			pos.x		= index_x * grid.cellWidth;
			pos.y		= index_y * grid.cellHeight;
			
			size.x		= grid.cellWidth;
			size.y		= grid.cellHeight;
		}
		
		// Without a grid the rect is empty.
		return new Rect( pos.x, pos.y, size.x, size.y );
	}
	
	/// <summary>
	/// プレイヤーアイコンSpriteの生成
	/// </summary>
	public GameObject SetSprite( int _id, GameObject _go_parent )
	{
		GameObject go = null;
		if( _id < list_render_tex.Count && null != _go_parent ){
			//生成するスプライトに設定する名前
			string name		= "Sprite_PLayerIcon_" + (_id + 1).ToString("D2");
			Transform t		= _go_parent.transform.Find( name );
			// An earlier sprite for the same id under this parent is destroyed, so only one is
			// kept.
			if( null != t ){
				Destroy( t.gameObject );
			}
			
			go				= NGUITools.AddChild( _go_parent );
			if( null != go ){
				
				//生成に失敗した場合はnull
				go.name			= name;
				
				//Spriteのサイズをきめる
				Rect tex_pos	= GetTexRect( _id );

				//テクスチャからフチが入ってしまうことがあるので一回り小さくする
				tex_pos.width	-= 1.0f;
				tex_pos.height	-= 1.0f;
				// Without marks the sprite drops the mark column and covers only the icon part of
				// the cell.
				if( !is_show_mark ){
					tex_pos.width -= mark_size.x;
				}

				Vector3 size	= go.transform.localScale;
				size.x			= tex_pos.width;
				size.y			= tex_pos.height;
				size.z			= 1.0f;
				go.transform.localScale = size;

				Vector3 temp_pos;
				if ( is_show_mark ){
					temp_pos			= go.transform.localPosition;
					// This reduces to mark_size.x / 2, which is 18.7 with the defaults.
					temp_pos.x			= (this.icon_size.x + this.mark_size.x - this.icon_size.x) / 2.0f;
					go.transform.localPosition = temp_pos;
				}
				
				//Sprite生成
				UISprite sp		= go.AddComponent<UISprite>();
				if( null != sp ){
					
					// Inner and outer are both the cell rect with no padding, so the whole rect is
					// drawn.
					UIAtlas.Sprite sprite = new UIAtlas.Sprite();
					sprite.name			= name;
					sprite.outer		= tex_pos;
					sprite.inner		= tex_pos;
					sprite.paddingLeft	= 0.0f;
					sprite.paddingRight	= 0.0f;
					sprite.paddingTop	= 0.0f;
					sprite.paddingBottom= 0.0f;
					
					atlas_render_texture.spriteList.Add( sprite );
					sp.atlas			= atlas_render_texture;
					sp.spriteName		= name;
					sp.depth			= icon_max - _id;
				}
			}
		}
		return go;
	}
	
	/// <summary>
	/// IDで指定したアイコンの複製
	/// </summary>
	public void CopyIcon( int _id_src, 		//複製したいID
		int _id_dst )		//複製先
	{
		PlayerIconRenderTextureSettings pirts_src = GetRtexSettings( _id_src );
		PlayerIconRenderTextureSettings pirts_dst = GetRtexSettings( _id_dst );
		if( null != pirts_src && null != pirts_dst ){
			pirts_dst.ReplaceIcon( pirts_src.PlayerIconCtrl );
		}
	}

	/// <summary>
	/// IDで指定したアイコンを入れ替える
	/// </summary>
	public void SwapIcon( int _id_A,
		int _id_B )
	{
		PlayerIconRenderTextureSettings pirts_a 	= GetRtexSettings( _id_A );
		PlayerIconRenderTextureSettings pirts_b 	= GetRtexSettings( _id_B );

		if( null != pirts_a && null != pirts_b ){
			PlayerIconController pi_ctrl_a 	= pirts_a.PlayerIconCtrl;
			PlayerIconController pi_ctrl_b 	= pirts_b.PlayerIconCtrl;

			PlayerIconBase pi_base_a		= pi_ctrl_a.PlayerIcon;
			PlayerIconBase pi_base_b		= pi_ctrl_b.PlayerIcon;

			GameObject go_a					= pi_ctrl_a.GoPlayerIcon;
			GameObject go_b					= pi_ctrl_b.GoPlayerIcon;

			// The two icon objects swap parents and are reset to the cell origin at unit scale,
			// and NGUI is told their parent changed. Then the controllers swap their object and
			// icon references, so each cell's controller describes what that cell now holds.
			go_a.transform.parent			= pirts_b.MyTransform;
			go_a.transform.localPosition	= Vector3.zero;
			go_a.transform.localScale		= Vector3.one;
			NGUITools.MarkParentAsChanged( go_a );

			go_b.transform.parent			= pirts_a.MyTransform;
			go_b.transform.localPosition	= Vector3.zero;
			go_b.transform.localScale		= Vector3.one;
			NGUITools.MarkParentAsChanged( go_b );

			pi_ctrl_a.GoPlayerIcon			= go_b;
			pi_ctrl_b.GoPlayerIcon			= go_a;

			pi_ctrl_a.PlayerIcon			= pi_base_b;
			pi_ctrl_b.PlayerIcon			= pi_base_a;
		}
	}

	/// <summary>
	/// IDで指定したアイコンのPlayerIconBaseを取得
	/// </summary>
	public PlayerIconBase GetPlayerIcon( int _id )
	{
		PlayerIconBase pib = null;
		PlayerIconRenderTextureSettings pirts 	= GetRtexSettings( _id );
		if (null != pirts){
			pib = pirts.PlayerIconCtrl.PlayerIcon;
		}
		return pib;
	}
}
