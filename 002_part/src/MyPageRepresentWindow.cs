/*
 * Fills the represent event button from LdbRepresent and the user's current time. Start picks a
 * status sprite and SetMessage writes the info label. Both are skipped when the common event id is
 * -1. The label shows one of these: the next entry date, the registration state, the joined round
 * with its rank and record, a tallying notice, or non-participation. It is then shrunk to a width
 * of 170.
 */
using UnityEngine;
using System;

public class MyPageRepresentWindow : MyPageWindow 
{
	public	DisplayNumber	represent_number_display	;
	public	UISprite		spr_represent_status		;
	public	UILabel			lbl_info	;
	public	GameObject		sensyuken	;
	public	GameObject		regulation	;
	public	UISprite[]		spr_regulation_types		;

	void Start()
	{
		LdbRepresent ldb = LDBManager.Instance.GetTable<LdbRepresent>();
		int commonId = ldb.GetCommonEventId();

        if (commonId != -1)
        {

            DateTime now = LDBManager.Instance.GetTable<LdbUser>().GetNow();

			// The checks run in this order: entry time, then before the first phase starts, then a
			// finished final round, and otherwise the event is in progress.
			if( ldb.IsEntryTime() )
			{
				spr_represent_status.spriteName = "text_btn_event_entry";
			}
			else if (now < DateTime.Parse(ldb.represent_datas[commonId].phases[0].start_time) ) {
				spr_represent_status.spriteName = "text_btn_event_entry-end";
			}else if( ldb.IsFinalRoundCalculateFinished( commonId ) ){
				// After the final round, a non-empty next entry start time picks the next-notice
				// sprite instead of the results sprite.
				if(! String.IsNullOrEmpty(ldb.represent_datas[commonId].next_entry_start_time) ){
					spr_represent_status.spriteName = "text_btn_event_jikai-yokoku";
				}else{
					spr_represent_status.spriteName = "text_btn_event_kekka-happyou";
				}
			}else{
				spr_represent_status.spriteName = "text_btn_event_kaisaichu";
			}

			spr_represent_status.MakePixelPerfect();

            SetMessage();
        }

	}

	protected override bool	IsReleased()
	{
		LdbTutorial ldbT = LDBManager.Instance.GetTable<LdbTutorial>();
		return ldbT.GetGuideFlag( LdbTutorial.GuideMode.RepresentRelease );
	}

	void SetMessage()
	{
		LdbRepresent ldb = LDBManager.Instance.GetTable<LdbRepresent>();
		int commonId = ldb.GetCommonEventId();

		DateTime now = LDBManager.Instance.GetTable<LdbUser>().GetNow();

		// 次回開催告知中の場合
		if( commonId != -1 && ldb.IsFinalRoundCalculateFinished( commonId ) && !String.IsNullOrEmpty(ldb.represent_datas[commonId].next_entry_start_time) )
		{
			// Month, day and hour are padded to width 2 and minutes are zero-padded, so 3/5 9:05
			// renders as " 3/ 5  9:05".
			DateTime next = DateTime.Parse(ldb.represent_datas[commonId].next_entry_start_time);
			lbl_info.text = string.Format("{0,2}/{1,2} {2,2}:{3:D2}〜\n受付開始!!",
			                              next.Month, next.Day, next.Hour, next.Minute);
		}
        else if (commonId != -1 && now < DateTime.Parse(ldb.represent_datas[commonId].phases[0].start_time))
        {
            // エントリー受付中
            if (ldb.JoinedEventId != -1)
            {
                // Before the first phase, a joined id other than -1 means registered, and the
                // re-registration note is added only during entry time.
                lbl_info.text = "登録済";
                if (ldb.IsEntryTime())
                {
                    lbl_info.text += "・再登録可";
                }
            }
            else
            {
                lbl_info.text = "未登録";
            }
        }
		else if( ldb.JoinedEventId != -1 )
		{
			int joinedId = ldb.JoinedEventId;
			// The user's own phase id is used when it is set; otherwise the table computes the
			// current phase of the joined event.
			LdbRepresent.RepresentPhase phase = ldb.represent_datas[joinedId].phases[ldb.represent_datas[joinedId].user_phase_id == -1 ? ldb.GetPhaseId( joinedId ) : ldb.represent_datas[joinedId].user_phase_id];

			// イベント開催中
			if( now < DateTime.Parse(phase.end_time)
			   || ldb.IsFinalRoundCalculateFinished( joinedId )
			   || ldb.represent_datas[joinedId].user_phase_id != -1 )
			{
				// 集約表示できないので、文字列で対応（仕様より）
				// ラウンド X X位 X勝X敗X分

				// XXラウンドなし、にしたので右寄せに変更
				{
					// Shifts the label 85 units right and pivots it on its right edge, so the text
					// ends right-aligned.
					var baseOffset = lbl_info.transform.localPosition;
					baseOffset.x += 85f;
					lbl_info.pivot = UIWidget.Pivot.Right;
					lbl_info.transform.localPosition = baseOffset;
				}

				lbl_info.text = string.Format( "{0}ラウンド\n", phase.name );
				// An order of -1 means there is no rank.
				if( ldb.represent_datas[joinedId].order != -1 )
				{
					lbl_info.text += string.Format( "{0:D}位\n", ldb.represent_datas[joinedId].order );
				}
				else
				{
					lbl_info.text += "順位なし\n";
				}
				lbl_info.text += string.Format( "{0:D}勝{1:D}敗{2:D}分",
				                               ldb.represent_datas[joinedId].win_count,
				                               ldb.represent_datas[joinedId].lose_count,
				                               ldb.represent_datas[joinedId].draw_count );
			}
			else
			{
				// Reached when the phase has ended, results are not final and no user phase is
				// set.
				lbl_info.text = "集計中";
			}
		}
		else
		{
			// 不参加
			lbl_info.text = "不参加";
		}

		// NOTE : 不参加など、横幅170超える文字列対応もする
		// Span制限の場合幅も取れないので常に整形するように変更
		{
			var t = lbl_info.transform;
			var scale = t.localScale;
			// Shrinks x so the rendered width is at most 170: a scale of 1 and a width of 200 give
			// a rate of 0.85.
			if (170f < (scale.x * lbl_info.relativeSize.x)) {
				var rate = 170f / (scale.x * lbl_info.relativeSize.x);
				scale.x *= rate;
				t.localScale = scale;
			}
		}
	}
}
