/*
 * Styles a name plate. SetTeam takes the plate sprite and the label's text and effect colours from
 * the row for side, which must be 0 or 1. SetAttribute tints both frame sprites with one of three
 * colours, index 0 to 2.
 */
using UnityEngine;

public class NameBoard : MonoBehaviour {
	public UISprite[] _frame;
	public UISprite _panel;
	public UILabel	_name;

	string	[]panelTable = {
		"game_common_plate_user",
		"game_common_plate_enemy",
	};

	/// <summary>
	/// Row 0 gives black text with a white effect colour, and row 1 the reverse.
	/// </summary>
	Color[,] colorTable = new Color[,]{
		{ new Color( 0, 0, 0 ), new Color( 1, 1, 1 ), },
		{ new Color( 1, 1, 1 ), new Color( 0, 0, 0 ), },
	};

	Color[] attributes = new Color[]{ Color.red, Color.green, Color.blue };


	void Start () {
	}


	/// <summary>
	/// チーム設定
	/// </summary>
	/// <param name="side">Side.</param>
	public void SetTeam( int side )
	{
		_panel.spriteName = panelTable[side];
		_name.color = colorTable[side,0];
		_name.effectColor = colorTable[side,1];
	}

	public void SetAttribute( int index )
	{
		_frame[0].color = attributes[index];
		_frame[1].color = attributes[index];
	}
}
