/*
 * One pulldown row: a click sends its index to the window, and a press turns the row white on
 * blue, reverting to black on clear.
 */
using UnityEngine;

/// <summary>
/// プルダウンリストの項目情報
/// </summary>
public class PulldownListItem : MonoBehaviour {

	public int index;
	public PulldownWindow pulldownWindow;
	public UILabel label;
    public UISprite background;

    void Start()
    {

    }

    void Update()
    {

    }

    void OnClick()
    {
       pulldownWindow.SelectItem( index );
    }

    void OnPress( bool isDown )
    {
        label.color = isDown ? Color.white : Color.black;
        background.color = ( isDown ) ? Color.blue : Color.clear;
    }
}
