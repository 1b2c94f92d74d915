/*
 * Displays one plan slot: a caption chosen by type index, three rows each pairing a starter with a
 * bench player, and an arrow per row. SetSlotData or ResettingSlotData stores the plan and
 * rebuilds the caption, arrow colours and icons. Update then blinks the arrows of rows that are
 * not fully set. Button handlers forward touches to the touch target with SendMessage, and the
 * target does the editing.
 */
using UnityEngine;
/*
PDPプラン編集画面表示部
状態によってアイコンの状態を変更
*/

public class SubdeckContentSlotPlan : MonoBehaviour
{
	public enum eDECK_TYPE
	{
		STAMEN,
		SUBDECK,
	}
	private GameObject touchTarget;
	private eDECK_TYPE deckType;

	public GameObject[]iconRootStamen;
	public GameObject[]iconRootSubdeck;
	public UILabel labelType;
	public GameObject[]arrows;
	/// <summary>
	/// Six icons: slots 0 to 2 hold starter rows and slots 3 to 5 hold bench rows.
	/// </summary>
	private GameObject[]iconArray;
	private bool[]isSet;


	private LdbPlan.PlanData localPlan;
	private string[]typeName = {"勝っている場合","同点の場合","負けている場合",};
	private UnityEngine.Color[]arrowColor = { new Color( 255, 0, 0 ), new Color( 0, 255, 255 ), };
	private int typeIndex = -1;

	private int disp_mode = 0;
	private float disp_timer_offset = 0.0f;
	private float disp_interval = 1.0f;

	private void Init()
	{
		// A fresh array drops references to earlier icons. Calling SetSlotData again therefore
		// creates new icons, whereas ResettingSlotData reuses them.
		iconArray = new GameObject[6];
		for (int i=0; i<6; i++) {
			iconArray[i] = null;
		}
	}

	public void Update()
	{
		float time = UnityEngine.Time.time;
		// Convert.ToInt32 rounds to the nearest integer, so with a 1 second interval the mode
		// flips at each half second. Time 1.4 gives 1, which is mode 1, while 1.6 gives 2, which
		// is mode 0.
		disp_mode = System.Convert.ToInt32( ( ( time + disp_timer_offset ) / disp_interval ) );
		disp_mode = disp_mode % 2;
		DispArrows( disp_mode );
	}

	//設定スロットに値を反映
	public void SetSlotData(GameObject target, int type, LdbPlan.PlanData plan)
	{
		Init();
		//UI操作先
		touchTarget = target;

		typeIndex = type;
		ResettingSlotData(plan);
	}

	//スロットを再読み込み
	public void ResettingSlotData(LdbPlan.PlanData plan)
	{
		localPlan = plan;
		SetPlanData();
	}

	//データを代入
	public void SetPlanData()
	{
		if (typeIndex < 0 || typeIndex >= 3) {
			return;
		}
		labelType.text = typeName[typeIndex];
		//矢印状態
		isSet = new bool[3];
		SetArrows();

		//各選手
		CheckPlayerIcon();
	}

	//------------------以下スロットの値入力------------------

	//クリアボタンタッチ
	private void TouchClearButton()
	{
		if (touchTarget != null) {
			touchTarget.SendMessage("TouchClearButton", typeIndex);	//タッチ先で処理してくれる
		}
	}

	//オートボタンをタッチした
	private void TouchAutoButton()
	{
		if (touchTarget != null) {
			touchTarget.SendMessage("TouchAutoButton", typeIndex);
		}
	}

	//レギュラー選手の枠1を押した
	public void TouchStamenButton01()
	{
		TouchResistButton(eDECK_TYPE.STAMEN, 0);
	}

	//レギュラー選手の枠2を押した
	public void TouchStamenButton02()
	{
		TouchResistButton(eDECK_TYPE.STAMEN, 1);
	}

	//レギュラー選手の枠3を押した
	public void TouchStamenButton03()
	{
		TouchResistButton(eDECK_TYPE.STAMEN, 2);
	}

	//控え選手の枠1を押した
	public void TouchSubButton01()
	{
		TouchResistButton(eDECK_TYPE.SUBDECK, 0);
	}

	//控え選手の枠2を押した
	public void TouchSubButton02()
	{
		TouchResistButton(eDECK_TYPE.SUBDECK, 1);
	}

