using UnityEngine;

/// <summary>
/// 選手アイコンをドロップできる領域. アイコンはこのコライダーの上で放すと置き場所を移せる
/// </summary>
public class DragDropContainer : MonoBehaviour
{
}
