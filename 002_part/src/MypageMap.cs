/*
 * Shows the world tour map for one region and can place a nation marker on it. Start calls
 * Initialize, which uses id 2. SetMapFrom turns a nation id into a region index through
 * getAreaFrom, then into a sprite sized to its atlas entry. SetIndicatorFrom spawns the marker
 * prefab under this object at the position getIndicatorPositionFrom gives for that nation.
 */
using UnityEngine;

public class MypageMap : MonoBehaviour
{
	/// <summary>
	/// These values are the ids passed to getAreaFrom and getIndicatorPositionFrom; for example,
	/// ids 0 to 10 fall in region 0 and 11 to 13 in region 1.
	/// </summary>
	private enum Nation
	{
		FRANCE = 0,
		ITALY = 1,
		SPAIN = 2,
		ENGLAND = 3,
		NETHER_LAND = 4,
		GERMANY = 5,
		PORTUGAL = 6,
		BELGIUM = 7,
		AUSTRIA = 8,
		TURKEY = 9,
		RUSSIA = 10,
		SOUTH_AFRICA = 11,
		MOROCCO = 12,
		EGYPT = 13,
		JAPAN = 14,
		QATAR = 15,
		AUSTRALIA = 16,
		USA = 17,
		MEXICO = 18,
		ARGENTINA = 19,
		URUGUAY = 20,
		BRAZIL = 21
	}

	private const int INVALID = -1;

	private const int EURO = 0;

	private const int AFRICA = 1;

	private const int EAST_ASIA = 2;

	private const int WEST_ASIA = 3;

	private const int OSEANIA = 4;

	private const int NORTH_AMERICA = 5;

	private const int SOUTH_AMERICA = 6;

	public GameObject indicatorPrefab;

	private UISprite map;

	/// <summary>
	/// Indexed by the region numbers 0 to 6 that getAreaFrom returns.
	/// </summary>
	private string[] spriteName = new string[7] { "euro", "afrika", "asia", "mid_east", "oceania", "northamerica", "southamerica" };

	/// <summary>
	/// Map image size, used to move marker offsets from a top-left origin to the image center.
	/// </summary>
	private Vector3 imgSize = new Vector3(302f, 278f, 0f);

	private void Awake()
	{
		map = base.transform.Find("Map").GetComponent<UISprite>();
	}

	private void Start()
	{
		Initialize();
	}

	private void Initialize()
	{
		// Id 2 maps to region 0, so the sprite becomes mypage_worldtour_map_euro.
		int id = 2;
		SetMapFrom(id);
	}

	private void SetMapFrom(int id)
	{
		int index = getAreaFrom(id);
		map.spriteName = "mypage_worldtour_map_" + spriteName[index];
		float width = map.GetAtlasSprite().inner.width;
		float height = map.GetAtlasSprite().inner.height;
		// Setting the scale to the atlas entry's inner size makes the sprite draw at its source
		// size.
		map.transform.localScale = new Vector3(width, height, 1f);
	}

	private void SetIndicatorFrom(int id)
	{
		GameObject gameObject = Object.Instantiate(indicatorPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		// Assigning parent keeps the world transform, so the local scale is reset to one
		// afterwards.
		gameObject.transform.parent = base.transform;
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.localPosition = getIndicatorPositionFrom(id);
	}

	/// <summary>
	/// Maps a nation id to a region by upper bounds: 10 or less gives 0, 11 to 13 gives 1, 14 gives
	/// 2, 15 gives 3, 16 gives 4, 17 to 18 gives 5, 19 to 21 gives 6, and anything above 21 gives
	/// -1.
	/// </summary>
	private int getAreaFrom(int id)
	{
		int result = -1;
		if (id <= 10)
		{
			result = 0;
		}
		else if (id <= 13)
		{
			result = 1;
		}
		else if (id <= 14)
		{
			result = 2;
		}
		else if (id <= 15)
		{
			result = 3;
		}
		else if (id <= 16)
		{
			result = 4;
		}
		else if (id <= 18)
		{
			result = 5;
		}
		else if (id <= 21)
		{
			result = 6;
		}
		return result;
	}

	private Vector3 getIndicatorPositionFrom(int id)
	{
		Vector3 zero = Vector3.zero;
		switch ((Nation)id)
		{
		case Nation.FRANCE:
			zero = new Vector3(71f, -155f, 0f);
			break;
		case Nation.ITALY:
			zero = new Vector3(101f, -169f, 0f);
			break;
		case Nation.SPAIN:
			zero = new Vector3(53f, -179f, 0f);
			break;
		case Nation.ENGLAND:
			zero = new Vector3(57f, -129f, 0f);
			break;
		case Nation.NETHER_LAND:
			zero = new Vector3(81f, -133f, 0f);
			break;
		case Nation.GERMANY:
			zero = new Vector3(94f, -137f, 0f);
			break;
		case Nation.PORTUGAL:
			zero = new Vector3(38f, -180f, 0f);
			break;
		case Nation.BELGIUM:
			zero = new Vector3(77f, -140f, 0f);
			break;
		case Nation.AUSTRIA:
			zero = new Vector3(105f, -152f, 0f);
			break;
		case Nation.TURKEY:
			zero = new Vector3(169f, -182f, 0f);
			break;
		case Nation.RUSSIA:
			zero = new Vector3(222f, -103f, 0f);
			break;
		case Nation.SOUTH_AFRICA:
			zero = new Vector3(148f, -233f, 0f);
			break;
		case Nation.MOROCCO:
			zero = new Vector3(69f, -72f, 0f);
			break;
		case Nation.EGYPT:
			zero = new Vector3(160f, -88f, 0f);
			break;
		case Nation.JAPAN:
			zero = new Vector3(213f, -142f, 0f);
			break;
		case Nation.QATAR:
			break;
		case Nation.AUSTRALIA:
			zero = new Vector3(142f, -162f, 0f);
			break;
		case Nation.USA:
			zero = new Vector3(150f, -162f, 0f);
			break;
		case Nation.MEXICO:
			zero = new Vector3(146f, -208f, 0f);
			break;
		case Nation.ARGENTINA:
			zero = new Vector3(176f, -185f, 0f);
			break;
		case Nation.URUGUAY:
			zero = new Vector3(197f, -178f, 0f);
			break;
		case Nation.BRAZIL:
			zero = new Vector3(208f, -117f, 0f);
			break;
		}
		// Shifts by half the image size, left and up; FRANCE at (71, -155) becomes (-80, -16).
		zero += new Vector3((0f - imgSize.x) / 2f, imgSize.y / 2f, 0f);
		return zero;
	}
}
