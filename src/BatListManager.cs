/*
 * Keeps the list of bat prefab names and loads each bat prefab from the Resources folder under
 * "Bat/" the first time it is needed, caching it by index. Index arguments at or above the name
 * count fall back to bat 0. Awake also sizes each saved bat usage list to the bat count, and
 * GetSelectBatOrder builds a cached display order in which some bats are moved to sit right after
 * a given bat.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// バットデータのリスト
/// </summary>
public class BatListManager : SingletonCustom<BatListManager>
{
    /// <summary>
    /// Bat名リスト
    /// </summary>
    [SerializeField, Header("バット名リスト")]
    public List<string> objNameList;

    /// <summary>
    /// Batprefabリスト
    /// </summary>
    [SerializeField, Header("バットプレハブリスト")]
    public BatData[] objListPref;

    /// <summary>
    /// 最初初期化処理をしておく（最初に読み込む方がいいので）
    /// </summary>
    void Awake()
    {
        // Replaces any prefab references set in the inspector with an empty array sized to the
        // name list, so every prefab comes from Resources on demand.
        objListPref = new BatData[objNameList.Count];
        for (int i = 0; i < GameSaveData.batUseNumList.Length; i++)
        {
            // Every entry of the saved usage list is initialised with the current bat count.
            GameSaveData.batUseNumList[i].Init(GetBatNum());
        }
    }

    /// <summary>
    /// Batを生成
    /// </summary>
    public T InstantiateObj<T>(int _no, Vector3 _pos, Quaternion _rot)
    {
        if (_no >= GetBatNum())
        {
            _no = 0;
        }

        UnityEngine.Object build = Instantiate(GetBatPref(_no).gameObject, _pos, _rot);

        //Batを返す
        if (typeof(T) == typeof(GameObject))
        {
            // Only a GameObject request returns the instance; for any other T the bat is still
            // instantiated but default(T) is returned.
            return (T)Convert.ChangeType(build, typeof(T));
        }
        return default(T);
    }
    /// <summary>
    /// Batを生成
    /// </summary>
    public BatData InstantiateObj(int _no, Vector3 _pos, Quaternion _rot)
    {
        if (_no >= GetBatNum())
        {
            _no = 0;
        }

        return Instantiate(GetBatPref(_no).gameObject, _pos, _rot).GetComponent<BatData>();
    }

    /// <summary>
    /// prehub情報を返す
    /// </summary>
    private BatData GetBatPref(int _no)
    {
        if (_no >= GetBatNum())
        {
            _no = 0;
        }

        // On a cache miss, loads the prefab from Resources/Bat/<name> and keeps its BatData for
        // later calls.
        if (objListPref[_no] == null)
        {
            if (Resources.Load("Bat/" + objNameList[_no]) == null)
            {
                Debug.LogError("Nothing Prefab : " + objNameList[_no]);
            }

            objListPref[_no] = (Resources.Load("Bat/" + objNameList[_no]) as GameObject).GetComponent<BatData>();
        }
        return objListPref[_no];
    }
    /// <summary>
    /// BatDataを取得する
    /// </summary>
    public BatData GetBatData(int _no)
    {
        if (_no >= GetBatNum())
        {
            _no = 0;
        }

        return GetBatPref(_no);
    }
    /// <summary>
    /// メッシュレンダラーを取得する
    /// </summary>
    public MeshRenderer GetMeshRenderer(int _no)
    {
        if (_no >= GetBatNum())
        {
            _no = 0;
        }

        return GetBatPref(_no).GetMeshRenderer();
    }
    /// <summary>
    /// メッシュフィルターを取得する
    /// </summary>
    public MeshFilter GetMeshFilter(int _no)
    {
        if (_no >= GetBatNum())
        {
            _no = 0;
        }

        return GetBatPref(_no).GetMeshFilter();
    }
    /// <summary>
    /// バットの数を返す
    /// </summary>
    public int GetBatNum()
    {
        return objNameList.Count;
    }



    /// <summary>
    /// 選択順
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
    /// 選択順
    /// </summary>
    private int[] selectBatOrder = null;
    public int[] GetSelectBatOrder()
    {
        // Built only on the first call while the cache is null or empty; the temp queue is drained
        // in the process.
        if (selectBatOrder == null || selectBatOrder.Length == 0)
        {
            selectBatOrder = new int[objNameList.Count];

            for (int i = 0; i < objNameList.Count; i++)
            {
                selectBatOrderTemp.Add(i);
            }
            int InsertDataNo = -1;
            for (int i = 0; i < selectBatOrder.Length; i++)
            {
                // Example with the insert data below and at least 35 bats: 0 to 19 in order, then
                // 28 to 34 inserted after 19, then 20 and 21, then 27 inserted after 21, then 22
                // to 26, then 35 onward.
                selectBatOrder[i] = selectBatOrderTemp[0];
                selectBatOrderTemp.RemoveAt(0);
                InsertDataNo = CheckOrderInsertData(selectBatOrder[i]);

                if (InsertDataNo >= 0)
                {
                    for (int j = 0; j < selectBatOrderInsertData[InsertDataNo].insertNo.Length; j++)
                    {
                        i++;
                        selectBatOrder[i] = selectBatOrderInsertData[InsertDataNo].insertNo[j];
                        selectBatOrderTemp.Remove(selectBatOrderInsertData[InsertDataNo].insertNo[j]);
                    }
                }
            }
        }

        // 届いたものを返す
        return selectBatOrder;
    }

    private int CheckOrderInsertData(int _orderNo)
    {
        for (int i = 0; i < selectBatOrderInsertData.Count; i++)
        {
            if (selectBatOrderInsertData[i].orderNo == _orderNo)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Each entry moves its listed bat numbers to directly follow orderNo in the display order; the
    /// listed numbers are removed from the queue so each appears once.
    /// </summary>
    private List<OrderInsertData> selectBatOrderInsertData = new List<OrderInsertData>()
    {
                new OrderInsertData(19, new int[]{28,29,30,31,32,33,34}),
                new OrderInsertData(21, new int[]{27})
    };

    private List<int> selectBatOrderTemp = new List<int>();

    /// <summary>
    /// 使用調整の番号
    /// </summary>
    private int[] singleColorBatNo = new int[]
    {
        20, 21, 22, 23, 24, 25, 26, 27
    };

    /// <summary>
    /// バットが単色に関するものかどうかを調べる
    /// </summary>
    public bool CheckSingleColorBatNo(int _no)
    {
        // Out-of-range numbers become 0, which is not in the single-color list, so they report
        // false.
        if (_no >= GetBatNum())
        {
            _no = 0;
        }

        // Linear search of the fixed list of bat numbers 20 to 27.
        for (int i = 0; i < singleColorBatNo.Length; i++)
        {
            if (singleColorBatNo[i] == _no)
            {
                return true;
            }
        }
        return false;
    }
}
