/*
 * Runs one player slot box. Title sprites and colours set in the inspector are copied into arrays
 * indexed by SelectBoxStyle. SetBoxStyle then picks one pair, tints the frame with the colour and
 * remembers the title for later. Start or Init must run before SetBoxStyle does anything, because
 * they fill those arrays and hide every title, the speech bubble and the mask. SetScreenUI shows
 * the remembered title and switches the BoxCollider for each screen mode. SetInvisible sets a flag
 * after which SetBoxStyle and SetScreenUI return at once.
 */
using UnityEngine;

public class IKB_SelectBox : MonoBehaviour
{
	/// <summary>
	/// Values run from GK = 0 to FW = 10, so each value except SelectBoxStyleNone can be used
	/// directly as an index into boxTitleArray and boxColorArray.
	/// </summary>
	public enum SelectBoxStyle : int
	{
		SelectBoxStyleNone = -1, // 無し
		SelectBoxStyleGK, // GK
		SelectBoxStyleCB, // CB
		SelectBoxStyleLSB, // LSB
		SelectBoxStyleRSB, // RSB
		SelectBoxStyleDMF, // DMF
		SelectBoxStyleRMF, // RMF
		SelectBoxStyleLMF, // LMF
		SelectBoxStyleOMF, // OMF
		SelectBoxStyleLWG, // LWG
		SelectBoxStyleRWG, // RWG
		SelectBoxStyleFW, // FW
		
		/// <summary>
		/// Equals 11, the number of real styles, and is used as the length of both lookup arrays;
		/// SelectBoxStyleNone (-1) is not counted.
		/// </summary>
		SelectBoxStyleMax,
	};
	
	/**
	 * 登録されているスタイルに応じた背景画像する場合
	 */

	// 登録位置が「GK」の場合
	public UISprite boxTitleTourokuGK;

	// 登録位置が「CB」の場合
	public UISprite boxTitleTourokuCB;

	// 登録位置が「LSB」の場合
	public UISprite boxTitleTourokuLSB;

	// 登録位置が「RSB」の場合
	public UISprite boxTitleTourokuRSB;

	// 登録位置が「DMF」の場合
	public UISprite boxTitleTourokuDMF;

	// 登録位置が「RMF」の場合
	public UISprite boxTitleTourokuRMF;

	// 登録位置が「LMF」の場合
	public UISprite boxTitleTourokuLMF;

	// 登録位置が「OMF」の場合
	public UISprite boxTitleTourokuOMF;

	// 登録位置が「LWG」の場合
	public UISprite boxTitleTourokuLWG;

	// 登録位置が「RWG」の場合
	public UISprite boxTitleTourokuRWG;

	// 登録位置が「FW」の場合
	public UISprite boxTitleTourokuFW;

	// 登録位置が「GK」の場合
	public Color boxColorTourokuGK = new Color( 1.00f, 0.30196078f, 0.76862746f, 1.0f );

	// 登録位置が「CB」の場合
	public Color boxColorTourokuCB = new Color( 0.1019608f, 0.60784316f, 0.99607843f, 1.0f );

	// 登録位置が「LSB」の場合
	public Color boxColorTourokuLSB = new Color( 0.1019608f, 0.60784316f, 0.99607843f, 1.0f );

	// 登録位置が「RSB」の場合
	public Color boxColorTourokuRSB = new Color( 0.1019608f, 0.60784316f, 0.99607843f, 1.0f );

	// 登録位置が「DMF」の場合
	public Color boxColorTourokuDMF = new Color( 0.99607843f, 0.49803922f, 0.00f, 1.0f );

	// 登録位置が「RMF」の場合
	public Color boxColorTourokuRMF = new Color( 0.99607843f, 0.49803922f, 0.00f, 1.0f );

	// 登録位置が「LMF」の場合
	public Color boxColorTourokuLMF = new Color( 0.99607843f, 0.49803922f, 0.00f, 1.0f );

	// 登録位置が「OMF」の場合
	public Color boxColorTourokuOMF = new Color( 0.99607843f, 0.49803922f, 0.00f, 1.0f );

	// 登録位置が「LWG」の場合
	public Color boxColorTourokuLWG = new Color( 0.30196078f, 0.90196078f, 0.00f, 1.0f );

