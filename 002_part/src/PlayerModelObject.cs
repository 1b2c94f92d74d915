/*
 * Sets up a player figure from a player id and keeps it posed. Init chooses one of three texture
 * paths: an extra-model body loaded by id and textured through ModelTexChanger, a coach textured
 * through ModelTexChanger on the existing model, or the texture manager's own path for everyone
 * else. It then attaches the head under headRoot and fixes the head's scale, layer and hair
 * shaders. PlayAnimation and SetPose play clips found through MotionDataManager, and LateUpdate
 * can pin the transform and keeps the shadow under the bone root.
 */
using UnityEngine;

public class PlayerModelObject : MonoBehaviour
{
  public GameObject player = null;
  public GameObject boneRoot = null;
  public GameObject headRoot = null;
  public GameObject shadow = null;
  /// <summary>
  /// When true, LateUpdate writes position, rotation and scale back each frame after animation has
  /// run, so other changes to this transform are overwritten.
  /// </summary>
  public bool isLateUpdate = false;
  public Vector3 position = new Vector3();
  public Quaternion rotation = new Quaternion();
  public Vector3 scale = new Vector3();

  public void Init(int playerId, PlayerModelTextureManager pmtm, bool use_ex_model = true)
  {
    var ldb_user = LDBManager.Instance.GetTable<LdbUser>();
    PlayerMasterAsset player_master = PlayerMasterManager.Instance.Get( playerId );

    if( player_master != null )
    {
      if( use_ex_model && ModelManager.IsExModelPlayer( playerId ) ){
        var info = ModelManager.Instance.GetExModelInfo( playerId );
        
        if (info != null) {
          // The asset name is "body_" plus the id padded to five digits: id 42 gives "body_00042".
          GameObject body = LoadABBodyModel.Instance.GetObject( string.Format("body_{0}",info.ex_model_id.ToString("D5")) ) as GameObject;
          if( null != body ){
            player = NGUITools.AddChild(gameObject, body);

            UI_PDP_Utils.ChangeLayersRecursively( player.transform, "UI_3D" );

            boneRoot = player.transform.Find("Player_bone/Bip_NeutralPose/Bip").gameObject;
            // headRoot is assigned only on this path; on the other paths it must already be set,
            // because AttachHead and the code after it use it.
            headRoot = boneRoot.transform.Find("Spine_NeutralPose/Spine/Spine1_NeutralPose/Spine1/Head_NeutralPose/Head").gameObject;


            Texture2D[] texs = pmtm.GetTextures(false, player_master.skincolor_id, ldb_user.Uniform, PlayerModelTextureConfigManager.E_HOME_OR_AWAY.HOME, playerId);
            ModelTexChanger modelTexChanger = gameObject.GetComponent<ModelTexChanger>();
            if( null != modelTexChanger){
              // Flag 1 turns updateWhenOffscreen on for every renderer the changer handles.
              modelTexChanger.SetTextures( texs, 1 );
            }
 
            // Transform.Find returns null when the node is missing.
            GameObject arrowBall = player.transform.Find( "arrow_ball" ) != null ? player.transform.Find( "arrow_ball" ).gameObject : null;
            if( null != arrowBall )
            {
              arrowBall.SetActive( false );
            }
          }
        }
      }else if( ModelManager.IsHeadCoach( playerId ) || ModelManager.IsCoachForHeadCoach( playerId ) ){
        Texture2D[] texs = pmtm.GetTextures(false, player_master.skincolor_id, ldb_user.Uniform, PlayerModelTextureConfigManager.E_HOME_OR_AWAY.HOME, playerId);
        ModelTexChanger modelTexChanger = gameObject.GetComponent<ModelTexChanger>();
        if( null != modelTexChanger){
          // Flag -1 leaves updateWhenOffscreen as it is.
          modelTexChanger.SetTextures( texs, -1 );
        }
      }else{
        // Position 0 counts as a player for the texture choice; any other value does not.
        bool   isPlayer    = (player_master.position == 0);
        int    skinColorId = player_master.skincolor_id;

        pmtm.SetTextureToPlayerModel(isPlayer, gameObject, skinColorId, ldb_user.Uniform, PlayerModelTextureConfigManager.E_HOME_OR_AWAY.HOME);
      }

      PlayerModelHeadManager.Instance.AttachHead(headRoot, playerId);
    }

    // The newest head is taken as the last child, because children destroyed by AttachHead are
    // removed only at frame end; its scale and layers are then set to match this object.
    if (headRoot.transform.childCount > 0) {
      Transform child = headRoot.transform.GetChild(headRoot.transform.childCount - 1);
      child.localScale = Vector3.one;
      child.gameObject.layer = gameObject.layer;

      UI_PDP_Utils.ChangeLayersRecursively( child, gameObject.layer );
    }
    // Overrides the hair shader that AttachHead set; front hair nodes then get their own shaders
    // again.
    ChangeHairShader( headRoot , Shader.Find( "Unlit/Transparent Cutout" ) );
    foreach( Transform child in headRoot.transform )
    {
      PlayerModelHeadManager.ChangeFrontHairShaderRecursively( child );
    }
  }

  private void LateUpdate()
  {
    if( isLateUpdate )
    {
      transform.localPosition = position;
      transform.localRotation = rotation;
      transform.localScale = scale;
    }

    if( shadow != null )
    {
      // The shadow copies the bone root's local x and z at a fixed height: a bone root at (0.3,
      // 0.9, -0.2) puts the shadow at (0.3, 0.01, -0.2).
      var position = boneRoot.transform.localPosition;
      position.y = 0.01f;
      shadow.transform.localPosition = position;
    }
  }

  public void PlayAnimation(string animName)
  {
    var clip = MotionDataManager.Instance.GetClip(animName, false);
    if (clip != null)
    {
      // On each call the clip is registered under its own name and then played by that name.
      player.GetComponent<Animation>().AddClip(clip, clip.name);
      player.GetComponent<Animation>().Play(clip.name);
    }
    else
    {
      return;
    }
  }

  public void SetPose(string animName, float frame)
  {
    var clip = MotionDataManager.Instance.GetClip(animName, false);
    if (clip != null)
    {
      player.GetComponent<Animation>().AddClip(clip, clip.name);
      player.GetComponent<Animation>().Play(clip.name);
    }
    else
    {
      return;
    }

    var animationState = player.GetComponent<Animation>()[animName];
    animationState.enabled = true;
    // Frames convert at 30 per second, so frame 15 samples 0.5 s into the clip; Sample applies
    // that pose, and disabling the state afterwards keeps it from advancing.
    animationState.time = frame / 30.0f;
    player.GetComponent<Animation>().Sample();
    animationState.enabled = false;
  }

  //-- Private Method --
  private void ChangeHairShader( GameObject _parent , Shader _hair_shader )
  {
    MeshRenderer[] mesh_renderers = _parent.GetComponentsInChildren<MeshRenderer>();
    foreach( MeshRenderer mesh_renderer in mesh_renderers )
    {
      foreach( Material mat in mesh_renderer.materials )
      {
        if( mat.name == "hir_mat (Instance)" ){
          mat.shader = _hair_shader;
        }
      }
    }
  }
}
