/*
 * Fills one reward row from a CollectionTotalReward sent by the banner generator: the icon, the
 * collect-count condition and the reward name. Player rewards get a tappable icon that opens a
 * player detail popup, and rewards already reached are stamped and greyed out.
 */
using UnityEngine;

public class ItemCollectEventTopBanner : MonoBehaviour {

	private LdbEventCollection.CollectionTotalReward information;

	void Initialize( LdbEventCollection.CollectionTotalReward info ) {
		information = info;
		SetIcon();
		SetCondition();
		SetItemName();
	}

	void SetIcon() {
		GameObject iconObject = transform.Find( "PrizeIcon" ).gameObject;
		iconObject.GetComponent<PrizeIcon>().ShowInformation( information.reward_type, information.reward_param, string.Empty );
		// プレイヤー情報を表示するために必要
		if( information.reward_type == ( int )PresentMaster.PRESENT_TYPE.PLAYER ) {
			// The trigger collider makes the icon tappable, and PlayerIconMessage is set to call
			// TouchPlayerIcon on this object.
			BoxCollider boxCollider = iconObject.AddComponent< BoxCollider >();
			boxCollider.isTrigger = true;
			boxCollider.size = new Vector3( 90.0f, 90.0f, 1.0f );
			PlayerIconMessage playerIconMessage = iconObject.AddComponent< PlayerIconMessage >();
			playerIconMessage.target = this.gameObject;
		    playerIconMessage.functionName = "TouchPlayerIcon";
		    playerIconMessage.Init( information.reward_param );
		}
		// もしアイテムを入手していたらスタンプを表示
		LdbEventCollection table = LDBManager.Instance.GetTable< LdbEventCollection >();
		// A reward counts as reached once the collected count meets its threshold: total 10 with
		// item_num 10 or 12 stamps the icon, while item_num 9 does not.
		if( information.total <= table.item_num ) {
			iconObject.SendMessage( "ShowGetStamp" );
			transform.Find( "Grayout" ).gameObject.SetActive( true );
		}
	}

	void SetCondition() {
		int total = information.total;
		UILabel conditionLabel = transform.Find( "Condition" ).GetComponent<UILabel>();
		conditionLabel.text = total.ToString() + "人集めてGET!";
	}

	void SetItemName() {
		UILabel nameLabel = transform.Find( "PrizeName" ).GetComponent<UILabel>();
		nameLabel.text = information.reward_name;
	}

	void TouchPlayerIcon( long playerMasterId ) {
		SeqBase seq = NGUITools.FindInParents<SeqBase>( this.gameObject );
		if( seq != null ) {
			// Taps during a screen change are ignored, as is a banner with no SeqBase above it.
			if( SequenceManager.Instance.IsChanging() ) return;
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_player_detail", new Vector3( 0.0f, 0.0f, -10.0f ), seq );
			popup.GetComponent<seq_player_detail_popup>().Init( playerMasterId, UI_PDP_ButtonsController.MODE.ONE_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER, -10, null, string.Empty, false );
		}
	}
}
