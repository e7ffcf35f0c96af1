/*
 * Writes an ItemData's name and info into TextMesh labels each time the object is enabled.
 */
using UnityEngine;

/// <summary>アイテム情報表示クラス</summary>
public class ItemInfomation : MonoBehaviour
{
    /// <summary>アイテムデータ</summary>
    [SerializeField] private ItemData itemData;

    /// <summary>アイテムネームテキスト</summary>
    [SerializeField] private TextMesh itemName;

    /// <summary>アイテム説明文テキスト</summary>
    [SerializeField] private TextMesh itemDesc;

    /// <summary>アイテム画像スプライト</summary>
    [SerializeField] private tk2dSprite itemImage;

    /// <summary>初期化と情報の表示</summary>
    void OnEnable()
    {
        // With no data nothing is written, and each label is skipped when unassigned; the
        // description shows the name, a space, then info.
        if (itemData == null)
            return;
        if (itemDesc != null)
            itemDesc.text = itemData.name + " " + itemData.info;
        if (itemName != null)
            itemName.text = itemData.name;
    }
}
