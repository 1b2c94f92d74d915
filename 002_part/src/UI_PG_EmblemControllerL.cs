/*
 * Sets up an emblem at the largest size class, 250 by 250.
 */
using UnityEngine;

public class UI_PG_EmblemControllerL : UI_PG_EmblemControllerBase
{
	public override void Init( int emblem_id )
	{
		SetUp( emblem_id, SIZE.L );
	}
}
