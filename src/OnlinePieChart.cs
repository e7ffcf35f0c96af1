/*
 * Draws an animated pie chart of ranking shares. Init clears old slices, turns the raw counts into
 * percentages of allData, and clones the plate template once per slice, each with its own color.
 * Each slice is rotated to start where the previous one ended. Show then runs a coroutine that
 * grows the roulette fill from empty to full as a reveal.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlinePieChart : MonoBehaviour
{
    [SerializeField]
    private OnlineRanking onlineRanking;
    public Image roulette;
    public GameObject plate;

    // 表示
    private void Show()
    {
        // Only the part before the first yield runs at once; the rest advances once per wait.
        StartCoroutine(ShowAnim());
    }

    private System.Collections.IEnumerator ShowAnim()
    {
        // Each pass adds 0.01 and waits 0.01 s, so the fill needs about 100 passes to go from 0 to
        // 1.
        bool flg = true;
        roulette.fillAmount = 0.0f;
        float speed = 0.01f;

        while (flg)
        {
            roulette.fillAmount += speed;
            if (roulette.fillAmount >= 1.0f)
            {
                flg = false;
            }
            yield return new WaitForSeconds(0.01f);
        }
    }

    public void Delete()
    {
        //Prefabをすべて破棄する
        foreach (Transform tr in roulette.transform)
        {
            // Children named "Plate" are kept, so only slices made by Init are removed.
            if (tr.name != "Plate")
            {
                Destroy(tr.gameObject);
            }
        }
        roulette.fillAmount = 0;
    }

    // 初期化
    public void Init(float[] sizeList, int allData)
    {
        //Prefabをすべて破棄する
        foreach (Transform tr in roulette.transform)
        {
            // Same clearing as Delete, so calling Init again does not pile up slices.
            if (tr.name != "Plate")
            {
                Destroy(tr.gameObject);
            }
        }
        int arrayLen = sizeList.Length;

        //円の比率調整用
        float totalSum = 100;
        // Dividing each entry by allData/100 turns it into a percent, e.g. allData 200 and
        // {50,150} become {25,75}.
        float setRate = allData / totalSum;
        for (int i = 0; i < sizeList.Length; i++)
        {
            sizeList[i] /= setRate;
        }


        // グラフ生成
        if (allData != 0)
        {
            for (int i = 0; i < arrayLen; i++)
            {

                // totalSum holds the percent still unassigned; once it reaches zero, later slices
                // would have no size.
                if (totalSum <= 0)
                {
                    break;
                }
                GameObject obj = Instantiate(plate);
                obj.transform.SetParent(roulette.transform);
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                if (i == arrayLen - 1)
                {//最後の一つは割合の余りをすべて入れる
                    // The last slice takes whatever remains, so rounding cannot leave a gap in the
                    // circle.
                    sizeList[i] = totalSum;
                }

                // グラフ回転
                obj.transform.localEulerAngles = new Vector3(0, 0, (100 - (float)totalSum) / 100 * -360);
                // 割合をセット
                obj.GetComponent<Image>().fillAmount = (float)sizeList[i] / 100;
                // 色をセット
                obj.GetComponent<Image>().color = onlineRanking.RankingColor[i];

                obj.SetActive(true);
                // For {25,75}: the first slice has angle 0 and fill 0.25, leaving 75. The second
                // has angle (100-75)/100*-360 = -90 and fill 0.75.
                totalSum = totalSum - sizeList[i];
            }

        }
        roulette.fillAmount = 1;

        Show();
    }
}
