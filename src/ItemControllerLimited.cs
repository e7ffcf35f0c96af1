/*
 * Limits an InfiniteScroll to max items. After setup it subscribes OnUpdateItem, makes the parent
 * ScrollRect elastic and sizes the content to exactly max rows. Each recycled row is then shown
 * and filled only when its index lies between 0 and max - 1.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(InfiniteScroll))]
public class ItemControllerLimited : UIBehaviour, IInfiniteScrollSetup
{
    /// <summary>合計数</summary>
    [SerializeField, Range(1, 999)]
    private int max = 30;

    /// <summary>OnPostSetupItemsが呼ばれた時のコールバック関数</summary>
    public void OnPostSetupItems()
    {
        InfiniteScroll infiniteScroll = GetComponent<InfiniteScroll>();

        // 各アイテムが更新されるときの処理を登録(これを忘れずに)
        infiniteScroll.onUpdateItem.AddListener(OnUpdateItem);

        // ScrollRectのmovementTypeはClampedかElasticにする
        var scrollRect = GetComponentInParent<ScrollRect>();
        scrollRect.movementType = ScrollRect.MovementType.Elastic;

        // スコアビューの高さを制限
        var rect = GetComponent<RectTransform>();
        var size = rect.sizeDelta;
        // Content height is one row per item: an ItemScale of 100 with max 30 gives 3000, which
        // gives the elastic ScrollRect its end stops.
        size.y = infiniteScroll.ItemScale * max;
        rect.sizeDelta = size;
    }
    
    /// <summary>各アイテムが更新されるときのコールバック関数</summary>
    /// <param name="itemCount">アイテム番号。0以上で1ずつ増える</param>
    /// <param name="obj">更新するアイテム</param>
    public void OnUpdateItem(int itemCount, GameObject obj)
    {
        // 各アイテムを更新(itemCountを見れば何でも出来る)
        if (itemCount < 0 || itemCount >= max)
        {
            // Rows past either end are hidden instead of filled; with max 30, index 30 is
            // deactivated.
            obj.SetActive(false);
        }
        else
        {
            obj.SetActive(true);
            // The row is reactivated first, since a recycled row may have been hidden while it was
            // out of range.
            obj.GetComponentInChildren<Item>().UpdateItem(itemCount);
        }
    }
}
