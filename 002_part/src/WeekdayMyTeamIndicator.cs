using UnityEngine;

// Token: 0x02000D26 RID: 3366
public class WeekdayMyTeamIndicator : MonoBehaviour
{
}
