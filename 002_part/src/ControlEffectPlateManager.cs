/*
 * Plays the effect shown when a controller skill fires. StartAnimation restarts the team-specific
 * clip on this object's Animation, puts the matching text image on the _string sprite, colors the
 * _plate sprite and shows _panel. It then starts _waitAnimationEnd, which yields each frame until
 * that clip stops. mTargetSprite is the shared state: StartAnimation sets it, Update marks it
 * changed on every frame while it is set, and Initialize (run from Start) clears it and hides
 * _panel. Each call for either team dismisses tacticsSprite first, so a skill that fires during a
 * running effect replaces the earlier one.
 */
using UnityEngine;
using System.Collections;

public class ControlEffectPlateManager : MonoBehaviour {
   	public GameObject[] sprite_tbl;
    public GameObject _panel;    
	public GameObject _plate;
    public GameObject _string;
    public TacticsSprite tacticsSprite = null;

    /// <summary>
    /// Set by StartAnimation and cleared only by Initialize; while it is non-null, Update flags it
    /// for redraw.
    /// </summary>
    private UISprite mTargetSprite;
    /// <summary>
    /// Text image names. For MY_TEAM the index is skill_id itself; for RIVAL_TEAM it comes from the
    /// switch remap. Some names appear at more than one index (indices 1 and 3 hold the same name,
    /// and so do 2 and 6).
    /// </summary>
    private readonly string[] STRING_IMAGE_NAME_TABLE = new string[]
    {
        "game_text_cont08",
        "game_text_cont09",
        "game_text_cont10",
        "game_text_cont09",
        "game_text_cont11",
        "game_text_cont13",
        "game_text_cont10",
        "game_text_cont11",
        "game_text_cont12",
        "game_text_cont12"
    };

    public GameObject HCOButtonSprite = null;

	void Start () {
        Initialize();
	}

    public void Initialize()
    {
        StopAnimationEvent();
        _panel.SetActive(false);
    }

    private void StopAnimationEvent()
    {
        mTargetSprite = null;
    }

    void Update()
    {
        // Keeps the NGUI sprite marked as changed on every frame, not only right after its name is
        // set in StartAnimation.
        if (null != mTargetSprite)
        {
            mTargetSprite.MarkAsChanged();
        }
    }

