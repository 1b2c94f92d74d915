/*
 * Runs a looping horizontal banner carousel. Banners from the page table are downloaded and laid
 * out one screenWidth apart under the UIGrid child, and a copy of the first is appended after the
 * last so the strip can wrap. Scrolling moves this component's own transform. Update keeps the
 * panel clip in step, auto-advances after SLIDE_INTERVAL seconds at rest and wraps out-of-range
 * positions. Auto-advance, arrow moves and drag recentering share isMoving and disable banner
 * colliders until the spring callback OnShiftFinish, so only one slide runs at a time. Subclasses
 * set bannerInformation, banners (one slot longer than the list), numberOfBanner, uiPanel and
 * screenWidth before calling SetBanners.
 */
using System;
using UnityEngine;

public class MyPageBannerBase : MonoBehaviour
{
		/// <summary>
		/// Result codes of GetCurrentMission; NORMAL means neither mission timer string is set.
		/// </summary>
		private static int NORMAL = 0;
		private static int MISSION = 1;
		private static int RAID = 2;
		
		/// <summary>
		/// Prefab choices indexed in GenerateBanner: 0 for image ids of 3 or more, 1 below that,
		/// and 2 for banners whose jump_id is 7. Index 2 needs a third entry assigned in the
		/// inspector.
		/// </summary>
		public GameObject[] bannerPrefab = new GameObject[2];
		/// <summary>
		/// Banner rows from the page table, in display order. Their count drives the layout, the
		/// wrap copy and whether scrolling runs at all.
		/// </summary>
		protected LdbMyPage.Banner[] bannerInformation;
		/// <summary>
		/// Created banner objects: one slot per banner plus a final slot for the wrap copy. Slots
		/// stay null until GenerateBanner fills them, which is why every loop over this array
		/// checks for null.
		/// </summary>
		protected GameObject[] banners;
		/// <summary>
		/// Slot count including the wrap copy, so the last resting position is -screenWidth *
		/// (numberOfBanner - 1). With 3 banners and width 640 that is -1920.
		/// </summary>
		protected int numberOfBanner;
		
		protected UIPanel uiPanel;
		/// <summary>
		/// Width of one banner slot in local units. Positions that are multiples of it are resting
		/// points; subclasses may replace the value.
		/// </summary>
		protected float screenWidth = 640;
		/// <summary>
		/// True from the start of a spring slide until OnShiftFinish; it blocks new slides and drag
		/// recentering meanwhile.
		/// </summary>
		protected bool isMoving = false;
		/// <summary>
		/// Seconds spent resting on a slot. It is reset whenever the strip sits between slots or a
		/// slide begins.
		/// </summary>
		protected float timer;
		protected const float SLIDE_INTERVAL = 7.0f;
		protected const float DRAG_SCROLL_DISTANCE = 100.0f;
		
		
		/// <summary>
		/// Strip position at the start of the current drag, compared with the position when the
		/// drag ends to measure how far the user pulled.
		/// </summary>
		protected Vector3 dragStartPos;
		
		protected virtual void Awake()
		{
		}
		
		/// <summary>
		/// Overridden by subclasses to rebuild the strip; StartMission calls it again after
		/// changing mission timers.
		/// </summary>
		protected virtual void Initialize()
		{
		}
		
		/// <summary>
		/// 現在のミッションの状態を取得
		/// </summary>
		/// <returns></returns>
		protected int GetCurrentMission ()
		{
				string missionTime1 = LDBManager.Instance.GetTable<LdbMyPage> ().mission_time_1;
				string missionTime2 = LDBManager.Instance.GetTable<LdbMyPage> ().mission_time_2;
		
				// Mission 1 takes priority: a non-empty mission_time_1 gives MISSION even when
				// mission_time_2 is also set.
				return missionTime1 != string.Empty ? MISSION : missionTime2 != string.Empty ? RAID : NORMAL;
		}

		/// <summary>
		/// The download must be requested before the coroutine starts, because GenerateBanner waits
		/// each frame for every image to report ready. A zero collider_size keeps each prefab's own
		/// collider size.
		/// </summary>
		protected void SetBanners (Vector2 collider_size)
		{
				DownloadBannerImages ();
				StartCoroutine (GenerateBanner (collider_size));
		}

