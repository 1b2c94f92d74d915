/*
 * Shows a caption for contact from a rival club and adds one friend banner below it, passing the
 * same player and rival club data to that banner.
 */
using UnityEngine;

public class RaidBossFriendActivityBanner : MonoBehaviour
{
    public UILabel captionLabel;
    public GameObject friendBannerPrefab;

    public string TEXT_CAPTION_RIVAL_CLUB_DEFEAT;
    public string TEXT_CAPTION_RIVAL_CLUB_ATTACK;

    // ライバルクラブから交流があった場合
    public void Init(int matchCount, int dp, string teamName, int emblemId, long playerMasterId, int userId, int level, string rivalClubName, int rivalClubLevel, System.DateTime lastPlay)
    {
        // A dp of -1 marks a defeat, giving a red caption with only matchCount. Any other value is
        // an attack, giving an orange caption with matchCount and dp, and the banner receives the
        // same flag.
        bool isDefeat = (dp == -1);

        // キャプションを表示
        if (isDefeat)
        {
            captionLabel.text = string.Format(TEXT_CAPTION_RIVAL_CLUB_DEFEAT, matchCount);
            captionLabel.color = Color.red;
        }
        else
        {
            captionLabel.text = string.Format(TEXT_CAPTION_RIVAL_CLUB_ATTACK, matchCount, dp);
            captionLabel.color = new Color(1.0f, 0.58f, 0f);
        }

        GameObject obj = NGUITools.AddChild(this.gameObject, friendBannerPrefab);
        obj.transform.localPosition = new Vector3(0f, -141f, 0f);
        obj.GetComponent<RaidBossFriendBanner>().Init(teamName, emblemId, playerMasterId, userId, level, isDefeat, rivalClubName, rivalClubLevel, lastPlay);
    }
}
