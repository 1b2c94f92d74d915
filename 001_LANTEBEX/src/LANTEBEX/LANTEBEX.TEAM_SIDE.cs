/*
 * Two sides, HOME 0 and AWAY 1, plus NONE -1; every other name aliases HOME or AWAY.
 */
namespace LANTEBEX
{
    public enum TEAM_SIDE
    {
        NONE = -1,
        HOME,
        AWAY,
        USER = HOME,
        ENEMY = AWAY,
        FIRST = HOME,
        SECOND = AWAY,
        MY_TEAM = HOME,
        RIVAL_TEAM = AWAY,
        SIDE_HOME = HOME
    }
}
