/*
 * Manages drag-drop highlight sprites, keeping one sprite, colour, animate flag and sync object
 * per event type in arrays indexed by HighlightDragEventType, with at most one highlight shown at
 * a time. ShowHighlight hides the current highlight, selects the new type through
 * SetHighlightType, then activates its sprite at full alpha. While a sync object is bound, Update
 * copies the alpha of that object's UISprite onto the highlight every frame, overriding
 * SetHighlightAlpha. HideHighlight deactivates the sprite and unbinds both.
 */
using UnityEngine;

public class IKB_DragDropHighlight : MonoBehaviour {

	/// <summary>
	/// NONE (-1) marks that no highlight is active; MAX (4) sizes the arrays and is rejected by
	/// SetHighlightType.
	/// </summary>
	public enum HighlightDragEventType {
		NONE = -1,
		DRAG,
		DROP,
		HOVER,
		SWAP,
		MAX
	};

	public UISprite dragHighlightSprite;
	public Color dragHighlightColor;
	public bool dragHighlightAnimate;
	public GameObject dragHighlightSyncObj;

	public UISprite dropHighlightSprite;
	public Color dropHighlightColor;
	public bool dropHighlightAnimate;
	public GameObject dropHighlightSyncObj;

	public UISprite hoverHighlightSprite;
	public Color hoverHighlightColor;
	public bool hoverHighlightAnimate;
	public GameObject hoverHighlightSyncObj;

	public UISprite swapHighlightSprite;
	public Color swapHighlightColor;
	public bool swapHighlightAnimate;
	public GameObject swapHighlightSyncObj;

	public GameObject HighlightObjectRoot;

	private UISprite	highlightSprite;
	private Color		highlightColor;
	private float		highlightAlpha;
	private GameObject	highlightSyncObj;
	private HighlightDragEventType highlightType;

	private UISprite[] spriteArray;
	private Color[] colorArray;
	private bool[] animateArray;
	private GameObject[] syncObjArray;

	// Use this for initialization
	void Start () {
		Init();
	}
	
	// Update is called once per frame
	void Update () {
		// Both must be set, so a type with no sprite has nothing to sync.
		if ( highlightSprite != null && highlightSyncObj != null ) {
			highlightSprite.alpha = highlightSyncObj.gameObject.GetComponent<UISprite>().alpha;
		}
	}

	/// <summary>
	/// The arrays are allocated once and refilled from the inspector fields on each call.
	/// highlightType is reset to NONE, but a sprite that is currently shown stays active.
	/// </summary>
	public void Init()
	{
		if ( spriteArray == null ) {
			spriteArray = new UISprite[(int)HighlightDragEventType.MAX];
		}
		spriteArray[(int)HighlightDragEventType.DRAG] = dragHighlightSprite;
		spriteArray[(int)HighlightDragEventType.DROP] = dropHighlightSprite;
		spriteArray[(int)HighlightDragEventType.HOVER] = hoverHighlightSprite;
		spriteArray[(int)HighlightDragEventType.SWAP] = swapHighlightSprite;

		if ( colorArray == null ) {
			colorArray = new Color[(int)HighlightDragEventType.MAX];
		}
		colorArray[(int)HighlightDragEventType.DRAG] = dragHighlightColor;
		colorArray[(int)HighlightDragEventType.DROP] = dropHighlightColor;
		colorArray[(int)HighlightDragEventType.HOVER] = hoverHighlightColor;
		colorArray[(int)HighlightDragEventType.SWAP] = swapHighlightColor;

		if ( animateArray == null ) {
			animateArray = new bool[(int)HighlightDragEventType.MAX];
		}
		animateArray[(int)HighlightDragEventType.DRAG] = dragHighlightAnimate;
		animateArray[(int)HighlightDragEventType.DROP] = dropHighlightAnimate;
		animateArray[(int)HighlightDragEventType.HOVER] = hoverHighlightAnimate;
		animateArray[(int)HighlightDragEventType.SWAP] = swapHighlightAnimate;

		highlightType = HighlightDragEventType.NONE;

		if ( syncObjArray == null ) {
			syncObjArray = new GameObject[(int)HighlightDragEventType.MAX];
		}
		syncObjArray[(int)HighlightDragEventType.DRAG] = dragHighlightSyncObj;
		syncObjArray[(int)HighlightDragEventType.DROP] = dropHighlightSyncObj;
		syncObjArray[(int)HighlightDragEventType.HOVER] = hoverHighlightSyncObj;
		syncObjArray[(int)HighlightDragEventType.SWAP] = swapHighlightSyncObj;
	}

	// select drag drop event type of highlight
	public void SetHighlightType( HighlightDragEventType eventType )
	{
		// This indexes spriteArray, so Init must have run first. NONE and MAX fail the range check
		// and leave the selection unchanged.
		if ( (int)eventType >= 0 && (int)eventType < (int)HighlightDragEventType.MAX ) {
			highlightType = eventType;
			highlightSprite = spriteArray[(int)eventType];
			if ( highlightSprite != null ) {
				highlightSprite.color = colorArray[(int)eventType];
			}
			highlightSyncObj = syncObjArray[(int)eventType];
		}
	}

	// show highlight before drag/drop
	public void ShowHighlight( HighlightDragEventType eventType )
	{
		if ( spriteArray == null ) {
			Init();
		}

		// do nothing if event type is to be showed is already type
		if ( eventType == highlightType ) {
			return;
		}

		// hide current highlight
		HideHighlight();

		// select highlight
		SetHighlightType( eventType );
		if ( highlightSprite != null ) {
			highlightSprite.gameObject.SetActive( true );
			highlightSprite.alpha = 1.0f;
		}
	}

	// hide highlight after drag/drop
	public void HideHighlight()
	{
		// reset highlight usage
		highlightType = HighlightDragEventType.NONE;

		// enable/disable UI object
		if ( highlightSprite != null ) {
			highlightSprite.gameObject.SetActive( false );
			highlightSprite.alpha = 0;
			highlightSprite = null;

			// unbind selected highlight object
			highlightSyncObj = null;
		}
	}

	// set current highlight alpha
	public void SetHighlightAlpha( float alpha ) {
		highlightAlpha = alpha;
		// The stored value reaches only a selected sprite, and a bound sync object overwrites it
		// on the next Update.
		if ( highlightSprite != null ) {
			highlightSprite.alpha = highlightAlpha;
		}
	}

    // highlightオブジェクトを描画するかどうか
    public void DispHighLiteObjects( bool _disp )
    {
        // Toggles the whole highlight root, whichever highlight type is selected.
        if ( null != HighlightObjectRoot )
        {
            HighlightObjectRoot.SetActive(_disp);
        }
    }
}
