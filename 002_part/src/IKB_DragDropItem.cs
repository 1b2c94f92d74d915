/*
 * Player icon item that turns long taps and clicks into the onTapPlayerIcon and onTapItem
 * callbacks, passing its own GameObject. Awake hands this GameObject and the handler name
 * "OnLongTap" to the inherited Init. Both handlers do nothing while IKB_MainSetting.IsFinishing is
 * set or the static is_enable_drag is false.
 */
using UnityEngine;

[AddComponentMenu("BelvoTia!/Drag and Drop Item 2D")]
public class IKB_DragDropItem : PLayerIconColliderSimple
{
	public enum ItemDragEventType {
		NONE = -1,
		DRAG,
		DROP,
		HOVER,
		SWAP,
		TAP
	};
    /// <summary>
    /// Because this is static, one assignment gates tap handling on every item at once.
    /// </summary>
    public static bool is_enable_drag = true;

	// player icon events
	public delegate void OnTapPlayerIcon(GameObject item);
	public delegate void OnTapItem(GameObject item);

	public OnTapPlayerIcon onTapPlayerIcon;
	public OnTapItem onTapItem;

	// ドラッグ＆ドロップを有効にするのは、1件づつ
	public bool enableDrag = true;
	public bool enableDrop = true;
	public bool enableHover = true;
	public bool enableSwap = true;
    public bool enableTap  = true;

	// items container events
	public IKB_DragDropContainer dragContainer;
	public IKB_DragDropContainer dropContainer;
	public IKB_DragDropContainer hoverContainer;
	public IKB_DragDropContainer swapContainer;
    public IKB_DragDropContainer tapContainer;

	private Vector2 lastDragDelta;
	private GameObject dropObject;

	public IKB_DragDropItem hoverItem;
    /// <summary>
    /// PlayerIconChildでlongtapが発生したらここでイベントをトリガする
    /// </summary>
    void Awake() {
        this.Init(0, this.gameObject, true, "OnLongTap", false);
    }
	public void ResetParent(IKB_TeamPanel teamPanel)	// IKB_FormationObserverから呼出し
	{

	}

	public void InitParent()	// IKB_FormationObserverから呼出し
	{
		
	}
    /// <summary>
    /// 子供から丸投げ
    /// </summary>
    /// <param name="_player_mng_id"></param>
    void OnLongTap(long _player_mng_id)
    {
        if (IKB_MainSetting.IsFinishing)
            return;

        if (is_enable_drag == false)
            return;

        // The id passed in is not used; the callback receives this item's GameObject.
        if(onTapPlayerIcon != null)
        {
            onTapPlayerIcon( this.gameObject);
        }
    }


    void OnClick()
    {
        if (IKB_MainSetting.IsFinishing)
            return;

        if (is_enable_drag == false)
            return;

        // Clicks are dropped while the inherited is_long_tapped flag is set, so a long tap is not
        // also reported as a tap.
        if (is_long_tapped)
            return;

        if(onTapItem != null)
        {
            // The OK sound plays only when a tap callback is assigned.
            SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);

            onTapItem    ( this.gameObject);
        }
    }
}
