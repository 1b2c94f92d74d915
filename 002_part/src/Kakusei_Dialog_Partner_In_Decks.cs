using UnityEngine;

public class Kakusei_Dialog_Partner_In_Decks : MonoBehaviour {
	private UILabel label;
	
	// パートナーが入ってる際のエラー文表示
	private const string text = "パートナーに選ばれたコーチもしくは選手が、\n以下のデッキに入っているので覚醒できません。\n";
	void Awake()
	{
		label = this.transform.Find("Contents").GetComponent<UILabel>();
	}
	
	
	/// <summary>
	/// Shows the contents. パートナーは結球で入れないのでそのエラー文用
	/// </summary>
	/// <param name='coachInDeckFlags'>
	/// Coach in deck flags per deck.
	/// </param>
	private void ShowContents(bool[] coachInDeckFlags)
	{
		// Resetting to the header first stops deck lines from piling up over repeated calls.
		label.text = text;
		for (int i = 0; i < coachInDeckFlags.Length; i++)
		{
			if ( coachInDeckFlags[i])
		    {
				// Flags are zero-based, so index 0 is listed as deck 1.
				label.text += "\nデッキ" + (i + 1);
			}
		}
	}
}
