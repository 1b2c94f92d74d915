/*
 * Base for camera image effects: Start disables the component when image effects or the shader are
 * unsupported, and the material is built lazily and destroyed on disable.
 */
using UnityEngine;

[AddComponentMenu("")]
[RequireComponent (typeof(Camera))]
public class ImageEffectBase : MonoBehaviour {
	public Shader shader;
	Material m_Material;

	protected virtual void Start () {
		if (!SystemInfo.supportsImageEffects) {
			enabled = false;
			return;
		}

		if (!shader || !shader.isSupported)
			enabled = false;
	}

	protected Material material {
		get {
			// A destroyed material compares equal to null, so re-enabling the effect rebuilds it.
			if (m_Material == null) {
				m_Material = new Material (shader);
				m_Material.hideFlags = HideFlags.HideAndDontSave;
			}
			return m_Material;
		}
	}

	protected virtual void OnDisable() {
		if( m_Material ) {
			DestroyImmediate( m_Material );
		}
	}	
}
