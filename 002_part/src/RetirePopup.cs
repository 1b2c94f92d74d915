/*
 * Confirmation popup for retiring. Awake fills the reward labels from LdbGame and adds a weather
 * bonus line when the bonus is positive. Init sets which object and method receive the answer. The
 * yes and no handlers, with Escape counting as no, send true or false once and then destroy the
 * popup.
 */
using UnityEngine;

public class RetirePopup : MonoBehaviour
{
    public UILabel expNum;
    public UILabel coinNum;
    public UILabel weatherExpNum;
    public UILabel weatherCoinNum;
    private GameObject target;
    private string functionName;
    /// <summary>
    /// Set by whichever handler runs first, so a repeated tap or Escape sends no second answer and
    /// does not destroy the popup twice.
    /// </summary>
    private bool is_decided = false;

    private void Awake()
    {
		if(LDBManager.Instance)
		{
			LdbGame ldb=LDBManager.Instance.GetTable<LdbGame>();
			expNum.text = ldb.win_exp.ToString();
            coinNum.text = ldb.win_money.ToString();
            float temp_win_exp = (float)ldb.win_exp;
            int calc_exp = 0;
            LdbWeather.WeatherInfo w = ldb.WeatherInfomation;
            // The boost is a percentage where 100 means no bonus, so only the part above 100 is
            // added. Example: win_exp 200 with club_exp_boost_per 150 gives 200 * 0.5 = 100, shown
            // as "+100". A boost of 100 or less gives zero or less, so the weather label stays as
            // it is.
            calc_exp = Mathf.RoundToInt(temp_win_exp * (((float)w.club_exp_boost_per - 100.0f) * 0.01f));
            int calc_money = Mathf.RoundToInt(ldb.win_money * ((float)(ldb.WeatherInfomation.getcoin_boost_per - 100) * 0.01f));
			if(calc_exp > 0)
			{
				weatherExpNum.text = "[FFFF00]+" + calc_exp.ToString();
			}
			if(calc_money > 0)
			{
                weatherCoinNum.text = "[FFFF00]+" + calc_money.ToString();
			}
		}
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            TouchNoButton();
        }
    }

    /// <summary>
    /// Must be called before a button is touched; otherwise target is null, no answer is sent and
    /// the popup is only destroyed.
    /// </summary>
    public void Init(GameObject _target, string _functionName)
    {
        target = _target;
        functionName = _functionName;
    }

    private void TouchYesButton()
    {
        if (is_decided)
        {
            return;
        }
        is_decided = true;
        if (target != null)
        {
            // The method named by functionName gets a single bool argument. DontRequireReceiver
            // keeps a missing method from raising an error.
            target.SendMessage(functionName, true, SendMessageOptions.DontRequireReceiver);
            target = null;
        }
        Destroy(gameObject);
    }

    private void TouchNoButton()
    {
        if (is_decided)
        {
            return;
        }
        is_decided = true;
        if (target != null)
        {
            target.SendMessage(functionName, false, SendMessageOptions.DontRequireReceiver);
            target = null;
        }
        Destroy(gameObject);
    }
}
