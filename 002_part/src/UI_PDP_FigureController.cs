/*
 * Builds a 3D player model or figure under this object for UI display, gives it textures and a
 * head, and reveals it once face textures are loaded. Init looks up skin colour and master id from
 * a player id and uses the user's uniform with HOME colours, while InitFromPlayerMasterId takes
 * the id as the master id and takes uniform and home/away as arguments. Both create the model
 * hidden, either at alpha 0 or inactive, then start WaitTexLoaded, which polls the head manager
 * each frame before fading in or activating. The last created model is kept in model_texture,
 * which GetModelRootObject reads. SPONSOR_FIGURE and COACH_FIGURE have no case in either switch,
 * so for them no model is created and null is returned.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UI_PDP_FigureController : MonoBehaviour 
{
    public enum E_KIND
    {
        PLAYER = 0,
        PLAYER_FIGURE_WITH_BASE = 1,    // VS_CpuMasterDataList_00 で登場するモデル.
        PLAYER_FIGURE = 2,              // PDP の 台座無し.
        SPONSOR_FIGURE = 3,             // スポンサー.
        COACH_FIGURE = 4,               // コーチ.
    }

    /// <summary>
    /// Set to null at the start of each Init call and then to the new model; the earlier model is
    /// not destroyed here.
    /// </summary>
    public GameObject model_texture;

    void Start () 
    {
	
	}

	// Update is called once per frame
	void Update () 
    {
	
	}

    /// <summary>
    /// With _is_use_master_id set, the call is handed to InitFromPlayerMasterId with the user's
    /// uniform, HOME colours and _is_gk. _is_alpha_appear is not forwarded, so that path takes its
    /// default of true and fades in, at z -1.
    /// </summary>
    public GameObject Init(long _player_id, E_KIND _kind, Vector3 _size, bool _is_use_master_id = false, bool _is_gk = false, bool _is_alpha_appear = true)
    {
        LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();
        if (_is_use_master_id)
        {
            return InitFromPlayerMasterId(_player_id, _kind, ldb_user.Uniform, PlayerModelTextureConfigManager.E_HOME_OR_AWAY.HOME,  _size, _is_gk);
        }

        // GK かどうか.
        bool is_gk = _is_gk;

        // ユーザーのユニフォームID.
        int uniform_preset_id = ldb_user.Uniform;

        // 選手の肌色.
        int skin_color = Convert.ToInt32(UI_get_comm_datas.get_player_data(_player_id, UI_get_comm_datas.PLAYER_DATA_INDEX.SKIN_COLOR, false, false));

        // キャラのユニフォーム色.
        PlayerModelTextureConfigManager.E_HOME_OR_AWAY home_or_away = PlayerModelTextureConfigManager.E_HOME_OR_AWAY.HOME;

        PlayerModelTextureManager model_texture_manager = GetComponent<PlayerModelTextureManager>();

        model_texture = null;
        Texture2D[] texture = null;
        Texture2D texture_single = null;
        // The master asset only gates the motion and pedestal calls in the two figure cases;
        // PLAYER ignores it.
        int master_id = UI_get_comm_datas.GetMasterId(_player_id);
        PlayerMasterAsset player_master_asset = PlayerMasterManager.Instance.Get(master_id);
        switch (_kind)
        {
        // PLAYER uses one texture from GetTexture and CreatePlayer, with no master id involved.
        case E_KIND.PLAYER:
            if (null != model_texture_manager)
            {
                texture_single = model_texture_manager.GetTexture(is_gk, skin_color, uniform_preset_id, home_or_away);
            }
            model_texture = ModelManager.Instance.CreatePlayer(gameObject, new Vector3(0f, 0f, -1f), _size);
            if (null != model_texture)
            {
                // Hiding happens before texturing: TweenAlpha with duration 0 sets alpha to 0 at
                // once so WaitTexLoaded can fade to 1; otherwise the object is deactivated and
                // WaitTexLoaded reactivates it. The same pattern repeats in every case.
                if (true == _is_alpha_appear)
                {
                    TweenAlpha.Begin(model_texture, 0f, 0f);
                }
                else
                {
                    model_texture.SetActive(false);
                }
                ModelManager.Instance.ChangeTexture(model_texture, texture_single);
            }
            break;

        // The figure kinds fetch an array of textures that also depends on master id, and set the
        // pedestal texture from the player's rarity cast to byte.
        case E_KIND.PLAYER_FIGURE_WITH_BASE:
            if (null != model_texture_manager)
            {
                texture = model_texture_manager.GetTextures(is_gk, skin_color, uniform_preset_id, home_or_away, master_id);
            }
            model_texture = ModelManager.Instance.CreatePlayerFigure(gameObject, new Vector3(0f, 0f, -1f), _size, master_id);
            if (null != model_texture)
            {
                if (true == _is_alpha_appear)
                {
                    TweenAlpha.Begin(model_texture, 0f, 0f);
                }
                else
                {
                    model_texture.SetActive(false);
                }
                ModelManager.Instance.ChangeTextures(model_texture, texture);

                if (null != player_master_asset)
                {
                    ModelManager.Instance.SetPlayerFigureMotion(model_texture, master_id, false);
                    ModelManager.Instance.ChangePedestalTexture(model_texture, (byte)UI_PDP_Utils.GetPlayerRarity(master_id));
                }
            }
            break;

        case E_KIND.PLAYER_FIGURE:
            if (null != model_texture_manager)
            {
                texture = model_texture_manager.GetTextures(is_gk, skin_color, uniform_preset_id, home_or_away, master_id);
            }
            model_texture = ModelManager.Instance.CreatePlayerFigure_WithOutBase(gameObject, new Vector3(0f, 0f, -1f), _size, master_id);
            if (null != model_texture)
            {
                if (true == _is_alpha_appear)
                {
                    TweenAlpha.Begin(model_texture, 0f, 0f);
                }
                else
                {
                    model_texture.SetActive(false);
                }
                ModelManager.Instance.ChangeTextures(model_texture, texture);

                if (null != player_master_asset)
                {
                    ModelManager.Instance.SetPlayerFigureMotion(model_texture, master_id, false);
                    ModelManager.Instance.ChangePedestalTexture(model_texture, (byte)UI_PDP_Utils.GetPlayerRarity(master_id));
                }
            }
            break;
        }

        // Runs after the switch for every kind, with whatever model_texture holds, including null
        // for kinds with no case.
        PlayerModelHeadManager.Instance.AttachHeadToModelManager(model_texture, master_id);

        // The coroutine runs on this MonoBehaviour, so it stops if this object is disabled or
        // destroyed before the face textures load.
        StartCoroutine(WaitTexLoaded(model_texture, _is_alpha_appear));

        return model_texture;
    }

    /// <summary>
    /// _player_id is used directly as the master id, cast to int, for textures, creation, motion,
    /// pedestal and head; _z sets the model's depth in place of the fixed -1.
    /// </summary>
    public GameObject InitFromPlayerMasterId(long _player_id, E_KIND _kind, int _uniform_preset_id, PlayerModelTextureConfigManager.E_HOME_OR_AWAY _home_or_away, Vector3 _size, bool _is_gk = false, bool _is_alpha_appear = true, float _z = -1f)
    {
        // GK かどうか.
        bool is_gk = _is_gk;

        // ユーザーのユニフォームID.
        int uniform_preset_id = _uniform_preset_id;

        // 選手の肌色.
        int skin_color = Convert.ToInt32(UI_get_comm_datas.get_player_data(_player_id, UI_get_comm_datas.PLAYER_DATA_INDEX.SKIN_COLOR,true, false));

        // キャラのユニフォーム色.
        PlayerModelTextureConfigManager.E_HOME_OR_AWAY home_or_away = _home_or_away;

        PlayerModelTextureManager model_texture_manager = GetComponent<PlayerModelTextureManager>();

        model_texture = null;
        Texture2D[] texture = null;
        Texture2D texture_single = null;
        switch (_kind)
        {
        case E_KIND.PLAYER:
            if (null != model_texture_manager)
            {
                texture_single = model_texture_manager.GetTexture(is_gk, skin_color, uniform_preset_id, home_or_away);
            }
            model_texture = ModelManager.Instance.CreatePlayer(gameObject, new Vector3(0f, 0f, _z), _size);
            if (null != model_texture)
            {
                if (true == _is_alpha_appear)
                {
                    TweenAlpha.Begin(model_texture, 0f, 0f);
                }
                else
                {
                    model_texture.SetActive(false);
                }
                ModelManager.Instance.ChangeTexture(model_texture, texture_single);
            }
            break;

        case E_KIND.PLAYER_FIGURE_WITH_BASE:
            if (null != model_texture_manager)
            {
                texture = model_texture_manager.GetTextures(is_gk, skin_color, uniform_preset_id, home_or_away, (int)_player_id);
            }
            model_texture = ModelManager.Instance.CreatePlayerFigure(gameObject, new Vector3(0f, 0f, _z), _size, (int)_player_id);
            if (null != model_texture)
            {
                if (true == _is_alpha_appear)
                {
                    TweenAlpha.Begin(model_texture, 0f, 0f);
                }
                else
                {
                    model_texture.SetActive(false);
                }
                ModelManager.Instance.ChangeTextures(model_texture, texture);
                ModelManager.Instance.SetPlayerFigureMotion(model_texture, (int)_player_id, false);
                ModelManager.Instance.ChangePedestalTexture(model_texture, (int)_player_id);
            }
            break;

        // This case sets motion but no pedestal texture, and neither figure case here checks for a
        // master asset first.
        case E_KIND.PLAYER_FIGURE:
            if (null != model_texture_manager)
            {
                texture = model_texture_manager.GetTextures(is_gk, skin_color, uniform_preset_id, home_or_away, (int)_player_id);
            }
            model_texture = ModelManager.Instance.CreatePlayerFigure_WithOutBase(gameObject, new Vector3(0f, 0f, _z), _size, (int)_player_id);
            if (null != model_texture)
            {
                if (true == _is_alpha_appear)
                {
                    TweenAlpha.Begin(model_texture, 0f, 0f);
                }
                else
                {
                    model_texture.SetActive(false);
                }
                ModelManager.Instance.ChangeTextures(model_texture, texture);
                ModelManager.Instance.SetPlayerFigureMotion(model_texture, (int)_player_id, false);
            }
            break;
        }

        PlayerModelHeadManager.Instance.AttachHeadToModelManager(model_texture, (int)_player_id);

        StartCoroutine(WaitTexLoaded(model_texture, _is_alpha_appear));

        return model_texture;
    }

    /// <summary>
    /// Waits on the head manager's shared face-texture flag, not on this model in particular,
    /// checking once per frame until it turns true.
    /// </summary>
    private IEnumerator WaitTexLoaded(GameObject go_player_figure, bool _is_alpha_appear = true)
    {
        while (false == PlayerModelHeadManager.Instance.IsFaceTextureLoaded())
        {
            yield return null;
        }

        // Checked again because creation may have returned null or the model may have been
        // destroyed while waiting.
        if (null != go_player_figure)
        {
            if (true == _is_alpha_appear)
            {
                // Fades from the alpha 0 set at creation up to 1 over 0.1 seconds.
                TweenAlpha.Begin(go_player_figure, 0.1f, 1f);
            }
            else
            {
                go_player_figure.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Returns null until an Init call has created a model.
    /// </summary>
    public GameObject GetModelRootObject()
    {
        GameObject ret = null;
        if (null != model_texture)
        {
            ret = ModelManager.Instance.GetModelRootObject(model_texture);
        }

        return ret;
    }

    /// <summary>
    /// Loads the event-model asset bundle for the given version, waits a frame at a time until it
    /// is loaded, creates the named model at z -1 and poses it at the given animation frame, then
    /// unloads the bundle. The created model is not stored in model_texture.
    /// </summary>
    private IEnumerator WaitEventModelLoaded(Vector3 _size, string model_name, string anim_name, int anim_frame, int ab_version) 
    {
        LoadABEventModel.Instance.LoadAB(ab_version);

        while (false == LoadABEventModel.Instance.IsLoaded)
        {
            yield return null;
        }

        GameObject model_tex = ModelManager.Instance.CreateEventModel(gameObject, new Vector3(0f, 0f, -1f), _size, LoadABEventModel.Instance.GetModel(model_name));
        ModelManager.Instance.SetPose(model_tex, anim_name, anim_frame);

        LoadABEventModel.Instance.UnloadAB();
    }
}
