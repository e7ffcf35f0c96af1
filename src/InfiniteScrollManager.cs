/*
 * Recycles a small fixed pool of item objects to show a long horizontal list. SetScrollData builds
 * the pool from itemBase, gives each slot the item index it shows and reports every slot through
 * the callback. While the ScrollManager is scrolling or its bar knob is held, FixedUpdate moves
 * any slot that passes the left or right border to the other end of the pool and renumbers it.
 * scrollObjNoList runs parallel to scrollObjList, and the callback receives each index, its object
 * and whether that object should be visible.
 */
using System;
using UnityEngine;

public class InfiniteScrollManager : MonoBehaviour
{
    [SerializeField, Header("スクロールマネージャー")]
    private ScrollManager scrollManager;
    [SerializeField, Header("ループオブジェ生成数")]
    private int loopObjCreateNum = 5;
    [SerializeField, Header("アイテムベース")]
    private GameObject itemBase;
    [SerializeField, Header("アイテム間隔")]
    private Vector3 itemIntervalSpace = new Vector3(150, 0, 0);
    [SerializeField, Header("アイテムループ境界")]
    private Vector3 itewmLoopBordaer = new Vector3(1000, 1334, 0);
    [SerializeField, Header("終点座標オフセット")]
    private Vector3 endAnchorPosOffset = new Vector3(0, 0f);
    private bool isInit = false;

    private GameObject[] scrollObjList;
    /// <summary>
    /// Item index shown by the slot at the same position in scrollObjList; it can fall below zero
    /// or reach past the item count, and in those cases the slot is hidden.
    /// </summary>
    private int[] scrollObjNoList;
    private GameObject scrollItem;
    private int scrollObjNum;
    private int scrollItemNum;

    private Vector3 calcVec3;
    /// <summary>
    /// Set by SetScrollData; UpdateItemData does nothing while it is null.
    /// </summary>
    Action<int, GameObject, bool> updateCallBack;

    public GameObject[] GetObjList()
    {
        return scrollObjList;
    }

    private void OnEnable()
    {
        // Before SetScrollData the arrays are null, so this guard skips everything. After init,
        // re-enabling resends data for the visible slots so their content is refreshed.
        if (true == isInit)
        {
            for (int i = 0; i < scrollObjList.Length; i++)
            {
                if (true == scrollObjList[i].gameObject.activeSelf)
                {
                    UpdateItemData(scrollObjNoList[i], scrollObjList[i], true);
                }
            }
        }
    }

    /// <summary>
    /// スクロールオブジェ生成
    /// </summary>
    public void SetScrollData(int _scrollItemNum, Action<int, GameObject, bool> _updateCallBack)
    {
        updateCallBack = _updateCallBack;
        scrollItemNum = _scrollItemNum;

        scrollObjList = new GameObject[loopObjCreateNum];

        scrollObjNoList = new int[scrollObjList.Length];
        for (int i = 0; i < scrollObjNoList.Length; i++)
        {
            scrollObjNoList[i] = i;
        }


        // The template itself becomes slot 0, so the pool holds loopObjCreateNum objects in total
        // rather than one template plus that many copies.
        scrollObjList[0] = itemBase;


        for (int i = 0; i < loopObjCreateNum; i++)
        {
            if (scrollObjList[i] == null)
            {
                // Copies are offset from slot 0 along x only; with the default spacing of 150,
                // slot 3 sits 450 to the right.
                calcVec3.x = itemIntervalSpace.x * i;
                calcVec3.y = 0f;
                calcVec3.z = 0f;

                scrollObjList[i] = Instantiate(scrollObjList[0],
                    scrollObjList[0].transform.position + calcVec3,
                    Quaternion.identity,
                    scrollManager.GetScrollObj());
            }

            // アイテムのセットを行う
            scrollObjList[i].gameObject.SetActive(scrollObjNoList[i] < scrollItemNum);
            // Passing i here matches scrollObjNoList[i], which was just set to i.
            UpdateItemData(i, scrollObjList[i], scrollObjNoList[i] < scrollItemNum);
        }

        // The end anchor is placed so the last item can be scrolled to slot 0's position; with
        // spacing 150, 10 items and a zero offset, x is -1350.
        if (scrollManager.isAutoScrollAnchor == false)
        {
            scrollManager.SetEndAnchorPos(
                -itemIntervalSpace.x * (scrollItemNum - 1) + endAnchorPosOffset.x,
                -itemIntervalSpace.y * (scrollItemNum - 1) + endAnchorPosOffset.y,
                -itemIntervalSpace.z * (scrollItemNum - 1) + endAnchorPosOffset.z);
        }

        isInit = true;
    }

    private void FixedUpdate()
    {
        if (false == isInit)
        {
            return;
        }

        // スクロール中なら
        if (scrollManager.IsScrollFlg() == true || scrollManager.IsTouchScrollBarKnob() == true)
        {
            for (int i = 0; i < scrollObjList.Length; i++)
            {
                // オブジェ移動は境界に行ったとき
                // 表示領域-境界を超えたら
                if (scrollObjList[i].transform.position.x <= scrollManager.transform.position.x - itewmLoopBordaer.x)
                {
                    // Jumping by spacing times pool size keeps the gaps even. With 5 slots and
                    // spacing 150, the slot moves 750 to the right and its index rises by 5, for
                    // example from 1 to 6.
                    scrollObjList[i].transform.AddLocalPositionX(itemIntervalSpace.x * scrollObjList.Length);

                    scrollObjNoList[i] += scrollObjList.Length;

                    // Indices at or past the item count are hidden, so the pool never shows items
                    // that do not exist.
                    if (scrollObjNoList[i] < scrollItemNum)
                    {
                        scrollObjList[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        scrollObjList[i].gameObject.SetActive(false);
                    }

                    // アイテム更新
                    UpdateItemData(scrollObjNoList[i], scrollObjList[i], scrollObjList[i].activeSelf);
                }
                // 表示領域+境界を超えたら
                else if (scrollObjList[i].transform.position.x >= scrollManager.transform.position.x + itewmLoopBordaer.x)
                {
                    scrollObjList[i].transform.AddLocalPositionX(-itemIntervalSpace.x * scrollObjList.Length);

                    scrollObjNoList[i] -= scrollObjList.Length;

                    // Indices below zero are hidden, which matches the start of the list.
                    if (scrollObjNoList[i] >= 0)
                    {
                        scrollObjList[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        scrollObjList[i].gameObject.SetActive(false);
                    }

                    // アイテム更新
                    UpdateItemData(scrollObjNoList[i], scrollObjList[i], scrollObjList[i].activeSelf);
                }
            }
        }
    }


    private void UpdateItemData(int _itemNo, GameObject _obj, bool _show)
    {
        if (updateCallBack != null)
        {
            updateCallBack(_itemNo, _obj, _show);
        }
    }
}
