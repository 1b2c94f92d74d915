/*
 * Places two labels side by side around a horizontal centre. Init moves the left label to -space/2
 * and the right label to +space/2, both shifted by horizontal_offset, then scales both labels to
 * font_size and sets their texts.
 */
using UnityEngine;

/// <summary>
/// 二つのラベルを横に並べつつ、水平方向に中央に表示するスクリプト
/// </summary>
public class CenteringTwoLabels : MonoBehaviour {

	public	UILabel	label_left;
	public	UILabel	label_right;

	/**
	 * @param space ラベル間の幅
	 */
	public	float	horizontal_offset;
	public	float	space;
	public	int		font_size = 24;	//	デフォルトサイズ

	public	void	Init(string _left_msg, string _right_msg)
	{
		//座標初期調整
		label_left.transform.localPosition   = new Vector3(-space/2 + horizontal_offset, label_left.transform.localPosition.y, label_left.transform.localPosition.z);
		label_right.transform.localPosition  = new Vector3( space/2 + horizontal_offset, label_right.transform.localPosition.y, label_right.transform.localPosition.z);

		// font_size is written into the x and y scale, and the z scale is kept.
		label_left.transform.localScale		= new Vector3(font_size, font_size, label_left.transform.localScale.z);
		label_right.transform.localScale	= new Vector3(font_size, font_size, label_right.transform.localScale.z);

		//メッセージ設定
		label_left.text		= _left_msg;
		label_right.text	= _right_msg;
	}
}