		private void Update ()
		{
				// With no banner or a single banner there is nothing to scroll, so clip sync,
				// auto-advance and wrapping are all skipped.
				if (bannerInformation.Length < 2) {
						return;
				}
		
				// Keeps the clip centre opposite the strip offset, so the visible window stays
				// fixed while the content moves under it.
				uiPanel.clipRange = new Vector4 (-transform.localPosition.x, uiPanel.clipRange.y, uiPanel.clipRange.z, uiPanel.clipRange.w);
				timer += Time.deltaTime;
				// The integer casts truncate. With width 200, a position of -200.4 counts as
				// resting because -200 % 200 is 0, while -199.6 does not and restarts the timer.
				if ((int)transform.localPosition.x % (int)screenWidth != 0) {
						timer = 0.0f;
				}
				// After more than SLIDE_INTERVAL seconds at rest, the strip advances one slot;
				// TouchRightButton resets the timer.
				if (timer > SLIDE_INTERVAL) {
						TouchRightButton ();
				}
				// Outside the range from the wrap copy's slot to the first slot, the position is
				// folded back, so dragging past either end continues around the loop.
				if (transform.localPosition.x < -screenWidth * (numberOfBanner - 1) || transform.localPosition.x > 0.0f) {
						ResetPosition ();
				}
		}

		private void DownloadBannerImages ()
		{
				// One image id per banner, in order and including repeats, goes into a single
				// download request.
				int[] ids = new int[bannerInformation.Length];
				for (int i = 0; i < bannerInformation.Length; ++i) {
						ids [i] = bannerInformation [i].image_id;
				}
				BannerManager.Instance.StartDownload (ids);
		}

		private System.Collections.IEnumerator GenerateBanner (Vector2 collider_size)
		{
				// With one banner or none, the sibling CursorPanel arrows are hidden and no wrap
				// copy is made.
				if (bannerInformation.Length <= 1) {
						transform.parent.Find ("CursorPanel").gameObject.SetActive (false);
				}
		
				for (int i = 0; i < bannerInformation.Length; i++) {
						// Banners are built strictly in order: a banner whose image is not ready
						// yet also holds back every banner after it.
						while (BannerManager.Instance.isReadyData(bannerInformation[i].image_id) == false) {
								yield return null;
						}
			
						// For example, image_id 5 gives prefab 0 and image_id 2 gives prefab 1,
						// but a jump_id of 7 gives 2 whatever the image.
						int bannerPrefabIndex = bannerInformation [i].image_id >= 3 ? 0 : 1;
						bannerPrefabIndex = bannerInformation [i].jump_id != 7 ? bannerPrefabIndex : 2;
						banners [i] = NGUITools.AddChild (transform.Find ("UIGrid").gameObject, bannerPrefab [bannerPrefabIndex]);
						GameObject bannerSprite = BannerManager.Instance.CreateBannerSprite (bannerInformation [i].image_id, banners [i], new Vector3 (0, 0, 10), Vector3.zero, null);
						bannerSprite.transform.localPosition = new Vector3 (4, 0, 0);
						// Banner i sits at x = screenWidth * i, so showing it means moving the
						// strip to -screenWidth * i.
						banners [i].transform.localPosition = new Vector3 (screenWidth * i, 0, 0);
						// Clicks on the banner's Collider child are sent to this object as
						// OnClick, which works out the banner from the strip position rather than
						// from the collider.
						banners [i].transform.Find ("Collider").GetComponent<UIButtonMessage> ().target = gameObject;
						banners [i].transform.Find ("Collider").GetComponent<UIButtonMessage> ().functionName = "OnClick";
						if(Vector2.zero != collider_size)
						{
							banners [i].transform.Find ("Collider").GetComponent<BoxCollider> ().size = collider_size;
						}
					
						// A jump_id of 0 switches off the press colour effect on the banner's
						// children.
						if (0 == bannerInformation [i].jump_id) {
								banners [i].GetComponentInChildren<UIButtonColorInChildren> ().enabled = false;
						}
				}
		
				// The wrap copy repeats banner 0 one slot past the last banner, at x = screenWidth
				// * Length, in the final entry of banners. For example, 3 banners put it at 3 *
				// screenWidth in banners[3].
				if (bannerInformation.Length > 1) {
			
						int bannerPrefabIndex = bannerInformation [0].image_id >= 3 ? 0 : 1;
						bannerPrefabIndex = bannerInformation [0].jump_id != 7 ? bannerPrefabIndex : 2;
						GameObject lastBanner = NGUITools.AddChild (transform.Find ("UIGrid").gameObject, bannerPrefab [bannerPrefabIndex]);
						GameObject lastBannerSprite = BannerManager.Instance.CreateBannerSprite (bannerInformation [0].image_id, lastBanner, Vector3.zero, Vector3.zero, null);
						lastBannerSprite.transform.localPosition = Vector3.zero;
			
						lastBanner.transform.Find ("Collider").GetComponent<UIButtonMessage> ().target = gameObject;
						lastBanner.transform.Find ("Collider").GetComponent<UIButtonMessage> ().functionName = "OnClick";
						if(Vector2.zero != collider_size)
						{
				    				lastBanner.transform.Find ("Collider").GetComponent<BoxCollider> ().size = collider_size;
						}
						banners [banners.Length - 1] = lastBanner;
						banners [banners.Length - 1].transform.localPosition = new Vector3 (screenWidth * bannerInformation.Length, 0, 0);
						if (0 == bannerInformation [0].jump_id) {
								banners [banners.Length - 1].GetComponentInChildren<UIButtonColorInChildren> ().enabled = false;
						}
						yield return null;
				}
		}

