/*
 * Fills the labels of one schedule row, skipping any label that is not assigned, and shows the
 * term as month/day hour:minute at both ends.
 */
using UnityEngine;
using System;

/// <summary>
/// 大会日程の1行: 日程名、期間、試合数 (int.MaxValue なら試合数は出さない)
/// </summary>
public class EventRepresentativeGameScheduleBanner : MonoBehaviour
{
	public UILabel label_name;
	public UILabel label_term;
	public UILabel label_game_count;

	public void Init(string _name, DateTime _start, DateTime _end, int _game_count)
	{
		if (null != label_name) {
			label_name.text = _name;
		}
		if (null != label_term) {
			label_term.text = string.Format("{0} ～ {1}", _start.ToString("MM/dd HH:mm"), _end.ToString("MM/dd HH:mm"));
		}
		if (null != label_game_count) {
			// The count text is still written when the label is hidden, so only the active state
			// hides it.
			label_game_count.gameObject.SetActive(int.MaxValue != _game_count);
			label_game_count.text = string.Format("{0}試合", _game_count);
		}
	}
}
