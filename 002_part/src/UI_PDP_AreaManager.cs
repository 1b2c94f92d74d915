/*
 * Shows or hides the coloured area sprites of a formation diagram from eleven per-area levels.
 * Awake looks up one child sprite per E_AREA index by name, plus two extra children that follow
 * the LSMF and RSMF entries. Init stores the levels in area_value under the dic_keys strings and
 * raises is_reset. The next Update then calls Reset, which hides each area whose level is 0 and
 * otherwise shows it tinted with area_color[level]. The change therefore appears one frame after
 * Init.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UI_PDP_AreaManager : MonoBehaviour {
    
    /// <summary>
    /// Index i of dic_keys, go_names, go_area and sp_area must refer to the same E_AREA value,
    /// because Reset and Init use one integer to index all of them.
    /// </summary>
    public static string[] dic_keys     = 
    {"GK", "LSDF", "RSDF", "CDF", "DMF", "LSMF", "RSMF", "AMF", "LWING", "RWING", "FW"};
    public GameObject go_area_lsmf_d    = null;
    public UISprite sp_area_lsmf_d      = null;
    public GameObject go_area_rsmf_d    = null;
    public UISprite sp_area_rsmf_d      = null;
    
    private bool is_reset = false;
    public bool IsReset { get { return is_reset; } }

    /// <summary>
    /// Indexed directly by an area's level, so stored levels must lie from 0 to 3; a level of 0
    /// takes the hide branch in Reset and never reads this table.
    /// </summary>
    public Color[] area_color = new Color[]
    {
        new Color(  0.2509804f,    0.2509804f,    0.2509804f,    0.0f    ),  //Color area0.uniform[r g b a]
        new Color(  1.0f,          1.0f,          0.0f,          1.0f    ),  //Yellow
        new Color(  1.0f,          0.5019608f,    0.0f,          1.0f    ),  //Orange
        new Color(  1.0f,          0.0f,          0.0f,          1.0f    ),  //Red
    };

    public GameObject[] go_area = new GameObject[Convert.ToInt32(UI_formation_datas.E_AREA.MAX)];
    public UISprite[]   sp_area = new UISprite[Convert.ToInt32(UI_formation_datas.E_AREA.MAX)];
    private string[]    go_names = new string[]
    {
        "Sprite_GK",
        "Sprite_LSDF",
        "Sprite_RSDF",
        "Sprite_CDF",
        "Sprite_DMF",
        "Sprite_LSMF_U",
        "Sprite_RSMF_U",
        "Sprite_AMF",
        "Sprite_LWING",
        "Sprite_RWING",
        "Sprite_FW",
    };

    /// <summary>
    /// Filled by Init, and Reset reads every key; only Init sets is_reset, so Reset cannot run
    /// before the keys exist.
    /// </summary>
    private Dictionary<string, int> area_value = new Dictionary<string, int>();
    
    // Use this for initialization
    void Awake () {
        Transform child_transform = null;
        for(int i=0; i<Convert.ToInt32(UI_formation_datas.E_AREA.MAX); i++)
        {
            // A missing child leaves go_area[i] as it was, so an object assigned in the Inspector
            // is kept and its UISprite is still fetched below.
            child_transform = transform.Find(go_names[i]);
            if(null != child_transform)
            {
                go_area[i] = child_transform.gameObject;
            }

            if(null != go_area[i])
            {
                sp_area[i] = go_area[i].GetComponent<UISprite>();
            }
        }

        // These two sprites are not in go_names; Reset drives them from the LSMF and RSMF levels.
        child_transform = transform.Find("Sprite_LSMF_D");
        if(null != child_transform)
        {
            go_area_lsmf_d = child_transform.gameObject;
        }

        if(null != go_area_lsmf_d)
        {
            sp_area_lsmf_d = go_area_lsmf_d.GetComponent<UISprite>();
        }

        child_transform = transform.Find("Sprite_RSMF_D");
        if(null != child_transform)
        {
            go_area_rsmf_d = child_transform.gameObject;
        }

        if(null != go_area_rsmf_d)
        {
            sp_area_rsmf_d = go_area_rsmf_d.GetComponent<UISprite>();
        }
    }
    
	void Start () {
	}

	// Update is called once per frame
	void Update () 
    {
        // Doing the work here rather than in Init means several Init calls in one frame end in a
        // single Reset that uses the last values.
        if (true == is_reset)
        {
            Reset();
            is_reset = false;
        }
    }

    private void Reset()
    {
        for (int i=0; i<Convert.ToInt32(UI_formation_datas.E_AREA.MAX); ++i)
        {
            if (0 == area_value[dic_keys[i]])
            {
                if(null != go_area[i])
                {
                    go_area[i].SetActive(false);
                }
            }
            else
            {
                if(null != go_area[i])
                {
                    go_area[i].SetActive(true);
                }

                if(null != sp_area[i])
                {
                    // Example: a level of 2 shows the object and tints it with area_color[2], the
                    // orange entry.
                    sp_area[i].color = area_color[area_value[dic_keys[i]]];
                }
            }
        }

        // The second LSMF sprite copies the first: with lsmf = 3 both are shown in area_color[3],
        // and with 0 both are hidden.
        if (0 == area_value[dic_keys[Convert.ToInt32(UI_formation_datas.E_AREA.LSMF)]])
        {
            if(null != go_area_lsmf_d)
            {
                go_area_lsmf_d.SetActive(false);
            }
        }
        else
        {
            if(null != go_area_lsmf_d)
            {
                go_area_lsmf_d.SetActive(true);
            }
            
            if(null != sp_area_lsmf_d)
            {
                sp_area_lsmf_d.color = area_color[area_value[dic_keys[Convert.ToInt32(UI_formation_datas.E_AREA.LSMF)]]];
            }
        }

        if (0 == area_value[dic_keys[Convert.ToInt32(UI_formation_datas.E_AREA.RSMF)]])
        {
            if(null != go_area_rsmf_d)
            {
                go_area_rsmf_d.SetActive(false);
            }
        }
        else
        {
            if(null != go_area_rsmf_d)
            {
                go_area_rsmf_d.SetActive(true);
            }
            
            if(null != sp_area_rsmf_d)
            {
                sp_area_rsmf_d.color = area_color[area_value[dic_keys[Convert.ToInt32(UI_formation_datas.E_AREA.RSMF)]]];
            }
        }
    }

    public void Init(int gk, int lsdf, int rsdf, int cdf, int dmf, int lsmf, int rsmf, int amf, int lwing, int rwing, int fw)
    {
        // The dictionary indexer adds a missing key or replaces an existing one, so Init may be
        // called any number of times.
        area_value[dic_keys[Convert.ToInt32(UI_formation_datas.E_AREA.GK)]]    = gk;
        area_value[dic_keys[Convert.ToInt32(UI_formation_datas.E_AREA.LSDF)]]  = lsdf;
        area_value[dic_keys[Convert.ToInt32(UI_formation_datas.E_AREA.RSDF)]]  = rsdf;
        area_value[dic_keys[Convert.ToInt32(UI_formation_datas.E_AREA.CDF)]]   = cdf;
        area_value[dic_keys[Convert.ToInt32(UI_formation_datas.E_AREA.DMF)]]   = dmf;
        area_value[dic_keys[Convert.ToInt32(UI_formation_datas.E_AREA.LSMF)]]  = lsmf;
        area_value[dic_keys[Convert.ToInt32(UI_formation_datas.E_AREA.RSMF)]]  = rsmf;
        area_value[dic_keys[Convert.ToInt32(UI_formation_datas.E_AREA.AMF)]]   = amf;
        area_value[dic_keys[Convert.ToInt32(UI_formation_datas.E_AREA.LWING)]] = lwing;
        area_value[dic_keys[Convert.ToInt32(UI_formation_datas.E_AREA.RWING)]] = rwing;
        area_value[dic_keys[Convert.ToInt32(UI_formation_datas.E_AREA.FW)]]    = fw;

        is_reset = true;
    }
}
