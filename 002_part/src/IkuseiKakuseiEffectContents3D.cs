/*
 * Holds the scene objects for a 3D effect (base and partner players in three variants, two aura
 * effects and a camera) and sizes both auras by effectScale. Each init method activates its aura,
 * sets a uniform transform scale, then scales every child particle system.
 */
using UnityEngine;

public class IkuseiKakuseiEffectContents3D : MonoBehaviour
{
	public UnityEngine.GameObject	basePlayer;
	public UnityEngine.GameObject	basePlayerHCO;
	public UnityEngine.GameObject	basePlayerEX;		//EXユニフォーム専用

	public GameObject[] 	partnerPlayers;
	public GameObject[] 	partnerPlayersHCO;
	public GameObject[] 	partnerPlayersEX;	//EXユニフォーム専用
	public GameObject		auraEffect;				//育成アウラを拡大、縮小
	public GameObject		oneShotAuraEffect;		//育成アウラを拡大、縮小
	public GameObject		camera3D;
    public float            effectScale;

    /// <summary>
    /// 育成アウラのパーティクルシステムの初期化（開始速度とサイズで拡大、縮小）
    /// </summary>
    public void	InitAuraEffect()
    {
        auraEffect.SetActive(true);

        auraEffect.transform.localScale = new Vector3(effectScale, effectScale, effectScale);
		ParticleSystem[] particleLst 	= auraEffect.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem ps in particleLst)
		{
			// Start values are multiplied in place, so repeated calls compound: with effectScale
			// 2, a second call leaves them at four times the authored values.
			ps.startSpeed 	*= (effectScale);
			ps.startSize 	*= (effectScale);
		}
	}

	public void	InitOneShotAuraEffect()
	{
		oneShotAuraEffect.SetActive(true);
		
		oneShotAuraEffect.transform.localScale = new Vector3(effectScale, effectScale, effectScale);
		ParticleSystem[] particleLst 	= oneShotAuraEffect.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem ps in particleLst)
		{
			ps.startSpeed 	*= (effectScale);
			ps.startSize 	*= (effectScale);
		}
	}
}
