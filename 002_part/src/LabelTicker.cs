/*
 * Scrolls a label leftwards in a coroutine, like a ticker. Awake finds the label if none is
 * assigned and can start the loop. StartScroll replaces the parameters and starts the loop unless
 * it is already running. Each cycle first checks the label's width. If the label is no wider than
 * the range from left_pos_x to right_pos_x, the loop waits for new text. It then moves the label
 * left at move_speed units per second until the label passes left_pos_x or its text changes.
 * Finally it puts the label back at right_pos_x.
 */
using UnityEngine;
using System.Collections;

public class LabelTicker : MonoBehaviour
{
	[SerializeField] private bool start_on_wakeup;
	[SerializeField] private bool start_from_right_limit;
	[SerializeField] private UILabel lbl_message;

	public class PARAMETERS
	{
		public	float	delay_on_start = 0;
		public	float	move_speed	= 80;
		public	float	tart_pos_x	= UiConfig.SCREEN_WIDTH * -0.5f;
		public	float	right_pos_x	= UiConfig.SCREEN_WIDTH *  0.5f;
		public	float	left_pos_x	= UiConfig.SCREEN_WIDTH * -0.5f;
	}

	private LabelTicker.PARAMETERS parameters = new LabelTicker.PARAMETERS();
	
	private bool is_scrolling = false;
	
	//---------------------------------
	
	// Use this for initialization
	void Awake()
	{
		//参照が無ければ自分で探す
		if(lbl_message == null){
			lbl_message = this.gameObject.GetComponent<UILabel>();
			if(lbl_message == null){
				lbl_message = this.gameObject.GetComponentInChildren<UILabel>();
			}
		}
		//開始に任されたらスクロール開始
		if(lbl_message != null && start_on_wakeup)
		{
			StartCoroutine(ticker_scroll());
		}

	}

	/**
	 *	スクロール開始（スタートパラメータを指定したい場合は渡す）
	 */
	public	void	StartScroll(LabelTicker.PARAMETERS _parameters)
	{
		if(_parameters != null)	parameters = _parameters;

		//実行中でなければ開始する
		if(!is_scrolling)	StartCoroutine(ticker_scroll());
	}

	//-------------------------
	//		スクロールループ
	//-------------------------
	System.Collections.IEnumerator ticker_scroll()
	{
		// is_scrolling is never reset, so later StartScroll calls only swap the parameters. The
		// running loop reads those parameters on its next steps.
		is_scrolling = true;

		yield return new WaitForSeconds(parameters.delay_on_start);

		while(true)
		{
			string pre_txt = lbl_message.text;

			// テキストの長さが表示領域より短い場合新しいテキストにするまで待つ
			if( Mathf.Abs(parameters.left_pos_x - parameters.right_pos_x) >= lbl_message.transform.localScale.x * lbl_message.relativeSize.x )
			{
				while(pre_txt == lbl_message.text){
					yield return null;
				}
				pre_txt = lbl_message.text;
			}

			if(start_from_right_limit)
			{
				// With a top-left pivot, localPosition is the text's left edge, so the text starts
				// with its left edge at right_pos_x.
				lbl_message.pivot = UIWidget.Pivot.TopLeft;
				lbl_message.transform.localPosition = new Vector3(parameters.right_pos_x, lbl_message.transform.localPosition.y, lbl_message.transform.localPosition.z);
			}

			while(parameters.left_pos_x < lbl_message.transform.localPosition.x)
			{
				Vector3 pos	= lbl_message.transform.localPosition;

				pos.x -= parameters.move_speed * Time.deltaTime;
				
				lbl_message.transform.localPosition = pos;

				//テキストに変更があったらスクロールをやめる
				if(pre_txt != lbl_message.text){
					// Breaking restarts the outer loop, so the new text is measured again before
					// it scrolls.
					break;
				}
				
				yield return null;
			}


			if(!start_from_right_limit)
			{
				lbl_message.pivot = UIWidget.Pivot.TopLeft;
				lbl_message.transform.localPosition = new Vector3(parameters.right_pos_x, lbl_message.transform.localPosition.y, lbl_message.transform.localPosition.z);
			}
		}
	}


}
