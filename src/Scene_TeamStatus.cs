/*
 * Lets the player spread team status points over four gauges. OnEnable loads the stored allocation
 * from the slot that the current mode selects, subtracts it from the saved point total, and wires
 * the arrow and scale callbacks of each gauge back to this class. Every click moves points between
 * teamStatusPoint and one gauge, so the gauges plus the remaining points always add up to the
 * saved total. The decision button writes the edited values back. Closing, or a layer-close
 * request, writes back the copy taken on entry instead, so that edit is discarded.
 */
using UnityEngine;
using TMPro;

public class Scene_TeamStatus : MonoBehaviour
{
    [SerializeField, Header("ゲージリスト")]
    private TeamStatusParamGauge[] teamStatusParamGauge;
    /// <summary>
    /// Points still left to spend; teamStatusPointText is refreshed after every change to it.
    /// </summary>
    private int teamStatusPoint;
    [SerializeField, Header("チームステータスポイントテキスト")]
    private TextMeshPro teamStatusPointText;
    [SerializeField, Header("学校名テキスト")]
    private TextMeshPro schoolNameText;

    /// <summary>
    /// Snapshot of the allocation taken on entry; ReturnScene writes it back.
    /// </summary>
    private int[] TeamStatusParamTemp = new int[4];
    private int[] teamStatusParam = new int[4];

    /// <summary>
    /// Cancels any Invoke calls still pending on this component once the screen is hidden.
    /// </summary>
    private void OnDisable()
    {
        CancelInvoke();
    }

