/// <summary>
/// 選手マスターの position (0 がキーパー)
/// </summary>
public enum E_POSI
{
	GK = 0,
}
