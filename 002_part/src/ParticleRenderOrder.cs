/*
 * Copies renderOrder into the sorting order of this object's particle system renderer at start, in
 * edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ParticleRenderOrder : MonoBehaviour
{
    public int renderOrder;

	// Use this for initialization
	void Start ()
    {
        ParticleSystem particle = GetComponent<ParticleSystem>() as ParticleSystem;
        Renderer renderer = particle.GetComponent<Renderer>();
        renderer.sortingOrder = renderOrder;
	}
}