		/// <summary>
		/// Wraps the position modulo the loop span screenWidth * (numberOfBanner - 1); C# % keeps
		/// the sign of the left operand. With width 200 and 3 banners (span 600), -650 becomes -50,
		/// and +30 becomes 30 - 600 = -570. That is the same view, because the copy at 600 matches
		/// banner 0.
		/// </summary>
		private void ResetPosition ()
		{
				float x = transform.localPosition.x % (screenWidth * (numberOfBanner - 1));
				if (x > 0) {
						x -= screenWidth * (numberOfBanner - 1);
				}
				// The drag start shifts by the same amount as the strip, so the distance measured
				// in OnDragFinished is unchanged by the wrap.
				Vector3 dragDistance = transform.localPosition - dragStartPos;
				transform.localPosition = new Vector3 (x, transform.localPosition.y, transform.localPosition.z);
				dragStartPos = transform.localPosition - dragDistance;
				// Update sets the clip before calling this method, so the clip is refreshed here
				// to match the new position within the same frame.
				uiPanel.clipRange = new Vector4 (-transform.localPosition.x, uiPanel.clipRange.y, uiPanel.clipRange.z, uiPanel.clipRange.w);
		}

		private void TouchLeftButton ()
		{
				if (isMoving == true) {
						return;
				}
				isMoving = true;
				// At the first slot, the strip first jumps to the wrap copy's slot, which shows
				// the same banner, so sliding one width right lands on the last real banner.
				transform.localPosition = transform.localPosition.x != 0 ? transform.localPosition : new Vector3 (-(screenWidth * (numberOfBanner - 1)), transform.localPosition.y, transform.localPosition.z);
				Vector3 spring_position = new Vector3 (transform.localPosition.x + screenWidth, transform.localPosition.y, transform.localPosition.z);
				SpringPanel spring = SpringPanel.Begin (this.gameObject, spring_position, 8f);
				spring.onFinished = OnShiftFinish;
				// Colliders stay disabled while the strip slides so no banner can be clicked
				// mid-move; OnShiftFinish turns them back on.
				for (int i = 0; i < banners.Length; i++) {
						if (banners [i] != null) {
								banners [i].transform.Find ("Collider").GetComponent<BoxCollider> ().enabled = false;
						}
				}
				timer = 0;
		}

		private void TouchRightButton ()
		{
				if (isMoving == true) {
						return;
				}
				isMoving = true;
				// From the wrap copy's slot, the strip jumps back to 0 (the same picture) before
				// sliding left, so it never moves past the copy.
				transform.localPosition = transform.localPosition.x != -(screenWidth * (numberOfBanner - 1)) ? transform.localPosition : Vector3.zero;
				Vector3 spring_position = new Vector3 (transform.localPosition.x - screenWidth, transform.localPosition.y, transform.localPosition.z);
				SpringPanel spring = SpringPanel.Begin (this.gameObject, spring_position, 8f);
				spring.onFinished = OnShiftFinish;
				for (int i = 0; i < banners.Length; i++) {
						if (banners [i] != null) {
								banners [i].transform.Find ("Collider").GetComponent<BoxCollider> ().enabled = false;
						}
				}
				timer = 0;
		}

