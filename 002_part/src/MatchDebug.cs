/*
 * Draws a debug IMGUI panel near the right screen edge for choosing the MY_TEAM team skill that
 * NativeMatchPlugin keys by the value 4. OnGUI shows a button labeled with the active skill; the
 * button expands or collapses a scrollable list of _skill_table entries. Picking an entry resets
 * that skill and, unless the entry was already active, sets its id. _skill_id holds the chosen
 * table index, not the skill id, and Init returns both the plugin and this state to no skill.
 * dispHistoryInfo lays out history and offense-side data read from the plugin, and
 * getPlayerSkillName turns a player skill number into a label.
 */
using UnityEngine;

public class MatchDebug : MonoBehaviour {

	/// <summary>
	/// Pairs a team skill id with the label shown on its list button.
	/// </summary>
	struct SkillTable
	{
		public int id;
		public string name;
		public SkillTable( int id_, string name_ )
		{
			id = id_;
			name = name_;
		}
	}
	/// <summary>
	/// The ids skip values (2 and 22 to 25, among others), so a row's index differs from its id:
	/// index 0 holds id 1 and index 1 holds id 3. The selection stores the index and sends .id to
	/// the plugin.
	/// </summary>
	SkillTable[] _skill_table = new SkillTable[]{
		new SkillTable( 1, "中央突破LV1"),	//	1
		new SkillTable( 3, "両サイド攻撃LV1"),	//	3
		new SkillTable( 4, "両サイド攻撃LV2"),	//	4
		new SkillTable( 5, "サイド攻撃LV1"),	//	5
		new SkillTable( 6, "サイド攻撃LV2"),	//	6
		new SkillTable( 7, "シュート重視LV1"),	//	7
		new SkillTable( 8, "シュート重視LV2"),	//	8
		new SkillTable( 9, "パス重視LV1"),		//	9
		new SkillTable( 10, "パス重視LV2"),	//	10
		new SkillTable( 11, "ドリブル重視LV1"),	//	11
		new SkillTable( 12, "ドリブル重視LV2"),	//	12
		new SkillTable( 13, "センター守備LV1"),	//	13
		new SkillTable( 14, "センター守備LV2"),	//	14
		new SkillTable( 15, "両サイド守備LV1"),	//	15
		new SkillTable( 16, "両サイド守備LV2"),	//	16
		new SkillTable( 17, "サイド守備LV1"),		//	17
		new SkillTable( 18, "サイド守備LV2"),		//	18
		new SkillTable( 19, "シュート対応"),	//	19
		new SkillTable( 20, "パス対応"),		//	20
		new SkillTable( 21, "ドリブル対応"),	//	21
		new SkillTable( 26, "特攻LV1"),
		new SkillTable( 28, "カテナチオLV1"),
		new SkillTable( 30, "パワープレーLV1"),
		new SkillTable( 31, "パワープレーLV2"),
		new SkillTable( 36, "全員体力温存"),
		new SkillTable( 37, "全員体力回復"),
		new SkillTable( 49, "全員状態回復"),
		new SkillTable( 54, "戦術キーマン"),
		new SkillTable( 78, "中央への誘い"),
		new SkillTable( 79, "サイドへの誘い"),
    };

	public int _match_speed;
	/// <summary>
	/// Whether the skill list is expanded; the top button flips it.
	/// </summary>
	private bool _skill_change = false;
	/// <summary>
	/// Index into _skill_table of the active entry, or -1 for none; OnGUI reads .name through it
	/// only when it is 0 or more.
	/// </summary>
	private int _skill_id = -1;
	/// <summary>
	/// Scroll offset kept across OnGUI calls, because BeginScrollView returns the new position and
	/// needs it passed back on the next call.
	/// </summary>
	private Vector2 _scroll_pos = Vector2.zero;
    public GUIStyle _style;
    public GUISkin _debugSkin;

	// Use this for initialization
	void Start () {
		// Replaces any style assigned in the inspector with a new one whose font size is 30.
		_style = new GUIStyle();
		_style.fontSize = 30;
	}
	
