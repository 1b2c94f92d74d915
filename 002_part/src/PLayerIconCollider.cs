/*
 * Handles drag and drop of a player icon on a formation screen, on top of the click handling in
 * PLayerIconColliderSimple. A press records which field area the icon's parent slot lies in and
 * tells a message receiver. A drag moves the icon under DragDropRoot.root and snaps it to a grid
 * over containers. A release calls Drop, which keeps the new position, puts the icon back, or
 * reports a drop outside any container. Init or ReInit record the parent and local position that
 * Drop restores, and SwapParent trades parents, positions, receivers and flags between two icons.
 */
using System;
using UnityEngine;

public class PLayerIconCollider : PLayerIconColliderSimple
{
	public bool is_draggable = true;
	public bool is_droppable = true;
	public bool is_ignore_container = false;	// コンテナ使用フラグ
	public bool is_immobile = false;			// 移動しないアイコンの場合On(ドラッガブルスクロールバ却フラグとは似て非なる)
	public bool is_use_render_texture = false;	// Rtex使うかのフラグ

	/// <summary>
	/// Found in Awake from the parent's name; OnDrag uses it to decide whether to send
	/// OnDragOverObject.
	/// </summary>
	private PlayerIconDDManager.E_PLACE this_place = PlayerIconDDManager.E_PLACE.NONE;
	/// <summary>
	/// MAX stands for "no area". OnPress and Drop write it.
	/// </summary>
	private UI_formation_datas.E_AREA new_area = UI_formation_datas.E_AREA.MAX;
	
	private Transform	mTrans;
	private bool		mIsDragging = false;
	/// <summary>
	/// Holds last frame's mIsDragging so that Update can catch the moment dragging turns from true
	/// to false.
	/// </summary>
	private bool		mIsDragging_old = false;
	/// <summary>
	/// mParent and mOriginPos are the slot and local position an icon returns to when a drop fails.
	/// Init and ReInit set both, and the first drag event sets mParent again.
	/// </summary>
	private Transform	mParent;
	private Vector3		mOriginPos;

	/// <summary>
	/// Adds up the seconds spent pressed while draggable, and goes back to zero as soon as either
	/// condition is false.
	/// </summary>
	private float		touching_timer = 0f;
	private bool		is_pressing = false;
	
	/// <summary>
	/// Sum of drag delta magnitudes since the press. Drop needs at least 1.0 before it notifies the
	/// receiver, so taps stay silent. For example, two drag steps of 0.6 each give 1.2, which
	/// notifies.
	/// </summary>
	public float drag_to_drop_distance = 0f;
	private const float drag_start_distance = 1f;

	private void Awake()
	{
		// The icon needs a parent at Awake, because the parent's name is read here without a null
		// check.
		this_place = PlayerIconDDManager.GetPlace( gameObject.transform.parent.name );

		mTrans = transform;
	}


	void Start()
	{
	}
	
	protected override void Update()
	{
		base.Update();

		// ドラッグ終了＆ダメだったらコンテナを再度利用出来る様に戻す
		if( ( mIsDragging_old != mIsDragging ) && ( false == mIsDragging ) ){
			if( null != message_receiver ){
				message_receiver.SendMessage( "OnStopDragIcon" );
			}
		}
		mIsDragging_old = mIsDragging;

		if ((is_pressing == true) && is_draggable)
			touching_timer += Time.deltaTime;
		else
			touching_timer = 0.0f;
	}

	///////////////////////////////////////////
	/// リセットして初期化する
	public void Init( long _player_id, GameObject _message_receiver, bool _is_clickable, bool _is_draggable, bool _is_droppable, bool _is_ignore_container, bool _is_use_render_texture )
	{
		// The click message name is fixed, and new_area is reset to "no area".
		Init( _player_id, _message_receiver, _is_clickable, "OnClickPLayerIcon", false );

		new_area = UI_formation_datas.E_AREA.MAX;
		is_use_render_texture = _is_use_render_texture;

		drag_to_drop_distance = 0f;
		is_draggable = _is_draggable;
		is_droppable = _is_droppable;
		is_ignore_container = _is_ignore_container;
		
		// Whatever position and parent the icon has now become its restore point, so calling Init
		// after a move makes that place the new origin.
		mOriginPos = transform.localPosition;
		mParent = transform.parent;

		BoxCollider col = gameObject.GetComponent<BoxCollider>();
		if( null != col ){
			// The collider is off only when the icon can't be clicked, dragged or dropped on, so
			// in that case touch events never reach it.
			if( !is_clickable && !is_draggable && !is_droppable ){
				col.enabled = false;
			}else{
				col.enabled = true;
			}
		}
	}

