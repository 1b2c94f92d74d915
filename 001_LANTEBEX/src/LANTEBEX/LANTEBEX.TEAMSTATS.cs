/*
 * Names per-team match statistics and defence states, numbered 0 to 26 in declaration order with
 * no aliases, so each value has one name.
 */
namespace LANTEBEX
{
    public enum TEAMSTATS
    {
        GOALS,
        SHOOT_TOTAL,
        SHOOT_INSIDE,
        FREE_KICK,
        CORNER_KICK,
        PENALTY_KICK,
        FOUL,
        OFFSIDE,
        CHANGE,
        PKMATCH_GOAL,
        PKMATCH_FAIL,
        /// <summary>
        /// Attempt and complete counters sit in adjacent pairs, with the attempt first.
        /// </summary>
        DRIBBLE_ATTEMPT,
        DRIBBLE_COMPLETE,
        PASS_ATTEMPT,
        PASS_COMPLETE,
        LONG_PASS_COMPLETE,
        INTERCEPT_ATTEMPT,
        INTERCEPT_COMPLETE,
        GKSAVE_COMPLETE,
        PLSKILL_LAUNCH,
        DEFENCE_STABLE_UP_,
        DEFENCE_STABLE_DOWN_,
        DEFENCE_NOWEAK_UP_,
        DEFENCE_NOWEAK_OFF_,
        DEFENCE_NOWEAK_DOWN_,
        DEFENCE_GUARD_UP_,
        DEFENCE_ON
    }
}
