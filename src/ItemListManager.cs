/*
 * Serves the serialized item list by index: lookups of data, name, info, rarity and status, and
 * spawning an item's GameObject. Each lookup treats an index at or above the list count as
 * invalid, logs an error and falls back to item 0. GetSelectItemOrder builds the layout order of
 * the upgrade panels on first use and caches it, placing an item's listed followers directly after
 * it. Awake initializes every saved item-use entry with the item count.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemListManager : SingletonCustom<ItemListManager>
{
    [SerializeField, Header("強化アイテムリスト")]
    public List<ItemList> itemList = default;

    /// <summary>
    /// Ordering rule: once item orderNo is placed, the items in insertNo are placed directly after
    /// it, in that order.
    /// </summary>
    public struct OrderInsertData
    {
        public int orderNo;
        public int[] insertNo;

        public OrderInsertData(int _orderNo, int[] _insertNo)
        {
            orderNo = _orderNo;
            insertNo = _insertNo;
        }
    }

    /// <summary>
    /// The only rule here places item 1 right after item 0.
    /// </summary>
    private List<OrderInsertData> selectItemOrderInsertData = new List<OrderInsertData>()
    {
        new OrderInsertData(0, new int[]{1}),
    };
    /// <summary>
    /// Working queue of items not yet placed; filled only while the order is being built.
    /// </summary>
    private List<int> selectItemOrderTemp = new List<int>();
    private int[] selectItemOrder = default;

    /// <summary>
    /// Uses itemList's count, so the list must already be assigned when Awake runs.
    /// </summary>
    void Awake()
    {
        for (int i = 0; i < GameSaveData.itemUseNumList.Length; i++)
        {
            GameSaveData.itemUseNumList[i].Init(GetNum());
        }
    }

    /// <summary>
    /// アイテムのオブジェクトを返す
    /// </summary>
    /// <param name="_no">使用するアイテム番号</param>
    /// <param name="_pos">オブジェクトの生成位置</param>
    /// <param name="_rot">オブジェクトの生成回転軸</param>
    public T InstantiateObj<T>(int _no, Vector3 _pos, Quaternion _rot)
    {
        // A number at or above the item count logs an error and falls back to item 0.
        if (_no >= GetNum())
        {
            Debug.LogError("アイテム番号が存在しません！ --> " + _no);
            _no = 0;
        }

        var _spawnObj = Instantiate(itemList[_no].itemData.gameObject, _pos, _rot);

        // The object is spawned for any T, but only T = GameObject gets it back; every other T
        // returns default while the clone remains.
        if (typeof(T) == typeof(GameObject))
        {
            return (T)System.Convert.ChangeType(_spawnObj, typeof(T));
        }

        return default;
    }

    public ItemData InstantiateObj(int _no, Vector3 _pos, Quaternion _rot, Transform _parent = default)
    {
        if (_no >= GetNum())
        {
            Debug.LogError("アイテム番号が存在しません！ --> " + _no);
            _no = 0;
        }

        // The clone carries the prefab's ItemData component, which is returned so callers can read
        // the item's values.
        var _spawnObj = Instantiate(itemList[_no].itemData.gameObject, _pos, _rot, _parent);
        return _spawnObj.GetComponent<ItemData>();
    }

    /// <summary>
    /// アイテムのデータ情報を返す
    /// </summary>
    /// <param name="_itemNo">アイテムの番号</param>
    /// <returns></returns>
    public ItemData GetData(int _itemNo)
    {
        if (_itemNo >= GetNum())
        {
            Debug.LogError("アイテム番号が存在しません！ --> " + _itemNo);
            _itemNo = 0;
        }

        return itemList[_itemNo].itemData;
    }

    /// <summary>
    /// アイテムの名前を返す
    /// </summary>
    /// <param name="_itemNo">アイテムの番号</param>
    public string GetName(int _itemNo)
    {
        if (_itemNo >= GetNum())
        {
            Debug.LogError("アイテム番号が存在しません！ --> " + _itemNo);
            _itemNo = 0;
        }

        return (itemList[_itemNo].itemData.name);
    }

    /// <summary>
    /// アイテムの説明を返す
    /// </summary>
    /// <param name="_itemNo">アイテムの番号</param>
    public string GetInfo(int _itemNo)
    {
        if (_itemNo >= GetNum())
        {
            Debug.LogError("アイテム番号が存在しません！ --> " + _itemNo);
            _itemNo = 0;
        }

        return (itemList[_itemNo].itemData.info);
    }

    /// <summary>
    /// アイテムのレアリティを返す
    /// </summary>
    /// <param name="_itemNo">アイテムの番号</param>
    /// <returns></returns>
    public GameDataParams.Rarity GetRarity(int _itemNo)
    {
        if (_itemNo >= GetNum())
        {
            Debug.LogError("アイテム番号が存在しません！ --> " + _itemNo);
            _itemNo = 0;
        }

        return itemList[_itemNo].itemData.rarity;
    }

    /// <summary>
    /// アイテムの強化ステータスを返す
    /// </summary>
    /// <param name="_itemNo">アイテムの番号</param>
    public StatusType GetStatus(int _itemNo)
    {
        if (_itemNo >= GetNum())
        {
            Debug.LogError("アイテム番号が存在しません！ --> " + _itemNo);
            _itemNo = 0;
        }

        return itemList[_itemNo].itemData.status;
    }

    /// <summary>
    /// The count every lookup checks an index against.
    /// </summary>
    public int GetNum()
    {
        return itemList.Count;
    }

    /// <summary>
    /// 強化パネルの配置順を配列で返す
    /// </summary>
    public int[] GetSelectItemOrder()
    {
        // Built only once; later calls return the cached array, so later changes to itemList are
        // not reflected.
        if (selectItemOrder == null || selectItemOrder.Length == 0)
        {
            selectItemOrder = new int[itemList.Count];

            for (int i = 0; i < itemList.Count; i++)
            {
                // The queue starts as 0 to count-1 in list order.
                selectItemOrderTemp.Add(i);
            }

            int _insert = -1;
            // Each pass takes the head of the queue; when that item has a rule, i is advanced
            // inside the loop to write the rule's items next. Example with 4 items: queue 0,1,2,3;
            // i=0 takes 0, the rule writes 1 at i=1 and removes it; i=2 takes 2, i=3 takes 3,
            // giving 0,1,2,3.
            for (int i = 0; i < selectItemOrder.Length; i++)
            {
                selectItemOrder[i] = selectItemOrderTemp[0];
                selectItemOrderTemp.RemoveAt(0);

                _insert = CheckOrderInsertData(selectItemOrder[i]);
                if (_insert >= 0)
                {
                    for (int j = 0; j < selectItemOrderInsertData[_insert].insertNo.Length; j++)
                    {
                        i++;
                        selectItemOrder[i] = selectItemOrderInsertData[_insert].insertNo[j];
                        // Removed by value, since the inserted item can sit anywhere in the queue.
                        selectItemOrderTemp.Remove(selectItemOrderInsertData[_insert].insertNo[j]);
                    }
                }
            }
        }

        return selectItemOrder;
    }

    /// <summary>
    /// Linear search of the rules; returns the index of the first rule anchored on this item, or -1
    /// when it has none.
    /// </summary>
    private int CheckOrderInsertData(int _orderNo)
    {
        for (int i = 0; i < selectItemOrderInsertData.Count; i++)
        {
            if (selectItemOrderInsertData[i].orderNo == _orderNo)
            {
                return i;
            }
        }

        return -1;
    }
}
