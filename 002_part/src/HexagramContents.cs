/*
 * Creates a parameter hexagram under this object, 60 units down, then builds it from
 * ParameterHexagram.GetMax's result.
 */
using UnityEngine;

public class HexagramContents : MonoBehaviour 
{
	
	void Awake()
	{
		int max = 0;
		
		GameObject objHexagram = ParameterHexagram.Create(true, gameObject, new Vector3(0, -60, 0),false);
		
		max = ParameterHexagram.GetMax(ParameterHexagram.MaxParam);

        objHexagram.GetComponent<ParameterHexagram>().CreateHexagram( max,true);
	}
}
