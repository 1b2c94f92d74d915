/*
 * USER is 0 and ENEMY is 1, with NONE -1; the two aliases repeat these.
 */
namespace LANTEBEX
{
    public enum USER_SIDE
    {
        NONE = -1,
        USER,
        ENEMY,
        USER_SIDE_MY = USER,
        USER_SIDE_NPC = ENEMY
    }
}
