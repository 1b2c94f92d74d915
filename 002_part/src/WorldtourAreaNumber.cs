/*
 * From area number 10 up, moves this label 5 units right and an area caption 5 units left: the
 * hard caption from 10000, otherwise the normal one.
 */
using UnityEngine;

public class WorldtourAreaNumber : MonoBehaviour {

	void SetNumber ( int number ) {
		if( number < 10 )	return;
		
		transform.localPosition +=  new Vector3 ( 5.0f, 0.0f, 0.0f );
		if( number < 10000 ) {
			transform.parent.Find ("BackGround" ).Find ("Normals" ).Find ("Area" ).localPosition -= new Vector3 ( 5.0f, 0.0f, 0.0f );
		}
		else {
			transform.parent.Find ("BackGround" ).Find ("Hards" ).Find ("AreaHWT" ).localPosition -= new Vector3 ( 5.0f, 0.0f, 0.0f );
		}
	}
}
