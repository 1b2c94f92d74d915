/*
 * Builds the 30 slot overlays and routes per-slot requests to them. Awake instantiates the mask
 * prefab 30 times under mask_root and asks the grid to lay them out. It then collects every
 * UI_DP_MaskWindowController below this object and initializes each one.
 */
using UnityEngine;

public class UI_DP_MaskWindowManager : MonoBehaviour {
	private UI_DP_MaskWindowController[] mask_win_ctrls;

	[SerializeField]
	GameObject mask_root;

	[SerializeField]
	GameObject mask_prefab;

	[SerializeField]
	UIGrid grid;

	// Use this for initialization
	private void Awake() {
		for( int i=0; i<30; ++i){
			NGUITools.AddChild(this.mask_root, this.mask_prefab);
		}
		
		this.grid.repositionNow = true;
		// The array follows the hierarchy order found here, and the _index that callers pass is a
		// position in this array.
		this.mask_win_ctrls = this.gameObject.GetComponentsInChildren<UI_DP_MaskWindowController> ();
		foreach (var ctrl in this.mask_win_ctrls) {
			ctrl.Init();
		}
	}

	// Use this for initialization
	private void Start () {
	
	}
	
	// Update is called once per frame
	private void Update () {
	
	}

	/// <summary>
	/// 使用中ラベルを表示/非表示する
	/// </summary>
	public void ShowUsing(int _index, bool _show){
		// Out-of-range indices, such as -1 or 30, are ignored instead of throwing.
		if (0 <= _index && _index < this.mask_win_ctrls.Length) {
			this.mask_win_ctrls [_index].ShowUsing (_show);
		}
	}

	/// <summary>
	/// マスクウィンドウを表示/非表示する
	/// </summary>
	public void ShowMaskWindow( int _index, bool _show){
		if (0 <= _index && _index < this.mask_win_ctrls.Length) {
			this.mask_win_ctrls [_index].ShowMaskWindow (_show);
		}
	}

	/// <summary>
	/// 選択状態フレームスプライトを表示/非表示する
	/// </summary>
	public void ShowSelectFrame( int _index, bool _show, UI_DP_MaskWindowController.E_COPY_TARGET _target ){
		if (0 <= _index && _index < this.mask_win_ctrls.Length) {
			this.mask_win_ctrls [_index].ShowSelectFrame (_show, _target);
		}
	}
}
