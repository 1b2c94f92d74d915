/*
 * Shows one plan slot as either a player's icon or an auto-setting icon, with an optional mask and
 * position label. Each Set call stores the touch target and id, then calls Clear to hide both
 * child icons. It creates the needed child under the given root on first use. It then
 * re-initializes one shared click collider with a handler name.
 */
using UnityEngine;
public class PlanPlayerIcon : MonoBehaviour
{
	public GameObject playerIconPrefab;
	public GameObject autoIconPrefab;

	public GameObject mask;
	public UILabel label_position;

	private GameObject iconPlayer;
	private GameObject iconAuto;
	private GameObject touchTarget;

	private PLayerIconColliderSimple iconCollider;

	private long player_id = -1;

	/// <summary>
	/// Indexed by the value passed to SetPosition, so valid positions are 0 to 10. posColor below
	/// uses the same index.
	/// </summary>
	private string[]position = 
	{
		"-GK-",	
		"-LDF-",	"-RDF-",	"-CDF-",
		"-DMF-",	"-LMF-",	"-RMF-",	"-OMF-",
		"-LWG-",	"-RWG-",	"-FW-",
	};

	/// <summary>
	/// Colours are grouped like the labels: the keeper has its own colour, and the three defenders,
	/// the four midfielders and the three attackers each share one colour.
	/// </summary>
	private Color[]posColor = 
	{
		new Color( 255f/255f, 77f/255f, 196f/255f ),
		new Color( 26f/255f, 156f/255f, 255f/255f ),	new Color( 26f/255f, 156f/255f, 255f/255f ),	new Color( 26f/255f, 156f/255f, 255f/255f ),
		new Color( 255f/255f, 128f/255f, 0f/255f ),	new Color( 255f/255f, 128f/255f, 0f/255f ),	new Color( 255f/255f, 128f/255f, 0f/255f ),	new Color( 255f/255f, 128f/255f, 0f/255f ),
		new Color( 77f/255f, 230f/255f, 0f/255f ),		new Color( 77f/255f, 230f/255f, 0f/255f ),		new Color( 77f/255f, 230f/255f, 0f/255f ),
	};


	private void Awake()
	{
	}

	public void SetPlayerIcon(GameObject target, GameObject root, long id)
	{
		touchTarget = target;
		player_id = id;
		Clear();

		//自分以外のプレイヤーアイコン
		if (iconPlayer == null) {
			iconPlayer = NGUITools.AddChild(root, playerIconPrefab);
		}
		iconPlayer.SetActive(true);

		//アイコン呼び出し
		PlayerIconBase icon_base = iconPlayer.GetComponent<PlayerIconBase>();
		icon_base.Init(player_id, false, false, -1, false, true, false, false, -1, -1, true);					//選手詳細

		icon_base.UseStudyingMaskSprite(true);
		AddCollider(root, "OnClickPlayerIcon");
	}

	public void SetPosition(int pos)
	{
		label_position.text = position[pos];
		label_position.color = posColor[pos];
		label_position.gameObject.SetActive(true);
	}

	//オート指定
	public void SetAutoIcon(GameObject target, GameObject root, int id, int side = 0)
	{
		touchTarget = target;
		// Both auto ids store 100 here, so the collider is given 100 whether 100 or 101 was
		// passed.
		player_id = 100;
		Clear();

		if (iconAuto == null) {
			iconAuto = NGUITools.AddChild(root, autoIconPrefab);
		}
		iconAuto.SetActive(true);

		// Only ids 100 and 101 set a sprite and handler. Side 0 selects the handler ending in S,
		// and any other side the one ending in B.
		if (id == 100) {
			if (side == 0) {
				AddCollider(root, "OnClickAutoIconOFS");
			}
			else {
				AddCollider(root, "OnClickAutoIconOFB");
			}
			iconAuto.GetComponentInChildren<UISprite>().spriteName = "auto_icon_of";
		}
		else if (id == 101) {
			if (side == 0) {
				AddCollider(root, "OnClickAutoIconDFS");
			}
			else {
				AddCollider(root, "OnClickAutoIconDFB");
			}
			iconAuto.GetComponentInChildren<UISprite>().spriteName = "auto_icon_df";
		}
	}

	public void AddCollider(GameObject root, string func)
	{
		// The collider component is added to root only once per icon and then reused. Each call
		// re-inits it with the current player id, touch target and handler name, passing whether a
		// touch target is set as the last argument.
		if (iconCollider == null) {
			iconCollider = root.AddComponent<PLayerIconColliderSimple>();
		}
		iconCollider.ReInit(player_id, touchTarget, true, func, false, touchTarget != null);
	}

	public void SetCollider(bool flg)
	{
		if (iconCollider == null) {
			return;
		}
		iconCollider.is_clickable = flg;
	}

	public void SetMask(bool disp)
	{
		mask.SetActive(disp);
		if (iconPlayer != null) {
			PlayerIconBase icon_base = iconPlayer.GetComponent<PlayerIconBase>();
			icon_base.UseStudyingMaskSprite(true);
		}
	}

	public void Clear(bool disp = false)
	{
		if (iconPlayer != null) {
			iconPlayer.SetActive(false);
		}
		if (iconAuto != null) {
			iconAuto.SetActive(false);
		}
		SetMask(disp);

	}
}
