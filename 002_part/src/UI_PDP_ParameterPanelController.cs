/*
 * Fills one row of a parameter panel: a title with a tinted base sprite, a main value, a signed
 * bonus value, a signed study value and a study multiplier. Awake looks up the child labels and
 * sprites by fixed names, and Init writes text, colours and positions into whichever of them were
 * found. Init picks a layout from the sign of num_L and the flags is_delete, is_bonus and
 * is_param_bonus. Some layouts shift labels relative to where they already are, so the order and
 * number of Init calls on the same panel change where the labels end up.
 */
using UnityEngine;

public class UI_PDP_ParameterPanelController : MonoBehaviour
{
	// ========================================
	public enum BASE_COLOR
	{
		/// <summary>
		/// Each value is cast to int and used as an index into the four-entry sprite-name and
		/// colour arrays below, so the enum order and the array order must stay in step.
		/// </summary>
		RED	= 0,
		BLUE,
		LIGHT_WHITE,
		DEEP_WHITE,
	};

	// ----------------------------------------
	private GameObject go_title = null;
	private GameObject go_label_title = null;
	private UILabel label_title = null;
	private GameObject go_sp_title_base = null;
	private UISprite sp_title_base = null;
	/// <summary>
	/// Indexed by (int)BASE_COLOR. All four entries are the same sprite, so only the colour from
	/// title_base_color tells the variants apart.
	/// </summary>
	private string[] title_base_sp_name = 
	{
		"PL_profile_stats_base_common",
		"PL_profile_stats_base_common",
		"PL_profile_stats_base_common",
		"PL_profile_stats_base_common"
	};
	/// <summary>
	/// Indexed by (int)BASE_COLOR: RED is opaque red, BLUE is opaque light blue, LIGHT_WHITE is
	/// white with alpha 0 (fully transparent), and DEEP_WHITE is white at 20% alpha.
	/// </summary>
	private Color[] title_base_color =
	{
		new Color( 1.0f, 0.0f, 0.0f, 1.0f ),
		new Color( 0.0f, 0.83137254901960784313725490196078f, 1.0f, 1.0f ),
		new Color( 1.0f, 1.0f, 1.0f, 0.0f ),
		new Color( 1.0f, 1.0f, 1.0f, 0.2f ),
	};

	private GameObject go_value = null;
	private GameObject go_label_value_L = null;
	private UILabel label_value_L = null;
	private GameObject go_label_value_R = null;
	private UILabel label_value_R = null;
	private GameObject go_label_value_Study = null;
	private UILabel label_value_Study = null;
	private UISprite sp_value_base = null;
	/// <summary>
	/// Same indexing rule as the title arrays. Init applies these to the value base sprite at its
	/// end, whichever branch ran.
	/// </summary>
	private string[] value_base_sp_name = 
	{
		"PL_profile_stats_base_common",
		"PL_profile_stats_base_common",
		"PL_profile_stats_base_common",
		"PL_profile_stats_base_common"
	};
	private Color[] value_base_color =
	{
		new Color( 1.0f, 0.0f, 0.0f, 1.0f ),
		new Color( 0.0f, 0.83137254901960784313725490196078f, 1.0f, 1.0f ),
		new Color( 1.0f, 1.0f, 1.0f, 0.0f ),
		new Color( 1.0f, 1.0f, 1.0f, 0.2f ),
	};
	private GameObject go_label_study_rate = null;
	private UILabel label_study_rate = null;
	
	/// <summary>
	/// Added to or subtracted from the labels' current x, never set as an absolute position, so
	/// repeated shifts add up.
	/// </summary>
	private float move_pix = 32.0f;
	/// <summary>
	/// Used like move_pix, but only for the study label.
	/// </summary>
	private float study_move_pix = 16.0f;

