/*
 * Shows a player's model and national flag, and makes the model sway with the device's gyroscope.
 * Init builds the model through figure_ctrl, then works out the master id to decide which flag id
 * to pass to flag_man. Update turns the current gyro rotation rate into a small, bounded tilt of
 * the model's root every frame.
 */
using UnityEngine;

public class UI_PDP_PlayerFigureManager : MonoBehaviour
{
	public NationalFlagManager flag_man;	// 国旗
	public UI_PDP_FigureController figure_ctrl;		// キャラクター

	// ========================================
	void Awake ()
	{
		// The gyroscope must be switched on before Input.gyro.rotationRate returns live readings.
		Input.gyro.enabled = true;
	}

	// ========================================
	void OnDestroy ()
	{

	}

	// ========================================
	void Start ()
	{
		
	}
	
	// ========================================
	// Update is called once per frame
	void Update ()
	{
		// The gyro is re-enabled every frame, so the check below normally passes.
		Input.gyro.enabled = true;

		if( null != figure_ctrl )
		{
			if( true == Input.gyro.enabled )
			{
				GameObject go = figure_ctrl.GetModelRootObject();
				if( null != go )
				{
					Gyroscope GyroRef = Input.gyro;
					
					Vector3 rot_velo = GyroRef.rotationRate;

					// Each axis is clamped to ±3 rad/s and scaled to at most ±11.25 degrees. For
					// example, 1.5 rad/s gives 1.5 / 3 × 11.25 = 5.625 degrees.
					rot_velo.x = Mathf.Clamp( rot_velo.x, -3.0f, 3.0f ) / 3.0f * 11.25f;
					rot_velo.y = Mathf.Clamp( rot_velo.y, -3.0f, 3.0f ) / 3.0f * 11.25f;
					rot_velo.z = Mathf.Clamp( rot_velo.z, -3.0f, 3.0f ) / 3.0f * 11.25f;

					// The angles are set directly from the rotation rate, not added to the
					// previous angles, so the model tilts while the device turns and returns to
					// zero when it is held still.
					go.transform.localEulerAngles = rot_velo;
				}
			}
		}
	}

	// ========================================
	public GameObject Init( long _player_id, int _flag_id, bool _is_use_master_id, bool _is_gk=false, bool _is_use_origin_uniform_for_model = false )
	{
		GameObject go = null;

		if( null != this.figure_ctrl )	// キャラクター
		{
			// The model is built from master data with the original team uniform only when both
			// flags are set. If no master asset is found, go stays null and the method returns
			// null.
			if( ( true == _is_use_master_id ) &&
				( false != _is_use_origin_uniform_for_model ) )
			{
				PlayerMasterAsset pma = PlayerMasterManager.Instance.Get( (int)_player_id );
				if( null != pma )
				{
					go = figure_ctrl.InitFromPlayerMasterId(
						_player_id, 
						UI_PDP_FigureController.E_KIND.PLAYER_FIGURE_WITH_BASE,
						pma.org_team_uniform_color, 
						PlayerModelTextureConfigManager.E_HOME_OR_AWAY.HOME,
						new Vector3(300,300,1), 
						_is_gk, 
						true, 
						-1.0f );
				}
			}
			else
			{
				go = figure_ctrl.Init( _player_id, UI_PDP_FigureController.E_KIND.PLAYER_FIGURE_WITH_BASE, new Vector3(300,300,1), _is_use_master_id, _is_gk, false );
			}
		}
		
		// ----------------------------------------
		int master_id = (int)_player_id;
		// Without the master-id flag, _player_id is a different id that has to be converted to a
		// master id first.
		if( false == _is_use_master_id )
		{
			master_id = UI_get_comm_datas.GetMasterId( _player_id );
		}

		// For players that either coach check accepts, the given flag id is replaced with -2
		// before it is passed to flag_man.
		if( ModelManager.IsSkillAddCoach( master_id ) || PlayerMasterManager.Instance.IsSkillLevelUpCoach( master_id ) )
		{
			_flag_id = -2;
		}

		// ----------------------------------------
		flag_man.Init( _flag_id, 64 );	// 国旗

		// ----------------------------------------
		return go;
	}

	// ========================================
}
