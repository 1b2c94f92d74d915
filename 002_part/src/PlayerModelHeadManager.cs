/*
 * Builds a player's head under a parent. It reads the hair and hair colour ids from the player
 * master data, clears the parent's children and instantiates the hair model. It then starts
 * coroutines that wait for the hair and face texture bundles to load and assign their textures,
 * and it sets the hair and face shaders. The two counters track texture coroutines still running;
 * the release coroutines wait for them to reach zero before unloading a bundle. AttachHead and
 * AttachHeadToModelManager differ in how the parent is found and in the layer and shaders they
 * use.
 */
using UnityEngine;
using System.Collections;

public class PlayerModelHeadManager : MonoBehaviour
{
  // singleton
  private static PlayerModelHeadManager instance;
  public static PlayerModelHeadManager Instance { get { return instance; } }

  /// <summary>
  /// Each counter goes up when a texture coroutine starts and down when it ends, so a value above
  /// zero means an assignment is still waiting on its bundle.
  /// </summary>
  public int face_set_counter = 0;
  public int hair_set_counter = 0;

  // Awake
  private void Awake()
  {
    instance = this;
    face_set_counter = 0;
    hair_set_counter = 0;
  }

  // Start
  private void Start ()
  {
  }

  public void AttachHead( GameObject _parent, int _player_master_id )
  {
    // 髪型と髪色の情報を取得
    PlayerMasterAsset player = PlayerMasterManager.Instance.Get( _player_master_id );
    int hair_id = player.hair_id;
    int color_id = player.hair_color_id;

    // Destroy removes objects at the end of the frame, so the old children are still present while
    // the rest of this method runs.
    foreach (Transform children in _parent.transform){
      Destroy( children.gameObject );
    }

    GameObject hair_model = MakeHead( hair_id );

    hair_model.transform.parent = _parent.transform;
    hair_model.transform.localPosition = Vector3.zero;
    hair_model.transform.localRotation = Quaternion.identity;
    hair_model.transform.localScale = Vector3.one;
    SetHair( _parent, hair_id, color_id );
    SetFace( _parent, _player_master_id );
    // If a bundle was already loaded, its coroutine ran to the end inside StartCoroutine and the
    // texture is already set; otherwise the texture arrives later, after this shader change.
    ChangeShader( _parent , Shader.Find( "Legacy Shaders/Transparent/Diffuse" ), Shader.Find( "Mobile/Diffuse" ) );
  }

  public void AttachHeadToModelManager( GameObject _model_texture, int _player_master_id )
  {
    GameObject _parent = ModelManager.Instance.GetHeadRootObject( _model_texture );

    if( null != _parent )
    {
      // 髪型と髪色の情報を取得
      PlayerMasterAsset player = PlayerMasterManager.Instance.Get( _player_master_id );
      int hair_id = player.hair_id;
      int color_id = player.hair_color_id;

      foreach (Transform children in _parent.transform){
        Destroy( children.gameObject );
      }

      GameObject hair_model = MakeHead( hair_id );
      // The layer is set before parenting, so the new model and all its children render on the
      // UI_3D layer.
      UI_PDP_Utils.ChangeLayersRecursively( hair_model.transform, "UI_3D" );

      hair_model.transform.parent = _parent.transform;
      hair_model.transform.localPosition = Vector3.zero;
      hair_model.transform.localRotation = Quaternion.identity;
      hair_model.transform.localScale = Vector3.one;

      SetHair( _parent, hair_id, color_id );
      SetFace( _parent, _player_master_id );
      ChangeShader( _parent , Shader.Find( "Unlit/Transparent Cutout" ), Shader.Find( "Unlit/Texture" ) );

      // Runs after ChangeShader so that front hair nodes end up with their own shaders rather than
      // the general hair shader.
      foreach( Transform child in _parent.transform )
      {
        ChangeFrontHairShaderRecursively( child );
      }
    }
  }

  /// <summary>
  /// A node whose name contains either substring gets the Sprites/Default hair shader and the
  /// Unlit/Texture face shader on itself and all its descendants; the walk continues into its
  /// children either way.
  /// </summary>
  public static void ChangeFrontHairShaderRecursively( Transform _trans )
  {
    if( ( 0 <= _trans.name.IndexOf( "frontfair" ) ) || ( 0 <= _trans.name.IndexOf( "fronthair" ) ) )
    {
      ChangeShader( _trans.gameObject , Shader.Find( "Sprites/Default" ), Shader.Find( "Unlit/Texture" ) );
    }
    foreach( Transform child in _trans )
    {
      ChangeFrontHairShaderRecursively( child );
    }
  }

  public void Release()
  {
  }

