/*
 * Snaps a UIDraggablePanel to whole pages, each the width of the child UIGrid's cellWidth, and
 * uses SpringPanel for the motion. When a drag ends, OnDragFinished springs to the nearest page,
 * while ChangePage springs one page from the current one. is_moving blocks new moves until the
 * spring finishes, and onFinishSpring then receives the page that was reached.
 */
using UnityEngine;

/// <summary>
/// 1ページ = グリッドのセル幅 のページ送りスクロール. ドラッグを離すと近いページに合わせ、
/// ChangePage で左右に1ページ送る. is_rotate なら端の先 (-1, ページ数) へも送れる(呼び出し側で巻き戻す)
/// </summary>
public class FittingScrollPanel : MonoBehaviour
{
	public enum E_DIRECTION
	{
		LEFT,	// 前のページ
		RIGHT,	// 次のページ
	}

	public delegate void OnFinishSpring(int _new_page_index);
	public OnFinishSpring onFinishSpring;

	public bool is_rotate = false;
	public float strength = 8f;

	private bool is_moving = false;

	void Start()
	{
		UIDraggablePanel drag_panel = GetComponent<UIDraggablePanel>();
		if (null != drag_panel) {
			drag_panel.onDragFinished = OnDragFinished;
		}
	}

	private UIGrid Grid
	{
		get { return GetComponentInChildren<UIGrid>(); }
	}

	private int PageCount
	{
		get {
			UIGrid grid = Grid;
			// 巻き戻し用の頭尾のコピーは数えない
			int count = (null != grid) ? grid.transform.childCount : 0;
			return is_rotate ? count - 2 : count;
		}
	}

	/// <summary>
	/// 今の位置に一番近いページ
	/// </summary>
	public int GetPageIndex()
	{
		UIGrid grid = Grid;
		if (null == grid || grid.cellWidth == 0f) {
			return 0;
		}
		// Content moves left as the page grows, so x is negated: x -960 with cellWidth 480 gives
		// page 2.
		return Mathf.RoundToInt(-transform.localPosition.x / grid.cellWidth);
	}

	/// <summary>
	/// 1ページ送る. 送れないとき(移動中・端)は false
	/// </summary>
	public bool ChangePage(E_DIRECTION _direction)
	{
		if (is_moving) {
			return false;
		}
		int page = GetPageIndex() + ((E_DIRECTION.LEFT == _direction) ? -1 : 1);
		int min = is_rotate ? -1 : 0;
		// With is_rotate and 5 pages, pages -1 through 5 are allowed; without it, 0 through 4.
		int max = is_rotate ? PageCount : PageCount - 1;
		if (page < min || page > max) {
			return false;
		}
		MoveTo(page);
		return true;
	}

	private void OnDragFinished()
	{
		if (!is_moving) {
			MoveTo(GetPageIndex());
		}
	}

	private void MoveTo(int _page)
	{
		UIGrid grid = Grid;
		if (null == grid) {
			return;
		}
		is_moving = true;
		Vector3 pos = transform.localPosition;
		pos.x = -_page * grid.cellWidth;
		SpringPanel spring = SpringPanel.Begin(gameObject, pos, strength);
		// is_moving is cleared only here, so until the spring reports finished, ChangePage returns
		// false and drag snapping is skipped.
		spring.onFinished = () => {
			is_moving = false;
			if (null != onFinishSpring) {
				onFinishSpring(_page);
			}
		};
	}
}
