/*
 * Base class for gacha UI parts. Every hook is virtual and either does nothing or returns a
 * default, so a subclass overrides only what it needs and fills gacha_data, secondary_data and the
 * flags that the read-only properties expose.
 */
using UnityEngine;

/// <summary>
/// ガチャのUI関連の基底クラス。
/// </summary>
public class GachaUiBase : MonoBehaviour
{
    protected bool is_init = false;
    protected bool is_multi = false;

	protected LdbGacha.Gacha gacha_data;
    protected bool is_secondary = false;
    protected LdbGacha.Gacha secondary_data;

    /// <summary>ガチャの初期化をできているか</summary>
    public bool IsInit { get { return is_init; } }
    /// <summary>マルチガチャでの参照か</summary>
    public bool IsMulti { get { return is_multi; } set { is_multi = value; } }
    /// <summary>ガチャのデータを取得</summary>
    public LdbGacha.Gacha GachaData { get { return gacha_data; } }

    /// <summary>補充ガチャで呼ばれているか</summary>
    public bool IsSecondary { get { return is_secondary; } }
    /// <summary>補充ガチャのデータを取得</summary>
    public LdbGacha.Gacha SecondaryData { get { return secondary_data; } }

    virtual public void LoadResources( LdbGacha.Gacha _gacha_data )
    {}

    virtual public void LoadResources( LdbGacha.Gacha _gacha_data, LdbGacha.Gacha _secondary_data )
    {}

    /// <summary>追加リソースのロードが完了しているか</summary>
    virtual public bool IsLoadedResources()
    {
        // Defaults to loaded, so a caller waiting on this proceeds at once unless a subclass
        // overrides it.
        return true;
    }

	virtual public void Init( GachaTop _gacha_top )
    {}

    virtual public bool CanMulti()
    {
        // Multi use is refused unless a subclass allows it.
        return false;
    }
}
