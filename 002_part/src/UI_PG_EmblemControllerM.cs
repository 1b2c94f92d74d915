/*
 * Sets up an emblem at the 128 by 128 size class.
 */
using UnityEngine;

public class UI_PG_EmblemControllerM : UI_PG_EmblemControllerBase
{
	public override void Init( int emblem_id )
	{
		SetUp( emblem_id, SIZE.M );
	}
}
