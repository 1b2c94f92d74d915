/// <summary>
/// Logs an error and pauses the editor when a condition fails; calls vanish outside DEBUG builds.
/// </summary>
public static class LHDebug
{
    [System.Diagnostics.Conditional("DEBUG")]
    public static void Assert(bool condition, string msg = null)
    {
        if (!condition)
        {
            UnityEngine.Debug.LogError(msg != null ? msg : "Assertion failed.");
            UnityEngine.Debug.Break();
        }
    }
}
