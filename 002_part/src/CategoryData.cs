/*
 * Serializable record pairing label text, an icon name and a Unity color.
 */
using UnityEngine;

[System.Serializable]
public class CategoryData
{
    public string text;
    public string iconName;
    public Color color;
    public CategoryData()
    {
    }
}
