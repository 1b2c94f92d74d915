/*
 * Puts texture sets onto a player model and its pedestal by writing into per-renderer material
 * instances. SetTextures has two paths: with is_ex_model set it walks every material of every
 * cached renderer, picks the texture by material name and switches each material to the
 * Unlit/Texture shader; otherwise it uses hand-assigned renderer arrays, each paired element by
 * element with an array of material slot indexes. SetTexture and SetShader work on the first
 * material of each cached renderer. All three share the renderers cache, which is filled from
 * player_root by the first call that finds it empty.
 */
using UnityEngine;

public class ModelTexChanger : MonoBehaviour
{
  /// <summary>
  /// Selects the SetTextures path: true matches materials by name across all cached renderers,
  /// false uses the per-part renderer and index arrays.
  /// </summary>
  public bool is_ex_model = false;

  public GameObject player_root = null;
  public GameObject pedestal_root = null;

  /// <summary>
  /// Each part uses two parallel arrays: renderer i gets its texture on material slot
  /// shirt_mat_indexes[i], so the index array must be at least as long as the renderer array, whose
  /// length drives the loop.
  /// </summary>
  public SkinnedMeshRenderer[] shirt_renderers = null;
  public int[] shirt_mat_indexes = null;

  public SkinnedMeshRenderer[] pants_renderers = null;
  public int[] pants_mat_indexes = null;

  public SkinnedMeshRenderer[] socks_renderers = null;
  public int[] socks_mat_indexes = null;

  public SkinnedMeshRenderer[] shoes_renderers = null;
  public int[] shoes_mat_indexes = null;

  public SkinnedMeshRenderer[] hand_renderers = null;
  public int[] hand_mat_indexes = null;

  /// <summary>
  /// Renderer cache for the ex-model path of SetTextures, for SetTexture and for SetShader; when
  /// null or empty it is filled with every SkinnedMeshRenderer under player_root and kept for later
  /// calls.
  /// </summary>
  public SkinnedMeshRenderer[] renderers = null;

  public MeshRenderer pedestal_renderer = null;
  /// <summary>
  /// Indexed by pedestal kind to give the material slot on pedestal_renderer that holds that kind's
  /// texture.
  /// </summary>
  public int[] pedestal_mat_indexes = null;


  public GameObject head_root = null;


