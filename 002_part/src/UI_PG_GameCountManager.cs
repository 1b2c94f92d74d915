/*
 * Shows a game count by setting a sprite name to the fixed prefix plus the count's digits, so a
 * count of 3 selects the name ending in num_3.
 */
using UnityEngine;

public class UI_PG_GameCountManager : MonoBehaviour
{
	public GameObject go_num;
	public UISprite sp_num;

	private string num_sp_name_prefix = "pre-game_text_rensen_num_";

	void Awake()
	{
	}

	void Start()
	{
	}

	void Update()
	{
	}

	public void Init( int game_count )
	{
		if( null != sp_num ){
			sp_num.spriteName = num_sp_name_prefix + game_count.ToString("D1");
		}
	}

}