	public void ReInit( long _player_id, GameObject _message_receiver, bool _is_clickable, bool _is_draggable, bool _is_droppable, bool _is_ignore_container, bool _is_use_render_texture, bool force_set_msg_rcv = false )
	{
		// Works like Init, but passes force_set_msg_rcv through to the base ReInit.
		ReInit( _player_id, _message_receiver, _is_clickable, "OnClickPLayerIcon", false, force_set_msg_rcv );

		is_use_render_texture = _is_use_render_texture;

		drag_to_drop_distance = 0f;
		new_area = UI_formation_datas.E_AREA.MAX;
		is_draggable = _is_draggable;
		is_droppable = _is_droppable;
		is_ignore_container = _is_ignore_container;

		mOriginPos = transform.localPosition;
		mParent = transform.parent;

		BoxCollider col = gameObject.GetComponent<BoxCollider>();
		if( null != col ){
			if( !is_clickable && !is_draggable && !is_droppable ){
				col.enabled = false;
			}else{
				col.enabled = true;
			}
		}
	}

	public int GetRenderTextureId()
	{
		// The result is -1 when there is no receiver. The receiver must carry
		// UI_PG_MemberControllerBase, because its component is used without a check.
		int id = -1;

		if( null != message_receiver ){
			UI_PG_MemberControllerBase mc = message_receiver.GetComponent< UI_PG_MemberControllerBase >();
			id = mc.GetRenderTextureId();
		}
		return id;
	}

	public void SetRenderTextureId( int _id )
	{
		if( null != message_receiver ){
			// プレイヤー管理フィールドに新しくRtexをセット
			UI_PG_MemberControllerBase mc = message_receiver.GetComponent< UI_PG_MemberControllerBase >();
			mc.SetRenderTextureId( _id );
		}
	}

	public PlayerIconRenderTextureSettings GetRtexSetting()
	{
		PlayerIconRenderTextureSettings setting = null;

		if( null != message_receiver ){
			UI_PG_MemberControllerBase mc = message_receiver.GetComponent< UI_PG_MemberControllerBase >();
			setting = mc.GetRtexSetting();
		}
		return setting;
	}

	public void SetRtexSetting( PlayerIconRenderTextureSettings _setting )
	{
		if( null != message_receiver ){
			// プレイヤー管理フィールドに新しくRtexをセット
			UI_PG_MemberControllerBase mc = message_receiver.GetComponent< UI_PG_MemberControllerBase >();
			mc.SetRtexSetting( _setting );
		}
	}


