/*
 * Holds fixed numeric tags for three tracked events (purchase, stadium entry and tutorial
 * completion) plus a re-engagement scheme string.
 */
using UnityEngine;

public class FoxManager : MonoBehaviour
{
    public static int LTV_TAG_PURCHASE = 1436;          // アプリ内課金
    public static int LTV_TAG_ENTRY = 1437;             // スタジアム立見入場
    public static int LTV_TAG_TUTORIAL_COMP = 1438;     // チュートリアル終了（初デッキセレクト＝完了）

    public static string REENGAGE_SCHEME_NAME = "com.dorbetor.sakatsukushoot.fox";
}
