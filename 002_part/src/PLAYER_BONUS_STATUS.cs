/// <summary>
/// ボーナスのついた能力 (LdbGame.PlayerParams の並び)
/// </summary>
public enum PLAYER_BONUS_STATUS
{
	SHOOT,
	DRIBBLE,
	PASS,
	TACKLE,
	PASS_CUT,
	SAVING,
	HIGHBALL,
	PK_SAVE,
	FEED,
	RESPONSE,
	STAMINA,
	POWER,
	SPEED,
	OFFENSE,
	DEFENCE,
}