  /// <summary>
  /// _textures is indexed by the integer value of each texture kind, so it must cover every kind
  /// used. _set_offscreen_rendering_flag: -1 leaves updateWhenOffscreen alone, 1 sets it true, and
  /// any other value, such as 0 or 2, sets it false.
  /// </summary>
  public void SetTextures( Texture2D[] _textures, int _set_offscreen_rendering_flag = -1 )
  {
    // レンダラの配列が設定されていない場合は、プレイヤーのレンダラをすべて取得する
    if ( is_ex_model ){
      // Looked up once per call and applied to every material in the loop below, whether or not
      // its name matches a part.
      var shader = Shader.Find( "Unlit/Texture" );

      if ( renderers == null || renderers.Length == 0 ){
        if ( null != player_root ){
          renderers = player_root.GetComponentsInChildren<SkinnedMeshRenderer>();
        }
      }

      foreach( SkinnedMeshRenderer r in renderers ){

        foreach( Material mat in r.materials ){
          // Materials read through renderer.materials are per-renderer instances whose names carry
          // the " (Instance)" suffix, so the comparison includes it; a material matching none of
          // the five names keeps its texture but still gets the new shader.
          if( mat.name == "sht_mat (Instance)" ){
            if ( null != mat.mainTexture ){ mat.mainTexture = null; }
            mat.mainTexture = _textures[System.Convert.ToInt32( PlayerModelTextureManager.E_KIND.SHIRT )];
          }else if( mat.name == "pnt_mat (Instance)" ){
            if ( null != mat.mainTexture ){ mat.mainTexture = null; }
            mat.mainTexture = _textures[System.Convert.ToInt32( PlayerModelTextureManager.E_KIND.PANTS )];
          }else if( mat.name == "sox_mat (Instance)" ){
            if ( null != mat.mainTexture ){ mat.mainTexture = null; }
            mat.mainTexture = _textures[System.Convert.ToInt32( PlayerModelTextureManager.E_KIND.SOCKS )];
          }else if( mat.name == "shs_mat (Instance)" ){
            if ( null != mat.mainTexture ){ mat.mainTexture = null; }
            mat.mainTexture = _textures[System.Convert.ToInt32( PlayerModelTextureManager.E_KIND.SHOES )];
          }else if( mat.name == "skn_mat (Instance)" ){
            if ( null != mat.mainTexture ){ mat.mainTexture = null; }
            mat.mainTexture = _textures[System.Convert.ToInt32( PlayerModelTextureManager.E_KIND.HAND )];
          }

          if ( null != mat.shader ){ mat.shader = null; }
          mat.shader = shader;
        }

        if ( _set_offscreen_rendering_flag != -1 ){
          r.updateWhenOffscreen = (1 == _set_offscreen_rendering_flag);
        }

      } // end of foreach

    }else{
      // A part is skipped when its renderer array or its index array is null, so a model can leave
      // any part unset.
      if ( null != shirt_renderers && null != shirt_mat_indexes ){
        for( int i = 0; i < shirt_renderers.Length; i++ ){
          // The materials property hands back this renderer's own material instances, so the
          // change touches only this renderer and not the shared material asset.
          if ( null != shirt_renderers[i].materials[shirt_mat_indexes[i]].mainTexture ){
            shirt_renderers[i].materials[shirt_mat_indexes[i]].mainTexture = null;
          }
          shirt_renderers[i].materials[shirt_mat_indexes[i]].mainTexture = _textures[System.Convert.ToInt32( PlayerModelTextureManager.E_KIND.SHIRT )];
          if ( _set_offscreen_rendering_flag != -1 ){
            shirt_renderers[i].updateWhenOffscreen = (1 == _set_offscreen_rendering_flag);
          }
        }
      }
      if ( null != pants_renderers && null != pants_mat_indexes ){
        for( int i = 0; i < pants_renderers.Length; i++ ){
          if ( null != pants_renderers[i].materials[pants_mat_indexes[i]].mainTexture ){
            pants_renderers[i].materials[pants_mat_indexes[i]].mainTexture = null;
          }
          pants_renderers[i].materials[pants_mat_indexes[i]].mainTexture = _textures[System.Convert.ToInt32( PlayerModelTextureManager.E_KIND.PANTS )];
          if ( _set_offscreen_rendering_flag != -1 ){
            pants_renderers[i].updateWhenOffscreen = (1 == _set_offscreen_rendering_flag);
          }
        }
      }
      if ( null != socks_renderers && null != socks_mat_indexes ){
        for( int i = 0; i < socks_renderers.Length; i++ ){
          if( null != socks_renderers[i].materials[socks_mat_indexes[i]].mainTexture ){
            socks_renderers[i].materials[socks_mat_indexes[i]].mainTexture = null;
          }
          socks_renderers[i].materials[socks_mat_indexes[i]].mainTexture = _textures[System.Convert.ToInt32( PlayerModelTextureManager.E_KIND.SOCKS )];
          if ( _set_offscreen_rendering_flag != -1 ){
            socks_renderers[i].updateWhenOffscreen = (1 == _set_offscreen_rendering_flag);
          }
        }
      }
      if ( null != shoes_renderers && null != shoes_mat_indexes ){
        for( int i = 0; i < shoes_renderers.Length; i++ ){
          if( null != shoes_renderers[i].materials[shoes_mat_indexes[i]].mainTexture ){
            shoes_renderers[i].materials[shoes_mat_indexes[i]].mainTexture = null;
          }
          shoes_renderers[i].materials[shoes_mat_indexes[i]].mainTexture = _textures[System.Convert.ToInt32( PlayerModelTextureManager.E_KIND.SHOES )];
          if ( _set_offscreen_rendering_flag != -1 ){
            shoes_renderers[i].updateWhenOffscreen = (1 == _set_offscreen_rendering_flag);
          }
        }
      }
      if ( null != hand_renderers && null != hand_mat_indexes ){
        for( int i = 0; i < hand_renderers.Length; i++ ){
          if( null != hand_renderers[i].materials[hand_mat_indexes[i]].mainTexture ){
            hand_renderers[i].materials[hand_mat_indexes[i]].mainTexture = null;
          }
          hand_renderers[i].materials[hand_mat_indexes[i]].mainTexture = _textures[System.Convert.ToInt32( PlayerModelTextureManager.E_KIND.HAND )];
          if ( _set_offscreen_rendering_flag != -1 ){
            hand_renderers[i].updateWhenOffscreen = (1 == _set_offscreen_rendering_flag);
          }
        }
      }
    }
  }

