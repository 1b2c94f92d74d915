/*
 * Shows or hides the left and right page arrows so that neither one points past the first or last
 * page.
 */
using UnityEngine;

public class UI_FSP_ArrowController : MonoBehaviour
{
	int			total_page_count	= 0;	// 総ページ数.

	GameObject	go_button_left;
	GameObject	go_button_right;

	void Awake()
	{
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// The arrow children are looked up again on each call, and the default page is applied at
	/// once.
	/// </summary>
	public void Init(int _total_page_count, int _default_page_index = 0)
	{
		total_page_count	= _total_page_count;

		// assign attach object.
		Transform		tr;
		
		tr				= this.transform.Find("Button_Left");
		if ( null != tr)
		{
			go_button_left	= tr.gameObject;
		}

		tr				= this.transform.Find("Button_Right");
		if ( null != tr)
		{
			go_button_right	= tr.gameObject;
		}

		PageChange(_default_page_index);
	}

	public void PageChange(int _now_page_index)
	{
		// Page 0 hides the left arrow; any other index shows it.
		if(0 == _now_page_index)
		{
			if ( null != go_button_left)
			{
				go_button_left.SetActive(false);
			}
		}
		else
		{
			if ( null != go_button_left)
			{
				go_button_left.SetActive(true);
			}
		}

		// With 3 pages, index 2 hides the right arrow; with 1 page both arrows hide.
		if(total_page_count - 1 <= _now_page_index)
		{
			if ( null != go_button_right)
			{
				go_button_right.SetActive(false);
			}
		}
		else
		{
			if ( null != go_button_right)
			{
				go_button_right.SetActive(true);
			}
		}
	}
}
