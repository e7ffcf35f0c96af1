/*
 * Feeds ranking rows to an infinite scroll list. SetData stores the user array, OnPostSetupItems
 * hooks the row update and sizes the content for max rows, and each row update copies one user's
 * school name, weekly wins and score rate into its row.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(InfiniteScroll))]
public class OnlineSetRanking : UIBehaviour, IInfiniteScrollSetup
{
    // 最大行数
    [SerializeField]
    [Range(1, 999)]
    public int max = 30;

    // データ
    private NiftyNetwork.UserData[] dailyUser;

    // スクロール
    [SerializeField]
    private ScrollRect scrollRect = null;


    // アップデート
    public void OnPostSetupItems()
    {
        var infiniteScroll = GetComponent<InfiniteScroll>();
        infiniteScroll.onUpdateItem.AddListener(this.OnUpdateItem);

        scrollRect.movementType = ScrollRect.MovementType.Elastic;

        // スクロールエリア広げ
        var rectTransform = GetComponent<RectTransform>();
        Vector2 temp;
        temp = rectTransform.sizeDelta;
        // Content height is the row height times the row limit, so 30 rows of 100 units give 3000.
        temp.y = infiniteScroll.ItemScale * max;
        rectTransform.sizeDelta = temp;
    }


    // 連投回数アップデート
    public void OnUpdateItem(int rankCount, GameObject obj)
    {
        // オーバーマックスであれば、消去
        if (rankCount < 0 || rankCount >= max)
        {
            // Recycled rows outside 0 to max - 1 are hidden; the other rows read dailyUser
            // directly, so SetData must first receive at least max entries.
            obj.SetActive(false);
            return;
        }
        obj.SetActive(true);

        var component = obj.GetComponentInChildren<OnlineRankBase>();

        // 自学校のプレイヤーだったら
        bool equal = false;
        string schoolId = SingletonCustom<NiftyNetwork>.Instance.GetSchoolId();
        // Flags the row when its school matches the player's own school id; the displayed rank is
        // the row index plus one.
        if (dailyUser[rankCount].schoolData.schoolId == schoolId)
            equal = true;

        // データを送る
        component.SetData(
                rankCount,
                rankCount + 1,
                dailyUser[rankCount].schoolData.schoolName,
                equal,
                dailyUser[rankCount].weeklyData.weeklyWin,
                dailyUser[rankCount].weeklyData.weeklyScoreRate
                );
    }


    public void SetData(NiftyNetwork.UserData[] value)
    {
        dailyUser = value;
    }
}
