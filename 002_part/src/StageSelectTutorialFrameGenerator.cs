/*
 * After the base generator creates the instance, places it on the banner WorldtourAreaSelect picks
 * and sizes its Sprite child to 590 by 200, then applies the offset.
 */
using UnityEngine;

public class StageSelectTutorialFrameGenerator : ObjectGenerator
{
    protected override void InstantiatePrefab()
    {
        base.InstantiatePrefab();

        GameObject target = GetComponent<WorldtourAreaSelect>().GetFrameTargetBanner();
        instance.transform.position      = target.transform.position;
        instance.transform.Find("Sprite").localScale = new Vector3(590,200,1);
        // This shifts the copied banner position by the local offset (3,-3,-5).
        instance.transform.localPosition += new Vector3(3,-3,-5);
    }
}
