/*
 * Slides a set of rows in from the side one after another, as a coroutine that a caller starts.
 * Every row is first shifted right by InitX. Then each active row in turn waits WaitTime and
 * tweens to local x 0 over AnimTime. After one more AnimTime all move tweens are stopped and every
 * row, active or not, is snapped to x 0.
 */
using UnityEngine;
using System.Collections;

public class SlideInEffect : MonoBehaviour
{
    public GameObject[] rows;

    public float InitX { private get; set; }
    public float AnimTime { get; set; }
    public float WaitTime { get; set; }

    private bool isPlaying = false;

    private void Awake()
    {
        // Defaults to a 640 shift and half-second timings; with three active rows the slide takes
        // about 3 × 0.5 + 0.5 = 2 seconds.
        InitX = 640f;
        AnimTime = 0.5f;
        WaitTime = 0.5f;
    }

    public void AddRows(GameObject[] objs)
    {
        // Copies the references into a new array, replacing any rows set in the inspector.
        rows = new GameObject[objs.Length];
        for (int i = 0; i < objs.Length; ++i)
        {
            rows[i] = objs[i];
        }
    }

    public IEnumerator SlideIn()
    {
        isPlaying = true;

        for (int i = 0; i < rows.Length; ++i)
        {
            GameObject row = rows[i];
            Vector3 pos = row.transform.localPosition;
            row.transform.localPosition = new Vector3(pos.x + InitX, pos.y, pos.z);
        }

        for (int i = 0; i < rows.Length; ++i)
        {
            if (!rows[i].activeSelf) continue;

            if (isPlaying)
            {
                yield return new WaitForSeconds(WaitTime);
                // Tweens to local x 0, not back to the row's starting x, so every row ends at x 0.
                iTween.MoveTo(rows[i], iTween.Hash("x", 0, "islocal", true, "time", AnimTime, "easetype", iTween.EaseType.easeInOutCubic));
            }
            else
            {
                break;
            }
        }

        if (isPlaying)
        {
            yield return new WaitForSeconds(AnimTime);
        }

        for (int i = 0; i < rows.Length; ++i)
        {
            iTween.Stop(rows[i], "move");
            Vector3 pos = rows[i].transform.localPosition;
            pos.x = 0;
            rows[i].transform.localPosition = pos;
        }
    }
}
