/*
 * Drives the deck list as a whole by combining the member panel, which draws deck windows, with
 * the mask manager, which draws per-slot overlays. Init reads the deck table, builds the panel and
 * marks the deck at GetMyDeckIndex as in use. The other methods toggle in-use marks, masks,
 * selection frames and create buttons for one slot or for all 30.
 */
using UnityEngine;

public class UI_DP_MemberWindowManager : MonoBehaviour {

	public UI_DP_MemberPanelManager member_panel;
	public UI_DP_MaskWindowManager mask_and_using;

	// Use this for initialization
	private void Start () {
	}
	
	// Update is called once per frame
	private void Update () {
	}

	public void Init() {
		// デッキデータセットアップ
		var ldbDeck = LDBManager.Instance.GetTable<LdbDeck>();
		var deck_data = ldbDeck.decks;

		if (null != this.member_panel) {
			this.member_panel.InitialSet (deck_data);
		}

		// 自分のデッキの選択枠を表示
		var use_deck_id = UI_get_comm_datas.GetMyDeckIndex();
		this.SetUsing(use_deck_id);
	}

	public void ResetOne(int _index){
		// デッキデータセットアップ
		var ldbDeck = LDBManager.Instance.GetTable<LdbDeck>();
		var deck_data = ldbDeck.decks;
			
		if (null != this.member_panel) {
			this.member_panel.ReSetOne(deck_data[_index],_index);
		}
	}

	public void SetUsing(int _index) {
		if (null != this.mask_and_using) {
			this.mask_and_using.ShowUsing(_index, true);
		}
	}

	public void ResetUsing() {
		// Clears all 30 marks first and then re-marks the GetMyDeckIndex slot, so only that slot
		// stays marked.
		for (int i=0; i<30; ++i){
			if (null != this.mask_and_using) {
				this.mask_and_using.ShowUsing(i, false);
			}
		}
		
		if (null != this.mask_and_using) {
			this.mask_and_using.ShowUsing(UI_get_comm_datas.GetMyDeckIndex(), true);
		}
	}

	public void SetMask(int _index) {
		if (null != this.mask_and_using) {
			this.mask_and_using.ShowMaskWindow(_index, true);
		}
	}

	public void SetMaskUnUseDeck(bool _with_create_button = true) {
		var ldbDeck = LDBManager.Instance.GetTable<LdbDeck>();
		var deck_data = ldbDeck.decks;
		for (int i=0; i<deck_data.Length; ++i ) {
			if (null != this.mask_and_using) {
				// A deck counts as unused when player_mng_id is null or the keyman id is negative,
				// the same test the panel uses for empty slots. Unused slots are masked and all
				// others are unmasked.
				if (deck_data [i].player_mng_id == null || 0 > deck_data [i].keyman_player_mng_id) {
					this.mask_and_using.ShowMaskWindow(i, true);
				} else {
					this.mask_and_using.ShowMaskWindow(i, false);
				}
			}
		}

		if (_with_create_button) {
			// Turns off the create buttons' colliders while masks are set. ClearMask turns them
			// back on.
			this.EnableCreateButton (false);
		}
	}

	public void ClearMask(bool _with_create_button = true) {
		for (int i=0; i<30; ++i) {
			if (null != this.mask_and_using) {
				this.mask_and_using.ShowMaskWindow(i, false);
			}
		}

		if (_with_create_button) {
			this.EnableCreateButton (true);
		}
	}

	public void EnableCreateButton(bool _enable) {
		var plw_mngs = this.gameObject.GetComponentsInChildren<UI_DP_PlayerWindowManager> ();
		foreach (var mng in plw_mngs) {
			mng.EnableCreateButton(_enable);
		}
	}

	public void SetSelectFrame(int _index, UI_DP_MaskWindowController.E_COPY_TARGET _target) {
		if (null != this.mask_and_using) {
			this.mask_and_using.ShowSelectFrame( _index, true, _target );
		}
	}

	public void ClearSelectFrame(int _index) {
		if (null != this.mask_and_using) {
			// The target only sets the frame's color, which does not matter while the frame is
			// hidden.
			this.mask_and_using.ShowSelectFrame( _index, false, UI_DP_MaskWindowController.E_COPY_TARGET.SRC );
		}
	}

	public void ClearSelectFrame() {
		for (int i=0; i<30; ++i) {
			if (null != this.mask_and_using) {
				this.mask_and_using.ShowSelectFrame( i, false, UI_DP_MaskWindowController.E_COPY_TARGET.SRC );
			}
		}
	}
}