	//////////////////////////////////////////////////////
	// Swapオブジェクト
	// RenderTextureもSwapさせる
	public void SwapParent( GameObject _go_swap_child )
	{
		// The two parents first swap their render-texture sprite references (a parent without
		// UI_PG_FieldMemberController gives null). The other icon then moves to this icon's parent
		// and current local position and takes this icon's receiver and flags. Last, this icon
		// takes the other's saved parent, origin, receiver and flags.
		if( null != _go_swap_child ){
			PLayerIconCollider col_swap_child = _go_swap_child.GetComponent< PLayerIconCollider >();

			// スワップ対象の選手情報を取得
			GameObject go_sprite_swap = null != col_swap_child.mParent.GetComponent< UI_PG_FieldMemberController >() ? col_swap_child.mParent.GetComponent< UI_PG_FieldMemberController >().go_render_tex_sprite : null;
			GameObject go_sprite_myself = null != mParent.GetComponent< UI_PG_FieldMemberController >() ? mParent.GetComponent< UI_PG_FieldMemberController >().go_render_tex_sprite : null;

			if( null != col_swap_child.mParent.GetComponent< UI_PG_FieldMemberController >() ){
				col_swap_child.mParent.GetComponent< UI_PG_FieldMemberController >().go_render_tex_sprite = go_sprite_myself;
			}
			if( null != mParent.GetComponent< UI_PG_FieldMemberController >() ){
				mParent.GetComponent< UI_PG_FieldMemberController >().go_render_tex_sprite = go_sprite_swap;
			}
			Transform temp_parent = col_swap_child.mParent;
			Vector3 temp_pos = col_swap_child.mOriginPos;

			col_swap_child.transform.parent = col_swap_child.mParent = mParent;
			col_swap_child.transform.localPosition = col_swap_child.mOriginPos = transform.localPosition;


			// These are read before the ReInit below, because that call overwrites the other
			// icon's receiver and flags.
			GameObject			temp_target = col_swap_child.message_receiver;
			bool				temp_clickable = col_swap_child.is_clickable;
			bool				temp_draggable = col_swap_child.is_draggable;
			bool				temp_dropable = col_swap_child.is_droppable;
			bool				temp_ignore_container = col_swap_child.is_ignore_container;
			bool				temp_use_render_texture = col_swap_child.is_use_render_texture;

			col_swap_child.ReInit( col_swap_child.player_mng_id , message_receiver,	is_clickable, is_draggable, is_droppable, is_ignore_container, is_use_render_texture, true );
			
			transform.parent = mParent = temp_parent;
			transform.localPosition = mOriginPos = temp_pos;

			ReInit( player_mng_id, temp_target, temp_clickable, temp_draggable, temp_dropable, temp_ignore_container, temp_use_render_texture, true );
			// Tells NGUI widgets that their parent changed, so they find their panel again.
			NGUITools.MarkParentAsChanged( _go_swap_child );
			NGUITools.MarkParentAsChanged( gameObject );
		}
	}

	private void Drop()
	{
		if( !is_draggable ){
			return;
		}

		Collider col = UICamera.lastHit.collider;
		DragDropContainer container = (col != null) ? col.gameObject.GetComponent<DragDropContainer>() : null;
		
		bool is_my_bench_chara = UI_get_comm_datas.IsMyBenchPlayer( player_mng_id );
		// Container handling needs three things: a container under the pointer, containers not
		// being ignored, and the player not being on the user's own bench.
		if ( ( container != null ) && !is_ignore_container && !is_my_bench_chara )
		{
			// The area the icon started in, taken from its slot's position.
			UI_formation_datas.E_AREA old_area = GetArea( mParent.gameObject.transform.localPosition.x, mParent.gameObject.transform.localPosition.y );
			// コンテナ内にドロップしていた
			if( is_immobile ){
				mTrans.parent		= mParent;
				mTrans.localPosition = mOriginPos;
			}else{
		    	mTrans.parent = mParent;

				// The icon keeps the spot it was dropped on, now relative to its slot again, with
				// z flattened.
				Vector3 pos = mTrans.localPosition;
				pos.z = 0;
				mTrans.localPosition = pos;

				int formation_id = UI_get_comm_datas.GetDeckFormationId( UI_get_comm_datas.E_MATCH_TYPE.MAX, 0, true );
				UI_formation_datas.E_CATEGORY tag_formation = UI_formation_datas.get_category( formation_id );
				// The slot position plus the icon's offset gives field coordinates. For example,
				// slot (0,150) is FW; offset (-120,0) gives (-120,150), which is LWING. That is a
				// different area, so outside FREE formations the icon goes back.
				new_area = GetArea( pos.x + mParent.gameObject.transform.localPosition.x, pos.y + mParent.gameObject.transform.localPosition.y );
				// 区画違いならばドロップを失敗させる
				if( ( new_area != old_area ) && tag_formation != UI_formation_datas.E_CATEGORY.FREE ){
					mTrans.parent = mParent;
					mTrans.localPosition = mOriginPos;
				}

				if( 1.0f <= drag_to_drop_distance && null != message_receiver ){
					//位置変更OK
					message_receiver.SendMessage("OnDropInContainer", gameObject);
				}
			}
		}
		else
		{
			// Every other case puts the icon back. OnDropExtContainer is sent only when the drop
			// target isn't a droppable icon, because a droppable icon reports through its own
			// OnDrop.
			mTrans.parent = mParent;
			mTrans.localPosition = mOriginPos;
			if( 1.0f <= drag_to_drop_distance ){
				PLayerIconCollider kol = ( null != col ) ? col.gameObject.GetComponent< PLayerIconCollider >() : null;
				if( null == kol || !kol.is_droppable ){
					if( null != message_receiver ){
						message_receiver.SendMessage( "OnDropExtContainer", gameObject );
					}
				}
			}
		}
		NGUITools.MarkParentAsChanged(gameObject);
	}

