/*
 * Styles a two-tab pair so that one tab is greyed and drawn behind while the other is layered on
 * top with its collider off; each array needs indices 0 and 1.
 */
using UnityEngine;

public class WorldTourTabManager : MonoBehaviour {
	
	public GameObject[] tabs;
	public UISprite[] center;
	public UISprite[] left;
	public UISprite[] label;
	public UISprite[] line;
	public UISprite[] right;
	public UISprite[] maskLine;
	public Color dissableColor;
	public Color[] dissableLabelColors;
	public GameObject hwtLabel;

	public void SetTabSetting ( bool isHard ) {
		// With isHard, tab 1 is greyed and tab 0 sits in front; otherwise the roles swap and label
		// colour 1 is used.
		int under = 0;
		int up = 1;
		int numLabelColor = 0;

		if ( !isHard ) {
			under = 1;
			up = 0;
			numLabelColor = 1;
		}

		center[up].color = dissableColor;
		left[up].color = dissableColor;
		if( isHard ) {
			label[up].color = dissableColor;
		}
		else {
			label[up].color = dissableLabelColors[numLabelColor];
		}
		line[up].color = dissableLabelColors[numLabelColor];
		right[up].color = dissableColor;

		center[up].depth = 0;
		left[up].depth = 0;
		right[up].depth = 0;
		line[up].depth = 1;
		maskLine[up].depth = 2;
		center[under].depth = 2;
		left[under].depth = 2;
		right[under].depth = 2;
		line[under].depth = 3;
		maskLine[under].depth = 0;

		tabs[under].GetComponent<BoxCollider>().enabled = false;
	}
}
