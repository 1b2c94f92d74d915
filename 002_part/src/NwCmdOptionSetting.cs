/*
 * Sends LdbUser's current Option_Settings.manager_prof_brows, so the local setting must be changed
 * before ExecCmd; the response is not read.
 */
using LitJson;

public class NwCmdOptionSetting : NwCmdBase
{
    public NwCmdOptionSetting() { }

    public void ExecCmd()
    {
        LdbUser user = LDBManager.Instance.GetTable<LdbUser>();

        Init();
        SetIntParam("manager_prof_brows", user.Option_Settings.manager_prof_brows);
        Exec();
    }

    protected override int MakeData(JsonData data)
    {
        return 0;
    }
}
