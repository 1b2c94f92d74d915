/*
 * Sets up an emblem at the 190 by 190 size class.
 */
using UnityEngine;

public class UI_PG_EmblemControllerM2 : UI_PG_EmblemControllerBase
{
	public override void Init( int emblem_id )
	{
		SetUp( emblem_id, SIZE.M2 );
	}
}
