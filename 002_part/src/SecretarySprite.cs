/*
 * Sets a named sprite on this object's UISprite. Names containing "hisho" use atlasForSprite[0]
 * and all other names use atlasForSprite[1]; the transform is then scaled to the sprite's inner
 * pixel size.
 */
using UnityEngine;

public class SecretarySprite : MonoBehaviour
{
    private enum Kind
    {
        SECRETARY,
        RIVAL_CLUB_KANTOKU,
    }

    public UIAtlas[] atlasForSprite = new UIAtlas[2];

    public void SetSprite(string spriteName)
    {
        if(spriteName.Contains("hisho"))
        {
            SetAtlas(Kind.SECRETARY);
        }
        else
        {
            SetAtlas(Kind.RIVAL_CLUB_KANTOKU);
        }

        GetComponent<UISprite>().spriteName = spriteName;
        SetRealSize();
    }

    private void SetAtlas(Kind kind)
    {
        GetComponent<UISprite>().atlas = atlasForSprite[(int)kind];
    }

    private void SetRealSize()
    {
        // The scale equals the inner width and height, so a 200×300 sprite gives a scale of (200,
        // 300, 1).
        float scaleX = GetComponent<UISprite>().GetAtlasSprite().inner.width;
        float scaleY = GetComponent<UISprite>().GetAtlasSprite().inner.height;
        transform.localScale = new Vector3(scaleX, scaleY, 1);
    }

}
