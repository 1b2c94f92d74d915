/*
 * Drives a defense-attribute display made of two child widgets, a "DefenseAttribute" label and an
 * "Attribute" sprite. Awake shows the label with fixed text and hides the sprite. Show picks a
 * sprite for POWER, SPEED or TECHNIQUE and sizes it to the atlas sprite's inner rectangle. Hide
 * turns off the sprite and HideDefenceAttribute turns off the label.
 */
using UnityEngine;

public class DefenseAttribute : MonoBehaviour {
	
	UISprite attribute;
	UILabel defenseAttribute;
	
	void Awake () {
		defenseAttribute = transform.Find("DefenseAttribute").GetComponent<UILabel>();
		defenseAttribute.text = "[001580]ディフェンス属性";
		defenseAttribute.enabled = true;
		attribute = transform.Find("Attribute").GetComponent<UISprite>();
		attribute.enabled = false;
	}
	
	void Hide()
	{
		// Looks the child up again when the cached field is still null, so Hide works even if
		// Awake's lookup has not filled it yet.
		if (attribute == null)
		{
			attribute = transform.Find("Attribute").GetComponent<UISprite>();
		}
		
		attribute.enabled = false;
	}

	void Show(LdbGame.Attribute attr)
	{
		defenseAttribute.enabled = true;
		attribute = transform.Find("Attribute").GetComponent<UISprite>();
		// Any other attribute value leaves whatever spriteName the sprite already had.
		if (attr == LdbGame.Attribute.POWER)
		{
			attribute.spriteName = "text_POW";
		}
		else if (attr == LdbGame.Attribute.SPEED)
		{
			attribute.spriteName = "text_SPE";
		}
		else if (attr == LdbGame.Attribute.TECHNIQUE)
		{
			attribute.spriteName = "text_TCH";
		}
		
		// The scale becomes the sprite's inner pixel size, e.g. a 64×20 inner rectangle gives
		// localScale (64, 20, 1).
		float width  = attribute.GetAtlasSprite().inner.width  ;
		float height = attribute.GetAtlasSprite().inner.height ;
		attribute.transform.localScale = new Vector3(width,height,1f);
		
		attribute.enabled = true;
	}
	
	void HideDefenceAttribute()
	{
		defenseAttribute.enabled = false;
	}
}
