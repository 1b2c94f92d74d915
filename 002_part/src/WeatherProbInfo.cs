/*
 * Shows a weather icon and a probability label. Init first chooses the icon's atlas from the
 * screen the icon appears on, then picks the sprite from the weather group, and finally formats
 * the probability. SetType switches the label color between the normal style and the hard style.
 */
using UnityEngine;

public class WeatherProbInfo : MonoBehaviour
{
	public UISprite wIcon;

	public UILabel probLabel;

	public UIAtlas wt_cup;

	public UIAtlas league2;

	public UIAtlas represent;

	public UIAtlas represent_match;

	public UIAtlas atlas_default;

	/// <summary>
	/// Index 0 is plain white for normal mode; index 1 is a pale yellow used when SetType receives
	/// isHard.
	/// </summary>
	private Color[] colors = new Color[]
	{
		new Color(1f, 1f, 1f, 1f),
		new Color(1f, 0.91764706f, 0.49803922f, 1f)
	};

	public void Init(int w_group_id, float w_prob, LdbWeather.GameWindow gameWindow)
	{
		this.SetWeatherIcon(w_group_id, gameWindow);
		// A negative or NaN probability leaves the label blank; otherwise it is rounded to a whole
		// number, so 42.6 shows as "43%".
		this.probLabel.text = ((!(0f <= w_prob)) ? string.Empty : (w_prob.ToString("F0") + "%"));
	}

	public void SetType(bool isHard = false)
	{
		this.probLabel.color = this.colors[(!isHard) ? 0 : 1];
	}

	private void SetWeatherIcon(int groupId, LdbWeather.GameWindow gameWindow)
	{
		// The atlas is set before the sprite name so that the name is looked up in the right
		// atlas.
		this.SetWeatherAtlas(gameWindow);
		// Group ids outside 1 to 4 keep whatever sprite name the icon already had, but it is still
		// resized.
		switch (groupId)
		{
		case 1:
			this.wIcon.spriteName = "icon_weather_sunny_S";
			break;
		case 2:
			this.wIcon.spriteName = "icon_weather_rain_S";
			break;
		case 3:
			this.wIcon.spriteName = "icon_weather_snow_S";
			break;
		case 4:
			this.wIcon.spriteName = "icon_weather_hot_S";
			break;
		}
		this.wIcon.MakePixelPerfect();
	}

	private void SetWeatherAtlas(LdbWeather.GameWindow gameWindow)
	{
		// WT_STAGE and CUP_STAGE share one atlas; any window not listed falls back to
		// atlas_default.
		switch (gameWindow)
		{
		case LdbWeather.GameWindow.WT_STAGE:
		case LdbWeather.GameWindow.CUP_STAGE:
			this.wIcon.atlas = this.wt_cup;
			break;
		case LdbWeather.GameWindow.LEAGUE_TOP:
			this.wIcon.atlas = this.league2;
			break;
		case LdbWeather.GameWindow.REPRESENT_TOP:
			this.wIcon.atlas = this.represent;
			break;
		case LdbWeather.GameWindow.REPRESENT_MATCH:
			this.wIcon.atlas = this.represent_match;
			break;
		default:
			this.wIcon.atlas = this.atlas_default;
			break;
		}
	}
}
