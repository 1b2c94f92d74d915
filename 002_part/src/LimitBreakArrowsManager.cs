/*
 * Drives a row of four limit-break arrows: base arrows are switched on one at a time by count, and
 * overlay arrows are switched on for a range and then flashed. Each frame Update records which
 * overlay sprites are active, moves a shared brightness value up or down, and writes that colour
 * onto only the active overlays. The flash only changes the colour of overlays that are already
 * on, so SetPartnerPlayerLBArrows or ResetAfterArrows decide what flashes.
 */
using UnityEngine;

public class LimitBreakArrowsManager : MonoBehaviour
{
	//スキルレベルアップ時用の矢印ベース
	public GameObject 	arrow01_base;
	public GameObject 	arrow02_base;
	public GameObject 	arrow03_base;
	public GameObject 	arrow04_base;

	/// <summary>
	/// Indexed 0 to 3 in step with activeList, which holds four entries.
	/// </summary>
	public UISprite[] 	after_arrows;//ベースの上にかぶさる矢印(アクティブ変更用)

	/// <summary>
	/// Starts false, so the first frames darken from the initial colour.
	/// </summary>
	private bool		addColorFlag;

	private int[]		activeList = new int[4];

	/// <summary>
	/// Only x, y and z change; w stays 1, so the alpha never flashes.
	/// </summary>
	private Vector4 	spriteColor = new Vector4(1f,1f,1f,1f);//現在の矢印の色を保持
	private float 		flashSpeed = 0.017f;//1回の点滅処理による色の変化量


	// Update is called once per frame
	void Update ()
	{
		activeList = SearchActiveSprite();

		// The brightness bounces between about 0.4 and 1.3, going above 1 for an over-bright peak;
		// from 1.0 it takes 36 frames of 0.017 to reach 0.4.
		if(spriteColor.x >= 1.3f)
		{addColorFlag = false;}
		else if(spriteColor.x <= 0.4f)
		{addColorFlag = true;}

		spriteColor = CalculateColor(addColorFlag);
		SetSpriteColor();
	}

	//上に乗っかる矢印で、現在アクティブになっているものを検出
	private int[] SearchActiveSprite()
	{
		int[] checkList = new int[4];

		for(int i = 0;i < after_arrows.Length;++i)
		{
			if(after_arrows[i].gameObject.activeSelf)//オブジェクト自身のアクティブ状態を検査
			{
				checkList[i] = 1;
			}
			else
			{
				checkList[i] = 0;
			}
		}
		return checkList;
	}

	//上に乗っかる矢印で、アクティブになっているものの色の値を変更
	private void SetSpriteColor()
	{
		for(int i = 0;i < activeList.Length;++i)
		{
			if(activeList[i] == 1)
			{
				after_arrows[i].color = new Color(spriteColor.x,spriteColor.y,spriteColor.z,spriteColor.w);
			}
		}
	}

	//現在の値にスピードをかけた値を足していく
	private Vector4 CalculateColor(bool	add_flag)
	{
		Vector4 new_color = spriteColor;

		if(add_flag)			//値を増やす
		{
			new_color.x += flashSpeed;
			new_color.y += flashSpeed;
			new_color.z += flashSpeed;
		}
		else					//値を減らす
		{
			new_color.x -= flashSpeed;
			new_color.y -= flashSpeed;
			new_color.z -= flashSpeed;
		}

		return new_color;
	}

	/// <summary>
	/// Turns on only the one base arrow matching the count; arrows already on stay on, and counts
	/// outside 1 to 4 change nothing.
	/// </summary>
	public void SetBasePlayerLBArrows(int lbCount)
	{
		switch(lbCount)
		{
			case 1:arrow01_base.SetActive(true);	break;
			case 2:arrow02_base.SetActive(true);	break;
			case 3:arrow03_base.SetActive(true);	break;
			case 4:arrow04_base.SetActive(true);	break;
			default:break;
		}
	}

	//出現させる矢印の本数と、出現させる初めの矢印のインデックス
	public void SetPartnerPlayerLBArrows(int lbCount,int start_num)
	{
		int check_num = lbCount + start_num;

		for(int i = 0;i < lbCount;++i)
		{
			after_arrows[start_num+i].gameObject.SetActive(true);
			if((start_num+i) == 3){break;}//矢印のインデックスが3を超えないように
		}

		// With a total of exactly 4 the first loop already reached the last index, so there is
		// nothing left to turn off.
		if(check_num == 4){return;}

		//リミットR回数分で、矢印の全数を超えないように
		for(int i = check_num;i < 4;++i)
		{
			after_arrows[i].gameObject.SetActive(false);
		}
	}

	//リストの矢印、ベースの矢印を全て削除
	public void ResetAllArrows()
	{
		arrow01_base.SetActive(false);
		arrow02_base.SetActive(false);
		arrow03_base.SetActive(false);
		arrow04_base.SetActive(false);

		ResetAfterArrows();
	}

	//リストの矢印の削除
	public void ResetAfterArrows()
	{
		for(int i = 0;i < after_arrows.Length;++i)
		{
			after_arrows[i].gameObject.SetActive(false);
		}
	}
}
