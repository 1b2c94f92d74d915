/*
 * Puts a national flag on the first UISprite under this object. Init stores the id and pixel size
 * and calls SetTexture. SetTexture scales the sprite, builds a Resources path from the id and,
 * when a texture loads, hands a copy to the sprite's ChangeAtlasTexture. Non-negative ids map to
 * numbered textures, and -2 and -3 map to the special name table.
 */
using UnityEngine;

public class Gacha_National_Flag : MonoBehaviour {
    public enum SPECIAL_FLAG {
        START = -2,
        /// <summary>
        /// A is an alias of START, so both are -2; END is an exclusive lower bound for the special
        /// range.
        /// </summary>
        A = START,
        B = -3,

        END = -4
    }

    private UIAtlas n_flag_at;

    public int national_flag_id = -1;
    private int national_flag_size = 64;
    /// <summary>
    /// Indexed by (START - id), so -2 maps to 0 and -3 maps to 1; order must match the enum.
    /// </summary>
    static string[] special_flag_tex_name = {
        "national_flag_64px_89",
        string.Empty
    };

    void Awake()
    {

    }

    void Start () {
    
    }
	
	void Update () {
    
    }

    public void Init(int _flag_id, int _flag_size = 64)
    {
        print("###flag_id: " + _flag_id);
        national_flag_id = _flag_id;
        national_flag_size = _flag_size;
        print("###national_flag_id: " + national_flag_id);
        SetTexture();
    }

    private void SetTexture()
    {
        // 子供から、国旗スプライトを探して
        UISprite sp = transform.GetComponentInChildren<UISprite>();
        if (null != sp)
        {
            print("###flag_success");
            // スケール設定
            Vector3 sc = sp.transform.localScale;
            // The size is also the sprite's scale, so a 64px flag is drawn 64 by 64.
            sc.x = sc.y = national_flag_size;
            sp.transform.localScale = sc;

            // 国旗のテクスチャー名を作成
            string tex_name = string.Empty;
            if (0 <= national_flag_id)
            {
                // D2 pads to at least two digits: id 7 at size 64 gives national_flag_64px_07, and
                // id 123 gives national_flag_64px_123.
                tex_name = "Prefabs/UI_Parts/PlayerDetailPopup/national_flag/" + "national_flag_" +
                    national_flag_size.ToString("D") + "px_" + national_flag_id.ToString("D2");
            }
            else if ((int)SPECIAL_FLAG.START >= national_flag_id && (int)SPECIAL_FLAG.END < national_flag_id)
            {
                tex_name = "Prefabs/UI_Parts/PlayerDetailPopup/national_flag/" +
                    special_flag_tex_name[((int)SPECIAL_FLAG.START - national_flag_id)];
            }

            // Ids of -1 or below -3 leave tex_name empty, and -3 names no texture either. Nothing
            // is loaded then, and the sprite is left as it is.
            Object loadedTex = Resources.Load(tex_name);
            if (null == loadedTex)
            {
                return;
            }
            // Instantiate copies the loaded texture, so createAtlas receives its own copy and not
            // the asset held by Resources.
            Texture2D tex = (Texture2D)GameObject.Instantiate(loadedTex);
            print("###BaseTexture: " + tex.name);
            ChangeAtlasTexture changeAtlasTexture = sp.GetComponent<ChangeAtlasTexture>();
            changeAtlasTexture.createAtlas(tex);
        }
        else if (null == sp)
        {
            print("###flag_nothing");
        }
        
    }
}
