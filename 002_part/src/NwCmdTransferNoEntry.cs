/*
 * Subclasses NwCmdTransfer without adding any members.
 */
using LitJson;

///遷移に対応した通信クラス（エントリなし).
public class NwCmdTransferNoEntry : NwCmdTransfer 
{
	public NwCmdTransferNoEntry():base()
	{
	}
	
}
