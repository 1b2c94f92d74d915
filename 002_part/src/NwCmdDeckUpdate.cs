/*
 * Sends a full team layout to the server. ExecCmd maps each argument to flat keys: arrays become
 * numbered keys starting at 1, positions are scaled to integers, and plan entries are split into
 * player and bench indices. The deck name is cut to six characters, and the current deck id is
 * read from the user table. MakeData passes the response's "01" value to the mission table as the
 * clear flag.
 */
using LitJson;
using UnityEngine;

/// <summary>
/// チーム情報更新
/// </summary>
public class NwCmdDeckUpdate : NwCmdBase
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NwCmdDeckUpdate()
        : base()
    {
    }

    /// <summary>
    /// コマンド実行
    /// </summary>
    public void ExecCmd(int deck_id,
                        long keyman_player_mng_id,	//不使用
                        long ck_player_mng_id,
                        long fk_player_mng_id,
                        long pk_player_mng_id,
                        int formation,
                        LdbGame.Attribute attribute,	//不使用
                        long[] player_mng_id,
                        Vector2[] player_pos,
                        long[] bench_mng_id,
                        int[][] plan_array,
                        long headcoach_mng_id,
                        int[] tactical_skill_ids,
                        int[] ex_tactical_skill_ids,
                        string deck_name)
    {
        Init();

        SetIntParam("deck_id", deck_id);
        SetLongParam("keyman_player_mng_id", keyman_player_mng_id);	//予約
        SetLongParam("ck_player_mng_id", ck_player_mng_id);
        SetLongParam("fk_player_mng_id", fk_player_mng_id);
        SetLongParam("pk_player_mng_id", pk_player_mng_id);
        SetIntParam("formation", formation);
        SetIntParam("attribute", (int)attribute);	//予約
        SetLongParam("coach_mng_id", headcoach_mng_id);

        LdbUser du = LDBManager.Instance.GetTable<LdbUser>();
        // Deck_id is sent plus one, so a stored 0 goes out as 1.
        SetIntParam("current_deck_id", du.Deck_id + 1);

        for (int cnt = 0; cnt < player_mng_id.Length; cnt++)
        {
            string key = "player_mng_id_" + (cnt + 1).ToString();
            SetLongParam(key, player_mng_id[cnt]);
        }

        for (int cnt = 0; cnt < player_pos.Length; cnt++)
        {
            string index = (cnt + 1).ToString();
            string key_x = "player_pos_x_" + index;
            string key_y = "player_pos_y_" + index; ;
            SetIntParam(key_x, convPlayerPos(player_pos[cnt].x));
            SetIntParam(key_y, convPlayerPos(player_pos[cnt].y));
        }
        for (int cnt = 0; cnt < bench_mng_id.Length; cnt++)
        {
            string key = "bench_mng_id_" + (cnt + 1).ToString();
            SetLongParam(key, bench_mng_id[cnt]);
        }

        for (int plan_cnt = 0; plan_cnt < plan_array.Length; plan_cnt++)
        {
            for (int idx_cnt = 0; idx_cnt < plan_array[plan_cnt].Length; idx_cnt++)
            {
                string key = string.Empty;
                // In each plan the first three entries are player indices and the rest are bench
                // indices numbered from 1. For example, entry 0 becomes plan_1_player_index_1 and
                // entry 3 becomes plan_1_bench_index_1.
                if (idx_cnt < 3)
                {
                    key = "plan_" + (plan_cnt + 1) + "_player_index_" + (idx_cnt + 1);
                }
                else
                {
                    key = "plan_" + (plan_cnt + 1) + "_bench_index_" + (idx_cnt - 2);
                }
                SetIntParam(key, plan_array[plan_cnt][idx_cnt]);
            }
        }

        SetArrayParam("tactical_skill_ids", tactical_skill_ids);
        SetArrayParam("ex_tactical_skill_ids", ex_tactical_skill_ids);

        // Names longer than six characters are truncated, so "ABCDEFGH" is sent as "ABCDEF".
        if (6 < deck_name.Length)
        {
            deck_name = deck_name.Substring(0, 6);
        }
        SetStrParam("deck_name", deck_name);
        Exec();
    }
    /// <summary>
    /// Scales a coordinate by 10000 and rounds up to an int, so 0.12345 becomes 1235 and -0.5
    /// becomes -5000.
    /// </summary>
    private int convPlayerPos(float p_f)
    {
        int ret = Mathf.CeilToInt(p_f * 10000);
        return ret;
    }

    /// <summary>
    /// データ書き出し
    /// </summary>
    /// <param name="data">戻り値データ</param>
    protected override int MakeData(JsonData data)
    {
        LdbMission mission = LDBManager.Instance.GetTable<LdbMission>();
        mission.SetMissionClearFlag((int)data["data"]["01"]);
        return 0;
    }
}
