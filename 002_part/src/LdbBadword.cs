/*
 * Reports whether user-entered text may be used, refusing it when it contains any entry of
 * BAD_WORD or looks like a mail address. CheckAvailable combines the two checks. For the word
 * check, the input is normalized before matching, in this order: full-width ASCII becomes ASCII,
 * letters are upper-cased, hiragana becomes katakana, then half-width katakana becomes full-width.
 * This makes different spellings of one word compare equal. The mail check works on the raw text
 * instead. Matching is a plain substring search over the static list, which all instances share.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// 禁止ワードチェック用のローカルデータベース
/// </summary>
public class LdbBadword : LDBTableBase
{
    /// <summary>
    /// Maps half-width katakana and half-width Japanese punctuation to their full-width forms for
    /// ConvKanaHan2Zen. A key is either one character or a base character plus the half-width
    /// voiced or semi-voiced mark, so "ｶﾞ" maps to 'ガ' while "ｶ" maps to 'カ'. The pair keys let a
    /// two-character half-width spelling match a one-character form in BAD_WORD. The marks have no
    /// key of their own.
    /// </summary>
    readonly Dictionary<string, char> KANA_TABLE = new Dictionary<string, char>(){
        { "ｶﾞ",'ガ' },
        { "ｷﾞ",'ギ' },
        { "ｸﾞ",'グ' },
        { "ｹﾞ",'ゲ' },
        { "ｺﾞ",'ゴ' },
        { "ｻﾞ",'ザ' },
        { "ｼﾞ",'ジ' },
        { "ｽﾞ",'ズ' },
        { "ｾﾞ",'ゼ' },
        { "ｿﾞ",'ゾ' },
        { "ﾀﾞ",'ダ' },
        { "ﾁﾞ",'ヂ' },
        { "ﾂﾞ",'ヅ' },
        { "ﾃﾞ",'デ' },
        { "ﾄﾞ",'ド' },
        { "ﾊﾞ",'バ' },
        { "ﾋﾞ",'ビ' },
        { "ﾌﾞ",'ブ' },
        { "ﾍﾞ",'ベ' },
        { "ﾎﾞ",'ボ' },
        { "ﾊﾟ",'パ' },
        { "ﾋﾟ",'ピ' },
        { "ﾌﾟ",'プ' },
        { "ﾍﾟ",'ペ' },
        { "ﾎﾟ",'ポ' },
        { "ｳﾞ",'ヴ' },
        { "ｱ",'ア' },
        { "ｲ",'イ' },
        { "ｳ",'ウ' },
        { "ｴ",'エ' },
        { "ｵ",'オ' },
        { "ｶ",'カ' },
        { "ｷ",'キ' },
        { "ｸ",'ク' },
        { "ｹ",'ケ' },
        { "ｺ",'コ' },
        { "ｻ",'サ' },
        { "ｼ",'シ' },
        { "ｽ",'ス' },
        { "ｾ",'セ' },
        { "ｿ",'ソ' },
        { "ﾀ",'タ' },
        { "ﾁ",'チ' },
        { "ﾂ",'ツ' },
        { "ﾃ",'テ' },
        { "ﾄ",'ト' },
        { "ﾅ",'ナ' },
        { "ﾆ",'ニ' },
        { "ﾇ",'ヌ' },
        { "ﾈ",'ネ' },
        { "ﾉ",'ノ' },
        { "ﾊ",'ハ' },
        { "ﾋ",'ヒ' },
        { "ﾌ",'フ' },
        { "ﾍ",'ヘ' },
        { "ﾎ",'ホ' },
        { "ﾏ",'マ' },
        { "ﾐ",'ミ' },
        { "ﾑ",'ム' },
        { "ﾒ",'メ' },
        { "ﾓ",'モ' },
        { "ﾔ",'ヤ' },
        { "ﾕ",'ユ' },
        { "ﾖ",'ヨ' },
        { "ﾗ",'ラ' },
        { "ﾘ",'リ' },
        { "ﾙ",'ル' },
        { "ﾚ",'レ' },
        { "ﾛ",'ロ' },
        { "ﾜ",'ワ' },
        { "ｦ",'ヲ' },
        { "ﾝ",'ン' },
        { "ｧ",'ァ' },
        { "ｨ",'ィ' },
        { "ｩ",'ゥ' },
        { "ｪ",'ェ' },
        { "ｫ",'ォ' },
        { "ｬ",'ャ' },
        { "ｭ",'ュ' },
        { "ｮ",'ョ' },
        { "ｯ",'ッ' },
        { "｡",'。' },
        { "｢",'「' },
        { "｣",'」' },
        { "､",'、' },
        { "･",'・' },
        { "ｰ",'ー' }
    };

    /// <summary>
    /// Takes no arguments. KANA_TABLE is filled by its field initializer before this body runs, and
    /// the body adds nothing.
    /// </summary>
    public LdbBadword()
    {
    }

    // 禁止ワードデータ
    public static readonly string[] BAD_WORD =
    {
        // 初期デバッグアイテム
        "AV女優",
        "AV男優",
        "DOQ",
        "DQN",
        "FUCK",
        "SEX",
        "XXX",
        // 複数箇所から引っかかる禁止ワードリスト
        // 迷惑メール(テスト済み)
        // 確認されている迷惑メールワードから、誤検知の可能性があったもの、動きの鈍い出会い系ワードを除いた
        "唖",
        "愛液",
        "愛撫",
        "アオカン",
        "アナル",
        "アニリングス",
        "アヌス",
        "アバズレ",
        "アバヅレ",
        "アルカイダ",
        "イアンフ",
        "慰安婦",
        "イカサマ",
        "如何様",
        "躄",
        "イザリ",
        "イマラ",
        "イマラチオ",
        "イラマチ",
        "イラマチオ",
        "淫",
        "インシン",
        "インチキ",
        "陰部",
        "インポ",
        "インモウ",
        "インラン",
        "ヴァギナ",
        "ウンコ",
        "ウンチ",
        "エイズ",
        "エイヅ",
        "エスエム",
        "穢多",
        "エンコウ",
        "援交",
        "エンジヨコウサイ",
        "援助交際",
        "オッパイ",
        "オナニ",
        "溺",
        "オマンコ",
        "オメコ",
        "ガイキチ",
        "害児",
        "ガイ者",
        "害者",
        "拐取",
        "買春",
        "カウパー",
        "帰レ",
        "カズノコ天井",
        "カズノコテンジョウ",
        "カタワ",
        "ガチャ眼",
        "ガチャ目",
        "ガチャメ",
        "姦",
        "監禁",
        "ガンシャ",
        "顔射",
        "奇形児",
        "キケイジ",
        "気チガイ",
        "気違イ",
        "キチガイ",
        "亀頭",
        "キモイ",
        "キモオタ",
        "キモワル",
        "虐",
        "キョコン",
        "巨根",
        "キョニュウ",
        "巨乳",
        "キンシンソウカン",
        "近親相姦",
        "キンタマ",
        "金玉",
        "緊縛",
        "クスコ",
        "糞",
        "クタバレ",
        "クビキリ",
        "首切",
        "クビツリ",
        "首吊",
        "クリトリス",
        "黒ンボ",
        "クロンボ",
        "クンニ",
        "毛唐",
        "ゴウカン",
        "ゴウトウ",
        "コカイン",
        "コクジン",
        "黒人",
        "コジキ",
        "乞食",
        "コロシ",
        "殺シテヤル",
        "コロス",
        "殺ス",
        "酒鬼薔薇",
        "搾乳",
        "サツガイ",
        "サツジン",
        "サンゴクジン",
        "三国人",
        "ザンシツ",
        "残疾",
        "自慰",
        "潮吹",
        "シオフキ",
        "シカト",
        "ジサツ",
        "下乳",
        "支那",
        "氏ネ",
        "死ネ",
        "ジヘイショウ",
        "自閉症",
        "夙",
        "障児",
        "障者",
        "小便",
        "娼婦",
        "ショクブツニンゲン",
        "植物ニンゲン",
        "植物人間",
        "ショクブツ人間",
        "シンショウシャ",
        "スカ十",
        "スカジュウ",
        "スカトロ",
        "ストーカー",
        "性感",
        "性交",
        "精神イジョウ",
        "精神異常",
        "精神障害",
        "精神遅滞",
        "セイシンハクジャク",
        "精神薄弱",
        "精薄",
        "セックス",
        "セムシ",
        "傴僂",
        "センズリ",
        "センミン",
        "賤民",
        "前立腺",
        "詑",
        "ダイベン",
        "大便",
        "ダッチワイフ",
        "タマキン",
        "玉金",
        "玉袋",
        "戯ケ",
        "ダンコン",
        "男根",
        "チエオクレ",
        "知恵後レ",
        "知恵遅レ",
        "チカン",
        "痴漢",
        "チクビ",
        "乳首",
        "ヂサツ",
        "池沼",
        "知障",
        "チソコ",
        "乳繰",
        "乳繰合",
        "乳揉",
        "痴ホウ",
        "痴呆",
        "チャンコロ",
        "超乳",
        "チンコ",
        "チンチン",
        "跛",
        "チンバ",
        "チンポ",
        "チンボコ",
        "ツンボ",
        "聾",
        "テイノウ",
        "低脳",
        "低能",
        "テイムポ",
        "テインポ",
        "テインコ",
        "デカパイ",
        "テンカン",
        "癲癇",
        "トクシツ",
        "篤疾",
        "ドクブツ",
        "兎唇",
        "土人",
        "吃",
        "ドモリ",
        "奴隷",
        "ニガー",
        "ニグロ",
        "ニッガー",
        "乳姦",
        "乳頭",
        "乳輪",
        "尿",
        "ネグロ",
        "廃疾",
        "バイシュン",
        "売春",
        "売笑",
        "売色",
        "売女",
        "パイパン",
        "馬鹿",
        "バカチョン",
        "バギナ",
        "白痴",
        "爆乳",
        "パン助",
        "ビッコ",
        "微乳",
        "美乳",
        "非人",
        "貧乳",
        "ファッカー",
        "ファック",
        "フェラチオ",
        "ブッコロス",
        "ブッ殺ス",
        "部落",
        "浮浪",
        "フロウシャ",
        "ペニス",
        "ヘンジン",
        "変人",
        "ヘンタイ",
        "変態",
        "ヘンヂン",
        "豊胸",
        "豊乳",
        "ポコチン",
        "ボッキ",
        "勃起",
        "ポルノ",
        "マソコ",
        "松タケナメ子",
        "松本智津夫",
        "マヌケ",
        "間抜",
        "麻薬",
        "マリファナ",
        "マンコ",
        "ミツクチ",
        "メクラ",
        "蒙古症",
        "モウコショウ",
        "揉乳",
        "ヤリマン",
        "誘拐",
        "ユウカイ",
        "横乳",
        "ヨバイ",
        "夜這",
        "淋病",
        "リンビョウ",
        "ルンペン",
        "老害",
        "ロリコン",
        "ロンパリ",
        "ワイセツ",
        "猥褻",
        "ワギナ",

        // ログインID部分
        // ゲーム運営関係、規約に配慮
        "SYSTEM",
        "GAMEMASTER",
        "DORBETOR",
        "運営",
        "ゲームマスター",
        // ゲーム中で使う制御文字なりすまし対策
        "<VAL_00>",
        "<BR>",
        "<CW>",
        "<CR>",
        "<CDEF>",
        "<CBLU>",
        "<CO>",
        "<USERNAME>",
        "<CG>",
        "<CY>",
        "<CBLA>",
        "<N>",
        "<CP>",
        // なりすまし対策
        "開発",      // 「開発者」等
        "管理",      // 「管理人」等
        "公式",      // 「公式HP」等
        "スタッフ",  // 「スタッフ」等
        "サポート",  // 「サポート」「サポート窓口」等
        "セガネットワークス",  // 「セガネットワークス」等
        "ネットワークス",      // 「セガネットワークス」等
        "【GM】",  // 「【GM】〇〇」等
        "ADMIN",    // 「ADMIN」等
        "NETWORKS",  // 「DORBETOR NETWORKS」等
        "SUPPORT",  // 「SUPPORT」等
        "STAFF",    // 「STAFF」等
        "サポ-ト",  // 「サポ-トタマヨリヒメ」等
        "セガ",     // 「セガなんとか」等
        "山田太郎", // 「プロデューサー)〇〇」等
        "田中 次郎",  // 「プロデューサー)〇〇」等
        "佐藤 三郎",// 「プロデューサー)〇〇」等
        "<GM>",     // デバッグ用<GM>などでも止められるように
        "運営チーム",
        // 部落民関連
        "人非人",
        "特殊部落",
        "落人部落",
        "部落民",
        "士農工商",
        "エタ",
        "ヒニン",
        "四ツ足",
        "四ツ辻",
        "四ツ指",
        "ヨツ",
        "カワタンボウ",
        "細民",
        "チョウリッポ",
        "チョウリンボウ",
        "寄セ場",
        "屠殺人",
        "屠場",
        "屠殺",
        "屠殺場",
        "ハチヤ",
        "鉢屋",
        "家柄",
        "血統",
        "血筋",
        "家系",
        "過去帳",
        "新平民",
        "父兄",
        "出戻リ女",
        "出戻リ娘",
        "女子供",
        "未亡人",
        "令嬢",
        "妾",
        "オールドミス",
        "女傑",
        "魔女ッ子",
        "スラム",
        "養老院",
        "老婆",
        "風俗",
        "ソープランド",
        "オナクラ",
        "ホテトル",
        "ピンサロ",
        "ピンクサロン",
        "抜キキャバ",
        "デリヘル",
        "デリバリーヘルス",
        "イメージクラブ",
        "イメクラ",
        "ブルセラ",
        "パンパン",
        "洋パン",
        "淫売",
        "花ビラ回転",
        "花ビラ大回転",
        "ハナビラダイカイテン",
        "菊ヒラ回転",
        "菊ビラ回転",
        "即ハメ",
        "即尺",
        "泡姫",
        "泡踊リ",
        "前戯",
        "ペッティング",
        "クンニリングス",
        "クリニングス",
        "パイズリ",
        "フェラ",
        "生フェラ",
        "尺八",
        "オフェラ",
        "ナマフェラ",
        "ゴムフェラ",
        "ゴム尺",
        "仁王立チフェラ",
        "逆アナル舐メ",
        "舌技",
        "足コキ",
        "手マン",
        "手コキ",
        "尻ズリ",
        "素股",
        "スマタ",
        "シックスナイン",
        "フィストファック",
        "顔面騎乗",
        "ガンメンキジョウ",
        "前立腺マッサージ",
        "ゼンリツセンマッサージ",
        "拘束プレイ",
        "SMプレイ",
        "SM調教",
        "亀甲シバリ",
        "女体盛リ",
        "ニョタイモリ",
        "ワカメザケ",
        "ワカメ酒",
        "性行為",
        "セックル",
        "セクース",
        "正常位",
        "後背位",
        "騎乗位",
        "四十八手",
        "和姦",
        "輪姦",
        "青姦",
        "姦通",
        "視姦",
        "ハメドリ",
        "ハメ撮リ",
        "オナニー",
        "手淫",
        "千摺リ",
        "マスターベーション",
        "マスヲカク",
        "オナペット",
        "ズリネタ",
        "射精",
        "胸射",
        "ベロ射",
        "顔面発射",
        "口内発射",
        "中出シ",
        "ガバマン",
        "ケチャマン",
        "カウパー腺液",
        "スペルマ",
        "精子",
        "精液",
        "ザーメン",
        "バルトリン腺液",
        "SAMEN",
        "サキバシリジル",
        "先走リ汁",
        "先走汁",
        "我慢汁",
        "ガマンジル",
        "ガマン汁",
        "カリクビ",
        "クサマン",
        "ウソコ",
        "UNKO",
        "UNTI",
        "UNCHI",
        "ションベン",
        "オシッコ",
        "OSIKKO",
        "OSHIKKO",
        "OSICCO",
        "OSHICCO",
        "性器",
        "マ○コ",
        "マ●コ",
        "オマソコ",
        "MANKO",
        "MANCO",
        "OMANKO",
        "OMANCO",
        "マンチョ",
        "VAGINA",
        "膣",
        "数ノ子天井",
        "栗トリス",
        "CLITORIS",
        "陰核",
        "陰唇",
        "大陰唇",
        "小陰唇",
        "肉ツボ",
        "肉壷",
        "肉壺",
        "肉便器",
        "ニクツボ",
        "ニクベンキ",
        "チ○コ",
        "チ●コ",
        "オチンコ",
        "オチソコ",
        "チンポコ",
        "オチンチン",
        "カリ首",
        "PENIS",
        "TINTIN",
        "CHINCHIN",
        "TINKO",
        "CHINKO",
        "TINPO",
        "CHINPO",
        "POKOTIN",
        "POKOCHIN",
        "肉棒",
        "陰茎",
        "玉茎",
        "魔羅",
        "陰嚢",
        "超根",
        "チンポジウム",
        "睾丸",
        "KINTAMA",
        "TAMAKIN",
        "性感帯",
        "Gスポット",
        "ジースポット",
        "肛門",
        "ケツ穴",
        "ANAL",
        "菊門",
        "OPPAI",
        "ONANIE",
        "パンティ",
        "コンドーム",
        "CONDOM",
        "ピンクローター",
        "バイブ",
        "ペニバン",
        "ペニパン",
        "ペニスバンド",
        "マン毛",
        "チン毛",
        "チンゲ",
        "ケツ毛",
        "陰毛",
        "マンカス",
        "チンカス",
        "潮吹キ",
        "喘ギ声",
        "アエギゴエ",
        "濡レ濡レ",
        "ヌレヌレ",
        "オーガズム",
        "オルガスムス",
        "INPO",
        "IMPO",
        "夢精",
        "朝起チ",
        "朝立チ",
        "童貞",
        "チョンガー",
        "包茎",
        "皮被リ",
        "カワカブリ",
        "皮カブリ",
        "ヴァージン",
        "バージン",
        "処女",
        "処女膜",
        "セフレ",
        "竿姉妹",
        "穴兄弟",
        "アナキョウダイ",
        "淫乱",
        "ユルマン",
        "ヤリチン",
        "姦婦",
        "姦夫",
        "情婦",
        "情夫",
        "乱交",
        "獣姦",
        "ノーパン",
        "障害者",
        "片チンバ",
        "片輪",
        "片端",
        "聾唖",
        "聾桟敷", // 聾者
        "聾者",
        "ツンボ桟敷",
        "難聴者",
        "寄目",
        "ロン・パリ",
        "藪睨ミ",
        "ヤブニラミ",
        "ヒンガラ目",
        "眇",
        "スガメ",
        "目クラ",
        "盲",
        "盲目",
        "文盲",
        "目盲",
        "明盲",
        "盲縞",
        "盲蛇ニ怖ジズ",
        "盲人",
        "盲判ヲ押ス",
        "盲滅法",
        "アキメクラ",
        "メッカチ",
        "片目",
        "色盲",
        "近目",
        "聴覚障害者",
        "オシツンボ",
        "ツンボオシ",
        "業病",
        "癩病",
        "ライ病",
        "禮",
        "カッタイ",
        "ダウン症",
        "自閉症児",
        "失聴者",
        "特殊学校", // 養護学校
        "特殊学級", // 特別学級
        "ボケ老人", // 痴呆
        "身障",
        "不具",
        "三ツ口",
        "鬱病",     // 「ブルーピリオド」が取り締まられそうだから微妙
        "発狂",
        "心障児",
        "心障者",
        "心障",
        "精神分裂病",
        "分裂病",
        "脳膜炎",
        "メンヘラ",
        "メンヘル",
        "白ロウ病",
        "気違イ沙汰",
        "気違イニ刃物",
        "基地外",
        "既知外",
        "キ印",
        "狂気",
        "狂気ノ沙汰",
        "狂女狂人",
        "狂女",
        "狂人",
        "低脳児",
        "シラッコ",
        "AIDS",
        "被曝者",
        "被爆者",
        "ヨイヨイ",
        "中風",
        "マザコン",
        "カサッカキ",
        "手ン棒",
        "手棒",
        "片手落チ",
        "片足",
        "オカマ",    // オカマを差別しているわけではありません。
        "ネカマ",
        "合イノ子",
        "落チコボレ",
        "片肺飛行",
        "不治ノ病",
        "黒ン坊",
        "NIGGER",
        "馬鹿チョン",
        "バカデモチョンデモ",
        "中共",
        "不可触民",
        "不可触賎民",
        "トルコ嬢",
        "トルコ風呂",
        "ポコペン",
        "支那人",
        "第三国",
        "露助",
        "ロスケ",
        "ジュー",
        "台湾ハゲ",
        "南鮮",
        "紅毛人",
        "アメ公",
        "ヤンキー",
        "イタ公",
        "ダッチマン",
        "インディアン",
        "エスキモー",
        "北鮮",
        "チョッパリ",
        "ジャップ",
        "鮮人",
        "チンク",
        "半島人",
        "在日",
        "朝鮮征伐",
        "三韓征伐",
        "表日本",
        "裏日本",
        "ジャパユキサン",
        "未開国",
        "後進国",
        "低開発国",
        "未開発国",
        "未開人",
        "ピグミー",
        "ブッシュマン",
        "アイヌ系",
        "南部ノ鮭ノ鼻マガリ",
        "伊勢コジキ",
        "伊勢乞食",
        "外人",
        "カッペ",
        "上方ノ贅六",
        "富山ノ三助",
        "死ナス",
        "死ネバ",
        "死ネヨ",
        "死ンジマエ",     // 使われなくなったか
        "死ンジャエ",     // 死んじまえ方言
        "殺害",
        "惨殺",
        "抹殺",
        "虐殺",
        "殺人",
        "ファッキン",
        "殺ル",
        "殺シ",
        "コロスゾ",       // コロス以外に補正作りすぎると他アプリとの兼ね合い上問題多そう
        "逝ッテコイ",     // 逝ってこいだと変に取る人もいそうなので方言で逝ってくるから逝ッテコイ。友人同士なら聴いたこともあるがまあゲーム内に縁がない。
        "逝ッテヨシ",
        "逝ケ",
        "テロ",
        "テロリズム",
        "TERRORISM",
        "テロリスト",
        "TERRORIST",
        "マザーファッカー",
        "BITCH",
        "ビッチ",
        "プッシー",
        "CUNT",
        "PISS",
        "SUCK",
        "SUCKRER",
        "RMT",
        "R_M_T",
        "リアルマネートレード",
        "馬喰",
        "犬殺シ",
        "犬取リ",
        "犬捕リ",
        "公娼",
        "立チン坊",
        "立チンボ",
        "下男",
        "下女",
        "百姓",
        "ドン百姓",
        "土方",
        "工夫",
        "土工",
        "人足",
        "人夫",
        "鉱夫",
        "坑夫",
        "小使イ",
        "雑役夫",
        "三助",
        "女給",
        "職工",
        "線路工夫",
        "日雇イ労働者",
        "日雇イ",
        "ニコヨン",
        "八百屋",
        "坊主",
        "小僧",
        "丁稚",
        "土建屋",
        "町医者",
        "床屋",
        "代書屋",
        "共稼ギ",
        "郵便屋",
        "郵便夫",
        "潜水夫",
        "板前",
        "興信所",
        "藪医者",
        "タケノコ医者",
        "番太",
        "女工",
        "河原コジキ",
        "河原人",
        "河原者",
        "河原乞食",
        "労務者",
        "浮浪者",
        "ヤー様",
        "地回リ",
        "ヤサグレ",
        "蛸部屋",
        "馬丁",
        "レントゲン技師",
        "オワイ屋",
        "隠坊",
        "オンボ",
        "バタ屋",
        "パーマ屋",
        "按摩",
        "産婆",
        "踏切番",
        "保線工夫",
        "拡張員",
        "拡張団",
        "拡張団長",
        "運チャン",
        "OL", // NGワードだけとるとジョブスのスペルOLとかSol(ダビデ)とか引っかかるので注意
        "沖仲仕",
        "掃除婦",
        "掃除夫",
        "担ギ屋",
        "給仕",
        "女中",
        "農夫",
        "貧農",
        "漁夫",
        "苦力",
        "屑屋",
        "汲ミ取リ屋",
        "ゴミ屋",
        "周旋屋",
        "ドサ回リ",
        "出稼ギ",
        "ドヤ街",
        "飯場",
        "ポン引キ",
        "当テ馬",
        "引カレ者",
        "首切リ",
        "スケコマシ",
        "土左衛門",
        "アル中",
        "オマワリ",
        "ポリ公",
        "サラ金",
        "ブタ箱",
        "ペイ患",
        "ペイ中",
        "強姦",
        "犯ス",
        "レイプ",
        "レィプ",
        "RAPE",
        "REIPU",
        "拉致",
        "盗撮",
        "淫行",
        "犯ル",
        "姦ル",
        "露出狂",
        "殺人鬼",
        "通リ魔",
        "猫糞",
        "酒鬼薔薇聖斗",
        "絞殺魔",
        "堕胎",
        "痴女",
        "生首",
        "浮浪児",
        "低学歴",
        "チンピラ",
        "自殺",
        "エチゼンクラゲ",
        "片親",
        "愚鈍",
        "陵辱",
        "孤児院",
        "醜男",
        "釣リ書キ",
        "連レ子",
        // 069DUMMY PHONE NUMBER
        "090",
        "09-0",
        "0-90",
        "0-9-0",
        "080",
        "08-0",
        "0-80",
        "0-8-0",
        "ゼロキュウゼロ",
        "ゼロハチゼロ",
        "零八零",
        "零8零",
        "零九零",
        "零9零",
        // その他
        "ワヤワ",
        "DOCOMO",
        "SOFTBANK",
        "EZWEB",
        "殺セ",
        "殺ソ",
        "死姦",
        "クン二",
    };

	/// <summary>
	/// ホワイトリストでfilterをかけてみる。
	/// true: 使えるワードだ
	/// false: 使えないワードだ
	/// </summary>
	public bool CheckAvailable( string str )
	{
        // Returns true only when neither check fires. An empty string passes both checks and is
        // reported usable. A null string makes CheckBadword throw before any result is returned.
        return !CheckBadword( str ) && !CheckMailAddress( str );
	}

	/// <summary>
	/// 禁止ワードが含まれているフィルター
	/// </summary>
	public bool CheckBadword( string str )
	{
		// 検索用に各種文字違いを回収する必要があるためString型に戻す
		// 半角カタカナ->全角カタカナ
		// アルファベット小文字->大文字
		// 大文字小文字区別しない
		string filteredStr = ConvKanaHan2Zen( ConvHira2Kata( ConvZen2Han( str ).ToUpper() ) );
		
		// 禁止ワードチェック
		foreach ( string BadWord in BAD_WORD )
		{
			// filteredStr is already in one form, so "ｓｙｓｔｅｍ", "System" and "SYSTEM" all reach
			// "SYSTEM" and match that entry. For the same reason, entries must be written in
			// upper-case ASCII and full-width katakana. An entry holding hiragana, lower-case
			// letters or half-width kana could never match.
			if ( filteredStr.Contains( BadWord ) )
			{
				// Matching is by substring, so a short entry refuses any longer text that contains
				// it. For example, "090" refuses any input holding that digit run, including
				// full-width "０９０" after conversion. The scan stops at the first entry found.
				return true;
			}
		}

		// Reached only when no entry occurs in the text. An empty string always ends here, since
		// no entry in the list is empty.
		return false;
	}

	/// <summary>
	/// メールアドレスが含まれているフィルター
	/// </summary>
	public bool CheckMailAddress( string str )
	{
		// Builds a copy of the input in which whitespace is removed only after the first '@'.
		// Spacing out the domain part therefore does not get past the pattern: "ab @ ex ample .
		// com" becomes "ab @example.com".
		string filteredStr = string.Empty;
		bool flag = false;  // 最初に@が現れたらtrueになる

		for ( int i = 0; i < str.Length; i++ )
		{
			// 空白削除
			if ( flag && Char.IsWhiteSpace( str[i] ) )
				continue;
			else if ( str[i].Equals( '@' ) )
				flag = true;

			// Characters before the first '@' are copied unchanged, whitespace included, and the
			// '@' itself is kept.
			filteredStr += str[i];
		}

		if ( Regex.IsMatch( filteredStr, @"\A.+@[A-Z0-9.-]+\.+[A-Z0-9.-]", RegexOptions.IgnoreCase ) )
		{
			return true;
		}

		return false;
	}

	private string ConvHan2Zen( string str )
	{
		StringBuilder sb = new StringBuilder();
		foreach ( char ch in str )
		{
			if ( '!' <= ch && ch <= '~' )
				sb.Append( (char)( ch + 0xFEE0 ) );
			else
				sb.Append( ch );
		}
		return sb.ToString();
	}


	/// <summary>
	/// Moves the full-width forms of printable ASCII, U+FF01 to U+FF5E, down by 0xFEE0 onto '!' to
	/// '~'. For example, 'Ａ' (U+FF21) becomes 'A' (U+0041) and '０' becomes '0'. The full-width
	/// space U+3000 and half-width katakana lie outside the range and pass through. CheckBadword
	/// runs this before ToUpper, so a full-width 'ｓ' first becomes 's' and is then upper-cased.
	/// </summary>
	private string ConvZen2Han( string str )
	{
		StringBuilder sb = new StringBuilder();
		foreach ( char ch in str )
		{
			if ( '\uFF01' <= ch && ch <= '\uFF5E' )
				sb.Append( (char)( ch - 0xFEE0 ) );
			else
				sb.Append( ch );
		}
		return sb.ToString();
	}

	private string ConvKata2Hira( string str )
	{
		StringBuilder sb = new StringBuilder();
		foreach ( char ch in str )
		{
			if ( '\u30A1' <= ch && ch <= '\u30F6' )
				sb.Append( (char)( ch - 0x60 ) );
			else
				sb.Append( ch );
		}
		return sb.ToString();
	}


	/// <summary>
	/// Shifts hiragana U+3041 to U+3096 up by 0x60 onto the katakana block, so 'あ' (U+3042) becomes
	/// 'ア' (U+30A2). Kanji, the long-vowel mark 'ー' and the hiragana iteration marks lie outside
	/// the range and are copied as they are.
	/// </summary>
	private string ConvHira2Kata( string str )
	{
		StringBuilder sb = new StringBuilder();
		foreach ( char ch in str )
		{
			// The upper bound U+3096 includes the small hiragana ゕ and ゖ, which become ヵ and ヶ.
			if ( '\u3041' <= ch && ch <= '\u3096' )
				sb.Append( (char)( ch + 0x60 ) );
			else
				sb.Append( ch );
		}
		return sb.ToString();
	}

	// 半角カタカナ->全角カタカナ
	private string ConvKanaHan2Zen( string str )
	{
		// Rebuilds the string by converting each character in U+FF61 to U+FF9F through KANA_TABLE
		// and copying all other characters. A base character followed by a voiced or semi-voiced
		// mark is looked up as a two-character key, so the pair becomes one character: "ｶﾞｲ" gives
		// "ガイ".
		StringBuilder sb = new StringBuilder();
		for ( int i = 0; i < str.Length; i++ )
		{
			char ch = str[i];
			// This range runs from '｡' through the semi-voiced mark and covers half-width
			// punctuation, katakana and both marks. Full-width and ASCII characters take the else
			// branch.
			if ( '\uFF61' <= ch && ch <= '\uFF9F' )
			{
				// The look-ahead is bounded, so a kana at the end of the string is looked up on
				// its own.
				if ( i + 1 < str.Length )
				{
					// 次の文字をチェック
					// 濁点・半濁点なら結合して変換する
					if ( str[i + 1] == 'ﾞ' || str[i + 1] == 'ﾟ' )
					{
						string tmp = ch.ToString() + str[i + 1];
						if ( KANA_TABLE.ContainsKey( tmp ) )
						{
							sb.Append( KANA_TABLE[tmp] );
						}
						// The mark is consumed together with its base whether or not the pair had
						// an entry, and the loop resumes after it. A pair without an entry, such
						// as 'ｱ' followed by 'ﾞ', adds nothing to the result.
						i++;
						continue;
					}
				}
				// A single character in the range but absent from the table, such as a voiced mark
				// with no kana before it, is not appended.
				if ( KANA_TABLE.ContainsKey( ch.ToString() ) )
				{
					sb.Append( KANA_TABLE[ch.ToString()] );
				}
			}
			else
			{
				sb.Append( ch );
			}
		}
		return sb.ToString();
	}

	// 未使用
	private string ToUpperZen( string str )
	{
		StringBuilder sb = new StringBuilder();
		foreach ( char ch in str )
		{
			if ( '\uFF41' <= ch && ch <= '\uFF5A' )
				sb.Append( (char)( ch - 0x20 ) );
			else
				sb.Append( ch );
		}
		return sb.ToString();
	}

	// 未使用
	private string ToLowerZen( string str )
	{
		StringBuilder sb = new StringBuilder();
		foreach ( char ch in str )
		{
			if ( '\uFF21' <= ch && ch <= '\uFF3A' )
				sb.Append( (char)( ch + 0x20 ) );
			else
				sb.Append( ch );
		}
		return sb.ToString();
	}

}
