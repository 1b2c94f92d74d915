/*
 * Holds a fixed table of 34 formations. Each has an id, a category number, a display name and
 * eleven player slots whose x and y are fractions of half the field, with the goalkeeper at (0,
 * -0.85). get_formation_data, get_category_datas and get_category search that table linearly by
 * formation id or category number, and they return boxed values, copied arrays or an E_CATEGORY.
 * AdjustGrid snaps field-unit coordinates to multiples of grid_x and grid_y, and AdjustPosition
 * uses it to round-trip a slot through the 385 by 510 field size. GetPosition maps a fractional
 * point to an E_AREA zone by scaling it to small integers and comparing them against the border
 * constants. Every member is static or constant, so the shared state is only the static tables and
 * the grid sizes, which any caller can reassign.
 */
using UnityEngine;

//! 編成画面フォーメーションデータ
public class UI_formation_datas : MonoBehaviour {

	/// <summary>
	/// Every formation entry in the table carries exactly this many slots, position_01 to
	/// position_11, with the goalkeeper always in the first.
	/// </summary>
	public const int USER_PLAYER_MAX = 11;	//!< 出場選手数

	//! フィールド省略表記
	const int FLDPOS_Y_MAX = 14;
	/// <summary>
	/// GetPosition scales x by 10 and y by 14 with literal factors equal to these two values, so a
	/// point on the field edge (±1) lands on ±10 across or ±14 along, and the border constants
	/// below are on that integer scale.
	/// </summary>
	const int FLDPOS_X_MAX = 10;

	//! 描画グリット
	public static int grid_x = 20;
	/// <summary>
	/// Together with grid_x above, this is the step in field units that AdjustGrid rounds to. Both
	/// are public and writable, and a value of 0 makes the % and / in AdjustGrid throw
	/// DivideByZeroException.
	/// </summary>
	public static int grid_y = 20;
	/// <summary>
	/// Field size in the same units as the grid. AdjustPosition multiplies a fractional position by
	/// half of it, so x 1.0 maps to 192.5 and y 1.0 maps to 255.
	/// </summary>
	static float default_field_width = 385f;
	static float default_field_height = 510f;

	//! 役割別表示色
	public static Color[] role_color = new Color[]{
		new Color(0.99607843f, 0.43921569f, 0.43921569f, 1),
		new Color(0, 0.69411767f, 0.99607843f, 1),
		new Color(0.99607843f, 0.69411767f, 0, 1),
		new Color(0.29411766f, 0.81568629f, 0, 1)
	};

	//! ポジション別省略名称
	public static string[] area_name = new string[]{
		"GK","CB","LSB","RSB","DMF","RMF","LMF","OMF","LWG","RWG","FW", string.Empty
	};

	//! ポジションケア
	const int L_BORDER_X_LE = -4;	//!< 左より
	/// <summary>
	/// GetPosition tests the side borders strictly: a scaled x above 4 (so 5 or more) is the right
	/// side, and with the left border -4 only x of -5 or less is the left side, so x from -4 to 4
	/// stays central.
	/// </summary>
	const int R_BORDER_X_GE = 4;	//!< 右より
	/// <summary>
	/// A scaled y of 6 or more is the front line, which means any y fraction from about 0.393
	/// upward; for example the table's 0.64 becomes 8.96 and rounds to 9.
	/// </summary>
	const int FW_BORDER_Y_GE = 6;	//!< 前線より
	/// <summary>
	/// A scaled y of -6 or less is the last line, tested only after the front-line test. For
	/// example the table's -0.55 becomes -7.7 and rounds to -8.
	/// </summary>
	const int DF_BORDER_Y_LE = -6;	//!< 最終ラインより
	/// <summary>
	/// In midfield the test is strictly greater than 0, so a scaled y of 1 to 5 counts as attacking
	/// and -5 to 0 as defensive. For example 0.24 gives 3 (attacking) and -0.09 gives -1
	/// (defensive).
	/// </summary>
	const int AMF_BORDER_Y_GE = 0;	//!< 前中盤より
	/// <summary>
	/// The goalkeeper zone needs a scaled x of exactly 0, so only x fractions that round to zero
	/// (roughly -0.05 to 0.05) qualify; any other x at the same depth falls through to the
	/// last-line tests.
	/// </summary>
	const int GK_X_EQ = 0;			//!< ゴールキーパー上辺X
	/// <summary>
	/// A scaled y must be -11 or lower for the goalkeeper zone; the table's goalkeeper y of -0.85
	/// gives -11.9, which rounds to -12.
	/// </summary>
	const int GK_Y_EQ = -11;			//!< ゴールキーパー上辺Y

	//! ポジションデータ項目
	public enum POSITION_DATA_INDEX
	{
		/// <summary>
		/// The items follow the order of the fields in s_position_data: role, area, area_detail,
		/// then x and y.
		/// </summary>
		ROLE,
		AREA,
		AREA_DETAIL,
		POSITION_X,
		POSITION_Y
	}
	//! ポジション
	public enum E_ROLE
	{
		/// <summary>
		/// Four roles precede MAX, the same count as the entries in role_color. In every table
		/// entry the slots run GK first, then the DF, MF and FW slots in that order.
		/// </summary>
		GK,
		DF,
		MF,
		FW,
		MAX
	}
	//! ポジション別区分
	public enum E_AREA
	{
		/// <summary>
		/// Coarse zones that GetPosition returns. The numbering differs from E_AREA_D, so the same
		/// number names different zones in the two enums; for example 1 is LSDF here but CDF in
		/// E_AREA_D.
		/// </summary>
		GK,
		LSDF,
		RSDF,
		CDF,
		DMF,
		LSMF,
		RSMF,
		AMF,
		LWING,
		RWING,
		FW,
		MAX
	}
	//! 細分化したポジション別区分
	public enum E_AREA_D
	{
		/// <summary>
		/// Finer labels stored per slot. area_name lists its short names in exactly this order and
		/// has one extra entry, so any E_AREA_D value, MAX included, is a valid index into it.
		/// </summary>
		GK,
		CDF,
		LDF,
		RDF,
		DMF,
		RMF,
		LMF,
		OMF,
		LWG,
		RWG,
		FW,
		MAX
	}
	//! ポジション配置データ
	public struct s_position_data
	{
		/// <summary>
		/// In the table the count of each role matches the numbers in the formation name; for
		/// example every 4-4-2 entry has four DF, four MF and two FW slots.
		/// </summary>
		public E_ROLE		role;
		/// <summary>
		/// area and area_detail are set independently. In three-back formations the side defenders
		/// have area LSDF or RSDF but area_detail CDF, and in 4-5-1 tv_1 the wide holding players
		/// are LSMF and RSMF with detail DMF.
		/// </summary>
		public E_AREA		area;
		public E_AREA_D		area_detail;
		/// <summary>
		/// Fractions of half the field, centred on its middle. In the table x runs from -0.79 to
		/// 0.79 and y from -0.85 (the goalkeeper) to 0.71 (the central forward). AdjustPosition and
		/// GetPosition both read this scale.
		/// </summary>
		public float		position_x, position_y;