	/// <summary>
	/// Clears the MY_TEAM skill at 4, disables the shoot button, collapses the list and drops the
	/// selection, so the panel and the plugin agree on having no skill.
	/// </summary>
	public void Init()
	{
		NativeMatchPlugin.Plugin_ResetTeamSkill( (int)LANTEBEX.TEAM_SIDE.MY_TEAM , 4 );
		NativeMatchPlugin.Plugin_EnableShootButton( false );
		_skill_change = false;
		_skill_id = -1;
	}

	/// <summary>
	/// Runs for every IMGUI event, so the buttons are laid out and tested again on each one; a
	/// button returns true only for the event that completes its click.
	/// </summary>
	void OnGUI () {
        GUI.skin = _debugSkin;


		// The area is 350 wide and starts 360 from the right, leaving a 10-pixel margin. At a
		// Screen.width of 1920 it spans x 1560 to 1910. Its 750 height holds the 100-high button
		// plus the 600-high scroll view.
		GUILayout.BeginArea( new Rect( Screen.width-360, 10, 350, 750 ));
			
		// The label shows NONE when nothing is selected, so the -1 index is never used to read the
		// table.
		if( GUILayout.Button("実行中:"+(_skill_id < 0 ? "NONE":_skill_table[_skill_id].name), GUILayout.Height(100)) )
		{
			_skill_change = !_skill_change;
		}

		if( _skill_change )
		{
			_scroll_pos = GUILayout.BeginScrollView( _scroll_pos, GUILayout.Width(350), GUILayout.Height(600) );
			// One 50-high button per table row, labeled "id:name"; row 1, for example, reads "3:"
			// followed by its name.
			for( int i = 0 ; i < _skill_table.Length ; i++ )
			{
				SkillTable syokai = _skill_table[i];
				if ( GUILayout.Button(""+syokai.id+":" + syokai.name, GUILayout.Height(50)))
				{
					// The skill is reset before every choice, so at most one debug skill is set at
					// a time. Choosing the active entry again leaves it cleared, which works as a
					// deselect.
					NativeMatchPlugin.Plugin_ResetTeamSkill( (int)LANTEBEX.TEAM_SIDE.MY_TEAM , 4 );
					if( _skill_id != i )
					{
						_skill_id = i;
						// Sends syokai.id, the plugin's skill id, while _skill_id keeps the loop
						// index i.
						NativeMatchPlugin.Plugin_SetTeamSkill( (int)LANTEBEX.TEAM_SIDE.MY_TEAM , 4 , syokai.id , 0 );
					}
					else
					{
						_skill_id = -1;
					}
				}
			}
			GUILayout.EndScrollView();
		}
		
		GUILayout.EndArea();
	}
	
	public void AddTactics( string id )
	{	
	}
	
