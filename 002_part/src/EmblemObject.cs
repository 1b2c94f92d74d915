/*
 * Draws the emblem for an id into the emblem child through LoadABEmblem.
 */
using UnityEngine;

public class EmblemObject : MonoBehaviour {

    public GameObject emblem;

    public void SetEmblem(int emblemId)
    {
        LoadABEmblem.Instance.CreateEmblem(emblem, emblemId);
    }
}
