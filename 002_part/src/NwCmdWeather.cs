/*
 * Requests weather information with no parameters and hands the reply's "data" node to
 * LdbWeather.ResponseWeatherInfo.
 */
using LitJson;

public class NwCmdWeather : NwCmdBase 
{
    public NwCmdWeather()
	{
    }
    public void ExecCmd()
    {
        Init();
        Exec();
    }


	
	protected override int MakeData( JsonData data )
    {
        LdbWeather ldb = LDBManager.Instance.GetTable<LdbWeather>();         
        ldb.ResponseWeatherInfo( data["data"] ); 
        return 0 ;
    }
	
}
