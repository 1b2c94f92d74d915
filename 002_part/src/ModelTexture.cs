/*
 * When this object is destroyed, it asks the model manager, if one exists, to drop this game
 * object.
 */
using UnityEngine;

public class ModelTexture : MonoBehaviour
{
  void OnDestroy()
  {
    if ( null != ModelManager.Instance ){
      ModelManager.Instance.DeleteModel( gameObject );
    }
  }
}