  private IEnumerator ReleaseFaceTexture()
  {
    // Waits one frame at a time until no face texture coroutine is pending, so the bundle is not
    // unloaded under one.
    while( 0 < face_set_counter )
    {
      yield return null;
    }

    if( null != FaceTextureManager.Instance )
    {
      FaceTextureManager.Instance.UnloadAB();
    }
  }

  private IEnumerator ReleaseHairTexture()
  {
    while( 0 < hair_set_counter )
    {
      yield return null;
    }

    if( null != HairTextureManager.Instance )
    {
      HairTextureManager.Instance.UnloadAB();
    }
  }

  //-- Private Method --
  private static void ChangeShader( GameObject _parent , Shader _hair_shader , Shader _face_shader )
  {
    MeshRenderer[] mesh_renderers = _parent.GetComponentsInChildren<MeshRenderer>();
    foreach( MeshRenderer mesh_renderer in mesh_renderers ){
      foreach( Material mat in mesh_renderer.materials ){
        if( mat.name == "hir_mat (Instance)" ){
          mat.shader = _hair_shader;
        }
        if( mat.name == "fce_mat (Instance)" ){
          mat.shader = _face_shader;
        }
      }
    }
  }

  private GameObject MakeHead( int _hair_id )
  {
    string hair_name = HairNameMasterManager.Instance.GetName( _hair_id );
    // Looks the model up by the name mapped to the hair id and instantiates a new copy, leaving
    // the loaded asset untouched.
    GameObject original = LoadABHeadModels.Instance.GetModel( hair_name ) as GameObject;
    GameObject ret = Instantiate( original ) as GameObject;

    return ret;
  }


  private void SetHair( GameObject _parent, int _hair_id, int _color_id )
  {
    // 髪テクスチャのAssetBundleのロード
    if( false == HairTextureManager.Instance.IsLoaded ){
      HairTextureManager.Instance.LoadAB();
    }
    // 髪テクスチャをのロード
    StartCoroutine( SetHairTexture( _parent, _hair_id, _color_id ) );
  }

  private IEnumerator SetHairTexture( GameObject _parent, int _hair_id, int _color_id )
  {
    hair_set_counter ++;

    // The loop also ends if the manager disappears; no texture is then assigned, but the counter
    // is still decremented.
    while( null != HairTextureManager.Instance && false == HairTextureManager.Instance.IsLoaded )
    {
      yield return null;
    }

    if( null != HairTextureManager.Instance )
    {
      // The key is the hair name plus the colour id padded to two digits: colour 3 gives "_03", 12
      // gives "_12" and 123 gives "_123".
      Texture2D tex = HairTextureManager.Instance.GetTexture2D( HairNameMasterManager.Instance.GetName( _hair_id ) + string.Format( "_{0:00}", _color_id ) );

      if( null != _parent )
      {
        MeshRenderer[] mesh_renderers = _parent.GetComponentsInChildren<MeshRenderer>();
        foreach( MeshRenderer mesh_renderer in mesh_renderers )
        {
          foreach( Material mat in mesh_renderer.materials )
          {
            if( mat.name == "hir_mat (Instance)" )
            {
              mat.mainTexture = tex;
            }
          }
        }
      }
    }

    hair_set_counter --;
  }

  public bool IsHairTextureLoaded()
  {
    return HairTextureManager.Instance.IsLoaded;
  }

  public void SetFace( GameObject _parent, int _player_master_id )
  {
    // 顔テクスチャのロード
    if( false == FaceTextureManager.Instance.IsLoaded ){
      FaceTextureManager.Instance.LoadAB();
    }
    // テクスチャの割り当て
    StartCoroutine( SetFaceTexture( _parent, _player_master_id ) );
  }

  private IEnumerator SetFaceTexture( GameObject _parent, int _player_master_id )
  {
    face_set_counter ++;

    while( null != FaceTextureManager.Instance && false == FaceTextureManager.Instance.IsLoaded )
    {
      yield return null;
    }

    if( null != FaceTextureManager.Instance )
    {
      Texture2D tex = FaceTextureManager.Instance.GetTexture2D( _player_master_id );

      if( null != _parent ){
        MeshRenderer[] mesh_renderers = _parent.GetComponentsInChildren<MeshRenderer>();
        foreach( MeshRenderer mesh_renderer in mesh_renderers ){
          foreach( Material mat in mesh_renderer.materials ){
            if( mat.name == "fce_mat (Instance)" ){
              mat.SetTexture( "_MainTex", tex );
            }
          }
        }
      }
    }

    face_set_counter --;
  }

  public bool IsFaceTextureLoaded()
  {
    return FaceTextureManager.Instance.IsLoaded;
  }
}
