/*
 * Builds one gacha prize card for a player id and shows or removes it with a chosen transition.
 * Init fills the rarity sprite, the name label and the key-man skill labels from master data. It
 * then spawns a figure prefab as a child and has its figure controller build the player model,
 * nudged by field position. Appear, Disappear and Hide read the effect that Init stored: an alpha
 * fade on the go_children widgets and the figure, an elastic scale on the figure, or nothing. Init
 * must therefore run before them.
 */
using UnityEngine;
using System;

public class GachaPlayerController : MonoBehaviour
{
	GameObject go_figure;
	GameObject go_model;
	//モデルのGameObject取得
	public GameObject goModel
	{
		get
		{
			return go_model;
		}
	}

	UI_PDP_FigureController figure_ctrl;

	E_APPEAR_EFFECT appear_effect = E_APPEAR_EFFECT.ALPHA;
	/// <summary>
	/// Added to the model's local position, indexed by the record's position value; the six entries
	/// cover positions 0 to 5.
	/// </summary>
	Vector3[] figure_offset = new Vector3[]{
		new Vector3(+20, +10, 0), // keeper
		new Vector3(+10, +0, 0), // back
		new Vector3(+0, +2, 0), // fore
		new Vector3(+0, +0, 0), // midfielder
		new Vector3(+0, +17, 0), // pivot
		new Vector3(-20, +14, 0), // striker
	};
	/// <summary>
	/// Widgets faded along with the figure in the ALPHA effect, and switched on or off in the SCALE
	/// effect.
	/// </summary>
	public GameObject[] go_children;

	/// <summary>
	/// When true, the skill description label is cleared and only the skill name is shown.
	/// </summary>
	public bool is_low_height = false;

	public UISprite sp_rarity;
	public UILabel label_player_name;
	public UILabel label_skill_name;
	public UILabel label_skill_text;

	void Awake ()
	{
	}
		
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
		
	//プレイヤーの情報からプレイヤーを作る
	//基本的にプレイヤーモデルを生成するが、テクスチャだけ強制的に選手画像にする
	public GameObject Init( int _player_mst_id, float _figure_z, E_APPEAR_EFFECT _effect = E_APPEAR_EFFECT.ALPHA )
	{
		appear_effect = _effect;

		int rarity = UI_PDP_Utils.GetPlayerRarity(_player_mst_id);

		//select名
		string player_name = UI_get_comm_datas.get_player_data( _player_mst_id, UI_get_comm_datas.PLAYER_DATA_INDEX.NAME_L, true ) as string;

		// Stay empty when the player has no key-man skill (id zero or less), which blanks both
		// skill labels.
		string skill_key_man_name = string.Empty;
		string skill_key_man_text = string.Empty;
		int skill_key_man = Convert.ToInt32( UI_get_comm_datas.get_player_data( _player_mst_id, UI_get_comm_datas.PLAYER_DATA_INDEX.SKILL_KEYMAN, true ) );
		if( 0 < skill_key_man )
		{
			//スキル名
			skill_key_man_name = UI_skill_datas.get_skill_data( skill_key_man, UI_skill_datas.SKILL_DATA_INDEX.NAME ) as string;
			//スキル説明
			skill_key_man_text = UI_skill_datas.get_skill_data( skill_key_man, UI_skill_datas.SKILL_DATA_INDEX.EFFECT ) as string;
		}

		//レアリティ星
		if( null != sp_rarity )
		{
			sp_rarity.spriteName = UI_PDP_RealityController.GetSpriteName( rarity, UI_PDP_RealityController.E_SIZE.S );
			sp_rarity.MakePixelPerfect();
		}

		//選手名
		if( null != label_player_name )
		{
			label_player_name.text = player_name;
			// Only the x scale is shrunk so the drawn width fits 188; e.g. scale.x 1 with
			// relativeSize.x 235 gives width 235, rate 0.8, so scale.x becomes 0.8.
			float max_width = 188f;
			Vector3 scale = label_player_name.transform.localScale;
			float width = scale.x * label_player_name.relativeSize.x;
			if( max_width < width )
			{
				float rate = max_width / width;
				scale.x = scale.x * rate;
				label_player_name.transform.localScale = scale;
			}
		}

		if( !is_low_height )
		{
			//スキル名
			if( null != label_skill_name )
			{
				label_skill_name.text = skill_key_man_name;
			}

			//スキルテキスト
			if( null != label_skill_text )
			{
				label_skill_text.text = skill_key_man_text;
			}
		}
		else
		{
			//スキル名
			if( null != label_skill_name )
			{
				label_skill_name.text = skill_key_man_name;
			}

			//スキルテキスト
			if( null != label_skill_text )
			{
				label_skill_text.text = string.Empty;
			}
		}

		// Cleared first so that a failed prefab load or a missing figure controller makes Init
		// return null.
		go_model = null;

		// フィギュアRootを生成
		GameObject fig_prefab = Resources.Load("Prefabs/UI_Parts/Gacha/Figure") as GameObject;
		go_figure = NGUITools.AddChild( this.gameObject, fig_prefab );
		if ( null != go_figure )
		{
			PlayerMasterAsset record = PlayerMasterManager.Instance.Get( _player_mst_id );
			// y works out to -32.
			go_figure.transform.localPosition = new Vector3( 320.0f, -70.0f + 38.0f, _figure_z );

			// FigureController取得 Playerデータ入れて再表示してフィギュアモデルを生成させる
			figure_ctrl = go_figure.GetComponent<UI_PDP_FigureController>();
			if ( null != figure_ctrl )
			{
				// The returned model is what this method hands back to the caller.
				go_model = figure_ctrl.InitFromPlayerMasterId( _player_mst_id, UI_PDP_FigureController.E_KIND.PLAYER_FIGURE, record.org_team_uniform_color, PlayerModelTextureConfigManager.E_HOME_OR_AWAY.HOME, new Vector3(215,215,1) );

				//ポジションごとにちょっと座標を移動する
				if ( null != go_model )
				{
					int position = record.position;
					// A position value of 5 moves the model by (-20, +14, 0).
					go_model.transform.localPosition += figure_offset[position];
				}

				if( null != figure_ctrl.model_texture )
				{
					figure_ctrl.model_texture.SetActive( true );
				}
			}
		}
		return go_model;
	}

