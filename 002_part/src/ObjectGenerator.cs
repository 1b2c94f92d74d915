/*
 * Loads a prefab from Resources at defaultPath plus prefabPath and adds it as a child through
 * NGUITools.AddChild, at Awake when instantiateOnAwake is set. DestroyInstance removes it.
 * Subclasses can override all three steps.
 */
using UnityEngine;

/// <summary>
/// コンポーネントに動的にプレハブをロードしてインスタンス化するスクリプト
/// </summary>
public class ObjectGenerator : MonoBehaviour {

	public string prefabPath;
	protected GameObject instance;
	public bool instantiateOnAwake;
	protected string defaultPath = "Prefabs/UI_Parts/";

	protected virtual void Awake()
	{
		if(instantiateOnAwake)
		{
			InstantiatePrefab();
		}

	}

	protected virtual void InstantiatePrefab()
	{
		GameObject load = (GameObject)Resources.Load(defaultPath + prefabPath);
		instance = NGUITools.AddChild(gameObject, load);
	}

	protected virtual void DestroyInstance()
	{
		Destroy(instance);
	}

}
