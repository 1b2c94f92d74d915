using UnityEngine;

public enum LANTEBEX_OUTOFPLAY_ID{
    /// <summary>
    /// INVALID is -1 and MATCHSTART is 0, so a default-initialised field reads as MATCHSTART.
    /// </summary>
    INVALID = -1,
    MATCHSTART = 0,
    TIMEUP,
    GOAL_HOME,
    GOAL_AWAY,
    GOALLINE_CK_L,
    GOALLINE_CK_R,
    GOALLINE_GK_L,
    GOALLINE_GK_R,
    TOUCHLINE,
    FOUL_FK,
    FOUL_PK,
    OFFSIDE,
	PKMATCH_GOAL,
	PKMATCH_FAIL,
};
