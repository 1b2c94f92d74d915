/*
 * Holds serialized keyman skill entries on a ScriptableObject, plus two static lookups shared by
 * all instances. keymanSkillTable maps an int to an array of KeymanSkillData, and clubTable maps
 * club ids to display names. The static constructor fills clubTable once, before the type's static
 * members are first used.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


public class SkillData : ScriptableObject {

	/// <summary>
	/// Serialized with each asset; each entry pairs an index with its list of skills.
	/// </summary>
	[SerializeField]
	public KeymanSkillEntry[] table;
	/// <summary>
	/// Static, so Unity does not serialize it with the asset and every instance shares it; it is
	/// null until something assigns it.
	/// </summary>
	public static Dictionary<int, KeymanSkillData[]> keymanSkillTable;
	/// <summary>
	/// The static constructor fills it with the consecutive ids 1 to 106, each added once. Reading
	/// an id outside that range with the indexer throws KeyNotFoundException, so use TryGetValue or
	/// ContainsKey for such lookups.
	/// </summary>
	public static Dictionary<int,string> clubTable;


	/// <summary>
	/// Runs once for the type, so the table is built on first access and not rebuilt; a repeated id
	/// in these Add calls would throw and make the type unusable.
	/// </summary>
	static SkillData() {
	
		clubTable = new Dictionary<int,string>();
		clubTable.Add(1, "SCマンチェスター");
		clubTable.Add(2, "マンチェスターFC");
		clubTable.Add(3, "ノースロンドンFC");
		clubTable.Add(4, "トットナムFC");
		clubTable.Add(5, "ニューカッスルFC");
		clubTable.Add(6, "チェルシーFC");
		clubTable.Add(7, "エバートンFC");
		clubTable.Add(8, "リバプールFC");
		clubTable.Add(9, "フルアムFC");
		clubTable.Add(10, "サンダーランドFC");
		clubTable.Add(11, "ウィガンFC");
		clubTable.Add(12, "ビラFC");
		clubTable.Add(13, "FCサウサンプトン");
		clubTable.Add(14, "マドリードFC");
		clubTable.Add(15, "バルセロナFC");
		clubTable.Add(16, "バレンシアFC");
		clubTable.Add(17, "CFマラガ");
		clubTable.Add(18, "CAマドリード");
		clubTable.Add(19, "FCパンプローナ");
		clubTable.Add(20, "FCマジョルカ");
		clubTable.Add(21, "セビリアFC");
		clubTable.Add(22, "FCビルバオ");
		clubTable.Add(23, "ヘタフェFC");
		clubTable.Add(24, "サンセバスチャンFC");
		clubTable.Add(25, "RCカタルーニャ");
		clubTable.Add(26, "FCラコルーニャ");
		clubTable.Add(27, "ピエモンテFC");
		clubTable.Add(28, "ASミラノ");
		clubTable.Add(29, "ウディネFC");
		clubTable.Add(30, "SCラツィオ");
		clubTable.Add(31, "ナポリFC");
		clubTable.Add(32, "ミラノFC");
		clubTable.Add(33, "ACローマ");
		clubTable.Add(34, "ASパルマ");
		clubTable.Add(35, "ASボローニャ");
		clubTable.Add(36, "ベルガモFC");
		clubTable.Add(37, "フローレンスFC");
		clubTable.Add(38, "FCジェノア");
		clubTable.Add(39, "リグリアFC");
		clubTable.Add(40, "ACモンペリエ");
		clubTable.Add(41, "パリFC");
		clubTable.Add(42, "リールSC");
		clubTable.Add(43, "リヨンFC");
		clubTable.Add(44, "ボルドーFC");
		clubTable.Add(45, "レンヌFC");
		clubTable.Add(46, "サンテティエンヌFC");
		clubTable.Add(47, "トゥールーズSC");
		clubTable.Add(48, "FCマルセイユ");
		clubTable.Add(49, "SCニース");
		clubTable.Add(50, "アムステルダムFC");
		clubTable.Add(51, "ロッテルダムFC");
		clubTable.Add(52, "FCアイントフォーヘン");
		clubTable.Add(53, "FCアルクマール");
		clubTable.Add(54, "SCヘーレンフェーン");
		clubTable.Add(55, "FCエンスヘーデ");
		clubTable.Add(56, "FCアーネム");
		clubTable.Add(57, "FCユトレヒト");
		clubTable.Add(58, "FCフローニンヘン");
		clubTable.Add(59, "FCフェンロー");
		clubTable.Add(60, "ACポルト");
		clubTable.Add(61, "リスボンFC");
		clubTable.Add(62, "FCブラガ");
		clubTable.Add(63, "SCサンパウロ");
		clubTable.Add(64, "FCベロオリゾンテ");
		clubTable.Add(65, "FCポルトアレグレ");
		clubTable.Add(66, "SCポルトアレグレ");
		clubTable.Add(67, "サントスSC");
		clubTable.Add(68, "リオデジャネイロFC");
		clubTable.Add(69, "アベジャネダAC");
		clubTable.Add(70, "FCボカ");
		clubTable.Add(71, "ACべレス");
		clubTable.Add(72, "FCブエノスアイレス");
		clubTable.Add(73, "ビクトリアFC");
		clubTable.Add(74, "サカつくスターズ");
		clubTable.Add(75, "FCミュンヘン");
		clubTable.Add(76, "FCモナコ");
		clubTable.Add(77, "ドルトムントFC");
		clubTable.Add(78, "FCシュトゥットガルト");
		clubTable.Add(79, "FCゲルゼンキルヘン");
		clubTable.Add(80, "FCブレーメン");
		clubTable.Add(81, "FCヴォルフスブルク");
		clubTable.Add(82, "FCレバークーゼン");
		clubTable.Add(83, "ジャパンスターズ");
		clubTable.Add(84, "ラモススターズ");
		clubTable.Add(85, "SCレスター");
		clubTable.Add(86, "FCトリノ");
		clubTable.Add(87, "ACペスカーラ");
		clubTable.Add(88, "SCウェストブロムウィッチ");
		clubTable.Add(89, "FCスウォンジ");
		clubTable.Add(90, "ウェストハムFC");
		clubTable.Add(91, "ストークFC");
		clubTable.Add(92, "FCパレス");
		clubTable.Add(93, "FCワトフォード");
		clubTable.Add(94, "FCミドルズブラ");
		clubTable.Add(95, "FCクイーンズ");
		clubTable.Add(96, "FCビジャレアル");
		clubTable.Add(97, "BCリスボン");
		clubTable.Add(98, "イスタンブールSC");
		clubTable.Add(99, "ETU");
		clubTable.Add(100, "東京シティ・エスペリオン");
		clubTable.Add(101, "桜上水中学校");
		clubTable.Add(102, "武蔵森学園中等部");
		clubTable.Add(103, "飛葉中学校");
		clubTable.Add(104, "川崎ロッサ");
		clubTable.Add(105, "掛川高校");
		clubTable.Add(106, "VFスターズ");
	}
	
	/// <summary>
	/// Marked Serializable so Unity can store these entries inside the table array of the asset.
	/// </summary>
	[Serializable]
	public class KeymanSkillEntry {
		public int index;
		public KeymanSkillData[] skills;
		
	}

	/// <summary>
	/// One effect rule: the side it applies to, the effect with two numeric values, the target with
	/// one value, and the condition with two values. The constructor copies each argument unchanged
	/// into the field of the same name.
	/// </summary>
	[Serializable]
	public class KeymanSkillData {

		public LANTEBEX.USER_SIDE team;
		public LANTEBEX.KEYMAN_SKILL_EFFECT effect;
		public float effect_value;
		public float effect_value2;
		public LANTEBEX.KEYMAN_SKILL_TARGET target;
		public int target_value;
		public LANTEBEX.KEYMAN_SKILL_CONDITION condition;
		public int condition_value;
		public int condition_value2;
		
		public KeymanSkillData (LANTEBEX.USER_SIDE team, LANTEBEX.KEYMAN_SKILL_EFFECT effect, float effect_value, float effect_value2, LANTEBEX.KEYMAN_SKILL_TARGET target, int target_value, LANTEBEX.KEYMAN_SKILL_CONDITION condition, int condition_value, int condition_value2) {
			this.team = team;
			this.effect = effect;
			this.effect_value = effect_value;
			this.effect_value2 = effect_value2;
			this.target = target;
			this.target_value = target_value;
			this.condition = condition;
			this.condition_value = condition_value;
			this.condition_value2 = condition_value2;
		}
	}
}
