namespace SBI
{
	/// <summary>
	/// 試合中のスキル補正 (コンディション低下回避・スタミナ消費率) をチーム・選手ごとに保持する
	/// </summary>
	public static class SkillManager
	{
		public static bool[,]	avoidCondition	= new bool[2, 11];
		public static float[,]	avoidStamina	= new float[2, 11];
	}
}
