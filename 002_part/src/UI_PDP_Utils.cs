/*
 * Static helpers for the NGUI-based UI: digit-to-full-width text conversion, recursive layer
 * changes, copying a GameObject under a new parent with position, scale, layer and BoxCollider
 * state set, and clearing a parent's children. There are also helpers to sort dictionary entries
 * by value, clamp player rarity, shrink a label horizontally, strip a delimited span or
 * unprintable characters from text, and express one Transform's origin in another's local space.
 * CopyGameObject chains DuplicateGameObject, ChangeLayersRecursively and ActivateColliders in that
 * order, and RemoveInVisibleChar asks IsInVisibleChar about each character. No state is kept
 * between calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_PDP_Utils
{
	/// <summary>
	/// 半角数字から全角数字に変換
	/// </summary>
	/// <param name="num"></param>
	/// <returns></returns>
	public static string NumHanToZen(string num)
	{
		// The table is rebuilt on every call; any character other than 0-9 and '.' has no key, so
		// the indexer throws, for example "12.5" gives "１２．５" but "-3" fails on '-'.
		Dictionary<string, string> dict = new Dictionary<string, string>(){
			{"0","０"},
			{"1","１"},
			{"2","２"},
			{"3","３"},
			{"4","４"},
			{"5","５"},
			{"6","６"},
			{"7","７"},
			{"8","８"},
			{"9","９"},
			{".","．"}
		};
		string result = string.Empty;
		for (int i = 0; i < num.Length; i++)
		{
			result += dict[num.Substring(i,1)];
		}
		return result;
	}

	/////////////////////////////////////////////////////////////////////////
	//
	// 指定階層以下のすべてのオブジェクトのレイヤーを指定したレイヤーに変更
	//
	public static void ChangeLayersRecursively( Transform _trans, string _layer_name )
	{
		// Sets this node first and then recurses into every child Transform, so the whole subtree
		// below _trans ends up on the named layer.
		_trans.gameObject.layer = LayerMask.NameToLayer( _layer_name );
		foreach( Transform trans in _trans )
		{
			ChangeLayersRecursively( trans, _layer_name );
		}
	}
	
	/////////////////////////////////////////////////////////////////////////
	//
	// 指定階層以下のすべてのオブジェクトのレイヤーを指定したレイヤーに変更
	//
	public static void ChangeLayersRecursively( Transform _trans, int _layer )
	{
		// Same depth-first walk as the string overload, taking a layer number directly.
		_trans.gameObject.layer = _layer;
		foreach( Transform trans in _trans )
		{
			ChangeLayersRecursively( trans, _layer );
		}
	}

	/////////////////////////////////////////////////////////////////////////
	//
	// 指定したゲームオブジェクトを子階層ごと複製する
	//
	public static GameObject DuplicateGameObject(GameObject _original )
	{
		// Instantiate copies the object together with its whole child hierarchy.
		GameObject go = Object.Instantiate(_original) as GameObject;
		return go;
	}

	/////////////////////////////////////////////////////////////////////////
	//
	// 指定したゲームオブジェクトのすべてのコライダーを動作するしないの設定をする
	//
	public static void ActivateColliders( GameObject _go, bool _activate )
	{
		// GetComponentsInChildren without includeInactive also covers _go itself, but skips
		// objects that are inactive; other collider types are not touched.
		BoxCollider[] Colliders = _go.GetComponentsInChildren<BoxCollider>();
		foreach( BoxCollider collider in Colliders )
		{
			collider.enabled = _activate;
		}
	}

	/////////////////////////////////////////////////////////////////////////
	//
	// 指定したゲームオブジェクトをコピーして、指定した親ゲームオブジェクトに割り当てる
	// :3D用
	//
	public static GameObject CopyGameObject( GameObject _original, Vector3 _pos, Vector3 _size, GameObject _new_parent, bool _collider_activate = false, bool _set_parent_layer = true )
	{
		GameObject new_go = DuplicateGameObject( _original );

		if( null != _new_parent)
		{
			// MarkParentAsChanged follows the reparent so NGUI components inside the copy register
			// with the new parent.
			new_go.transform.parent = _new_parent.transform;
			NGUITools.MarkParentAsChanged(new_go);
		
			if( true == _set_parent_layer )
			{
				// The copy takes the new parent's layer only when a parent is given and
				// _set_parent_layer is true.
				ChangeLayersRecursively( new_go.transform, _new_parent.layer );
			}
		}

		// Position and scale are set after reparenting, so they are local to _new_parent (or world
		// values when there is no parent).
		new_go.transform.localPosition = _pos;
		new_go.transform.localScale = _size;
		
		// Colliders default to disabled unless _collider_activate is true.
		ActivateColliders( new_go, _collider_activate );
		return new_go;
	}

	/////////////////////////////////////////////////////////////////////////
	//
	// Dictionaryのソート //
	public static List<KeyValuePair<TKey, TValue>> SortDictByValue<TKey, TValue>(IDictionary<TKey, TValue> dict, bool descend = false)
		where TValue : System.IComparable<TValue>
	{
		// Sorting a copied list leaves the source dictionary untouched; List.Sort is unstable, so
		// entries with equal values can come out in any order.
		List<KeyValuePair<TKey, TValue>> list = new List<KeyValuePair<TKey, TValue>>(dict);
		list.Sort((kvp1, kvp2) => {
			if (descend)
				return kvp1.Value.CompareTo(kvp2.Value);
			else
				return kvp2.Value.CompareTo(kvp1.Value);
		});
		return list;
	}

	//プレイヤーのレアリティ情報を取得する
	public static int GetPlayerRarity( int _player_mst_id )
	{
		PlayerMasterAsset PMA = PlayerMasterManager.Instance.Get( _player_mst_id );

		if( null != PMA )
		{
			//0番は無いが、0以下の場合を考慮
			return ( 0 < PMA.rarity ) ? PMA.rarity : 1;
		}
		else
		{
			return 1;
		}
	}

	/////////////////////////////////////////////////////////////////////////
	//
	// 指定のオブジェクトの情報を初期化します（オブジェクト自体は削除していない）
	//
	public static void DeleteChildren( GameObject _parent, bool _destroy_immediate = false )
	{
		if( null != _parent )
		{
			// Walking from the last index down keeps the remaining indices valid when
			// DestroyImmediate removes a child at once; with Destroy the children stay attached
			// until the end of the frame.
			for (int i = _parent.transform.childCount - 1; i >= 0 ; i--)
			{
				Transform tr = _parent.transform.GetChild(i);
				if( _destroy_immediate == true)
				{
					Object.DestroyImmediate(tr.gameObject);
				}
				else
				{
					Object.Destroy(tr.gameObject);
				}
			}
		}
	}

	public static void DeleteAllChildren( GameObject _parent, bool _destroy_immediate = false )
	{
		if( null != _parent )
		{
			// Same reverse walk as DeleteChildren, fetching each child by index inline.
			for (int i = _parent.transform.childCount - 1; i >= 0 ; i--)
			{
				if( _destroy_immediate == true)
				{
					Object.DestroyImmediate(_parent.transform.GetChild(i).gameObject);
				}
				else
				{
					Object.Destroy(_parent.transform.GetChild(i).gameObject);
				}
			}
		}
	}

	/// <summary>
	/// 指定された幅の長さ以内に文字列が収まるようラベルの大きさを制限します
	/// </summary>
	public static void SetUILabelWidth( UILabel _target, float _width)
	{
		Vector3 Scale = _target.transform.localScale;
		// Only shrinks, never enlarges: with Scale.x 1, relativeSize.x 200 and _width 150, Rate is
		// 0.75 and Scale.x becomes 0.75.
		if( _width < Scale.x * _target.relativeSize.x )
		{
			float Rate = _width / ( Scale.x * _target.relativeSize.x );
			Scale.x = Scale.x * Rate;
			_target.transform.localScale = Scale;
		}
	}

	/// <summary>
	/// 文字列の一部を削除します
	/// </summary>
	public static string RemovePartFromString( string _target, string _start_separator, string _end_separator)
	{
		string Result = _target;
		int StartIndex = _target.IndexOf( _start_separator );
		int LastIndex = _target.LastIndexOf( _end_separator );
		
		if( StartIndex >= 0 && LastIndex >= 0 && StartIndex < LastIndex )
		{
			// Removes from the first start separator through the first character of the last end
			// separator, for example "a[b]c" with "[" and "]" gives start 1, last 3, three
			// characters removed, "ac".
			Result = _target.Remove( StartIndex, ( LastIndex - StartIndex + 1 ) );
		}
		
		return Result;
	}

	/// <summary>
	/// 指定のフォントで見えないテキストを削除します
	/// </summary>
	public static string RemoveInVisibleChar( UIFont font, string text)
	{
		string Result = text;
		
		if( null != font )
		{
			// Going backwards keeps index i in Result matching index i in text, since only
			// characters after i have been removed.
			for (int i = text.Length -1 ; i >= 0; i--)
			{
				if( IsInVisibleChar( font, text[i] ) )
				{
					Result = Result.Remove( i, 1 );
				}
			}
		}
		
		return Result;
	}

	/// <summary>
	/// 指定のフォントで見えない文字かどうか
	/// </summary>
	public static bool IsInVisibleChar( UIFont font, char check_char)
	{
		bool Result = false;
		
		if( null != font )
		{
			Vector2 Size = font.CalculatePrintedSize( new string( check_char, 1), false, UIFont.SymbolStyle.None );
			// A character whose printed width is under 0.01 in this font counts as invisible.
			if( 0.01f > Size.x )
			{
				Result = true;
			}
		}
		
		return Result;
	}

	/// <summary>
	/// 指定したTransformの、ある起点Transformから見たローカル座標Vecter3を算出します
	/// </summary>
	public static Vector3 CalculateRelativePosition( Transform root, Transform target  )
	{
		//////////////////////////////////
		//
		// http://answers.unity3d.com/questions/38370/convert-the-world-position-of-object-a-into-local.html
		// から転用
		var inverseMatrix = root.worldToLocalMatrix;
		var targetTransform = target;
		// The target's local origin is taken to world space and then into root's local space,
		// giving the target position as seen from root.
		var targetPoint = Vector3.zero;
		
		// take target world matrix
		targetPoint = targetTransform.TransformPoint(targetPoint);
		// convert target world matrix to local 'reference' matrix
		targetPoint = inverseMatrix.MultiplyPoint3x4(targetPoint);
		
		return targetPoint;
	}
}
