/*
 * Fills one country slot from the LdbStudyAbroad table. SetSlotData stores the country array index
 * and captures the description label's current scale. It then calls SetCountryData, which writes
 * the name and description, narrows the description to a fixed width and sets the icon sprite
 * through SetCountryIcon. A touch later forwards the stored index to the target with SendMessage.
 */
using UnityEngine;

//This script is used to control the panel that displays country information.
//Please attach this sctipt to StudyAbroadContentSlotCountry prefab.
public class StudyAbroadContentSlotCountry : MonoBehaviour
{
	private GameObject  touchTarget;    //画面遷移のため
	public GameObject   glpSet;         //このサイトで使われているイメージはすべて1枚絵です。
	public GameObject   glpBrowse;      //だんだん暗くするとか、枠がでるとかは画像をグレースケールから徐々に1枚絵にしています。
	public GameObject   lblCountry;     //国名が表示されるラベルです。
	public GameObject   lblDescription; //国情報が表示されます。
	public GameObject   iconRoot;       //国家アイコンが表示されます。

	public GameObject 	iconCountry;
	private int country_index = -1;     //国番号です。
	private int country_icon_id = -1;
	int DESCRIPTION_WIDTH = 410;        //ケニアの国情報のラベルの横幅、これ以上は伸ばさない。そのため、もし横に長くなる場合は文字サイズが縮小される。
	private Vector3 default_scale = new Vector3(16.0f , 16.0f , 1.0f);//ケニアの文字サイズが初期値が(16 , 16 , 1)と定まっている。

	//タッチターゲットの設定、country_indexにLdbStudyAbroad.csから取ってきたcountryの番号が入ります。
	//国によって値が違うのでLdbStudyAbroad.csからちゃんと取ってきてください。
	public void SetSlotData(GameObject target , int country)
	{
		country_index = country;
		// The scale read here replaces the field's initial (16,16,1), so the width fit below
		// starts from whatever scale the label currently has.
		default_scale = lblDescription.GetComponent<UILabel>().transform.localScale;
		SetCountryData();
		touchTarget = target;
	}
	//タッチすると選択した国に飛びます。
	private void TouchResultButton()
	{
		if(touchTarget != null)
		{
			// The receiver gets the countryData array index, not the country id.
			// StudyAbroadCountry.TouchSelectCountryButton takes it as its int argument.
			touchTarget.SendMessage("TouchSelectCountryButton" , country_index);
		}
	}
	//lblCountryに国名が入る。また、国情報の大きさが初期の大きさで伸ばしたとき、設定値以下の大きさになる場合もとのサイズより大きく伸ばされないようにして、はみ出るのを防ぐ。
	private void SetCountryData()
	{
		LdbStudyAbroad lsa = LDBManager.Instance.GetTable<LdbStudyAbroad>();
		lblCountry.GetComponent<UILabel>().text = lsa.countryData[country_index].name;
		UILabel lblDescript = lblDescription.GetComponent<UILabel>();
		lblDescript.text = lsa.countryData[country_index].description;
		lblDescript.transform.localScale = this.default_scale;
		Vector3 localscale = lblDescript.transform.localScale;
		// Only x is shrunk, so the drawn width becomes exactly DESCRIPTION_WIDTH and the height
		// keeps its scale. For example, scale 16 and relativeSize.x 30 give 480 > 410, so y =
		// 410/480 ≈ 0.854 and x becomes about 13.67.
		if(DESCRIPTION_WIDTH < (localscale.x * lblDescript.relativeSize.x))
		{
			float y = DESCRIPTION_WIDTH / (localscale.x * lblDescript.relativeSize.x);
			localscale.x = localscale.x * y;
			lblDescript.transform.localScale = localscale;
		}
		SetCountryIcon();
	}
	//countryIconが決められたIDの絵に変化する。
	private void SetCountryIcon()
	{
		LdbStudyAbroad lsa = LDBManager.Instance.GetTable<LdbStudyAbroad>();

		// The icon id stored in the country row is mapped to a sprite name by the table.
		country_icon_id = lsa.countryData[country_index].iconId;
		iconCountry.GetComponent<UISprite>().spriteName = lsa.GetCountrySpriteName(country_icon_id);
	}
}
