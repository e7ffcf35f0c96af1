/*
 * Feeds an InfiniteScroll with unbounded item indices. After item setup it subscribes OnUpdateItem
 * to onUpdateItem and makes the parent ScrollRect unrestricted, so the content scrolls without
 * end.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(InfiniteScroll))]
public class ItemControllerInfinite : UIBehaviour, IInfiniteScrollSetup
{
    public void OnPostSetupItems()
    {
        // 各アイテムが更新されるときの処理を登録(これを忘れずに)
        GetComponent<InfiniteScroll>().onUpdateItem.AddListener(OnUpdateItem);

        // 無限スクロールの際はScrollRectのmovementTypeはUnrestrictedにする
        GetComponentInParent<UnityEngine.UI.ScrollRect>().movementType = UnityEngine.UI.ScrollRect.MovementType.Unrestricted;
    }

    public void OnUpdateItem(int itemCount, GameObject obj)
    {
        // 各アイテムを更新
        obj.GetComponentInChildren<Item>().UpdateItem(itemCount);
    }
}
