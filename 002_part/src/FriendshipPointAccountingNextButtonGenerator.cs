/*
 * Extends ObjectGenerator so the generated button's UIButtonMessage targets the object named
 * ui_friendship_point_accounting(Clone) and calls OnClickNextButton on it. Disabled turns off the
 * BoxCollider and greys three child sprites at half intensity. Enabled restores the collider and
 * resets the Background to a cyan tint and the other two sprites to white.
 */
using UnityEngine;
public class FriendshipPointAccountingNextButtonGenerator : ObjectGenerator
{
	protected override void InstantiatePrefab()
	{
		base.InstantiatePrefab();
		// If no object with that name exists yet when the prefab is instantiated, the target is
		// null and the tap reaches no handler.
		instance.GetComponent<UIButtonMessage>().target = GameObject.Find("ui_friendship_point_accounting(Clone)");
		instance.GetComponent<UIButtonMessage>().functionName = "OnClickNextButton";
	}
	
	private void Disabled()
	{
		instance.GetComponent< BoxCollider >().enabled = false;
		instance.transform.Find( "Background" ).GetComponent< UISprite >().color = new Color(  0.5f, 0.5f, 0.5f, 1.0f );
		instance.transform.Find( "Reflection" ).GetComponent< UISprite >().color = new Color(  0.5f, 0.5f, 0.5f, 1.0f );
		instance.transform.Find( "Sprite" ).GetComponent< UISprite >().color = new Color(  0.5f, 0.5f, 0.5f, 1.0f );
	}
	
	private void Enabled()
	{
		instance.GetComponent< BoxCollider >().enabled = true;
		instance.transform.Find( "Background" ).GetComponent< UISprite >().color = new Color(  0.0f, 1.0f, 0.9019608f, 1.0f );
		instance.transform.Find( "Reflection" ).GetComponent< UISprite >().color = new Color(  1.0f, 1.0f, 1.0f, 1.0f );
		instance.transform.Find( "Sprite" ).GetComponent< UISprite >().color = new Color(  1.0f, 1.0f, 1.0f, 1.0f );
	}
}
