using UnityEngine;

/// <summary>
/// Instantiates the tutorial arrow through the base generator, then moves it to a fixed local
/// position.
/// </summary>
public class MyPageTutorialArrowGenerator : ObjectGenerator
{
    protected override void InstantiatePrefab()
    {
        base.InstantiatePrefab();
        instance.transform.localPosition = new Vector3(-222f, -135f, -6.5f);
    }
}
