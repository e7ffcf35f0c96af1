/*
 * Supplies rows for a profile option list (address, tactics or linked title) inside an
 * InfiniteScroll. SetListType chooses the string array and the stored choice for that type.
 * OnUpdateItem fills each row through OnlineProfileBase.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

[RequireComponent(typeof(InfiniteScroll))]
public class OnlineSetProfileList : UIBehaviour, IInfiniteScrollSetup
{
    [SerializeField]
    [Range(1, 999)]
    public int max = 30;
    private string[] profName;
    private string[] profNameSort;

    [SerializeField]
    private ScrollRect scrollRect;
    public OnlineProfileList.LIST_TYPE StateType;

    int selectIndex;

    public void OnPostSetupItems()
    {
        // UnityAction登録
        var script = GetComponent<InfiniteScroll>();
        script.onUpdateItem.AddListener(OnUpdateItem);

        scrollRect.movementType = ScrollRect.MovementType.Elastic;

        // RectTransformを取得し、成功したらサイズを変更する
        var rt = GetComponent<RectTransform>();
        var size = rt.sizeDelta;
        // The content height is row height times max, so SetListType must have set max before this
        // runs.
        size.y = script.ItemScale * max;
        rt.sizeDelta = size;
    }

    public void OnUpdateItem(int rankCount, GameObject obj)
    {
        if (rankCount < 0 || rankCount >= max)
        {
            // 要素数以外の場合は非アクティブにして終了
            obj.SetActive(false);
            return;
        }

        obj.SetActive(true);
        var text = obj.GetComponentInChildren<OnlineProfileBase>();

        bool selectFlg = false;
        // The stored choice is compared with the row position, because rows appear in array order.
        if(rankCount==selectIndex)
        {
            selectFlg = true;
        }
        // Both arrays are the same table, so IndexOf returns rankCount unless an earlier entry has
        // the same text. In that case the first match's index is reported.
        text.SetData(Array.IndexOf(profName, profNameSort[rankCount]), profNameSort[rankCount], selectFlg);
    }

    public void SetListType(OnlineProfileList.LIST_TYPE type, OnlineProfileUser onlineProfileUser)
    {
        if (type == OnlineProfileList.LIST_TYPE.ADDRESS)
        {
            profName = OnlineUserData.AddressList;
            profNameSort = OnlineUserData.AddressList;
            selectIndex = onlineProfileUser.address;
        }
        if (type == OnlineProfileList.LIST_TYPE.TACTICS)
        {
            profName = OnlineUserData.TacticsList;
            profNameSort = OnlineUserData.TacticsList;
            selectIndex = onlineProfileUser.tactics;
        }
        if (type == OnlineProfileList.LIST_TYPE.ACHIEVELINK)
        {
            profName = OnlineUserData.AchiveLinkList;
            profNameSort = OnlineUserData.AchiveLinkList;
            selectIndex = onlineProfileUser.achievelink;
        }

        // One row per string. If type matches none of the three cases, profName stays as it was.
        max = profName.Length;
    }
}
