/*
 * Tactics are numbered from zero, with None as -1; INVALID, LEFT and RIGHT alias existing values.
 */
namespace LANTEBEX
{
    public enum Tactics
    {
        None = -1,
        Fast,
        Slow,
        Rside,
        Lside,
        ALL_OUT,
        PRESSING,
        INVALID = None,
        LEFT = Lside,
        RIGHT = Rside
    }
}
