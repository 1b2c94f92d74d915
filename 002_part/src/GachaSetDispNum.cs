/*
 * Shows a number through GachaDisplayNumber, with an optional trailing sprite placed just right of
 * the digits, and can shift itself left to center them.
 */
using UnityEngine;

public class GachaSetDispNum : MonoBehaviour {

	public GameObject	sp_post = null;
	public GachaDisplayNumber disp_number = null;
	/// <summary>
	/// Gap after the digits: a right edge at 120 puts the trailing sprite at x 124.
	/// </summary>
	public float 		offset_x_post_so = 4.0f;	// 後処理スプライトのx座標のずれ

	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}

	/// <summary>
	/// Sets the number.
	/// </summary>
	/// <param name="_num">数字</param>
	/// <param name="_pre_texture_name">_pre_texture_name.</param>
	public void SetNumber(int _num, string _pre_texture_name = null)
	{
		if(null != disp_number)
		{
			// A null or empty name keeps the texture set previously.
			if( false == string.IsNullOrEmpty(_pre_texture_name) ) {
				disp_number.texture_name = _pre_texture_name;
			}
			disp_number.SetNum(_num);
			if(null != sp_post)
			{
				Vector3 _after_so_pos = sp_post.transform.localPosition;
				// Read after SetNum so the position follows the new digit count.
				_after_so_pos.x = disp_number.GetRightPosition() + offset_x_post_so;
				sp_post.transform.localPosition = _after_so_pos;
			}
		}
	}

	/// <summary>
	/// 中央寄せを行う
	/// </summary>
	public void Centering()
	{
		if (null != disp_number) 
		{
			float _total_width = disp_number.TotalWidth;

			if (null != sp_post)
			{
				_total_width += sp_post.transform.localScale.x;
			}

			Vector3 _my_pos = transform.localPosition;
			// Shifts left by half the width each time it is called, so it should run once per
			// layout. Digits 60 wide plus a trailing sprite scaled 20 move it left by 40.
			_my_pos.x -= _total_width/2.0f;
			transform.localPosition = _my_pos;
		}
	}

	/// <summary>
	/// Gets the number sprites.
	/// </summary>
	/// <returns>The number sprites.</returns>
	public UISprite[] GetNumSprites()
	{
		if (null != disp_number) 
		{
			return disp_number.GetNumSprites();
		}

		// Null when no number display is assigned.
		return null;
	}

	/// <summary>
	/// 後処理スプライトの変更
	/// </summary>
	/// <param name="_sp_name">_sp_name.</param>
	public void ChangePostSprite(string _sp_name)
	{
		if (null != sp_post) 
		{
			UISprite _my_sp = sp_post.GetComponent<UISprite>();
			
			if (null != _my_sp) 
			{					
				_my_sp.spriteName = _sp_name;
				_my_sp.MakePixelPerfect();
			}
		}
	}
}
