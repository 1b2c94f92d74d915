/*
 * Draws a non-negative integer as a row of NGUI digit sprites. Awake calls Init once, which places
 * the first keta_max entries of go_num one step apart (size.x, or digit_interval when
 * use_digit_interval is set), moving leftward unless left_alignment, and gives the spr_num entries
 * their depth. spr_num and go_num must each hold at least keta_max entries. SetNumber then names
 * and enables a sprite for each digit from the first non-zero one down to the ones digit, hides
 * the leading zeros, and records the shown digit count and total width.
 */
using UnityEngine;

public class PlayerIconDisplayNumberBase : MonoBehaviour 
{
	/// <summary>
	/// 最大数値格納可能桁数.
	/// </summary>
	[SerializeField]
	public int keta_max = 4;
	/// <summary>
	/// スプライト用プレファブ.
	/// </summary>
	public GameObject prefab_spr_num = null;
	
	/// <summary>
	/// テクスチャファイル名.
	/// </summary>
	public string texture_name = "goldenball_num_";
	/// <summary>
	/// テクスチャファイル 拡張子直前に付加される文字列
	/// </summary>
	public string post_texture_name = string.Empty;
	/// <summary>
	/// スプライトサイズ.
	/// </summary>
	[SerializeField]
	public Vector3 size = new Vector3( 20.0f, 32.0f, 1.0f );

    /// <summary>
    /// 表示間隔を任意に決定
    /// </summary>
    public bool use_digit_interval = false;
    public int digit_interval = 0;

	/// <summary>
	/// 左寄せにするか
	/// </summary>
	public bool left_alignment = false;

	/// <summary>
	/// スプライト表示Depth.-1 で何もしない.
	/// </summary>
	public int spr_depth = 4;
	
	/// <summary>
	/// スプライト配列.
	/// </summary>
	public UISprite[] spr_num;
	public GameObject[] go_num;
	
	protected float total_width = 0.0f;
	protected int keta_count = 0;
	
	protected bool is_init = false;
	
	public float TotalWidth{
		get{return total_width;}
	}
	public int KetaCount{
		get{return keta_count;}
	}
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake ()
	{
		Init ();
	}
	
	/// <summary>
	/// Init this instance.
	/// </summary>
	protected void Init ()
	{
		if( is_init ){
			return;
		}
		Vector3 pos = Vector3.zero;
		for(int i = 0; i < keta_max; ++i)
		{
			spr_num[i].depth = spr_depth;
			go_num[i].transform.localPosition = pos;
			go_num[i].transform.localScale = size;
			
			if( this.use_digit_interval ){
				pos.x += ( left_alignment ) ? digit_interval : -digit_interval;
			}else{
				pos.x += ( left_alignment ) ? size.x : -size.x;
			}
		}
		
		is_init = true;
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	void Update () {
	}
	
	/// <summary>
	/// スプライト番号設定.
	/// </summary>
	/// <param name="num"></param>
	protected void SetNumber( int num )
	{
		// A negative number leaves the sprites as they were.
		if( 0 > num ){
			return;
		}
		
		
		// dev starts at the place value of the highest digit, e.g. keta_max 4 gives 1000, and is
		// divided by 10 on each pass.
		int dev = (int)Mathf.Pow( 10.0f, keta_max - 1 );	
		//除数.
		bool is_kuriage_end = false;
		//繰上終了フラグ.
		//xの値計算
		int keta_count = 0;
		for(int i = keta_max - 1; i >= 0; --i)
		{
			// Digits above keta_max are dropped, e.g. 12345 with keta_max 4 shows 2345.
			int _num = (num / dev) % 10;
			if( _num > 0){
				is_kuriage_end = true;
			}
			//末尾桁は数字表示.
			if( i == 0){
				is_kuriage_end = true;
			}
			
			if( is_kuriage_end ){
				// With left alignment the shown digits fill slots from 0 upward; otherwise each
				// digit keeps its place slot, e.g. 42 with keta_max 4 uses slots 1 and 0 and hides
				// slots 3 and 2.
				int index = (left_alignment) ? keta_count : i;
				spr_num[index].spriteName = texture_name
						+ _num
						+ post_texture_name;
				spr_num[index].enabled = true;
				// A zero size scales each sprite to its atlas inner rect; total_width then comes
				// out 0 unless use_digit_interval is set.
				if(size == Vector3.zero){
					float width = spr_num[index].GetAtlasSprite().inner.width;
					float height = spr_num[index].GetAtlasSprite().inner.height;
					spr_num[index].transform.localScale = new Vector3( width, height, 1.0f );
				}
				
				++keta_count;
			}
			else{
				spr_num[i].enabled = false;
			}
			
			dev /= 10;
		}
		
		this.keta_count = keta_count;
		if (this.use_digit_interval){
			this.total_width	= System.Convert.ToSingle(this.digit_interval * keta_count);
		}else{
			this.total_width	= size.x * System.Convert.ToSingle(keta_count);
		}
	}
	
	/// <summary>
	/// スプライトの深度変更.
	/// </summary>
	/// <param name="_depth"></param>
	protected void SetSpriteDepth( int _depth )
	{
		if( null != spr_num ){
			spr_depth = _depth;
			for(int i = 0; i < spr_num.Length; ++i){
				spr_num[i].depth = spr_depth;
			}
		}
	}
}
