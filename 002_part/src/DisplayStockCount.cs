/*
 * Shows a stock count in a DisplayNumber's digit sprites. Init sets the digits at once. Init2, run
 * as a coroutine, fades the enabled digits out over 0.1 s, swaps and centres the number, then
 * fades back in, and IsFading stays true meanwhile so callers can poll it. The centring methods
 * and NextNumberPosX all work from the enabled digits' local x positions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DisplayStockCount : DisplayNumber
{
    public bool IsFading
    {
        get;
        private set;
    }

    // 数字の設定
    public void Init(int num)
    {
        SetNumber(num);

        // 中央ピボットにする
        MakePixPerfect();
    }

    // フェードしながら数字を入れ替え
    public IEnumerator Init2(int num)
    {
        IsFading = true;

        yield return StartCoroutine(Fade(1.0f, 0.0f, 0.1f));

        SetNumber(num);
        Centering();
        MakePixPerfect();

        yield return StartCoroutine(Fade(0.0f, 1.0f, 0.1f));
        IsFading = false;
    }

    /// <summary>
    /// Alpha moves by (to - from) / fadeTime per second and is clamped, so the loop stops exactly
    /// on to: 1 to 0 over 0.1 s at 60 fps is about 0.17 a frame, about six frames. Disabled digits
    /// keep their alpha.
    /// </summary>
    private IEnumerator Fade(float from, float to, float fadeTime)
    {
        float alpha = from;
        float min = Mathf.Min(from, to);
        float max = Mathf.Max(from, to);

        while (! Mathf.Approximately(alpha, to))
        {
            alpha += ((to - from) / fadeTime) * Time.deltaTime;
            alpha = Mathf.Clamp(alpha, min, max);

            for (int i = 0; i < keta_max; i++)
            {
                if (! spr_num[i].enabled)
                {
                    continue;
                }

                spr_num[i].alpha = alpha;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Moves this object so the mean x of the enabled digits lands on the parent's origin: digits
    /// at 0 and -20 average -10, giving x = 10 times localScale.x. With no digit enabled, nothing
    /// moves.
    /// </summary>
    public void Centering()
    {
        float offsetX = 0.0f;
        int num = 0;
        for (int i = 0; i < keta_max; i++)
        {
            if (! spr_num[i].enabled)
            {
                continue;
            }

            spr_num[i].pivot = UIWidget.Pivot.Center;
            // ローカルポジションを調整する
            offsetX += spr_num[i].gameObject.transform.localPosition.x;
            num++;
        }

        if (num == 0)
        {
            return;
        }

        float offset = offsetX / num;

        Vector3 v = gameObject.transform.localPosition;
        gameObject.transform.localPosition = new Vector3(-offset * gameObject.transform.localScale.x, v.y, v.z);
    }

    /// <summary>
    /// Same as Centering, but a BySprite child lowers the divisor by one: digits at 0 and -20 then
    /// give an offset of -20 instead of -10.
    /// </summary>
    public void CenteringPlus()
    {
        float offsetX = 0.0f;
        int num = 0;
        for (int i = 0; i < keta_max; i++)
        {
            if (! spr_num[i].enabled)
            {
                continue;
            }

            spr_num[i].pivot = UIWidget.Pivot.Center;
            // ローカルポジションを調整する
            offsetX += spr_num[i].gameObject.transform.localPosition.x;
            num++;
        }

        if (num == 0)
        {
            return;
        }

        // One digit fewer is counted when a "BySprite" child exists, pulling the shift.
        Transform goConve_BP = gameObject.transform.Find("BySprite");
        if (goConve_BP != null)
        {
            if (num > 1)
            {
                num--;
            }
        }

        float offset = offsetX / num;

        // BP数値の場合はずらす
        Vector3 v = gameObject.transform.localPosition;
        gameObject.transform.localPosition = new Vector3(-offset * gameObject.transform.localScale.x, v.y, v.z);
    }

    // 次の桁の数字を表示する位置
    public float NextNumberPosX()
    {
        // Ends on the last enabled digit in index order and steps one interval further along -x.
        // With none enabled, it returns -digit_interval.
        float posX = 0.0f;

        for (int i = 0; i < keta_max; i++)
        {
            if (! spr_num[i].enabled)
            {
                continue;
            }

            posX = spr_num[i].gameObject.transform.localPosition.x;
        }

        // 一桁分の隙間をつける
        return posX - digit_interval;
    }
}
