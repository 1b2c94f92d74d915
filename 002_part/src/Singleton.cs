/*
 * On first access to Instance, finds the first scene object of type T and caches it.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T instance;
	public static T Instance
	{
		get
		{
			if( instance == null )
			{
				instance = (T)FindObjectOfType( typeof( T ) );
			}
			return instance;
		}
	}
}
