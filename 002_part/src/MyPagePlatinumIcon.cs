/*
 * Deactivates this icon on Start unless the LdbLogin table, fetched in Awake, says the premium
 * membership login-bonus icon should show.
 */
using UnityEngine;

public class MyPagePlatinumIcon : MonoBehaviour
{
    LdbLogin _ldblogin;

    void Awake()
    {
        _ldblogin = LDBManager.Instance.GetTable<LdbLogin>();
    }

    // Use this for initialization
    void Start()
    {
        if (_ldblogin.IsShowPremiumMemberShipLoginBonusIcon() == false)
        {
            gameObject.SetActive(false);
        }
    }
}
