/*
 * Sends the chosen birth month. With no MakeData override, the reply is not stored here.
 */
using LitJson;

public class NwCmdUpdateBirth : NwCmdBase 
{
	public NwCmdUpdateBirth()
	{
	}
	
	public void ExecCmd( int birth_month )
	{
		  Init();
          SetIntParam( "birth_month" , birth_month ); 
          Exec();
	}

	
}
