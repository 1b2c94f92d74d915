/*
 * Shows and hides the menu background and frame objects. Awake stores the most recently awakened
 * component in a static instance. Show sets every object in both arrays active or inactive, while
 * ShowBg and ShowFrame each handle one array.
 */
using UnityEngine;

/**
 * メニュー画面の背景とフレームを表示・非表示する
 */
public class GameBgController : MonoBehaviour
{

	private static GameBgController instance = null;

	[SerializeField] private GameObject[] bg_sprites;		//背景
	[SerializeField] private GameObject[] frame_sprites;		//フレーム

	public static GameBgController Instance { 
		get { return instance; } 
	}

	void Awake() {
		instance = this;
	}

	public void	Show( bool _show )
	{
		ShowBg(_show);
		ShowFrame(_show);
	}
	public void ShowBg( bool _show )
	{
		foreach(GameObject _obj in bg_sprites)
		{
			_obj.SetActive(_show);
		}
	}
	
	public void ShowFrame( bool _show )
	{
		foreach(GameObject _obj in frame_sprites)
		{
			_obj.SetActive(_show);
		}
	}
}
