namespace LANTEBEX
{
    /// <summary>
    /// Each member's implicit value follows its position from GOALS = 0, so new stats belong at the
    /// end.
    /// </summary>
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
        DRIBBLE_ATTEMPT,
        DRIBBLE_COMPLETE,
        PASS_ATTEMPT,
        PASS_COMPLETE,
        LONG_PASS_COMPLETE,
        INTERCEPT_ATTEMPT,
        INTERCEPT_COMPLETE,
        GKSAVE_COMPLETE,
        PLSKILL_LAUNCH
    }
}
