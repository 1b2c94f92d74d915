/*
 * Finds the "NoOneHere" child in Awake and hides it, after which ShowNoOneText shows or hides it
 * on request. Without that child both steps do nothing.
 */
using UnityEngine;

public class UI_PRP_MemberWindowClipAreaManager : MonoBehaviour 
{
    // 誰もいない系
    private GameObject go_no_one;

    void Awake()
    {
        Transform ts = null ;

        // The child is looked up only once, here, and the cached object is what ShowNoOneText
        // toggles.
        ts = this.transform.Find("NoOneHere");  // 二枠目.

        if( null != ts )
        {
            go_no_one = ts.gameObject;
        }

        // /////////////////////////////////
        // 非表示.
        // /////////////////////////////////
        if( null != go_no_one )
        {
            go_no_one.SetActive(false);
        }
    }

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    // 誰もいないのテキストを表示するかどうか.
    // 20130806追加.
    public void ShowNoOneText( bool _show )
    {
        if( null != go_no_one )
        {
            go_no_one.SetActive(_show);
        }
    }
}