	//出現させる
	public void Appear()
	{
		gameObject.SetActive( true );
		// With NONE, activating the root is the whole effect.
		switch( appear_effect )
		{
		case E_APPEAR_EFFECT.NONE:
			break;
		case E_APPEAR_EFFECT.ALPHA:
			if( null != go_children )
			{
				foreach( GameObject go_child in go_children )
				{
					if( null != go_child )
					{
						go_child.SetActive( true );
						TweenAlpha.Begin( go_child, 0.5f, 1f );
					}
				}
			}
			if( null != go_figure )
			{
				go_figure.SetActive( true );
				UITweener tw = TweenAlpha.Begin( go_figure, 0.5f, 1f );
				// OnFinishedAppear is empty, so the callback has no effect.
				tw.onFinished = OnFinishedAppear;
			}
			break;
		case E_APPEAR_EFFECT.SCALE:
			if( null != go_children )
			{
				foreach( GameObject go_child in go_children )
				{
					if( null != go_child )
					{
						go_child.SetActive( true );
					}
				}
			}
			// The figure grows to scale 1 over 1.5 seconds; after Hide it starts from zero scale.
			if( null != go_figure )
			{
				go_figure.SetActive( true );
				
				//bounceを使うと見えなくなるので、リバウンド？を使用
				iTween.ScaleTo( go_figure, iTween.Hash( "x", 1f, "y", 1f, "time", 1.5, "easetype", "easeOutElastic" ) );
			}
			break;
		}
	}

	//出現後処理
	void OnFinishedAppear( UITweener tw )
	{
	}

	//消す
	public void Disappear()
	{
		// With NONE the root is deactivated at once; ALPHA and SCALE leave the root active and act
		// on the children and the figure.
		switch( appear_effect )
		{
		case E_APPEAR_EFFECT.NONE:
			gameObject.SetActive( false );
			break;
		case E_APPEAR_EFFECT.ALPHA:
			if( null != go_children )
			{
				foreach( GameObject go_child in go_children )
				{
					if( null != go_child )
					{
						// Activated before fading so that the fade runs even if the child was off;
						// each child turns itself off when its 0.3 second fade ends.
						go_child.SetActive( true );
						UITweener tw = TweenAlpha.Begin( go_child, 0.3f, 0f );
						tw.onFinished = OnFinishedDisappear;
					}
				}
			}
			if( null != go_figure )
			{
				go_figure.SetActive( true );
				UITweener tw = TweenAlpha.Begin( go_figure, 0.3f, 0f );
				tw.onFinished = OnFinishedDisappear;
			}
			break;
		case E_APPEAR_EFFECT.SCALE:
			if( null != go_children )
			{
				foreach( GameObject go_child in go_children )
				{
					if( null != go_child )
					{
						// Under SCALE the children vanish at once, while the figure shrinks to
						// zero over 0.2 seconds and stays active.
						go_child.SetActive( false );
					}
				}
			}
			if( null != go_figure )
			{
				go_figure.SetActive( true );
				iTween.ScaleTo( go_figure, iTween.Hash( "x", 0f, "y", 0f, "time", 0.2 ) );
			}
			break;
		}
	}

	//消滅後処理
	void OnFinishedDisappear( UITweener tw )
	{
		// tw.gameObject is the object that faded, so each child and the figure is deactivated
		// separately.
		tw.gameObject.SetActive( false );
	}

	//隠す
	public void Hide()
	{
		// Deactivates the root and then sets the starting state for the next Appear.
		gameObject.SetActive( false );

		switch( appear_effect )
		{
		case E_APPEAR_EFFECT.NONE:
			break;
		case E_APPEAR_EFFECT.ALPHA:
			if( null != go_children )
			{
				foreach( GameObject go_child in go_children )
				{
					if( null != go_child )
					{
						UIWidget widget = go_child.GetComponent<UIWidget>();
						if( null != widget )
						{
							// Under ALPHA, each child's UIWidget is set to zero alpha so that
							// Appear can fade it up to 1.
							Color color = widget.color;
							color.a = 0f;
							widget.color = color;
						}
					}
				}
			}
			break;
		case E_APPEAR_EFFECT.SCALE:
			if( null != go_figure )
			{
				// Under SCALE, the figure is set to zero scale so that Appear's ScaleTo grows it
				// from nothing.
				go_figure.transform.localScale = Vector3.zero;
			}
			break;
		}
	}
	
	//遷移エフェクトの種類
	public enum E_APPEAR_EFFECT
	{
		NONE,
		ALPHA,
		SCALE,
	}

}
