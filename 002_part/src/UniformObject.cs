/*
 * Shows a uniform on a player model under this object. The first call creates the model at scale
 * 350 and attaches the head for uniformPlayerId; later calls reuse that model and head. Every call
 * retextures it with the home texture for the player's skin color, the uniform number and the
 * color. If the player asset is not found, the texture is left unchanged.
 */
using UnityEngine;

public class UniformObject : MonoBehaviour
{
    private GameObject homeUniform;

    public void SetUniform(PlayerModelTextureManager pmtm, int uniformPlayerId, int uniformNumber, int uniformColor)
    {
        // Created only once, so a later uniformPlayerId changes only the skin color used for the
        // texture, not the head.
        if(homeUniform == null)
        {
            homeUniform = ModelManager.Instance.CreatePlayer(gameObject, new Vector3(0, 0, 0), new Vector3(350,350,1));
            PlayerModelHeadManager.Instance.AttachHeadToModelManager(homeUniform, uniformPlayerId);
        }

        PlayerMasterAsset pma = PlayerMasterManager.Instance.Get( uniformPlayerId );
        if( pma != null )
        {
            // uniformColor is cast straight to E_COLOR_TYPE, so it must be a value of that enum.
            Texture2D tex = pmtm.GetTexture( false, pma.skincolor_id, uniformNumber, PlayerModelTextureConfigManager.E_HOME_OR_AWAY.HOME, (PlayerModelTextureConfigManager.E_COLOR_TYPE)uniformColor);
            ModelManager.Instance.ChangeTexture(homeUniform, tex);
        }
    }
}
