/*
 * Forwards Init and OnChangeSelection to the assigned UI_PRP_MemberPanelManager, doing nothing
 * when none is assigned.
 */
using UnityEngine;

public class UI_PRP_MemberWindowManager : MonoBehaviour 
{
    public UI_PRP_MemberPanelManager lower_panel;

    void Awake()
    {

    }

	void Start () 
    {
	}
	
	void Update () 
    {
	}

    public void Init()
    {
        if( null != this.lower_panel )
        {
            this.lower_panel.Init();
        }
    }

    // スタメン選択に切り替わった.
    public void OnChangeSelection()
    {
        if( null != this.lower_panel )
        {
            this.lower_panel.OnChangeSelection();
        }
    }
}