		/// <summary>
		/// Spring callback shared by every slide: it re-enables banner colliders, records the
		/// resting position as the next drag start and releases isMoving.
		/// </summary>
		void OnShiftFinish ()
		{
				for (int i = 0; i < banners.Length; i++) {
						if (banners [i] != null) {
								banners [i].transform.Find ("Collider").GetComponent<BoxCollider> ().enabled = true;
						}
				}
				dragStartPos = transform.localPosition;
				isMoving = false;
		}

		protected void OnDragFinished ()
		{
				if (isMoving == true) {
						return;
				}
				isMoving = true;
				// With the default width 640, a 150-unit pull is at least DRAG_SCROLL_DISTANCE and
				// under half a width, so Recenter moves on to the neighbouring banner. A 60-unit
				// pull snaps back to the nearest banner, and at 400 a different banner is already
				// nearest.
				float dragDist = Mathf.Abs(transform.localPosition.x - dragStartPos.x);
				Recenter(DRAG_SCROLL_DISTANCE <= dragDist && dragDist < screenWidth * 0.5f);
		}


		/// <summary>
		/// Snaps the strip to a UIGrid child. It takes the clip centre in world space, steps it
		/// back by the scaled current momentum, and picks the child closest to that point by
		/// squared distance.
		/// </summary>
		private void Recenter(bool to_second_closest)
		{
			UIDraggablePanel drag_panel = GetComponent<UIDraggablePanel>();
			Vector4 panel_clip_range = drag_panel.panel.clipRange;
			Transform cachedTran = drag_panel.panel.cachedTransform;

        	Vector3 local_pos = cachedTran.localPosition;
			// Adding the clip offset to the panel position gives the clip centre in the parent's
			// space, which is then converted to world space.
			local_pos.x += panel_clip_range.x;
			local_pos.y += panel_clip_range.y;
			local_pos = cachedTran.parent.TransformPoint(local_pos);

        	Vector3 world_pos = local_pos - drag_panel.currentMomentum * (drag_panel.momentumAmount * 0.1f);
        	// Momentum is cleared so the draggable panel does not keep drifting against the
        	// spring.
        	drag_panel.currentMomentum = Vector3.zero;

        	float dragDistance = float.MaxValue;
        	Transform closest = null;

			Transform grid = transform.Find("UIGrid");
        	for (int i = 0, imax = grid.childCount; i < imax; ++i)
        	{
            	Transform t = grid.GetChild(i);
            	float sqrDist = Vector3.SqrMagnitude(t.position - world_pos);

            	if (sqrDist < dragDistance)
            	{
                	dragDistance = sqrDist;
                	closest = t;
            	}
        	}
			
			// The second pass keeps the child with the smallest distance strictly greater than the
			// nearest one. Children tied with the nearest are skipped, and if none is farther the
			// nearest stays selected.
			if(to_second_closest)
			{
	        	float second_clost_dist = float.MaxValue;
	        	for (int i = 0, imax = grid.childCount; i < imax; ++i)
	        	{
	            	Transform t = grid.GetChild(i);
	            	float sqrDist = Vector3.SqrMagnitude(t.position - world_pos);
    	        	if (sqrDist < second_clost_dist && sqrDist > dragDistance)
    	        	{
    	           	 	second_clost_dist = sqrDist;
    	            	closest = t;
    	        	}
				}
			}
			
        	if (closest != null)
        	{
            	Vector3 target_pos = cachedTran.InverseTransformPoint(closest.position);
            	Vector3 curent_pos = cachedTran.InverseTransformPoint(local_pos);
            	// Offset from the clip centre to the chosen child in panel space; moving the panel
            	// by minus this offset centres that child.
            	Vector3 spring_pos = target_pos - curent_pos;

            	// Axes the draggable panel cannot move on are left untouched.
            	if (drag_panel.scale.x == 0f) spring_pos.x = 0f;
            	if (drag_panel.scale.y == 0f) spring_pos.y = 0f;
            	if (drag_panel.scale.z == 0f) spring_pos.z = 0f;

            	SpringPanel sp = SpringPanel.Begin(this.gameObject, cachedTran.localPosition - spring_pos, 8f);
				sp.onFinished = OnShiftFinish;
				for (int i = 0; i < banners.Length; i++) {
						if (banners [i] != null) {
								banners [i].transform.Find ("Collider").GetComponent<BoxCollider> ().enabled = false;
						}
				}
        	
				// Resetting the timer makes auto-advance wait a full interval after a drag.
				timer = 0;
			}			
		}
		