	/// <summary>
	/// Lays out a vertical block of the plugin's history snapshot: current step, used buffer count,
	/// the 8 m_state entries one per line, and play info for 8 slots, followed by the offense side.
	/// It issues GUILayout calls, so it can only run inside OnGUI.
	/// </summary>
	private void dispHistoryInfo()
	{
		// Fetched once per call; every field shown below comes from this one snapshot.
		NativeMatchPlugin.HistoryInfo inf = NativeMatchPlugin.Plugin_GetHistoryInfo();
		GUILayout.BeginVertical();
		GUILayout.Label( "History情報");
		GUILayout.Box( "カレントステップ:" + inf.m_currentStep );
		GUILayout.Box( "使用済みバッファ数:" + inf.m_usedBufferNum );
		string temp = string.Empty;
		// One "index:state" line for each of entries 0 to 7, so m_state must hold at least 8
		// entries.
		for( int i = 0 ; i < 8 ; i++ )
		{
			temp += string.Format( "{0}:{1}\n",
				i,
				inf.m_state[i]
			);
		}
		// GUI.skin.box returns the skin's own style object, so setting its alignment here also
		// affects later boxes drawn with this skin.
		GUIStyle style = GUI.skin.box;
		style.alignment = TextAnchor.UpperLeft;
		GUILayout.Box( "ヒストリステータス:\n" + temp ,style );
		temp = string.Empty;
		for( int i = 0 ; i < 8 ; i++ )
		{
			// Slots in state NONE add no line.
			if( inf.m_hpi[i].state == NativeMatchPlugin.HistoryInfo.HistoryPlayInfo.STATE.NONE )
			{
				continue;
			}
			// CANMOVENT slots list only state, handle, step and frame; every other state appends
			// the seven remaining fields after those four.
			if( inf.m_hpi[i].state == NativeMatchPlugin.HistoryInfo.HistoryPlayInfo.STATE.CANMOVENT )
			{
				temp += string.Format( "{0}:{1},{2},{3},{4}\n",
				i,
				inf.m_hpi[i].state,
				inf.m_hpi[i].playHandle,
				inf.m_hpi[i].historyStep,
                inf.m_hpi[i].frame
			);
			}
			else
			{
				temp += string.Format( "{0}:{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}\n",
				i,
				inf.m_hpi[i].state,
				inf.m_hpi[i].playHandle,
				inf.m_hpi[i].historyStep,
				inf.m_hpi[i].frame,
                inf.m_hpi[i].histTime,
				inf.m_hpi[i].prevFrame,
                inf.m_hpi[i].prevHistTime,
				inf.m_hpi[i].justStarted,
				inf.m_hpi[i].justEnded,
                inf.m_hpi[i].histTimeEnd,
				inf.m_hpi[i].stuckForceEndAdd
			);
			}
		}
		GUILayout.EndVertical();
		// Read after the vertical block is closed, so this box is laid out below that block in the
		// enclosing layout.
		int offenseSide = NativeMatchPlugin.Plugin_GetOffenseSide();
		GUILayout.Box("攻撃サイド:" + offenseSide );
	}
	/// <summary>
	/// Maps a player skill number to its label by array position. Valid ids are 0 to 252; any other
	/// value throws IndexOutOfRangeException. The array is built again on every call.
	/// </summary>
	private string getPlayerSkillName( int id )
	{
		// Position equals skill number, as the trailing comments show, so inserting or removing an
		// entry shifts the label of every later number.
		string[] name_tbl = new string[]
		{
			"NONE",	//	0
			"LOOP_SHOOT_LV1",	//	1
			"LOOP_SHOOT_LV2",	//	2
			"LOOP_SHOOT_LV3",	//	3
			"LOOP_SHOOT_LV4",	//	4
			"LOOP_SHOOT_LV5",	//	5
			"BANANA_SHOOT_LV1",	//	6
			"BANANA_SHOOT_LV3",	//	7
			"BANANA_SHOOT_LV5",	//	8
			"バズーカシュート",	//	9
			"HIGHPOWER_LONG_LV1",	//	10
			"HIGHPOWER_LONG_LV2",	//	11
			"HIGHPOWER_LONG_LV3",	//	12
			"HIGHPOWER_LONG_LV4",	//	13
			"HIGHPOWER_LONG_LV5",	//	14
			"DRIVE_LONG_LV1",	//	15
			"DRIVE_LONG_LV3",	//	16
			"DRIVE_LONG_LV5",	//	17
			"バズーカロング",	//	18
			"DIRECT_VOLLEY_LV1",	//	19
			"DIRECT_VOLLEY_LV2",	//	20
			"DIRECT_VOLLEY_LV3",	//	21
			"DIRECT_VOLLEY_LV4",	//	22
			"DIRECT_VOLLEY_LV5",	//	23
			"EX_VOLLEY_LV3",	//	24
			"EX_VOLLEY_LV5",	//	25
			"HIGHPOWER_HEAD_LV1",	//	26
			"HIGHPOWER_HEAD_LV2",	//	27
			"HIGHPOWER_HEAD_LV3",	//	28
			"HIGHPOWER_HEAD_LV4",	//	29
			"HIGHPOWER_HEAD_LV5",	//	30
			"EX_HEAD_LV3",	//	31
			"EX_HEAD_LV5",	//	32
			"CONTROL_FK_LV1",	//	33
			"CONTROL_FK_LV2",	//	34
			"CONTROL_FK_LV3",	//	35
			"CONTROL_FK_LV4",	//	36
			"CONTROL_FK_LV5",	//	37
			"DANGAN_FK_LV1",	//	38
			"DANGAN_FK_LV2",	//	39
			"DANGAN_FK_LV3",	//	40
			"DANGAN_FK_LV4",	//	41
			"DANGAN_FK_LV5",	//	42
			"EX_FK_LV3",	//	43
			"EX_FK_LV4",	//	44
			"EX_FK_LV5",	//	45
			"KOUSOKU_DRIBBLE_LV1",	//	46
			"KOUSOKU_DRIBBLE_LV2",	//	47
			"KOUSOKU_DRIBBLE_LV3",	//	48
			"KOUSOKU_DRIBBLE_LV4",	//	49
			"KOUSOKU_DRIBBLE_LV5",	//	50
			"TECHNICAL_DRIBBLE_LV1",	//	51
			"TECHNICAL_DRIBBLE_LV2",	//	52
			"TECHNICAL_DRIBBLE_LV3",	//	53
			"TECHNICAL_DRIBBLE_LV4",	//	54
			"TECHNICAL_DRIBBLE_LV5",	//	55
			"POWERFUL_DRIBBLE_LV1",	//	56
			"POWERFUL_DRIBBLE_LV2",	//	57
			"POWERFUL_DRIBBLE_LV3",	//	58
			"POWERFUL_DRIBBLE_LV4",	//	59
			"POWERFUL_DRIBBLE_LV5",	//	60
			"EX_DRIBBLE_LV3",	//	61
			"EX_DRIBBLE_LV4",	//	62
			"EX_DRIBBLE_LV5",	//	63
			"POWERFUL_TRAP_LV1",	//	64
			"POWERFUL_TRAP_LV2",	//	65
			"POWERFUL_TRAP_LV3",	//	66
			"POWERFUL_TRAP_LV4",	//	67
			"POWERFUL_TRAP_LV5",	//	68
			"TECHNICAL_TRAP_LV1",	//	69
			"TECHNICAL_TRAP_LV2",	//	70
			"TECHNICAL_TRAP_LV3",	//	71
			"TECHNICAL_TRAP_LV4",	//	72
			"TECHNICAL_TRAP_LV5",	//	73
			"EX_TRAP_LV3",	//	74
			"EX_TRAP_LV5",	//	75
			"VELVET_PASS_LV1",	//	76
			"VELVET_PASS_LV2",	//	77
			"VELVET_PASS_LV3",	//	78
			"VELVET_PASS_LV4",	//	79
			"VELVET_PASS_LV5",	//	80
			"DIRECT_PASS_LV1",	//	81
			"DIRECT_PASS_LV2",	//	82
			"DIRECT_PASS_LV3",	//	83
			"DIRECT_PASS_LV4",	//	84
			"DIRECT_PASS_LV5",	//	85
			"EX_PASS_LV3",	//	86
			"EX_PASS_LV5",	//	87
			"KOUSOKU_FEED_LV1",	//	88
			"KOUSOKU_FEED_LV2",	//	89
			"KOUSOKU_FEED_LV3",	//	90
			"KOUSOKU_FEED_LV4",	//	91
			"KOUSOKU_FEED_LV5",	//	92
			"CONTROL_FEED_LV1",	//	93
			"CONTROL_FEED_LV2",	//	94
			"CONTROL_FEED_LV3",	//	95
			"CONTROL_FEED_LV4",	//	96
			"CONTROL_FEED_LV5",	//	97
			"EX_FEED_LV3",	//	98
			"EX_FEED_LV5",	//	99
			"CONTROL_CROSS_LV1",	//	100
			"CONTROL_CROSS_LV2",	//	101
			"CONTROL_CROSS_LV3",	//	102
			"CONTROL_CROSS_LV4",	//	103
			"CONTROL_CROSS_LV5",	//	104
			"EX_CROSS_LV5",	//	105
			"TECHNICAL_TACKLE_LV1",	//	106
			"TECHNICAL_TACKLE_LV2",	//	107
			"TECHNICAL_TACKLE_LV3",	//	108
			"TECHNICAL_TACKLE_LV4",	//	109
			"TECHNICAL_TACKLE_LV5",	//	110
			"KOUSOKU_TACKLE_LV1",	//	111
			"KOUSOKU_TACKLE_LV2",	//	112
			"KOUSOKU_TACKLE_LV3",	//	113
			"KOUSOKU_TACKLE_LV4",	//	114
			"KOUSOKU_TACKLE_LV5",	//	115
			"SHOULDER_TACKLE_LV1",	//	116
			"SHOULDER_TACKLE_LV2",	//	117
			"SHOULDER_TACKLE_LV3",	//	118
			"SHOULDER_TACKLE_LV4",	//	119
			"SHOULDER_TACKLE_LV5",	//	120
			"EX_TACKLE_LV3",	//	121
			"EX_TACKLE_LV4",	//	122
			"EX_TACKLE_LV5",	//	123
			"DASH_CHARGE_LV1",	//	124
			"DASH_CHARGE_LV2",	//	125
			"DASH_CHARGE_LV3",	//	126
			"DASH_CHARGE_LV4",	//	127
			"パニッシュチャージ",	//	128
			"POWERFUL_CHARGE_LV1",	//	129
			"POWERFUL_CHARGE_LV2",	//	130
			"POWERFUL_CHARGE_LV3",	//	131
			"POWERFUL_CHARGE_LV4",	//	132
			"POWERFUL_CHARGE_LV5",	//	133
			"EX_CHARGE_LV3",	//	134
			"EX_CHARGE_LV5",	//	135
			"TECHNICAL_PASSCUT_LV1",	//	136
			"TECHNICAL_PASSCUT_LV2",	//	137
			"TECHNICAL_PASSCUT_LV3",	//	138
			"TECHNICAL_PASSCUT_LV4",	//	139
			"TECHNICAL_PASSCUT_LV5",	//	140
			"DASH_PASSCUT_LV1",	//	141
			"DASH_PASSCUT_LV2",	//	142
			"DASH_PASSCUT_LV3",	//	143
			"DASH_PASSCUT_LV4",	//	144
			"DASH_PASSCUT_LV5",	//	145
			"YOSOKU_PASSCUT_LV1",	//	146
			"YOSOKU_PASSCUT_LV2",	//	147
			"YOSOKU_PASSCUT_LV3",	//	148
			"YOSOKU_PASSCUT_LV4",	//	149
			"YOSOKU_PASSCUT_LV5",	//	150
			"EX_PASSCUT_LV3",	//	151
			"EX_PASSCUT_LV4",	//	152
			"EX_PASSCUT_LV5",	//	153
			"SUPER_SAVING_LV1",	//	154
			"SUPER_SAVING_LV2",	//	155
			"SUPER_SAVING_LV3",	//	156
			"SUPER_SAVING_LV4",	//	157
			"SUPER_SAVING_LV5",	//	158
			"SHOOT_YOSOKU_LV1",	//	159
			"SHOOT_YOSOKU_LV3",	//	160
			"SHOOT_YOSOKU_LV5",	//	161
			"KIAI_SAVING_LV1",	//	162
			"KIAI_SAVING_LV2",	//	163
			"KIAI_SAVING_LV3",	//	164
			"KIAI_SAVING_LV4",	//	165
			"KIAI_SAVING_LV5",	//	166
			"EX_SAVING_LV3",	//	167
			"EX_SAVING_LV5",	//	168
			"KIAI_TOBIDASI_LV1",	//	169
			"KIAI_TOBIDASI_LV2",	//	170
			"KIAI_TOBIDASI_LV3",	//	171
			"KIAI_TOBIDASI_LV4",	//	172
			"KIAI_TOBIDASI_LV5",	//	173
			"RISEI_TOBIDASI_LV1",	//	174
			"RISEI_TOBIDASI_LV2",	//	175
			"RISEI_TOBIDASI_LV3",	//	176
			"RISEI_TOBIDASI_LV4",	//	177
			"RISEI_TOBIDASI_LV5",	//	178
			"EX_TOBIDASI_LV3",	//	179
			"EX_TOBIDASI_LV5",	//	180
			"KEYMAN_SHOOT1_LV3",	//	181
			"KEYMAN_SHOOT1_LV5",	//	182
			"KEYMAN_SHOOT2_LV3",	//	183
			"KEYMAN_SHOOT2_LV5",	//	184
			"KEYMAN_DRIBBLE1_LV3",	//	185
			"KEYMAN_DRIBBLE1_LV5",	//	186
			"KEYMAN_DRIBBLE2_LV3",	//	187
			"KEYMAN_DRIBBLE2_LV5",	//	188
			"KEYMAN_PASS1_LV3",	//	189
			"KEYMAN_PASS1_LV5",	//	190
			"KEYMAN_PASS2_LV5",	//	191
			"KEYMAN_TACKLE1_LV3",	//	192
			"KEYMAN_TACKLE1_LV5",	//	193
			"KEYMAN_TACKLE2_LV5",	//	194
			"KEYMAN_PASSCUT1_LV3",	//	195
			"KEYMAN_PASSCUT1_LV5",	//	196
			"KEYMAN_PASSCUT2_LV5",	//	197
			"KEYMAN_SAVING1_LV3",	//	198
			"KEYMAN_SAVING1_LV5",	//	199
			"KEYMAN_SAVING2_LV5",	//	200
			"CAPTAIN_HP_LV3",	//	201
			"CAPTAIN_MP_LV3",	//	202
			"CAPTAIN_FOUL_LV5",	//	203
			"CAPTAIN_OFFENSE_LV5",	//	204
			"CAPTAIN_DEFENSE_LV5",	//	205
			"CAPTAIN_PHYSICAL_LV5",	//	206
			"CAPTAIN_HP_LV5",	//	207
			"CAPTAIN_MP_LV5",	//	208
			"PLAYSTYLE_FINISHER",	//	209
			"PLAYSTYLE_ONETOUCH_GOALER",	//	210
			"PLAYSTYLE_DRIBBLER",	//	211
			"PLAYSTYLE_POSTPLAYER",	//	212
			"PLAYSTYLE_FREE_KICKER",	//	213
			"PLAYSTYLE_GAME_MAKER",	//	214
			"PLAYSTYLE_PLAY_MAKER",	//	215
			"PLAYSTYLE_CROSSER",	//	216
			"PLAYSTYLE_MARKER",	//	217
			"PLAYSTYLE_AIR_BATTLER",	//	218
			"PLAYSTYLE_SWEEPER",	//	219
			"PLAYSTYLE_DEFENSIVE_GK",	//	220
			"PLAYSTYLE_OFFENSIVE_GK",	//	221
			"PLAYSTYLE_SUPER_SUB",	//	222
			"PLAYSTYLE_FANTASISTA",	//	223
			"PLAYSTYLE_WORKER",	//	224
			"PLAYSTYLE_GLASS_ACE",	//	225
			"PLAYSTYLE_FAIRPLAYER",	//	226
			"PLAYSTYLE_SGGK",	//	227
			"PLAYSTYLE_FIX_OFF",	//	228
			"PLAYSTYLE_FIX_DEF",	//	229
			"PLAYSTYLE_FIX_PHY",	//	230
			"PLAYSTYLE_FIX_HP",	//	231
			"PLAYSTYLE_FIX_MP",	//	232
			"TACTICIAN_CENTER_ATTACK",	//	233
			"TACTICIAN_WSIDE_ATTACK",	//	234
			"TACTICIAN_SIDE_ATTACK",	//	235
			"TACTICIAN_SHOOT_ATTACK",	//	236
			"TACTICIAN_PASS_ATTACK",	//	237
			"TACTICIAN_DRIBBLE_ATTACK",	//	238
			"TACTICIAN_CENTER_DEFENSE",	//	239
			"TACTICIAN_WSIDE_DEFENSE",	//	240
			"TACTICIAN_SIDE_DEFENSE",	//	241
			"TACTICIAN_SHOOT_DEFENSE",	//	242
			"TACTICIAN_PASS_DEFENSE",	//	243
			"TACTICIAN_DRIBBLE_DEFENSE",	//	244
			"TACTICIAN_PRESS",	//	245
			"TACTICIAN_COUNTER",	//	246
			"TACTICIAN_OFFENSIVE",	//	247
			"TACTICIAN_DEFENSIVE",	//	248
			"TACTICIAN_POWERPLAY",	//	249
			"TACTICIAN_OFFSIDE",	//	250
			"TACTICIAN_TOTAL_FOOTBALL",	//	251
			"PLAYSTYLE_LINE_DF",	//	252
		};
		// For example, id 0 returns "NONE" and id 252 returns the last entry.
		return name_tbl[id];
	}
}