	// 登録位置が「RWG」の場合
	public Color boxColorTourokuRWG = new Color( 0.30196078f, 0.90196078f, 0.00f, 1.0f );

	// 登録位置が「FW」の場合
	public Color boxColorTourokuFW = new Color( 0.30196078f, 0.90196078f, 0.00f, 1.0f );

	// 枠背景
	public UISprite boxFrame;

	// 下げマスク
	public GameObject maskSprite;

	// フキダシ制御クラス
	public IKB_Fukidashi fukidashi;

	/// <summary>
	/// Colour of the current style, set by SetBoxStyle. SetInvisible reuses its RGB with alpha 0.
	/// Before any style is chosen it is the default Color, all zeros.
	/// </summary>
	private Color boxColor;

	/// <summary>
	/// Title sprite of the current style; SetBoxStyle hides it before switching, and the Touroku
	/// screen mode shows it.
	/// </summary>
	private UISprite boxTitle;

	private UITable parentTable;
	/// <summary>
	/// Amount taken off the parent table's horizontal padding while a player is dragged and added
	/// back on drop; SetPadding changes it.
	/// </summary>
	private float paddingX = 0.8f;

	/// <summary>
	/// Filled in SelectBoxStyle order by InitBoxTitles and InitBoxColors; slots whose inspector
	/// field is empty stay null.
	/// </summary>
	private UISprite[] boxTitleArray;
	private Color[] boxColorArray;

	// 選手欄非表示（招待された状態を表示）
	private bool isInvisible;


	void Start()
	{
		// Start and Init run the same steps, so Init can rebuild the lookups and reset the visuals
		// without waiting for Start.
		InitBoxTitles();
		InitBoxColors();
		InitFukidashi();
		InitPlayerMask();
		ActivtateAllTitles(false);
	}

	void Update()
	{
		
	}

	public void Init()
	{
		InitBoxTitles();
		InitBoxColors();
		InitFukidashi();
		InitPlayerMask();
		ActivtateAllTitles(false);
	}

	private void InitBoxTitles()
	{
		// The array is created only once; a second call reuses it and only overwrites its entries
		// with the current field values.
		if (boxTitleArray == null)
		{
			boxTitleArray = new UISprite[(int)SelectBoxStyle.SelectBoxStyleMax];
		}
		boxTitleArray[(int)SelectBoxStyle.SelectBoxStyleGK] = boxTitleTourokuGK;
		boxTitleArray[(int)SelectBoxStyle.SelectBoxStyleCB] = boxTitleTourokuCB;
		boxTitleArray[(int)SelectBoxStyle.SelectBoxStyleLSB] = boxTitleTourokuLSB;
		boxTitleArray[(int)SelectBoxStyle.SelectBoxStyleRSB] = boxTitleTourokuRSB;
		boxTitleArray[(int)SelectBoxStyle.SelectBoxStyleDMF] = boxTitleTourokuDMF;
		boxTitleArray[(int)SelectBoxStyle.SelectBoxStyleRMF] = boxTitleTourokuRMF;
		boxTitleArray[(int)SelectBoxStyle.SelectBoxStyleLMF] = boxTitleTourokuLMF;
		boxTitleArray[(int)SelectBoxStyle.SelectBoxStyleOMF] = boxTitleTourokuOMF;
		boxTitleArray[(int)SelectBoxStyle.SelectBoxStyleLWG] = boxTitleTourokuLWG;
		boxTitleArray[(int)SelectBoxStyle.SelectBoxStyleRWG] = boxTitleTourokuRWG;
		boxTitleArray[(int)SelectBoxStyle.SelectBoxStyleFW] = boxTitleTourokuFW;
	}

