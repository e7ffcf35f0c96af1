/*
 * Shows the saved point total on a TextMeshPro label with a suffix, and animates the number toward
 * a new total instead of jumping to it. OnEnable sets both the shown value and the target to the
 * saved total. UpdateDisplay later reloads only the target, and Update steps the shown value
 * toward it one frame at a time. ClickDebug, gated by the debug manager, adds 5000 points and
 * starts that count.
 */
using System;
using UnityEngine;
using TMPro;

/// <summary>
/// ポイントをアップデートするだけのスクリプト
/// </summary>
public class HavePointDisplay : MonoBehaviour
{
    #region 変数
    [SerializeField, Header("所持ポイント")]
    private TextMeshPro havePointText = default;
    [SerializeField, Header("追加テキスト")]
    private string addText = default;

    //最初に設定された所持Ptを保存する
    private int havePoint = default;

    //表示用所持ポイント
    private int showHavePoint = default;
    private float UPDATE_INTERVAL = default;
    private float updateInterval = default;
    //trueにするとunscaledDeltaTimeを使用する
    private bool IS_UN_TIMESCALE = default;
    #endregion


    #region ライフサイクルイベントらへん


    private void OnEnable()
    {
        showHavePoint = havePoint = GameSaveData.GetHavePoint();
        havePointText.text = showHavePoint.ToString() + addText;
    }

    void Update()
    {
        // Steps happen per frame, not per second: a gap of 20 closes as 100 to 109, 118, 119, 120,
        // which takes four frames.
        if (showHavePoint != havePoint)
        {
            //更新用インターバルのデクリメント
            if (IS_UN_TIMESCALE)
            {
                updateInterval -= Time.unscaledDeltaTime;
            }
            else
            {
                updateInterval -= Time.deltaTime;
            }

            //２つの値が違っていたら更新する
            if (showHavePoint < havePoint)
            {
                //値が９以上離れたら９ずつ足す
                if (havePoint - showHavePoint >= 9)
                {
                    showHavePoint += 9;
                }
                else
                {
                    showHavePoint++;
                }
            }
            else
            {
                //値が９以上離れたら９ひく
                if (showHavePoint - havePoint >= 9)
                {
                    showHavePoint -= 9;
                }
                else
                {
                    showHavePoint--;
                }
            }

            //テキストを表示テキストへ更新
            havePointText.text = showHavePoint.ToString() + addText;
        }
    }
    #endregion


    /// <summary>
    /// 表示を更新
    /// </summary>
    public void UpdateDisplay()
    {
        // Only the target changes here; Update performs the visible count.
        havePoint = GameSaveData.GetHavePoint();
    }


    /// <summary>
    /// パワーポイントをボタンで加算できるデバック機能（秘伝のタレ）
    /// </summary>
    public void ClickDebug()
    {
        if (!DebugManager.Instance.IsDebug(DebugManager.DEBUG_TYPE.MAX))
        {
            return;
        }

        // Points are saved before the reload so that UpdateDisplay reads the new total.
        GameSaveData.AddHavePoint(5000, true);
        DM.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "5000Pを" + Environment.NewLine + "獲得しました");
        UpdateDisplay();
    }
}
