using UnityEngine;
using TMPro;

/// <summary>
/// 選手データを渡す
/// </summary>
public class PositionCheckPlayerData : MonoBehaviour
{
	/// <summary>選手テクスチャ</summary>
	[SerializeField,Header("選手テクスチャ")]
	public tk2dSprite playerTex;
	
	/// <summary>名前テキスト</summary>
	[SerializeField, Header("名前テキスト")]
	public TextMeshPro nameText;
	
	/// <summary>背番号テキスト</summary>
	[SerializeField,Header("背番号テキスト")]
	public TextMeshPro uniformNumberText;
}
