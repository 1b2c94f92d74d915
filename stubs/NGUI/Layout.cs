// Stand-in for the NGUI toolkit: layout (UIGrid, UITable), scrolling (UIDraggablePanel, UIScrollBar, UISlider) and the NGUITools / NGUIMath helpers.
using System.Collections.Generic;
using UnityEngine;

// Lays the active children out in cells: left to right, then top to bottom (or the other way for Vertical), maxPerLine to a line (0: one line).
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 100f;
	public float cellHeight = 100f;
	public bool sorted;
	public bool repositionNow;

	void Start() { Reposition(); }

	void Update()
	{
		if (repositionNow) { repositionNow = false; Reposition(); }
	}

	public void Reposition()
	{
		var list = NGUITools.ActiveChildren(transform, sorted);
		int x = 0, y = 0;
		foreach (var t in list)
		{
			float depth = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, depth)
				: new Vector3(cellWidth * y, -cellHeight * x, depth);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
	}
}

// Lays the active children out top down by their widget bounds, columns to a row (0: one child a row), padding around each; then calls onReposition.
public class UITable : MonoBehaviour
{
	public delegate void OnReposition();

	public int columns;
	public Vector2 padding = Vector2.zero;
	public bool sorted;
	public bool repositionNow;
	public OnReposition onReposition;

	void Start() { Reposition(); }

	void LateUpdate()
	{
		if (repositionNow) { repositionNow = false; Reposition(); }
	}

	public void Reposition()
	{
		var list = NGUITools.ActiveChildren(transform, sorted);
		int cols = columns > 0 ? columns : 1;
		var bounds = new Bounds[list.Count];
		var colWidth = new float[cols];
		var rowHeight = new float[(list.Count + cols - 1) / cols];
		for (int i = 0; i < list.Count; i++)
		{
			bounds[i] = NGUIMath.CalculateRelativeWidgetBounds(list[i]);
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], bounds[i].size.x * list[i].localScale.x);
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], bounds[i].size.y * list[i].localScale.y);
		}
		float y = 0f;
		for (int row = 0; row < rowHeight.Length; row++)
		{
			float x = 0f;
			for (int col = 0; col < cols && row * cols + col < list.Count; col++)
			{
				int i = row * cols + col;
				Vector3 s = list[i].localScale;
				list[i].localPosition = new Vector3(x + padding.x - bounds[i].min.x * s.x, y - padding.y - bounds[i].max.y * s.y, list[i].localPosition.z);
				x += colWidth[col] + padding.x * 2f;
			}
			y -= rowHeight[row] + padding.y * 2f;
		}
		if (onReposition != null) onReposition();
	}
}

// A panel whose content is moved under its clip area: moving the panel by d moves the clip area by -d.
public class UIDraggablePanel : MonoBehaviour
{
	public delegate void OnDragFinished();

	public Vector3 scale = Vector3.one;
	public bool repositionClipping;
	public float momentumAmount;
	public Vector3 currentMomentum = Vector3.zero;
	public UIScrollBar horizontalScrollBar;
	public UIScrollBar verticalScrollBar;
	public OnDragFinished onDragFinished;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		var p = panel;
		if (p == null) return;
		Vector4 cr = p.clipRange;
		cr.x -= relative.x;
		cr.y -= relative.y;
		p.clipRange = cr;
	}

	// back to the start: the content's top left corner at the clip area's top left corner
	public void ResetPosition()
	{
		currentMomentum = Vector3.zero;
		var p = panel;
		if (p == null) return;
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
		Vector4 cr = p.clipRange;
		var offset = new Vector3(scale.x != 0f ? (cr.x - cr.z * 0.5f) - b.min.x : 0f, scale.y != 0f ? (cr.y + cr.w * 0.5f) - b.max.y : 0f, 0f);
		MoveRelative(offset);
	}

	// moves the content back inside the clip area (at once, or springing there); false when it was inside
	public bool RestrictWithinBounds(bool instant)
	{
		var p = panel;
		if (p == null) return false;
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
		Vector4 cr = p.clipRange;
		var offset = new Vector3(
			scale.x != 0f ? Constrain(b.min.x, b.max.x, cr.x - cr.z * 0.5f, cr.x + cr.z * 0.5f, true) : 0f,
			scale.y != 0f ? Constrain(b.min.y, b.max.y, cr.y - cr.w * 0.5f, cr.y + cr.w * 0.5f, false) : 0f, 0f);
		if (offset.sqrMagnitude < 0.0001f) return false;
		if (instant) MoveRelative(offset);
		else SpringPanel.Begin(gameObject, transform.localPosition + offset, 13f);
		return true;
	}

	// the shift that keeps [min, max] within [cmin, cmax]; a smaller content keeps to the left or top edge
	static float Constrain(float min, float max, float cmin, float cmax, bool leftEdge)
	{
		if (max - min <= cmax - cmin) return leftEdge ? cmin - min : cmax - max;
		if (min > cmin) return cmin - min;
		if (max < cmax) return cmax - max;
		return 0f;
	}
}

