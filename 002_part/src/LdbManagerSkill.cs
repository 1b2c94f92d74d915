/*
 * Holds a fixed table of manager skills and three lists of skill ids: the skills set, the skills
 * owned, and the new skills. ResponseManagerSkill does not read its payload; it refills the lists
 * with fixed ids through SetDmyManagerSkill. SetSkill, AddNewSkill and ClearNewSkill each start a
 * coroutine that resets the shared error flag, waits one frame, and then fires and clears its own
 * one-shot callback. GetSkillInfo reads the static table, and IsOwnSkill checks OwnSkill, so
 * IsOwnSkill only gives meaningful answers once the lists have been filled.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class LdbManagerSkill : LDBTableBase
{
    /// <summary>
    /// Shared by all three request coroutines; each one sets it to false before passing it to its
    /// callback, so overlapping runs read and write the same flag.
    /// </summary>
    private bool is_last_error;

	/// <summary>
	/// Real skills are numbered 0 to 9; Max (10) is their count, and None (-1) has its own row at
	/// index 0 of skill_tbl.
	/// </summary>
	public enum SkillId
	{
        None = -1,
        ZeninKougeki = 0,
        ZeninSyubi,
        Counter,
        TyuuouToppa,
        TyuubanSyouryaku,
        PassSoccer,
        TyuukyoriHou,
        RightSide,
        LeftSide,
        SideEgure,

        Max
    }
    /// <summary>
    /// Four positions numbered 0 to 3, with Max equal to the count, 4.
    /// </summary>
    public enum TacticalButton
    {
        Top = 0,
        Bottom,
        Left,
        Right,

        Max
    }
    /// <summary>
    /// One table row, giving the text, description and icon ids and the effect time for a SkillId.
    /// </summary>
    public struct Skill
    {
        public SkillId id;
        public int name_id;
        public int effect_time;
        public int desc_id;
        public int icon_id;
        public Skill( SkillId _id, int _name_id, int _effect_time, int _desc_id, int _icon_id ) {
            id = _id;
            name_id = _name_id;
            effect_time = _effect_time;
            desc_id = _desc_id;
            icon_id = _icon_id;
        }
    }
    /// <summary>
    /// Sized Max + 1 = 11, so the None row sits at index 0 and SkillId k sits at index k + 1;
    /// GetSkillInfo matches on id, so the lookup does not depend on this order.
    /// </summary>
    private static Skill[] skill_tbl = new Skill[(int)SkillId.Max + 1] {
        new Skill( SkillId.None,            -1 ,-1, -1, -1 ),
        new Skill( SkillId.ZeninKougeki,    0, 30, 0, 0 ),
        new Skill( SkillId.ZeninSyubi,      1, 30, 1, 1 ),
        new Skill( SkillId.Counter,         2, 30, 2, 2 ),
        new Skill( SkillId.TyuuouToppa,     3, 30, 3, 3 ),
        new Skill( SkillId.TyuubanSyouryaku,4, 30, 4, 4 ),
        new Skill( SkillId.PassSoccer,      5, 30, 5, 5 ),
        new Skill( SkillId.TyuukyoriHou,    6, 30, 6, 6 ),
        new Skill( SkillId.RightSide,       7, 30, 7, 7 ),
        new Skill( SkillId.LeftSide,        8, 30, 8, 8 ),
        new Skill( SkillId.SideEgure,       9, 30, 9, 9 ),
    };

    public void ResponseManagerSkill( JsonData j )
    {
        // The payload j is ignored; the lists are reset to fixed contents on every response.
        SetDmyManagerSkill();
    }
    public void ResponseManagerSkillSet( JsonData j )
    {
    }
    public void ResponseManagerSkillAddNew( JsonData j )
    {
    }
    public void ResponseManagerSkillClearNew( JsonData j )
    {
    }

    public delegate void OnSetSkillFinish( bool is_error );
    /// <summary>
    /// One-shot callback: the coroutine nulls it after calling it, so a caller must assign it again
    /// before each SetSkill.
    /// </summary>
    public OnSetSkillFinish onSetSkillFinish;
    public void SetSkill()
    {
        StartCoroutine( _set_skill() );
    }
    private IEnumerator _set_skill()
    {
        NetworkManager nm = NetworkManager.Instance;
        is_last_error = false;
        // The one-frame wait means the callback never runs inside the SetSkill call itself.
        yield return null;

        if ( onSetSkillFinish != null ) {
            onSetSkillFinish( is_last_error );
            onSetSkillFinish = null;
        }
    }

    public delegate void OnAddNewSkillFinish( bool is_error );
    /// <summary>
    /// One-shot like onSetSkillFinish; the _add_skill ids passed to AddNewSkill do not reach any
    /// list in this code.
    /// </summary>
    public OnAddNewSkillFinish onAddNewSkillFinish;
    public void AddNewSkill( int[] _add_skill )
    {
        StartCoroutine( _add_new_skill( _add_skill ) );
    }
    private IEnumerator _add_new_skill( int[] _add_skill )
    {
        NetworkManager nm = NetworkManager.Instance;
        is_last_error = false;
        yield return null;

        if ( onAddNewSkillFinish != null ) {
            onAddNewSkillFinish( is_last_error );
            onAddNewSkillFinish = null;
        }
    }

    public delegate void OnClearNewSkillFinish( bool is_error );
    /// <summary>
    /// One-shot callback, cleared after use; NewSkill is not modified by ClearNewSkill here.
    /// </summary>
    public OnClearNewSkillFinish onClearNewSkillFinish;
    public void ClearNewSkill()
    {
        StartCoroutine( _clear_new_skill() );
    }
    private IEnumerator _clear_new_skill()
    {
        NetworkManager nm = NetworkManager.Instance;
        is_last_error = false;
        yield return null;

        if ( onClearNewSkillFinish != null ) {
            onClearNewSkillFinish( is_last_error );
            onClearNewSkillFinish = null;
        }
    }
    /// <summary>
    /// Linear search by id; an id with no row falls back to row 0, the all -1 None entry. For
    /// example, Counter returns name_id 2 and effect_time 30.
    /// </summary>
    public static Skill GetSkillInfo( SkillId _id )
    {
        foreach ( Skill skill in skill_tbl ) {
            if ( _id == skill.id ) {
                return skill;
            }
        }

        return skill_tbl[0];
    }

    /// <summary>
    /// Compares the enum's int value against OwnSkill; after SetDmyManagerSkill, every id from 0 to
    /// 9 gives true and None (-1) gives false.
    /// </summary>
    public bool IsOwnSkill( SkillId _id )
    {
        foreach ( int id in OwnSkill ) {
            if ( (int)_id == id ) {
                return true;
            }
        }
        return false;
    }

    private void SetDmyManagerSkill()
    {
        // The null checks are there because the lists are public fields that callers could set to
        // null.
        if ( SettingSkill == null ) { SettingSkill = new List<int>(); }
        SettingSkill.Clear();
        // The fixed set order is 3, 2, 8, 7, which is TyuuouToppa, Counter, LeftSide, RightSide.
        SettingSkill.Add( (int)3 );
        SettingSkill.Add( (int)2 );
        SettingSkill.Add( (int)8 );
        SettingSkill.Add( (int)7 );

        if ( OwnSkill == null ) { OwnSkill = new List<int>(); }
        OwnSkill.Clear();
        OwnSkill.Add( (int)0 );
        OwnSkill.Add( (int)1 );
        OwnSkill.Add( (int)2 );
        OwnSkill.Add( (int)3 );
        OwnSkill.Add( (int)4 );
        OwnSkill.Add( (int)5 );
        OwnSkill.Add( (int)6 );
        OwnSkill.Add( (int)7 );
        OwnSkill.Add( (int)8 );
        OwnSkill.Add( (int)9 );

        // NewSkill is left empty.
        if ( NewSkill == null ) { NewSkill = new List<int>(); }
        NewSkill.Clear();
    }

    /// <summary>
    /// These lists store SkillId values as plain ints.
    /// </summary>
    public List<int> SettingSkill = new List<int>();
    public List<int> OwnSkill = new List<int>();
    public List<int> NewSkill = new List<int>();
}
