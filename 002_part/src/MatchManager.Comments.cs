/*
 * Handles the tutorial side of the match in this part of MatchManager, along with pause
 * bookkeeping and the per-match correction tables. Each comment_NNN method shows one tutorial
 * message: it reads the LdbMessage table from the LDBManager singleton, fetches the message with
 * the id its name carries, and passes it to TutorialManager. Some of these methods also move the
 * popup, show helper images or toggle the stage-3 control buttons. A few register fin as the click
 * handler, so the next tap ends the tutorial instead of moving on. InitializeTutorial, initCorrect
 * and calcCorrect reset the counters, the per-player multipliers and the native plugin
 * corrections, and calcCorrect then copies the avoid flags into SBI.SkillManager.
 */
using UnityEngine;

using LANTEBEX;
using SBI;

/// <summary>
/// 試合管理クラス
/// </summary>
public partial class MatchManager : MonoBehaviour
{
	// チュートリアル面前コメント
	private void comment_223()
	{
		// The message table is fetched again on every call instead of being cached, so each step
		// reads whatever LDBManager holds at that moment. The numeric argument is the message key
		// and matches the number in the method name; keep the two in step when adding a step.
		LdbMessage ldbMessage = LDBManager.Instance.GetTable<LdbMessage>();
		TutorialManager.ShowTheSmallSecretarySayingThat(ldbMessage.GetMessage(223));
	}

	/// <summary>
	/// Same pattern as comment_223, with no repositioning: the popup stays wherever TutorialManager
	/// places it by default.
	/// </summary>
	private void comment_118()
	{
		LdbMessage ldbMessage = LDBManager.Instance.GetTable<LdbMessage>();
		TutorialManager.ShowTheSmallSecretarySayingThat(ldbMessage.GetMessage(118));
	}

	private void comment_224()
	{
		LdbMessage ldbMessage = LDBManager.Instance.GetTable<LdbMessage>();
		TutorialManager.ShowTheSmallSecretarySayingThat(ldbMessage.GetMessage(224));
		// Hiding the next marker together with assigning fin below turns this step into the last
		// one. The player sees no prompt to advance, and the next click runs fin, which finalizes
		// the tutorial.
		TutorialManager.HideNextMarker();
		// This is a plain assignment, not +=, so it replaces any handler a previous step stored in
		// externMethod rather than adding to it.
		TutorialManager.externMethod = new TutorialManager.MethodOnClick(fin);
	}

	private void comment_120()
	{
		LdbMessage ldbMessage = LDBManager.Instance.GetTable<LdbMessage>();
		TutorialManager.ShowTheSmallSecretarySayingThat(ldbMessage.GetMessage(120));
	}

	private void comment_121()
	{
		LdbMessage ldbMessage = LDBManager.Instance.GetTable<LdbMessage>();
		TutorialManager.ShowTheSmallSecretarySayingThat(ldbMessage.GetMessage(121));
		TutorialManager.HideNextMarker();
		// Ends the tutorial the same way as comment_224: the marker is hidden and fin runs on the
		// next click.
		TutorialManager.externMethod = new TutorialManager.MethodOnClick(fin);
	}

	private void comment_123()
	{
		LdbMessage ldbMessage = LDBManager.Instance.GetTable<LdbMessage>();
		TutorialManager.ShowTheSmallSecretarySayingThat(ldbMessage.GetMessage(123));
	}

	private void comment_227()
	{
		LdbMessage ldbMessage = LDBManager.Instance.GetTable<LdbMessage>();
		TutorialManager.ShowTheSmallSecretarySayingThat(ldbMessage.GetMessage(227));
	}

	private void comment_315()
	{
		LdbMessage ldbMessage = LDBManager.Instance.GetTable<LdbMessage>();
		TutorialManager.ShowTheSmallSecretarySayingThat(ldbMessage.GetMessage(315));
	}


