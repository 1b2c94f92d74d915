/*
 * Stretches the header and footer bars, and moves their safe-area objects, when UIRoot's
 * manualHeight differs from the 960 design height. Start, or Update if Start found no UIRoot,
 * caches the UIRoot and its height. Update then calls Adjust with 960 whenever the current
 * manualHeight differs from the cached one.
 */
using UnityEngine;

/*
 *  画面の端に配置するウィンドウの位置を調整するクラス
 *  virtual heightが960として設計しているので
 *  それを元に上下の位置を再配置する
 */
public class MarginAdjuster : MonoBehaviour 
{
	public Transform tr_header;
	public Transform tr_footer;
	public Transform h_safearea;
	public Transform f_safearea;
	private int manual_height = 960;
	private UIRoot ui_root;

	void Start()
	{
		ui_root = gameObject.GetComponent<UIRoot>();
		if (null != ui_root) 
		{
			manual_height = ui_root.manualHeight;
		}
	}
	void Update()
	{
		if (null == ui_root) 
		{
			ui_root = gameObject.GetComponent<UIRoot>();
			if (null != ui_root) 
			{
				manual_height = ui_root.manualHeight;
			}
		} 
		else if (manual_height != ui_root.manualHeight)
		{
			Adjust(ui_root.manualHeight,960);
		}
	}
	/****************************************
	 *  position = (height -960)/2 + 8
	 *  符号の都合上、headerと
	 *  footerは同じ値
	 *  ただし、headerは下を基準とするので
	 *  ここを処理する際は符号を逆にして計算
	 *  ************************************/
	void Adjust(int height, int virtual_height)
	{
		// Example: height 1136 gives (1136-960)/2+8 = 96, which becomes the y scale of both bars.
		// The safe areas then move by 88 minus their safe-area margins. Integer division drops
		// half a unit when the difference is odd.
		int position = (height - virtual_height)/2 + 8;
		Vector3 h_scale = tr_header.localScale;
		Vector3 f_scale = tr_footer.localScale;
		h_scale.y = position;
		tr_header.localScale = h_scale;
		f_scale.y = position;
		tr_footer.localScale = f_scale;
		Vector3 ph = tr_header.transform.localPosition;
		ph.y += position - 8 - SafeArea.RangeFromTopToSafeArea;
		ph.z = -2;
		h_safearea.transform.localPosition = ph;
		
		Vector3 pf = tr_footer.transform.localPosition;
		// The footer's safe area moves down, the opposite sign to the header's.
		pf.y -= position - 8 - SafeArea.GetSafeArea().y;
		pf.z = -2;
		f_safearea.transform.localPosition = pf;
	}
	
}
