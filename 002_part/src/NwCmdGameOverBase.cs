/*
 * A command that adds no parameters of its own. Init only forwards to the base, and MakeData feeds
 * the reply's "data" object to LdbUser.GameOver.
 */
using LitJson;

/// <summary>
/// ゲームオーバー（終了時） 送信
/// </summary>
public class NwCmdGameOverBase : NwCmdBase
{
    public NwCmdGameOverBase() : base() 
    {
    }

    protected void Init()
    {
        base.Init();
    }
    
    protected override int MakeData( JsonData data ) 
    {
        LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
        user.GameOver( data["data"] );

		return 0;
    }   
}
