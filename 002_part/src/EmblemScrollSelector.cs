/*
 * Emblem version of ScrollSelector that fills the item slots with emblems, with slot 2 as the
 * center. For colors 1 to 7, each slot shows color*10000 plus a wrapped number around
 * selectNumber. For color 8, each slot shows an entry of ExEmblemIds around selectIndex.
 * UpdateObjectAll also saves the normal number while EX is shown and restores it on leaving EX. It
 * hides the off-center flick items when there is at most one EX emblem.
 */
using UnityEngine;

public class EmblemScrollSelector : ScrollSelector
{
    public override void UpdateObject(int color, int index)
    {
        int number;
        EmblemObject eo = objectList[index].GetComponent<EmblemObject>();

        if (color == 8)
        {
            // Slot i shows index selectIndex+i-2; e.g. with 4 EX ids and selectIndex 0, slot 0
            // gets -2+4=2 and slot 1 gets 3. Only one wrap is applied.
            number = selectIndex + index - 2;

            LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();

            // With a single EX id, every slot shows it.
            if(ldbUser.ExEmblemIds.Length == 1)
            {
                number = 0;
            }

            if (number < 0)
            {
                number += ldbUser.ExEmblemIds.Length;

            }
            else if (ldbUser.ExEmblemIds.Length - 1 < number)
            {
                number -= ldbUser.ExEmblemIds.Length;
            }

            if (eo != null) eo.SetEmblem(ldbUser.ExEmblemIds[number]);
        }
        else
        {
            // Normal colors use the wrapped number, e.g. color 3 and number 5 give id 30005.
            number = roundSelectNumber(selectNumber + index - 2);
            if (eo != null) eo.SetEmblem(color * 10000 + number);
        }
        // _waitScroll polls this flag before allowing the next scroll.
        updateObjectFinish = true;
    }

    public override void UpdateObjectAll(int color)
    {
        LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
        if (color == 8) //EX
        {
            // Entering EX saves the current number; once a normal color has been drawn
            // (preSelectColor not -1), the view also restarts at the first EX emblem.
            preSelectNumber = selectNumber;
            if (preSelectColor != -1)
            {
                selectNumber = LoadABEmblem.Instance.GetTextuerNo(ldbUser.ExEmblemIds[0]); //先頭から
                selectIndex = 0;
            }
        }
        else
        {
            // Leaving EX restores the saved number once and clears it back to -1.
            if(preSelectNumber != -1)
            {
                selectNumber = preSelectNumber;
                preSelectNumber = -1;
            }
            preSelectColor = color;
        }

        int number;
        for (int i = 0; i < objectList.Count; ++i)
        {
            EmblemObject eo = objectList[i].GetComponent<EmblemObject>();

            if (color == 8)
            {
                
                number = selectIndex + i - 2;

                if (ldbUser.ExEmblemIds.Length == 1)
                {
                    number = 0;
                }
                if (number < 0)
                {
                    number += ldbUser.ExEmblemIds.Length;

                }
                else if (ldbUser.ExEmblemIds.Length - 1 < number)
                {
                    number -= ldbUser.ExEmblemIds.Length;
                }

                if (eo != null) eo.SetEmblem(ldbUser.ExEmblemIds[number]);
            }
            else
            {
                number = roundSelectNumber(selectNumber + i - 2);


                if (eo != null) eo.SetEmblem(color * 10000 + number);
            }
        }

        // Flicks are re-enabled for normal colors or several EX ids, and Reset then snaps every
        // item to its slot layout.
        if(color != 8 || 1 < ldbUser.ExEmblemIds.Length)
        {
            for (int i = 0; i < flicks.Length; i++)
            {
                flicks[i].SetActive(true);
            }
        }
        Reset();

        // With one or zero EX emblems, flicks away from the local origin are hidden so only the
        // center one stays.
        if(color == 8 && ldbUser.ExEmblemIds.Length <= 1)
        {
            for(int i=0;i<flicks.Length;i++)
            {
                Vector3 pos = flicks[i].transform.localPosition;
                if((pos.x != 0
                    || pos.y != 0))
                {
                    flicks[i].SetActive(false);
                }
            }
        }
        updateObjectFinish = true;
    }
}
