/*
 * Wraps a texture in a new one-sprite NGUI atlas covering the whole image and points this object's
 * UISprite at it. A null texture leaves the object unchanged.
 */
using UnityEngine;

public class ChangeAtlasTexture : MonoBehaviour {
	public void createAtlas( Texture2D tex2d ) {
		if ( null == tex2d ) {
			return;
		} 
		// Each call adds another UIAtlas component rather than reusing an earlier one.
		UIAtlas uiAtlas			= gameObject.AddComponent< UIAtlas >();
		uiAtlas.spriteMaterial			= new Material(Shader.Find("Unlit/Transparent Colored"));//シェーダーを指定して作る
		uiAtlas.spriteMaterial.mainTexture	= tex2d;
		UIAtlas.Sprite atlas_sprite	= new UIAtlas.Sprite();
		string name			= "atspr";
		atlas_sprite.name		= name;
		atlas_sprite.outer		= new Rect( 0, 0, tex2d.width, tex2d.height );
		atlas_sprite.inner		= new Rect( 0, 0, tex2d.width, tex2d.height );
		atlas_sprite.paddingLeft	= 0;
		atlas_sprite.paddingRight	= 0;
		atlas_sprite.paddingTop		= 0;
		atlas_sprite.paddingBottom	= 0;
		uiAtlas.spriteList.Add( atlas_sprite );
		UISprite uiSprite		= gameObject.GetComponent< UISprite >();
		uiSprite.atlas			= uiAtlas;
		uiSprite.spriteName		= name;
	}
}
