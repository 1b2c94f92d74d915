/*
 * Fetches details for one target user and passes the reply's "data" node to
 * LdbFriend.ResponseUserDetail.
 */
using LitJson;

//ユーザ詳細を取得する通信コマンドクラス
public class NwCmdUserDetail : NwCmdBase 
{
  private int target_user_id = -1; 
  
  public NwCmdUserDetail() 
  {
  }
  public void ExecCmd( int tgt_user_id )
  {
    // The target id is saved so MakeData can hand it on with the reply. It stays -1 until ExecCmd
    // is called.
    target_user_id = tgt_user_id;
    Init();
    SetIntParam("target_user_id", tgt_user_id);
    Exec();
  }
  protected override int MakeData( JsonData data )
  {
    LDBManager mgr_ = LDBManager.Instance;
    LdbFriend ldb = mgr_.GetTable<LdbFriend>();
    ldb.ResponseUserDetail( data["data"] , target_user_id );
    return 0;
  }
}
