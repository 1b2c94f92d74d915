/*
 * Keeps the list of owned GB discount passes. RequestGBPurchaseList runs NwCmdGbDiscountInfo in a
 * coroutine and calls back when it finishes or fails; ResponseGbDiscountInfo rebuilds own_passes
 * from a JSON object, with applying passes first and each group ordered by latest limit.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class LdbGbDiscount : LDBTableBase
{
	public class OWN_PASS
	{
		public int				backpre;
		public String			text;
		public DateTime			limit;
		public bool				applying;
	}

	List< OWN_PASS >			own_passes = new List< OWN_PASS >();

	public				LdbGbDiscount()
	{
	}

	public List< OWN_PASS >		OwnPasses					{ get { return own_passes; } }
	public List< OWN_PASS >		own_pass_list				{ get { return own_passes; } }

	/// <summary>
	/// 所持しているGB割引パスの一覧を通信で取り直し, 終わったら on_finished を呼ぶ (エラーでも呼ぶ)
	/// </summary>
	public void					RequestGBPurchaseList( Action on_finished )
	{
		StartCoroutine( _request_gb_purchase_list( on_finished ) );
	}

	IEnumerator					_request_gb_purchase_list( Action on_finished )
	{
		NwCmdGbDiscountInfo nc = NetworkManager.Instance.GetCmd<NwCmdGbDiscountInfo>();
		nc.ExecCmd();
		while( !nc.IsFinished() )
		{
			// Leaves the wait on error so on_finished is still called.
			if( nc.IsError() || nc.IsNetworkError() )
				break;
			yield return null;
		}
		if( on_finished != null )
			on_finished();
	}

	public void					ResponseGbDiscountInfo( JsonData j )
	{
		if( j.IsObject )
		{
			try
			{
				own_passes.Clear();
				List< OWN_PASS >	dummies = new List< OWN_PASS >();
				for( int i = 0; i != j[ "00" ].Count; ++i )
				{
					OWN_PASS		own_pass = new OWN_PASS();
					// Entry keys are zero-padded indices: i = 3 reads "03".
					string			key = string.Format( "{0:D2}", i );
					JsonData		j_own_pass = j[ "00" ][ key ];

					own_pass.backpre = ( int )j_own_pass[ "00" ];
					// A backpre of -1 drops the applying passes gathered so far and stops reading;
					// non-applying ones gathered before it are still appended.
					if( own_pass.backpre == -1 )
					{
						own_passes.Clear();
						break;
					}
					own_pass.text = j_own_pass[ "01" ].ToString();
					own_pass.limit = DateTime.Parse( j_own_pass[ "02" ].ToString() );
					own_pass.applying = ( 1 == ( int )j_own_pass[ "03" ] );
					if( own_pass.applying != false )
						own_passes.Add( own_pass );
					else
						dummies.Add( own_pass );
				}
				
				// Descending by limit, so the latest expiry comes first.
				Comparison<OWN_PASS>		comparison = ( OWN_PASS _a, OWN_PASS _b ) => { return( _b.limit.CompareTo( _a.limit ) ); };
				dummies.Sort( comparison );
				own_passes.Sort( comparison );
				own_passes.AddRange( dummies );
			}
			catch( Exception e )
			{
				// Any malformed entry leaves the list empty rather than partial.
				own_passes.Clear();
			}
		}
	}
}
