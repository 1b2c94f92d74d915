/*
 * Runs the rental bonus tutorial. ShowTutorial turns off the PlayerRentalBonus back button,
 * registers Message309, Message310 and OnFinish with TutorialManager.AddMethodOnClick in that
 * order, and then calls WaitForTutorial. OnFinish finalizes the tutorial and turns the back button
 * on again. With a null PlayerRentalBonus both back button steps are skipped.
 */
using UnityEngine;

public class PlayerRentalBonusTutorial : MonoBehaviour {

    private PlayerRentalBonus player_rental_bonus ;

    public void ShowTutorial(PlayerRentalBonus _player_rental_bonus)
    {
        // The reference is kept so that OnFinish, which runs later through TutorialManager,
        // re-enables the same back button it disabled here.
        player_rental_bonus = _player_rental_bonus;

        // 呼び出し時の PlayerRentalBonus は 遷移先にいるので、 this.transform.parent → PlayerRentalBonus に繋がっている.
        if (null != player_rental_bonus)
        {
            // バックボタンを無効化.
            player_rental_bonus.EnableBackButton(false);
        }

        // 「309」をメッセージテーブルから引っ張ってくる.
        TutorialManager.AddMethodOnClick(Message309);
        // 「310」をメッセージテーブルから引っ張ってくる.
        TutorialManager.AddMethodOnClick(Message310);

        // 最後のボタンを押した時の動作.
        TutorialManager.AddMethodOnClick(OnFinish);

        // チュートリアル待機.
        TutorialManager.WaitForTutorial ();
    }

    // 右吹き出しメッセージ.
    private void Message308()
    {
        string _prologue = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(308);

        // 小秘書挙動.
        TutorialManager.ShowTheSmallSecretarySayingThat(_prologue);
    }
	
    private void Message309()
    {
        // Each message is fetched by id from the message table only when its step runs, then shown
        // in the small secretary balloon.
        string _prologue = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(309);

        // 小秘書挙動.
        TutorialManager.ShowTheSmallSecretarySayingThat(_prologue);
    }

    private void Message310()
    {
        string _prologue = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(310);

        // 小秘書挙動.
        TutorialManager.ShowTheSmallSecretarySayingThat(_prologue);
    }

    // すべて終わったあと.
    private void OnFinish()
    {
        // チュートリアルを終了する.
        TutorialManager.FinalizeTutorial();

        // バックボタンを有効化.
        if (null != player_rental_bonus)
        {
            // バックボタンを有効化.
            player_rental_bonus.EnableBackButton(true);
        }
    }

}
