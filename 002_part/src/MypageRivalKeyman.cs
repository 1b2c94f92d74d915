/*
 * Builds a player figure for the given id under this object at scale 200. It applies the master
 * data's textures with home colors, then sets a pedestal texture, a motion and a head, and finally
 * releases the head manager.
 */
using UnityEngine;

public class MypageRivalKeyman : MonoBehaviour {

	private void SetRivalKeyman(int keymanId)
	{
		var keymanFigure = ModelManager.Instance.CreatePlayerFigure(gameObject, Vector3.zero, new Vector3(200f, 200f, 1f), keymanId);
		PlayerMasterAsset master = PlayerMasterManager.Instance.Get(keymanId);
		PlayerModelTextureManager modelTextureManager = GetComponent<PlayerModelTextureManager>();
		Texture2D[] textures = modelTextureManager.GetTextures(master.position == 0, master.skincolor_id, master.org_team_uniform_color, PlayerModelTextureConfigManager.E_HOME_OR_AWAY.HOME, keymanId);
		ModelManager.Instance.ChangeTextures(keymanFigure, textures);
		// A rarity of 0 or below is raised to 1 for the pedestal.
		ModelManager.Instance.ChangePedestalTexture(keymanFigure, (byte)(master.rarity > 0 ? master.rarity : 1));
		ModelManager.Instance.SetPlayerFigureMotion(keymanFigure, keymanId, false);
		PlayerModelHeadManager.Instance.AttachHeadToModelManager(keymanFigure, keymanId);
		PlayerModelHeadManager.Instance.Release();
	}
}