	private void InitBoxColors()
	{
		if (boxColorArray == null)
		{
			boxColorArray = new Color[(int)SelectBoxStyle.SelectBoxStyleMax];
		}
		boxColorArray[(int)SelectBoxStyle.SelectBoxStyleGK] = boxColorTourokuGK;
		boxColorArray[(int)SelectBoxStyle.SelectBoxStyleCB] = boxColorTourokuCB;
		boxColorArray[(int)SelectBoxStyle.SelectBoxStyleLSB] = boxColorTourokuLSB;
		boxColorArray[(int)SelectBoxStyle.SelectBoxStyleRSB] = boxColorTourokuRSB;
		boxColorArray[(int)SelectBoxStyle.SelectBoxStyleDMF] = boxColorTourokuDMF;
		boxColorArray[(int)SelectBoxStyle.SelectBoxStyleRMF] = boxColorTourokuRMF;
		boxColorArray[(int)SelectBoxStyle.SelectBoxStyleLMF] = boxColorTourokuLMF;
		boxColorArray[(int)SelectBoxStyle.SelectBoxStyleOMF] = boxColorTourokuOMF;
		boxColorArray[(int)SelectBoxStyle.SelectBoxStyleLWG] = boxColorTourokuLWG;
		boxColorArray[(int)SelectBoxStyle.SelectBoxStyleRWG] = boxColorTourokuRWG;
		boxColorArray[(int)SelectBoxStyle.SelectBoxStyleFW] = boxColorTourokuFW;
	}

	private void InitFukidashi()
	{
		if (fukidashi == null)
		{
			// When no bubble is assigned in the inspector, the first IKB_Fukidashi found on this
			// object or its children is used; if none exists, the bubble calls elsewhere do
			// nothing.
			fukidashi = this.gameObject.GetComponentInChildren<IKB_Fukidashi>();
		}
		if (fukidashi != null)
		{
			fukidashi.Hide();
		}
	}

	/**
	 * 選手欄マスクの初期化
	 */
	private void InitPlayerMask()
	{
		if (maskSprite != null)
		{
			maskSprite.SetActive(false);
		}
	}

	/**
	 * 全てのスタイルを指定して有効にする
	 * (初期化用)
	 */
	private void ActivtateAllTitles(bool activate)
	{
		// Reads boxTitleArray, so InitBoxTitles must run first; null entries are skipped.
		foreach (UISprite title in boxTitleArray)
		{
			if (null != title)
			{
				title.gameObject.SetActive(activate);
			}
		}
	}
	
	/**
	 * BoxColliderの有効無効指定
	 */
	public void SetActiveBoxCollider(bool active)
	{
		// Boxes without a BoxCollider are left unchanged.
		BoxCollider box = this.gameObject.GetComponent<BoxCollider>();
		if (box)
		{
			box.enabled = active;
		}
	}

	/**
	 * paddingの指定（横座標）
	 * @param x x座標。負の値で左に寄ります。
	 */
	public void SetPadding(float x)
	{
		paddingX = x;
	}

	public void SetParentTable(UITable table)
	{
		parentTable = table;
	}
	
	/// <summary>
	/// Makes the slot see-through without deactivating it: the collider is switched off, and the
	/// frame and title keep their RGB but get alpha 0. For example, a CB box keeps its colour
	/// values but with alpha 0. The isInvisible flag set at the end cannot be cleared by any method
	/// here.
	/// </summary>
	public void SetInvisible()
	{
		SetActiveBoxCollider(false);

		var color = boxColor;
		color.a = 0;

		// 枠背景
		if (boxFrame != null)
		{
			UISprite sprite = boxFrame.GetComponent<UISprite>();
			if (sprite != null)
			{
				sprite.color = color;
			}
		}

		// title
		if (boxTitle != null)
		{
			UISprite sprite = boxTitle.GetComponent<UISprite>();
			if (sprite != null)
			{
				sprite.color = color;
			}
		}
		
		// 下げマスク
		if (maskSprite != null)
		{
			maskSprite.SetActive(false);
		}

		// ハイライトを非表示
		IKB_DragDropHighlight dragDropHighlight = GetComponent<IKB_DragDropHighlight>();
		dragDropHighlight.HideHighlight();
		
		isInvisible = true;
	}

	/**
	 * 選手欄非表示（招待された状態を表示）
	 */
	public bool IsInvisible ()
	{
		return isInvisible;
	}

