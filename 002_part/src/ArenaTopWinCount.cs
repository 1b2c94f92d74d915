/*
 * Shows the arena win count and its goal as "/N" on start, or hides the parent object when the
 * count is negative.
 */
using UnityEngine;

public class ArenaTopWinCount : DisplayNumber
{
    [SerializeField]
    private UILabel label_total_win_count;
	// ------------------------------
	// Calbacks
	// ------------------------------
	void Start()
	{
        LdbArena arena = LDBManager.Instance.GetTable<LdbArena>();
        // With WinCount 3 and ClearWinCount 5 the number shows 3 and the label "/5".
        if (0 <= arena.WinCount)
        {
            SetNumber(arena.WinCount);
            label_total_win_count.text = string.Format("/{0}", arena.ClearWinCount);
        }
        else
        {
            transform.parent.gameObject.SetActive(false);
        }

	}
}
