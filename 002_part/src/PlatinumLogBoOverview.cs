/*
 * Lays out one platinum login bonus entry as a vertical stack: optional banner, title, description
 * block and detail button. Each part is placed at a running y that drops by the part's measured
 * height plus SPACE_HEIGHT. The description shows status, period and required membership when the
 * bonus is open for reception and found in reception_bonuses. When the bonus is only active, it
 * shows the period alone. OnClickDetail passes the stored bonus_id to the callback given to Init.
 */
using System;

using UnityEngine;

public class PlatinumLogBoOverview : MonoBehaviour
{
    // ボーナス情報
    public Transform    banner_root = null;     // バナー
    public Transform    title_root = null;      // タイトル
    public Transform    description_root = null;// 説明文
    public Transform    detail_button_root = null;// 詳細ボタン
    //説明文
    public GameObject   desc_status_root = null;// 有効性のみ
    public UILabel      label_status = null;
    public GameObject   desc_limit_root = null; // 有効性・発生期間
    public UILabel      label_limit_title = null;
    public UILabel      label_limit = null;
    public GameObject   desc_fee_root = null;   // 有効性・発生期間・必要会員
    public UILabel      label_fee = null;
    //テキスト
    public UILabel      label_title = null;     // タイトル
    public UILabel      label_desc = null;      // 説明文

    // ボーナスごとのパラメータ
    private int bonus_id;   // ID
    System.Action<int> on_click_detail_button;  // 詳細閲覧用情報

    // オブジェクト間隔
    private const float SPACE_HEIGHT = 10.0f;

