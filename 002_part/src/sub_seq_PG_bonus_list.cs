//
//ボーナスリスト
//
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows only the bonus multipliers above 1x from the competition table, as rows slid in by the
/// SlideInEffect on this same object; the slide starts in Init.
/// </summary>
public class sub_seq_PG_bonus_list : sub_seq_PG_base
{
	[SerializeField]
	Transform bonusRoot;
	
	[SerializeField]
	GameObject bonusEntryPrefab;
	
	public void Init (GameObject _message_receiver)
	{
		message_receiver = _message_receiver;
		
		var competition = LDBManager.Instance.GetTable<LdbCompetition>();
		
		// The team bonus is raised to at least 1 with Mathf.Max; the other values are used as
		// stored.
		var bonus_list = new []{
			new { caption = "チームボーナス", bonus = Mathf.Max (competition.user_info.team_bonus, 1f) },
			new { caption = "対戦相手ボーナス", bonus = competition.current_adversary.point_bonus },
			new { caption = "CP消費アップボーナス", bonus = competition.team_point.cp_bonus },
			new { caption = "逆転ボーナス", bonus = competition.team_point.behind_bonus },
			new { caption = "フィーバータイムボーナス", bonus = competition.team_point.fever_bonus },
		};
		
		var slideIn = this.gameObject.GetComponent<SlideInEffect>();
		slideIn.InitX = -640f;
		slideIn.AnimTime = 0.2f;
		slideIn.WaitTime = 0.2f;
		
		var rows = new List<GameObject>();
		
		// Rows are placed 100 apart from the prefab's own y, starting at -50: -50, -150, -250, and
		// each is set to z -10.
		float y = -50.0f;
		foreach (var bonus in bonus_list) {
			// Only multipliers strictly greater than 1.0 get a row, so 1x and lower are left out.
			if(1.0f < bonus.bonus)
			{
				var entry = GameObject.Instantiate (bonusEntryPrefab) as GameObject;
				rows.Add (entry);
				
				entry.transform.parent = this.gameObject.transform;
				entry.transform.localScale = Vector3.one;
				
				var p = entry.transform.localPosition;
				p.y += y;
				p.z = -10;
				y -= 100;
				
				entry.transform.localPosition = p;
				
				var captionLabel = entry.transform.Find ("Caption").gameObject.GetComponent<UILabel>();
				captionLabel.text = bonus.caption;
				
				var bonusLabel = entry.transform.Find ("Bonus").gameObject.GetComponent<UILabel>();
				// A bonus of 1.5 shows as "= [ffff00]1.5倍"; the bracket is an NGUI color code that
				// makes the value yellow.
				bonusLabel.text = "= [ffff00]" + bonus.bonus + "倍";
			}
		}
		
		slideIn.AddRows(rows.ToArray());
		
		StartCoroutine(slideIn.SlideIn());
	}
	
	/// <summary>
	/// 表示開始.
	/// </summary>
	public override void StartAppear()
	{
		base.StartAppear();
		
		// The slide-in already runs from Init, so the appear phase ends at once and the contents
		// timer begins.
		OnFinishAppear();
	}

	/// <summary>
	/// コンテンツ開始.
	/// </summary>
	public override void StartContents()
	{
		base.StartContents();
	}

	/// <summary>
	/// 非表示開始
	/// </summary>
	public override void StartDisAppear()
	{
		base.StartDisAppear();

		// Disappearing completes immediately, setting ALL_OVER and sending OnNext.
		OnFinishDisAppear();
	}
}
