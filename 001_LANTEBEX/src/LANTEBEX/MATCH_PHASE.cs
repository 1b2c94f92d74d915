/*
 * Match phases numbered from FIRST_HALF = 0; INVALID is -1, and SECOND aliases SECOND_HALF.
 */
using UnityEngine;

namespace LANTEBEX  {
	public enum MATCH_PHASE
	{ 
		INVALID = -1,
		FIRST_HALF, 
		SECOND_HALF, 
		EX_1ST_HALF, 
		EX_2ND_HALF, 
		PKMATCH_HOME, 
		PKMATCH_AWAY, 
		SECOND = SECOND_HALF,
	};

}
