/*
 * Draws a non-negative integer with one sprite per digit. Init runs once from Awake and creates
 * keta_max hidden sprites from prefab_spr_num as children. They are spaced by size.x or by
 * digit_interval, running leftwards from the origin for right alignment or rightwards for left
 * alignment. SetNumber builds each sprite name as texture_name + digit + post_texture_name and
 * shows digits from the first non-zero one. It records the shown count and width for KetaCount and
 * TotalWidth.
 */
using System;
using UnityEngine;

public class DisplayNumber : MonoBehaviour
{
	//------------------------------------
	//	public member
	//------------------------------------
	public GameObject	prefab_spr_num;
	public bool			left_alignment;

	public int		keta_max = 8;
	public string	texture_name = "goldenball_num_";
	public string	post_texture_name = string.Empty;
	
	public Vector3	size = new Vector3(20, 32, 1);
	public Vector3	size_scale = new Vector3(1.0f, 1.0f, 1.0f);
	
	public int		spr_depth = 5;

	public bool use_digit_interval;		// 桁間隔指定するかどうか
	public int digit_interval;			// 桁間隔

	//------------------------------------
	//	protected member
	//------------------------------------
	protected UISprite[]  	spr_num;
	protected float			total_width;
	protected int			keta_count;

	protected bool			is_init;

	//
	public	float TotalWidth {
		get { return total_width; }
	}
	//
	public int KetaCount {
		get { return keta_count; }
	}

	// Use this for initialization
	void Awake()
	{
		Init();
	}

	protected void Init()
	{
		if(is_init) return;

		spr_num = new UISprite[keta_max];

		Vector3 pos = Vector3.zero;

		for(int i=0; i<keta_max; i++)
		{
			GameObject obj;

			obj = GameObject.Instantiate(prefab_spr_num, pos, Quaternion.identity) as GameObject;

			spr_num[i] = obj.GetComponent<UISprite>();
			spr_num[i].depth = spr_depth;
			spr_num[i].enabled = false;
			obj.transform.parent = gameObject.transform;
			obj.transform.localPosition = pos;
			obj.transform.localScale = size;

			if (use_digit_interval)
			{
				pos.x += (left_alignment == false) ? -digit_interval : digit_interval;
			}
			else
			{
				pos.x += (left_alignment == false) ? -size.x : size.x;
			}
		}

		is_init = true;
	}

	
	// Update is called once per frame
	void Update()
	{
	}



	protected void SetNumber(int num)
	{
		int			n = num;

		// A negative number leaves the previous display unchanged.
		if(n<0)
		{
			return;
		}

		// check starts at the highest place, for example 10^7 when keta_max is 8, and each pass
		// divides it by 10.
		int	 check = (int)Mathf.Pow(10, keta_max-1);
		bool first_visible = false;
		int	 idx = 0;

		for(int i=keta_max-1; i>=0; i--)
		{
			int val = (n/check)%10;
			
			if(0<val)	first_visible = true;
			// The ones place is always shown, so 0 renders as a single 0.
			if(0==i)	first_visible = true;
			

			if(true==first_visible)
			{
				// Right-aligned, place i uses sprite i, whose position moves further left as i
				// grows. Left-aligned, the shown digits fill sprites 0, 1, 2 in order. Example:
				// 305 puts 5, 0, 3 into sprites 0 to 2 when right-aligned, and 3, 0, 5 when
				// left-aligned.
				int j = (left_alignment == false) ? i : idx;

				spr_num[j].spriteName = texture_name +val+ post_texture_name;
				spr_num[j].enabled = true;
				
				// A zero size means each digit takes its atlas sprite's inner size times
				// size_scale.
				if(size == Vector3.zero)
				{	//テクスチャサイズそのままで出力
					float w = spr_num[j].GetAtlasSprite().inner.width  * size_scale.x;
					float h = spr_num[j].GetAtlasSprite().inner.height * size_scale.y;

					spr_num[j].transform.localScale = new Vector3(w, h, 1.0f);
				}

				idx++;
			}
			else{	//先頭が０で１以上の桁のときだけ行くはず
				// Hiding sprite i works for both alignments: the leading-zero places are the top
				// ones, and those are exactly the sprites the shown digits leave unused.
				spr_num[i].enabled = false;
			}


			check /= 10;
		}

		keta_count = idx;
		if (use_digit_interval)
		{
			total_width = Convert.ToSingle(digit_interval * idx);
		}
		else
		{
			total_width = size.x * Convert.ToSingle(idx);
		}
	}
	
	protected void MakePixPerfect()
	{
		for(int i=keta_max-1; i>=0; i--)
		{
			if(spr_num[i].enabled) {
				spr_num[i].MakePixelPerfect();
			}
		}
	}

}