    /// <summary>
    /// コントローラー発動演出のアニメーションを開始する
    /// </summary>
    /// <param name="skill_id">スキルＩＤ</param>
    /// <param name="team_side">自軍か相手軍か</param>
	public void StartAnimation( int skill_id, LANTEBEX.TEAM_SIDE team_side )
	{
        if (team_side == LANTEBEX.TEAM_SIDE.MY_TEAM)
		{
            StopCoroutine("_waitAnimationEnd");

            //前回スキル演出が終わる前に、新たなアニメーションを呼ばれる場合
            //（戦闘一瞬に二つ又は二つ以上のコントローラースキルは発動する時）
            //前回のアニメーションをやめさせる
            tacticsSprite.Dismiss();

            // The HCO button's child "Panel" is hidden only while that button's own animation is
            // still playing.
            if (HCOButtonSprite.GetComponent<Animation>().isPlaying)
            {
                HCOButtonSprite.transform.Find("Panel").gameObject.SetActive(false);
            }
            // Calling Stop before Play rewinds the clip, so a repeated call restarts it from its
            // first frame instead of letting it carry on.
            this.GetComponent<Animation>().Stop("ControllerEffect_myTeam");
            this.GetComponent<Animation>().Play("ControllerEffect_myTeam");
		}
        else if (team_side == LANTEBEX.TEAM_SIDE.RIVAL_TEAM)
        {
            StopCoroutine("_waitAnimationEnd");

            //前回スキル演出が終わる前に、新たなアニメーションを呼ばれる場合
            //（戦闘一瞬に二つ又は二つ以上のコントローラースキルは発動する時）
            //前回のアニメーションをやめさせる
            tacticsSprite.Dismiss();

    		this.GetComponent<Animation>().Stop("ControllerEffect_enemy");
    		this.GetComponent<Animation>().Play("ControllerEffect_enemy");
        }

        //テキスト情報を伝送する
        if (team_side == LANTEBEX.TEAM_SIDE.MY_TEAM)
        {
            mTargetSprite = _string.GetComponent<UISprite>();
            // For MY_TEAM, skill_id indexes the table directly, so it must be -1 or in 0..9; any
            // other value throws IndexOutOfRangeException.
            mTargetSprite.spriteName = (skill_id == -1) ? "game_text_cont_senjyutukaijyo 2" : STRING_IMAGE_NAME_TABLE[skill_id];
            mTargetSprite.MakePixelPerfect();
            _panel.SetActive(true);
        }
        else if (team_side == LANTEBEX.TEAM_SIDE.RIVAL_TEAM)
        {
            // Remaps the rival skill_id to a table index: 1 gives 3, 2 gives 8, 3 gives 7, 4 gives
            // 2, and any other value, including -1, keeps 0. For example, skill_id 2 gives index
            // 8, which is "game_text_cont12".
            int spriteName = 0;
            switch (skill_id)
            {
                case 1:
                    {
                        spriteName = 3;
                    }
                    break;
                case 2:
                    {
                        spriteName = 8;
                    }
                    break;
                case 3:
                    {
                        spriteName = 7;
                    }
                    break;
                case 4:
                    {
                        spriteName = 2;
                    }
                    break;
            }

            mTargetSprite = _string.GetComponent<UISprite>();
            mTargetSprite.spriteName = (skill_id == -1) ? "game_text_cont_senjyutukaijyo 2" : STRING_IMAGE_NAME_TABLE[spriteName];
            mTargetSprite.MakePixelPerfect();
            _panel.SetActive(true);
        }
        
        //もし戦術が解除だとしたら、赤じゃなく白に変わる
        if (skill_id == -1)
        {
            _plate.GetComponent<UISprite>().color = Color.white;
        }
        //自軍的な戦術だとしたら、青になる
        else if (team_side == LANTEBEX.TEAM_SIDE.MY_TEAM)
        {
            // Color takes 0..1 channels, so the 0..255 values are divided by 255; for example,
            // 168/255f is about 0.659.
            _plate.GetComponent<UISprite>().color = new Color(0, 168 / 255f, 255 / 255f);
        }
        //相手的な戦術だとしたら、赤になる
        else if (team_side == LANTEBEX.TEAM_SIDE.RIVAL_TEAM)
        {
            _plate.GetComponent<UISprite>().color = new Color(210 / 255f, 0, 0);
        }

        // Started on every call, even for a team_side that matched neither branch; in that case
        // neither loop runs and the coroutine ends at once.
        StartCoroutine(_waitAnimationEnd(skill_id, team_side));
	}

    /// <summary>
    /// アニメーションを判断する
    /// </summary>
    private IEnumerator _waitAnimationEnd(int skill_id, LANTEBEX.TEAM_SIDE team_side)
    {
        Animation anim = this.GetComponent<Animation>();

        //自軍的な戦術だとしたら、ターゲットアニメーションをまだ終わらないかを判断する
        if (team_side == LANTEBEX.TEAM_SIDE.MY_TEAM)
        {
            // Checks once per frame and finishes on the first frame the clip is no longer playing.
            while (anim.IsPlaying("ControllerEffect_myTeam"))
            {
                yield return null;
            }
        }
        //相手的な戦術だとしたら、ターゲットアニメーションをまだ終わらないかを判断する
        else if (team_side == LANTEBEX.TEAM_SIDE.RIVAL_TEAM)
        {
            while (anim.IsPlaying("ControllerEffect_enemy"))
            {
                yield return null;
            }
        }
    }
}