// Marks content that drags its panel; finds the panel above it when none is set.
public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;

	void Start()
	{
		if (draggablePanel == null) draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
	}
}

public class UIScrollBar : MonoBehaviour
{
	public enum Direction { Horizontal, Vertical }
	public delegate void OnDragFinished();

	public UISprite background;
	public UISprite foreground;
	public Direction direction = Direction.Horizontal;
	public OnDragFinished onDragFinished;
	[SerializeField] float mScroll;

	public float scrollValue { get { return mScroll; } set { mScroll = Mathf.Clamp01(value); } }
}

public class UISlider : MonoBehaviour
{
	public Transform foreground;
	[SerializeField] float rawValue;

	public float sliderValue { get { return rawValue; } set { rawValue = Mathf.Clamp01(value); } }
}

public static class NGUIMath
{
	public static Bounds CalculateRelativeWidgetBounds(Transform trans) { return CalculateRelativeWidgetBounds(trans, trans); }

	// the bounds of the active widgets under child, in root's space
	public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
	{
		bool any = false;
		Vector3 min = Vector3.zero, max = Vector3.zero;
		foreach (var w in child.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled) continue;
			Vector2 a, b;
			w.GetLocalRect(out a, out b);
			foreach (var corner in new[] { new Vector3(a.x, a.y, 0f), new Vector3(a.x, b.y, 0f), new Vector3(b.x, a.y, 0f), new Vector3(b.x, b.y, 0f) })
			{
				Vector3 v = root.InverseTransformPoint(w.transform.TransformPoint(corner));
				if (!any) { min = max = v; any = true; }
				else
				{
					min = new Vector3(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y), Mathf.Min(min.z, v.z));
					max = new Vector3(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y), Mathf.Max(max.z, v.z));
				}
			}
		}
		return new Bounds((min + max) * 0.5f, max - min);
	}
}

public static class NGUITools
{
	// the active children, by name when sorted (the grid's and the table's order)
	internal static List<Transform> ActiveChildren(Transform parent, bool sorted)
	{
		var list = new List<Transform>();
		foreach (Transform t in parent) if (t.gameObject.activeSelf) list.Add(t);
		if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		return list;
	}

	public static GameObject AddChild(GameObject parent)
	{
		var go = new GameObject();
		Attach(parent, go);
		return go;
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		var go = (GameObject)Object.Instantiate(prefab);
		Attach(parent, go);
		return go;
	}

	static void Attach(GameObject parent, GameObject go)
	{
		if (parent == null) return;
		var t = go.transform;
		t.SetParent(parent.transform, false);
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
	{
		var sprite = AddChild(go).AddComponent<UISprite>();
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		return sprite;
	}

	// a box collider fitted to the widgets under go
	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		if (go == null) return null;
		var box = go.GetComponent<BoxCollider>() ?? go.AddComponent<BoxCollider>();
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(go.transform, go.transform);
		box.center = b.center;
		box.size = new Vector3(b.size.x, b.size.y, 0f);
		return box;
	}

	public static T FindInParents<T>(this GameObject go) where T : Component
	{
		if (go == null) return null;
		for (var t = go.transform; t != null; t = t.parent)
		{
			var c = t.GetComponent<T>();
			if (c != null) return c;
		}
		return null;
	}

	// draws nothing here
	public static void MarkParentAsChanged(GameObject go) { }

	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform t in go.transform) SetLayer(t.gameObject, layer);
	}

	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (var cam in Object.FindObjectsOfType<Camera>())
			if ((cam.cullingMask & mask) != 0) return cam;
		return null;
	}

	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		var go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}

	// reads a colour symbol at index: "[rrggbb]" adds that colour to colors and gives 8, "[-]" takes the last one off and gives 3; else 0
	public static int ParseSymbol(string text, int index, List<Color> colors, bool premultiply)
	{
		if (text == null || index + 2 >= text.Length || text[index] != '[') return 0;
		if (text[index + 1] == '-' && text[index + 2] == ']')
		{
			if (colors != null && colors.Count > 1) colors.RemoveAt(colors.Count - 1);
			return 3;
		}
		if (index + 7 >= text.Length || text[index + 7] != ']') return 0;
		int rgb;
		if (!int.TryParse(text.Substring(index + 1, 6), System.Globalization.NumberStyles.HexNumber, null, out rgb)) return 0;
		if (colors != null)
		{
			var c = new Color(((rgb >> 16) & 0xff) / 255f, ((rgb >> 8) & 0xff) / 255f, (rgb & 0xff) / 255f, colors.Count > 0 ? colors[colors.Count - 1].a : 1f);
			if (premultiply && c.a != 1f) c = new Color(c.r * c.a, c.g * c.a, c.b * c.a, c.a);
			colors.Add(c);
		}
		return 8;
	}
}
