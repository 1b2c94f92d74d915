/*
 * Base for my-page windows. Init shows the lock mask unless the tutorial forces release or
 * IsReleased, which defaults to true, allows it.
 */
using UnityEngine;

public class MyPageWindow : MonoBehaviour 
{
	public	GameObject	lock_mask	=	null;
	public void Init( bool force_release_for_tutorial = false )
	{
		SetLockMask( ( force_release_for_tutorial == false ) && IsReleased() == false );
	}

	protected virtual bool	IsReleased()
	{
		return true;
	}

	public void SetLockMask( bool flg )
	{
		if( lock_mask != null )
		{
			lock_mask.SetActive( flg );
		}
	}

	public GameObject GetLockMask()
	{
		return lock_mask;
	}
}
