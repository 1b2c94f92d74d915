using System;
using UnityEngine;

/// <summary>
/// NGUIのUISpriteにて、頂点カラー表現が可能なスプライトコンポーネント
///基本的なロジックはNGUIのUISpriteコンポーネントと同じ
/// </summary>
[ExecuteInEditMode]
public class UISpriteVC : UISprite
{
  private const int  VC_NUM=4;

  // ボタンの頂点カラー
  public Color[] vcol = new Color[]{
	    Color.white,
	    Color.white,
	    Color.white,
	    Color.white
  };

	#region オーバーライド

	/// <summary>
	/// NGUIのUISpriteと同じ塗りつぶし処理に頂点カラーを加えたもの
	/// </summary>
	public override void OnFill (BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
        //-----------------------------------------------
        //vcol に指定された色をセットする
        //-----------------------------------------------
		int offset = cols.size;
        // vcol must hold at least VC_NUM entries, or this throws. The four colours are set after
        // the fill on each quad's corners so every fill type draws with them.

		// Apart from the colours, each case does the same fill as a plain UISprite.
		switch (type)
		{
		case Type.Simple: // Simple fill
			SimpleFill(verts, uvs, cols);
			break;

		case Type.Sliced: // Sliced fill
			SlicedFill(verts, uvs, cols);
			break;

		case Type.Filled: // Filled fill
			FilledFill(verts, uvs, cols);
			break;

		case Type.Tiled: // Tilled fill
			TiledFill(verts, uvs, cols);
			break;
		}

        for( int i = offset ; i < cols.size ; i++ ) {
		    cols.buffer[i] = vcol[(i - offset) % VC_NUM];
        }
	}

	#endregion
}
