/// <summary>
/// 選手マスターの position の値
/// </summary>
public static class PlayerPosition
{
	// the head coach (MstDefine.E_POSITION.MANAGER), as IkuseiEffect and LdbMyPlayer.KakuseiUpdate take it
	public const int COACH = (int)MstDefine.E_POSITION.MANAGER;
}