		private void ShowInviteBanner()
		{
			// Finds the first banner whose jump_id is CODE_INPUT. If there is none, the loop ends
			// at Length, the wrap copy's slot, which shows banner 0.
			int index = 0;
			while(index<bannerInformation.Length){
				if(bannerInformation[index].jump_id == (int)MyPageBannerJumpTargets.JUMP_ID.CODE_INPUT)
				{
					break;
				}
				++index;
			}
			
			float display_pos_x = -screenWidth * index;
			transform.localPosition = new Vector3 (display_pos_x, transform.localPosition.y, transform.localPosition.z);
			uiPanel.clipRange = new Vector4 (-transform.localPosition.x, uiPanel.clipRange.y, uiPanel.clipRange.z, uiPanel.clipRange.w);
		}
		
		
		private void OnClick ()
		{
				// Clicks are ignored while the strip rests between slots, for example during a
				// slide or a drag.
				if (transform.localPosition.x % screenWidth != 0) {
						return;
				}
		
				// Slot index from position: x = -400 with width 200 gives 2. The wrap copy's slot
				// maps back to banner 0, since it shows the same banner.
				int bannner_index = (int)(-transform.localPosition.x / screenWidth);
				if (bannner_index >= bannerInformation.Length) {
						bannner_index = 0;
				}
				LdbMyPage.Banner d = bannerInformation [bannner_index];
				// POPUP and OPEN_URL are handled before GetJumpTarget. An OPEN_URL banner with an
				// empty link_url falls through, GetJumpTarget returns null for it, and the click
				// does nothing.
				if (d.jump_id == (int)MyPageBannerJumpTargets.JUMP_ID.POPUP )
				{
						GameObject.Find ("ui_mypage(Clone)").SendMessage ("OpenInformationPopupFromBanner", d.link_param_1);
						return;
				}
				if(d.jump_id == (int)MyPageBannerJumpTargets.JUMP_ID.OPEN_URL && !string.IsNullOrEmpty(d.link_url))
				{
						Application.OpenURL(d.link_url);
						return;
				}
				//よく使うシーケンスはココで
				var target = MyPageBannerJumpTargets.GetJumpTarget(d.jump_id,d.link_param_1,d.link_param_2);
				// A null or empty target means the destination is locked or not running. The
				// branches below only explain this with a message popup and then return without
				// changing sequence.
				if (string.IsNullOrEmpty (target)) {
					//ここにジャンプ先の判定を追加したら、MyPageBannerJumpTargetsのほうにも同じのを追加されたい

						if (d.jump_id == (int)MyPageBannerJumpTargets.JUMP_ID.COMPETITION) {
								LdbTutorial table = LDBManager.Instance.GetTable<LdbTutorial> ();
								// The popup needs a parent SeqBase; without one the click is
								// dropped with no feedback.
								SeqBase seq = gameObject.GetComponentInParent<SeqBase> ();
								if (null != seq) {
										if (!table.GetGuideFlag(LdbTutorial.GuideMode.CompetitionRelease))
																{
													GameObject obj = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_message", new Vector3 (0, 0, seq.transform.localPosition.z - 10), seq);
													obj.GetComponent<ui_popup_message> ().message.text = "クラブレベルを１０にして対抗戦を解禁せよ！";
													obj.GetComponent<ui_popup_message> ().SetTitle ("対抗戦", false, 0);
													obj.GetComponent<ResizePopup> ().SizeToFit ();
												}
										else if (LDBManager.Instance.GetTable<LdbEvent> ().IsEventFinished (LdbEvent.Event_Type.Competition)) {
													GameObject obj = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_message", new Vector3 (0, 0, seq.transform.localPosition.z - 10), seq);
													obj.GetComponent<ui_popup_message> ().message.text = "現在対抗戦は開催しておりません。\n次回開催までお待ちください。";
													obj.GetComponent<ui_popup_message> ().SetTitle ("対抗戦開催期間外です", false, 0);
													obj.GetComponent<ResizePopup> ().SizeToFit ();
												}
						
								}
						} 
						else if (d.jump_id == (int)MyPageBannerJumpTargets.JUMP_ID.RANK_IN || d.jump_id == (int)MyPageBannerJumpTargets.JUMP_ID.GOAL_RUSH) {
								LdbTutorial table = LDBManager.Instance.GetTable<LdbTutorial> ();
								// Before cup release a ranking banner gives no feedback. After
								// release, a null target means no ranking term is current, so the
								// ended message is shown.
								if (!table.GetGuideFlag(LdbTutorial.GuideMode.CupRelease))
										return;

								SeqBase seq = gameObject.GetComponentInParent<SeqBase> ();
								if (null != seq) {
										GameObject obj = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_message", new Vector3 (0, 0, seq.transform.localPosition.z - 10), seq);
										obj.GetComponent<ui_popup_message> ().message.text = "ランキング表示期間は終了いたしました。";
										obj.GetComponent<ResizePopup> ().SizeToFit ();
								}
						} 
						else if (d.jump_id == (int)MyPageBannerJumpTargets.JUMP_ID.CROWN_MATCH) {
								SeqBase seq = gameObject.GetComponentInParent<SeqBase> ();
								if (null != seq) {
										GameObject obj = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_message", new Vector3 (0, 0, seq.transform.localPosition.z - 10), seq);
										obj.GetComponent<ui_popup_message> ().message.text = "現在クラウンマッチは開催しておりません。\n次回開催までお待ちください。";
										obj.GetComponent<ui_popup_message> ().SetTitle ("クラウンマッチ開催期間外", false, 0);
										obj.GetComponent<ResizePopup> ().SizeToFit ();
								}
						} 
						else if (d.jump_id == (int)MyPageBannerJumpTargets.JUMP_ID.ARENA) {
								SeqBase seq = gameObject.GetComponentInParent<SeqBase> ();
								if (null != seq) {
										LdbUser table = LDBManager.Instance.GetTable<LdbUser> ();
										LdbArena arena = LDBManager.Instance.GetTable<LdbArena> ();
										// Mirrors the arena test in GetJumpTarget; the level
										// message wins when both the level and the closed-event
										// conditions apply.
										if (table.Level < arena.EntryableLevel) {
												GameObject obj = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_message", new Vector3 (0, 0, seq.transform.localPosition.z - 10), seq);
												obj.GetComponent<ui_popup_message> ().message.text = string.Format ("クラブレベルを{0}にして\nアリーナ戦を解禁せよ！", arena.EntryableLevel);
												obj.GetComponent<ui_popup_message> ().SetTitle ("アリーナ戦", false, 0);
												obj.GetComponent<ResizePopup> ().SizeToFit ();
										} else if (!arena.IsArenaOpen) {
												GameObject obj = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_message", new Vector3 (0, 0, seq.transform.localPosition.z - 10), seq);
												obj.GetComponent<ui_popup_message> ().message.text = "現在アリーナ戦は開催しておりません。\n開催までお待ちください。";
												obj.GetComponent<ui_popup_message> ().SetTitle ("警告!", false, 0);
												obj.GetComponent<ResizePopup> ().SizeToFit ();
										}
								}
						}

						return;
				}
				// A valid target is passed by SendMessage to the page object found by name, which
				// switches to that sequence.
				GameObject.Find ("ui_mypage(Clone)").SendMessage ("ChangeSequenceFromBanner", target);
		}
		/// <summary>
		/// Starts a mission timer. kadai_id 1 sets mission 1 to 12 hours; kadai_id 2 sets mission 2
		/// to 48 hours and stops mission 1; any other id changes nothing. Each limit is one second
		/// past the displayed duration, and Initialize then rebuilds the banners.
		/// </summary>
		private void StartMission(int kadai_id)
		{
			LdbMyPage my_page = LDBManager.Instance.GetTable<LdbMyPage>();
			LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
			
			if(kadai_id == 1)
			{
				my_page.mission_time_1 = "12:00:00";
				TimeSpan mission1 = new TimeSpan(12,0,1);
				my_page.missionTimeLimit[0] = user.GetNow().Add(mission1);
			}
			else if(kadai_id == 2)
			{
				my_page.mission_time_2 = "48:00:00";
				TimeSpan mission2 = new TimeSpan(48,0,1);
				my_page.missionTimeLimit[1] = user.GetNow().Add(mission2);
				// mission1は止めちゃう
				my_page.mission_time_1 = string.Empty;
				my_page.missionTimeLimit[0] = user.GetNow();
			}
			
			Initialize();
		}
}