	private void comment_149()
	{
		// ShowTheSmallSecretarySayingThat returns the popup's GameObject, and its local position
		// is overwritten right away. (0, 35, -10) is relative to the popup's parent, and the z of
		// -10 differs from the z of 0 used by the image-plus-message steps further down.
		GameObject obj = TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(149));
		obj.transform.localPosition = new Vector3(0, 35, -10);
	}

	private void comment_150()
	{
		GameObject obj = TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(150));
		obj.transform.localPosition = new Vector3(0, 35, -10);
	}

	private void comment_151()
	{
		GameObject obj = TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(151));
		obj.transform.localPosition = new Vector3(0, 35, -10);
	}

	private void comment_152()
	{
		GameObject obj = TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(152));
		obj.transform.localPosition = new Vector3(0, 35, -10);
	}

	private void comment_255()
	{
		GameObject obj = TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(255));
		// The messages 149 to 159, 255 to 257, 319 and 353 all use this same (0, 35, -10)
		// placement. A layout change has to touch every one of them.
		obj.transform.localPosition = new Vector3(0, 35, -10);
	}

	private void comment_256()
	{
		GameObject obj = TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(256));
		obj.transform.localPosition = new Vector3(0, 35, -10);
	}

	private void comment_257()
	{
		GameObject obj = TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(257));
		obj.transform.localPosition = new Vector3(0, 35, -10);
	}


	private void comment_153()
	{
		GameObject obj = TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(153));
		obj.transform.localPosition = new Vector3(0, 35, -10);
	}

	private void comment_154()
	{
		GameObject obj = TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(154));
		obj.transform.localPosition = new Vector3(0, 35, -10);
	}

	private void comment_155()
	{
		GameObject obj = TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(155));
		obj.transform.localPosition = new Vector3(0, 35, -10);
	}

	private void comment_353()
	{
		GameObject obj = TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(353));
		obj.transform.localPosition = new Vector3(0, 35, -10);
	}

	private void comment_319()
	{
		GameObject obj = TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(319));
		obj.transform.localPosition = new Vector3(0, 35, -10);
	}

	private void comment_156()
	{
		GameObject obj = TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(156));
		obj.transform.localPosition = new Vector3(0, 35, -10);
	}

	private void comment_157()
	{
		GameObject obj = TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(157));
		obj.transform.localPosition = new Vector3(0, 35, -10);
		// Final step of this run. The click hook is set before the marker is hidden, the reverse
		// of comment_224, but both run within this one call.
		TutorialManager.externMethod = new TutorialManager.MethodOnClick(fin);
		TutorialManager.HideNextMarker();
	}

	private void comment_158()
	{
		GameObject obj = TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(158));
		obj.transform.localPosition = new Vector3(0, 35, -10);
	}

	private void comment_159()
	{
		GameObject obj = TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(159));
		obj.transform.localPosition = new Vector3(0, 35, -10);
		// Like comment_157, this step closes the tutorial, so any step meant to follow it would
		// have to be reached through another path.
		TutorialManager.externMethod = new TutorialManager.MethodOnClick(fin);
		TutorialManager.HideNextMarker();
	}

	private void comment_260()
	{
		// The image is shown and placed before the message, and obj is then reused for the message
		// popup. The image's reference is dropped once it is positioned, so nothing here can move
		// or hide it later.
		GameObject obj = TutorialManager.ShowImage("tut_image_zokusei");
		obj.transform.localPosition = new Vector3(-250, 470, -10);
		obj = TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(260));
		// The message sits at (0, 25, 0), a little below and in a different z plane than the plain
		// (0, 35, -10) steps, leaving room for the image above it at y 470.
		obj.transform.localPosition = new Vector3(0, 25, 0);
	}

	private void comment_160()
	{
		GameObject obj = TutorialManager.ShowImage("tut_image_zokusei");
		obj.transform.localPosition = new Vector3(-250, 470, -10);
		obj = TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(160));
		obj.transform.localPosition = new Vector3(0, 25, 0);
	}

	private void comment_261()
	{
		GameObject obj = TutorialManager.ShowImage("tut_image_zokusei");
		obj.transform.localPosition = new Vector3(-250, 470, -10);
		obj = TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(261));
		obj.transform.localPosition = new Vector3(0, 25, 0);
	}

	private void comment_161()
	{
		GameObject obj = TutorialManager.ShowImage("tut_image_zokusei");
		obj.transform.localPosition = new Vector3(-250, 470, -10);
		obj = TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(161));
		obj.transform.localPosition = new Vector3(0, 25, 0);
	}

	private void comment_320()
	{
		GameObject obj = TutorialManager.ShowImage("tut_image_zokusei");
		obj.transform.localPosition = new Vector3(-250, 470, -10);
		obj = TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(320));
		obj.transform.localPosition = new Vector3(0, 25, 0);
	}

	private void comment_321()
	{
		GameObject obj = TutorialManager.ShowImage("tut_image_zokusei");
		obj.transform.localPosition = new Vector3(-250, 470, -10);
		obj = TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(321));
		obj.transform.localPosition = new Vector3(0, 25, 0);
	}

	private void comment_162()
	{
		GameObject obj = TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(162));
		// These steps place the popup much higher, at y 260, with z -10.
		obj.transform.localPosition = new Vector3(0, 260, -10);
	}

	private void comment_262()
	{
		GameObject obj = TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(262));
		obj.transform.localPosition = new Vector3(0, 260, -10);
	}

	private void comment_163()
	{
		GameObject obj = TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(163));
		obj.transform.localPosition = new Vector3(0, 260, -10);
	}

	private void comment_263()
	{
		GameObject obj = TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(263));
		// Only y is replaced. x and z are read back from the popup, so they keep whatever
		// TutorialManager set. For example, a popup at (12, 0, -10) ends up at (12, 200, -10).
		obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, 200, obj.transform.localPosition.z);
		// The panel and all four direction buttons are enabled at once. The single-button steps
		// below switch off the ones they do not teach, so this step turns them back on.
		tutorial_stage3_button_panel.SetActive(true);
		tutorial_stage3_button_fast.SetActive(true);
		tutorial_stage3_button_slow.SetActive(true);
		tutorial_stage3_button_rside.SetActive(true);
		tutorial_stage3_button_lside.SetActive(true);
	}

	private void comment_164()
	{
		GameObject obj = TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(164));
		obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, 200, obj.transform.localPosition.z);
		tutorial_stage3_button_panel.SetActive(true);
		tutorial_stage3_button_fast.SetActive(true);
		tutorial_stage3_button_slow.SetActive(true);
		tutorial_stage3_button_rside.SetActive(true);
		tutorial_stage3_button_lside.SetActive(true);
		obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, 200, obj.transform.localPosition.z);
	}

	private void comment_264()
	{
		GameObject obj = TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(264));
		obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, 200, obj.transform.localPosition.z);
		tutorial_stage3_button_panel.SetActive(true);
		tutorial_stage3_button_fast.SetActive(true);
		tutorial_stage3_button_slow.SetActive(true);
		tutorial_stage3_button_rside.SetActive(true);
		tutorial_stage3_button_lside.SetActive(true);
	}

	private void comment_165()
	{
		GameObject obj = null;
		// Each single-control step shows two images: the shared field image at (-220, 470, -10),
		// then one control-specific image. The extra argument 1 is passed only for the field
		// image.
		obj = TutorialManager.ShowImage("tut_image_control_field", 1);
		obj.transform.localPosition = new Vector3(-220, 470, -10);
		obj = TutorialManager.ShowImage("tut_image_control_sokko");
		obj.transform.localPosition = new Vector3(0, 435, -10);
		// Unlike the steps above, the message popup is not repositioned here. Only the two images
		// are placed explicitly.
		TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(165));
		// Exactly one direction button is left active, here fast, and the other three are switched
		// off explicitly, because an earlier step such as comment_263 may have enabled all four.
		tutorial_stage3_button_panel.SetActive(true);
		tutorial_stage3_button_fast.SetActive(true);
		tutorial_stage3_button_slow.SetActive(false);
		tutorial_stage3_button_rside.SetActive(false);
		tutorial_stage3_button_lside.SetActive(false);
	}

	private void comment_265()
	{
		GameObject obj = null;
		obj = TutorialManager.ShowImage("tut_image_control_field", 1);
		obj.transform.localPosition = new Vector3(-220, 470, -10);
		obj = TutorialManager.ShowImage("tut_image_control_sokko");
		obj.transform.localPosition = new Vector3(0, 435, -10);
		TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(265));
		tutorial_stage3_button_panel.SetActive(true);
		tutorial_stage3_button_fast.SetActive(true);
		tutorial_stage3_button_slow.SetActive(false);
		tutorial_stage3_button_rside.SetActive(false);
		tutorial_stage3_button_lside.SetActive(false);
	}

	private void comment_166()
	{
		GameObject obj = null;
		obj = TutorialManager.ShowImage("tut_image_control_field", 1);
		obj.transform.localPosition = new Vector3(-220, 470, -10);
		obj = TutorialManager.ShowImage("tut_image_control_chiko");
		// The tut_image_control_chiko image is offset to x -120, where the tut_image_control_sokko
		// image in comment_165 uses x 0. The left image in comment_168 also uses -120.
		obj.transform.localPosition = new Vector3(-120, 435, -10);
		TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(166));
		tutorial_stage3_button_panel.SetActive(true);
		tutorial_stage3_button_fast.SetActive(false);
		tutorial_stage3_button_slow.SetActive(true);
		tutorial_stage3_button_rside.SetActive(false);
		tutorial_stage3_button_lside.SetActive(false);
	}

	private void comment_167()
	{
		GameObject obj = null;
		obj = TutorialManager.ShowImage("tut_image_control_field", 1);
		obj.transform.localPosition = new Vector3(-220, 470, -10);
		obj = TutorialManager.ShowImage("tut_image_control_right");
		obj.transform.localPosition = new Vector3(0, 435, -10);
		TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(167));
		tutorial_stage3_button_panel.SetActive(true);
		tutorial_stage3_button_fast.SetActive(false);
		tutorial_stage3_button_slow.SetActive(false);
		// Only the right-side button is active for this step.
		tutorial_stage3_button_rside.SetActive(true);
		tutorial_stage3_button_lside.SetActive(false);
	}

	private void comment_168()
	{
		GameObject obj = null;
		obj = TutorialManager.ShowImage("tut_image_control_field", 1);
		obj.transform.localPosition = new Vector3(-220, 470, -10);
		obj = TutorialManager.ShowImage("tut_image_control_left");
		obj.transform.localPosition = new Vector3(-120, 435, -10);
		TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(168));
		tutorial_stage3_button_panel.SetActive(true);
		tutorial_stage3_button_fast.SetActive(false);
		tutorial_stage3_button_slow.SetActive(false);
		tutorial_stage3_button_rside.SetActive(false);
		// Only the left-side button is active. comment_266 repeats this exact layout with a
		// different message id.
		tutorial_stage3_button_lside.SetActive(true);
	}

	private void comment_266()
	{
		GameObject obj = null;
		obj = TutorialManager.ShowImage("tut_image_control_field", 1);
		obj.transform.localPosition = new Vector3(-220, 470, -10);
		obj = TutorialManager.ShowImage("tut_image_control_left");
		obj.transform.localPosition = new Vector3(-120, 435, -10);
		TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(266));
		tutorial_stage3_button_panel.SetActive(true);
		tutorial_stage3_button_fast.SetActive(false);
		tutorial_stage3_button_slow.SetActive(false);
		tutorial_stage3_button_rside.SetActive(false);
		tutorial_stage3_button_lside.SetActive(true);
	}

	private void comment_322()
	{
		GameObject obj = TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(322));
		// Same layout as comment_263: popup at y 200 with every control button re-enabled.
		obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, 200, obj.transform.localPosition.z);
		tutorial_stage3_button_panel.SetActive(true);
		tutorial_stage3_button_fast.SetActive(true);
		tutorial_stage3_button_slow.SetActive(true);
		tutorial_stage3_button_rside.SetActive(true);
		tutorial_stage3_button_lside.SetActive(true);
	}

	private void comment_169()
	{
		// From here to comment_364, the steps only show text at the default popup position and
		// change no buttons or images.
		TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(169));
	}

	private void comment_267()
	{
		TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(267));
	}

	private void comment_170()
	{
		TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(170));
	}

	private void comment_171()
	{
		TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(171));
	}

	private void comment_172()
	{
		TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(172));
	}

	private void comment_173()
	{
		TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(173));
	}

	private void comment_174()
	{
		TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(174));
	}

	private void comment_175()
	{
		TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(175));
	}

	private void comment_176()
	{
		TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(176));
	}

	private void comment_177()
	{
		TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(177));
	}

	private void comment_268()
	{
		TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(268));
	}

	private void comment_269()
	{
		TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(269));
	}

	private void comment_270()
	{
		TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(270));
	}

	private void comment_271()
	{
		TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(271));
	}

	private void comment_323()
	{
		TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(323));

	}

	private void comment_324()
	{
		TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(324));

	}

	private void comment_178()
	{
		TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(178));

	}

	private void comment_179()
	{
		TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(179));

	}

	private void comment_272()
	{
		TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(272));

	}

	private void comment_180()
	{
		TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(180));

	}

	private void comment_181()
	{
		TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(181));

	}

	private void comment_356()
	{
		TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(356));

	}

	private void comment_357()
	{
		TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(357));

	}

	private void comment_358()
	{
		TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(358));
	}

	private void comment_362()
	{
		TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(362));
	}

	private void comment_363()
	{
		TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(363));

	}

	private void comment_364()
	{
		TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(364));
	}

	private void comment_687()
	{
		LdbMessage ldbMessage = LDBManager.Instance.GetTable<LdbMessage>();
		// Later steps return to the form with a local table variable. The behaviour matches the
		// one-line calls above.
		TutorialManager.ShowTheSmallSecretarySayingThat(ldbMessage.GetMessage(687));
	}

	private void comment_688()
	{
		LdbMessage ldbMessage = LDBManager.Instance.GetTable<LdbMessage>();
		TutorialManager.ShowTheSmallSecretarySayingThat(ldbMessage.GetMessage(688));
	}

	private void comment_689()
	{
		LdbMessage ldbMessage = LDBManager.Instance.GetTable<LdbMessage>();
		TutorialManager.ShowTheSmallSecretarySayingThat(ldbMessage.GetMessage(689));
	}

	private void comment_690()
	{
		LdbMessage ldbMessage = LDBManager.Instance.GetTable<LdbMessage>();
		TutorialManager.ShowTheSmallSecretarySayingThat(ldbMessage.GetMessage(690));
		// Last registered step in this file. It closes the tutorial through fin, like comment_224,
		// comment_121, comment_157 and comment_159.
		TutorialManager.HideNextMarker();
		TutorialManager.externMethod = new TutorialManager.MethodOnClick(fin);
	}


	private void fin()
	{
		// The tutorial is finalized before the flag is raised, so hasFinishedTutorial only turns
		// true once TutorialManager has completed its teardown call.
		TutorialManager.FinalizeTutorial();
		hasFinishedTutorial = true;
	}

	private void InitializeTutorial()
	{
		// Clears every tutorial progress counter to its starting value, so no count carries over
		// from an earlier run.
		is_shoot = false;
		is_press = false;
		num_ball_get = 0;
		num_defense_dec = 0;
		tutorial_defense_break_home = 0;
		tutorial_defense_break_away = 0;
		tutorial_skill = 0;

		// When no LDBManager instance is available, tutorial_stage is not read and keeps its
		// previous value.
		if ( LDBManager.Instance )
		{
			var ldbTutorial = LDBManager.Instance.GetTable<LdbTutorial>();
			tutorial_stage = ldbTutorial.GetGameTutorialMode();
		}
	}
	
	public bool	IsPause()
	{
		// The match counts as paused while any one flag is set. _pauseSkill is a float timer, so
		// it pauses until it drops to zero rather than acting as a boolean.
		return _pauseRestart || _pauseDefense || _pauseTutorial || _pauseSkill > 0 || _pauseRetire || _pauseHCOAnim;
	}
	
	private bool Update_PauseSkill()
	{
		if ( _pauseSkill > 0 )
		{
			// The skill pause counts down in real seconds by subtracting each frame's deltaTime.
			_pauseSkill -= Time.deltaTime;
			// Clamping stops the timer from going negative, so IsPause sees exactly zero once it
			// runs out.
			if ( _pauseSkill <= 0 )			_pauseSkill = 0;
		}
		
		// This check uses a 0.01 threshold while IsPause uses 0. With 0.005 left, this method
		// already returns false, but IsPause reports paused until the next frame clamps the timer.
		// For example, 0.05 minus 0.033 leaves 0.017 and returns true; the next 0.033 frame gives
		// -0.016, which is clamped to 0 and returns false.
		return _pauseSkill > 0.01f;
	}
	
	
	
	
	/// <summary>
	/// ディフェンスゲージが回復しきった時に、最大値を計算
	/// </summary>
	private void ResetDefenseValueMax ( int side ) {
		// total is the new defense ceiling for the given side, with 0 for one team and 1 for the
		// other, as the TEAM_SIDE casts below use it.
		float total = 0.0f;
		
		// The fixed team total only replaces the sum for side 1, when _npcDfCorrection is off and
		// total_df is not negative. Any negative total_df falls through to summing the players.
		if ( side == 1 && !_npcDfCorrection && _ldbGame.op_team_info.total_df >= 0 )
		{
			// 2013.09.02 相手がNPCの時はパッシブスキルの効果が強すぎるので上書きする
			total = _ldbGame.op_team_info.total_df;
		}
		else
		{
			// Otherwise the ceiling is the sum of every player's _stamenDefense value on that
			// side.
			for ( int i = 0 ; i < PLAYER_NUM ; ++i ) {
				total += _stamenDefense[side,i];
			}
		}
		
		// The float is rounded to the nearest int before it reaches the plugin. Mathf.RoundToInt
		// rounds halves to even, so 12.5 becomes 12 and 13.5 becomes 14.
		int df = Mathf.RoundToInt ( total );
		NativePluginMatchTeam.PluginTeam_SetDefenseValueMax ( ( TEAM_SIDE )side , df );
		
		// ディフェンスが最大値を超えないように気を付ける
		float cur_df = NativeMatchPlugin.Plugin_GetDefenseValue ( side );
		// If the current value is above the new ceiling, both the native value and the on-screen
		// gauge are lowered to it. A current 80 with a ceiling of 72 leaves both at 72, while a
		// value below the ceiling is left alone.
		if ( cur_df > df ) {
			NativeMatchPlugin.Plugin_SetDefenseValue ( side, df );
			
			// ゲージも調整する
			_defenseGaugeManager.ResetValue ( side, df );
		}
	}
	
    private void initCorrect ( bool first ) {
		// Resets both sides to neutral corrections: every multiplier to 1, every additive term to
		// 0 and every avoid flag to false.
		for ( int s = 0 ; s < 2 ; ++s ) {
			// スタミナ回復補正
			halftimeRecoveryHpRateCorrect			[s] = 1.0f;
			halftimeRecoveryDefenseGaugeCorrect		[s] = 1.0f;
			
			for ( int i = 0 ; i < PLAYER_NUM ; ++i ) {
				foulRateCorrect[s,i]			= 1.0f;
				defenseCorrectMul[s,i]			= 1.0f;
				offenseCorrectMul[s,i]			= 1.0f;
				defenseCorrectAdd[s,i]			= 0.0f;
				offenseCorrectAdd[s,i]			= 0.0f;
				defenseRetryCorrect[s,i]		= 1.0f;
				offenseRetryCorrect[s,i]		= 1.0f;
				
				// The inner length is taken from isikiCorrect[0,0] for every player, so each
				// player's array must be at least that long.
				for ( int j = 0 ; j < isikiCorrect[0,0].Length ; ++j ) {
					isikiCorrect[s,i][j]	= 0;
				}

				// Clears each listed status correction in the native plugin for this player, so
				// corrections from an earlier match or half do not stay applied.
				NativePluginMatchPlayer.PluginPlayer_ClearStatusCorrect ( ( TEAM_SIDE )s, i, PPARAM_CORRECT_ID.PPARAM_CORRECT_ID_DEFENSE_RATE );
				NativePluginMatchPlayer.PluginPlayer_ClearStatusCorrect ( ( TEAM_SIDE )s, i, PPARAM_CORRECT_ID.PPARAM_CORRECT_ID_OFFENSE_RATE );
				NativePluginMatchPlayer.PluginPlayer_ClearStatusCorrect ( ( TEAM_SIDE )s, i, PPARAM_CORRECT_ID.PPARAM_CORRECT_ID_TACKLE_NEAR );
				NativePluginMatchPlayer.PluginPlayer_ClearStatusCorrect ( ( TEAM_SIDE )s, i, PPARAM_CORRECT_ID.PPARAM_CORRECT_ID_INTERCEPT_READY );
				NativePluginMatchPlayer.PluginPlayer_ClearStatusCorrect ( ( TEAM_SIDE )s, i, PPARAM_CORRECT_ID.PPARAM_CORRECT_ID_INTERCEPT_RATE );
				NativePluginMatchPlayer.PluginPlayer_ClearStatusCorrect ( ( TEAM_SIDE )s, i, PPARAM_CORRECT_ID.PPARAM_CORRECT_ID_WIN_TACKLE_RATE );
				NativePluginMatchPlayer.PluginPlayer_ClearStatusCorrect ( ( TEAM_SIDE )s, i, PPARAM_CORRECT_ID.PPARAM_CORRECT_ID_DRIBBLE_SPEED );
				NativePluginMatchPlayer.PluginPlayer_ClearStatusCorrect ( ( TEAM_SIDE )s, i, PPARAM_CORRECT_ID.PPARAM_CORRECT_ID_RUN_SPEED );
				NativePluginMatchPlayer.PluginPlayer_ClearStatusCorrect ( ( TEAM_SIDE )s, i, PPARAM_CORRECT_ID.PPARAM_CORRECT_ID_GK_FORWARD_GET_BALL_RATE );
				NativePluginMatchPlayer.PluginPlayer_ClearStatusCorrect ( ( TEAM_SIDE )s, i, PPARAM_CORRECT_ID.PPARAM_CORRECT_ID_FREE_KICK_POINT_SHOT );
				
				// These two entries go through the personal-parameter clear rather than the status
				// clear used above.
				NativePluginMatchPlayer.PluginPlayer_ClearPersonalParamCorrect ( ( TEAM_SIDE )s, i, PPARAM_CORRECT_ID.PPARAM_CORRECT_ID_SPECIAL_STATE_START_RATE );
				NativePluginMatchPlayer.PluginPlayer_ClearPersonalParamCorrect ( ( TEAM_SIDE )s, i, PPARAM_CORRECT_ID.PPARAM_CORRECT_ID_SPECIAL_STATE_WIN_RATE );
				// Avoid amounts are set to their neutral values: 0 for the condition shifts and
				// 1.0 for the HP-down factor.
				NativePluginMatchPlayer.PluginPlayer_SetAvoidConditionDown( ( TEAM_SIDE )s, i, 0 );
				NativePluginMatchPlayer.PluginPlayer_SetAvoidConditionUp( ( TEAM_SIDE )s, i, 0 );
				NativePluginMatchPlayer.PluginPlayer_SetAvoidHpDown( ( TEAM_SIDE )s, i, 1.0f );
				// Casts 0 through 8 to MATCH_PLAYER_STATE and clears the avoid flag for each. A
				// state whose value is 9 or higher is not reset by this loop.
				for( int nSpState = 0; nSpState < 9; ++nSpState )
				{
					NativePluginMatchPlayer.PluginPlayer_SetAvoidSpecialState( (MATCH_PLAYER_STATE)(nSpState), ( TEAM_SIDE )s, i, false );
				}
				avoidCondition[s, i] = false;
				avoidStatus[s, i] = false;
				avoidStamina[s, i] = 1.0f;
				
				// -1 marks a player with no weather resistance assigned.
				weatherResistanceId[s,i]		= -1;
			}
  		}
    }
	
	
	
	private void calcCorrect ( bool first )
	{
		// The three correction setters run first, and the team-color step and the copy below come
		// after them.
		setTacticalSkillCorrect ();
		setAbilityCorrect ();
		setRetryCorrect ( first );
		
    	// LDBManager.Instance is used here without the null check InitializeTutorial makes, so
    	// calcCorrect depends on the manager already existing.
    	LdbTutorial ldbTutorial = LDBManager.Instance.GetTable<LdbTutorial>();

		// The Consciousness team color is applied only when the game tutorial mode is non-zero,
		// and it receives isikiCorrect along with both player lists.
		if( ldbTutorial.GetGameTutorialMode() != 0 ) {
			_headCoach.ApplyTeamColor(HeadCoach.TeamColorType.Consciousness, my_players, op_players, isikiCorrect);
		}

		// Copies this manager's avoidCondition and avoidStamina values into SBI.SkillManager's
		// static arrays for both teams. The copy runs after the setters above, so SkillManager
		// gets the values as they stand at this point.
		for( int nTeamIndex = 0; nTeamIndex < 2; ++nTeamIndex )
		{
			for( int nPlayerIndex = 0; nPlayerIndex < PLAYER_NUM; ++nPlayerIndex )
			{
				SBI.SkillManager.avoidCondition[nTeamIndex, nPlayerIndex]	= avoidCondition[nTeamIndex, nPlayerIndex];
				SBI.SkillManager.avoidStamina[nTeamIndex, nPlayerIndex]		= avoidStamina[nTeamIndex, nPlayerIndex];
			}
		}
	}
}
