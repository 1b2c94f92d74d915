using UnityEngine;

/// <summary>
/// This script makes it possible to change the colors of multiple widgets at once.
/// All widgets below the tween target are tinted with the pressed color while the button is held.
/// </summary>

public class UIButtonColorInChildren : MonoBehaviour
{
	/// <summary>
	/// The object where we want to play tweens. Will be taken automatically from the same game object if left empty.
	/// </summary>
	public GameObject tweenTarget;

	/// <summary>
	/// Color applied when the button is pressed.
	/// </summary>
	public Color pressed = Color.grey;

	/// <summary>
	/// Duration of the tween, in seconds.
	/// </summary>
	public float duration = 0.2f;

	/// <summary>
	/// Set once Init has cached the widget colors; OnPress and ReInit clear it to force a fresh
	/// cache on the next Start.
	/// </summary>
	protected bool mStarted = false;

	private Color[] colors;
	private UIWidget[] widgets;

    private bool paused = false;

	public Color[] Colors {
		get{
			return colors;
		}
	}

	public UIWidget[] Widgets {
		get{
			return widgets;
		}
	}

	/// <summary>
	/// Cache the default color.
	/// </summary>
	
	void Start ()
	{
		// Start may be called directly from OnPress and ReInit, so the flag keeps an unchanged
		// cache from being rebuilt twice.
		if (!mStarted) {		
			Init();
			mStarted = true;
		}
	}

	void OnDisable()
	{
		if (mStarted && tweenTarget != null)
		{
			TweenColor[] tweens = tweenTarget.GetComponentsInChildren<TweenColor>();
			// Tween colors are restored only when their count matches the cached color count;
			// each tween is taken from its own cached widget.
			if (tweens != null && tweens.Length == colors.Length)
			{
				for (int i = 0 ; i < widgets.Length ; ++i)
				{
					TweenColor tween = widgets[i].GetComponent<TweenColor>();
					if (tween == null || colors[i] == Color.clear)
						continue;
					tween.color = colors[i];
					tween.enabled = false;
				}
			}
		}
	}

	protected void Init ()
	{
		if (tweenTarget == null)
			tweenTarget = this.gameObject;

		// Inactive children are included so the widget list and color array keep the same length
		// and order as the count check in OnPress.
		widgets = tweenTarget.GetComponentsInChildren<UIWidget>(true);
		colors = new Color[widgets.Length];

		for (int i = 0 ; i < widgets.Length ; ++i)
		{
			var tween = widgets [i].GetComponent<TweenColor>();
			var tweenAlpha = widgets [i].GetComponent<TweenAlpha>();
			if ((tween != null && tween.enabled) || (tweenAlpha != null && tweenAlpha.enabled)) {
				// Color.clear marks widgets already driven by their own color or alpha tween;
				// every tint loop skips them.
				colors [i] = Color.clear;
			} else {
				colors [i] = widgets [i].color;
			}
		}
	}

	/// <summary>
	/// Apply the button state.
	/// </summary>

	public virtual void OnPress (bool isPressed)
	{
        if (enabled && !paused)
        {
			// A change in the number of child widgets since caching means the indexes no longer
			// line up, so the cache is rebuilt before tinting.
			if(tweenTarget.GetComponentsInChildren<UIWidget>(true).Length != colors.Length)
			{
	        	mStarted = false;
			}
            
			if(!mStarted)
			{
				Start();
			}
			
            for (int i = 0; i < widgets.Length; ++i)
            {
				
               	if(colors[i] == Color.clear){
						continue;
				}

				Color c = colors [i];
                if (isPressed)
                {
					// Each channel is multiplied, so white (1,1,1,1) pressed with grey
					// (0.5,0.5,0.5,1) becomes (0.5,0.5,0.5,1).
					c.r *= pressed.r;
					c.g *= pressed.g;
					c.b *= pressed.b;
					c.a *= pressed.a;
                } 
				TweenColor.Begin(widgets[i].gameObject, duration, c);
            }
        }
	}

	public void ReInit()
	{
		mStarted = false;
		Start();
	}


  /// <summary>
  /// Apply the button state.
  /// </summary>
    public void SetPressedColor()
    {
        for (int i = 0; i < widgets.Length; ++i)
        {
			if(colors[i] == Color.clear){
				continue;
			}
			
			Color c = colors [i];
			c.r *= pressed.r;
			c.g *= pressed.g;
			c.b *= pressed.b;
			c.a *= pressed.a;
			widgets[i].color = c;

        }
    }

    public void SetDefaultColor()
    {
        for (int i = 0; i < widgets.Length; ++i)
        {
          if(colors[i] == Color.clear){
						continue;
				}
				widgets[i].color = colors[i];
        }
    }




    public void Pause(bool _pause)
    {
        paused = _pause;
    }
}
