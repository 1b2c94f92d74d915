// Stand-in for the NGUI toolkit: widgets (UIWidget, UILabel, UISprite, UITexture), atlas, font, panel and root; plain holders of what is set on them.
using System.Collections.Generic;
using UnityEngine;

// A widget's size is its localScale times relativeSize; the pivot places that rectangle around the widget's origin.
public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mDepth;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
	public virtual Vector3 relativeSize { get { return Vector3.one; } }
	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { return transform; } }

	public virtual void MakePixelPerfect() { }
	// the redraw: nothing is drawn here
	public void Update() { }
	public void MarkAsChanged() { }
	public void MarkAsChangedLite() { }

	// the widget's rectangle in its own local space (before localScale)
	internal void GetLocalRect(out Vector2 min, out Vector2 max)
	{
		Vector3 s = relativeSize;
		int p = (int)mPivot;
		float x = (p % 3) * 0.5f, y = 1f - (p / 3) * 0.5f;
		min = new Vector2(-x * s.x, -y * s.y);
		max = new Vector2((1f - x) * s.x, (1f - y) * s.y);
	}
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	public UIFont font;
	public int lineWidth;
	public int maxLineCount;
	public Color effectColor = Color.black;

	public string text { get { return mText; } set { mText = value ?? ""; } }

	// printed size in font-size units: one per character (half for single-byte ones), one per line
	public override Vector3 relativeSize
	{
		get
		{
			float w = 0f, lineW = 0f, lines = 1f;
			foreach (char ch in mText)
			{
				if (ch == '\n') { lines++; lineW = 0f; continue; }
				lineW += ch < 0x100 ? 0.5f : 1f;
				if (lineW > w) w = lineW;
			}
			return new Vector3(Mathf.Max(w, 1f), lines, 1f);
		}
	}
}

public class UISprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled }

	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";
	[SerializeField] Type mType = Type.Simple;
	[SerializeField] float mFillAmount = 1f;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
	public Type type { get { return mType; } set { mType = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
	public Texture mainTexture { get { return mAtlas != null ? mAtlas.texture : null; } }

	public UIAtlas.Sprite GetAtlasSprite() { return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null; }

	// size the widget to its sprite
	public override void MakePixelPerfect()
	{
		var sp = GetAtlasSprite();
		if (sp != null) transform.localScale = new Vector3(sp.outer.width, sp.outer.height, 1f);
	}

	// the mesh fill: nothing is drawn here
	public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) { }
	protected void SimpleFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) { }
	protected void SlicedFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) { }
	protected void FilledFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) { }
	protected void TiledFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) { }
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIAtlas : MonoBehaviour
{
	[System.Serializable]
	public class Sprite
	{
		public string name = "";
		public Rect outer = new Rect(0f, 0f, 1f, 1f);
		public Rect inner = new Rect(0f, 0f, 1f, 1f);
		public float paddingLeft, paddingRight, paddingTop, paddingBottom;
	}

	public Material spriteMaterial;
	public List<Sprite> spriteList = new List<Sprite>();

	public Texture texture { get { return spriteMaterial != null ? spriteMaterial.mainTexture : null; } }

	public Sprite GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (var s in spriteList) if (s.name == name) return s;
		return null;
	}

	public BetterList<string> GetListOfSprites()
	{
		var list = new BetterList<string>();
		foreach (var s in spriteList) list.Add(s.name);
		return list;
	}
}

public class UIFont : MonoBehaviour
{
	public enum SymbolStyle { None, Colored }

	public int size = 16;
	public int dynamicFontSize = 16;
	public int verticalSpacing;

	// printed size in pixels: a control character prints nothing, other characters as UILabel measures them
	public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
	{
		float w = 0f;
		foreach (char ch in text ?? "") if (!char.IsControl(ch)) w += ch < 0x100 ? 0.5f : 1f;
		return new Vector2(w * size, size);
	}
}

public static class UIDrawCall
{
	public enum Clipping { None, SoftClip }
}

public class UIPanel : MonoBehaviour
{
	// the clipping names as the panel spells them
	public static class ClippingOptions
	{
		public const UIDrawCall.Clipping None = UIDrawCall.Clipping.None;
	}

	[SerializeField] float mAlpha = 1f;
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	// x, y: the clip area's centre in the panel's space; z, w: its width and height
	public Vector4 clipRange;

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public Transform cachedTransform { get { return transform; } }
}

public class UIRoot : MonoBehaviour
{
	public enum Scaling { PixelPerfect, FixedSize }

	public Scaling scalingStyle = Scaling.FixedSize;
	public int manualHeight = 960;
	public int minimumHeight;
	public int maximumHeight;
}

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Side side = Side.Center;
}

// NGUI's growable list
public class BetterList<T>
{
	public T[] buffer = new T[8];
	public int size;

	public void Add(T item) { if (size == buffer.Length) System.Array.Resize(ref buffer, size * 2); buffer[size++] = item; }
	public void Clear() { size = 0; }
	public T[] ToArray() { var a = new T[size]; System.Array.Copy(buffer, a, size); return a; }
}
