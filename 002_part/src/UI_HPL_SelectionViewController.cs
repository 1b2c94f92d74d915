/*
 * Shows one of several strings in a label, prefixed with a colour tag, and narrows the label when
 * the text is wider than text_area_width. When auto_blink_interval is above 0 and there are at
 * least two items, Update cycles through the items on that interval. Otherwise the displayed item
 * changes only through SetItem calls.
 */
using UnityEngine;

public class UI_HPL_SelectionViewController : MonoBehaviour
{

	private string[] items;
	public UILabel label_item;
	public float auto_blink_interval = 0f; // 0以下なら点滅を行わない（手動操作型）

	private float disp_timer;
	private int disp_index;
	private string text_color = "[FFFFFF]";
	private float text_area_width = 75;
	private float default_font_width = 18;

	public string[] Items
	{
		get
		{
			return this.items;
		}
	}

	void Awake()
	{
		if (null != this.label_item)
		{
			// Baseline x scale that every SetItem restores before measuring.
			this.default_font_width = this.label_item.transform.localScale.x;
		}
	}

	void Update()
	{
		if (0 < this.auto_blink_interval
		 && this.items != null
		 && 2 <= this.items.Length)
		{
			this.disp_timer += Time.deltaTime;

			// 点滅
			if (this.disp_timer >= this.auto_blink_interval)
			{
				this.disp_index = (this.disp_index + 1) % this.items.Length;
				this.SetItem(this.disp_index);
				this.disp_timer = 0f;
			}
		}
	}


	public void Init(string[] _items)
	{
		this.items = _items;
		this.SetItem(0);
	}

	public void SetItem(int _item_index, string _force_txt_col = null)
	{
		// The colour is chosen even when the index is out of range, in which case the label itself
		// is left unchanged.
		this.text_color = (!string.IsNullOrEmpty(_force_txt_col)) ? _force_txt_col : this.SetTextColor(_item_index);

		if (this.items != null
		 && 0 < this.items.Length
		 && 0 <= _item_index
		 && _item_index < this.items.Length
		 && null != this.label_item)
		{
			// Restoring the baseline first keeps shrinks from accumulating across calls.
			this.label_item.transform.localScale = new Vector3(
					this.default_font_width,
					this.label_item.transform.localScale.y,
					this.label_item.transform.localScale.z
			);
			this.label_item.text = this.text_color + this.items[_item_index];
			// 長すぎ縮小
			if (this.text_area_width < this.label_item.transform.localScale.x * this.label_item.relativeSize.x)
			{
				// Example: width 75 with x scale 18 and relativeSize.x 6 measures 108, so the
				// factor is about 0.694 and the x scale becomes 12.5.
				float scale = this.text_area_width / (this.label_item.transform.localScale.x * this.label_item.relativeSize.x);
				Vector3 scale_v = this.label_item.transform.localScale;
				scale_v.x = scale_v.x * scale;
				this.label_item.transform.localScale = scale_v;
			}
		}
	}

	/// <summary>
	/// Index 0 gets white and any later index gets yellow.
	/// </summary>
	private string SetTextColor(int _item_index)
	{
		string result = "[FFFFFF]";		// 白だったら文字色変更しない
		if (_item_index > 0)
		{
			result = "[FFFF00]";		// 選択を変えても白だったら文字色黄色（注意して欲しい）
		}

		return result;
	}
}
