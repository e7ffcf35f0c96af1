/*
 * Builds a ranking chart view. Show assigns each row its rank, index and colour from
 * addressRankArray. It feeds the first five counts and the overall total, each multiplied by 100,
 * to the pie chart. It then slides every row from x 700 to 0. Delete clears the pie and parks the
 * rows back at x 700, ready for the next Show.
 */
using UnityEngine;

public class OnlineChart : MonoBehaviour
{
    [SerializeField]
    private OnlineRanking onlineRanking;
    public CHART_TYPE ChartType;

    //タイプ
    public enum CHART_TYPE
    {
        ADDRESS,
        CLUB,
        SUBJECT,
    }

    [SerializeField]
    private OnlineRankingData[] rankList;
    [SerializeField]
    private OnlinePieChart pieChart;

    public void Delete()
    {
        pieChart.Delete();

        for (int i = 0; i < rankList.Length; i++)
        {
            rankList[i].gameObject.transform.localPosition = new Vector3(700, rankList[i].gameObject.transform.localPosition.y, rankList[i].gameObject.transform.localPosition.z);
        }
    }

    public void Show(NiftyNetwork.RANKING_KIND kind, NiftyNetwork.ReturnData.ProfileRanking ranking)
    {
        SetRankingData(kind, ranking);


        //割合を求める
        NiftyNetwork.ProfileData[] rank = ranking.addressRankArray;
        int all = ranking.addressRankAll;

        //グラフ初期化
        float[] per = new float[6];
        // Reads the first five entries, so addressRankArray must hold at least five.
        for (int i = 0; i < 5; i++)
        {
            per[i] = (float)rank[i].count * 100;
        }
        //残り分
        int remain = (all * 100);

        //グラフ初期化
        pieChart.Init(per, remain);

        //割合テキスト生成
        //参加都道府県
        for (int i = 0; i < rankList.Length; i++)
        {
            rankList[i].gameObject.transform.localPosition = new Vector3(700, rankList[i].gameObject.transform.localPosition.y, rankList[i].gameObject.transform.localPosition.z);
            // Staggered entry: row 0 starts after 0.5 s, row 1 after 0.65 s and row 3 after 0.95
            // s.
            float delay = (i * 0.15f) + 0.5f;
            iTween.MoveTo(rankList[i].gameObject, iTween.Hash("x", 0, "time", 0.3f, "islocal", true, "delay", delay, "easetype", iTween.EaseType.easeOutQuad));
        }
    }


    private void SetRankingData(NiftyNetwork.RANKING_KIND kind, NiftyNetwork.ReturnData.ProfileRanking ranking)
    {
        NiftyNetwork.ProfileData[] rank = ranking.addressRankArray;

        // One entry per row, so addressRankArray needs at least as many entries as rankList.
        // Colours come from OnlineRanking by position, and every row is marked EQUAL.
        for (int i = 0; i < rankList.Length; i++)
        {
            OnlineRankingData.RANK_TYPE type = OnlineRankingData.RANK_TYPE.EQUAL;

            rankList[i].SetData(i, rank[i].index, onlineRanking.RankingColor[i], type);
        }
    }
}
