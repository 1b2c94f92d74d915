using UnityEngine;

/// <summary>
/// Puts the tutorial arrow on the target banner, turned 180 degrees.
/// </summary>
public class StageSelect2TutorialArrowGenerator : ObjectGenerator
{
    protected override void InstantiatePrefab()
    {
        base.InstantiatePrefab();

        GameObject target = GetComponent<WorldtourAreaSelect2>().GetFrameTargetBanner();
        
        // The world position is copied and then shifted by the local offset (0,0,-5).
        instance.transform.position        = target.transform.position;
        instance.transform.localPosition  += new Vector3(0,0,-5);
        instance.transform.rotation        = Quaternion.Euler(0, 0, 180);
    }
}
