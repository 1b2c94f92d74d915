using UnityEngine;

/// <summary>
/// Instantiates the tutorial frame through the base generator, then resizes its Sprite child and
/// moves the frame to a fixed local position.
/// </summary>
public class MyPageTutorialFrameGenerator : ObjectGenerator
{
    protected override void InstantiatePrefab()
    {
        base.InstantiatePrefab();
        instance.transform.Find("Sprite").localScale = new Vector3(170f, 200f, 1f);
        instance.transform.localPosition = new Vector3(-222f, -43f, -6.5f);
    }
}
