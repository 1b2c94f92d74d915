namespace LANTEBEX
{
    /// <summary>
    /// Members take implicit values from 0 in declaration order, so inserting or reordering shifts
    /// every later value.
    /// </summary>
    public enum SKILL_PLAYER_STATUS
    {
        SHOOT,
        PASS,
        DRIBBLE,
        TACKLE,
        PASSCUT,
        SAVING,
        OFFENSE,
        DEFENSE,
        PHYSICAL,
        ALL,
        HIGHBALL,
        PKSAVE,
        FEED,
        RESPONSE,
        POWER,
        SPEED,
        STAMINA
    }
}
