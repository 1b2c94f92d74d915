/*
 * Names skill status categories, numbered from zero in declaration order. Later aliases reuse
 * earlier values, so one value can map to more than one name.
 */
namespace LANTEBEX
{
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
        /// <summary>
        /// ALL is 9 and is not a count, since HIGHBALL through STAMINA follow it.
        /// </summary>
        ALL,
        HIGHBALL,
        PKSAVE,
        FEED,
        RESPONSE,
        POWER,
        SPEED,
        STAMINA,
        OFFENSE_SHOOT = SHOOT,
        OFFENSE_PASS = PASS,
        OFFENSE_DRIBBLE = DRIBBLE,
        DEFENSE_TACKLE = TACKLE,
        DEFENSE_CUT = PASSCUT,
        DEFENSE_SAVE = SAVING,
        HIGH_CONTROL = HIGHBALL,
        DEFENSE_PK = PKSAVE,
        DEFENSE_ASSIST_F = FEED,
        DEFENSE_ASSIST_D = RESPONSE
    }
}
