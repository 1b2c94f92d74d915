/*
 * Sends a reward request built from a reward id plus the type, param, num, name and explanation of
 * one present; MakeData ignores the reply.
 */
using LitJson;

public class NwCmdRewardRequire : NwCmdBase
{
	public NwCmdRewardRequire() {}


	public void ExecCmd(int reward_id, LdbPresent.Present present)
	{
		Init();
		SetIntParam("reward_id", reward_id);
		SetIntParam("type", (int)present.type);
		SetIntParam("param", present.param);
		SetIntParam("num", present.num);
		SetStrParam("name", present.name);
		SetStrParam("explanation", present.explanation);

		Exec();
	}

	protected override int MakeData(JsonData data)
	{
		return 0;
	}

}
