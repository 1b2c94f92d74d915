/*
 * Writes the TP cost into this label, so a cost of 5 shows "TP -5".
 */
using UnityEngine;

public class GradeButtonTP : MonoBehaviour {

	void SetTPLabel( int tp ) {
		string label = "TP -" + tp.ToString();
		UILabel tpLabel = GetComponent< UILabel >();
		tpLabel.text = label;
	}

}
