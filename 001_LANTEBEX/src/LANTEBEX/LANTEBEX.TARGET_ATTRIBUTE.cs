/*
 * Names attribute targets POWER 0, SPEED 1 and TECHNIC 2, with ALL as 3.
 */
namespace LANTEBEX
{
    public enum TARGET_ATTRIBUTE
    {
        POWER,
        SPEED,
        TECHNIC,
        ALL
    }
}
