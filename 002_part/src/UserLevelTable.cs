/*
 * One level's row; UserLevelTableManager stores it at array slot level, not level minus one.
 */
using UnityEngine;

[System.Serializable]
public class UserLevelTable : ScriptableObject
{
    public int level;
    public int exp;
    public int tp_max;
    public int cost_max;
}
