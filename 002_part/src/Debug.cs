/*
 * For code in the global namespace, this static class named Debug is found before the one brought
 * in by using, so plain Debug.Log calls land here. Every method carries
 * Conditional("DEBUG_LOG_OVERWRAP"), so calls to it are dropped at compile time unless that symbol
 * is defined. When the symbol is defined, calls reach Unity only in a debug build.
 */
using UnityEngine;
using System.Diagnostics;

// Unity のデバッグログ出力を管理する機能を提供するくらし。
// フラグを無効にすると Unity デバッグログの処理を内包している
// 機能のみを削除する。
public static class Debug
{
	/// <summary>
	/// Every forward in this class names UnityEngine.Debug in full, because the bare name Debug
	/// refers back to this class.
	/// </summary>
	[Conditional( "DEBUG_LOG_OVERWRAP" )]
	public static void Break( )
	{
		if( IsEnable( ) )
		{
			UnityEngine.Debug.Break( );
		}
	}

	[Conditional( "DEBUG_LOG_OVERWRAP" )]
	public static void Log( object message )
	{
		if( IsEnable( ) )
		{
			UnityEngine.Debug.Log( message );
		}
	}

	[Conditional( "DEBUG_LOG_OVERWRAP" )]
	public static void Log( object message, UnityEngine.Object context )
	{
		if( IsEnable( ) )
		{
			UnityEngine.Debug.Log( message, context );
		}
	}

	[Conditional( "DEBUG_LOG_OVERWRAP" )]
	public static void LogWarning( object message )
	{
		if( IsEnable( ) )
		{
			UnityEngine.Debug.LogWarning( message );
		}
	}

	[Conditional( "DEBUG_LOG_OVERWRAP" )]
	public static void LogWarning( object message, UnityEngine.Object context )
	{
		if( IsEnable( ) )
		{
			UnityEngine.Debug.LogWarning( message, context );
		}
	}

	[Conditional( "DEBUG_LOG_OVERWRAP" )]
	public static void LogError( object message )
	{
		if( IsEnable( ) )
		{
			UnityEngine.Debug.LogError( message );
		}
	}

	[Conditional( "DEBUG_LOG_OVERWRAP" )]
	public static void LogError( object message, UnityEngine.Object context )
	{
		if( IsEnable( ) )
		{
			UnityEngine.Debug.LogError( message, context );
		}
	}

	[Conditional( "DEBUG_LOG_OVERWRAP" )]
	public static void DrawLine( UnityEngine.Vector3 start, UnityEngine.Vector3 end, UnityEngine.Color color, float duration = 0, bool depthTest = true )
	{
		if( IsEnable( ) )
		{
			UnityEngine.Debug.DrawLine( start, end, color, duration, depthTest );
		}
	}

	[Conditional( "DEBUG_LOG_OVERWRAP" )]
	public static void Assert( bool condition, string msg = null )
	{
	}

	/// <summary>
	/// When the condition is false, it logs msg, or "Assertion failed." when msg is null, and then
	/// pauses the editor through Debug.Break.
	/// </summary>
	[Conditional( "DEBUG_LOG_OVERWRAP" )]
	public static void AssertLH( bool condition, string msg = null )
	{
		if( IsEnable( ) && !condition )
		{
			UnityEngine.Debug.LogError( msg != null ? msg : "Assertion failed." );
			UnityEngine.Debug.Break( );
		}
	}
	[Conditional("DEBUG_LOG_OVERWRAP")]
	public static void LogFormat (string format, params object[] args)
	{
		if (IsEnable ()) 
		{
			UnityEngine.Debug.LogFormat (format, args);
		}
	}

	/// <summary>
	/// Run-time gate: Debug.isDebugBuild is true in the editor and in development builds.
	/// </summary>
	private static bool IsEnable( )
	{
		return UnityEngine.Debug.isDebugBuild;
	}
}