  /// <summary>
  /// Puts one texture on the first material of every cached renderer, ignoring part names and any
  /// other material slots; the flag follows the same -1 / 1 / other rule as SetTextures.
  /// </summary>
  public void SetTexture( Texture2D _texture, int _set_offscreen_rendering_flag = -1 )
  {
    // レンダラの配列が設定されていない場合は、プレイヤーのレンダラをすべて取得する
    if ( renderers == null || renderers.Length == 0 ){
      if ( null != player_root ){
        renderers = player_root.GetComponentsInChildren<SkinnedMeshRenderer>();
      }
    }

    // Still null here only when the cache was empty and player_root is unset; in that case nothing
    // changes.
    if ( null != renderers ){
      for( int i = 0; i < renderers.Length; i++ ){
        if ( null != renderers[i].material.mainTexture ){
          renderers[i].material.mainTexture = null;
        }

        renderers[i].material.mainTexture = _texture;

        if ( _set_offscreen_rendering_flag != -1 ){
          renderers[i].updateWhenOffscreen = (1 == _set_offscreen_rendering_flag);
        }
      }

    }
  }


  /// <summary>
  /// Replaces the shader on the first material of every cached renderer, filling the cache from
  /// player_root first when it is empty.
  /// </summary>
  public void SetShader( Shader _shader )
  {
    // レンダラの配列が設定されていない場合は、プレイヤーのレンダラをすべて取得する
    if ( renderers == null || renderers.Length == 0 ){
      if ( null != player_root ){
        renderers = player_root.GetComponentsInChildren<SkinnedMeshRenderer>();
      }
    }

    if ( null != renderers ){
      for( int i = 0; i < renderers.Length; i++ ){
        if ( null != renderers[i].material.shader ){
          renderers[i].material.shader = null;
        }

        renderers[i].material.shader = _shader;
      }

    }
  }


  /// <summary>
  /// The pedestal kind picks both the material slot and the texture: if pedestal_mat_indexes[TOP]
  /// were 2, material slot 2 would receive _textures[TOP]; SIDE works the same way.
  /// </summary>
  public void SetTexturesForPedestal( Texture2D[] _textures )
  {
    if( null != pedestal_renderer && null != pedestal_mat_indexes ) {
      if( null != pedestal_renderer.materials[pedestal_mat_indexes[System.Convert.ToInt32( PlayerModelTextureManager.E_PEDESTAL_KIND.TOP)]].mainTexture ){
        pedestal_renderer.materials[pedestal_mat_indexes[System.Convert.ToInt32( PlayerModelTextureManager.E_PEDESTAL_KIND.TOP)]].mainTexture = null;
      }
      pedestal_renderer.materials[pedestal_mat_indexes[System.Convert.ToInt32( PlayerModelTextureManager.E_PEDESTAL_KIND.TOP)]].mainTexture = _textures[System.Convert.ToInt32( PlayerModelTextureManager.E_PEDESTAL_KIND.TOP )];

      if( null != pedestal_renderer.materials[pedestal_mat_indexes[System.Convert.ToInt32( PlayerModelTextureManager.E_PEDESTAL_KIND.SIDE)]].mainTexture ){
        pedestal_renderer.materials[pedestal_mat_indexes[System.Convert.ToInt32( PlayerModelTextureManager.E_PEDESTAL_KIND.SIDE)]].mainTexture = null;
      }
      pedestal_renderer.materials[pedestal_mat_indexes[System.Convert.ToInt32( PlayerModelTextureManager.E_PEDESTAL_KIND.SIDE)]].mainTexture = _textures[System.Convert.ToInt32( PlayerModelTextureManager.E_PEDESTAL_KIND.SIDE )];
    }
  }
}
