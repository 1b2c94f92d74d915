/*
 * Builds two name-keyed lookup tables from the serialized clip lists at Awake and serves clips by
 * name, falling back to MotionABManager when the chosen table has no match.
 */
using UnityEngine;
using System.Collections.Generic;

public class MotionDataManager : MonoBehaviour
{
  // singleton
  private static MotionDataManager instance;
  public static MotionDataManager Instance { get { return instance; } }

  [SerializeField]
  private AnimationClip[] datas;
  private Dictionary<string, AnimationClip> clip_table;
  [SerializeField]
  private AnimationClip[] datas_for_figure;
  private Dictionary<string, AnimationClip> clip_table_for_figure;

  // Awake
  private void Awake()
  {
    clip_table = new Dictionary<string, AnimationClip>();
    // When two clips share a name, the first in the list wins and later ones are ignored.
    foreach (AnimationClip _clip in datas ){
      if( false == clip_table.ContainsKey( _clip.name ) ){
        clip_table.Add( _clip.name, _clip );
      }
    }

    clip_table_for_figure = new Dictionary<string, AnimationClip>();
    foreach (AnimationClip _clip in datas_for_figure ){
      if( false == clip_table_for_figure.ContainsKey( _clip.name ) ){
        clip_table_for_figure.Add( _clip.name, _clip );
      }
    }

    // Instance stays null until both tables are built.
    instance = this;
  }

  public AnimationClip GetClip( string clip_name, bool for_figure = false )
  {
    AnimationClip ret = null;

    if( for_figure ){
      if( clip_table_for_figure.ContainsKey( clip_name ) ){
        ret = clip_table_for_figure[ clip_name ];
      }
    }else{
      if( clip_table.ContainsKey( clip_name ) ){
        ret = clip_table[ clip_name ];
      }
    }

    // The fallback uses the name alone, so a clip missing from the figure table is looked up the
    // same way as any other.
    if ( null == ret ){
      ret = MotionABManager.Instance.GetAnimationClip( clip_name );
    }

    return ret;
  }
}
