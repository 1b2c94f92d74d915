/*
 * Filters characters typed into text fields. It returns '\0' to reject a character, or the
 * character itself to accept it. Both public entry points take the current text and the next
 * character, and they differ only in whether glyphs missing from useFont are rejected. Rejected
 * characters are surrogate halves, the two variation selectors, any code in EMOJI_TABLE and,
 * optionally, characters that UI_PDP_Utils reports as invisible in useFont.
 */
using UnityEngine;

public class EmojiValidator : MonoBehaviour
{
	private static bool isSurrogatePair = false;	//	サロゲートペアであるかどうか

	public static UIFont useFont = null;

	private static readonly int[] EMOJI_TABLE = new int[]{
		0x00A9, 0x00AE, 0x203C, 0x2049, 0x20E3, 0x2122,
		0x2139, 0x2194, 0x2195, 0x2196, 0x2197, 0x2198,
		0x2199, 0x21A9, 0x21AA, 0x231A, 0x231B, 0x23E9,
		0x23EA, 0x23EB, 0x23EC, 0x23F0, 0x23F3, 0x24C2,
		0x25AA, 0x25AB, 0x25B6, 0x25C0, 0x25FB, 0x25FC,
		0x25FD, 0x25FE, 0x2600, 0x2601, 0x260E, 0x2611,
		0x2614, 0x2615, 0x261D, 0x263A, 0x2648, 0x2649,
		0x264A, 0x264B, 0x264C, 0x264D, 0x264E, 0x264F,
		0x2650, 0x2651, 0x2652, 0x2653, 0x2660, 0x2663,
		0x2665, 0x2666, 0x2668, 0x267B, 0x267F, 0x2693,
		0x26A0, 0x26A1, 0x26AA, 0x26AB, 0x26BD, 0x26BE,
		0x26C4, 0x26C5, 0x26CE, 0x26D4, 0x26EA, 0x26F2,
		0x26F3, 0x26F5, 0x26FA, 0x26FD, 0x2702, 0x2705,
		0x2708, 0x2709, 0x270A, 0x270B, 0x270C, 0x270F,
		0x2712, 0x2714, 0x2716, 0x2728, 0x2733, 0x2734,
		0x2744, 0x2747, 0x274C, 0x274E, 0x2753, 0x2754,
		0x2755, 0x2757, 0x2764, 0x2795, 0x2796, 0x2797,
		0x27A1, 0x27B0, 0x27BF,
		0x2934, 0x2935, 0x2B05, 0x2B06, 0x2B07, 0x2B1B,
		0x2B1C, 0x2B50, 0x2B55, 0x3030, 0x303D, 0x3297,
		0x3299,
	};

	//	入力文字列が使用可能であるかどうかチェックする
	public static char Validator(string currentText, char nextChar)
	{
		return ValidatorMain(currentText, nextChar, false);
	}
	public static char ValidatorWithCheckInvisible(string currentText, char nextChar)
	{
		return ValidatorMain(currentText, nextChar, true);
	}
	public static char ValidatorMain(string currentText, char nextChar, bool checkInvisible)
	{
		// isSurrogatePair is static and shared by all callers. After one surrogate half is
		// rejected, the very next character is rejected too, whatever it is, so both halves of a
		// pair are dropped.
		if(isSurrogatePair)
		{
			isSurrogatePair = false;
			return '\0';
		}

		if( 0xD800 <= nextChar && nextChar <= 0xDFFF)
		{
			isSurrogatePair = true;
			return '\0';
		}

		// U+FE0F and U+FE0E are the variation selectors that request emoji or text presentation.
		if(nextChar == 0xFE0F || nextChar == 0xFE0E)
		{
			return '\0';
		}

		//	絵文字リストに含まれていたら無効な文字
		foreach(int code in EMOJI_TABLE)
		{
			// The table is scanned linearly. Every entry fits in 16 bits, so the ushort cast keeps
			// its value.
			if(nextChar == (ushort)code)
			{
				return '\0';
			}
		}

		// フォントに含まれていない
		if( null != useFont && checkInvisible && UI_PDP_Utils.IsInVisibleChar(useFont, nextChar))
		{
			return '\0';
		}

		return nextChar;
	}

}
