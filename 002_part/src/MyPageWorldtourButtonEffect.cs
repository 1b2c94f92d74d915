/// <summary>
/// Enables the button effect whenever the MyPage table's IsWorldtourButtonEffect reports it.
/// </summary>
public class MyPageWorldtourButtonEffect : MyPageButtonEffect
{
    public override bool isEffectEnable()
    {
        LdbMyPage lDBManager = LDBManager.Instance.GetTable<LdbMyPage>();
        return lDBManager.IsWorldtourButtonEffect();
    }
}