		/*! @name ポジションデータ初期化
		 * @param _role 				: 役割
		 * @param _area					: ポジション
		 * @param _area_detail			: 細分化したポジション
		 * @param _position_x			: 配置場所横
		 * @param _position_y			: 配置場所縦
		 */
		public s_position_data(E_ROLE _role, E_AREA _area, E_AREA_D _area_detail, float _position_x, float _position_y)
		{
			role			= _role;
			area			= _area;
			area_detail		= _area_detail;
			position_x		= _position_x;
			position_y		= _position_y;
		}
	}

	//! フォーメーションデータ項目
	public enum FORMATION_DATA_INDEX
	{
		/// <summary>
		/// Selector for get_formation_data. Its values are FORMATION_ID 0, CATEGORY 1, NAME 2,
		/// POSITION_01 3 through POSITION_11 13, ALL 14, START_ID_IN_CATEGORY 15 and
		/// INDEX_IN_CATEGORY 16.
		/// </summary>
		FORMATION_ID,
		CATEGORY,
		NAME,
		POSITION_01,
		/// <summary>
		/// Because POSITION_02 follows an alias, the numbering carries on at 4 rather than
		/// restarting. Worked case: (int)FORM_TABLE + 10 is 13, which is POSITION_11, while + 11
		/// would already reach ALL.
		/// </summary>
		FORM_TABLE = POSITION_01,	//!< FORM_TABLE + n で n+1 番目のポジション
		POSITION_02,
		POSITION_03,
		POSITION_04,
		POSITION_05,
		POSITION_06,
		POSITION_07,
		POSITION_08,
		POSITION_09,
		POSITION_10,
		POSITION_11,
		/// <summary>
		/// Returns the whole s_formation_data as one boxed copy.
		/// </summary>
		ALL,
		/// <summary>
		/// Unlike every other selector, this one makes get_formation_data read its id argument as a
		/// category number.
		/// </summary>
		START_ID_IN_CATEGORY,
		/// <summary>
		/// Yields the zero-based place of the formation among the entries of its own category, in
		/// table order.
		/// </summary>
		INDEX_IN_CATEGORY,
	}
	//! フォーメーション分類
	public enum E_CATEGORY
	{
		/// <summary>
		/// The table stores categories as plain ints 1 to 4 that equal these values, and
		/// get_category casts them back. No entry uses 0, and get_formation_data relies on that
		/// when it starts counting from category 0. Category 1 entries each have one FW-role slot,
		/// category 2 two, and category 3 three.
		/// </summary>
		ONE_TOP	= 1,
		TWO_TOP,
		THREE_TOP,
		FREE,
		MAX
	}
	//! フォーメーションID
	public enum E_FORMATION
	{
		/// <summary>
		/// Values 0 to 33 follow the order of formation_datas. That array is sized by MAX (34), so
		/// its initializer must hold exactly 34 entries, and each entry's formation_id equals its
		/// array index, though every lookup still searches by id. Each category's entries sit
		/// together: ids 0-11 are category 1, 12-23 category 2, 24-32 category 3, and 33 category
		/// 4.
		/// </summary>
		F_3_6_1_1v_1 = 0,
		F_3_6_1_dv_1,
		F_3_6_1_dv_2,
		F_3_6_1_tv_1,
		F_3_6_1_tv_2,
		F_4_5_1_1v_1,
		F_4_5_1_1v_2,
		F_4_5_1_dv_1,
		F_4_5_1_tv_1,
		F_4_5_1_tv_2,
		F_5_4_1_1v_1,
		F_5_4_1_dv_1,
		F_3_5_2_1v_1,
		F_3_5_2_1v_2,
		F_3_5_2_dv_1,
		F_3_5_2_dv_2,
		F_3_5_2_tv_1,
		F_4_4_2_1v_1,
		F_4_4_2_dv_1,
		F_4_4_2_dv_2,
		F_4_4_2_dv_3,
		F_4_4_2_tv_1,
		F_5_3_2_1v_1,
		F_5_3_2_dv_1,
		F_3_4_3_1v_1,
		F_3_4_3_1v_2,
		F_3_4_3_dv_1,
		F_3_4_3_dv_2,
		F_3_4_3_tv_1,
		F_3_4_3_tv_2,
		F_4_3_3_1v_1,
		F_4_3_3_dv_1,
		F_4_3_3_tv_1,
		/// <summary>
		/// The free entry holds the same eleven slots as F_4_4_2_1v_1 but sits alone in category 4.
		/// </summary>
		F_FREE,
		MAX
	}
	//! フォーメーションデータ
	public struct s_formation_data
	{
		/// <summary>
		/// formation_id and category are plain ints, so lookups compare them as numbers; cast to
		/// E_FORMATION or E_CATEGORY where an enum is needed.
		/// </summary>
		public int					formation_id;
		public int					category;
		public string				name;
		/// <summary>
		/// The slots are eleven separate fields rather than an array, so get_formation_data maps
		/// each POSITION_xx selector to its field with a switch case of its own.
		/// </summary>
		public s_position_data		position_01;
		public s_position_data		position_02;
		public s_position_data		position_03;
		public s_position_data		position_04;
		public s_position_data		position_05;
		public s_position_data		position_06;
		public s_position_data		position_07;
		public s_position_data		position_08;
		public s_position_data		position_09;
		public s_position_data		position_10;
		public s_position_data		position_11;

		//! フォーメーションデータ作成
		public s_formation_data(int _formation_id, int _category, string _name, s_position_data _position_01, s_position_data _position_02, s_position_data _position_03, s_position_data _position_04, s_position_data _position_05,
			s_position_data _position_06, s_position_data _position_07, s_position_data _position_08, s_position_data _position_09, s_position_data _position_10, s_position_data _position_11)
		{
			formation_id			= _formation_id;
			category				= _category;
			name					= _name;
			position_01				= _position_01;
			position_02				= _position_02;
			position_03				= _position_03;
			position_04				= _position_04;
			position_05				= _position_05;
			position_06				= _position_06;
			position_07				= _position_07;
			position_08				= _position_08;
			position_09				= _position_09;
			position_10				= _position_10;
			position_11				= _position_11;
		}
	}

