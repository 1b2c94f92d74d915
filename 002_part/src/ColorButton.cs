/*
 * Palette color button: on touch it stores its colorId in the parent's ColorPalette and has the
 * scroll items redrawn for it.
 */
using UnityEngine;

public class ColorButton : MonoBehaviour {

    //クラブ限定 他に使用することは想定してない
    public int colorId;

	void Start () {
	
	}
	
	void Update () {
	
	}

    /**
     * 色ボタンを押したときの処理
     */
    private void TouchColorButton()
    {
        ColorPalette colorPalette = transform.parent.GetComponent<ColorPalette>();
        colorPalette.SelectColor = colorId;
        colorPalette.UpdateObject();
    }
}
