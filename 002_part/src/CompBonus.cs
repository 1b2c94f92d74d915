using UnityEngine;

public class CompBonus : SeqBase {
	// Use this for initialization
	void Start ()
	{}
	
	// Update is called once per frame
	void Update ()
	{}
	
	void TouchNextButton(){
		print("Touch Next Button!");
	}
	
	void TouchFacebookButton(){
		print("Touch Facebook Button!");
	}
	
	void TouchTwitterButton(){
		print("Touch Twitter Button!");
	}
}