    private void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
        ReturnScene();
    }

    private void OpenLayer()
    {
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
    }
    private bool IsActive()
    {
        return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
    }
    private void OnEnable()
    {
        // Changes the music only if the team-edit track is not already playing, so re-entering
        // while it plays does not restart it.
        if (SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.TEAM_EDIT) == false)
        {
            SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
            SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.TEAM_EDIT, true);
        }
        OpenLayer();

        ResetData();

        AdManager.Instance.ShowFullScreen(0);      // フルスクリーン広告 短編モードのチームステータス画面から移動時
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);       // フッター&下バナー広告表示
	}

    /// <summary>
    /// データリセット
    /// </summary>
    private void ResetData()
    {
        // チームステータスポイントをセットして画面表示に使用したデータのポイントを引く
        teamStatusPoint = GameSaveData.GetTeamStatusPoint();

        // 取得したデータを使用
        for (int i = 0; i < teamStatusParam.Length; i++)
        {
            // Example: a saved total of 20 with stored values {3, 2, 4, 1} leaves 20 − 10 = 10
            // points to spend. The stored array is read on every pass and must hold at least four
            // values, with four gauges assigned.
            teamStatusParam[i] = GetSelectTeamStatus()[i];
            TeamStatusParamTemp[i] = teamStatusParam[i];
            teamStatusPoint -= teamStatusParam[i];

            // Each gauge gets its index i and this screen's handlers, and it reports that index
            // back when it is clicked.
            teamStatusParamGauge[i].SetGaugeData(i, teamStatusParam[i], ClickLeftArrow, ClickRightArrow, ClickGaugeScaleBtn);
        }

        // セットされているチームステータスポイントのメーターの表示
        teamStatusPointText.text = teamStatusPoint.ToString();

        // 保存しておいたスクール名をセット
        schoolNameText.text = PlayerPrefs.GetString(Scene_SchoolEdit.PREF_TEMP_SCHOOL_NAME);	// 学校名
    }

    #region ボタン処理
    // ステータスを下げるボタン
    public void ClickLeftArrow(int _gaugeNo)
    {
        // A gauge at 0 cannot go lower, but the click sound plays either way.
        if (teamStatusParamGauge[_gaugeNo].GetGaugeScaleValue() > 0)
        {
            teamStatusParamGauge[_gaugeNo].Reduce(1);
            teamStatusParam[_gaugeNo]--;
            teamStatusPoint++;
            teamStatusPointText.text = teamStatusPoint.ToString();
        }

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    // ステータスを上げるボタン
    public void ClickRightArrow(int _gaugeNo)
    {
        // Ten is the top of each gauge, and a raise needs at least one spare point.
        if (teamStatusParamGauge[_gaugeNo].GetGaugeScaleValue() < 10 && teamStatusPoint > 0)
        {
            teamStatusParamGauge[_gaugeNo].Add(1);
            teamStatusParam[_gaugeNo]++;
            teamStatusPoint--;
            teamStatusPointText.text = teamStatusPoint.ToString();
        }

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    // ステータスを上下するボタン(メーター)
    public void ClickGaugeScaleBtn(int _gaugeNo, int _gaugeValue)
    {
        // Tapping the value the gauge already shows changes nothing except playing the sound.
        if (teamStatusParamGauge[_gaugeNo].GetGaugeScaleValue() != _gaugeValue)
        {
            // 上げる時
            if (teamStatusParamGauge[_gaugeNo].GetGaugeScaleValue() < _gaugeValue)
            {
                // A raise costs the whole difference or nothing: going from 3 to 7 needs 4 points,
                // so with only 2 left the gauge stays at 3. A lowering always refunds the
                // difference, so going from 7 to 3 returns 4 points.
                if (teamStatusPoint >= _gaugeValue - teamStatusParamGauge[_gaugeNo].GetGaugeScaleValue())
                {
                    // 引く
                    teamStatusPoint -= _gaugeValue - teamStatusParamGauge[_gaugeNo].GetGaugeScaleValue();
                    teamStatusParamGauge[_gaugeNo].SetGaugeScaleValue(_gaugeValue);
                    // The stored value is read back from the gauge after it is set, not taken from
                    // _gaugeValue.
                    teamStatusParam[_gaugeNo] = teamStatusParamGauge[_gaugeNo].GetGaugeScaleValue();
                    teamStatusPointText.text = teamStatusPoint.ToString();
                }
            }
            // 下げる時
            else if (teamStatusParamGauge[_gaugeNo].GetGaugeScaleValue() > _gaugeValue)
            {
                // 足す
                teamStatusPoint += teamStatusParamGauge[_gaugeNo].GetGaugeScaleValue() - _gaugeValue;
                teamStatusParamGauge[_gaugeNo].SetGaugeScaleValue(_gaugeValue);
                teamStatusParam[_gaugeNo] = teamStatusParamGauge[_gaugeNo].GetGaugeScaleValue();
                teamStatusPointText.text = teamStatusPoint.ToString();
            }
        }

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// チームステータスをセット
    /// </summary>
    private void SetSelectTeamStatus(int[] _no)
    {
        // Makes the same three-way choice as GetSelectTeamStatus, so values are written to the
        // slot they were read from: school edit data, the single-play slot -1, or the selected
        // player's slot.
        if(GameSaveData.IsEditSchoolData() == true)                                         // 学校編成時
        {
            GameSaveData.SetSchoolEditTeamStatus(_no);
        }
        else if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE))         // 一人で遊ぶ
        {
            GameSaveData.SetTeamStatus(_no, -1);
        }
        else                                                                                    // 全国遠征
        {
            GameSaveData.SetTeamStatus(_no, GameSaveData.GetTeamStatusSelectPlayrNo());
        }
    }

    /// <summary>
    /// チームステータスを取得
    /// </summary>
    /// <returns></returns>
    private int[] GetSelectTeamStatus()
    {
        if (GameSaveData.IsEditSchoolData() == true)                                         // 学校編成時
        {
            return GameSaveData.GetSchoolEditTeamStatus();
        }
        else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE))         // 一人で遊ぶ
        {
            return GameSaveData.GetTeamStatus(-1);
        }
        else                                                                                    // 全国遠征
        {
            return GameSaveData.GetTeamStatus(GameSaveData.GetTeamStatusSelectPlayrNo());
        }
    }

    /// <summary>
    /// とじるボタン
    /// </summary>
    public void ClickReturnBtn()
    {
        if (IsActive() == false) { return; }

        ReturnScene();

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// Writes back the snapshot from entry, so leaving this way drops any edits; the scene changes
    /// only in school-edit mode.
    /// </summary>
    private void ReturnScene()
    {
        // 編集前の状態を保存して学校編成シーンに戻る
        SetSelectTeamStatus(TeamStatusParamTemp);

        if (GameSaveData.IsEditSchoolData())
        {
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.SCHOOL_EDIT, LoadingManager.FADE_TYPE.OUT);
        }
    }

    /// <summary>
    /// けってい
    /// </summary>
    public void ClickDecisionBtn()
    {
        if (IsActive() == false) { return; }
        // チームステータスの編集終了
        SetSelectTeamStatus(teamStatusParam);

        // In school-edit mode the screen returns to school editing. In single play a native ad is
        // shown and the game scene loads once the ad load calls StartCallBack. In any other mode
        // the scene is not changed here.
        if (GameSaveData.IsEditSchoolData())
        {
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.SCHOOL_EDIT, LoadingManager.FADE_TYPE.OUT);
        }
        else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE))
        {
            // シーン遷移処理
            AdManager.Instance.ShowNativeAd(0,true);
            AdManager.Instance.NativeLoadStart(StartCallBack);
        }

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// ヘルプボタン
    /// </summary>
    public void ClickHelpBtn()
    {
        if (IsActive() == false) { return; }

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// たくさんポイントボタン
    /// </summary>
    public void ClickDebugPointBtn()
    {
        if (IsActive() == false) { return; }

        // Adds 40 points and asks for the team status scene again, so the remaining points are
        // worked out from the new total.
        GameSaveData.AddTeamStatusPoint(40);
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TEAM_STATUS, LoadingManager.FADE_TYPE.OUT);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// Runs as the native ad load's callback; it hides the loading text before moving on to the
    /// main game.
    /// </summary>
    private void StartCallBack()
    {
        SingletonCustom<SceneManager>.Instance.HideLoadingText();
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT);
    }
    #endregion
}
