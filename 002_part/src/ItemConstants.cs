using UnityEngine;

// Token: 0x020003F0 RID: 1008
public class ItemConstants : MonoBehaviour
{
	// Token: 0x04001B56 RID: 6998
	public const int INVALID = -1;

	// Token: 0x04001B57 RID: 6999
	public const int SECRET = -2;

	// Token: 0x04001B58 RID: 7000
	public const int PLAYER = 1;

	// Token: 0x04001B59 RID: 7001
	public const int ITEM = 2;

	// Token: 0x04001B5A RID: 7002
	public const int MONEY = 3;

	// Token: 0x04001B5B RID: 7003
	public const int GOLDEN_BALL = 1;

	// Token: 0x04001B5C RID: 7004
	public const int RECOVERY_BOTTLE = 2;

	// Token: 0x04001B5D RID: 7005
	public const int CONTINUE_TICKET = 3;

	// Token: 0x04001B5E RID: 7006
	public const int INCREASE_PLAYER_MAX = 4;

	// Token: 0x04001B5F RID: 7007
	public const int INCREASE_FRIEND_MAX = 5;

	// Token: 0x04001B60 RID: 7008
	public const int RARE_GACHA_TICKET = 6;

	// Token: 0x04001B61 RID: 7009
	public const int AREA_CLEAR_BONUS = 7;
}
