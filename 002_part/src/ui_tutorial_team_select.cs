/*
 * Tutorial scene for choosing a starting player. Start shows a figure, name, title and rarity
 * effect for each entry in select_players, then queues three tutorial steps. The last of these
 * removes the scene's effects and opens the selection popup. The popup's decision opens a yes/no
 * player detail popup. Yes stores the choice and queues the closing steps, which record the
 * tutorial mode and switch to the download sequence. Any other result reopens the selection popup
 * at the same index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ui_tutorial_team_select : SeqBase
{
	public GameObject panelTop;

	/// <summary>
	/// Indexed in step with select_players, effectColor and effectPos, so each array needs at least
	/// as many entries as select_players.
	/// </summary>
	public GameObject[] playerFigureParents;

	public Color[] effectColor;

	public Vector3[] effectPos;

	/// <summary>
	/// Index last chosen in the popup; on yes it is saved to LdbTutorial as a 1-based value.
	/// </summary>
	private int selectIndex;

	public GameObject effectCameraPrefab;

	public ViewportAdjuster viewportAdjuster;

	public GameObject rarityEffect2;

	public GameObject rarityEffect3;

	public GameObject rarityEffect4;

	public GameObject rarityEffect5;

	private GameObject effectCamera;

	/// <summary>
	/// Effect instances created in Start and destroyed together in Tutorial_0_2.
	/// </summary>
	private List<GameObject> effectList = new List<GameObject>();

	private void Awake()
	{
		SequenceManager.Instance.ShowHeader();
		SequenceManager.Instance.ShowFooter();
		SoundManager.Instance.PlayBGM(SoundManager.BgmId.Tutorial);
	}

	private void Start()
	{
		GameObject gameObject = GameObject.Find("UI Root (2D)").transform.Find("UICamera").gameObject;
		if (null != gameObject)
		{
			Camera component = gameObject.GetComponent<Camera>();
			if (null != component)
			{
				component.clearFlags = CameraClearFlags.Skybox;
			}
		}
		this.effectCamera = (UnityEngine.Object.Instantiate(this.effectCameraPrefab, Vector3.zero, Quaternion.identity) as GameObject);
		// This camera clears only depth and has depth 6, so it draws the effects over what
		// lower-depth cameras have already rendered.
		this.effectCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
		this.effectCamera.GetComponent<Camera>().depth = 6f;
		this.viewportAdjuster.SetCameraViewport(this.effectCamera);
		LdbTutorial table = LDBManager.Instance.GetTable<LdbTutorial>();
		for (int i = 0; i < table.select_players.Length; i++)
		{
			int keyman_player_id = table.select_players[i].keyman_player_id;
			int uniform_id = table.select_players[i].uniform_id;
			GameObject gameObject2 = ModelManager.Instance.CreatePlayerFigure(this.playerFigureParents[i], Vector3.zero, new Vector3(256f, 256f, 1f), keyman_player_id);
			PlayerMasterAsset playerMasterAsset = PlayerMasterManager.Instance.Get(keyman_player_id);
			// Only players with a master asset get textures, labels and an effect, and only their
			// parent object is activated.
			if (playerMasterAsset != null)
			{
				Texture2D[] textures = base.GetComponent<PlayerModelTextureManager>().GetTextures(playerMasterAsset.position == 0, playerMasterAsset.skincolor_id, uniform_id, PlayerModelTextureConfigManager.E_HOME_OR_AWAY.HOME, playerMasterAsset.player_id);
				ModelManager.Instance.ChangeTextures(gameObject2, textures);
				ModelManager.Instance.SetPlayerFigureMotion(gameObject2, playerMasterAsset.player_id, false);
				ModelManager.Instance.ChangePedestalTexture(gameObject2, playerMasterAsset.player_id);
				PlayerModelHeadManager.Instance.AttachHeadToModelManager(gameObject2, playerMasterAsset.player_id);
				Transform transform = this.playerFigureParents[i].transform.Find("Name");
				if (transform != null)
				{
					transform.GetComponent<UILabel>().text = playerMasterAsset.name_l;
				}
				Transform transform2 = this.playerFigureParents[i].transform.Find("Title");
				if (transform2 != null)
				{
					transform2.GetComponent<UILabel>().text = playerMasterAsset.title;
				}
				GameObject gameObject3 = null;
				// Same mapping as the popup: rarity 2, 3 and 4 each have their own effect, 5 or
				// more uses rarityEffect5, and 1 or less gets none.
				if (playerMasterAsset.rarity > 1)
				{
					switch (playerMasterAsset.rarity)
					{
					case 2:
						gameObject3 = this.rarityEffect2;
						break;
					case 3:
						gameObject3 = this.rarityEffect3;
						break;
					case 4:
						gameObject3 = this.rarityEffect4;
						break;
					default:
						gameObject3 = this.rarityEffect5;
						break;
					}
				}
				if (gameObject3 != null)
				{
					GameObject gameObject4 = UnityEngine.Object.Instantiate(gameObject3) as GameObject;
					gameObject4.transform.localPosition = this.effectPos[i];
					ParticleSystem[] componentsInChildren = gameObject4.GetComponentsInChildren<ParticleSystem>();
					ParticleSystem[] array = componentsInChildren;
					for (int j = 0; j < array.Length; j++)
					{
						ParticleSystem particleSystem = array[j];
						// Only the RGB comes from effectColor[i]; each particle system keeps its
						// own start alpha.
						Color color = this.effectColor[i];
						particleSystem.startColor = new Color(color.r, color.g, color.b, particleSystem.startColor.a);
					}
					this.effectList.Add(gameObject4);
				}
				this.playerFigureParents[i].SetActive(true);
			}
		}
		// Head data is released once, after every figure has had its head attached.
		PlayerModelHeadManager.Instance.Release();
		// The three steps are queued before StartTutorial; Tutorial_0_2 ends this run and hands
		// control to the popup.
		TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(this.Tutorial_0_0));
		TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(this.Tutorial_0_1));
		TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(this.Tutorial_0_2));
		TutorialManager.StartTutorial();
	}

	private void Tutorial_0_0()
	{
		LdbMessage table = LDBManager.Instance.GetTable<LdbMessage>();
		TutorialManager.ShowTheLargeSecretarySayingThat(table.GetMessage(124));
	}

	private void Tutorial_0_1()
	{
		LdbMessage table = LDBManager.Instance.GetTable<LdbMessage>();
		TutorialManager.ShowTheLargeSecretarySayingThat(table.GetMessage(228));
	}

	private void Tutorial_0_2()
	{
		// The scene's own effects and effect camera are removed before the popup opens, because
		// the popup renders effects with its own camera.
		foreach (GameObject current in this.effectList)
		{
			UnityEngine.Object.Destroy(current);
		}
		if (this.effectCamera != null)
		{
			UnityEngine.Object.Destroy(this.effectCamera);
		}
		this.panelTop.SetActive(false);
		GameObject gameObject = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_tutorial_team_select", new Vector3(0f, 0f, -10f), this);
		gameObject.GetComponent<ui_popup_tutorial_team_select>().onTouchDecisionButton = new ui_popup_tutorial_team_select.OnTouchDecisionButton(this.TouchDecisionButton);
		TutorialManager.FinalizeTutorial();
	}

	private void Tutorial_1_0()
	{
		SoundManager.Instance.PlaySE(SoundManager.SeId.PreGameTeamInfo);
		LdbMessage table = LDBManager.Instance.GetTable<LdbMessage>();
		TutorialManager.ShowImage("tut_image_club-shido", 0);
		TutorialManager.ShowTheLargeSecretarySayingThat(table.GetMessage(125));
	}

	private void Tutorial_1_1()
	{
		LdbMessage table = LDBManager.Instance.GetTable<LdbMessage>();
		TutorialManager.ShowTheLargeSecretarySayingThat(table.GetMessage(229));
	}

	private void Tutorial_1_2()
	{
		LdbMessage table = LDBManager.Instance.GetTable<LdbMessage>();
		TutorialManager.ShowTheLargeSecretarySayingThat(table.GetMessage(230));
	}

	private void Tutorial_1_3()
	{
		// Last queued step after a yes: it records SelectTeam as the first tutorial mode, sets the
		// TutorialEnd loading mode and switches to the download sequence.
		TutorialManager.FinalizeTutorial();
		LdbTutorial table = LDBManager.Instance.GetTable<LdbTutorial>();
		table.UpdateFirstTutorialMode(LdbTutorial.FirstTutorialMode.SelectTeam);
		SequenceManager.Instance.loading_mode = SequenceManager.LoadingMode.TutorialEnd;
		base.ChangeSequence("ui_now_downloading", false, true);
	}

	/// <summary>
	/// Called when the selection popup is destroyed after a decision. The detail popup opens in
	/// yes/no mode and sends its result to this object through the method name "TouchYesNoButton".
	/// </summary>
	private void TouchDecisionButton(int _selectIndex)
	{
		this.selectIndex = _selectIndex;
		LdbTutorial table = LDBManager.Instance.GetTable<LdbTutorial>();
		GameObject gameObject = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail", new Vector3(0f, 0f, -10f), this);
		// The method name string must match TouchYesNoButton for the result to arrive.
		gameObject.GetComponent<seq_player_detail_popup>().Init((long)table.select_players[this.selectIndex].keyman_player_id, UI_PDP_ButtonsController.MODE.YES_NO_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER, -10f, base.gameObject, "TouchYesNoButton", false, -1, -1, -1);
	}

	private void TouchYesNoButton(UI_PDP_ButtonsController.RESULT result)
	{
		if (result == UI_PDP_ButtonsController.RESULT.YES)
		{
			LdbTutorial table = LDBManager.Instance.GetTable<LdbTutorial>();
			// Stored 1-based, so index 0 becomes 1.
			table.selected_player = this.selectIndex + 1;
			TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(this.Tutorial_1_0));
			TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(this.Tutorial_1_1));
			TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(this.Tutorial_1_2));
			TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(this.Tutorial_1_3));
			TutorialManager.StartTutorial();
		}
		else
		{
			// Any result other than YES reopens the selection popup. SelectIndex is set right
			// after creation, before the popup's Start runs, so it opens on the same player.
			GameObject gameObject = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_tutorial_team_select", new Vector3(0f, 0f, -10f), this);
			gameObject.GetComponent<ui_popup_tutorial_team_select>().SelectIndex = this.selectIndex;
			gameObject.GetComponent<ui_popup_tutorial_team_select>().onTouchDecisionButton = new ui_popup_tutorial_team_select.OnTouchDecisionButton(this.TouchDecisionButton);
		}
	}
}
