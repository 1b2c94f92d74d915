/*
 * Shows the current present filter as a single label. SetNowFilter records the filter, counts its
 * set bits and shows the first matching name, and Update then rotates through the names of all set
 * bits every disp_interval seconds. SetLabelText colors the text and narrows the label
 * horizontally whenever the text is wider than disp_width.
 */
using UnityEngine;

/// <summary>
/// ui_now_filter_setting クラス
/// 現在のフィルター設定状態を解析して文字列表示する.
/// </summary>
public class ui_now_filter_setting : MonoBehaviour
{
    public UILabel ui_filter_label;             // 表示用UILabel

    public float disp_interval = 1.6f;          // 文言を切り替える間隔
    public float disp_width = 94f;              // もともとのlabelにおさまるようにするための横幅
    private Vector3 default_font_size = new Vector3(18f, 18f, 1f);    // 設定してあるフォントサイズ

    /// <summary>
    /// Index 0 is shown for a zero filter; index i from 1 to 7 stands for filter bit i-1, so bit 0
    /// maps to 選手 and bit 6 to EQ.
    /// </summary>
    private string[] filter_label = { "ALL", "選手", "監督", "コーチ・スポンサー", "アイテム", "戦術スキル", "GB", "EQ" };   // フィルター文字列

    LdbPresent.BOX_FILTER now_filter;
    float disp_timer = 0;
    int disp_label_num = 0;
    int disp_filter_index = 0;

    /// <summary> 初期化
    /// </summary>
    void Start()
    {
    }

    void Update()
    {
        if (null == ui_filter_label)
        {	// filter label　なしならなにも更新処理をする必要なし
            return;
        }

        // Rotation is needed only when two or more bits are set.
        if (disp_label_num <= 1)
        {	// もしも表示するlabelの数が1以下なら処理をする必要なし
            return;
        }

        disp_timer += Time.deltaTime;
        if (disp_timer > disp_interval)
        {	// 表示時間を過ぎたら文字列を切り替えるための処理をする.
            // Searches forward from the shown index and wraps around while skipping index 0; with
            // bits 0 and 3 set and index 1 shown, it tries 2 and 3 and then picks 4, and from 4 it
            // wraps back to 1.
            for (int filter_length = filter_label.Length, disp_count = 1; disp_count <= filter_length; disp_count++)
            {	// 切り替え用ループ
                int		 js_index = (disp_filter_index + disp_count) % filter_length;	// 0でSetされているフィルターのindexなので、１足して0だったら次にいく.
                if (js_index != 0 && 0 != ((int)now_filter & (1 << (js_index - 1))))		// フィルター箇所が次の表示候補
                {
                    SetLabelText(filter_label[js_index]);	// ラベル文字列設定
                    disp_filter_index = js_index;			// もともとのフィルターから今表示した新しいフィルターからの差分をいれる
                    break;
                }
            }
            // Subtracting the interval instead of resetting to zero keeps the time left over past
            // the interval.
            disp_timer -= disp_interval;
        }
    }

    public void SetNowFilter(LdbPresent.BOX_FILTER filter)
    {
        now_filter = filter;
        // Every counter is reset, so the rotation starts over from the first set bit.
        disp_filter_index = 0;
        disp_label_num = 0;
        disp_timer = 0;

        if (null == ui_filter_label)
        {
            return;
        }

        if (now_filter != 0)
        {
            // Checks bits 0 to 6; for example a filter of 9 (bits 0 and 3) gives disp_label_num 2
            // and a first index of 1.
            for (int filter_length = filter_label.Length, filter_count = 0; filter_count < filter_length - 1; filter_count++)
            {
                bool is_filter = (0 != ((int)now_filter & (1 << filter_count)));
                if (is_filter)
                {
                    if (disp_label_num == 0)
                    {
                        disp_filter_index = filter_count + 1;		// +1 は SetNowFilter で設定してないからここでするね.少し汚いけど仕方ない.
                    }

                    disp_label_num++;
                }
            }
        }

        SetLabelText(filter_label[disp_filter_index]);

    }

    private void SetLabelText(string text)
    {
        if (null == ui_filter_label)
        {
            return;
        }

        ui_filter_label.gameObject.transform.localScale = default_font_size;

        // A zero filter is shown in white and any other filter in yellow.
        string color = (now_filter == 0) ? "[FFFFFF]" : "[FFFF00]";
        ui_filter_label.text = color + text;
        // 表示幅が決まっていて、そのサイズにおさまるように文字列を縮小さする
        // ただし、縮小するのは最大フォントサイズの３０％までとする.
        float pp_label_width = disp_width;
        Vector3 scaleFactor = this.default_font_size;
        // Only x is scaled, to disp_width / relativeSize.x; for example a relativeSize.x of 8
        // gives 144 > 94, so x becomes 18 × 94/144 ≈ 11.75 while y stays 18.
        if (pp_label_width < scaleFactor.x * ui_filter_label.relativeSize.x)
        {
            float base_scale_factor = pp_label_width / (scaleFactor.x * ui_filter_label.relativeSize.x);
            scaleFactor.x = scaleFactor.x * base_scale_factor;
            ui_filter_label.gameObject.transform.localScale = scaleFactor;
        }
    }
}
