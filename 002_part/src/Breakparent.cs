using UnityEngine;

/// <summary>
/// パネルの破片. 有効にされると親(パネル)から離れ、しばらくして消える.
/// 飛ばし方は派生クラス(BreakparentUI など)や Rigidbody に任せる
/// </summary>
public class Breakparent : MonoBehaviour
{
	public float lifeTime = 2.0f;

	void OnEnable()
	{
		Transform parent = transform.parent;
		if (null != parent) {
			// 親と一緒に動かないよう、親の親につけ替える
			transform.parent = parent.parent;
		}
		Destroy(gameObject, lifeTime);
	}
}