	// ========================================
	void Awake()
	{
		// Each child is found by its exact name. If a name is missing, its GameObject and
		// component fields stay null, and the null checks in Init skip that element.
		Transform tr;

		// -------------------------
		tr = transform.Find( "Title" );
		if( null != tr )
		{
			go_title = tr.gameObject;
		}

		if( null != go_title )
		{
			tr = go_title.transform.Find( "Label_Name" );
			if( null != tr )
			{
				go_label_title = tr.gameObject;
			}

			if( null != go_label_title )
			{
				label_title = go_label_title.GetComponent<UILabel>();
			}

			// -------------------------
			tr = go_title.transform.Find( "Sprite_Base" );
			if( null != tr )
			{
				go_sp_title_base = tr.gameObject;
			}

			if( null != go_sp_title_base )
			{
				sp_title_base = go_sp_title_base.GetComponent<UISprite>();
			}
		}



		// -------------------------
		tr = transform.Find( "Value" );
		if( null != tr )
		{
			go_value = tr.gameObject;
		}

		if( null != go_value )
		{
			tr = go_value.transform.Find( "Label_NumL" );
			if( null != tr )
			{
				go_label_value_L = tr.gameObject;
			}

			if( null != go_label_value_L )
			{
				label_value_L = go_label_value_L.GetComponent<UILabel>();
			}

			tr = go_value.transform.Find( "Label_NumR" );
			if( null != tr )
			{
				go_label_value_R = tr.gameObject;
			}

			if( null != go_label_value_R )
			{
				label_value_R = go_label_value_R.GetComponent<UILabel>();
			}

			tr = go_value.transform.Find( "Label_Study" );
			if( null != tr )
			{
				go_label_value_Study = tr.gameObject;
			}

			if( null != go_label_value_Study )
			{
				label_value_Study = go_label_value_Study.GetComponent<UILabel>();
			}

            // -------------------------
			tr = go_value.transform.Find( "Sprite_Base" );
			if( null != tr )
			{
				go_sp_title_base = tr.gameObject;
			}

			if( null != go_sp_title_base )
			{
				sp_value_base = go_sp_title_base.GetComponent<UISprite>();
			}


			// -------------------------
			tr = go_value.transform.Find( "Label_Rate" );
			if( null != tr )
			{
				go_label_study_rate = tr.gameObject;
			}

			if( null != go_label_study_rate )
			{
				label_study_rate = go_label_study_rate.GetComponent<UILabel>();
			}
		}
	}

	// ========================================
	void Start () 
	{
		
	}
	
	// ========================================
	void Update () 
	{
		
	}

