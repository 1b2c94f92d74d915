/*
 * Tutorial popup for choosing one of the players in LdbTutorial.select_players. Start builds one
 * hidden 3D figure per player under playerFigureParent, named by its index. It also sets up a
 * camera that renders rarity effects into a RenderTexture shown by effectTex. Reflesh then shows
 * the figure, detail panel, indicators, cursors and effect for selectIndex, and the cursor and
 * swipe handlers change selectIndex and call Reflesh again. The choice is reported only from
 * OnDestroy, through onTouchDecisionButton, after the decision button has closed the popup.
 */
using System;
using UnityEngine;

public class ui_popup_tutorial_team_select : SeqPopup
{
	/// <summary>
	/// Receives the index into select_players that was showing when the decision button was
	/// pressed.
	/// </summary>
	public delegate void OnTouchDecisionButton(int selectIndex);

	public ui_popup_tutorial_team_select.OnTouchDecisionButton onTouchDecisionButton;

	public GameObject contents;

	private GachaDetailContents gachaDetailContents;

	public GameObject playerFigureParent;

	public UIButton leftCursor;

	public UIButton rightCursor;

	public UISprite[] indicators;

	/// <summary>
	/// Indicator color for pages that are not selected: white at half alpha.
	/// </summary>
	private Color deselectColor = new Color(1f, 1f, 1f, 0.5f);

	/// <summary>
	/// Index into both select_players and indicators. It can be set through SelectIndex before
	/// Start runs, so the popup reopens on an earlier choice.
	/// </summary>
	private int selectIndex;

	/// <summary>
	/// Set only by TouchDecisionButton, so closing the popup any other way reports no choice.
	/// </summary>
	private bool touchDecisionFlag;

	public GameObject effectCameraPrefab;

	public GameObject effectTex;

	/// <summary>
	/// Reflesh picks eff_No24 for rarity 2, eff_No25 for 3, eff_No26 for 4 and eff_No27 for
	/// anything higher.
	/// </summary>
	public GameObject eff_No24;

	public GameObject eff_No25;

	public GameObject eff_No26;

	public GameObject eff_No27;

	private GameObject effectCamera;

	/// <summary>
	/// At most one effect instance exists at a time; Reflesh destroys the previous one before
	/// creating the next.
	/// </summary>
	private GameObject twinkleEffect;

	/// <summary>
	/// Created in Start and released in OnDestroy, after the UITexture and the camera have stopped
	/// referencing it.
	/// </summary>
	private RenderTexture renderTexture;

	public int SelectIndex
	{
		set
		{
			this.selectIndex = value;
		}
	}

	protected override void Start()
	{
		base.Start();
		// The detail panel prefab is loaded from Resources, added under contents, and its detail
		// button is routed to TouchDetailButton.
		GameObject gameObject = NGUITools.AddChild(this.contents, Resources.Load("Prefabs/UI_Parts/Gacha/GachaDetailContents") as GameObject);
		this.gachaDetailContents = gameObject.GetComponent<GachaDetailContents>();
		this.gachaDetailContents.onTouchDetailButton = new GachaDetailContents.OnTouchDetailButton(this.TouchDetailButton);
		Vector3 localScale = this.effectTex.transform.localScale;
		// The texture size in pixels comes from effectTex's local scale, so a scale of 512 x 512
		// gives a 512 x 512 texture with no depth buffer.
		this.renderTexture = new RenderTexture((int)localScale.x, (int)localScale.y, 0, RenderTextureFormat.ARGB32);
		this.renderTexture.Create();
		this.effectTex.GetComponent<UITexture>().mainTexture = this.renderTexture;
		this.effectCamera = UnityEngine.Object.Instantiate<GameObject>(this.effectCameraPrefab);
		this.effectCamera.transform.localPosition = Vector3.zero;
		// Clearing to a transparent color each frame lets only the effects show through the UI
		// texture.
		this.effectCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.SolidColor;
		this.effectCamera.GetComponent<Camera>().backgroundColor = Color.clear;
		this.effectCamera.GetComponent<Camera>().targetTexture = this.renderTexture;
		this.effectCamera.GetComponent<Camera>().rect = new Rect(0f, 0f, 1f, 1f);
		LdbTutorial table = LDBManager.Instance.GetTable<LdbTutorial>();
		for (int i = 0; i < table.select_players.Length; i++)
		{
			int keyman_player_id = table.select_players[i].keyman_player_id;
			int uniform_id = table.select_players[i].uniform_id;
			// Each figure is named by its index as text, which Reflesh compares against
			// selectIndex to choose the one to show.
			GameObject gameObject2 = ModelManager.Instance.CreatePlayerFigure(this.playerFigureParent, new Vector3(0f, 0f, -1f), new Vector3(300f, 300f, 1f), keyman_player_id);
			gameObject2.name = i.ToString();
			gameObject2.SetActive(false);
			PlayerMasterAsset playerMasterAsset = PlayerMasterManager.Instance.Get(keyman_player_id);
			// A player with no master asset still gets a figure, but without textures, motion,
			// pedestal or head.
			if (playerMasterAsset != null)
			{
				Texture2D[] textures = base.GetComponent<PlayerModelTextureManager>().GetTextures(playerMasterAsset.position == 0, playerMasterAsset.skincolor_id, uniform_id, PlayerModelTextureConfigManager.E_HOME_OR_AWAY.HOME, playerMasterAsset.player_id);
				ModelManager.Instance.ChangeTextures(gameObject2, textures);
				ModelManager.Instance.SetPlayerFigureMotion(gameObject2, playerMasterAsset.player_id, false);
				ModelManager.Instance.ChangePedestalTexture(gameObject2, playerMasterAsset.player_id);
				PlayerModelHeadManager.Instance.AttachHeadToModelManager(gameObject2, playerMasterAsset.player_id);
			}
		}
		// Head data is released once, after every figure has had its head attached.
		PlayerModelHeadManager.Instance.Release();
		this.Reflesh();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		// The callback runs during destruction, so the receiver gets the choice after this popup
		// is gone.
		if (this.touchDecisionFlag && this.onTouchDecisionButton != null)
		{
			this.onTouchDecisionButton(this.selectIndex);
		}
		if (this.twinkleEffect != null)
		{
			UnityEngine.Object.Destroy(this.twinkleEffect);
		}
		// The UITexture and the camera drop their references before the RenderTexture is released.
		this.effectTex.GetComponent<UITexture>().mainTexture = null;
		if (this.effectCamera != null)
		{
			this.effectCamera.GetComponent<Camera>().targetTexture = null;
			UnityEngine.Object.Destroy(this.effectCamera);
		}
		this.renderTexture.Release();
	}