	//フォーメーションデータ
	static s_formation_data[] formation_datas = new s_formation_data[(int)E_FORMATION.MAX]{
	//３－６－１	１ｖ＿１
	new s_formation_data((int)E_FORMATION.F_3_6_1_1v_1, 1, "３－６－１　１ｖ＿１",
		new s_position_data(E_ROLE.GK,  E_AREA.GK,	 E_AREA_D.GK, 0,		-0.85f),
		new s_position_data(E_ROLE.DF,  E_AREA.LSDF, E_AREA_D.CDF, -0.44f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, 0,		-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.RSDF, E_AREA_D.CDF, 0.44f,		-0.55f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0,		-0.1f),
		new s_position_data(E_ROLE.MF,  E_AREA.LSMF, E_AREA_D.LMF, -0.68f,	0.04f),
		new s_position_data(E_ROLE.MF,  E_AREA.RSMF, E_AREA_D.RMF, 0.68f,		0.04f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, -0.39f,	0.24f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, 0,		0.24f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, 0.39f,		0.24f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, 0,		0.65f)),
	//３－６－１	ｄｖ＿１
	new s_formation_data((int)E_FORMATION.F_3_6_1_dv_1, 1, "３－６－１　ｄｖ＿１",
		new s_position_data(E_ROLE.GK,  E_AREA.GK,	 E_AREA_D.GK, 0,		-0.85f),
		new s_position_data(E_ROLE.DF,  E_AREA.LSDF, E_AREA_D.CDF, -0.38f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, 0,		-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.RSDF, E_AREA_D.CDF, 0.38f,		-0.55f),
		new s_position_data(E_ROLE.MF,  E_AREA.LSMF, E_AREA_D.LMF, -0.68f,	0.03f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, -0.18f,	0f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0.18f,	0f),
		new s_position_data(E_ROLE.MF,  E_AREA.RSMF, E_AREA_D.RMF, 0.68f,		0.03f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, -0.35f,	0.26f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, 0.35f,	0.26f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, 0,		0.69f)),
	//３－６－１	ｄｖ＿２
	new s_formation_data((int)E_FORMATION.F_3_6_1_dv_2, 1, "３－６－１　ｄｖ＿２",
		new s_position_data(E_ROLE.GK,  E_AREA.GK,	 E_AREA_D.GK, 0,		-0.85f),
		new s_position_data(E_ROLE.DF,  E_AREA.LSDF, E_AREA_D.CDF, -0.38f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, 0,		-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.RSDF, E_AREA_D.CDF, 0.38f,		-0.55f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, -0.35f,		-0.05f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0.35f,	-0.05f),
		new s_position_data(E_ROLE.MF,  E_AREA.LSMF, E_AREA_D.LMF, -0.68f,	0.03f),
		new s_position_data(E_ROLE.MF,  E_AREA.RSMF, E_AREA_D.RMF, 0.68f,		0.03f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, -0.35f,	0.26f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, 0.35f,	0.26f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, 0,		0.69f)),
	//３－６－１	ｔｖ＿１
	new s_formation_data((int)E_FORMATION.F_3_6_1_tv_1, 1, "３－６－１　ｔｖ＿１",
		new s_position_data(E_ROLE.GK,  E_AREA.GK,	 E_AREA_D.GK, 0,		-0.85f),
		new s_position_data(E_ROLE.DF,  E_AREA.LSDF, E_AREA_D.CDF, -0.38f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, 0,		-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.RSDF, E_AREA_D.CDF, 0.38f,		-0.55f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, -0.35f,	-0.09f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0,	-0.09f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0.35f,	-0.09f),
		new s_position_data(E_ROLE.MF,  E_AREA.LSMF, E_AREA_D.LMF, -0.65f,	0.05f),
		new s_position_data(E_ROLE.MF,  E_AREA.RSMF, E_AREA_D.RMF, 0.65f,		0.05f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, 0,	0.24f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, 0,		0.69f)),
	//３－６－１	ｔｖ＿２
	new s_formation_data((int)E_FORMATION.F_3_6_1_tv_2, 1, "３－６－１　ｔｖ＿２",
		new s_position_data(E_ROLE.GK,  E_AREA.GK,	 E_AREA_D.GK, 0,		-0.85f),
		new s_position_data(E_ROLE.DF,  E_AREA.LSDF, E_AREA_D.CDF, -0.38f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, 0,		-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.RSDF, E_AREA_D.CDF, 0.41f,		-0.55f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, -0.35f,	-0.09f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0,		-0.09f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0.35f,		-0.09f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, -0.35f,	0.25f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, 0,	0.25f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, 0.35f,	0.25f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, 0,		0.69f)),

	//４－５－１	１ｖ＿１
	new s_formation_data((int)E_FORMATION.F_4_5_1_1v_1, 1, "４－５－１　１ｖ＿１",
		new s_position_data(E_ROLE.GK,  E_AREA.GK,	 E_AREA_D.GK, 0,		-0.85f),
		new s_position_data(E_ROLE.DF,  E_AREA.LSDF, E_AREA_D.LDF, -0.58f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, -0.17f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, 0.17f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.RSDF, E_AREA_D.RDF, 0.58f,		-0.55f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0,		-0.09f),
		new s_position_data(E_ROLE.MF,  E_AREA.LSMF, E_AREA_D.LMF, -0.66f,	0.24f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, -0.21f,	0.24f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, 0.21f,	0.24f),
		new s_position_data(E_ROLE.MF,  E_AREA.RSMF, E_AREA_D.RMF, 0.66f,		0.24f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, 0,		0.71f)),
	//４－５－１	１ｖ＿２
	new s_formation_data((int)E_FORMATION.F_4_5_1_1v_2, 1, "４－５－１　１ｖ＿２",
		new s_position_data(E_ROLE.GK,  E_AREA.GK,	 E_AREA_D.GK, 0,		-0.85f),
		new s_position_data(E_ROLE.DF,  E_AREA.LSDF, E_AREA_D.LDF, -0.58f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, -0.17f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, 0.17f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.RSDF, E_AREA_D.RDF, 0.58f,		-0.55f),
		new s_position_data(E_ROLE.MF,  E_AREA.LSMF, E_AREA_D.LMF, -0.66f,	-0.09f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0,	-0.09f),
		new s_position_data(E_ROLE.MF,  E_AREA.RSMF, E_AREA_D.RMF, 0.66f,		-0.09f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, -0.35f,	0.25f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, 0.35f,	0.26f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, 0,		0.69f)),
	//４－５－１	ｄｖ＿１
	new s_formation_data((int)E_FORMATION.F_4_5_1_dv_1, 1, "４－５－１　ｄｖ＿１",
		new s_position_data(E_ROLE.GK,  E_AREA.GK,	 E_AREA_D.GK, 0,		-0.85f),
		new s_position_data(E_ROLE.DF,  E_AREA.LSDF, E_AREA_D.LDF, -0.58f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, -0.17f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, 0.17f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.RSDF, E_AREA_D.RDF, 0.58f,		-0.55f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, -0.34f,	-0.13f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0.34f,	-0.13f),
		new s_position_data(E_ROLE.MF,  E_AREA.LSMF, E_AREA_D.LMF, -0.66f,	0.25f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, 0,	0.26f),
		new s_position_data(E_ROLE.MF,  E_AREA.RSMF, E_AREA_D.RMF, 0.66f,		0.26f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, 0,		0.69f)),
	//４－５－１	ｔｖ＿１
	new s_formation_data((int)E_FORMATION.F_4_5_1_tv_1, 1, "４－５－１　ｔｖ＿１",
		new s_position_data(E_ROLE.GK,  E_AREA.GK,	 E_AREA_D.GK, 0,		-0.85f),
		new s_position_data(E_ROLE.DF,  E_AREA.LSDF, E_AREA_D.LDF, -0.58f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, -0.17f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, 0.17f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.RSDF, E_AREA_D.RDF, 0.58f,		-0.55f),
		new s_position_data(E_ROLE.MF,  E_AREA.LSMF, E_AREA_D.DMF, -0.42f,	-0.08f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0,		-0.08f),
		new s_position_data(E_ROLE.MF,  E_AREA.RSMF, E_AREA_D.DMF, 0.42f,		-0.08f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, -0.33f,	0.25f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, 0.33f,	0.25f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, 0,		0.69f)),
	//４－５－１	ｔｖ＿２
	new s_formation_data((int)E_FORMATION.F_4_5_1_tv_2, 1, "４－５－１　ｔｖ＿２",
		new s_position_data(E_ROLE.GK,  E_AREA.GK,	 E_AREA_D.GK, 0,		-0.85f),
		new s_position_data(E_ROLE.DF,  E_AREA.LSDF, E_AREA_D.LDF, -0.58f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, -0.17f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, 0.17f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.RSDF, E_AREA_D.RDF, 0.58f,		-0.55f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, -0.42f,	-0.08f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0,		-0.08f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0.42f,		-0.08f),
		new s_position_data(E_ROLE.MF,  E_AREA.LSMF, E_AREA_D.LMF, -0.64f,	0.25f),
		new s_position_data(E_ROLE.MF,  E_AREA.RSMF, E_AREA_D.RMF, 0.64f,		0.25f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, 0,		0.69f)),

	//５－４－１	１ｖ＿１
	new s_formation_data((int)E_FORMATION.F_5_4_1_1v_1, 1, "５－４－１　１ｖ＿１",
		new s_position_data(E_ROLE.GK,  E_AREA.GK,	 E_AREA_D.GK, 0,		-0.85f),
		new s_position_data(E_ROLE.DF,  E_AREA.LSDF, E_AREA_D.LDF, -0.66f,	-0.45f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, -0.35f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, 0,		-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, 0.35f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.RSDF, E_AREA_D.RDF, 0.66f,		-0.45f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0,		-0.09f),
		new s_position_data(E_ROLE.MF,  E_AREA.LSMF, E_AREA_D.LMF, -0.64f,	0.25f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, 0,	0.25f),
		new s_position_data(E_ROLE.MF,  E_AREA.RSMF, E_AREA_D.RMF, 0.64f,		0.25f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, 0,		0.69f)),
	//５－４－１	ｄｖ＿１
	new s_formation_data((int)E_FORMATION.F_5_4_1_dv_1, 1, "５－４－１　ｄｖ＿１",
		new s_position_data(E_ROLE.GK,  E_AREA.GK,	 E_AREA_D.GK, 0,		-0.85f),
		new s_position_data(E_ROLE.DF,  E_AREA.LSDF, E_AREA_D.LDF, -0.66f,	-0.45f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, -0.35f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, 0,		-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, 0.35f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.RSDF, E_AREA_D.RDF, 0.66f,		-0.45f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, -0.33f,	-0.09f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0.33f,	-0.09f),
		new s_position_data(E_ROLE.MF,  E_AREA.LSMF, E_AREA_D.LMF, -0.64f,	0.25f),
		new s_position_data(E_ROLE.MF,  E_AREA.RSMF, E_AREA_D.RMF, 0.64f,		0.25f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, 0,		0.69f)),

	//３－５－２	１ｖ＿１
	new s_formation_data((int)E_FORMATION.F_3_5_2_1v_1, 2, "３－５－２　１ｖ＿１",
		new s_position_data(E_ROLE.GK,  E_AREA.GK,	 E_AREA_D.GK, 0,		-0.85f),
		new s_position_data(E_ROLE.DF,  E_AREA.LSDF, E_AREA_D.CDF, -0.42f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, 0,		-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.RSDF, E_AREA_D.CDF, 0.42f,		-0.55f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0,		-0.09f),
		new s_position_data(E_ROLE.MF,  E_AREA.LSMF, E_AREA_D.LMF, -0.6f,	0.03f),
		new s_position_data(E_ROLE.MF,  E_AREA.RSMF, E_AREA_D.RMF, 0.6f,		0.03f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, -0.33f,	0.25f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, 0.33f,	0.25f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, -0.45f,	0.64f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, 0.45f,	0.64f)),
	//３－５－２	１ｖ＿２
	new s_formation_data((int)E_FORMATION.F_3_5_2_1v_2, 2, "３－５－２　１ｖ＿２",
		new s_position_data(E_ROLE.GK,  E_AREA.GK,	 E_AREA_D.GK, 0,		-0.85f),
		new s_position_data(E_ROLE.DF,  E_AREA.LSDF, E_AREA_D.CDF, -0.42f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, 0,		-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.RSDF, E_AREA_D.CDF, 0.42f,		-0.55f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0,		-0.09f),
		new s_position_data(E_ROLE.MF,  E_AREA.LSMF, E_AREA_D.LMF, -0.61f,	0.25f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, -0.22f,	0.25f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, 0.19f,	0.25f),
		new s_position_data(E_ROLE.MF,  E_AREA.RSMF, E_AREA_D.RMF, 0.61f,		0.25f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, -0.45f,	0.64f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, 0.45f,	0.64f)),
	//３－５－２	ｄｖ＿１
	new s_formation_data((int)E_FORMATION.F_3_5_2_dv_1, 2, "３－５－２　ｄｖ＿１",
		new s_position_data(E_ROLE.GK,  E_AREA.GK,	 E_AREA_D.GK, 0,		-0.85f),
		new s_position_data(E_ROLE.DF,  E_AREA.LSDF, E_AREA_D.CDF, -0.42f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, 0,		-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.RSDF, E_AREA_D.CDF, 0.42f,		-0.55f),
		new s_position_data(E_ROLE.MF,  E_AREA.LSMF, E_AREA_D.LMF, -0.63f,	-0.09f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, -0.22f,	-0.09f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0.22f,	-0.09f),
		new s_position_data(E_ROLE.MF,  E_AREA.RSMF, E_AREA_D.RMF, 0.63f,		-0.09f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, 0,	0.25f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, -0.45f,	0.64f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, 0.45f,	0.64f)),
	//３－５－２	ｄｖ＿２
	new s_formation_data((int)E_FORMATION.F_3_5_2_dv_2, 2, "３－５－２　ｄｖ＿２",
		new s_position_data(E_ROLE.GK,  E_AREA.GK,	 E_AREA_D.GK, 0,		-0.85f),
		new s_position_data(E_ROLE.DF,  E_AREA.LSDF, E_AREA_D.CDF, -0.42f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, 0,		-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.RSDF, E_AREA_D.CDF, 0.42f,		-0.55f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, -0.29f,	-0.1f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0.29f,	-0.1f),
		new s_position_data(E_ROLE.MF,  E_AREA.LSMF, E_AREA_D.LMF, -0.63f,	0.03f),
		new s_position_data(E_ROLE.MF,  E_AREA.RSMF, E_AREA_D.RMF, 0.63f,		0.03f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, 0,		0.25f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, -0.45f,	0.64f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, 0.45f,	0.64f)),
	//３－５－２	ｔｖ＿１
	new s_formation_data((int)E_FORMATION.F_3_5_2_tv_1, 2, "３－５－２　ｔｖ＿１",
		new s_position_data(E_ROLE.GK,  E_AREA.GK,	 E_AREA_D.GK, 0,		-0.85f),
		new s_position_data(E_ROLE.DF,  E_AREA.LSDF, E_AREA_D.CDF, -0.42f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, 0,		-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.RSDF, E_AREA_D.CDF, 0.42f,		-0.55f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, -0.33f,	-0.1f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0,	-0.1f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0.33f,	-0.1f),
		new s_position_data(E_ROLE.MF,  E_AREA.LSMF, E_AREA_D.LMF, -0.63f,	0.25f),
		new s_position_data(E_ROLE.MF,  E_AREA.RSMF, E_AREA_D.RMF, 0.63f,		0.25f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, -0.37f,	0.64f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, 0.37f,	0.64f)),

	//４－４－２	１ｖ＿１
	new s_formation_data((int)E_FORMATION.F_4_4_2_1v_1, 2, "４－４－２　１ｖ＿１",
		new s_position_data(E_ROLE.GK,  E_AREA.GK,	 E_AREA_D.GK, 0,		-0.85f),
		new s_position_data(E_ROLE.DF,  E_AREA.LSDF, E_AREA_D.LDF, -0.58f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, -0.17f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, 0.17f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.RSDF, E_AREA_D.RDF, 0.58f,		-0.55f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0,		-0.1f),
		new s_position_data(E_ROLE.MF,  E_AREA.LSMF, E_AREA_D.LMF, -0.63f,	0.05f),
		new s_position_data(E_ROLE.MF,  E_AREA.RSMF, E_AREA_D.RMF, 0.63f,		0.05f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, 0,	0.25f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, -0.37f,	0.64f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, 0.37f,	0.64f)),
	//４－４－２	ｄｖ＿１
	new s_formation_data((int)E_FORMATION.F_4_4_2_dv_1, 2, "４－４－２　ｄｖ＿１",
		new s_position_data(E_ROLE.GK,  E_AREA.GK,	 E_AREA_D.GK, 0,		-0.85f),
		new s_position_data(E_ROLE.DF,  E_AREA.LSDF, E_AREA_D.LDF, -0.58f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, -0.17f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, 0.17f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.RSDF, E_AREA_D.RDF, 0.58f,		-0.55f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, -0.33f,	-0.1f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0.33f,	-0.1f),
		new s_position_data(E_ROLE.MF,  E_AREA.LSMF, E_AREA_D.LMF, -0.62f,	0.25f),
		new s_position_data(E_ROLE.MF,  E_AREA.RSMF, E_AREA_D.RMF, 0.62f,		0.25f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, -0.37f,	0.64f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, 0.37f,	0.64f)),
	//４－４－２	ｄｖ＿２
	new s_formation_data((int)E_FORMATION.F_4_4_2_dv_2, 2, "４－４－２　ｄｖ＿２",
		new s_position_data(E_ROLE.GK,  E_AREA.GK,	 E_AREA_D.GK, 0,		-0.85f),
		new s_position_data(E_ROLE.DF,  E_AREA.LSDF, E_AREA_D.LDF, -0.58f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, -0.17f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, 0.17f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.RSDF, E_AREA_D.RDF, 0.58f,		-0.55f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, -0.37f,	-0.1f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0.37f,	-0.1f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, -0.37f,	0.27f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, 0.37f,	0.27f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, -0.37f,	0.64f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, 0.37f,	0.64f)),
	//４－４－２	ｄｖ＿３
	new s_formation_data((int)E_FORMATION.F_4_4_2_dv_3, 2, "４－４－２　ｄｖ＿３",
		new s_position_data(E_ROLE.GK,  E_AREA.GK,	 E_AREA_D.GK, 0,		-0.85f),
		new s_position_data(E_ROLE.DF,  E_AREA.LSDF, E_AREA_D.LDF, -0.58f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, -0.17f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, 0.17f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.RSDF, E_AREA_D.RDF, 0.58f,		-0.55f),
		new s_position_data(E_ROLE.MF,  E_AREA.LSMF, E_AREA_D.LMF, -0.62f,	0.04f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, -0.28f,	0f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0.28f,	0f),
		new s_position_data(E_ROLE.MF,  E_AREA.RSMF, E_AREA_D.RMF, 0.62f,		0.04f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, -0.37f,	0.64f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, 0.37f,	0.64f)),
	//４－４－２	ｔｖ＿１
	new s_formation_data((int)E_FORMATION.F_4_4_2_tv_1, 2, "４－４－２　ｔｖ＿１",
		new s_position_data(E_ROLE.GK,  E_AREA.GK,	 E_AREA_D.GK, 0,		-0.85f),
		new s_position_data(E_ROLE.DF,  E_AREA.LSDF, E_AREA_D.LDF, -0.58f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, -0.17f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, 0.17f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.RSDF, E_AREA_D.RDF, 0.58f,		-0.55f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, -0.42f,	-0.09f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0,	-0.09f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0.42f,	-0.09f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, 0,	0.22f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, -0.37f,	0.64f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, 0.37f,	0.64f)),

	//５－３－２	１ｖ＿１
	new s_formation_data((int)E_FORMATION.F_5_3_2_1v_1, 2, "５－３－２　１ｖ＿１",
		new s_position_data(E_ROLE.GK,  E_AREA.GK,	 E_AREA_D.GK, 0,		-0.85f),
		new s_position_data(E_ROLE.DF,  E_AREA.LSDF, E_AREA_D.LDF, -0.79f,	-0.46f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, -0.39f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, 0,		-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, 0.39f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.RSDF, E_AREA_D.RDF, 0.79f,		-0.46f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0,		-0.09f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, -0.37f,	0.26f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, 0.37f,	0.26f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, -0.37f,	0.64f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, 0.37f,	0.64f)),
	//５－３－２	ｄｖ＿１
	new s_formation_data((int)E_FORMATION.F_5_3_2_dv_1, 2, "５－３－２　ｄｖ＿１",
		new s_position_data(E_ROLE.GK,  E_AREA.GK,	 E_AREA_D.GK, 0,		-0.85f),
		new s_position_data(E_ROLE.DF,  E_AREA.LSDF, E_AREA_D.LDF, -0.79f,	-0.46f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, -0.39f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, 0,		-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, 0.39f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.RSDF, E_AREA_D.RDF, 0.79f,		-0.46f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, -0.32f,	-0.09f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0.32f,	-0.09f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, 0,	0.26f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, -0.37f,	0.64f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, 0.37f,	0.64f)),

	//３－４－３	１ｖ＿１
	new s_formation_data((int)E_FORMATION.F_3_4_3_1v_1, 3, "３－４－３　１ｖ＿１",
		new s_position_data(E_ROLE.GK,  E_AREA.GK,	 E_AREA_D.GK, 0,		-0.85f),
		new s_position_data(E_ROLE.DF,  E_AREA.LSDF, E_AREA_D.CDF, -0.43f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, 0,		-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.RSDF, E_AREA_D.CDF, 0.43f,		-0.55f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0,		-0.09f),
		new s_position_data(E_ROLE.MF,  E_AREA.LSMF, E_AREA_D.LMF, -0.63f,	0.04f),
		new s_position_data(E_ROLE.MF,  E_AREA.RSMF, E_AREA_D.RMF, 0.63f,		0.04f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, 0,	0.24f),
		new s_position_data(E_ROLE.FW,  E_AREA.LWING,E_AREA_D.LWG, -0.61f,	0.62f),
		new s_position_data(E_ROLE.FW,  E_AREA.RWING,E_AREA_D.RWG, 0.61f,		0.62f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, 0,		0.71f)),
	//３－４－３	１ｖ＿２
	new s_formation_data((int)E_FORMATION.F_3_4_3_1v_2, 3, "３－４－３　１ｖ＿２",
		new s_position_data(E_ROLE.GK,  E_AREA.GK,	 E_AREA_D.GK, 0,		-0.85f),
		new s_position_data(E_ROLE.DF,  E_AREA.LSDF, E_AREA_D.CDF, -0.43f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, 0,		-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.RSDF, E_AREA_D.CDF, 0.43f,		-0.55f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0,		-0.09f),
		new s_position_data(E_ROLE.MF,  E_AREA.LSMF, E_AREA_D.LMF, -0.63f,	0.04f),
		new s_position_data(E_ROLE.MF,  E_AREA.RSMF, E_AREA_D.RMF, 0.63f,		0.04f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, 0,	0.24f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, -0.42f,	0.62f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, 0.42f,	0.62f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, 0,		0.71f)),
	//３－４－３	ｄｖ＿１
	new s_formation_data((int)E_FORMATION.F_3_4_3_dv_1, 3, "３－４－３　ｄｖ＿１",
		new s_position_data(E_ROLE.GK,  E_AREA.GK,	 E_AREA_D.GK, 0,		-0.85f),
		new s_position_data(E_ROLE.DF,  E_AREA.LSDF, E_AREA_D.CDF, -0.43f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, 0,		-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.RSDF, E_AREA_D.CDF, 0.43f,		-0.55f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, -0.38f,	-0.11f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0.38f,	-0.11f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, -0.38f,	0.22f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, 0.38f,	0.22f),
		new s_position_data(E_ROLE.FW,  E_AREA.LWING,E_AREA_D.LWG, -0.61f,	0.62f),
		new s_position_data(E_ROLE.FW,  E_AREA.RWING,E_AREA_D.RWG, 0.61f,		0.62f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, 0,		0.71f)),
	//３－４－３	ｄｖ＿２
	new s_formation_data((int)E_FORMATION.F_3_4_3_dv_2, 3, "３－４－３　ｄｖ＿２",
		new s_position_data(E_ROLE.GK,  E_AREA.GK,	 E_AREA_D.GK, 0,		-0.85f),
		new s_position_data(E_ROLE.DF,  E_AREA.LSDF, E_AREA_D.CDF, -0.43f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, 0,		-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.RSDF, E_AREA_D.CDF, 0.43f,		-0.55f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, -0.36f,	-0.11f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0.36f,	-0.11f),
		new s_position_data(E_ROLE.MF,  E_AREA.LSMF, E_AREA_D.LMF, -0.62f,	0.32f),
		new s_position_data(E_ROLE.MF,  E_AREA.RSMF, E_AREA_D.RMF, 0.62f,		0.32f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, -0.33f,	0.62f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, 0.33f,	0.62f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, 0,		0.71f)),
	//３－４－３	ｔｖ＿１
	new s_formation_data((int)E_FORMATION.F_3_4_3_tv_1, 3, "３－４－３　ｔｖ＿１",
		new s_position_data(E_ROLE.GK,  E_AREA.GK,	 E_AREA_D.GK, 0,		-0.85f),
		new s_position_data(E_ROLE.DF,  E_AREA.LSDF, E_AREA_D.CDF, -0.43f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, 0,		-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.RSDF, E_AREA_D.CDF, 0.43f,		-0.55f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, -0.35f,	-0.08f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0,	-0.08f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0.35f,	-0.08f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, 0,	0.25f),
		new s_position_data(E_ROLE.FW,  E_AREA.LWING,E_AREA_D.LWG, -0.58f,	0.62f),
		new s_position_data(E_ROLE.FW,  E_AREA.RWING,E_AREA_D.RWG, 0.58f,		0.62f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, 0,		0.71f)),
	//３－４－３	ｔｖ＿２
	new s_formation_data((int)E_FORMATION.F_3_4_3_tv_2, 3, "３－４－３　ｔｖ＿２",
		new s_position_data(E_ROLE.GK,  E_AREA.GK,	 E_AREA_D.GK, 0,		-0.85f),
		new s_position_data(E_ROLE.DF,  E_AREA.LSDF, E_AREA_D.CDF, -0.43f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, 0,		-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.RSDF, E_AREA_D.CDF, 0.43f,		-0.55f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, -0.35f,	-0.08f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0,	-0.08f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0.35f,	-0.08f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, 0,	0.25f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, -0.33f,	0.62f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, 0.33f,	0.62f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, 0,		0.71f)),

	//４－３－３	１ｖ＿１
	new s_formation_data((int)E_FORMATION.F_4_3_3_1v_1, 3, "４－３－３　１ｖ＿１",
		new s_position_data(E_ROLE.GK,  E_AREA.GK,	 E_AREA_D.GK, 0,		-0.85f),
		new s_position_data(E_ROLE.DF,  E_AREA.LSDF, E_AREA_D.LDF, -0.58f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, -0.17f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, 0.17f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.RSDF, E_AREA_D.RDF, 0.58f,		-0.55f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0,		-0.08f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, -0.35f,	0.25f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, 0.35f,	0.25f),
		new s_position_data(E_ROLE.FW,  E_AREA.LWING,E_AREA_D.LWG, -0.58f,	0.62f),
		new s_position_data(E_ROLE.FW,  E_AREA.RWING,E_AREA_D.RWG, 0.58f,		0.62f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, 0,		0.71f)),
	//４－３－３	ｄｖ＿１
	new s_formation_data((int)E_FORMATION.F_4_3_3_dv_1, 3, "４－３－３　ｄｖ＿１",
		new s_position_data(E_ROLE.GK,  E_AREA.GK,	 E_AREA_D.GK, 0,		-0.85f),
		new s_position_data(E_ROLE.DF,  E_AREA.LSDF, E_AREA_D.LDF, -0.58f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, -0.17f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, 0.17f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.RSDF, E_AREA_D.RDF, 0.58f,		-0.55f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, -0.35f,	-0.08f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0.35f,	-0.08f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, 0,	0.25f),
		new s_position_data(E_ROLE.FW,  E_AREA.LWING,E_AREA_D.LWG, -0.58f,	0.62f),
		new s_position_data(E_ROLE.FW,  E_AREA.RWING,E_AREA_D.RWG, 0.58f,		0.62f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, 0,		0.71f)),
	//４－３－３	ｔｖ＿１
	new s_formation_data((int)E_FORMATION.F_4_3_3_tv_1, 3, "４－３－３　ｔｖ＿１",
		new s_position_data(E_ROLE.GK,  E_AREA.GK,	 E_AREA_D.GK, 0,		-0.85f),
		new s_position_data(E_ROLE.DF,  E_AREA.LSDF, E_AREA_D.LDF, -0.58f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, -0.17f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, 0.17f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.RSDF, E_AREA_D.RDF, 0.58f,		-0.55f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, -0.35f,	0),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0,	0),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0.35f,	0),
		new s_position_data(E_ROLE.FW,  E_AREA.LWING,E_AREA_D.LWG, -0.58f,	0.62f),
		new s_position_data(E_ROLE.FW,  E_AREA.RWING,E_AREA_D.RWG, 0.58f,		0.62f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, 0,		0.71f)),

	//フリーフォーメーション
	new s_formation_data((int)E_FORMATION.F_FREE, 4, "フリーフォーメーション",
		new s_position_data(E_ROLE.GK,  E_AREA.GK,	 E_AREA_D.GK, 0,		-0.85f),
		new s_position_data(E_ROLE.DF,  E_AREA.LSDF, E_AREA_D.LDF, -0.58f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, -0.17f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.CDF,  E_AREA_D.CDF, 0.17f,	-0.55f),
		new s_position_data(E_ROLE.DF,  E_AREA.RSDF, E_AREA_D.RDF, 0.58f,		-0.55f),
		new s_position_data(E_ROLE.MF,  E_AREA.DMF,  E_AREA_D.DMF, 0,		-0.1f),
		new s_position_data(E_ROLE.MF,  E_AREA.LSMF, E_AREA_D.LMF, -0.63f,	0.05f),
		new s_position_data(E_ROLE.MF,  E_AREA.RSMF, E_AREA_D.RMF, 0.63f,		0.05f),
		new s_position_data(E_ROLE.MF,  E_AREA.AMF,  E_AREA_D.OMF, 0,	0.25f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, -0.37f,	0.64f),
		new s_position_data(E_ROLE.FW,  E_AREA.FW,	 E_AREA_D.FW, 0.37f,	0.64f))
	};

	/*! @name フォーメーションデータ取得
	 * @param formation_id	: フォーメーションID（START_ID_IN_CATEGORY指定時はカテゴリID）
	 * @param index			: 取得項目
	 */
	public static object get_formation_data( int formation_id, FORMATION_DATA_INDEX index )
	{
		// ret stays null for an unknown id, for an unknown category, or for a selector with no
		// case below, such as FORMATION_ID. Every non-null result is boxed, so ints and structs
		// come back as copies that the caller must unbox.
		object ret = null;

		//カテゴリ内の先頭フォーメーションID
		if( FORMATION_DATA_INDEX.START_ID_IN_CATEGORY == index )
		{
			// The first entry in table order whose category equals the argument wins, giving the
			// lowest id in that category. For example category 3 gives 24 (F_3_4_3_1v_1), while
			// category 5 gives null.
			for( int i = 0; i < formation_datas.Length; i++ )
			{
				if( formation_datas[i].category == formation_id )
				{
					ret = formation_datas[i].formation_id;
					break;
				}
			}
		}
		else
		{
			// Counts how many earlier neighbouring entries share the current entry's category. It
			// is updated for each entry before the id test, so it already holds the right value
			// when the match is found.
			int index_in_category = 0;
			// Starts at 0, a category no entry uses, so the first entry always takes the reset
			// branch and gets index 0.
			int current_category = 0;
			for( int i = 0; i < formation_datas.Length; i++ )
			{
				//カテゴリ内の順番
				if( current_category != formation_datas[i].category )
				{
					// A change of category between neighbours restarts the count. This gives true
					// per-category positions only because each category's entries are contiguous
					// in the table.
					current_category = formation_datas[i].category;
					index_in_category = 0;
				}
				else
					index_in_category++;

				// Worked case for INDEX_IN_CATEGORY: id 14 (F_3_5_2_dv_1) follows ids 12 and 13 in
				// category 2, so the counter reads 0, 1, 2 and returns 2. If two entries shared an
				// id, the first in table order would be used.
				if( formation_datas[i].formation_id == formation_id )
				{
					switch( index )
					{
					// Each case copies one field into ret. The position fields are s_position_data
					// structs boxed as copies, so editing a returned value leaves the table
					// unchanged.
					case FORMATION_DATA_INDEX.CATEGORY:				ret = formation_datas[i].category;		break;
					case FORMATION_DATA_INDEX.NAME:					ret = formation_datas[i].name;			break;
					case FORMATION_DATA_INDEX.POSITION_01:			ret = formation_datas[i].position_01;	break;
					case FORMATION_DATA_INDEX.POSITION_02:			ret = formation_datas[i].position_02;	break;
					case FORMATION_DATA_INDEX.POSITION_03:			ret = formation_datas[i].position_03;	break;
					case FORMATION_DATA_INDEX.POSITION_04:			ret = formation_datas[i].position_04;	break;
					case FORMATION_DATA_INDEX.POSITION_05:			ret = formation_datas[i].position_05;	break;
					case FORMATION_DATA_INDEX.POSITION_06:			ret = formation_datas[i].position_06;	break;
					case FORMATION_DATA_INDEX.POSITION_07:			ret = formation_datas[i].position_07;	break;
					case FORMATION_DATA_INDEX.POSITION_08:			ret = formation_datas[i].position_08;	break;
					case FORMATION_DATA_INDEX.POSITION_09:			ret = formation_datas[i].position_09;	break;
					case FORMATION_DATA_INDEX.POSITION_10:			ret = formation_datas[i].position_10;	break;
					case FORMATION_DATA_INDEX.POSITION_11:			ret = formation_datas[i].position_11;	break;
					case FORMATION_DATA_INDEX.ALL:					ret = formation_datas[i];				break;
					case FORMATION_DATA_INDEX.INDEX_IN_CATEGORY:	ret = index_in_category;				break;
					}
				}
				// Stops at the first match that produced a value. When the id matches but the
				// selector has no case, ret stays null and the loop runs on to the end of the
				// table.
				if( null != ret )
					break;
			}
		}
		return ret;
	}

	//! カテゴリに属するフォーメーションデータ一覧を取得
	public static s_formation_data[] get_category_datas( int category_id )
	{
		// Makes two passes over the table: the first counts matches so the result array can be
		// sized exactly, and the second copies them in table order.
		int count = 0;
		for( int i = 0; i < formation_datas.Length; i++ )
		{
			if( formation_datas[i].category == category_id )
				count++;
		}

		s_formation_data[] ret = null;
		// With no match, such as category 0 or 5, the result is null rather than an empty array,
		// so callers must check for null.
		if( 0 < count )
		{
			// Example: category 2 has 12 entries (ids 12 to 23), so a 12-element array is filled;
			// category 4 gives a single element, the free formation.
			ret = new s_formation_data[count];
			int set_index = 0;
			for( int i = 0; i < formation_datas.Length; i++ )
			{
				if( formation_datas[i].category == category_id )
				{
					// Array elements are struct copies, so changing them does not touch
					// formation_datas.
					ret[set_index] = formation_datas[i];
					set_index++;
				}
			}
		}
		return ret;
	}

	//! フォーメーションIDからカテゴリを取得
	public static E_CATEGORY get_category( int formation_id )
	{
		// MAX is returned when no entry has the id, which lets callers tell an unknown id from a
		// real category. For example id 31 (F_4_3_3_dv_1) gives THREE_TOP, and id 34 gives MAX.
		E_CATEGORY ret = E_CATEGORY.MAX;
		for( int i = 0; i < formation_datas.Length; i++ )
		{
			if( formation_datas[i].formation_id == formation_id )
			{
				// The stored int is cast directly; the result is a named value because the table's
				// category numbers are exactly E_CATEGORY's 1 to 4.
				ret = (E_CATEGORY)formation_datas[i].category;
				break;
			}
		}
		return ret;
	}

	//!ポジション座標計算
	static s_position_data AdjustPosition( s_position_data _org_dat )
	{
		// Converts one slot to field units, snaps it to the grid and converts it back, so the
		// returned fractions are the nearest grid points to the original ones.
		s_position_data return_dat = new s_position_data(_org_dat.role, _org_dat.area, _org_dat.area_detail, _org_dat.position_x, _org_dat.position_y);
		Vector2 vec = Vector2.zero;
		// Worked case: x 0.44 times 192.5 is 84.7, which AdjustGrid rounds to 85 and snaps to 80,
		// and dividing back gives about 0.4156. y -0.55 times 255 is -140.25, which rounds to
		// -140, already a multiple of 20, and comes back as about -0.549.
		vec.x = return_dat.position_x*(default_field_width/2f);
		vec.y = return_dat.position_y*(default_field_height/2f);
		vec = AdjustGrid(vec);
		// Dividing by the same half sizes returns the snapped values to the fractional scale that
		// the table and GetPosition use. Role, area and area_detail are carried over unchanged,
		// even if the snapped point would lie in another zone.
		vec.x /= (default_field_width/2f);
		vec.y /= (default_field_height/2f);
		return_dat.position_x = vec.x;
		return_dat.position_y = vec.y;
		return return_dat;
	}

	//! フィールド上の座標をグリットにそれぞれ約数化します
	public static Vector2 AdjustGrid(Vector2 _pos)
	{
		// Convert.ToInt32 rounds the float to the nearest integer, sends exact halves to the even
		// neighbour, and throws OverflowException for values outside the Int32 range; all snapping
		// after this is in integers.
		int x = System.Convert.ToInt32(	_pos.x );
		int y = System.Convert.ToInt32(	_pos.y );

		// C# integer division truncates toward zero and % keeps the sign of x, so negative and
		// non-negative values are handled in separate branches to step away from zero when needed.
		if( 0 > x )
		{
			// For negative x, (x/grid_x)*grid_x is the multiple nearer zero, and one more step is
			// subtracted when the remainder's size exceeds half a step. With grid_x 20, -35 leaves
			// a remainder of -15 and becomes -20 - 20 = -40, while -30 leaves -10, which is not
			// above 10, so it stays at -20; an exact half step rounds toward zero.
			if( Mathf.Abs(x%grid_x) > grid_x/2 )
				x = (x/grid_x)*grid_x - grid_x;
			else
				x = (x/grid_x)*grid_x;
		}
		else
		{
			// Mirrors the negative branch: 35 becomes 40, 30 stays 20, and 0 stays 0. grid_x/2 is
			// integer division, so with an odd step such as 21 the threshold is 10, and a
			// remainder of 11 already rounds up.
			if( Mathf.Abs(x%grid_x) > grid_x/2 )
				x = (x/grid_x)*grid_x + grid_x;
			else
				x = (x/grid_x)*grid_x;
		}

		// The y axis repeats the same rounding, this time with grid_y as the step.
		if( 0 > y )
		{
			if( Mathf.Abs(y%grid_y) > grid_y/2 )
				y = (y/grid_y)*grid_y - grid_y;
			else
				y = (y/grid_y)*grid_y;
		}
		else
		{
			if( Mathf.Abs(y%grid_y) > grid_y/2 )
				y = (y/grid_y)*grid_y + grid_y;
			else
				y = (y/grid_y)*grid_y;
		}
		// Both results are whole multiples of their grid steps, returned as floats in field units.
		return new Vector2( System.Convert.ToSingle(x), System.Convert.ToSingle(y) );
	}

	//! フィールド上の座標からポジション区分を取得
	public static E_AREA GetPosition(float x, float y)
	{
		// x is scaled by 10 and y by 14 and rounded, so the zone tests compare small integers. For
		// example a slot at (-0.58, -0.55) becomes (-6, -8), which is on the last line and left of
		// -4, so it is LSDF.
		int field_pos_x = Mathf.RoundToInt(x*10);
		int field_pos_y = Mathf.RoundToInt(y*14);
		// Every branch of the chain below assigns area, so this starting value is always
		// overwritten.
		E_AREA area = E_AREA.GK;

		//ゴールキーパー
		if( GK_X_EQ == field_pos_x && GK_Y_EQ >= field_pos_y )
			area = E_AREA.GK;

		//前線
		else if( FW_BORDER_Y_GE <= field_pos_y )
		{
			// The front line is tested first, and x splits it into LWING, RWING or FW. For example
			// (0.61, 0.62) becomes (6, 9), right of 4, so RWING, while (0, 0.71) becomes (0, 10),
			// which is FW.
			if( L_BORDER_X_LE > field_pos_x )
				area = E_AREA.LWING;
			else if( R_BORDER_X_GE < field_pos_x )
				area = E_AREA.RWING;
			else
				area = E_AREA.FW;
		}
		//最終ライン
		else if( DF_BORDER_Y_LE >= field_pos_y )
		{
			// Reached only when scaled y is below 6 and the goalkeeper test failed. A point at x 0
			// with y -12 would already have been GK, whereas x 1 at the same depth lands here as
			// CDF.
			if( L_BORDER_X_LE > field_pos_x )
				area = E_AREA.LSDF;
			else if( R_BORDER_X_GE < field_pos_x )
				area = E_AREA.RSDF;
			else
				area = E_AREA.CDF;
		}
		//中盤
		else
		{
			//左より
			if( L_BORDER_X_LE > field_pos_x )
				area = E_AREA.LSMF;
			//右より
			else if( R_BORDER_X_GE < field_pos_x )
				area = E_AREA.RSMF;
			//前中盤より
			else if( AMF_BORDER_Y_GE < field_pos_y )
				area = E_AREA.AMF;
			//間
			else
				area = E_AREA.DMF;
		}
		// In midfield (scaled y -5 to 5) the side tests come before the depth test, so a wide
		// point is LSMF or RSMF at any depth. For example (-0.63, 0.04) gives (-6, 1) and is LSMF,
		// while (0, -0.09) gives (0, -1) and is DMF.
		return area;
	}
}
