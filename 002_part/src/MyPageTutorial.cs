/*
 * Runs the scripted guides on the my-page screen: a first-visit tour, one guide for each newly
 * unlocked game mode, and a notice when a beginner mission is cleared. Each guide queues its steps
 * with TutorialManager.AddMethodOnClick and then starts the queue. A step usually shows the
 * secretary with a line from the LdbMessage table. When a step highlights a tile, it puts a copy
 * of the tile (or the real tile) under the TutorialCamera object on the TUTORIAL layer and places
 * a Frame and a KyochoArrow over it. The clone, frame and arrow fields carry those objects from
 * the step that creates them to the later step that destroys them, so the steps must run in their
 * queued order. The last step hands over to chained OneButtonPopup handlers, and most chains end
 * in TutorialManager.FinalizeTutorial.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MyPageTutorial : MonoBehaviour {
    public GameObject effect_camera_prefab;
    /// <summary>
    /// Each pair below holds a tutorial-time clone of a my-page tile (the plain name) and the real
    /// tile found in Awake (the myPage name). While the clone is shown in front, the real tile is
    /// deactivated. The closing step reactivates the real tile and destroys the clone. The
    /// Represent and FriendEvent guides move the real tile instead of cloning it.
    /// </summary>
    private GameObject worldtourUI;
    private GameObject myPageWorldtourUI;
    private GameObject cupUI;
    private GameObject myPageCupUI;
    private GameObject leagueUI;
    private GameObject myPageLeagueUI;
    private GameObject representUI;
    private GameObject myPageRepresentUI;
    private GameObject friendEventUI;
    private GameObject myPageFriendEventUI;
    private GameObject studyAbroadUI;
    private GameObject myPageStudyAbroadUI;
    private GameObject missionUI;
    private GameObject myPageMissionUI;
    private GameObject arenaUI;
    private GameObject myPageArenaUI;
    /// <summary>
    /// Highlight box and pointer arrow shared by every step that marks a tile. The step that
    /// creates them must be followed by one that destroys them before another step creates new
    /// ones, because a new creation replaces the only reference to the earlier objects.
    /// </summary>
    private GameObject frame;
    private GameObject arrow;

    /// <summary>
    /// Index into LdbUser.mission_status. _show_release_effect sets it to 3 for Cup, 4 for League,
    /// 6 for StudyAbroad and 5 for Represent, and OnHowToPlayPopupFinish consumes it. Competition,
    /// Arena and FriendEvent leave it unchanged, and their popup chains never reach
    /// OnHowToPlayPopupFinish.
    /// </summary>
    private int beginner_mission_id;
    
    /// <summary>
    /// Set true at the start of a mode-release guide or of the beginner-mission notice, and cleared
    /// at the end of each of their chains. ShowTutorial never touches it.
    /// </summary>
    private bool is_tutorialing = false;
    public bool IsTutorialing {
        get { return this.is_tutorialing; }
    }

    /// <summary>
    /// Original parent and local z of a real tile that RepresentRelease_01 or FriendEventRelease_01
    /// moves under the TutorialCamera. The matching restoring step reads them back. One coroutine
    /// call runs only one guide, so a single pair of fields covers both tiles.
    /// </summary>
    private Transform parent_backup;
    private float z_backup;

    /// <summary>
    /// Caches the real tiles by fixed child paths under this object. Transform.Find returns null
    /// for a missing child, so a renamed node throws a NullReferenceException here at load time
    /// rather than in a later tutorial step.
    /// </summary>
    void Awake() {
        this.myPageWorldtourUI = this.transform.Find("Anchor(Center)").Find("Panel").Find("Contents").Find("WorldTour").gameObject;
        this.myPageCupUI = this.transform.Find("Anchor(Center)").Find("Panel").Find("Contents").Find("Cup").gameObject;
        this.myPageLeagueUI = this.transform.Find("Anchor(Center)").Find("Panel").Find("Contents").Find("League").gameObject;
        this.myPageRepresentUI = this.transform.Find("Anchor(Center)").Find("Panel").Find("Contents").Find("RepresentWithFE").gameObject;
        this.myPageFriendEventUI = this.transform.Find("Anchor(Center)").Find("Panel").Find("Contents").Find("FriendEvent").gameObject;
        this.myPageStudyAbroadUI = this.transform.Find("Anchor(Center)").Find("Panel").Find("Contents").Find("StudyAbroad").gameObject;
        this.myPageMissionUI = this.transform.Find("Anchor(Center)").Find("Panel").Find("Contents").Find("Mission").gameObject;
        this.myPageArenaUI = this.transform.Find("Anchor(Center)").Find("Panel").Find("Contents").Find("Arena").gameObject;
    }

    /// <summary>
    /// Queues the thirteen first-visit steps, Tutorial_00 through Tutorial_12, in the order they
    /// have to run: Tutorial_03 reuses the frame and arrow built by Tutorial_02, and Tutorial_04
    /// destroys them. WaitForTutorial is called only after every step is registered. This path
    /// never sets is_tutorialing.
    /// </summary>
    public void ShowTutorial() {
        TutorialManager.AddMethodOnClick(Tutorial_00);
        TutorialManager.AddMethodOnClick(Tutorial_01);
        TutorialManager.AddMethodOnClick(Tutorial_02);
        TutorialManager.AddMethodOnClick(Tutorial_03);
        TutorialManager.AddMethodOnClick(Tutorial_04);
        TutorialManager.AddMethodOnClick(Tutorial_05);
        TutorialManager.AddMethodOnClick(Tutorial_06);
        TutorialManager.AddMethodOnClick(Tutorial_07);
        TutorialManager.AddMethodOnClick(Tutorial_08);
        TutorialManager.AddMethodOnClick(Tutorial_09);
        TutorialManager.AddMethodOnClick(Tutorial_10);
        TutorialManager.AddMethodOnClick(Tutorial_11);
        TutorialManager.AddMethodOnClick(Tutorial_12);

        TutorialManager.WaitForTutorial();
    }

    private void Tutorial_00() {
        // The number passed to GetMessage selects a row of the LdbMessage table. This step and the
        // next show only the secretary, at its default position.
        string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(126);
        TutorialManager.ShowTheSmallSecretarySayingThat(message);
    }

    private void Tutorial_01() {
        string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(232);
        TutorialManager.ShowTheSmallSecretarySayingThat(message);
    }

    private void Tutorial_02() {
        string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(582);
        GameObject secretary = TutorialManager.ShowTheSmallSecretarySayingThat(message);
        // Raises the secretary 220 local units from where ShowTheSmallSecretarySayingThat placed
        // it. Every step that highlights a tile applies the same offset.
        secretary.transform.localPosition += new Vector3(0, 220, 0);

        // GameObject.Find finds only active objects by name. If no active object is named
        // TutorialCamera, .transform throws, so these steps need the tutorial camera already
        // present in the scene.
        Transform parent = GameObject.Find("TutorialCamera").transform;
        // Builds a fresh WorldTourWindow and moves it with all its children onto the TUTORIAL
        // layer. It is then parented to the tutorial camera so that camera draws it.
        this.worldtourUI = Instantiate((GameObject)Resources.Load("Prefabs/UI_Parts/MyPage/WorldTourWindow"), Vector3.zero, Quaternion.identity) as GameObject;
        NGUITools.SetLayer(this.worldtourUI, LayerMask.NameToLayer("TUTORIAL"));
        this.worldtourUI.transform.parent = parent;
        // Set after reparenting, so the value is local to the TutorialCamera. It copies the real
        // tile's x and y and uses a z one lower; a real tile at (-225, -40, 0) gives a clone at
        // (-225, -40, -1).
        this.worldtourUI.transform.localPosition = new Vector3(myPageWorldtourUI.transform.localPosition.x, myPageWorldtourUI.transform.localPosition.y, myPageWorldtourUI.transform.localPosition.z - 1);
        this.worldtourUI.transform.localScale = Vector3.one;
        // The real tile is only deactivated, not destroyed, because Tutorial_03 switches it back
        // on.
        this.worldtourUI.GetComponent<MyPageWindow>().Init(true);
        this.myPageWorldtourUI.SetActive(false);


        // The frame root sits at z -10. Its Sprite child is scaled to 170 by 200 to box the tile,
        // and the box centre is at (-225, -40), the same x as the tile.
        this.frame = Instantiate(Resources.Load("Prefabs/UI_Parts/Tutorial/Frame") as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
        NGUITools.SetLayer(this.frame, LayerMask.NameToLayer("TUTORIAL"));
        this.frame.transform.parent = parent;
        this.frame.transform.localPosition = new Vector3(-225, -40, -10);
        this.frame.transform.Find("Sprite").localScale = new Vector3(170, 200, 1);

        this.arrow = Instantiate(Resources.Load("Prefabs/UI_Parts/Tutorial/KyochoArrow") as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
        NGUITools.SetLayer(this.arrow, LayerMask.NameToLayer("TUTORIAL"));
        this.arrow.transform.parent = parent;
        // The arrow shares the frame's x and sits 110 units below the frame centre (-150 against
        // -40), with no rotation.
        this.arrow.transform.localPosition = new Vector3(-225, -150, -10);
        this.arrow.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Swaps the highlight from the world-tour tile to the mission tile. It needs Tutorial_02 to
    /// have run first, because it moves this.frame and this.arrow instead of creating them.
    /// </summary>
    private void Tutorial_03() {
        this.myPageWorldtourUI.SetActive(true);
        GameObject.Destroy(this.worldtourUI);

        string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(587);
        GameObject secretary = TutorialManager.ShowTheSmallSecretarySayingThat(message);
        secretary.transform.localPosition += new Vector3(0, 220, 0);

        Transform parent = GameObject.Find("TutorialCamera").transform;
        this.missionUI = Instantiate((GameObject)Resources.Load("Prefabs/UI_Parts/MyPage/MissionWindow"), Vector3.zero, Quaternion.identity) as GameObject;
        NGUITools.SetLayer(this.missionUI, LayerMask.NameToLayer("TUTORIAL"));
        this.missionUI.transform.parent = parent;
        // Unlike the world-tour clone, this copies the real tile's local position unchanged,
        // including z.
        this.missionUI.transform.localPosition = myPageMissionUI.transform.localPosition;
        this.missionUI.transform.localScale = Vector3.one;
        this.myPageMissionUI.SetActive(false);

        // Moves the same frame to the mission tile and shrinks the box from 170 by 200 to 180 by
        // 90.
        this.frame.transform.localPosition = new Vector3(212, -305, -10);
        this.frame.transform.Find("Sprite").localScale = new Vector3(180, 90, 1);

        // Here the arrow is 55 units above the frame centre (-250 against -305). The 180 degree
        // turn about z flips it relative to Tutorial_02, where the unrotated arrow sat below its
        // frame.
        this.arrow.transform.localPosition = new Vector3(209, -250, -10);
        this.arrow.transform.localScale = Vector3.one;
        this.arrow.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
    }

    private void Tutorial_04() {
        // Undoes Tutorial_03: the real mission tile shows again and the clone, frame and arrow are
        // destroyed. Later steps only change the secretary's line.
        this.myPageMissionUI.SetActive(true);
        GameObject.Destroy(this.missionUI);
        GameObject.Destroy(this.frame);
        GameObject.Destroy(this.arrow);

        string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(583);
        TutorialManager.ShowTheSmallSecretarySayingThat(message);
    }

    private void Tutorial_05() {
        // Tutorial_05 through Tutorial_11 only change the secretary's line; they create and free
        // no objects.
        string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(600);
        TutorialManager.ShowTheSmallSecretarySayingThat(message);
    }

    private void Tutorial_06() {
        string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(584);
        TutorialManager.ShowTheSmallSecretarySayingThat(message);
    }

    private void Tutorial_07() {
        var message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(594);
        TutorialManager.ShowTheSmallSecretarySayingThat(message);

    }
    private void Tutorial_08() {
        var message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(595);
        TutorialManager.ShowTheSmallSecretarySayingThat(message);
    }
    private void Tutorial_09() {
        var message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(596);
        TutorialManager.ShowTheSmallSecretarySayingThat(message);
    }
    private void Tutorial_10() {
        var message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(581);
        TutorialManager.ShowTheSmallSecretarySayingThat(message);

    }
    private void Tutorial_11() {
        var message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(601);
        TutorialManager.ShowTheSmallSecretarySayingThat(message);
    }
    private void Tutorial_12() {
        // Final queued step of the first-visit tour. It closes the secretary and gray-out, then
        // opens the first of five how-to-play pages: WorldTour, Mission, Beginner_1, Beginner_2
        // and Beginner_3.
        TutorialManager.HideSecretary();
        TutorialManager.HideGrayout();

        // Each page is opened under the SeqBase on this object at z -10. Each page's button
        // handler opens the next page, so changing the order means re-pointing the onTouchButton
        // assignments.
        GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase(
            "ui_popup_tutorial_how_to_play", new Vector3(0, 0, -10), this.GetComponent<SeqBase>());
        popup.GetComponent<ui_popup_tutorial_how_to_play>().Init(ui_popup_tutorial_how_to_play.Type.WorldTour);
        popup.GetComponent<OneButtonPopup>().onTouchButton = OnWorldTourPopupFinish;
    }

    private void OnWorldTourPopupFinish() {
        // Every handler in this chain reopens the same prefab with the next Type value and hands
        // its own successor to the new popup.
        GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase(
            "ui_popup_tutorial_how_to_play", new Vector3(0, 0, -10), this.GetComponent<SeqBase>());
        popup.GetComponent<ui_popup_tutorial_how_to_play>().Init(ui_popup_tutorial_how_to_play.Type.Mission);
        popup.GetComponent<OneButtonPopup>().onTouchButton = OnMissionPopupFinish;
    }

    private void OnMissionPopupFinish() {
        GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase(
            "ui_popup_tutorial_how_to_play", new Vector3(0, 0, -10), this.GetComponent<SeqBase>());
        popup.GetComponent<ui_popup_tutorial_how_to_play>().Init(ui_popup_tutorial_how_to_play.Type.Beginner_1);
        popup.GetComponent<OneButtonPopup>().onTouchButton = OnBeginner1PopupFinish;
    }

    private void OnBeginner1PopupFinish() {
        GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase(
            "ui_popup_tutorial_how_to_play", new Vector3(0, 0, -10), this.GetComponent<SeqBase>());
        popup.GetComponent<ui_popup_tutorial_how_to_play>().Init(ui_popup_tutorial_how_to_play.Type.Beginner_2);
        popup.GetComponent<OneButtonPopup>().onTouchButton = OnBeginner2PopupFinish;
    }

    private void OnBeginner2PopupFinish() {
        GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase(
            "ui_popup_tutorial_how_to_play", new Vector3(0, 0, -10), this.GetComponent<SeqBase>());
        popup.GetComponent<ui_popup_tutorial_how_to_play>().Init(ui_popup_tutorial_how_to_play.Type.Beginner_3);
        popup.GetComponent<OneButtonPopup>().onTouchButton = OnBeginner3PopupFinish;
    }

    private void OnBeginner3PopupFinish() {
        // Ends the first-visit tour. SendMessage("AfterPopup") calls a method of that name on
        // every MonoBehaviour of this GameObject. With the default options, Unity logs an error if
        // no component defines one.
        TutorialManager.FinalizeTutorial();
        this.SendMessage("AfterPopup");
    }

    //--------------------------------------------------

    public void ShowModeReleaseTutorial() {
        // The coroutine is started by its name, so _show_release_effect has to keep that exact
        // name. Starting it by name also lets StopCoroutine("_show_release_effect") stop it.
        this.StartCoroutine("_show_release_effect");
    }

    /// <summary>
    /// Checks the release flags in a fixed priority order: Cup, League, StudyAbroad, Represent,
    /// Competition, Arena, FriendEvent, then PenetrateEventTutorial. The first flag that
    /// CheckGameModeRelease reports picks the tile to animate; for the first four modes it also
    /// picks beginner_mission_id. Only one guide runs per call, even when several flags are set.
    /// </summary>
    private System.Collections.IEnumerator _show_release_effect() {
        // Raised before anything else so that IsTutorialing is already true during the wait and
        // the release effect.
        this.is_tutorialing = true;

        MyPageWindow target_window = null;
        LdbTutorial lt = LDBManager.Instance.GetTable<LdbTutorial>();
        if (lt.CheckGameModeRelease(LdbTutorial.GuideMode.CupRelease)) {
            this.beginner_mission_id = 3;
            target_window = myPageCupUI.GetComponent<MyPageWindow>();
        } else if (lt.CheckGameModeRelease(LdbTutorial.GuideMode.LeagueRelease)) {
            this.beginner_mission_id = 4;
            target_window = myPageLeagueUI.GetComponent<MyPageWindow>();
        } else if (lt.CheckGameModeRelease(LdbTutorial.GuideMode.StudyAbroadRelease)) {
            this.beginner_mission_id = 6;
            target_window = myPageStudyAbroadUI.GetComponent<MyPageWindow>();
        } else if (lt.CheckGameModeRelease(LdbTutorial.GuideMode.RepresentRelease)) {
            this.beginner_mission_id = 5;
            target_window = myPageRepresentUI.GetComponent<MyPageWindow>();
		} else if (lt.CheckGameModeRelease(LdbTutorial.GuideMode.CompetitionRelease)) {
			// Competition has no tile of its own; the release effect plays on the league tile.
			target_window = myPageLeagueUI.GetComponent<MyPageWindow>();
        } else if (lt.CheckGameModeRelease(LdbTutorial.GuideMode.ArenaRelease)) {
            target_window = myPageArenaUI.GetComponent<MyPageWindow>();
        } else if (lt.CheckGameModeRelease(LdbTutorial.GuideMode.FriendEventRelease)) {
            target_window = myPageFriendEventUI.GetComponent<MyPageWindow>();
        } else if (lt.CheckGameModeRelease(LdbTutorial.GuideMode.PenetrateEventTutorial)) {
            // The penetrate event has no tile. Three popups are chained through onClose, and each
            // lambda reassigns the captured popup variable to the next popup before hooking its
            // onClose. Only when the third popup closes is the guide updated and is_tutorialing
            // cleared. The coroutine itself ends at once, without a gray-out.
            target_window = null;
            GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase(
            "ui_popup_tutorial_penetrate_event_01", new Vector3(0, 0 , -10), this.GetComponent<SeqBase>());
            popup.GetComponent<OneButtonPopup>().onClose = () => {
                popup = SequenceManager.Instance.OpenPopupFromSeqBase(
                 "ui_popup_tutorial_penetrate_event_02", new Vector3(0, 0 , -10), this.GetComponent<SeqBase>());
                 popup.GetComponent<OneButtonPopup>().onClose = () => {
                    popup = SequenceManager.Instance.OpenPopupFromSeqBase(
                     "ui_popup_tutorial_penetrate_event_03", new Vector3(0, 0 , -10), this.GetComponent<SeqBase>());
                     popup.GetComponent<OneButtonPopup>().onClose = () => {
                        lt.UpdateGuide(LdbTutorial.GuideMode.PenetrateEventTutorial);
                        this.is_tutorialing = false;
                     };
                 };
            };
            yield break;
        }

        // target_window stays null only when no flag matched, because the penetrate branch has
        // already returned.
        if (target_window != null) {
            // The gray-out is created, but its sprite and UIButtonMessage are turned off. During
            // the wait and the effect nothing darkens, and a tap on it sends no message.
            TutorialManager.SetGrayout();
            TutorialManager.grayout.GetComponent<UISprite>().enabled = false;
            TutorialManager.grayout.GetComponent<UIButtonMessage>().enabled = false;

            yield return new WaitForSeconds(1);

            // 演出用 Prefab を生成
            GameObject go = NGUITools.AddChild(this.gameObject, Resources.Load("Prefabs/UI_Parts/MyPage/GameModeReleaseEffect") as GameObject);
            GameModeReleaseEffect effect = go.GetComponent<GameModeReleaseEffect>();
			effect.Action(target_window);
			while (effect.IsReleasing) {
                yield return null;
            }

            // Re-tests the flags in the same order as the first chain, without
            // PenetrateEventTutorial. The queued steps match the animated tile as long as no flag
            // changed during the wait. HasPlayedTutorialEverAt is called for the matched mode
            // before its three steps are queued.
            if (lt.CheckGameModeRelease(LdbTutorial.GuideMode.CupRelease)) {
                TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.CupRelease);
                TutorialManager.AddMethodOnClick(CupRelease_01);
                TutorialManager.AddMethodOnClick(CupRelease_02);
                TutorialManager.AddMethodOnClick(CupRelease_03);
            }
            else if (lt.CheckGameModeRelease(LdbTutorial.GuideMode.LeagueRelease)) {
                TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.LeagueRelease);
                TutorialManager.AddMethodOnClick(LeagueRelease_01);
                TutorialManager.AddMethodOnClick(LeagueRelease_02);
                TutorialManager.AddMethodOnClick(LeagueRelease_03);
            }
            else if (lt.CheckGameModeRelease(LdbTutorial.GuideMode.StudyAbroadRelease)) {
                TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.StudyAbroadRelease);
                TutorialManager.AddMethodOnClick(StudyAbroadRelease_01);
                TutorialManager.AddMethodOnClick(StudyAbroadRelease_02);
                TutorialManager.AddMethodOnClick(StudyAbroadRelease_03);
            }
            else if (lt.CheckGameModeRelease(LdbTutorial.GuideMode.RepresentRelease)) {
                TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.RepresentRelease);
                TutorialManager.AddMethodOnClick(RepresentRelease_01);
                TutorialManager.AddMethodOnClick(RepresentRelease_02);
                TutorialManager.AddMethodOnClick(RepresentRelease_03);
            }
            else if (lt.CheckGameModeRelease(LdbTutorial.GuideMode.CompetitionRelease)) {
                TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.CompetitionRelease);
                TutorialManager.AddMethodOnClick(CompetitionRelease_01);
                TutorialManager.AddMethodOnClick(CompetitionRelease_02);
                TutorialManager.AddMethodOnClick(CompetitionRelease_03);
            }
            else if (lt.CheckGameModeRelease(LdbTutorial.GuideMode.ArenaRelease)) {
                TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.ArenaRelease);
                TutorialManager.AddMethodOnClick(ArenaRelease_01);
                TutorialManager.AddMethodOnClick(ArenaRelease_02);
                TutorialManager.AddMethodOnClick(ArenaRelease_03);
            }
            else if (lt.CheckGameModeRelease(LdbTutorial.GuideMode.FriendEventRelease)) {
                TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.FriendEventRelease);
                TutorialManager.AddMethodOnClick(FriendEventRelease_01);
                TutorialManager.AddMethodOnClick(FriendEventRelease_02);
                TutorialManager.AddMethodOnClick(FriendEventRelease_03);
            }

            // Called after the branch above. If no branch matched this time, it is still called
            // and this coroutine has queued nothing.
            TutorialManager.StartTutorial();
        } else {
            // No release flag was set, so the busy flag drops right away.
            this.is_tutorialing = false;
        }
    }

    private void CupRelease_01() {
        string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(573);
        GameObject secretary = TutorialManager.ShowTheSmallSecretarySayingThat(message);
        secretary.transform.localPosition += new Vector3(0, 220, 0);

        Transform parent = GameObject.Find("TutorialCamera").transform;
        this.cupUI = Instantiate((GameObject)Resources.Load("Prefabs/UI_Parts/MyPage/CupWindow"), Vector3.zero, Quaternion.identity) as GameObject;
        NGUITools.SetLayer(this.cupUI, LayerMask.NameToLayer("TUTORIAL"));
        this.cupUI.transform.parent = parent;
        // The clone takes the real tile's x and y with z one lower, like the world-tour clone in
        // Tutorial_02.
        this.cupUI.transform.localPosition = new Vector3(myPageCupUI.transform.localPosition.x, myPageCupUI.transform.localPosition.y, myPageCupUI.transform.localPosition.z - 1);
        this.cupUI.transform.localScale = Vector3.one;
        this.cupUI.GetComponent<MyPageWindow>().Init(true);
        this.myPageCupUI.SetActive(false);

        this.frame = Instantiate(Resources.Load("Prefabs/UI_Parts/Tutorial/Frame") as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
        NGUITools.SetLayer(this.frame, LayerMask.NameToLayer("TUTORIAL"));
        this.frame.transform.parent = parent;
        // The tile highlight frames sit 150 units apart in x: -225 for world tour, -75 for cup, 75
        // for league and 225 for arena. All use a 170 by 200 box at y -40 and an arrow 110 units
        // below.
        this.frame.transform.localPosition = new Vector3(-75, -40, -10);
        this.frame.transform.Find("Sprite").localScale = new Vector3(170, 200, 1);

        this.arrow = Instantiate(Resources.Load("Prefabs/UI_Parts/Tutorial/KyochoArrow") as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
        NGUITools.SetLayer(this.arrow, LayerMask.NameToLayer("TUTORIAL"));
        this.arrow.transform.parent = parent;
        this.arrow.transform.localPosition = new Vector3(-75, -150, -10);
        this.arrow.transform.localScale = Vector3.one;
    }

    private void CupRelease_02() {
        string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(597);
        GameObject secretary = TutorialManager.ShowTheSmallSecretarySayingThat(message);
        // The middle step only replaces the secretary's line and keeps the raised position.
        secretary.transform.localPosition += new Vector3(0, 220, 0);
    }

    private void CupRelease_03() {
        // Restores the real cup tile and frees the clone, frame and arrow before opening the Cup
        // how-to-play page. Its button reaches OnHowToPlayPopupFinish, which resets mission index
        // 3.
        this.myPageCupUI.SetActive(true);
        GameObject.Destroy(this.cupUI);
        GameObject.Destroy(this.frame);
        GameObject.Destroy(this.arrow);

        TutorialManager.HideSecretary();
        TutorialManager.HideGrayout();

        GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase(
            "ui_popup_tutorial_how_to_play", new Vector3(0, 0, -10), this.GetComponent<SeqBase>());
        popup.GetComponent<ui_popup_tutorial_how_to_play>().Init(ui_popup_tutorial_how_to_play.Type.Cup);

        popup.GetComponent<OneButtonPopup>().onTouchButton = OnHowToPlayPopupFinish;
    }

    private void LeagueRelease_01() {
        string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(575);
        GameObject secretary = TutorialManager.ShowTheSmallSecretarySayingThat(message);
        secretary.transform.localPosition += new Vector3(0, 220, 0);

        Transform parent = GameObject.Find("TutorialCamera").transform;
        this.leagueUI = Instantiate((GameObject)Resources.Load("Prefabs/UI_Parts/MyPage/LeagueWindow"), Vector3.zero, Quaternion.identity) as GameObject;
        NGUITools.SetLayer(this.leagueUI, LayerMask.NameToLayer("TUTORIAL"));
        this.leagueUI.transform.parent = parent;
        // Same placement rule as the cup clone: the real tile's x and y with z one lower.
        this.leagueUI.transform.localPosition = new Vector3(myPageLeagueUI.transform.localPosition.x, myPageLeagueUI.transform.localPosition.y, myPageLeagueUI.transform.localPosition.z - 1);
        this.leagueUI.transform.localScale = Vector3.one;
        this.leagueUI.GetComponent<MyPageWindow>().Init(true);
        this.myPageLeagueUI.SetActive(false);

        this.frame = Instantiate(Resources.Load("Prefabs/UI_Parts/Tutorial/Frame") as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
        NGUITools.SetLayer(this.frame, LayerMask.NameToLayer("TUTORIAL"));
        this.frame.transform.parent = parent;
        this.frame.transform.localPosition = new Vector3(75, -40, -10);
        this.frame.transform.Find("Sprite").localScale = new Vector3(170, 200, 1);

        this.arrow = Instantiate(Resources.Load("Prefabs/UI_Parts/Tutorial/KyochoArrow") as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
        NGUITools.SetLayer(this.arrow, LayerMask.NameToLayer("TUTORIAL"));
        this.arrow.transform.parent = parent;
        this.arrow.transform.localPosition = new Vector3(75, -150, -10);
        this.arrow.transform.localScale = Vector3.one;
    }

    private void LeagueRelease_02() {
        string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(598);
        GameObject secretary = TutorialManager.ShowTheSmallSecretarySayingThat(message);
        secretary.transform.localPosition += new Vector3(0, 220, 0);
    }

    private void LeagueRelease_03() {
        // After restoring the tile, the League guide shows what_is_league, then what_is_ranking,
        // then either the competition page or the end of the guide.
        this.myPageLeagueUI.SetActive(true);
        GameObject.Destroy(this.leagueUI);
        GameObject.Destroy(this.frame);
        GameObject.Destroy(this.arrow);

        TutorialManager.HideSecretary();
        TutorialManager.HideGrayout();

        GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase(
            "ui_popup_tutorial_what_is_league", new Vector3(0, 0, -10), this.GetComponent<SeqBase>());

        popup.GetComponent<OneButtonPopup>().onTouchButton = OnWhatIsLeague1stPopupFinish;

    }

    /// <summary>
    /// Branches on the CompetitionRelease guide flag. If it is not set, the competition page is
    /// shown next; if it is set, the guide goes straight to OnHowToPlayPopupFinish. Both paths end
    /// there with beginner_mission_id 4.
    /// </summary>
    private void OnWhatIsLeague1stPopupFinish()
    {
        GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase(
            "ui_popup_tutorial_what_is_ranking", new Vector3(0, 0, -10), this.GetComponent<SeqBase>());

        LdbTutorial lt = LDBManager.Instance.GetTable<LdbTutorial>();

        if (!lt.GetGuideFlag(LdbTutorial.GuideMode.CompetitionRelease))
        {
            popup.GetComponent<OneButtonPopup>().onTouchButton = OnWhatIsLeague2ndPopupFinish;
        }
        else
        {
            popup.GetComponent<OneButtonPopup>().onTouchButton = OnHowToPlayPopupFinish;
        }

    }

    private void OnWhatIsLeague2ndPopupFinish()
    {
        GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase(
            "ui_popup_tutorial_what_is_competition", new Vector3(0, 0, -10), this.GetComponent<SeqBase>());

        popup.GetComponent<OneButtonPopup>().onTouchButton = OnHowToPlayPopupFinish;

        LdbTutorial lt = LDBManager.Instance.GetTable<LdbTutorial>();
        // The guide is marked as soon as the competition page opens, not when it is dismissed.
        lt.UpdateGuide(LdbTutorial.GuideMode.CompetitionRelease);

    }

    /// <summary>
    /// Unlike the other tile guides, this one moves the real Represent tile under the
    /// TutorialCamera instead of cloning it.
    /// </summary>
    private void RepresentRelease_01() {
        string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(576);
        GameObject secretary = TutorialManager.ShowTheSmallSecretarySayingThat(message);
        secretary.transform.localPosition += new Vector3(0, 220, 0);

        Transform parent = GameObject.Find("TutorialCamera").transform;
        // Parent and z are saved before reparenting, because RepresentRelease_03 needs both to put
        // the tile back.
        this.parent_backup = this.myPageRepresentUI.transform.parent;
        this.z_backup = this.myPageRepresentUI.transform.localPosition.z;
        // Assigning transform.parent keeps the world position, so the local position changes.
        // MarkParentAsChanged lets NGUI widgets find their new panel. The local z is then reset to
        // the saved value, so x and y keep the world placement while the depth matches the old
        // local z.
        this.myPageRepresentUI.transform.parent = parent;
        NGUITools.MarkParentAsChanged(this.myPageRepresentUI);
        var position = this.myPageRepresentUI.transform.localPosition;
        position.z = this.z_backup;
        this.myPageRepresentUI.transform.localPosition = position;
        // Init(true) runs on the real tile itself, not on a copy, and RepresentRelease_03 does not
        // call Init again.
        this.myPageRepresentUI.GetComponent<MyPageWindow>().Init(true);

        this.frame = Instantiate(Resources.Load("Prefabs/UI_Parts/Tutorial/Frame") as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
        NGUITools.SetLayer(this.frame, LayerMask.NameToLayer("TUTORIAL"));
        this.frame.transform.parent = parent;
        // This frame is 200 by 180 at (-188, -250). The arrow sits 90 units above it (-160),
        // turned 180 degrees.
        this.frame.transform.localPosition = new Vector3(-188, -250, -10);
        this.frame.transform.Find("Sprite").localScale = new Vector3(200, 180, 1);

        this.arrow = Instantiate(Resources.Load("Prefabs/UI_Parts/Tutorial/KyochoArrow") as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
        NGUITools.SetLayer(this.arrow, LayerMask.NameToLayer("TUTORIAL"));
        this.arrow.transform.parent = parent;
        this.arrow.transform.localPosition = new Vector3(-188, -160, -10);
        this.arrow.transform.localScale = Vector3.one;
        this.arrow.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
    }

    private void RepresentRelease_02() {
        string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(577);
        GameObject secretary = TutorialManager.ShowTheSmallSecretarySayingThat(message);
        secretary.transform.localPosition += new Vector3(0, 220, 0);
    }

    private void RepresentRelease_03() {
        // Reverses RepresentRelease_01 step for step. If that step had not run, parent_backup
        // would be null and the tile would move to the scene root.
        this.myPageRepresentUI.transform.parent = this.parent_backup;
        NGUITools.MarkParentAsChanged(this.myPageRepresentUI);
        // Reparenting again keeps the world position, so the saved local z is written back once
        // more.
        var position = this.myPageRepresentUI.transform.localPosition;
        position.z = this.z_backup;
        this.myPageRepresentUI.transform.localPosition = position;
        GameObject.Destroy(this.frame);
        GameObject.Destroy(this.arrow);

        TutorialManager.HideSecretary();
        TutorialManager.HideGrayout();

        GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase(
            "ui_popup_tutorial_how_to_play", new Vector3(0, 0, -10), this.GetComponent<SeqBase>());
        // The Represent page's button ends in OnHowToPlayPopupFinish, which resets mission index
        // 5.
        popup.GetComponent<ui_popup_tutorial_how_to_play>().Init(ui_popup_tutorial_how_to_play.Type.Represent);

        popup.GetComponent<OneButtonPopup>().onTouchButton = OnHowToPlayPopupFinish;
    }

    private void FriendEventRelease_01() {
        string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(797);
        GameObject secretary = TutorialManager.ShowTheSmallSecretarySayingThat(message);
        secretary.transform.localPosition += new Vector3(0, 220, 0);

        Transform parent = GameObject.Find("TutorialCamera").transform;
        // Same move-the-real-tile approach as the Represent guide, sharing parent_backup and
        // z_backup with it.
        this.parent_backup = this.myPageFriendEventUI.transform.parent;
        this.z_backup = this.myPageFriendEventUI.transform.localPosition.z;
        this.myPageFriendEventUI.transform.parent = parent;
        NGUITools.MarkParentAsChanged(this.myPageFriendEventUI);
        var position = this.myPageFriendEventUI.transform.localPosition;
        position.z = this.z_backup;
        this.myPageFriendEventUI.transform.localPosition = position;
        this.myPageFriendEventUI.GetComponent<MyPageWindow>().Init(true);

        this.frame = Instantiate(Resources.Load("Prefabs/UI_Parts/Tutorial/Frame") as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
        NGUITools.SetLayer(this.frame, LayerMask.NameToLayer("TUTORIAL"));
        this.frame.transform.parent = parent;
        // Same box size as the Represent frame, 206 units to the right (18 against -188), with the
        // arrow again 90 units above and turned 180 degrees.
        this.frame.transform.localPosition = new Vector3(18, -250, -10);
        this.frame.transform.Find("Sprite").localScale = new Vector3(200, 180, 1);

        this.arrow = Instantiate(Resources.Load("Prefabs/UI_Parts/Tutorial/KyochoArrow") as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
        NGUITools.SetLayer(this.arrow, LayerMask.NameToLayer("TUTORIAL"));
        this.arrow.transform.parent = parent;
        this.arrow.transform.localPosition = new Vector3(18, -160, -10);
        this.arrow.transform.localScale = Vector3.one;
        this.arrow.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
    }

    private void FriendEventRelease_02() {
        // Restores the FriendEvent tile and frees the frame and arrow, then starts three
        // friend-event popups. Page 01 leads to FriendEventRelease_03, page 02 to
        // FriendEventRelease_04, and page 03 to OnWhatIsCompetitionPopupFinish.
        this.myPageFriendEventUI.transform.parent = this.parent_backup;
        NGUITools.MarkParentAsChanged(this.myPageFriendEventUI);
        var position = this.myPageFriendEventUI.transform.localPosition;
        position.z = this.z_backup;
        this.myPageFriendEventUI.transform.localPosition = position;
        GameObject.Destroy(this.frame);
        GameObject.Destroy(this.arrow);

        TutorialManager.HideSecretary();
        TutorialManager.HideGrayout();

        GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase(
            "ui_popup_tutorial_friend_event_01", new Vector3(0, 0, -10), this.GetComponent<SeqBase>());
        popup.GetComponent<OneButtonPopup>().onTouchButton = FriendEventRelease_03;
    }

    /// <summary>
    /// Besides being the first friend-event popup's button handler, this method is queued as the
    /// third FriendEvent step in _show_release_effect.
    /// </summary>
    private void FriendEventRelease_03() {

        GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase(
            "ui_popup_tutorial_friend_event_02", new Vector3(0, 0, -10), this.GetComponent<SeqBase>());
        popup.GetComponent<OneButtonPopup>().onTouchButton = FriendEventRelease_04;
    }

    private void FriendEventRelease_04() {

        GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase(
            "ui_popup_tutorial_friend_event_03", new Vector3(0, 0, -10), this.GetComponent<SeqBase>());
        popup.GetComponent<OneButtonPopup>().onTouchButton = OnWhatIsCompetitionPopupFinish;
    }

    private void StudyAbroadRelease_01() {
        string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(578);
        GameObject secretary = TutorialManager.ShowTheSmallSecretarySayingThat(message);
        secretary.transform.localPosition += new Vector3(0, 220, 0);

        Transform parent = GameObject.Find("TutorialCamera").transform;
        this.studyAbroadUI = Instantiate((GameObject)Resources.Load("Prefabs/UI_Parts/MyPage/StudyAbroadWindow"), Vector3.zero, Quaternion.identity) as GameObject;
        NGUITools.SetLayer(this.studyAbroadUI, LayerMask.NameToLayer("TUTORIAL"));
        this.studyAbroadUI.transform.parent = parent;
        // Like the mission clone, this copies the real tile's position unchanged, including z.
        this.studyAbroadUI.transform.localPosition = myPageStudyAbroadUI.transform.localPosition;
        this.studyAbroadUI.transform.localScale = Vector3.one;
        this.studyAbroadUI.GetComponent<MyPageWindow>().Init(true);
        this.myPageStudyAbroadUI.SetActive(false);

        this.frame = Instantiate(Resources.Load("Prefabs/UI_Parts/Tutorial/Frame") as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
        NGUITools.SetLayer(this.frame, LayerMask.NameToLayer("TUTORIAL"));
        this.frame.transform.parent = parent;
        // The box is 180 by 90 at (209, -212). The arrow sits 47 units above it (-165), turned 180
        // degrees to face it.
        this.frame.transform.localPosition = new Vector3(209, -212, -10);
        this.frame.transform.Find("Sprite").localScale = new Vector3(180, 90, 1);

        this.arrow = Instantiate(Resources.Load("Prefabs/UI_Parts/Tutorial/KyochoArrow") as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
        NGUITools.SetLayer(this.arrow, LayerMask.NameToLayer("TUTORIAL"));
        this.arrow.transform.parent = parent;
        this.arrow.transform.localPosition = new Vector3(209, -165, -10);
        this.arrow.transform.localScale = Vector3.one;
        this.arrow.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
    }

    private void StudyAbroadRelease_02() {
        string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(579);
        GameObject secretary = TutorialManager.ShowTheSmallSecretarySayingThat(message);
        secretary.transform.localPosition += new Vector3(0, 220, 0);
    }

    private void StudyAbroadRelease_03() {
        // The real tile comes back before the StudyAbroad page opens. Its button reaches
        // OnHowToPlayPopupFinish, which resets mission index 6.
        this.myPageStudyAbroadUI.SetActive(true);
        GameObject.Destroy(this.studyAbroadUI);
        GameObject.Destroy(this.frame);
        GameObject.Destroy(this.arrow);

        TutorialManager.HideSecretary();
        TutorialManager.HideGrayout();

        GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase(
            "ui_popup_tutorial_how_to_play", new Vector3(0, 0, -10), this.GetComponent<SeqBase>());
        popup.GetComponent<ui_popup_tutorial_how_to_play>().Init(ui_popup_tutorial_how_to_play.Type.StudyAbroad);

        popup.GetComponent<OneButtonPopup>().onTouchButton = OnHowToPlayPopupFinish;
    }

    /// <summary>
    /// Shared end of the Cup, League, StudyAbroad and Represent guides. It writes
    /// MissionStatus.None into mission_status at beginner_mission_id and stores that value under a
    /// key formatted with {0:D}. For example, id 6 gives "beginner_mission_status_6", holding
    /// None's integer value as a string. It then finalizes the tutorial and clears the busy flag.
    /// </summary>
    private void OnHowToPlayPopupFinish() {
        // モード案内チュートリアル開放は Beginner を殺しておく
        LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
        lu.mission_status[beginner_mission_id] = (int)MissionStatus.None;
        LdbKeyValue lkv = LDBManager.Instance.GetTable<LdbKeyValue>();
        lkv.ReplaceKeyValue(string.Format("beginner_mission_status_{0:D}", this.beginner_mission_id), lu.mission_status[this.beginner_mission_id].ToString());

        TutorialManager.FinalizeTutorial();
        this.is_tutorialing = false;
    }
    
    /// <summary>
    /// Uses a second LeagueWindow clone stored in the leagueUI field. The frame is 204 by 180 at
    /// (80, -28), and the arrow sits 92 units below it without rotation.
    /// </summary>
    private void CompetitionRelease_01() {
        string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(721);
        GameObject secretary = TutorialManager.ShowTheSmallSecretarySayingThat(message);
		secretary.transform.localPosition += new Vector3 (0, 220, 0);

        Transform parent = GameObject.Find("TutorialCamera").transform;
        this.leagueUI = Instantiate((GameObject)Resources.Load("Prefabs/UI_Parts/MyPage/LeagueWindow"), Vector3.zero, Quaternion.identity) as GameObject;
        NGUITools.SetLayer(this.leagueUI, LayerMask.NameToLayer("TUTORIAL"));
        this.leagueUI.transform.parent = parent;
        this.leagueUI.transform.localPosition = new Vector3(myPageLeagueUI.transform.localPosition.x, myPageLeagueUI.transform.localPosition.y, myPageLeagueUI.transform.localPosition.z - 1);
        this.leagueUI.transform.localScale = Vector3.one;
        this.leagueUI.GetComponent<MyPageWindow>().Init(true);
        this.myPageLeagueUI.SetActive(false);

        this.frame = Instantiate(Resources.Load("Prefabs/UI_Parts/Tutorial/Frame") as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
        NGUITools.SetLayer(this.frame, LayerMask.NameToLayer("TUTORIAL"));
        this.frame.transform.parent = parent;
        this.frame.transform.localPosition = new Vector3(80, -28, -10);
        this.frame.transform.Find("Sprite").localScale = new Vector3(204, 180, 1);

        this.arrow = Instantiate(Resources.Load("Prefabs/UI_Parts/Tutorial/KyochoArrow") as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
        NGUITools.SetLayer(this.arrow, LayerMask.NameToLayer("TUTORIAL"));
        this.arrow.transform.parent = parent;
        this.arrow.transform.localPosition = new Vector3(80, -120, -10);
        this.arrow.transform.localScale = Vector3.one;
    }
    
    private void CompetitionRelease_02() {
        string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(722);
        GameObject secretary = TutorialManager.ShowTheSmallSecretarySayingThat(message);
        secretary.transform.localPosition += new Vector3(0, 220, 0);
    }

    private void CompetitionRelease_03() {
        // Restores the real league tile, then shows only the what_is_competition page, whose
        // button finishes the guide. This path neither resets a beginner mission nor calls
        // UpdateGuide.
        this.myPageLeagueUI.SetActive(true);
        GameObject.Destroy(this.leagueUI);
        GameObject.Destroy(this.frame);
        GameObject.Destroy(this.arrow);

        TutorialManager.HideSecretary();
        TutorialManager.HideGrayout();

        GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase(
            "ui_popup_tutorial_what_is_competition", new Vector3(0, 0, -10), this.GetComponent<SeqBase>());

        popup.GetComponent<OneButtonPopup>().onTouchButton = OnWhatIsCompetitionPopupFinish;

    }

    /// <summary>
    /// Shared end of the Competition, Arena and FriendEvent guides. It finalizes the tutorial and
    /// clears the busy flag without touching mission status.
    /// </summary>
    private void OnWhatIsCompetitionPopupFinish()
    {
        TutorialManager.FinalizeTutorial();
        this.is_tutorialing = false;
    }


    /// <summary>
    /// Shows the "beginner mission cleared" popup for the first beginner mission whose status is
    /// cleared. Only that one status is reset to None and persisted; the second is left for a
    /// later call.
    /// </summary>
    public void ShowBeginnerMissionTutorial() {
        // Cleared below when neither mission is cleared; otherwise OnTutorialMissionButtonTouch
        // clears it.
        this.is_tutorialing = true;

        LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
        // Both statuses are read before any write, so the second if-chain still sees the original
        // values after the first chain resets one to None. If both missions are cleared, only
        // FirstMission is reset, mode becomes 1, and SecondMission stays cleared for a later call.
        int mode_1_status = lu.mission_status[(int)KeyBeginnerMission.FirstMission];
        int mode_2_status = lu.mission_status[(int)KeyBeginnerMission.SecondMission];

        if (mode_1_status == (int)MissionStatus.BeginnerMissionClear) {
            lu.mission_status[(int)KeyBeginnerMission.FirstMission] = (int)MissionStatus.None;
            LdbKeyValue lkv = LDBManager.Instance.GetTable<LdbKeyValue>();
            lkv.ReplaceKeyValue(string.Format("beginner_mission_status_{0:D}", (int)KeyBeginnerMission.FirstMission), lu.mission_status[(int)KeyBeginnerMission.FirstMission].ToString());
        } else if (mode_2_status == (int)MissionStatus.BeginnerMissionClear) {
            lu.mission_status[(int)KeyBeginnerMission.SecondMission] = (int)MissionStatus.None;
            LdbKeyValue lkv = LDBManager.Instance.GetTable<LdbKeyValue>();
            lkv.ReplaceKeyValue(string.Format("beginner_mission_status_{0:D}", (int)KeyBeginnerMission.SecondMission), lu.mission_status[(int)KeyBeginnerMission.SecondMission].ToString());
        }
        // With a beginner mission present, mode 1 queues three steps and mode 2 queues two.
        // OnTutorialMissionButtonTouch is queued last in both cases.
        LdbMission lm = LDBManager.Instance.GetTable<LdbMission>();
        int mode = -1;
        if (mode_1_status == (int)MissionStatus.BeginnerMissionClear) {
            mode = 1;
            if (lm.HasBeginnerMission()) {
                TutorialManager.AddMethodOnClick(BeginnerMission1_01);
                TutorialManager.AddMethodOnClick(BeginnerMission1_02);
                TutorialManager.AddMethodOnClick(OnTutorialMissionButtonTouch);
            }
        } else if (mode_2_status == (int)MissionStatus.BeginnerMissionClear) {
            mode = 2;
            if (lm.HasBeginnerMission()) {
                TutorialManager.AddMethodOnClick(BeginnerMission2_01);
                TutorialManager.AddMethodOnClick(OnTutorialMissionButtonTouch);
            }
        }
        if (mode != -1) {

            var popup = SequenceManager.Instance.OpenPopupFromSeqBase(
                "ui_popup_tutorial_beginner_mission_clear", new Vector3(0, 0, -10), this.GetComponent<SeqBase>());
            if (lm.HasBeginnerMission()) {
                var button = popup.GetComponent<OneButtonPopup>();
                // bgf is static, so the delegate to TutorialManager.StartTutorial is created on
                // the first call and then shared by every instance. Tapping the popup's button
                // starts the steps queued above.
                if (bgf == null) {
                    bgf = TutorialManager.StartTutorial;
                }
                button.onTouchButton = bgf;
            } else {
                // With no beginner mission, nothing was queued. The button goes straight to
                // OnTutorialMissionButtonTouch, which then only clears is_tutorialing.
                popup.GetComponent<OneButtonPopup>().onTouchButton = OnTutorialMissionButtonTouch;
            }
            // Init receives 1 or 2, matching the mission that was reset above.
            popup.GetComponent<ui_popup_tutorial_beginner_mission_clear>().Init(mode);

        } else {
            this.is_tutorialing = false;
        }
    }
    /// <summary>
    /// Cached button handler shared by all instances; it is assigned once and then reused.
    /// </summary>
    static OneButtonPopup.OnTouchButton bgf;

    private void BeginnerMission1_01() {
        string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(574);
        GameObject secretary = TutorialManager.ShowTheSmallSecretarySayingThat(message);
        secretary.transform.localPosition += new Vector3(0, 220, 0);

        Transform parent = GameObject.Find("TutorialCamera").transform;
        this.missionUI = Instantiate((GameObject)Resources.Load("Prefabs/UI_Parts/MyPage/MissionWindow"), Vector3.zero, Quaternion.identity) as GameObject;
        NGUITools.SetLayer(this.missionUI, LayerMask.NameToLayer("TUTORIAL"));
        this.missionUI.transform.parent = parent;
        // Uses the same clone, frame (212, -305, 180 by 90) and turned arrow as Tutorial_03 of the
        // first-visit tour.
        this.missionUI.transform.localPosition = myPageMissionUI.transform.localPosition;
        this.missionUI.transform.localScale = Vector3.one;
        this.myPageMissionUI.SetActive(false);

        this.frame = Instantiate(Resources.Load("Prefabs/UI_Parts/Tutorial/Frame") as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
        NGUITools.SetLayer(this.frame, LayerMask.NameToLayer("TUTORIAL"));
        this.frame.transform.parent = parent;
        this.frame.transform.localPosition = new Vector3(212, -305, -10);
        this.frame.transform.Find("Sprite").localScale = new Vector3(180, 90, 1);

        this.arrow = Instantiate(Resources.Load("Prefabs/UI_Parts/Tutorial/KyochoArrow") as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
        NGUITools.SetLayer(this.arrow, LayerMask.NameToLayer("TUTORIAL"));
        this.arrow.transform.parent = parent;
        this.arrow.transform.localPosition = new Vector3(209, -250, -10);
        this.arrow.transform.localScale = Vector3.one;
        this.arrow.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
    }

    private void BeginnerMission1_02() {
        string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(602);
        GameObject secretary = TutorialManager.ShowTheSmallSecretarySayingThat(message);
        secretary.transform.localPosition += new Vector3(0, 220, 0);

    }

    private void BeginnerMission1_03() {
        // Makes the mission clone itself tappable. The collider is 173 by 83 and centred at (86,
        // -41), so it spans about x 0 to 173 and y 0 to -83 from the clone's origin. The
        // UIButtonMessage calls OnTutorialMissionButtonTouch by its name string, so renaming that
        // method breaks the tap without a compile error.
        BoxCollider col_add_mission = this.missionUI.AddComponent<BoxCollider>();
        col_add_mission.size = new Vector3(173, 83, 0);
        col_add_mission.center = new Vector3(86, -41, -10);
        UIButtonMessage button_add_mission = this.missionUI.AddComponent<UIButtonMessage>();
        button_add_mission.target = this.gameObject;
        button_add_mission.functionName = "OnTutorialMissionButtonTouch";
    }

    private void BeginnerMission2_01() {
        string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(588);
        GameObject secretary = TutorialManager.ShowTheSmallSecretarySayingThat(message);
        secretary.transform.localPosition += new Vector3(0, 220, 0);

        Transform parent = GameObject.Find("TutorialCamera").transform;
        // Same clone setup as BeginnerMission1_01, with a different message. It is followed
        // directly by OnTutorialMissionButtonTouch in the queue.
        this.missionUI = Instantiate((GameObject)Resources.Load("Prefabs/UI_Parts/MyPage/MissionWindow"), Vector3.zero, Quaternion.identity) as GameObject;
        NGUITools.SetLayer(this.missionUI, LayerMask.NameToLayer("TUTORIAL"));
        this.missionUI.transform.parent = parent;
        this.missionUI.transform.localPosition = myPageMissionUI.transform.localPosition;
        this.missionUI.transform.localScale = Vector3.one;
        this.myPageMissionUI.SetActive(false);

        this.frame = Instantiate(Resources.Load("Prefabs/UI_Parts/Tutorial/Frame") as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
        NGUITools.SetLayer(this.frame, LayerMask.NameToLayer("TUTORIAL"));
        this.frame.transform.parent = parent;
        this.frame.transform.localPosition = new Vector3(212, -305, -10);
        this.frame.transform.Find("Sprite").localScale = new Vector3(180, 90, 1);

        this.arrow = Instantiate(Resources.Load("Prefabs/UI_Parts/Tutorial/KyochoArrow") as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
        NGUITools.SetLayer(this.arrow, LayerMask.NameToLayer("TUTORIAL"));
        this.arrow.transform.parent = parent;
        this.arrow.transform.localPosition = new Vector3(209, -250, -10);
        this.arrow.transform.localScale = Vector3.one;
        this.arrow.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
    }

    private void BeginnerMission2_02() {

        // Same collider and name-based button as BeginnerMission1_03, added to the clone from
        // BeginnerMission2_01. The clone must exist when this runs.
        BoxCollider col_add_mission = this.missionUI.AddComponent<BoxCollider>();
        col_add_mission.size = new Vector3(173, 83, 0);
        col_add_mission.center = new Vector3(86, -41, -10);
        UIButtonMessage button_add_mission = this.missionUI.AddComponent<UIButtonMessage>();
        button_add_mission.target = this.gameObject;
        button_add_mission.functionName = "OnTutorialMissionButtonTouch";
    }

    private void OnTutorialMissionButtonTouch() {
        // Reached as the last queued step, from the notice popup's button, or by name from an
        // added UIButtonMessage. It frees the clone, frame and arrow and calls
        // FinalizeTutorialNotUpdateFlag only when a beginner mission exists, which is the only
        // case in which they were created. The busy flag is cleared in every case.
        LdbMission lm = LDBManager.Instance.GetTable<LdbMission>();
        if (lm.HasBeginnerMission()) {
            this.myPageMissionUI.SetActive(true);
            GameObject.Destroy(this.missionUI);
            GameObject.Destroy(this.frame);
            GameObject.Destroy(this.arrow);
            TutorialManager.FinalizeTutorialNotUpdateFlag();

        }
        this.is_tutorialing = false;

	}

    // Arena 解放チュートリアル
    // ------------------------------
    private void ArenaRelease_01() {
        // The Arena clone sits at the far right of the tile row (frame x 225). Unlike the other
        // clones, it also gets SetLockMask(false) after Init.
        string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(741);
        GameObject secretary = TutorialManager.ShowTheSmallSecretarySayingThat(message);
        secretary.transform.localPosition += new Vector3(0, 220, 0);

        Transform parent = GameObject.Find("TutorialCamera").transform;
        this.arenaUI = Instantiate((GameObject)Resources.Load("Prefabs/UI_Parts/MyPage/ArenaWindow"), Vector3.zero, Quaternion.identity) as GameObject;
        NGUITools.SetLayer(this.arenaUI, LayerMask.NameToLayer("TUTORIAL"));
        this.arenaUI.transform.parent = parent;
        this.arenaUI.transform.localPosition = new Vector3(myPageArenaUI.transform.localPosition.x, myPageArenaUI.transform.localPosition.y, myPageArenaUI.transform.localPosition.z - 1);
        this.arenaUI.transform.localScale = Vector3.one;
        this.arenaUI.GetComponent<MyPageWindow>().Init(true);
        this.arenaUI.GetComponent<MyPageWindow>().SetLockMask(false);
        this.myPageArenaUI.SetActive(false);

        this.frame = Instantiate(Resources.Load("Prefabs/UI_Parts/Tutorial/Frame") as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
        NGUITools.SetLayer(this.frame, LayerMask.NameToLayer("TUTORIAL"));
        this.frame.transform.parent = parent;
        this.frame.transform.localPosition = new Vector3(225, -40, -10);
        this.frame.transform.Find("Sprite").localScale = new Vector3(170, 200, 1);

        this.arrow = Instantiate(Resources.Load("Prefabs/UI_Parts/Tutorial/KyochoArrow") as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
        NGUITools.SetLayer(this.arrow, LayerMask.NameToLayer("TUTORIAL"));
        this.arrow.transform.parent = parent;
        this.arrow.transform.localPosition = new Vector3(225, -150, -10);
        this.arrow.transform.localScale = Vector3.one;
    }

    private void ArenaRelease_02() {
        string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(742);
        GameObject secretary = TutorialManager.ShowTheSmallSecretarySayingThat(message);
        secretary.transform.localPosition += new Vector3(0, 220, 0);
    }

    private void ArenaRelease_03() {
        // Restores the real arena tile before opening two arena pages. Page 01 leads to
        // ArenaRelease_04, and page 02 leads to OnWhatIsCompetitionPopupFinish.
        this.myPageArenaUI.SetActive(true);
        GameObject.Destroy(this.arenaUI);
        GameObject.Destroy(this.frame);
        GameObject.Destroy(this.arrow);

        TutorialManager.HideSecretary();
        TutorialManager.HideGrayout();

        GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase(
            "ui_popup_tutorial_arena_home_01", new Vector3(0, 0, -10), this.GetComponent<SeqBase>());
        popup.GetComponent<OneButtonPopup>().onTouchButton = ArenaRelease_04;
    }

    private void ArenaRelease_04() {
        // Second arena page. Its button ends the guide through the shared competition finish.
        GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase(
            "ui_popup_tutorial_arena_home_02", new Vector3(0, 0, -10), this.GetComponent<SeqBase>());
        popup.GetComponent<OneButtonPopup>().onTouchButton = OnWhatIsCompetitionPopupFinish;
    }
}
