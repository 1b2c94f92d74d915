/*
 * Turns a button into a cycling selector: each click advances the index, wrapping to 0 after the
 * last item, shows that item's text and scale on the label, and sends the new index to the
 * receiver by SendMessage. Init resets the index to 0 and shows the first item.
 */
using UnityEngine;

public class UI_HPL_SelectButtonController : MonoBehaviour
{

	private string[] items;
	private Vector2[] sizes;
	private int index;

	public UILabel label_title;
	public UILabel label_item;

	public GameObject go_button;
	/// <summary>
	/// Every UIButton component on go_button, collected in Awake.
	/// </summary>
	private UIButton[] buttons;

	private GameObject message_receiver = null;
	private string message_receiver_func = string.Empty;

	void Awake()
	{
		if (null != this.go_button)
		{
			this.buttons = go_button.GetComponents<UIButton>();
		}
	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void Init(string _title, string[] _items, Vector2[] _sizes, GameObject _message_receiver, string _message_receiver_func)
	{
		this.index = 0;
		this.items = _items;
		this.sizes = _sizes;
		this.message_receiver = _message_receiver;
		this.message_receiver_func = _message_receiver_func;

		if (null != this.label_title)
		{
			this.label_title.text = _title;
		}

		this.SetItem();
	}

	/// <summary>
	/// Sizes are optional: when an entry exists for the index, its x and y replace the label's
	/// scale and z is kept. Otherwise the previous scale stays.
	/// </summary>
	private void SetItem()
	{
		if (this.items != null
		 && 0 < this.items.Length
		 && this.index < this.items.Length
		 && null != this.label_item)
		{
			this.label_item.text = this.items[this.index];
			if (this.sizes != null
			 && 0 < this.sizes.Length
			 && this.index < this.sizes.Length)
			{
				Vector3 scale = this.label_item.transform.localScale;
				scale.x = this.sizes[this.index].x;
				scale.y = this.sizes[this.index].y;
				this.label_item.transform.localScale = scale;
			}
		}
	}

	/// <summary>
	/// Every button except the last only has its colour updated, while the last one actually
	/// toggles isEnabled.
	/// </summary>
	public void Enable(bool enable)
	{
		if (this.buttons != null)
		{
			for (int i = 0; i < this.buttons.Length; i++)
			{
				if (i != this.buttons.Length - 1)
				{
					this.buttons[i].UpdateColor(enable, false);
				}
				else
				{
					this.buttons[i].isEnabled = enable;
				}
			}
		}
	}

	void OnClick()
	{
		if (this.items != null && 0 < this.items.Length)
		{
			// Example: with 3 items, index 2 wraps to 0. With no items, nothing changes and no
			// message is sent.
			this.index = (this.index + 1) % this.items.Length;
			this.SetItem();

			if (null != this.message_receiver)
			{
				this.message_receiver.SendMessage(this.message_receiver_func, this.index);
			}
		}
	}

}
