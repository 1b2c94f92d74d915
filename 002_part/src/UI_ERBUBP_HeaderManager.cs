/*
 * Enables the normal and full attack buttons according to the remaining BP. It fills three labels
 * by formatting their existing text with the two BP costs and a rate. Awake disables both buttons
 * so they stay off until Init supplies the BP.
 */
using UnityEngine;

public class UI_ERBUBP_HeaderManager : MonoBehaviour {
	
	public UIButton button_normal_attack;
	public UIButton button_full_attack;

    public UILabel label_1;
    public UILabel label_2;
    public UILabel label_3;

    private const int NORMAL_ATTACK_BP = 1;
    private const int FULL_ATTACK_BP = 3;

    void Awake()
    {
        //明示的にボタンを切る
        if (null != button_full_attack)
        {
            button_full_attack.isEnabled = false;
        }
        if (null != button_normal_attack)
        {
            button_normal_attack.isEnabled = false;
        }
    }

    public void Init(int _remain_bp, float _rate_for_full)
    {
        if (null != button_full_attack)
        {
            // Example: 2 BP left disables the full attack (cost 3) but enables the normal attack
            // (cost 1).
            if (_remain_bp < FULL_ATTACK_BP)
            {
                button_full_attack.isEnabled = false;
            }
            else
            {
                button_full_attack.isEnabled = true;
            }
        }

        if (null != button_normal_attack)
        {
            if (_remain_bp < NORMAL_ATTACK_BP)
            {
                button_normal_attack.isEnabled = false;
            }
            else
            {
                button_normal_attack.isEnabled = true;
            }
        }


        if (null != label_1)
        {
            // The label's current text is the format string, so it needs a {0} placeholder. Once
            // formatted, later calls leave text without a placeholder unchanged.
            label_1.text = string.Format(label_1.text, NORMAL_ATTACK_BP);
        }
        if (null != label_2)
        {
            label_2.text = string.Format(label_2.text, FULL_ATTACK_BP);
        }
        if (null != label_3)
        {
            // The rate uses the default float formatting, so 1.5 appears as "1.5".
            label_3.text = string.Format(label_3.text, _rate_for_full);
        }
    }
}
