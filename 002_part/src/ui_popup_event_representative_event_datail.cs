/*
 * Fills the event detail popup from the event table and stacks its contents top to bottom:
 * schedule banners, detail text, phase picture, two summary texts and the regulation text. Work
 * starts one frame after Init in a coroutine, which looks up the event of type Daihyo and stops
 * without filling anything if none is found. Each block is placed at y = -totalHeight and then
 * adds its measured height plus space. The final height sizes the BoxCollider on go_contents_root
 * to cover the whole column.
 */
using UnityEngine;
using System;
using System.Collections;

public class ui_popup_event_representative_event_datail : OneButtonPopup {

	public GameObject go_contents_root;

	public GameObject go_schedule_root;
	public GameObject go_picture_root;
	public GameObject prefab_schedule;

	public UILabel label_detail;
	public UILabel label_summary_1;
	public UILabel label_summary_2;
	public UILabel label_regulation;
	public GameObject wInfoPrefab;
	public GameObject wInfoParent;

	public Transform tr_phase_picture;
	public UISprite roundBaseSprite;
	public UISprite[] roundNameSprite;

	public float space;

	/// <summary>
	/// PHASE_BASE_TEXTURE is indexed by phase count minus one and PHASE_NAME_TEXTURE by
	/// phase_original_id minus one, so both values must be 1 to 4.
	/// </summary>
	private readonly string[] PHASE_BASE_TEXTURE = { "event_popup_frame_1", "event_popup_frame_2", "event_popup_frame_3", "event_popup_frame_4" };
	private readonly string[] PHASE_NAME_TEXTURE = { "text_event_kenyosen", "text_event_chiikiyosen", "text_event_chiikihonsen", "text_event_zenkoku" };

	/// <summary>
	/// The row is the phase count minus one and the column is the name sprite's slot; unused slots
	/// hold 0.
	/// </summary>
	private readonly float[,] PHASE_NAME_POS = {
		{ 0, 0, 0, 0 },							// 対象なし
		{ -150, 142, 0, 0 },					// ２段階
		{ -195, -5, 185, 0 },					// ３段階
		{ -217, -76, 67, 210 }					// ４段階
	};

	void Awake () {
	}

	public void Init()
	{
		// Started by name so that the StopCoroutine call by name in OnDestroy can stop it.
		StartCoroutine("SetContents");
	}

