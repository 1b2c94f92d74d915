/*
 * Shows an integer as one sprite per digit, building each sprite name from the digit between two
 * configurable strings.
 */
using UnityEngine;

public class UI_PDP_DisplayNumber_e : MonoBehaviour {

public UISprite[] sp_nums;
public string texture_name = string.Empty;
public string post_texture_name = string.Empty;

void Start () {
}

// Update is called once per frame
void Update () {
}

/// <summary>
/// sp_nums[0] holds the ones digit. With three sprites and 45, the hundreds digit 0 is hidden, then
/// 4 and 5 are shown. Digits beyond the sprite count are dropped, so 1234 shows 234.
/// </summary>
public void SetNum(int num)
{
    int day = sp_nums.Length;  // 桁数
    int check = (int)Mathf.Pow(10, day - 1); // 桁数に応じた除数を設定
    bool isFirst = false;
    for (int i = day - 1; i >= 0; --i) {
        // 各桁の数を求める
        int digitNum = num / check % 10;
        if (0 < digitNum) {
            isFirst = true;
        }

        //最終桁は０でも表示する
        if( 0 == i ) { isFirst = true; }


        if (isFirst == true) {
            // テクスチャの変更
            sp_nums[i].spriteName = texture_name + digitNum + post_texture_name;
            sp_nums[i].enabled = true;
        } else {
            sp_nums[i].enabled = false;
        }
        check /= 10;
    }
}

}
