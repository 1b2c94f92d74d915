/*
 * Sends team_name, stronghold, emblem and uniform to register a team; MakeData reads nothing from
 * the response and always returns 0.
 */
using LitJson;

public class NwCmdMyTeamRegister : NwCmdBase
{
    public NwCmdMyTeamRegister() { }

    public void ExecCmd(string team_name, int stronghold, int emblem, int uniform)
    {
        Init();
        SetStrParam("team_name", team_name);
        SetIntParam("stronghold", stronghold);
        SetIntParam("emblem", emblem);
        SetIntParam("uniform", uniform);
        Exec();
    }

    protected override int MakeData(JsonData data)
    {
        return 0;
    }
}
