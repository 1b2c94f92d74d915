/*
 * Shows one side's defence panel and emblem and spawns a short-lived break effect textured with
 * that side's panel and emblem. Initialize must run first so both emblem objects exist; side is 0
 * or 1, indexing the two-entry tables.
 */
using UnityEngine;

public class DefenseBreakPanel : MonoBehaviour
{
	public UISprite		_panel;
		
	public GameObject[]	_emblem;

	public GameObject	_break;

	public Material		_brokenPanelMaterial, _brokenEmblemMaterial;
	public Texture2D[]	_brokenPanelTexture;
	
	private string[]	nameTable = { "DF-break_text_user", "DF-break_text_enemy" };

	public void Initialize(int home_emblem_id, int away_emblem_id)
	{
		if(LoadABEmblem.Instance)
		{
			LoadABEmblem.Instance.CreateEmblem(_emblem[0], home_emblem_id);
			LoadABEmblem.Instance.CreateEmblem(_emblem[1], away_emblem_id);
			LoadABEmblem.Instance.UnloadAssetBundle();
		}
	}
	
	public void SetPanel(int side)
	{
		_panel.spriteName = nameTable[side];
		_emblem[side].SetActive(true);
		// side+1&1 parses as (side+1)&1, so side 0 hides emblem 1 and side 1 hides emblem 0.
		_emblem[side+1&1].SetActive(false);
		_emblem[side].GetComponent<Animation>().Play();
	}	
	
	public void SetBreak(int side)
	{
		_brokenPanelMaterial.mainTexture = _brokenPanelTexture[side];
		_brokenEmblemMaterial.mainTexture = _emblem[side].GetComponent<UISprite>().mainTexture;
		
		var breaks = Instantiate(_break) as GameObject;
		breaks.transform.parent = transform.parent;
		breaks.transform.localScale = Vector3.one;
		Destroy(breaks, 1.5f);
	}
}