	/**
	 * BoxStyleの指定
	 */
	public void SetBoxStyle(SelectBoxStyle style)
	{
		if (isInvisible)
		{
			return;
		}

		// すべてのタイトルを非表示にする
		if (boxTitle)
		{
			// Hides the title of the previous style; the new title is not shown here, only when
			// SetScreenUI receives Touroku.
			boxTitle.gameObject.SetActive(false);
		}

		// 初期化されていない場合は何もしない
		if (boxTitleArray == null || boxColorArray == null)
		{
			// Leaves boxTitle unset and the frame untouched when the box has not been initialised
			// yet.
			return;
		}
		
		// Keeps the index inside the arrays. SelectBoxStyleNone (-1) clamps to 0, so it gives the
		// GK title and colour, and SelectBoxStyleMax (11) clamps to 10, FW.
		int index = Mathf.Clamp((int)style, 0, (int)SelectBoxStyle.SelectBoxStyleMax - 1);
		boxTitle = boxTitleArray[index];
		boxColor = boxColorArray[index];
		
		// Only the frame is tinted; the title keeps its own sprite colour until SetInvisible
		// changes it.
		boxFrame.color = boxColor;

		return;
	}

	/**
	 * 画面モードに合せて変更するUI
	 */
	public void SetScreenUI(IKB_MainSetting.ScreenMode screenMode)
	{
		if (isInvisible)
		{
			return;
		}

		// Modes without a case leave the collider and titles as they are.
		switch (screenMode)
		{
		case IKB_MainSetting.ScreenMode.None:
			SetActiveBoxCollider(false);
			break;

		// 売却
		case IKB_MainSetting.ScreenMode.Baikyaku:
			SetActiveBoxCollider(true);
			break;

		// 育成
		case IKB_MainSetting.ScreenMode.Ikusei:
			SetActiveBoxCollider(true);
			break;

		// 覚醒
		case IKB_MainSetting.ScreenMode.Kakusei:
			// ポジションヘルプを全て非表示
			if (null != boxTitleTourokuFW)
			{
				// Each title field is hidden directly rather than through boxTitleArray, so this
				// case works even if the arrays were never built.
				boxTitleTourokuFW.gameObject.SetActive(false);
			}
			if (null != boxTitleTourokuGK)
			{
				boxTitleTourokuGK.gameObject.SetActive(false);
			}
			if (null != boxTitleTourokuCB)
			{
				boxTitleTourokuCB.gameObject.SetActive(false);
			}
			if (null != boxTitleTourokuLSB)
			{
				boxTitleTourokuLSB.gameObject.SetActive(false);
			}
			if (null != boxTitleTourokuRSB)
			{
				boxTitleTourokuRSB.gameObject.SetActive(false);
			}
			if (null != boxTitleTourokuDMF)
			{
				boxTitleTourokuDMF.gameObject.SetActive(false);
			}
			if (null != boxTitleTourokuRMF)
			{
				boxTitleTourokuRMF.gameObject.SetActive(false);
			}
			if (null != boxTitleTourokuLMF)
			{
				boxTitleTourokuLMF.gameObject.SetActive(false);
			}
			if (null != boxTitleTourokuOMF)
			{
				boxTitleTourokuOMF.gameObject.SetActive(false);
			}
			if (null != boxTitleTourokuLWG)
			{
				boxTitleTourokuLWG.gameObject.SetActive(false);
			}
			if (null != boxTitleTourokuRWG)
			{
				boxTitleTourokuRWG.gameObject.SetActive(false);
			}
			SetActiveBoxCollider(false);
			break;

		// 登録
		case IKB_MainSetting.ScreenMode.Touroku:

			// ポジション
			if (boxTitle)
			{
				// Shows whatever title the last SetBoxStyle picked; if SetBoxStyle has not run
				// with built arrays, boxTitle is null and nothing is shown.
				boxTitle.gameObject.SetActive(true);
			}
			SetActiveBoxCollider(true);
			break;

		// スキル習得
		case IKB_MainSetting.ScreenMode.SkillSyuutoku:
			SetActiveBoxCollider(true);
			break;
		}
	}

