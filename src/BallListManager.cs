/*
 * Serves per-ball display data (material, speed type, preview rotation, texture number and mesh)
 * from an inspector-filled list, and builds a cached display order for the selection screen. The
 * index getters log an error and fall back to entry 0 when the index is at or beyond the list
 * count. GetSelectOrder builds its order on the first call by draining a queue of all indices and
 * pulling any configured follow-up indices forward, then returns the same array on later calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ボールデータ管理
/// </summary>
public class BallListManager : SingletonCustom<BallListManager>
{
    /// <summary>
    /// ボールデータ構造体
    /// </summary>
    [Serializable]
    public struct BallData
    {
        /// <summary>
        /// マテリアル
        /// </summary>
        public Material material;
        /// <summary>
        /// 速度種類
        /// </summary>
        public GameDataParams.BallSpeedType speedType;
        /// <summary>
        /// 回転
        /// </summary>
        public Vector3 showRot;
        /// <summary>
        /// テクスチャ番号
        /// </summary>
        public int texNo;

        public Mesh ballMesh;
    }

    /// <summary>
    /// ボールデータ
    /// </summary>
    public List<BallData> ballDataList;
    /// <summary>
    /// マテリアル
    /// </summary>
    public Material GetMaterial(int _no)
    {
        // Only indices at or above the count are redirected; the same guard repeats in the getters
        // below.
        if (_no >= GetNum())
        {
            Debug.LogError("ボール番号が存在しません！ --> " + _no);
            _no = 0;
        }
        return ballDataList[_no].material;
    }
    /// <summary>
    /// 速度種類
    /// </summary>
    /// <param name="_no"></param>
    /// <returns></returns>
    public int GetSpeed(int _no)
    {
        if (_no >= GetNum())
        {
            Debug.LogError("ボール番号が存在しません！ --> " + _no);
            _no = 0;
        }
        // The enum is returned as its underlying int, so callers compare against the numeric speed
        // value.
        return (int)ballDataList[_no].speedType;
    }
    /// <summary>
    /// テクスチャ番号
    /// </summary>
    public int GetTexNo(int _no)
    {
        if (_no >= GetNum())
        {
            Debug.LogError("ボール番号が存在しません！ --> " + _no);
            _no = 0;
        }
        return ballDataList[_no].texNo;
    }
    /// <summary>
    /// 回転
    /// </summary>
    public Vector3 GetShowRot(int _no)
    {
        if (_no >= GetNum())
        {
            Debug.LogError("ボール番号が存在しません！ --> " + _no);
            _no = 0;
        }
        return ballDataList[_no].showRot;
    }
    /// <summary>
    /// 数
    /// </summary> 
    public int GetNum()
    {
        return ballDataList.Count;
    }

    /// <summary>
    /// ボールのメッシュ
    /// </summary>
    public Mesh GetBallMesh(int _no)
    {
        return ballDataList[_no].ballMesh;
    }

    /// <summary>
    /// 選択順
    /// </summary>
    public struct OrderInsertData
    {
        /// <summary>
        /// orderNo is the index that triggers the insert; insertNo lists the indices placed
        /// directly after it, in array order.
        /// </summary>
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
    private int[] selectBallOrder = null;
    public int[] GetSelectOrder()
    {
        if (selectBallOrder == null || selectBallOrder.Length == 0)
        {
            // Rebuilt only while the cache is null or empty; after the first call the same array
            // instance is returned.
            selectBallOrder = new int[ballDataList.Count];

            for (int i = 0; i < ballDataList.Count; i++)
            {
                selectBallOrderTemp.Add(i);
            }
            int InsertDataNo = -1;
            for (int i = 0; i < selectBallOrder.Length; i++)
            {
                // Takes the lowest index still queued. Example with four balls and an entry (1,
                // {3}): 0, then 1, then 3 is inserted and removed from the queue, then 2, giving
                // 0,1,3,2. With the empty insert list here, the order is simply 0,1,2 and so on.
                selectBallOrder[i] = selectBallOrderTemp[0];
                selectBallOrderTemp.RemoveAt(0);
                InsertDataNo = CheckOrderInsertData(selectBallOrder[i]);

                if (InsertDataNo >= 0)
                {
                    for (int j = 0; j < selectBallOrderInsertData[InsertDataNo].insertNo.Length; j++)
                    {
                        i++;
                        selectBallOrder[i] = selectBallOrderInsertData[InsertDataNo].insertNo[j];
                        selectBallOrderTemp.Remove(selectBallOrderInsertData[InsertDataNo].insertNo[j]);
                    }
                }
            }
        }

        // 届いたものを返す
        return selectBallOrder;
    }

    private int CheckOrderInsertData(int _orderNo)
    {
        for (int i = 0; i < selectBallOrderInsertData.Count; i++)
        {
            if (selectBallOrderInsertData[i].orderNo == _orderNo)
            {
                return i;
            }
        }
        return -1;
    }

    private List<OrderInsertData> selectBallOrderInsertData = new List<OrderInsertData>()
    {
    };

    private List<int> selectBallOrderTemp = new List<int>();
}
