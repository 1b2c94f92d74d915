using UnityEngine;

/// <summary>
/// Base for screen UI managers; the virtual senders are no-ops that subclasses override.
/// </summary>
public class UIManagerBase : MonoBehaviour
{
	
	/// <summary>
	/// UIMessageガード
	/// </summary>
	public GameObject mGoUiMessageReceiver = null;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// オペレーション送信
	/// </summary>
	/// <param name='operation'>
	/// Operation.
	/// </param>
    public virtual  void    SendOperation(UICommon.E_OPERATION operation)
    {
    }

	/// <summary>
	/// 交代情報送信
	/// </summary>
	/// <param name='from'>
	/// From.
	/// </param>
	/// <param name='to'>
	/// To.
	/// </param>
    public  virtual void    SendMemberChangeRequest(UICommon.S_MEMBER from, UICommon.S_MEMBER to)
    {
    }
	
	/// <summary>
	/// 引右スライドページ開閉
	/// </summary>
	/// <param name='dragable_panel'>
	/// Dragable_panel.
	/// </param>
    public	virtual void	ChangeDragablePanelPage(GameObject dragable_panel)
    {
    }
}
