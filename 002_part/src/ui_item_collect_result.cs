/*
 * Result screen shown after an item-collection event stage. Awake shows the header and fills the
 * stage and team labels using their existing prefab text. Start runs _wait, which waits for the
 * collection data, lays out the counts, downloads and places two banners, then opens a reward
 * popup for every total-reward threshold crossed. At most one connecting popup is opened across
 * both waits, and it is closed once the banners exist. TouchNextButton leaves the screen through
 * ReturnSequenceManager unless a transition is in progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ui_item_collect_result : SeqBase
{
	public GameObject              titleRoot;
	public GameObject              itemRoot;
	public UILabel                 stageNameLabel;
	public UILabel                 curDataLabel;
	public DisplayItemNumber       getItemNumber;
	public GameObject              getItem_nin;
	public GameObject              getItem_get;
	public DisplayItemNumber       totalGetItemNumber;
	public GameObject              total_genzai;
	public GameObject              total_nin;
	public BoxCollider             mask;

    private void Awake()
    {
		SequenceManager.Instance.ShowHeader();

		LdbUser		user = LDBManager.Instance.GetTable<LdbUser>();
		LdbGame		game = LDBManager.Instance.GetTable<LdbGame>();
		
		// The stage name is put in front of the label's existing text.
		stageNameLabel.text = game.stage_name + stageNameLabel.text;
		
		// The label's prefab text serves as the format string, with the team name in slot {0}.
		curDataLabel.text = string.Format(curDataLabel.text, user.Team_name);
	}

	private void Start()
	{
		StartCoroutine("_wait");
	}

    private IEnumerator _wait()
    {
        GameObject connectingPopup = null;
        LdbGame game = LDBManager.Instance.GetTable<LdbGame>();
        // The flag is polled once per frame until it is set; the connecting popup covers the wait.
        if (!game.is_ready_network_event_collection) {
            connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -10f), this);
            while (!game.is_ready_network_event_collection) {
                yield return null;
            }
        }
        LdbEventCollection collection = LDBManager.Instance.GetTable<LdbEventCollection>();
        
		getItemNumber.SetItemNumber(collection.get_item_num);
		totalGetItemNumber.SetItemNumber(collection.item_num);

		// 5桁対応
        for (int keta = 2; getItemNumber.KetaCount > keta; keta++) // 4ケタ
		{
            Vector3 pos = getItemNumber.transform.localPosition;
			pos.x += getItemNumber.digit_interval;
			getItemNumber.transform.localPosition = pos;

			pos = getItem_nin.transform.localPosition;
			pos.x += getItemNumber.digit_interval;
			getItem_nin.transform.localPosition = pos;

			pos = getItem_get.transform.localPosition;
			pos.x += getItemNumber.digit_interval;
			getItem_get.transform.localPosition = pos;
		}
		
        // 右寄せになっている「現在▼▼▼ 個」の表示を、文字列のサイズを元に合計の幅を計算し、中央に寄せて表示する
		{
            Vector3 scale = this.total_genzai.transform.localScale;
			// Each label's localScale.x is used as its width, and the number keeps a gap of 15.
			// Example: widths 60, 90 and 30 give a sum of 195 and a left edge of -97.5, so the
			// number sits at -37.5 and the suffix at 67.5.
			float sumWidth = scale.x + totalGetItemNumber.TotalWidth + 15f + total_nin.transform.localScale.x;
			float left = -sumWidth / 2f;
			//現在の座標次の位置
            Vector3 pos = this.total_genzai.transform.localPosition;
			pos.x = left;
			left += total_genzai.transform.localScale.x;
			this.total_genzai.transform.localPosition = pos;
			//現在の数字の座標
            pos = this.totalGetItemNumber.transform.localPosition;
			pos.x = left;
			left += totalGetItemNumber.TotalWidth + 15f;
			this.totalGetItemNumber.transform.localPosition = pos;
			//この後の個の座標
            pos = this.total_nin.transform.localPosition;
			pos.x = left;
			total_nin.transform.localPosition = pos;
		}
        
        // Both banners download together; a connecting popup opened for the data wait is reused
        // here rather than opened twice.
        BannerManager.Instance.StartDownload(new int[] { collection.result_banner_1, collection.result_banner_2 });
        if (BannerManager.Instance.isLoading()) {
            if (connectingPopup == null) {
                connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -10f), this);
            }
            while (BannerManager.Instance.isLoading()) {
                yield return null;
            }
        }
        // Sprites are created only after loading finishes, so the downloaded banners exist.
        BannerManager.Instance.CreateBannerSprite(collection.result_banner_1, titleRoot, Vector3.zero, Vector3.zero);
        BannerManager.Instance.CreateBannerSprite(collection.result_banner_2, itemRoot, Vector3.zero, Vector3.zero);
        
		if(connectingPopup != null) {
			connectingPopup.GetComponent<SeqPopup>().Close();
		}

		//報酬配布
		List<LdbEventCollection.CollectionTotalReward> rewardList = new List<LdbEventCollection.CollectionTotalReward>();
		// Keeps the thresholds in the range (before_item_num, item_num], the ones crossed this
		// stage: with 80 before and 120 now, 50 is skipped, 100 is kept and 150 is not yet
		// reached.
		foreach(var itr in collection.collection_total_reward)
		{
			if(itr.total <= collection.before_item_num) {
				continue;
			}
			if(itr.total <= collection.item_num) {
				rewardList.Add(itr);
			}
		}

		if(rewardList.Count > 0)
		{
			LdbPresent present = LDBManager.Instance.GetTable<LdbPresent>();
			// Requests the present list from the network before the rewards are shown.
			present.GetNetworkPresentList();

			// Sorted ascending because the popup always consumes the list from the front.
			rewardList.Sort((a,b) => a.total - b.total);

			// The mask collider blocks touches during the one-second pause before the popup opens.
			mask.enabled = true;
			yield return new WaitForSeconds(1.0f);
			
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_item_collection_reward", new Vector3(0f, 0f, -10f), this);
			popup.GetComponent<ui_popup_item_collection_reward>().Init(rewardList);
			mask.enabled = false;
		}
    }
	
	/// <summary>
	/// Ignored while a scene change is under way.
	/// </summary>
	private void TouchNextButton() {
        if(SequenceManager.Instance.IsChanging()) {
            return;
        }
        ReturnSequenceManager.ReturnFromMatch(this);
    }
}