	// ========================================
	// タイトル
	// ステータス値(-1の場合は値無し)
	// ステータスボーナス値
	// ステータス勉強値
	// ボーナス値の有無
	// パラメータボーナス値の有無
	// 削除値の有無
	// 色(title)
	public void Init( string title, int num_L, int num_R, int num_Study, bool is_bonus, bool is_param_bonus, bool is_delete, BASE_COLOR color, int rate = 1 )
	{
		// A negative num_L takes the greyed placeholder branch at the end. Otherwise, with
		// is_delete set, is_bonus wins over is_param_bonus. Without is_delete, is_param_bonus only
		// matters when is_bonus is also true; for example, is_delete=false, is_bonus=false,
		// is_param_bonus=true falls through to the plain layout.
		if( 0 <= num_L )	// -1の場合は値無し
		{
			if( is_delete )	// 削除値
			{
				if( is_bonus )	// ボーナス値
				{
					if( null != label_title )
					{
						label_title.text = title;
						label_title.color = Color.white;
					}

					if( null != sp_title_base )
					{
						// color must be one of the four defined values, or the index falls outside
						// the arrays.
						sp_title_base.spriteName = title_base_sp_name[(int)color];
						sp_title_base.color = title_base_color[(int)color];
					}
					// パラメータ表示
					if( null != label_value_L )
					{
						// num_L is at least 0 here, so "D" gives bare digits, e.g. 42 becomes
						// "42".
						label_value_L.text = num_L.ToString("D");
						// Only z is reset to 0. x and y are kept, so any shift applied by an
						// earlier Init call in another branch stays in place.
						label_value_L.transform.localPosition = new Vector3( label_value_L.transform.localPosition.x, label_value_L.transform.localPosition.y, 0 );
					}

					if( null != label_value_R )
					{
						if( 0 == num_R )
						{
							label_value_R.text = "";
						}
						else
						{
							// A zero bonus is blanked above. Otherwise the sign is written by hand
							// before the absolute value, e.g. 3 becomes "+3" and -5 becomes "-5".
							label_value_R.text = (( 0 <= num_R ) ? "+" : "-") + Mathf.Abs(num_R).ToString("D");
						}

						label_value_R.transform.localPosition = new Vector3( label_value_R.transform.localPosition.x, label_value_R.transform.localPosition.y, 0 );
					}

					if( null != label_value_Study )
					{
						if( 0 == num_Study )
						{
							label_value_Study.text = "";
						}
						else
						{
							label_value_Study.text = (( 0 <= num_Study ) ? "+" : "-") + Mathf.Abs(num_Study).ToString("D");
						}
					}

					if( null != label_study_rate )
					{
						// The multiplier appears only when rate is not 1 and there is a study
						// value. For example, rate 3 with num_Study 5 shows "+5" and "×3", while
						// the default rate of 1 always hides it.
						if( 1 == rate || 0 == num_Study )
						{
							label_study_rate.text = "";
						}
						else
						{
							label_study_rate.text = "×" + rate;
						}
					}
				}
				else if( is_param_bonus )	// パラメータボーナス値
				{
					if( null != label_title )
					{
						label_title.text = title;
						label_title.color = Color.white;
					}

					if( null != sp_title_base )
					{
						sp_title_base.spriteName = title_base_sp_name[(int)color];
						sp_title_base.color = title_base_color[(int)color];
					}

					if( null != label_value_L )
					{
						label_value_L.text = num_L.ToString("D");
						// The main value moves right by move_pix from wherever it currently sits,
						// so calling this branch twice moves it 64 pixels. The matching left shift
						// is in the bonus-plus-parameter-bonus layout of the non-delete case.
						label_value_L.transform.localPosition = new Vector3( label_value_L.transform.localPosition.x + move_pix, label_value_L.transform.localPosition.y, 0 );
					}

					if( null != label_value_R )
					{
						if( 0 == num_R )
						{
							label_value_R.text = "";
						}
						else
						{
							label_value_R.text = (( 0 <= num_R ) ? "+" : "-") + Mathf.Abs(num_R).ToString("D");
						}

						// The bonus label gets the same relative right shift as the main value, so
						// the two stay aligned with each other.
						label_value_R.transform.localPosition = new Vector3( label_value_R.transform.localPosition.x + move_pix, label_value_R.transform.localPosition.y, 0 );
					}

					// In this layout the study value and the multiplier are blanked whatever
					// num_Study and rate hold.
					label_value_Study.text = "";

					if( null != label_study_rate )
					{
						label_study_rate.text = "";
					}
				}
				else
				{
					if( null != label_title )
					{
						label_title.text = title;
						label_title.color = Color.white;
					}

					if( null != sp_title_base )
					{
						sp_title_base.spriteName = title_base_sp_name[(int)color];
						sp_title_base.color = title_base_color[(int)color];
					}

					if( null != label_value_L )
					{
						label_value_L.text = num_L.ToString("D");
						label_value_L.transform.localPosition = new Vector3( label_value_L.transform.localPosition.x, label_value_L.transform.localPosition.y, 0 );
					}

					if( null != label_value_R )
					{
						if( 0 == num_R )
						{
							label_value_R.text = "";
						}
						else
						{
							label_value_R.text = (( 0 <= num_R ) ? "+" : "-") + Mathf.Abs(num_R).ToString("D");
						}
						label_value_R.transform.localPosition = new Vector3( label_value_R.transform.localPosition.x, label_value_R.transform.localPosition.y, 0 );
					}

					label_value_Study.text = "";
					// The study label moves right by study_move_pix even though its text was just
					// emptied, and the move adds up across calls like the other shifts.
					label_value_Study.transform.localPosition = new Vector3( label_value_Study.transform.localPosition.x + study_move_pix, label_value_Study.transform.localPosition.y, 0 );

					if( null != label_study_rate )
					{
						label_study_rate.text = "";
					}
				}
			}
			else	// 通常値
			{
				// Non-delete values: bonus and parameter bonus together shift left, bonus alone
				// keeps its position, and neither flag gives the plain layout.
				if( is_bonus )	// ボーナス値
				{
					if( is_param_bonus )	// パラメータボーナス値
					{
						if( null != label_title )
						{
							label_title.text = title;
							label_title.color = Color.white;
						}

						if( null != sp_title_base )
						{
							sp_title_base.spriteName = title_base_sp_name[(int)color];
							sp_title_base.color = title_base_color[(int)color];
						}

						if( null != label_value_L )
						{
							label_value_L.text = num_L.ToString("D");
							// The main value moves left by move_pix relative to its current x, the
							// mirror of the right shift in the delete-with-parameter-bonus layout.
							label_value_L.transform.localPosition = new Vector3( label_value_L.transform.localPosition.x - move_pix, label_value_L.transform.localPosition.y, 0 );
						}

						if( null != label_value_R )
						{
							if( 0 == num_R )
							{
								label_value_R.text = "";
							}
							else
							{
								label_value_R.text = (( 0 <= num_R ) ? "+" : "-") + Mathf.Abs(num_R).ToString("D");
							}

							label_value_R.transform.localPosition = new Vector3( label_value_R.transform.localPosition.x - move_pix, label_value_R.transform.localPosition.y, 0 );
						}

						if( null != label_value_Study )
						{
							if( 0 == num_Study )
							{
								label_value_Study.text = "";
							}
							else
							{
								label_value_Study.text = (( 0 <= num_Study ) ? "+" : "-") + Mathf.Abs(num_Study).ToString("D");
							}
						}

						if( null != label_study_rate )
						{
							if( 1 == rate || 0 == num_Study )
							{
								label_study_rate.text = "";
							}
							else
							{
								label_study_rate.text = "×" + rate;
							}
						}
					}
					else
					{
						// ボーナス値表示
						if( null != label_title )
						{
							label_title.text = title;
							label_title.color = Color.white;
						}

						if( null != sp_title_base )
						{
							sp_title_base.spriteName = title_base_sp_name[(int)color];
							sp_title_base.color = title_base_color[(int)color];
						}

						if( null != label_value_L )
						{
							label_value_L.text = num_L.ToString("D");
							label_value_L.transform.localPosition = new Vector3( label_value_L.transform.localPosition.x, label_value_L.transform.localPosition.y, 0 );
						}

						if( null != label_value_R )
						{
							// A zero bonus is hidden; a nonzero one is shown with its sign.
							if( 0 == num_R )
							{
								label_value_R.text = "";
							}
							else
							{
								label_value_R.text = (( 0 <= num_R ) ? "+" : "-") + Mathf.Abs(num_R).ToString("D");
							}
						}

						if( null != label_value_Study )
						{
							if( 0 == num_Study )
							{
								label_value_Study.text = "";
							}
							else
							{
								label_value_Study.text = (( 0 <= num_Study ) ? "+" : "-") + Mathf.Abs(num_Study).ToString("D");
								// The study label moves left only when there is a nonzero study
								// value. A zero value leaves it in place with empty text.
								label_value_Study.transform.localPosition = new Vector3( label_value_Study.transform.localPosition.x - study_move_pix, label_value_Study.transform.localPosition.y, 0 );
							}
						}

						if( null != label_study_rate )
						{
							if( 1 == rate || 0 == num_Study )
							{
								label_study_rate.text = "";
							}
							else
							{
								label_study_rate.text = "×" + rate;
							}
						}
					}
				}
				else
				{
					// 通常値表示
					if( null != label_title )
					{
						label_title.text = title;
						label_title.color = Color.white;
					}

					if( null != sp_title_base )
					{
						sp_title_base.spriteName = title_base_sp_name[(int)color];
						sp_title_base.color = title_base_color[(int)color];
					}

					if( null != label_value_L )
					{
						// The plain layout changes no positions, so any offsets left by earlier
						// calls stay.
						label_value_L.text = num_L.ToString("D");
					}

					if( null != label_value_R )
					{
						if( 0 == num_R )
						{
							label_value_R.text = "";
						}
						else
						{
							label_value_R.text = (( 0 <= num_R ) ? "+" : "-") + Mathf.Abs(num_R).ToString("D");
						}
					}

					label_value_Study.text = "";

					if( null != label_study_rate )
					{
						label_study_rate.text = "";
					}

				}
			}

		}
		else
		{
			// ステ0未満
			if( null != label_title )
			{
				// Placeholder for a missing value: the title and a "-" main value are drawn in
				// grey, and the bonus, study and multiplier texts are emptied.
				label_title.text = title;
				label_title.color = Color.gray;
			}

			if( null != sp_title_base )
			{
				sp_title_base.spriteName = title_base_sp_name[(int)color];
				sp_title_base.color = title_base_color[(int)color];
			}

			if( null != label_value_L )
			{
				label_value_L.text = "-";
				label_value_L.color = Color.gray;
			}

			if( null != label_value_R )
			{
				label_value_R.text = "";
			}

			if( null != label_value_Study )
			{
				label_value_Study.text = "";
			}

			if( null != label_study_rate )
			{
				label_study_rate.text = "";
			}
		}

		// Runs after every branch, including the placeholder one, so the value base always takes
		// the tint chosen by color.
		if( null != sp_value_base )
		{
			sp_value_base.spriteName = value_base_sp_name[(int)color];
			sp_value_base.color = value_base_color[(int)color];
		}
	}
	// ========================================
}
