/*
 * Sample tutorial. On Start it queues nine comment steps and then TutorialManager.FinalizeTutorial
 * as the last click step, and calls WaitForTutorial, which runs the first step after a delay. Each
 * later tap on the grayout runs the next step. Steps show the large or small character with text,
 * and the sixth and last steps show and hide image slot 0.
 */
using UnityEngine;

public class TutorialExample : MonoBehaviour
{
    /// <summary>
    /// Static, so the delegate to FinalizeTutorial is created once and reused by every later Start.
    /// </summary>
    private static TutorialManager.MethodOnClick bim;

    private void Start()
    {
        TutorialManager.AddMethodOnClick(FirstComment);
        TutorialManager.AddMethodOnClick(SecondComment);
        TutorialManager.AddMethodOnClick(ThirdComment);
        TutorialManager.AddMethodOnClick(FourthComment);
        TutorialManager.AddMethodOnClick(FifthComment);
        TutorialManager.AddMethodOnClick(SixthComment);
        TutorialManager.AddMethodOnClick(SeventhComment);
        TutorialManager.AddMethodOnClick(EighthComment);
        TutorialManager.AddMethodOnClick(FinalComment);
        // Finalize is queued last, so the tap after FinalComment removes the character, grayout,
        // frames and images and updates the guide flag for currentMode.
        if (bim == null) bim = TutorialManager.FinalizeTutorial;
        TutorialManager.AddMethodOnClick(bim);
        // Ten steps are queued. WaitForTutorial resets currentIndex to 0, so its delayed OnClick
        // runs FirstComment.
        TutorialManager.WaitForTutorial();
    }

    private void FirstComment()
    {
        TutorialManager.ShowTheLargeSecretarySayingThat("チュートリアルマネージャーのサンプルです。");
    }

    private void SecondComment()
    {
        TutorialManager.ShowTheLargeSecretarySayingThat("秘書キャラクターは2パターンあります。大きいサイズがこちらで、");
    }

    private void ThirdComment()
    {
        TutorialManager.ShowTheSmallSecretarySayingThat("小さいほうがこの大きさです。\n" +
                                                        "ShowThe〜メソッドは、GameObject" +
                                                        "(秘書キャラクターとガイドラインをまとめたオブジェクト)を返します。\n" +
                                                        "HideSecretaryメソッドで消えます。");
    }

    private void FourthComment()
    {
        TutorialManager.ShowTheLargeSecretarySayingThat("場所を指定したい場合は返り値のtransformを操作してください。");
    }

    private void FifthComment()
    {
        TutorialManager.ShowTheLargeSecretarySayingThat("また、GameObjectにはTweenPositionがアタッチされているので、動かしたい場合はこれを使ってください。");
    }

    private void SixthComment()
    {
        // Image slot 0 stays on screen through the following steps until FinalComment hides it.
        TutorialManager.ShowImage("tut_image_league_01",0);
        TutorialManager.ShowTheLargeSecretarySayingThat("画像を表示したい場合はShowImageメソッドを呼んでください。\n" +
                                                        "これもGameObjectを返します。\n" +
                                                        "消したい場合はHideImageメソッドを呼んでください。");
    }

    private void SeventhComment()
    {
        TutorialManager.ShowTheLargeSecretarySayingThat("画面のタップの判定をもとの画面で行いたい場合は、" +
                                                        "HideGrayoutメソッドを呼んでください。" +
                                                        "画面を覆っていたBoxColliderが消えます。");
    }

    private void EighthComment()
    {
        TutorialManager.ShowTheLargeSecretarySayingThat("チュートリアルの最後には" +
                                                        "Finalizeメソッドを呼んでください。\nグレーアウト、画像、"+
                                                        "キャラクターとガイドラインが全て消え、"+
                                                        "チュートリアル開始時にHasPlayedTutorialEverAt()でチェックした" +
                                                        "フラグをアップデートします。");
    }

    private void FinalComment()
    {
        TutorialManager.HideImage(0);
        TutorialManager.ShowTheLargeSecretarySayingThat("これで説明を終わります。");
    }
}
