using UnityEngine;

/// <summary>
/// 代表戦トップコンテンツ
/// </summary>
public class EventRepresentativeGameTop : SeqBase
{
}
