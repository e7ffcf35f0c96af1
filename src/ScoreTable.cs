/*
 * Fills a set-by-set score board for two schools from the score kept for each team and set. Each
 * finished set's winner is marked in orange, rows for sets not yet reached are hidden, and the
 * space of sets beyond the match length is shaded. SettingScoreData does the counting and display
 * and ends with ShadeNoUsedBox. With the pause flag it also shows the current set's row, but
 * leaves it unmarked.
 */
using UnityEngine;
using TMPro;

//リザルトタイム
public class ScoreTable : MonoBehaviour
{

    /// <summary>
    /// The shaded height for each unused set.
    /// </summary>
    const float oneSetWidth = 91f;

    public void SettingScoreData(bool _isPause = false) {
        //全学校名入れる
        schoolNameText[0].text = SchoolData.GetCommonSchoolName(0);
        schoolNameText[1].text = SchoolData.GetCommonSchoolName(1);

		//試合のセット数とnowセット(現在のセット数)
		var allSetNum = 0;
        var nowSetNum = 0;
        var cnt = maxSetNum;
        var win0 = 0;
        var win1 = 0;

        int winOrLoseCnt = 0;

        for (int _i = 0; _i < cnt; _i++) {
            // When paused, the rows up to and including the current set are shown; otherwise only
            // the sets played so far are shown.
            var loopCnt = _isPause ? nowSetNum + 1 : allSetNum;
            scorePlayerTM0[_i].gameObject.SetActive(_i < loopCnt);
            scorePlayerTM1[_i].gameObject.SetActive(_i < loopCnt);

            if (_i < allSetNum) {
                var score0 = GetScore(0, _i);
                var score1 = GetScore(1, _i);
                string _str0 = "point_" + score0;
                string _str1 = "point_" + score1;

                //ポーズ解除以外かつ現セットであるかどうか
                if (!_isPause || _i < nowSetNum) {
                    if (score0 > score1) {
                        scorePlayerTM0[_i].color = ColorPalet.orange;
                        _str0 += "_gold";
                        win0++;
                    }
                    else if (score1 > score0) {
                        scorePlayerTM1[_i].color = ColorPalet.orange;
                        _str1 += "_gold";
                        win1++;
                    }
					else if (win0 != 2 && win1 != 2) {
						winOrLoseCnt++;
					}
				}

                scorePlayerTM0[_i].text = score0.ToString();
                scorePlayerTM1[_i].text = score1.ToString();
            }
        }

        // When the lead in set wins is at least the number of sets left, the remaining rows are
        // replaced by slashes. For example, with 5 sets, the current set at 3 and wins of 2 to 0,
        // the 2 left cannot change the winner.
        if (Mathf.Abs(win0 - win1) >= allSetNum - nowSetNum) {
            for (int _i = nowSetNum + 1; _i < allSetNum; _i++) {
                scorePlayerTM0[_i].gameObject.SetActive(false);
                scorePlayerTM1[_i].gameObject.SetActive(false);
                slashAnchorList[_i].SetActive(true);
            }
        }

        ShadeNoUsedBox(allSetNum);
    }

    void ChangeScoreShow(int set, int player) {
    }

    void ShadeNoUsedBox(int setNum) {

        if (setNum == maxSetNum) {
            setFadeSprite.gameObject.SetActive(false);
            return;
        }

        // With 5 sets available and 3 used, the shade height is 2 times 91, which is 182, at a
        // fixed width of 244. When every set is used, the shade is hidden.
        var widthH = (maxSetNum - setNum) * oneSetWidth;
        setFadeSprite.dimensions = new Vector2(244, widthH);
        setFadeSprite.gameObject.SetActive(true);
    }

	[SerializeField,Header("学校名テキスト")] private TextMeshPro[] schoolNameText = new TextMeshPro[2];
	[SerializeField,Header("プレイヤー0スコア")] private tk2dSpriteController[] scorePlayer0 = new tk2dSpriteController[3];
	[SerializeField,Header("プレイヤー1スコア")] private tk2dSpriteController[] scorePlayer1 = new tk2dSpriteController[3];
	[SerializeField,Header("不要セット黒フェード表示")] private tk2dSlicedSprite setFadeSprite = default;
	[SerializeField,Header("３セット用スラッシュ")] private GameObject slashSetThree = default;
	[SerializeField,Header("プレイヤー0スコア")] private TextMeshPro[] scorePlayerTM0 = default;
	[SerializeField,Header("プレイヤー1スコア")] private TextMeshPro[] scorePlayerTM1 = default;
	[SerializeField,Header("未プレイセット用スラッシュ")] private GameObject[] slashAnchorList = default;

	/// <summary>
	/// Bounds the score loop, so both score text arrays need at least this many entries.
	/// </summary>
	int maxSetNum = 5;

    private int GetScore(int teamNo,int setNo) {

        return CAC.MGM.GetScore(teamNo, setNo);
    }
}
