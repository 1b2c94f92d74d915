namespace LANTEBEX
{
    public enum TEAM_SIDE
    {
        /// <summary>
        /// NONE is -1 so that HOME is 0 and AWAY is 1.
        /// </summary>
        NONE = -1,
        HOME,
        AWAY
    }
}
