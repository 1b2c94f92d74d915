/*
 * Shows the result of a daily gacha lineup update: a title, two messages and a panel of lineup
 * players. Each player flagged for the effect gets a sparkle overlay, rendered by an off-screen
 * camera into one shared render texture that is shown through copies of a template UITexture
 * placed over that player's grid slot. The single button destroys that camera and passes a stored
 * parameter to the caller's callback. The gacha id from Init can be read back with GetGachaId.
 */
using UnityEngine;
using System.Collections.Generic;

public class ui_popup_dailygacha_change_player : OneButtonPopup
{
	public UILabel titleLabel;
	public Transform titleArrowL;
	public Transform titleArrowR;

	public GameObject uiPanel;
    public GameObject playerListRoot;

    public GameObject pickupPlayerPanelPrefab;

	public UITexture effectTex;
	GameObject effectObject;
	GameObject effectCamera;

	public GameObject EffectCameraPrefab;
	public GameObject EffectPrefab;

    public UILabel above_message, under_message;

    private int selectedGachaId;

    public void Init(PickUpPlayerPanel.Mode _mode, int _gachaId, string _above_message, string _under_message, int _width_num, System.Action<int> _on_finished, int _on_finished_param, params LdbGacha.DAILY_GACHA.INFO.LINEUP_PLAYER[] players)
    {
		selectedGachaId = _gachaId;

        //表タイトル設定
		SetTitle("更新完了");

        //変更説明メッセージ
        above_message.text = _above_message;

        //追加メッセージ
        under_message.text = _under_message;

        //プレイヤー達を並べたボックス生成
        var playerList = NGUITools.AddChild(playerListRoot, pickupPlayerPanelPrefab);
        playerList.GetComponent<PickUpPlayerPanel>().Init(_mode, _width_num, 120f, 120f, players);


		int iEffect = 0;
		// Counts the players flagged for the effect, and bEffect records the flag per player
		// index.
		bool[] bEffect = new bool[players.Length];
		for(int i=0;i<players.Length;i++){
			if(players[i].effect_flag == (int)LdbGacha.DAILY_GACHA.INFO.LINEUP_PLAYER.EFFECTFLAG.ON){
				iEffect++;
				bEffect[i]=true;
			}else{
				bEffect[i]=false;
			}
		}

		// With no flagged player, the template UITexture component is destroyed, so no camera or
		// render texture is created.
		if(iEffect == 0){
			Destroy(effectTex);
		}else{
			
			List<GameObject> listEffectTex = new List<GameObject>(iEffect);
			
			var size = effectTex.transform.localScale;
			
			// One render texture, sized from the template's local scale, is shared by the template
			// and every clone, so all flagged slots show the same effect.
			RenderTexture renderTexture = new RenderTexture((int)(size.x),(int)(size.y),0,RenderTextureFormat.ARGB32);
			renderTexture.Create();
			effectTex.GetComponent<UITexture>().mainTexture = renderTexture;
			
			// The effect camera sits 1000 units along x, away from the UI, and renders the effect
			// prefab with a clear background into the texture.
			effectCamera = Instantiate(EffectCameraPrefab) as GameObject;
			effectCamera.transform.localPosition = new Vector3(1000,0,0);
			effectObject = Instantiate(EffectPrefab) as GameObject;
			effectObject.transform.parent=effectCamera.transform;
			effectObject.transform.localPosition=new Vector3(0,-0.8f,5.5f);

			effectCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.SolidColor;
			effectCamera.GetComponent<Camera>().fieldOfView = 60;
			effectCamera.GetComponent<Camera>().backgroundColor = Color.clear;
			effectCamera.GetComponent<Camera>().targetTexture = renderTexture;
			
			effectObject.transform.Find("eff_kirakiraNo27").localPosition = new Vector3(0,0.75f,1.5f);
			
			listEffectTex.Add(effectTex.gameObject);

			// The template covers the first flagged player, so iEffect - 1 clones are added under
			// uiPanel.
			for(int i=0;i<iEffect-1;i++){
				GameObject go = NGUITools.AddChild(uiPanel, effectTex.gameObject);
				go.transform.localScale=effectTex.transform.localScale;
				listEffectTex.Add(go);
			}

			// Slots follow a 4 column grid by player index: x = -180 + 120 * (i % 4) and y = 70 -
			// 120 * (i / 4), so player 5 lands at (-60, -50). oi walks the effect objects in
			// order.
			int oi = 0;
			for(int i=0;i<players.Length;i++){
				if(players[i].effect_flag == (int)LdbGacha.DAILY_GACHA.INFO.LINEUP_PLAYER.EFFECTFLAG.ON){
					listEffectTex[oi].gameObject.transform.localPosition=new Vector3((-180+120*(i%4)),(70-120*(i/4)),0);
					oi++;
				}
			}
		}



        // ポップアップサイズ調整
        this.gameObject.GetComponent<ResizePopup>().SizeToFit();

        //完了時のタッチイベント
        onTouchButton = delegate ()
        {
            // Destroying the effect camera also removes the effect parented under it. The callback
            // then gets _on_finished_param.
            if (effectCamera != null)
            {
                Destroy(effectCamera);
            }

            if(_on_finished != null) _on_finished(_on_finished_param);
        };
	}

	/// <summary>
	/// The label's position is read after each pivot change. The left arrow goes 30 units left of
	/// the position under the left pivot, and the right arrow 30 units right of the position under
	/// the right pivot. The label is left with a right pivot.
	/// </summary>
	private void SetTitle(string title){
		titleLabel.text = title;
		
		titleLabel.pivot = UIWidget.Pivot.Left;
		Vector3 pos = titleLabel.transform.localPosition;
		float x = pos.x - 30;
		titleArrowL.localPosition = new Vector3(x, titleArrowL.localPosition.y, titleArrowL.localPosition.z);
		
		titleLabel.pivot = UIWidget.Pivot.Right;
		pos = titleLabel.transform.localPosition;
		x = pos.x + 30;
		titleArrowR.localPosition = new Vector3(x, titleArrowR.localPosition.y, titleArrowR.localPosition.z);
	}

	public int GetGachaId(){
		return selectedGachaId;
	}
}
