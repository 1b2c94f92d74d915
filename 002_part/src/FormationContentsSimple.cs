/*
 * Renders the 3D formation into a render texture shown on a UI texture, then spawns one tappable
 * player icon per id, placed on the field from scaled positions. Init creates the render texture
 * that OnDestroy detaches and releases. Tapping an icon opens a player detail popup on top of the
 * enclosing popup.
 */
using UnityEngine;

public class FormationContentsSimple : MonoBehaviour 
{
	public GameObject formation;
	public Camera camera3D;
	public UITexture fieldTexture;
	
	public GameObject playerIconPrefab; 
	public GameObject playerIconParent;
		
	private RenderTexture renderTexture;
	
	//===============================
	private const float FIELD_TEXTURE_WIDTH = 380;//フィールドのWidth。正確にはフィールドのPlaneによって決まるからテクスチャやってもピクセル幅とは異なる。
	private const float FIELD_TEXTURE_HEIGHT = 390F;

	private const float FIELD_PLAYER_OFFSET_X =   0;
	private const float FIELD_PLAYER_OFFSET_Y =  20;

	
	public void Init(long[] player_ids, Vector2[] field_pos)
	{
		formation.transform.localPosition = new Vector3(0, -30, 0);
		
		Vector3 vScale = fieldTexture.transform.localScale;
		// The texture's pixel size comes from the UI texture's local scale, truncated to int, with
		// no depth buffer.
		renderTexture = new RenderTexture((int)vScale.x, (int)vScale.y , 0);
		renderTexture.Create();		
				
		fieldTexture.mainTexture = renderTexture;
        camera3D.targetTexture = renderTexture;
		camera3D.rect = new Rect(0, 0, 1f, 1f);		
		
		if(player_ids != null)
		{
			for(int i = 0; i < player_ids.Length; i++)
			{
				GameObject objPlayerIcon = NGUITools.AddChild(playerIconParent, playerIconPrefab);
				PlayerIconB playerIconB = objPlayerIcon.GetComponent<PlayerIconB>();
				playerIconB.Init(player_ids[i], false, false, 0, false, true, true, false, -1, -1, true);
                playerIconB.UseStudyingMaskSprite(true);

				PLayerIconColliderSimple playerIconCollider = objPlayerIcon.AddComponent<PLayerIconColliderSimple>();
				// The method name passed here matches the private TouchPlayerIcon handler on this
				// object.
				playerIconCollider.Init(player_ids[i], this.gameObject, true, "TouchPlayerIcon", true);

				// field_pos is indexed with the same i, so it needs at least as many entries as
				// player_ids.
				if(field_pos != null)
				{
					Vector3 vPos = playerIconB.transform.localPosition;
					// Example: a position of (1, 1) gives x = 1 × 380 × 0.5 = 190 and y = 1 × 390
					// × 0.53 + 20 = 226.7.
					vPos.x = (field_pos[i].x * FIELD_TEXTURE_WIDTH * 0.5F);
					vPos.y = (field_pos[i].y * FIELD_TEXTURE_HEIGHT * 0.53F) + FIELD_PLAYER_OFFSET_Y; 
					// The first icon gets z = -10, and each later icon gets a z one higher.
					vPos.z = i - 10;
					playerIconB.transform.localPosition = vPos;
				}
			}
		}
	}
	
	
	void OnDestroy()
	{
		// Both references are cleared before Release, so nothing still points at the freed
		// texture.
		fieldTexture.mainTexture = null;
		camera3D.targetTexture = null;
		renderTexture.Release();
	}

    private void TouchPlayerIcon(long playerId)
    {
        // Does nothing when there is no SeqPopup parent or that popup is already closing.
        SeqPopup component = NGUITools.FindInParents<SeqPopup>(this.gameObject);
        if (component == null)
        {
            return;
        }
        if (component.IsClosing)
        {
            return;
        }
        GameObject obj2 = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_player_detail", Vector3.zero, component);
        obj2.GetComponent<seq_player_detail_popup>().Init(playerId, UI_PDP_ButtonsController.MODE.ONE_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.MY, -40f, null, string.Empty, false, -1, -1, -1);
    }
}