	IEnumerator SetContents()
	{
		yield return null;

		LdbRepresent lr = LDBManager.Instance.GetTable<LdbRepresent>();

		int event_id = -1;
		LdbEvent le = LDBManager.Instance.GetTable<LdbEvent>();
		LdbEvent.EventInfo event_info = le.SearchEvent(LdbEvent.Event_Type.Daihyo);
		if(event_info.type != LdbEvent.Event_Type.Daihyo) {
			yield break;
		}
		event_id = event_info.event_id;

		// 詳細情報
		label_detail.text = lr.represent_datas[event_id].detail_message;
		// 概要
		label_summary_1.text = lr.represent_datas[event_id].event_detail_text_1;
		label_summary_2.text = lr.represent_datas[event_id].event_detail_text_2;
		// ルール
		label_regulation.text = lr.represent_datas[event_id].event_detail_text_3;

		// 全体の高さ
		float totalHeight = 0.0f;

		if ((null != go_schedule_root) && (null != prefab_schedule)) {
			for(int i=0 ;i<lr.represent_datas[event_id].phases.Length; ++i) {
				GameObject go_schedule = NGUITools.AddChild(go_schedule_root, prefab_schedule);
				if(null != go_schedule) {
					EventRepresentativeGameScheduleBanner banner = go_schedule.GetComponent<EventRepresentativeGameScheduleBanner>();
					if(null != banner) {
						// DateTime.Parse throws FormatException on a time string it can't parse,
						// which ends the coroutine before the layout is finished.
						banner.Init(
						            lr.represent_datas[event_id].phases[i].name,
						            DateTime.Parse(lr.represent_datas[event_id].phases[i].start_time),
						            DateTime.Parse(lr.represent_datas[event_id].phases[i].end_time),
						            lr.represent_datas[event_id].phases[i].game_count
						            );
					}
					Vector3 pos = go_schedule.transform.localPosition;
					pos.y = -totalHeight;
					go_schedule.transform.localPosition = pos;
					Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(go_contents_root.transform, go_schedule.transform);
					totalHeight += bounds.size.y;
					totalHeight += space;

				}
			}
		}

		if(!string.IsNullOrEmpty(label_detail.text)) {
			Vector3 pos = label_detail.transform.localPosition;
			pos.y = -totalHeight;
			label_detail.transform.localPosition = pos;
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(go_contents_root.transform, label_detail.transform);
			totalHeight += bounds.size.y;
			totalHeight += space;
		}

		// Must run before the picture block is measured, because the chosen base sprite decides
		// the height read below.
		CreatePhasePicture(lr.represent_datas[event_id].phases);

		// フェイズピクチャー
		{
			Vector3 pos = tr_phase_picture.localPosition;
			pos.y = -totalHeight;
			tr_phase_picture.localPosition = pos;
			// The height comes from roundBaseSprite alone, so name sprites reaching past the base
			// don't add to it.
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(go_contents_root.transform, roundBaseSprite.transform);
			totalHeight += bounds.size.y;
			totalHeight += space;
		}

		if (!string.IsNullOrEmpty(label_summary_1.text))
		{
			Vector3 pos = label_summary_1.transform.localPosition;
			pos.y = -totalHeight;
			label_summary_1.transform.localPosition = pos;
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(go_contents_root.transform, label_summary_1.transform);
			totalHeight += bounds.size.y;
			totalHeight += space;
		}

		if (!string.IsNullOrEmpty(label_summary_2.text))
		{
			Vector3 pos = label_summary_2.transform.localPosition;
			pos.y = -totalHeight;
			label_summary_2.transform.localPosition = pos;
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(go_contents_root.transform, label_summary_2.transform);
			totalHeight += bounds.size.y;
			totalHeight += space;
		}

		if(!string.IsNullOrEmpty(label_regulation.text)) {
			Vector3 pos = label_regulation.transform.localPosition;
			pos.y = -totalHeight;
			label_regulation.transform.localPosition = pos;
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(go_contents_root.transform, label_regulation.transform);
			totalHeight += bounds.size.y;
		}

		{
			BoxCollider collider = go_contents_root.GetComponent<BoxCollider>();
			// Placing the centre at half the height downward puts the collider's top at y = 0 and
			// its bottom at -totalHeight; a total of 800 gives a centre of -400.
			collider.size = new Vector3(UiConfig.SCREEN_WIDTH, totalHeight, 1.0f);
			collider.center = new Vector3(0.0f, -totalHeight * 0.5f, 0.0f);
		}
	}

	/// <summary>
	/// フェイズピクチャー生成
	/// </summary>
	/// <param name="_phases">フェイズ</param>
	void CreatePhasePicture(LdbRepresent.RepresentPhase[] _phases )
	{
		// An empty phases array gives index -1 and throws, and more than 4 phases runs past the
		// table.
		int phase_num = _phases.Length;
		// 土台テクスチャ変更
		roundBaseSprite.spriteName = PHASE_BASE_TEXTURE[phase_num - 1];
		// フェイズテキストテクスチャ変更
		SetPhaseNameSprite(phase_num, _phases);
	}

	/// <summary>
	/// フェイズテキストテクスチャ変更
	/// </summary>
	/// <param name="_phase_num"></param>
	/// <param name="_phases"></param>
	void SetPhaseNameSprite(int _phase_num, LdbRepresent.RepresentPhase[] _phases)
	{
		Vector3 pos = Vector3.zero;

		int diff = 0;
		int array_length = roundNameSprite.Length;
		// diff counts the name sprites beyond the phase count. With 4 sprites and 3 phases, slot 3
		// is hidden and the others sit at x -195, -5 and 185.
		if (roundNameSprite.Length > _phase_num)
		{
			diff = array_length - _phase_num;
		}
		
		// フェイズテキストテクスチャ変更
		for (int i = 0; i < _phase_num; i++)
		{
			// roundNameSprite is indexed without a bound check, so it needs at least _phase_num
			// entries. MakePixelPerfect resizes each sprite to its own size before only x is
			// changed.
			roundNameSprite[i].spriteName = PHASE_NAME_TEXTURE[_phases[i].phase_original_id-1];
			roundNameSprite[i].MakePixelPerfect();
			pos = roundNameSprite[i].transform.localPosition;
			pos.x = PHASE_NAME_POS[_phase_num - 1, i];
			roundNameSprite[i].transform.localPosition = pos;
		}
		if (diff > 0)
		{
			for (int i = 0; i < diff; i++)
			{
				roundNameSprite[i + _phase_num].gameObject.SetActive(false);
			}
		}
	}

	void OnDestroy()
	{
		// Runs the base popup's cleanup, then stops SetContents if it is still running.
		base.OnDestroy();
		StopCoroutine("SetContents");
	}
}
