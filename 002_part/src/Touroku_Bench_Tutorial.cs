/// <summary>
/// ベンチ登録の導線. スキル習得の導線と同じ流れで、記録する導線だけが違う
/// </summary>
public class Touroku_Bench_Tutorial : Syuutoku_Tutorial
{
	/// <summary>
	/// Only the guide mode that is checked and recorded differs; the messages come from the
	/// inspector.
	/// </summary>
	protected override LdbTutorial.GuideMode guide_mode { get { return LdbTutorial.GuideMode.BenchSetting; } }
}
