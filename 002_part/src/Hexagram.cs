/*
 * Draws a filled polygon. Create instantiates the Hexagram prefab under a parent, positions it and
 * optionally moves it to a layer, then calls Init. Init replaces the mesh with a triangle fan
 * around the centre, one spoke per _param entry, and assigns a new unlit material in the given
 * colour.
 */
using UnityEngine;

public class Hexagram : MonoBehaviour {
	
	const int CORRECT_STRENGTH = 1;

	void Awake() {
	}
	
	// 呼ぶ人が保管ライン用のデータを作る
	public void Init(Vector2[] _param, float _radius, Color _color, float _rot_offset) {
		// Spokes are built with a length of at most 1, so _radius scales the whole shape through
		// the transform.
		this.gameObject.transform.localScale = new Vector3(_radius, _radius, 1.0f);
		
		int count = _param.Length;
		float split = 360.0f / (float)count;

		MeshFilter mf = this.gameObject.GetComponent<MeshFilter>();
		Mesh mesh = new Mesh();

		mesh.Clear();

		Vector3[] v = new Vector3[count + 1];
		v[0] = Vector3.zero;
		
		for (int i = 0; i < count; i++) {
			// Spoke length is x/y eased by a quarter sine: a ratio of 0.5 gives sin(45°) ≈ 0.707
			// and a ratio of 1 gives 1. The loop applies the easing CORRECT_STRENGTH times.
			float temp_length = _param[i].x / _param[i].y;
			for(int j=0;j<CORRECT_STRENGTH;++j){
				temp_length = Mathf.Sin(temp_length * 90.0f * Mathf.Deg2Rad);
			}
			v[i + 1] = new Vector3(0.0f, temp_length, 0.0f);
			// Each spoke turns a further -split degrees from the previous one, starting at
			// _rot_offset; with six entries the spokes lie 60 degrees apart.
			v[i + 1] = Quaternion.Euler(0.0f, 0.0f, -(split * i) + _rot_offset) * v[i + 1];
		}
		
		int[] t = new int[count * 3];
		
		for (int i = 0; i < count; i++) {
			// 時計回り
			t[i * 3] = 0;
			t[i * 3 + 1] = i + 1;
			// The last triangle closes the fan back to vertex 1; with six entries it is (0, 6, 1).
			t[i * 3 + 2] = (i == count - 1) ? 1 : i + 2;
		}

		mesh.vertices = v;
		mesh.triangles = t;
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();

		mf.mesh = mesh;

		MeshRenderer mr = this.gameObject.GetComponent<MeshRenderer>();
		Material material = new Material(Shader.Find("Custom/unlit colored"));
		material.color = _color;
		
		mr.material = material;
	}
	
	public static GameObject Create(Vector2[] _param, float _radius, Color _color, float _rot_offset, GameObject _parent, Vector3 _pos, string _layer = "") {
		GameObject create_obj = NGUITools.AddChild(_parent, Resources.Load("Prefabs/Common/Hexagram") as GameObject);
		if (null != create_obj) {
			create_obj.transform.localPosition = _pos;
			if (! string.IsNullOrEmpty(_layer)) {
				// The layer is applied before Init runs and only when a non-empty name is given.
				UI_PDP_Utils.ChangeLayersRecursively(create_obj.transform, _layer);
			}
			
			Hexagram hexagram = create_obj.GetComponent<Hexagram>();
			if (null != hexagram) {
				hexagram.Init(_param, _radius, _color, _rot_offset);
			}
		}
		
		return create_obj;
	}
	
	
}
