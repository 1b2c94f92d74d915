/*
 * Gives the safe area as a screen-pixel Rect; GetSafeArea returns the full screen from the origin,
 * and both properties derive their values from that rect.
 */
using UnityEngine;

public class SafeArea : MonoBehaviour {
	// セーフエリアを取得
	public static Rect GetSafeArea () {
		float x = 0f;
		float y = 0f;
		float width = (float)Screen.width;
		float height = (float)Screen.height;
		return new Rect(x, y, width, height);
	}

	// Topエリアまでの距離
	public static float RangeFromTopToSafeArea {
		get {
			var rect = GetSafeArea();
			return Screen.height - ( rect.y + rect.height );
		}
	}

	// SafeAreaが存在するか
	public static bool ExistSafeArea {
		get {
			bool result = false;
			var rect = GetSafeArea();
			
			if( rect.x > 0f || rect.y > 0f ){
				result = true;
			}

			return result;
		}
	}
}