	//控え選手の枠3を押した
	public void TouchSubButton03()
	{
		TouchResistButton(eDECK_TYPE.SUBDECK, 2);
	}

	//設定ボタンを押した
	public void TouchResistButton(eDECK_TYPE type, int index)
	{
		deckType = type;
		// The receiver gets the plan type, the deck type (0 starter, 1 bench) and the row, in that
		// order.
		int[]results = {typeIndex, (int)deckType, index, };
		touchTarget.SendMessage("TouchResistButton", results);//タッチ先で処理してくれる
	}

	//アイコン作り
	private void CheckPlayerIcon()
	{
		long regularId = -1;
		long subdeckId = -1;

		for (int i=0; i<3; i++) {
			if (iconArray[i] != null) {
				iconArray[i].SetActive(false);
			}
			regularId = localPlan.player[i].stamen_deck_ids;
			subdeckId = localPlan.player[i].bench_deck_ids;
			SetPlayerIcon( eDECK_TYPE.STAMEN, i, ( int )regularId );
			SetPlayerIcon( eDECK_TYPE.SUBDECK, i, ( int )subdeckId );
		}
	}
	//選手アイコンを生成
	private void SetPlayerIcon(eDECK_TYPE type, int index, int deck_id)
	{
		LdbDeck deckTable = LDBManager.Instance.GetTable<LdbDeck>();
		LdbDeck.Deck curDeck = deckTable.GetCurDeck();
		long player_id = -1;

		GameObject parent = null;
		if (type == eDECK_TYPE.STAMEN) {
			// Rows map onto three parents, and bench icons are stored three places later. For
			// example, bench row 2 uses iconRootSubdeck[2] and iconArray[5].
			parent = iconRootStamen[index % 3];
		}
		else {
			parent = iconRootSubdeck[index % 3];
			index += 3;
		}

		if (iconArray[index] == null) {
			// Needs a PlanIconManager on this same GameObject.
			iconArray[index] = gameObject.GetComponent<PlanIconManager>().CreateIcon(parent);
			if (iconArray[index] == null) {
				return;
			}
		}
		//空き
		if (deck_id == -1) {
			iconArray[index].GetComponent<PlanPlayerIcon>().Clear();
			iconArray[index].GetComponent<PlanPlayerIcon>().SetCollider(false);
			return;
		}
		//予約済み
		else if (deck_id == -2) {
			iconArray[index].SetActive(true);
			iconArray[index].GetComponent<PlanPlayerIcon>().SetMask(true);
			iconArray[index].GetComponent<PlanPlayerIcon>().SetCollider(false);

			return;
		}
		//オート
		else if (deck_id == 100 || deck_id == 101) {
			// The deck type doubles as the side, so starters get the handlers ending in S and
			// bench rows those ending in B.
			iconArray[index].GetComponent<PlanPlayerIcon>().SetAutoIcon(touchTarget, parent, deck_id, ( int )type);
			return;
		}
		// Any other value is an index into the current deck's starter or bench manager ids. Only
		// positive manager ids get a player icon; otherwise the icon is left as it was.
		if (type == eDECK_TYPE.STAMEN) {
			player_id = curDeck.player_mng_id[deck_id];
		}
		else {
			player_id = curDeck.bench_info.player_mng_ids[deck_id];
		}
		if (player_id > 0) {
			iconArray[index].GetComponent<PlanPlayerIcon>().SetPlayerIcon(touchTarget, parent, player_id);
		}
	}

	private void SetArrows()
	{
		for (int i=0; i<3; i++) {
			// A row counts as set only when both ids are non-negative, so auto ids 100 and 101
			// count while -1 and -2 do not.
			if (localPlan.player[i].stamen_deck_ids >= 0 && localPlan.player[i].bench_deck_ids >= 0) {
				isSet[i] = true;
				arrows[i].GetComponent<UISprite>().color = arrowColor[1];
			}
			else {
				isSet[i] = false;
				arrows[i].GetComponent<UISprite>().color = arrowColor[0];
			}
		}
	}

	private void DispArrows(int disp)
	{
		for (int i=0; i<3; i++) {
			// Set rows stay visible, and unset rows show only while the mode is 0.
			if (isSet[i]) {
				arrows[i].SetActive(true);
			}
			else {
				if (disp == 0) {
					arrows[i].SetActive(true);
				}
				else {
					arrows[i].SetActive(false);
				}
			}
		}
	}
}
