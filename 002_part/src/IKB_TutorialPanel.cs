/// <summary>
/// IKB_TutorialPanel.cs
///   育成TOP から各チュートリアルページを制御するクラス
/// </summary>
using UnityEngine;

/// <summary>
/// Holds tutorial components set in the Inspector and starts the one that matches a screen; any
/// reference left unassigned is skipped rather than called.
/// </summary>
public class IKB_TutorialPanel : MonoBehaviour {

	public Ikusei_Tutorial ikuseiTutorial;  // 育成
	public Kakusei_Tutorial kakuseiTutorial;  // 覚醒
	public Touroku_Tutorial tourokuTutorial;  // 共通ためる登録
	public Touroku_Bench_Tutorial tourokuBenchTutorial;  // ベンチ登録
	public Syuutoku_Tutorial syuutokuTutorial;  // スキル習得初回導線
	public SAPlayerSelect_Tutorial studyabroadTutorial;  // Sa
    public ArenaPlayerSelect_Tutorial arenaPlayerSelectTutorial;  // Arena

	/// <summary>
	/// Each mode is tested in its own branch, and a mode matches only one branch, so one call
	/// starts at most one tutorial; Top returns at once and starts none.
	/// </summary>
	public void SetScreenUI( IKB_MainSetting.ScreenMode screenMode ) {
		if( IKB_MainSetting.ScreenMode.Top == screenMode ) {
			return;
		}
		
		if( IKB_MainSetting.ScreenMode.Ikusei == screenMode && null != ikuseiTutorial ) {
			ikuseiTutorial.StartTutorial();
		}
		if( IKB_MainSetting.ScreenMode.Kakusei == screenMode && null != kakuseiTutorial ) {
			kakuseiTutorial.StartTutorial();
		}
		// Baikyaku and Touroku start nothing here; within this class the registration tutorial is
		// started only through SetCommonTourokuTutorial.
		if( IKB_MainSetting.ScreenMode.Baikyaku == screenMode ) {
		}
		if( IKB_MainSetting.ScreenMode.Touroku == screenMode ) {
		}
		if( IKB_MainSetting.ScreenMode.SkillSyuutoku == screenMode && null != syuutokuTutorial ) {
			syuutokuTutorial.StartTutorial();
		}
		if( IKB_MainSetting.ScreenMode.SAPlayerSelect == screenMode && null != studyabroadTutorial ) {
			studyabroadTutorial.StartTutorial();
		}
        if( IKB_MainSetting.ScreenMode.ArenaPlayerSelect == screenMode && null != arenaPlayerSelectTutorial ) {
            arenaPlayerSelectTutorial.StartTutorial();
        }
	}

	/// <summary>
	/// SAPlayerSelectScene、TrainingSelectSceneで共通のためる登録チュートリアル実行
	/// </summary>
	public void SetCommonTourokuTutorial() {
		// With no component assigned the call does nothing, and SetBenchTutorial below behaves the
		// same way.
		if( null != tourokuTutorial ) {
			tourokuTutorial.StartTutorial();
		}
	}

	/// <summary>
	/// SAPlayerSelect、CampPlayerSelectのベンチ登録の導線
	/// </summary>
	public void SetBenchTutorial() {
		if( null != tourokuBenchTutorial ) {
			tourokuBenchTutorial.StartTutorial();
		}
	}
}
