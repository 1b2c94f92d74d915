/*
 * After the base generator creates the instance, moves it onto the banner from
 * WorldtourAreaSelect.GetFrameTargetBanner and turns it 180 degrees about z.
 */
using UnityEngine;

public class StageSelectTutorialArrowGenerator : ObjectGenerator
{
    protected override void InstantiatePrefab()
    {
        base.InstantiatePrefab();

        GameObject target = GetComponent<WorldtourAreaSelect>().GetFrameTargetBanner();
        instance.transform.position      = target.transform.position;
        // This shifts the copied banner position by the local offset (0,0,-5).
        instance.transform.localPosition += new Vector3(0,0,-5);
        instance.transform.rotation      = Quaternion.Euler(0, 0, 180);
    }
}
