/*
 * Sets up the member selection header. Awake initializes and refreshes the assigned
 * PlayerSelectionViewController, collects every UIButton on the "Button_TypeB" child, and starts
 * with them disabled.
 */
using UnityEngine;

public class UI_PRP_HeaderManager : MonoBehaviour 
{
    public PlayerSelectionViewController sel_view_ctrl ;
    
    // 編成ボタン.
    private UIButton[]              btn_order ;

    void Awake()
    {
        // 選択画面の設定.
        if( null != this.sel_view_ctrl )
        {
            this.sel_view_ctrl.Init();
        }

        this.SetSelectionView();

        Transform ts = this.transform.Find("Button_TypeB");
        if( null != ts )
        {
            this.btn_order = ts.gameObject.GetComponents<UIButton>();
        }

        // 編成ボタンを押せなくする.
        this.EnableOrderButton(false);
    }

    // _message_receiver is not used; like UI_HPL_HeaderManager.Init it refreshes the selection
    // view after the popup has sorted the list.
    public void Init( GameObject _message_receiver )
    {
        this.SetSelectionView();
    }

    // 編成ボタンの押下制御.
    public void EnableOrderButton( bool _b_enable )
    {
        // 押下可能か.
        if( null != this.btn_order )
        {
            // The last UIButton returned by GetComponents is treated as the back button and
            // toggled through isEnabled, while the others change only their colour through
            // UpdateColor, so the component order on the object matters. Without a Button_TypeB
            // child btn_order stays null and this call does nothing.
            for( int i = 0; i < this.btn_order.Length; i++ )
            {
                // back以外は第二引数をfalseにしないと、
                // 色が勝手に黒くなる.
                if( i != (this.btn_order.Length - 1) )
                {
                    this.btn_order[i].UpdateColor( _b_enable, false );
                }
                else
                {
                    // バックボタンのみ isEnabled を使用.
                    this.btn_order[i].isEnabled = _b_enable;
                }
            }
        }

    }

    public void SetSelectionView()
    {
        if( null != this.sel_view_ctrl )
        {
            this.sel_view_ctrl.SetSelectionView();
        }
    }
}
