/*
 * Sends the four team fields as an update; MakeData casts the response's result to int, so that
 * field must be present and numeric, and changes no table.
 */
using LitJson;

public class NwCmdMyTeamUpdate : NwCmdBase
{
    public NwCmdMyTeamUpdate() { }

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
        int result = (int)data["result"];

        return 0;
    }
}
