/*
 * Fills the top panel of the ranking screen in Awake, using the joined event or, when there is
 * none, the common event. It shows the name of the event's last phase as the title and sets up the
 * banner with the user's own ranking row. It then shows either the rank with its side labels or a
 * not-ready state, and finally fits the collider height to the drawn widgets. Everything is read
 * from the LdbRepresent table, so that table must already be filled when this object wakes.
 */
using UnityEngine;

public class RepresentRankingContentsTop : MonoBehaviour
{
    public UILabel titleLabel;
    public DisplayNumber rank_number;
    public Transform rank_genzai;
    public Transform rank_i;
    public GameObject rank_ready;

    public RepresentRankingBanner banner;

    public BonusInfoManager currentBonus;
    public BonusInfoManager nextRankBonus;

    public BoxCollider collider;
    public GameObject wing_r, wing_l,infoObj;
    
    void Awake()
    {
        const int MAX_TITLE_WIDTH = 350;

        LdbRepresent lr = LDBManager.Instance.GetTable<LdbRepresent>();

        //共通イベントデータ、ユーザーのプロフィールも表示
        int event_id = lr.JoinedEventId == -1 ? lr.GetCommonEventId() : lr.JoinedEventId;
        // With no event at all the method stops here, so every widget and the collider keep their
        // prefab state.
        if(event_id == -1)
        {
            return;
        }
        titleLabel.text = lr.represent_datas[event_id].phases[ lr.represent_datas[event_id].phases.Length -1].name;

        // 一定以上の長さなら縮小
        Vector3 localScale = titleLabel.transform.localScale;
        // Only the width is shrunk, down to exactly 350. For example, scale x 28 and relative
        // width 17.5 give 490, so the factor is 350/490 ≈ 0.714 and scale x becomes 20.
        if ( MAX_TITLE_WIDTH < localScale.x * titleLabel.relativeSize.x )
        {
            float requiredHorizontalContraction = MAX_TITLE_WIDTH / (localScale.x * titleLabel.relativeSize.x);
            localScale.x *= requiredHorizontalContraction;
            titleLabel.transform.localScale = localScale;
        }
        
        //順位の初期化
        bool is_rank_out = lr.JoinedEventId == -1 ? lr.represent_datas[event_id].order == -1 : lr.represent_datas[lr.JoinedEventId].order == -1;

        if(lr.JoinedEventId != -1)
        {
            // ライバルが確定していればその情報、なければダミー情報を生成して表示
            if (lr.represent_datas[lr.JoinedEventId].phase_id < lr.represent_datas[lr.JoinedEventId].ranking_data.Length)
            {
                // ranking_data is indexed by phase_id. When the current phase has an entry, the
                // user's own row is searched by user id, and if no row matches, the banner is left
                // uninitialised.
                LdbLogin lLogin = LDBManager.Instance.GetTable<LdbLogin>();
                LdbRepresent.RepresentAdversary[] adversaries = lr.represent_datas[lr.JoinedEventId].ranking_data[lr.represent_datas[lr.JoinedEventId].phase_id];
                foreach (LdbRepresent.RepresentAdversary adv in adversaries)
                {
                    if (adv.user_id == lLogin.User_id)
                    {
                        banner.Init(adv, lr.JoinedEventId, lr.represent_datas[lr.JoinedEventId].phase_id, false);
                        break;
                    }
                }
            }
            else
            {
                // Here the phase has no ranking list yet, so the banner gets the bare user id, the
                // out-of-ranking flag and true as its last argument.
                LdbLogin lLogin = LDBManager.Instance.GetTable<LdbLogin>();
                banner.Init(lLogin.User_id, lr.JoinedEventId, lr.represent_datas[lr.JoinedEventId].phase_id, is_rank_out, true);
            }
        }
        
        // 圏外表示
        if (is_rank_out)
        {
            rank_genzai.gameObject.SetActive(false);
            rank_i.gameObject.SetActive(false);
            rank_ready.SetActive(true);
            rank_number.gameObject.SetActive(false);
            wing_r.SetActive(false);
            wing_l.SetActive(false);
        }
        else
        {
            // When no round is running and the final round's calculation has not finished, the
            // same not-ready layout as the out-of-ranking case is used.
            if (lr.IsRoundTime(event_id) == false && lr.IsFinalRoundCalculateFinished(event_id) == false)
            {
                rank_genzai.gameObject.SetActive(false);
                rank_i.gameObject.SetActive(false);
                rank_number.gameObject.SetActive(false);
                wing_r.SetActive(false);
                wing_l.SetActive(false);
                rank_ready.SetActive(true);
            }
            else
            {
                // 順位を表示
                rank_number.SendMessage("Init");
                // The event picked here is the same as event_id in both cases, as explained for
                // is_rank_out above.
                int order = lr.represent_datas[lr.JoinedEventId == -1 ? event_id : lr.JoinedEventId].order;

                rank_number.SendMessage("SetNumber", order);

                //順位、UI配置
                float offset;
                // The label scales serve as widths, and the row is centred with a 10-unit gap
                // after the number. For example, widths 40, 60 and 30 give a total of 140, so the
                // offset starts at -70, the number sits at -30 and the suffix at 40.
                offset = (rank_genzai.localScale.x
                    + rank_number.TotalWidth + 10.0f
                    + rank_i.transform.localScale.x) * -0.5f;

                rank_genzai.localPosition = new Vector3(offset, rank_genzai.localPosition.y, rank_genzai.localPosition.z);
                offset += rank_genzai.localScale.x;
                rank_number.transform.localPosition = new Vector3(offset, rank_number.transform.localPosition.y, rank_number.transform.localPosition.z);
                offset += rank_number.TotalWidth + 10.0f;
                rank_i.localPosition = new Vector3(offset, rank_i.localPosition.y, rank_i.localPosition.z);
            }
            // The current bonus is shown whenever the user is ranked, even when the rank itself is
            // hidden as not ready.
            banner.ShowCurrentBonus();
        }
        
        // あたり判定を表記量に合わせてリサイズ
        {
            // The collider takes the height of the widget bounds and its centre goes to minus half
            // of that, so it hangs down from the top. Its x and z are kept.
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(collider.transform);
            collider.size = new Vector3(collider.size.x, bounds.size.y, collider.size.z);
            collider.center = new Vector3(collider.center.x, -bounds.size.y * 0.5f, collider.center.z);
        }
    }
}
