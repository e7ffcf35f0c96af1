/*
 * Supplies rows for one tag of the title picker inside an InfiniteScroll. SetListType picks the
 * tag's name and requirement table and the slot's current choice, then sets max to its row count.
 * OnUpdateItem maps each visible row to its AchiveList index and fills it through
 * OnlineAchieveBase.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

[RequireComponent(typeof(InfiniteScroll))]
public class OnlineSetAchieveList : UIBehaviour, IInfiniteScrollSetup
{
    [SerializeField]
    [Range(1, 999)]
    public int max = 30;
    /// <summary>
    /// Two columns per row: name at 0 and requirement at 1. Tags 3 and 4 hold filtered copies,
    /// while the other tags refer to OnlineUserData's tables directly.
    /// </summary>
    private string[,] profName;

    [SerializeField]
    private ScrollRect scrollRect;
    public OnlineAchieveList.ACHIEVE_TYPE StateType;

    /// <summary>
    /// AchiveList index of the title currently stored in the slot being edited.
    /// </summary>
    private int selectIndex;

    public void OnPostSetupItems()
    {
        // UnityAction登録
        var script = GetComponent<InfiniteScroll>();
        script.onUpdateItem.AddListener(OnUpdateItem);

        // RectTransformを取得し、成功したらサイズを変更する
        var rt = GetComponent<RectTransform>();
        var size = rt.sizeDelta;
        // The content height is row height times max, using max as it is at the time of this call.
        size.y = script.ItemScale * max;
        rt.sizeDelta = size;
    }

    public void OnUpdateItem(int rankCount, GameObject obj)
    {
        // The scroller can request positions past either end. Those item objects are hidden.
        if (rankCount < 0 || rankCount >= max)
        {
            // 要素数以外の場合は非アクティブにして終了
            obj.SetActive(false);
            return;
        }

        // 変数名いじるのが面倒だった
        var index = rankCount;
        obj.SetActive(true);
        var text = obj.GetComponentInChildren<OnlineAchieveBase>();

        bool selectFlg = false;
        // The current choice is recognised by name, comparing column 0 with AchiveList.
        if (profName[index, 0] == OnlineUserData.AchiveList[selectIndex, 0])
        {
            selectFlg = true;
        }

        int Index = 0;
        // Finds the first AchiveList row with the same name. If none matches, Index stays 0.
        for (int i=0;i<OnlineUserData.AchiveList.GetLength(0);i++)
        {
            if(profName[index, 0] == OnlineUserData.AchiveList[i, 0])
            {
                Index = i;
                break;
            }
        }

        // Titles in the non-use set are hidden, and the item is shifted 100 units up on y.
        if(OnlineUserData.CheckNonUse(Index))
        {
            obj.SetActive(false);
            TransformExtension.AddLocalPositionY(obj.transform, 100);
            return;
        }


        {
            bool newFlg = false;
            // The row shows "New" when its AchiveList index is in newAchieveList.
            if (OnlineUserData.CheckNewAchieve())
            {
                for (int i = 0; i < OnlineUserData.newAchieveList.Count; i++)
                {
                    if(OnlineUserData.newAchieveList[i] == Index)
                    {
                        newFlg = true;
                        break;
                    }
                }
            }
            text.SetData(StateType, Index, profName[index, 0], profName[index, 1], selectFlg, newFlg);
        }
    }

    public void SetListType(OnlineAchieveList.ACHIEVE_TYPE type,OnlineAchieveList.TAG_TYPE tag, OnlineProfileUser onlineProfileUser)
    {
        StateType = type;
        profName = null;
        if (tag == OnlineAchieveList.TAG_TYPE.TAG0)
        {
            {
                profName = OnlineUserData.AchiveTag0;
            }
        }
        if (tag == OnlineAchieveList.TAG_TYPE.TAG1)
        {
            {
                profName = OnlineUserData.AchiveTag1;
            }
        }
        if (tag == OnlineAchieveList.TAG_TYPE.TAG2)
        {
            {
                profName = OnlineUserData.AchiveTag2;
            }
        }
        if (tag == OnlineAchieveList.TAG_TYPE.TAG3)
        {
            // Builds a copy of tag 3 without any row whose name matches a title in nonUseAchive,
            // keeping the original order. Tag 4 below is filtered the same way.
            List<string[]> nameTag = new List<string[]>();
   
            bool judge = false;
            for (int i = 0; i < OnlineUserData.AchiveTag3.GetLength(0); i++)
            {
                judge = false;
                for (int n = 0; n < OnlineUserData.nonUseAchive.Length; n++)
                {
                    if (OnlineUserData.AchiveTag3[i, 0] == OnlineUserData.AchiveList[OnlineUserData.nonUseAchive[n], 0])
                    {
                        judge = true;
                    }
                }
                if (!judge)
                {
                    nameTag.Add(new string[] { OnlineUserData.AchiveTag3[i, 0], OnlineUserData.AchiveTag3[i, 1] });
                }
            }
            profName = new string[nameTag.Count, 2];

            for (int i = 0; i < profName.GetLength(0); i++)
            {
                profName[i, 0] = nameTag[i][0];
                profName[i, 1] = nameTag[i][1];
            }
        }
        if (tag == OnlineAchieveList.TAG_TYPE.TAG4)
        {
            List<string[]> nameTag = new List<string[]>();

            bool judge = false;
            for (int i = 0; i < OnlineUserData.AchiveTag4.GetLength(0); i++)
            {
                judge = false;
                for (int n = 0; n < OnlineUserData.nonUseAchive.Length; n++)
                {
                    if (OnlineUserData.AchiveTag4[i, 0] == OnlineUserData.AchiveList[OnlineUserData.nonUseAchive[n],0])
                    {
                        judge = true;
                    }
                }
                if (!judge)
                {
                    nameTag.Add(new string[] { OnlineUserData.AchiveTag4[i, 0], OnlineUserData.AchiveTag4[i, 1] });
                }
            }

            profName = new string[nameTag.Count, 2];
            for (int i = 0; i < profName.GetLength(0); i++)
            {
                profName[i, 0] = nameTag[i][0];
                profName[i, 1] = nameTag[i][1];
            }
        }
        if (tag == OnlineAchieveList.TAG_TYPE.TAG5)
        {
            {
                profName = OnlineUserData.AchiveTag5;
            }
        }

        // selectIndex follows the slot, so the highlighted row is the title stored for that slot.
        if (type == OnlineAchieveList.ACHIEVE_TYPE.ACHIEVE1)
        {
            selectIndex = onlineProfileUser.achieve1;
        }
        else if (type == OnlineAchieveList.ACHIEVE_TYPE.ACHIEVE2)
        {
            selectIndex = onlineProfileUser.achieve2;
        }

        // Row count is half the element count. For example, a 12 by 2 table gives max 12.
        max = profName.Length / 2;
    }
}