	/* 
	 * UIの表示登録非表示ドラッグを検知、UIの属性を更新する
	 * */
	private void OnDragSelectPlayer(GameObject player)
	{
		// Starts the DRAG highlight on this box's IKB_DragDropHighlight while a player is dragged.
		IKB_DragDropHighlight dragDropHighlight = GetComponent<IKB_DragDropHighlight>();
		dragDropHighlight.ShowHighlight(IKB_DragDropHighlight.HighlightDragEventType.DRAG);

		// 選手先頭アイテムの場合 areaBox paddingX補正
		if (parentTable)
		{
			// A drag lowers the table's horizontal padding by paddingX (0.8 by default), and the
			// drop gives it back. For example, a padding of 10 is 9.2 while a player is dragged.
			parentTable.padding.x = parentTable.padding.x - paddingX;
			parentTable.repositionNow = true;
		}
	}

	private void OnDropSelectPlayer(GameObject player)
	{
		IKB_DragDropHighlight dragDropHighlight = GetComponent<IKB_DragDropHighlight>();
		dragDropHighlight.HideHighlight();

		if (parentTable)
		{
			// Undoes the subtraction made on drag, so the table only returns to its first padding
			// if each drag is followed by exactly one drop with the same paddingX.
			parentTable.padding.x = parentTable.padding.x + paddingX;
			parentTable.repositionNow = true;
		}
	}

	private bool IsDroppableSelectPlayer(GameObject dropObject, GameObject srcContainer, GameObject dstContainer)
	{
		bool isDroppable = true;

		return isDroppable;
	}

	public void ShowDragDropHighlight(IKB_DragDropHighlight.HighlightDragEventType eventType)
	{
		IKB_DragDropHighlight dragDropHighlight = GetComponent<IKB_DragDropHighlight>();
		dragDropHighlight.enabled = true;
		dragDropHighlight.ShowHighlight(eventType);
	}

	public void HideDragDropHighlight()
	{
		IKB_DragDropHighlight dragDropHighlight = GetComponent<IKB_DragDropHighlight>();
		dragDropHighlight.HideHighlight();
		dragDropHighlight.enabled = false;
	}

	public void DispHighLite(bool _disp)
	{
		IKB_DragDropHighlight dragDropHighlight = GetComponent<IKB_DragDropHighlight>();
		dragDropHighlight.DispHighLiteObjects(_disp);
	}
	
	// 選手削除
	public void DeleteBoxContents()
	{
		IKB_IconPlayer iconPlayer = GetComponentInChildren<IKB_IconPlayer>();
		if (iconPlayer != null)
		{
			GameObject iconPlayerObj = iconPlayer.gameObject;
			// DestroyImmediate removes the icon at once, so an IsEmpty call straight afterwards
			// already returns true; with a deferred Destroy the icon would still be found until
			// the end of the frame.
			GameObject.DestroyImmediate(iconPlayerObj);
		}

		// ハイライトを非表示
		IKB_DragDropHighlight highlight = GetComponent<IKB_DragDropHighlight>();
		if (null != highlight)
		{
			highlight.HideHighlight();
		}
	}
	
	// BoxColliderの有効無効を指定
	public void EnableBoxCollider (bool enable)
	{
		BoxCollider collider = gameObject.GetComponent<BoxCollider>();
		if (collider)
		{
			collider.enabled = enable;
		}
	}
	
	// boxが空かどうか
	public bool IsEmpty()
	{
		// The box counts as filled when any IKB_IconPlayer exists on this object or its children.
		IKB_IconPlayer iconPlayer = GetComponentInChildren<IKB_IconPlayer>();
		bool result = (iconPlayer == null);
		return result;
	}

	/**
	 * 吹き出しを表示する
	 */
	public void ShowFukidashi()
	{
		// The bubble is only shown for a box that holds a player icon; an empty box leaves it as
		// it is.
		if (fukidashi != null && IsEmpty() == false)
		{
			fukidashi.Show();
		}
	}

	/**
	 * 吹き出しを非表示にする
	 */
	public void HideFukidashi()
	{
		if (fukidashi != null)
		{
			fukidashi.Hide();
		}
	}

	/**
	 * 選手欄のマスクを表示する
	 */
	public void ShowMask()
	{
		if (maskSprite != null)
		{
			maskSprite.SetActive(false);
		}
	}

	/**
	 * 選手欄のマスクを非表示にする
	 */
	public void HideMask()
	{
		if (maskSprite != null)
		{
			maskSprite.SetActive(true);
		}
	}

}
