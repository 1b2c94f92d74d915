using UnityEngine;

/// <summary>
/// Puts the tutorial frame on the target banner, sized 590x200.
/// </summary>
public class StageSelect2TutorialFrameGenerator : ObjectGenerator
{
    protected override void InstantiatePrefab()
    {
        base.InstantiatePrefab();

        GameObject target = GetComponent<WorldtourAreaSelect2>().GetFrameTargetBanner();
        // The world position is copied, then shifted by the local offset (3,-3,-5).
        instance.transform.position      = target.transform.position;
        instance.transform.Find("Sprite").localScale = new Vector3(590,200,1);
        instance.transform.localPosition += new Vector3(3,-3,-5);
    }
}