    /// <summary>
    /// 各ステータスを登録する
    /// </summary>
    /// <param name="_is_reception">受付中かどうか</param>
    /// <param name="_bonus_id">ボーナスID</param>
    /// <param name="banner_id">バナーID(-1でバナーなし)</param>
    /// <param name="_title">タイトル名</param>
    /// <param name="_on_click_detail_button">詳細ボタンを押した際の遷移先</param>
    public void Init(bool _is_reception, int _bonus_id, int banner_id, string _title, System.Action<int> _on_click_detail_button) {
        // ボーナスID
        bonus_id = _bonus_id;

        // プラチナログインボーナス情報
        LdbLogin login = LDBManager.Instance.GetTable<LdbLogin>();
        LdbLogin.PREMIUM_MEMBERSHIP_INFO premiumMemberInfo = login.premium_membership_info;

        // 見つけたプラチナログインボーナスのインデックス
        int activeIndex     = Array.FindIndex(premiumMemberInfo.active_bonuses,     s => s.id == bonus_id);
        int receptionIndex  = Array.FindIndex(premiumMemberInfo.reception_bonuses,  s => s.id == bonus_id);

        // 次のステータスの下辺座標
        float next_parts_bottom_y = 0.0f;

        // バナーがあれば
        if (-1 != banner_id)
        {
            // バナーを登録する
            GameObject bannerObject = BannerManager.Instance.CreateBannerSprite(banner_id, this.banner_root.gameObject, Vector3.zero, Vector3.zero);
            bannerObject.GetComponent<UISprite>().pivot = UIWidget.Pivot.TopLeft;
            bannerObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            // The banner is placed at the running y first so the bounds below measure it where it
            // sits.
            this.banner_root.localPosition = new Vector3(this.banner_root.localPosition.x, next_parts_bottom_y, this.banner_root.localPosition.z);

            Bounds banner_root_bounds = NGUIMath.CalculateRelativeWidgetBounds(this.banner_root.parent, this.banner_root);
            // Shifts the banner left by half its width, centering it on the root's origin.
            this.banner_root.localPosition = new Vector3(-(banner_root_bounds.size.x/2),
                this.banner_root.localPosition.y, this.banner_root.localPosition.z);
            // A banner 100 high moves the running y to -110.
            next_parts_bottom_y = next_parts_bottom_y - (banner_root_bounds.size.y + SPACE_HEIGHT);
        }

        // タイトル
        this.label_title.text = _title;
        // 座標を調整する
        this.title_root.localPosition = new Vector3(title_root.localPosition.x, next_parts_bottom_y, this.title_root.localPosition.z);
        Bounds title_root_bounds = NGUIMath.CalculateRelativeWidgetBounds(this.title_root.parent, this.title_root);
        // Title height is measured after the text is set, because the label's size depends on it.
        next_parts_bottom_y = next_parts_bottom_y - (title_root_bounds.size.y + SPACE_HEIGHT);

        // 受付中であれば
        if (true == _is_reception && -1 != receptionIndex)
        {
            //説明文
            LdbUser user_data = LDBManager.Instance.GetTable<LdbUser>();
            // NGUI color markup shows the valid text in yellow. The invalid text is plain.
            this.label_status.text = String.Format("{0}", -1 == activeIndex ? "：無効" : "：[FFFF00]有効[-]");
            string strDetail = "発生期間 ：";
            // When not yet active, the period is the reception limit in days. When active, it is
            // the active entry's end date formatted yyyy/MM/dd.
            strDetail += (-1==activeIndex) ? String.Format(" {0}日", premiumMemberInfo.reception_bonuses[receptionIndex].limit.ToString()) : 
                String.Format(" {0} まで", premiumMemberInfo.active_bonuses[activeIndex].day_of_limit.ToString("yyyy/MM/dd"));
            this.label_limit_title.text = strDetail;
            this.label_limit.gameObject.SetActive(false);
            // need_rank is cast to a membership type to look up the display name of the rank
            // required.
            LdbUser.PremiumMemberType fee = (LdbUser.PremiumMemberType)premiumMemberInfo.reception_bonuses[receptionIndex].need_rank;
            LdbUser.PREMIUM_MEMBERSHIP_INFO member = user_data.GetPremiumMemberShipInfo(fee);
            this.label_fee.text = String.Format("：{0}", member.name);
        }
        // 発生中であれば
        else if(0 <= activeIndex)
        {
			string strDetail = "発生期間 ：";
            strDetail += String.Format(" {0} まで", premiumMemberInfo.active_bonuses[activeIndex].day_of_limit.ToString("yyyy/MM/dd"));
            this.label_limit_title.text = strDetail;
            this.label_limit.gameObject.SetActive(false);

            // 発生中の時は、発生期間のみを表示する
            this.desc_status_root.SetActive(false);
            this.desc_limit_root.SetActive(true);
            // With the other rows hidden, the period row moves to y 0 so the block has no gap at
            // its top.
            this.desc_limit_root.transform.localPosition = new Vector3(this.desc_limit_root.transform.localPosition.x, 0.0f, this.desc_limit_root.transform.localPosition.z);
            this.desc_fee_root.SetActive(false);
        }

        // 説明文を移動させる
        this.description_root.localPosition = new Vector3(this.description_root.localPosition.x, next_parts_bottom_y, this.description_root.localPosition.z);
        // The description is measured after its rows are shown or hidden, so its height matches
        // what is visible.
        Bounds description_root_bounds = NGUIMath.CalculateRelativeWidgetBounds(this.description_root.parent, this.description_root);
        next_parts_bottom_y = next_parts_bottom_y - (description_root_bounds.size.y + SPACE_HEIGHT);

        // 詳細遷移ボタンの遷移先を登録する
        this.on_click_detail_button = _on_click_detail_button;
        Bounds detail_button_root_bounds = NGUIMath.CalculateRelativeWidgetBounds(this.detail_button_root.parent, this.detail_button_root);
        // Adding SPACE_HEIGHT back cancels the last gap, so the button sits directly under the
        // description.
        this.detail_button_root.localPosition = new Vector3(this.detail_button_root.localPosition.x, 
                                                            next_parts_bottom_y + SPACE_HEIGHT,
                                                            this.detail_button_root.localPosition.z);

    }

    /// <summary>
    /// 詳細閲覧ボタンを押したとき
    /// </summary>
    private void OnClickDetail()
    {
        if (null != this.on_click_detail_button)
        {
            this.on_click_detail_button(this.bonus_id);
        }
    }
}
