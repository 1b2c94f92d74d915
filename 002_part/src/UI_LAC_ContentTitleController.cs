/*
 * Finds the two arrow sprites and the title label under this object in Awake. Init then places the
 * arrows on either side of the title's current width.
 */
using UnityEngine;

public class UI_LAC_ContentTitleController : MonoBehaviour {

	private GameObject go_arrow_L;
	private GameObject go_arrow_R;
	private UILabel    label_title;



	// Use this for initialization
	void Awake () {
		Transform tf = null;
		GameObject go;
		
		tf = transform.Find("Sprite_Arrow_L");
		if(null!=tf) go_arrow_L = tf.gameObject;
		tf = transform.Find("Sprite_Arrow_R");
		if(null!=tf) go_arrow_R = tf.gameObject;

		tf = transform.Find("Label_Title");
		if(null!=tf)  go = tf.gameObject; else go=null;
		if(null!=go)  label_title = go.GetComponent<UILabel>();
	}



	public void Init() {
		if(null!=label_title && null!=go_arrow_L && null!=go_arrow_R) {
			float w_title = label_title.transform.localScale.x * label_title.relativeSize.x;
			Vector3 v = go_arrow_L.transform.localPosition;
			// Each arrow sits half the title width plus 40 from the centre. For example, a label
			// x-scale of 20 times a relative width of 5 gives w_title 100, so the arrows go to x =
			// -90 and x = +90.
			v.x = ((w_title/2f)+40f)*-1;
			go_arrow_L.transform.localPosition = v;
			v = go_arrow_R.transform.localPosition;
			v.x = (w_title/2f)+40f;
			go_arrow_R.transform.localPosition = v;
		}
	}



}
