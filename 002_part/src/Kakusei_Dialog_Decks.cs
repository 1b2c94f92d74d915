using UnityEngine;

public class Kakusei_Dialog_Decks : MonoBehaviour {
	private UILabel label;
	
	// 該当深選手を覚醒するとスタメンクラスが規定を越えてしまうためエラー文表示
	private const string text = "この選手を覚醒するとコストオーバーになるので実行できません。\n以下のデッキで覚醒したい選手をスタメン/ベンチから入替えてください。\n";
	
	void Awake()
	{
		label = this.transform.Find("Contents").GetComponent<UILabel>();
	}
	
	
	/// <summary>
	/// Shows the contents. コスト表示用のDialog
	/// </summary>
	/// <param name='costOverFlags'>
	/// Cost over flags per deck.
	/// </param>
	private void ShowContents(bool[] costOverFlags)
	{
		// Resetting to the header first stops deck lines from piling up over repeated calls.
		label.text = text;

		for (int i = 0; i < costOverFlags.Length; i++)
		{
			if ( costOverFlags[i])
		    {
				// Flags are zero-based, so index 0 is listed as deck 1.
				label.text += "\nデッキ" + (i + 1);
			}
		}
	}
}
