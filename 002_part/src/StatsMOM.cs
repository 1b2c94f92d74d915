/*
 * Shows the man-of-the-match card plus a particle effect drawn by its own camera into a texture.
 * Awake takes each side's best player from the native plugin and gives the card to the side whose
 * best player scored higher. It then fills in the plate, team name, player name and score row.
 * OnDestroy detaches and frees the camera and render texture created here.
 */
using UnityEngine;

public class StatsMOM : MonoBehaviour
{
	public UISprite baseSprite;
	public UILabel teamNameLabel;
	public UILabel playerNameLabel;
	public GameObject playerScoreInfoPrefab;
	public GameObject playerScoreInfoParent;
	public GameObject effectCameraPrefab;
	public UITexture effectTex;

	private GameObject effectCamera;
	private RenderTexture renderTexture;

	private void Awake()
	{
		// チーム名
		LdbGame ldgGame = LDBManager.Instance.GetTable<LdbGame>();
		int my_mom = NativeMatchPlugin.Plugin_GetBestPlayer(LANTEBEX.TEAM_SIDE.HOME);
		int op_mom = NativeMatchPlugin.Plugin_GetBestPlayer(LANTEBEX.TEAM_SIDE.AWAY);
		
		// Ties go to the home side because the comparison is >=. In the lookup below, player
		// indices of 11 and above refer to the bench at index-11.
		bool teamResult = NativeMatchPlugin.Plugin_GetPlayerEvalPoint(LANTEBEX.TEAM_SIDE.HOME, my_mom) >= NativeMatchPlugin.Plugin_GetPlayerEvalPoint(LANTEBEX.TEAM_SIDE.AWAY, op_mom);

		// プレイヤー
		LdbGame.GamePlayer player = teamResult ? (my_mom >= 11 ? ldgGame.my_bench_players[my_mom-11] : ldgGame.my_players[my_mom]) :
												 (op_mom >= 11 ? ldgGame.op_bench_players[op_mom-11] : ldgGame.op_players[op_mom]);

		// 自チームが勝っているかどうかで背景・文字色を変える
		if (teamResult)
		{
			baseSprite.spriteName = "game_common_plate_user";
			teamNameLabel.text = ldgGame.my_team_info.team_name;
			teamNameLabel.color = Color.black;
		}
		else
		{
			baseSprite.spriteName = "game_common_plate_enemy";
			teamNameLabel.text = ldgGame.op_team_info.team_name;
			teamNameLabel.color = Color.white;
		}

		PlayerMasterAsset pa = PlayerMasterManager.Instance.Get(player.player_id);
		playerNameLabel.text = pa.name_l;
		// When the name is wider than the plate, the label is squeezed horizontally to fit: a
		// plate 400 wide against a label 500 wide gives scale 0.8.
		if (baseSprite.transform.localScale.x < playerNameLabel.transform.localScale.x * playerNameLabel.relativeSize.x) 
		{
			float scale = baseSprite.transform.localScale.x / (playerNameLabel.transform.localScale.x * playerNameLabel.relativeSize.x);
			Vector3 localScale = playerNameLabel.transform.localScale;
			localScale.x *= scale;
			playerNameLabel.transform.localScale = localScale;
		}

		float score = 0f;
		if (teamResult)
		{
			score = NativeMatchPlugin.Plugin_GetPlayerEvalPoint(LANTEBEX.TEAM_SIDE.HOME, my_mom);
		}
		else
		{
			score = NativeMatchPlugin.Plugin_GetPlayerEvalPoint(LANTEBEX.TEAM_SIDE.AWAY, op_mom);
		}

		GameObject obj = NGUITools.AddChild(playerScoreInfoParent, playerScoreInfoPrefab);
		obj.GetComponent<PlayerScoreInfo>().Init(player, score, teamResult, true, false, false);


		//// case.2.1848 MoMエフェクト改修 BEGIN
		///////////////////////////
		// 以下からエフェクトの描画先を
		///////////////////////////
		Vector3 miniTexSize = effectTex.transform.localScale;
		// The render texture is sized in pixels from the display texture's local scale and has no
		// depth buffer.
		renderTexture = new RenderTexture((int)miniTexSize.x, (int)miniTexSize.y, 0, RenderTextureFormat.ARGB32);
		renderTexture.Create();

		effectTex.mainTexture = renderTexture;

		// 別カメラを作る
		effectCamera = (GameObject)GameObject.Instantiate(effectCameraPrefab, new Vector3(1000f, 1000f, 0f), Quaternion.identity);

		// The effect camera is spawned at (1000, 1000, 0), away from the origin, and draws into
		// the texture shown by effectTex.
		Camera cam = effectCamera.GetComponent<Camera>();
		// Clearing to transparent leaves only the effect visible over the card.
		cam.clearFlags = CameraClearFlags.Color;
		cam.backgroundColor = Color.clear;
		cam.targetTexture = renderTexture;
		cam.rect = new Rect(0f, 0f, 1f, 1f);
		cam.fieldOfView = 30f;

		// 試合結果演出 BEGIN
		Transform matchEndEffect = effectCamera.transform.Find ("eff_No13");
		if (null != matchEndEffect) {
			matchEndEffect.gameObject.SetActive (true);
		}
		// 試合結果演出 END
		///////////////////////////
		// ここまで
		///////////////////////////
		// case.2.1848 MoMエフェクト改修 END
	}

	void OnDestroy()
	{
		// The render texture is detached from the widget and the camera before the camera is
		// destroyed and the texture released.
		effectTex.mainTexture = null;

		if (effectCamera != null)
		{
			Camera cam = effectCamera.GetComponent<Camera>();
			cam.targetTexture = null;

			GameObject.Destroy(effectCamera);
		}
		renderTexture.Release();
	}
}
