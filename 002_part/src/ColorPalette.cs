/*
 * Keeps the selected color category and moves the "Cursor" child onto the child named for that
 * color in COLOR_NAME_TABLE. Only keys 1 to 8 are in the table, so any other value throws
 * KeyNotFoundException.
 */
using UnityEngine;
using System.Collections.Generic;

public class ColorPalette : MonoBehaviour {

    private readonly Dictionary<int, string> COLOR_NAME_TABLE = new Dictionary<int, string>()
    {
        {1,"Blue"},
        {2,"Green"},
        {3,"Purple"},
        {4,"Red"},
        {5,"Yellow"},
        {6,"Black"},
        {7,"White"},
        {8,"EX"}
    };

    public ClubEditSelectPopup clubEditSelectPopup; //これを経由してカラー変わった旨を通知. とりあえず色だけ

    private int selectColor;

    public virtual int SelectColor
    {
        get
        {
            return selectColor;
        }

        set
        {
            selectColor = value;
            // Both children are found by name on every set, so "Cursor" and the color-named
            // children must exist.
            transform.Find("Cursor").localPosition = transform.Find(COLOR_NAME_TABLE[value]).localPosition;
        }
    }

    void Start()
    {

    }

    void Update()
    {

    }

    /**
     * カラー変わった通知送る 軽々しく使わない
     */
    public void UpdateObject()
    {
        // Redraws every scroll item for the current color; needs clubEditSelectPopup to be
        // assigned.
        clubEditSelectPopup.UpdateObjectAll();
    }
}