	// マップ(フィールド)内の座標から
	// AREAをもらう
	// UI_formation_datas.E_AREA.MAX means that player is out of the formation field.
    private UI_formation_datas.E_AREA GetArea(float x, float y)
    {
		UI_formation_datas.E_AREA area = UI_formation_datas.E_AREA.MAX;

		// Convert.ToInt32 rounds to the nearest integer, with ties going to even. So 85.4 gives
		// 85, which is FW, and 85.6 gives 86, which is RWING.
		int x_ = Convert.ToInt32(x);
		int y_ = Convert.ToInt32(y);

		// Three columns split at x = ±85 and end at ±190. Three rows: y 100 to 252, -100 to 100,
		// and -254 to -100. The tests run in order and the first match wins, so y = 100 falls in
		// the middle row.
		if (x_ > -190 && x_ < -85 && y_ > 100 && y_ < 252)    // LW
			area = UI_formation_datas.E_AREA.LWING;
		else if (x_ >= -85 && x_ <= 85 && y_ > 100 && y_ < 252)     // FW
			area = UI_formation_datas.E_AREA.FW;
		else if (x_ > 85 && x_ < 190 && y_ > 100 && y_ < 252)		// RW
			area = UI_formation_datas.E_AREA.RWING;


		else if (x_ > -190 && x_ < -85 && y_ > -100 && y_ <= 100)		// LSMF
			area = UI_formation_datas.E_AREA.LSMF;
		else if (x_ >= -85 && x_ <= 85 && y_ > 1 && y_ <= 100)      // AMF
			area = UI_formation_datas.E_AREA.AMF;
		else if (x_ >= -85 && x_ <= 85 && y_ >= -100 && y_ <= 1)		// DMF
			area = UI_formation_datas.E_AREA.DMF;
		else if (x_ > 85 && x_ < 190 && y_ > -100 && y_ <= 100)			// RSMF
			area = UI_formation_datas.E_AREA.RSMF;


		else if (x_ > -190 && x_ < -85 && y_ > -254 && y_ < -100)	// LSDF
			area = UI_formation_datas.E_AREA.LSDF;
		else if (x_ > 85 && x_ < 190 && y_ > -254 && y_ < -100)		// RSDF
			area = UI_formation_datas.E_AREA.RSDF;

		else if (x_ > -43 && x_ < 43 && y_ > -254 && y_ < -212)		// GK
			area = UI_formation_datas.E_AREA.GK;
		else if ((x_ >= -85 && x_ <= 85 && y_ >= -212 && y_ <= -100)	// CDF
			|| (x_ >= -85 && x_ <= -43 && y_ >= -254 && y_ <= -212)
			|| (x_ >= 43 && x_ <= 85 && y_ >= -254 && y_ <= -212))
			area = UI_formation_datas.E_AREA.CDF;

		return area;
    }

	
	protected override void OnDrag( Vector2 delta )
	{
		base.OnDrag( delta );
		if( !is_draggable ){
			return;
		}

		// In NGUI, touch IDs of -2 and below are the right and middle mouse buttons, so only the
		// left button and touches drag.
		if( enabled && (UICamera.currentTouchID > -2) )
		{
			if (!mIsDragging)
			{
				// On the first drag event the icon is reparented to the drag root so it draws
				// above the slots, and that event's delta is not counted.
				mIsDragging = true;
				mParent = mTrans.parent;
				mTrans.parent = DragDropRoot.root;
				Vector3 pos = mTrans.localPosition;
				pos.z = 0;
				mTrans.localPosition = pos;
				NGUITools.MarkParentAsChanged(gameObject);
				is_dragging = true;
				if (null != message_receiver){
					message_receiver.SendMessage("OnStartDrag", player_mng_id);
				}
			}
			else
			{
				drag_to_drop_distance = drag_to_drop_distance + delta.magnitude;

				Vector3 pos = mTrans.localPosition;
				// The pointer's screen position is turned into the drag root's local space. The
				// icon follows it directly, not by adding up deltas.
				Vector3 delta2 = UICamera.currentCamera.ScreenToWorldPoint( UICamera.lastTouchPosition );
				Vector3 target = DragDropRoot.root.InverseTransformPoint( new Vector3( delta2.x, delta2.y ) );

				Collider col = UICamera.lastHit.collider;
				DragDropContainer container = (col != null) ? col.gameObject.GetComponent<DragDropContainer>() : null;

				if( ( container != null ) && !is_ignore_container ){
					target = UI_formation_datas.AdjustGrid( target );
				}
				
				pos.x = target.x;
				pos.y = target.y;
				mTrans.localPosition = pos;

				if( null != UICamera.lastHit.transform && null != UICamera.lastHit.transform.parent )
				{
					// This depends on the enum order: BENCH up to MAX, ROLL_END, and TRAIN01 up to
					// MAX02, with the upper bounds left out.
					if( ( (int)PlayerIconDDManager.E_PLACE.BENCH <= (int)this_place && (int)PlayerIconDDManager.E_PLACE.MAX > (int)this_place )
						 || ( PlayerIconDDManager.E_PLACE.ROLL_END == this_place || ( (int)PlayerIconDDManager.E_PLACE.TRAIN01 <= (int)this_place && (int)PlayerIconDDManager.E_PLACE.MAX02 > (int)this_place ) ) )
					{
						GameObject[] go_ary = { UICamera.lastHit.transform.gameObject, gameObject };
						if( null != message_receiver ){
							message_receiver.SendMessage( "OnDragOverObject", go_ary );
						}
					}
				}
			}
		}
	}