	private void Reflesh()
	{
		LdbTutorial table = LDBManager.Instance.GetTable<LdbTutorial>();
		// selectIndex must be a valid index into select_players here.
		int keyman_player_id = table.select_players[this.selectIndex].keyman_player_id;
		for (int i = 0; i < this.playerFigureParent.transform.childCount; i++)
		{
			Transform child = this.playerFigureParent.transform.GetChild(i);
			if (child.name.Equals(this.selectIndex.ToString()))
			{
				child.gameObject.SetActive(true);
			}
			else
			{
				child.gameObject.SetActive(false);
			}
		}
		this.gachaDetailContents.Init((long)keyman_player_id, true);
		// indicators.Length also defines the last page: with 3 indicators, index 2 disables the
		// right cursor and index 0 disables the left one.
		for (int j = 0; j < this.indicators.Length; j++)
		{
			if (j == this.selectIndex)
			{
				this.indicators[j].color = Color.white;
			}
			else
			{
				this.indicators[j].color = this.deselectColor;
			}
		}
		if (this.selectIndex == 0)
		{
			this.leftCursor.isEnabled = false;
		}
		else
		{
			this.leftCursor.isEnabled = true;
		}
		if (this.selectIndex == this.indicators.Length - 1)
		{
			this.rightCursor.isEnabled = false;
		}
		else
		{
			this.rightCursor.isEnabled = true;
		}
		if (this.twinkleEffect != null)
		{
			UnityEngine.Object.Destroy(this.twinkleEffect);
		}
		GameObject gameObject = null;
		PlayerMasterAsset playerMasterAsset = PlayerMasterManager.Instance.Get(keyman_player_id);
		// Rarity 0 or 1 gets no effect; rarity 3, for example, picks eff_No25.
		if (playerMasterAsset != null && playerMasterAsset.rarity > 1)
		{
			switch (playerMasterAsset.rarity)
			{
			case 2:
				gameObject = this.eff_No24;
				break;
			case 3:
				gameObject = this.eff_No25;
				break;
			case 4:
				gameObject = this.eff_No26;
				break;
			default:
				gameObject = this.eff_No27;
				break;
			}
		}
		if (gameObject != null)
		{
			this.twinkleEffect = UnityEngine.Object.Instantiate<GameObject>(gameObject);
			// The effect is created with no parent, so this position is in world space.
			this.twinkleEffect.transform.localPosition = new Vector3(0f, 0f, 6f);
		}
	}

	/// <summary>
	/// Steps back to the previous page. It does nothing while closing or when already at index 0.
	/// </summary>
	private void ScrollToRight()
	{
		if (base.IsClosing)
		{
			return;
		}
		if (this.selectIndex > 0)
		{
			this.selectIndex--;
			this.Reflesh();
		}
	}

	/// <summary>
	/// Steps forward to the next page and stops at the last indicator.
	/// </summary>
	private void ScrollToLeft()
	{
		if (base.IsClosing)
		{
			return;
		}
		if (this.selectIndex < this.indicators.Length - 1)
		{
			this.selectIndex++;
			this.Reflesh();
		}
	}

	private void SwipeLeft()
	{
		// The page sound plays only when the bound check allows a move, using the same bound as
		// ScrollToLeft.
		if (this.selectIndex < this.indicators.Length - 1)
		{
			SoundManager.Instance.PlaySE(SoundManager.SeId.ChangePage);
		}
		this.ScrollToLeft();
	}

	private void SwipeRight()
	{
		// Same as SwipeLeft, but mirrored for the lower bound.
		if (this.selectIndex > 0)
		{
			SoundManager.Instance.PlaySE(SoundManager.SeId.ChangePage);
		}
		this.ScrollToRight();
	}

	private void TouchDetailButton()
	{
		if (base.IsClosing)
		{
			return;
		}
		LdbTutorial table = LDBManager.Instance.GetTable<LdbTutorial>();
		int keyman_player_id = table.select_players[this.selectIndex].keyman_player_id;
		// The detail popup opens 5 units nearer than this popup so it draws in front; a popup at z
		// -10 opens the detail at -15.
		float num = base.transform.localPosition.z - 5f;
		GameObject gameObject = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_player_detail", new Vector3(0f, 0f, num), this);
		gameObject.GetComponent<seq_player_detail_popup>().Init((long)keyman_player_id, UI_PDP_ButtonsController.MODE.ONE_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER, num, null, string.Empty, false, -1, -1, -1);
	}

	private void TouchDecisionButton()
	{
		if (base.IsClosing)
		{
			return;
		}
		// The flag is set before Close so that OnDestroy reports the choice.
		this.touchDecisionFlag = true;
		base.Close();
	}
}
