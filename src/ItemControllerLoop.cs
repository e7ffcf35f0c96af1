/*
 * Handles the setup and update callbacks of an InfiniteScroll for looping lists. OnPostSetupItems
 * makes the parent ScrollRect unrestricted and sets isSetuped. OnUpdateItem fills a row's Item
 * only while isSetuped is still false.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(InfiniteScroll))]
public class ItemControllerLoop : UIBehaviour, IInfiniteScrollSetup
{
    private bool isSetuped = false;

    /// <summary>OnPostSetupItemsが呼ばれた時のコールバック関数</summary>
    public void OnPostSetupItems()
    {
        // 無限スクロールの際はScrollRectのmovementTypeはUnrestrictedにする
        GetComponentInParent<UnityEngine.UI.ScrollRect>().movementType = UnityEngine.UI.ScrollRect.MovementType.Unrestricted;

        isSetuped = true;
    }

    /// <summary>各アイテムが更新されるときのコールバック関数</summary>
    /// <param name="itemCount">アイテム番号。0以上で1ずつ増える</param>
    /// <param name="obj">更新するアイテム</param>
    public void OnUpdateItem(int itemCount, GameObject obj)
    {
        // Once OnPostSetupItems has run, every later update call returns here without touching the
        // row.
        if (isSetuped)
            return;

        // 各アイテムを更新
        obj.GetComponentInChildren<Item>().UpdateItem(itemCount);
    }
}
