/*
 * Fills the deck grid with 30 slots and refreshes a single slot after its deck changes. InitialSet
 * creates a numbered root object for each slot and puts a deck window under it. When the deck has
 * a keyman, it also adds a player icon beside the window. ReSetOne later finds these children by
 * their instantiated names and updates, adds or removes the icon to match the new deck data. Both
 * pass the stored receiver and function names through to every window.
 */
using UnityEngine;

public class UI_DP_MemberPanelManager : MonoBehaviour {

  private GameObject go_grid;
  private UIGrid grid;

  private LdbDeck.Deck[] deck_datas;
  /// <summary>
  /// Holds one root per slot, in slot order. ReSetOne relies on InitialSet having filled it.
  /// </summary>
  private GameObject[] gos_icon_root;

  public GameObject click_message_receiver;
  public string receiver_func_name = string.Empty;

  public string create_receiver_func_name = string.Empty;

  // Use this for initialization
  private void Awake() {
    var transform = this.transform.Find ("Grid");
    if (null != transform) {
      this.go_grid = transform.gameObject;
    }

    if (null != this.go_grid) {
      this.grid = this.go_grid.GetComponent<UIGrid> ();
    }
  }

  // Use this for initialization
  private void Start () {
  }
  
  // Update is called once per frame
  private void Update () {
  }

  public void InitialSet( LdbDeck.Deck[] _deck_datas ) {
    this.deck_datas = _deck_datas;

    this.gos_icon_root = new GameObject[30];
    long keymanID;

    for (int i = 0; i < 30; ++i) {
      if (null != this.go_grid) {
        LdbDeck.Deck target_deck;
        // A slot is empty when the array has no deck for it or the deck's player_mng_id is null.
        // For example, with 12 decks, slots 12 to 29 get a placeholder deck with deck_id -1 and
        // keymanID -1, so no icon is added.
        if( i > this.deck_datas.Length - 1 || this.deck_datas[i].player_mng_id == null ){
          keymanID = -1;
          target_deck = new LdbDeck.Deck();
          target_deck.deck_id = -1;
        } else {
          keymanID = this.deck_datas[i].keyman_player_mng_id;
          target_deck = this.deck_datas[i];
        }
        // Roots are named "001" to "030". UI_DP_PlayerWindowManager parses this name back into the
        // slot number, so it must stay numeric.
        this.gos_icon_root[i] = new GameObject ( (i + 1).ToString("D3"));
        this.gos_icon_root[i].transform.parent = this.go_grid.transform;
        this.gos_icon_root[i].transform.localScale = Vector3.one;
        this.gos_icon_root[i].transform.localPosition = Vector3.zero;
        this.gos_icon_root[i].layer = 8;

        var go_tmp = NGUITools.AddChild (this.gos_icon_root [i], Resources.Load ("Prefabs/UI_Parts/DeckPopup/UI_DP_PlayerWindow") as GameObject);
        if (null != go_tmp) {
          var mng = go_tmp.GetComponent<UI_DP_PlayerWindowManager> ();
          if (null != mng) {
            mng.Init (target_deck, this.click_message_receiver, this.receiver_func_name, this.create_receiver_func_name);
          }
        }

        // A negative keymanID means no keyman, so only filled slots get an icon. The icon is
        // placed at a fixed offset to the left of the window.
        if (0 <= keymanID) {
	        go_tmp = NGUITools.AddChild (this.gos_icon_root [i], Resources.Load ("Prefabs/UI_Parts/PlayerIcon/PlayerIconTypeA_NoPanel") as GameObject);
	        var icon = go_tmp.GetComponent<PlayerIconBase> ();
	        icon.Init( keymanID, false, false, 0.0f, false, true, false, false, -1, -1, true );
	        icon.UseStudyingMaskSprite (true);
	        go_tmp.transform.localPosition = new Vector3(-218.0f, 0.0f, -2.0f);
        }
      }
    }

    if (null != this.grid) {
      this.grid.repositionNow = true;
    }
  }

  public void ReSetOne( LdbDeck.Deck _deck_data, int _index ) {
    this.deck_datas [_index] = _deck_data;

    Transform tr = null;

    if (null != this.go_grid) {

      long keymanID = this.deck_datas[_index].keyman_player_mng_id;
      GameObject CoachIcon;

      LdbDeck.Deck target_deck  = this.deck_datas[_index];
      // Unity names instantiated prefabs with a "(Clone)" suffix, so these lookups find the
      // children that InitialSet added.
      tr = this.gos_icon_root [_index].transform.Find ("UI_DP_PlayerWindow(Clone)");
      if (null != tr) {
        var go_window = tr.gameObject;
        if (null != go_window) {
          var mng = go_window.GetComponent<UI_DP_PlayerWindowManager> ();
          if (null != mng) {
            mng.Init (target_deck, this.click_message_receiver, this.receiver_func_name, this.create_receiver_func_name);
          }
        }
      }

      tr = this.gos_icon_root[_index].transform.Find("PlayerIconTypeA_NoPanel(Clone)");
      CoachIcon = null;
      if (null != tr) {
        CoachIcon = tr.gameObject;
      }

      // There are three cases. With no icon and a valid keyman, an icon is added. With an icon but
      // an empty deck or a negative keyman, the icon is destroyed. Otherwise the icon is
      // re-initialized for the new keyman.
      if (null == CoachIcon) {
        if (target_deck.player_mng_id == null || 0 > keymanID) {
        } else {
          CoachIcon = NGUITools.AddChild(this.gos_icon_root[_index], Resources.Load("Prefabs/UI_Parts/PlayerIcon/PlayerIconTypeA_NoPanel") as GameObject);
          var icon = CoachIcon.GetComponent<PlayerIconBase>();
          icon.Init( keymanID, false, false, 0.0f, false, true, false, false, -1, -1, true );
          icon.UseStudyingMaskSprite (true);
          CoachIcon.transform.localPosition = new Vector3(-218.0f, 0.0f, -2.0f);
        }
      } else if (target_deck.player_mng_id == null || 0 > keymanID) {
        GameObject.Destroy(CoachIcon);
      } else {
        var icon = CoachIcon.GetComponent<PlayerIconBase>();
        icon.Init( keymanID, false, false, 0.0f, false, true, false, false, -1, -1, true );
        icon.UseStudyingMaskSprite (true);
        // The existing x and y are kept, and only z is reset to -2.
        Vector3 pos = CoachIcon.transform.localPosition;
        pos.z = -2.0f;
        CoachIcon.transform.localPosition = pos;
      }
    }
  }
}
