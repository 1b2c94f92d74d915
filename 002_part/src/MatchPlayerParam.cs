/*
 * Copies one match player's data from the native plugin into public fields on every frame, so the
 * values can be inspected while a match runs. _teamSide and _regularIndex pick the player. Update
 * fills the b-prefixed fields from the base parameters, the c-prefixed fields from the corrected
 * parameters, the POS_ fields from the position levels, and then the position, style, isiki,
 * attribute, special-state and condition fields. Any value typed into these fields is overwritten
 * on the next frame.
 */
using UnityEngine;

public class MatchPlayerParam : MonoBehaviour
{
	/// <summary>
	/// Together with _regularIndex, this is the key passed to every plugin call in Update; Update
	/// reads these two fields but never writes them.
	/// </summary>
	public LANTEBEX.TEAM_SIDE _teamSide;

	public int _regularIndex;

	/// <summary>
	/// Update never writes _playerId, _name, fldposx or fldposy, so they keep whatever value they
	/// are given.
	/// </summary>
	public int _playerId;

	public string _name;

	public float fldposx;

	public float fldposy;

	/// <summary>
	/// The b-prefixed fields mirror PluginPlayer_GetPlayerBaseParameter, one field per member of
	/// PLAYER_DATA_PARAM with the same name.
	/// </summary>
	public int bSHOOT;

	public int bDRIBBLE;

	public int bPASS;

	public int bTACKLE;

	public int bPASSCUT;

	public int bSAVING;

	public int bHIGHBALL;

	public int bPKSAVE;

	public int bFEED;

	public int bRESPONSE;

	public int bSPEED;

	public int bPOWER;

	public int bSTAMINA;

	public int bOFFENSE;

	public int bDEFENSE;

	/// <summary>
	/// The c-prefixed fields mirror PluginPlayer_GetPlayerCorrectParameter, in the same member
	/// order as the b-prefixed fields.
	/// </summary>
	public int cSHOOT;

	public int cDRIBBLE;

	public int cPASS;

	public int cTACKLE;

	public int cPASSCUT;

	public int cSAVING;

	public int cHIGHBALL;

	public int cPKSAVE;

	public int cFEED;

	public int cRESPONSE;

	public int cSPEED;

	public int cPOWER;

	public int cSTAMINA;

	public int cOFFENSE;

	public int cDEFENSE;

	public int POS_GK;

	public int POS_LSDF;

	public int POS_RSDF;

	public int POS_CDF;

	public int POS_DMF;

	public int POS_LSMF;

	public int POS_RSMF;

	public int POS_AMF;

	public int POS_LWING;

	public int POS_RWING;

	public int POS_FW;

	public NativePluginMatchPlayer.PLAYER_POSI_SIMPLE _basePosition;

	public NativePluginMatchPlayer.PLAYSTYLE _playStyle;

	public NativePluginMatchPlayer.ISIKI _isiki;

	public int _attribute;

	public int _specialState;

	public MatchPlayerCondition.Condition _condition;

	private void Update()
	{
		// This one struct is filled twice. The base values must be copied out before the corrected
		// call at the next fill overwrites it, so the two blocks cannot be swapped or merged.
		NativePluginMatchPlayer.PLAYER_DATA_PARAM param = default(NativePluginMatchPlayer.PLAYER_DATA_PARAM);
		NativePluginMatchPlayer.PluginPlayer_GetPlayerBaseParameter(this._teamSide, this._regularIndex, ref param);
		this.bSHOOT = param.SHOOT;
		this.bDRIBBLE = param.DRIBBLE;
		this.bPASS = param.PASS;
		this.bTACKLE = param.TACKLE;
		this.bPASSCUT = param.PASSCUT;
		this.bSAVING = param.SAVING;
		this.bHIGHBALL = param.HIGHBALL;
		this.bPKSAVE = param.PKSAVE;
		this.bFEED = param.FEED;
		this.bRESPONSE = param.RESPONSE;
		this.bSPEED = param.SPEED;
		this.bPOWER = param.POWER;
		this.bSTAMINA = param.STAMINA;
		this.bOFFENSE = param.OFFENSE;
		this.bDEFENSE = param.DEFENSE;
		NativePluginMatchPlayer.PluginPlayer_GetPlayerCorrectParameter(this._teamSide, this._regularIndex, ref param);
		this.cSHOOT = param.SHOOT;
		this.cDRIBBLE = param.DRIBBLE;
		this.cPASS = param.PASS;
		this.cTACKLE = param.TACKLE;
		this.cPASSCUT = param.PASSCUT;
		this.cSAVING = param.SAVING;
		this.cHIGHBALL = param.HIGHBALL;
		this.cPKSAVE = param.PKSAVE;
		this.cFEED = param.FEED;
		this.cRESPONSE = param.RESPONSE;
		this.cSPEED = param.SPEED;
		this.cPOWER = param.POWER;
		this.cSTAMINA = param.STAMINA;
		this.cOFFENSE = param.OFFENSE;
		this.cDEFENSE = param.DEFENSE;
		NativePluginMatchPlayer.PLAYER_DATA_POSILEV param2 = default(NativePluginMatchPlayer.PLAYER_DATA_POSILEV);
		NativePluginMatchPlayer.PluginPlayer_GetPlayerPosilev(this._teamSide, this._regularIndex, ref param2);
		this.POS_GK = param2.POS_GK;
		this.POS_LSDF = param2.POS_LSDF;
		this.POS_RSDF = param2.POS_RSDF;
		this.POS_CDF = param2.POS_CDF;
		this.POS_DMF = param2.POS_DMF;
		this.POS_LSMF = param2.POS_LSMF;
		this.POS_RSMF = param2.POS_RSMF;
		this.POS_AMF = param2.POS_AMF;
		this.POS_LWING = param2.POS_LWING;
		this.POS_RWING = param2.POS_RWING;
		this.POS_FW = param2.POS_FW;
		this._basePosition = NativePluginMatchPlayer.PluginPlayer_GetBasePosition(this._teamSide, this._regularIndex);
		this._playStyle = NativePluginMatchPlayer.PluginPlayer_GetPlayStyle(this._teamSide, this._regularIndex);
		// Isiki is returned through a ref argument straight into the field, unlike its neighbours,
		// which come back as return values.
		NativePluginMatchPlayer.PluginPlayer_GetIsiki(this._teamSide, this._regularIndex, ref this._isiki);
		this._attribute = NativePluginMatchPlayer.PluginPlayer_GetAttribute(this._teamSide, this._regularIndex);
		this._specialState = NativePluginMatchPlayer.PluginPlayer_GetSpecialStateFlag(this._teamSide, this._regularIndex);
		this._condition = NativePluginMatchPlayer.PluginPlayer_GetCondition(this._teamSide, this._regularIndex);
	}
}
