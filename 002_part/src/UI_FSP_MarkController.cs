/*
 * Shows an area and a detailed area on two labels as the enum member names of the given E_AREA and
 * E_AREA_D values, skipping any label left unset.
 */
using UnityEngine;

public class UI_FSP_MarkController : MonoBehaviour {
	public UILabel area_name;
	public UILabel area_detail_name;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
	    
	}


	public void SetAreaName(UI_formation_datas.E_AREA _area, UI_formation_datas.E_AREA_D _area_detail) {
		if(null != this.area_name) {
			this.area_name.text = System.Enum.GetName(typeof(UI_formation_datas.E_AREA), (int)_area);
		}
		if(null != this.area_detail_name) {
			this.area_detail_name.text = System.Enum.GetName(typeof(UI_formation_datas.E_AREA_D), (int)_area_detail);
		}
	}
}
