/*
 * Serialized list of atlases with their sprite names. Each Data row copies an atlas's sprite list
 * under a name supplied by the caller.
 */
using UnityEngine;

public class CollaboAtlasesInfoData : ScriptableObject
{
	public const string InfoDataName = "collabo_atlas_data";

	public int id = 0;

	public Data[] table;
	
	[System.Serializable]
	public class Data
	{
		public string		atlas_name;
		public string[]		sprite_name;

		public Data( )
		{
		}
		
		public Data( UIAtlas atlas,  string atlas_name )
		{
			this.atlas_name = atlas_name;
			var list = atlas.GetListOfSprites( );

			this.sprite_name = list.ToArray();
		}
	}
	
}
