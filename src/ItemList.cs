using UnityEngine;

/// <summary>
/// 強化アイテムリストの1項目（ItemListManager のインスペクタで設定する）
/// </summary>
[System.Serializable]
public class ItemList
{
	/// <summary>
	/// アイテムのデータ（プレハブ）
	/// </summary>
	[SerializeField, Header("アイテムデータ")]
	public ItemData itemData;
}
