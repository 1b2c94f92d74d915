/// <summary>
/// ステージのストック報酬を持っているか (get_flag の値)
/// </summary>
public enum HaveStockType
{
	Have	= 1,
}
