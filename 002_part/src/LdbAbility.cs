/// <summary>
/// Answers ability lookups by index into the table held by LoadAbilitySkill.Instance.ability
/// instead of querying SQLite, and returns a fixed default for any index outside that table.
/// </summary>
public class LdbAbility : LDBTableBase
{
	public LdbAbility() : base()
	{
	}

    public int GetAbilityIconId (int number)
    {
        // Each getter fetches the table reference on every call and uses the same bounds check:
        // with 10 entries, indexes 0 to 9 are read, while 10 or -1 return 0.
        AbilitySkillData data = LoadAbilitySkill.Instance.ability;
        int max = data.table.Length;
        if (number >= max || number < 0) {return 0;}
        return data.table [number].iconId;
    }

    public string GetAbilityName (int number)
    {
        AbilitySkillData data = LoadAbilitySkill.Instance.ability;
        int max = data.table.Length;
        // Out-of-range indexes give string.Empty rather than null.
        if (number >= max || number < 0) {return string.Empty;}
        return data.table [number].name;
    }

    public string GetAbilityDescription (int number)
    {
        AbilitySkillData data = LoadAbilitySkill.Instance.ability;
        int max = data.table.Length;
        if (number >= max || number < 0) {return string.Empty;}
        return data.table [number].description;
    }

    public int GetAbilityType (int number)
    {
        AbilitySkillData data = LoadAbilitySkill.Instance.ability;
        int max = data.table.Length;
        if (number >= max || number < 0) {return 0;}
        // type and category are cast to int, so callers receive their numeric values.
        return (int)data.table [number].type;
    }

    public int GetAbilityCategory (int number)
    {
        AbilitySkillData data = LoadAbilitySkill.Instance.ability;
        int max = data.table.Length;
        if (number >= max || number < 0) {return 0;}
        return (int)data.table [number].category;
    }

    public float GetAbilityRate (int number)
    {
        AbilitySkillData data = LoadAbilitySkill.Instance.ability;
        int max = data.table.Length;
        if (number >= max || number < 0) {return 0;}
        return data.table [number].rate;
    }
}
