/*
 * Lists skill kinds numbered 0 to 23 in declaration order. TACKLE and PASSCUT alias TUCKLE (7) and
 * PASS_CUT (8) and add no values.
 */
namespace LANTEBEX
{
    public enum SKILL_TYPE
    {
        SHOOT,
        LONG_SHOOT,
        HEADING,
        FK,
        PASS,
        LONG_PASS,
        DRIBBLE,
        TUCKLE,
        PASS_CUT,
        SAVING,
        SHUBI_TOUSOTU,
        TRAP,
        SUPPORT,
        PLAYSTYLE,
        CAPTAIN,
        KEYMAN,
        VOLLEYSHOOT,
        KEEP,
        SHORTPASS,
        CROSS,
        SERIAI,
        SAVE,
        TOBIDASI,
        CONTROL,
        TACKLE = TUCKLE,
        PASSCUT = PASS_CUT
    }
}
