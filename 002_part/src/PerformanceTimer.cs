/*
 * Records named Time.realtimeSinceStartup checkpoints into static arrays shared by all callers.
 * Reset rewinds the write position, and Start reallocates both arrays before resetting.
 */
using UnityEngine;

public class PerformanceTimer:MonoBehaviour
{
    private static int count = 0;
    private static int COUNT_MAX = 100;
    private static float[] timer = new float[PerformanceTimer.COUNT_MAX];
    private static string[] timer_name = new string[PerformanceTimer.COUNT_MAX];

    void Start()
    {
        timer = new float[PerformanceTimer.COUNT_MAX];
        timer_name = new string[PerformanceTimer.COUNT_MAX];

        PerformanceTimer.Reset();
    }
    
    public static void Reset()
    {
        count = 0;
    }
    
    public static void CheckPoint(string name)
    {
        timer[count] = Time.realtimeSinceStartup;
        timer_name[count] = name;
        count ++;

        // After 100 checkpoints the index stays at 99, so each further call overwrites that last
        // slot.
        if( count >= PerformanceTimer.COUNT_MAX ){
            count = PerformanceTimer.COUNT_MAX - 1;
        }
    }
    
    public static void Output()
    {
        if( count >= 2){
            int i = 0;
            for( i=0; i<(count-1); i++){
            }
        }
    }
}