	protected override void OnPress( bool isPressed )
	{
		if( enabled ){
			if( is_draggable ){
				mIsDragging = false;
				
				Collider col = GetComponent<Collider>();
				if( null != col ){
					// While pressed, the icon's own collider is off, so the UICamera hit reports
					// what is underneath. It comes back on at release, before Drop reads lastHit.
					col.enabled = !isPressed;

					int formation_id = UI_get_comm_datas.GetDeckFormationId( UI_get_comm_datas.E_MATCH_TYPE.MAX, 0, true );
					UI_formation_datas.E_CATEGORY tag_formation = UI_formation_datas.get_category( formation_id );
					new_area = tag_formation != UI_formation_datas.E_CATEGORY.FREE ? GetArea( col.transform.parent.localPosition.x, col.transform.parent.localPosition.y ) : UI_formation_datas.E_AREA.MAX;
				}
			
				// On release the order is OnReleaseIcon, then Drop, then the distance reset,
				// because Drop needs the accumulated distance.
				if( !isPressed ){
					if( null != message_receiver ){
						message_receiver.SendMessage( "OnReleaseIcon" );
					}
					Drop();
					is_pressing = false;
					drag_to_drop_distance = 0f;
				}
				else
				{
					if( null != message_receiver ) {
						message_receiver.SendMessage("OnPressIconStart",new_area);
						//クリック
						message_receiver.SendMessage("OnPressIcon", player_mng_id);
					}
					is_pressing = true;
					is_dragging = false;
					drag_to_drop_distance = 0f;
					touching_timer = 0f;
				}
			}
			// The base press handling runs for icons that can't be dragged too.
			base.OnPress(isPressed);
		}
	}
	
	/// <summary>
	/// NGUI calls this on the object under the released icon. Only a draggable icon that is dropped
	/// gets reported, as [dropped icon, this icon].
	/// </summary>
	private void OnDrop(GameObject go)
	{
		if( !is_droppable ){
			return;
		}

		if( null	!= go ){

			PLayerIconCollider enemyCol = (go != null) ? go.GetComponent<PLayerIconCollider>() : null;
			if( null	!= enemyCol && enemyCol.is_draggable )
			{
				GameObject[] dragobj = { go, gameObject };
				if (null != message_receiver){
					message_receiver.SendMessage("OnDropPLayerIcon", dragobj);
				}
			}
		}
	}
}
