/*
 * Runs the ball selection screen. Each time it is enabled it keeps menu music playing, registers
 * itself as the close handler of the current layer, reads the saved ball for the current main game
 * mode into ballNoBuf, and shows ads. Start lays the ball buttons out in two rows in the order
 * given by BallListManager, fills an odd last column with a coming-soon slot, and parks the
 * selection frame on the saved ball's button. A tap saves the ball at once; leaving through return
 * or an unlock dialog restores ballNoBuf, while the decision button keeps the new choice only if
 * that ball is unlocked.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class Scene_BallSelect : MonoBehaviour
{
    private int noTemp = 0;
    [SerializeField, Header("ボタン生成アンカー")] private Transform btnCreateAnchor;
    [SerializeField, Header("選択ボタンプレハブ")] private BallSelectBtn selectBtnPref;
    private BallSelectBtn[] selectBtn = null;
    [SerializeField, Header("カミングスーンプレハブ")] private GameObject comingSoonPref;
    [SerializeField, Header("ボール選択マネージャー")] private BallSelectManager ballSelectManager;
    [SerializeField, Header("選択フレーム")] private Transform selectFrame;
    [SerializeField, Header("ボタン横隙間")] private float BUTTON_HORIZONTAL_GAP = 59;
    [SerializeField, Header("ボタン縦隙間")] private float BUTTON_VERTICAL_GAP = 68;
    /// <summary>
    /// Ball number saved when the screen was enabled; restored on every exit except the decision
    /// button.
    /// </summary>
    private int ballNoBuf = 0;
    [SerializeField, Header("スクロール")] private ScrollManager scrollManager;
    [SerializeField, Header("スクロールバー")] private GameObject scrollBar;

    private void OnDisable()
    {
        // Cancels the pending PlayTutorial Invoke if the screen is disabled within 0.1 seconds of
        // opening.
        CancelInvoke();
    }

    /// <summary>
    /// レイヤー終了
    /// </summary>
    void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
        // 戻る処理
        ReturnScene();
    }

    /// <summary>
    /// レイヤー開始
    /// </summary>
    void OpenLayer()
    {
        // レイヤー開始設定
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
    }

    /// <summary>
    /// 操作判定
    /// </summary>
    bool IsActive()
    {
        // Delegates compare equal when they wrap the same method on the same instance, so this is
        // true only while this screen's LayerEnd is the current layer's close callback.
        if (SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == new SceneManager.LayerClose(LayerEnd))
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// 初期化
    /// </summary>
    void OnEnable()
    {
        if (!SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.MENU))
        {
            // Music is restarted only when the menu track is not already playing, so an already
            // playing menu track continues uninterrupted.
            SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
            SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MENU, true);
        }

        OpenLayer();
        // On the first enable this runs before Start, so the frame placement inside ResetData is
        // skipped until the buttons exist.
        ResetData();
        AdManager.Instance.ShowFullScreen();
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM);
        Invoke(nameof(PlayTutorial), 0.1f);
    }

    void Start()
    {
        selectBtn = new BallSelectBtn[SingletonCustom<BallListManager>.Instance.GetNum()];
        bool CreateComingSoon = false;
        if (selectBtn.Length % 2 != 0)
        {
            // 解放するものが奇数なら
            CreateComingSoon = true;
        }
        CalcManager.mCalcVector3.z = 0;

        for (int i = 0; i < selectBtn.Length; i++)
        {
            // The column is i / 2 and the row is i % 2, filling top then bottom. Example: i = 5
            // gives x = 2 * 59 = 118 and y = -68 with the default gaps.
            CalcManager.mCalcVector3.x = (i / 2) * BUTTON_HORIZONTAL_GAP;
            CalcManager.mCalcVector3.y = (i % 2) * -BUTTON_VERTICAL_GAP;
            selectBtn[i] = Instantiate(selectBtnPref, btnCreateAnchor.position + CalcManager.mCalcVector3, Quaternion.identity);
            selectBtn[i].transform.parent = btnCreateAnchor;
            // Button slot i shows the ball at position i of the display order; the button receives
            // both the slot and the ball number.
            noTemp = SingletonCustom<BallListManager>.Instance.GetSelectOrder()[i];
            selectBtn[i].SetData(i, noTemp, ClickSelectBtn);
        }
        if (CreateComingSoon)
        {
            // 奇数なら
            CalcManager.mCalcVector3.x = (selectBtn.Length / 2) * BUTTON_HORIZONTAL_GAP;
            // Placed at index Length in the same grid; for 7 balls that is column 3, bottom row,
            // the empty half of the last column.
            CalcManager.mCalcVector3.y = (selectBtn.Length % 2) * -BUTTON_VERTICAL_GAP;
            GameObject comingSoon = Instantiate(comingSoonPref, btnCreateAnchor.position + CalcManager.mCalcVector3, Quaternion.identity);
            comingSoon.transform.parent = btnCreateAnchor;
        }

        // 選択中のボールを指定
        for (int i = 0; i < SingletonCustom<BallListManager>.Instance.GetSelectOrder().Length; i++)
        {
            // Finds the slot holding the saved ball number so the frame lands on that button; if
            // none matches, the frame keeps its current parent.
            if (SingletonCustom<BallListManager>.Instance.GetSelectOrder()[i] == GetSelectNo())
            {
                selectFrame.parent = selectBtn[i].Button().transform;
                break;
            }
        }
        selectFrame.SetLocalPosition(0, 0, 0);
        selectFrame.SetLocalScale(1, 1, 1);

        // Columns are (count + 1) / 2 with integer division, and scrolling covers only the columns
        // past the third. Example: 10 balls give 5 columns, so the end anchor is -(5 - 3) * 59 =
        // -118; 6 or fewer balls give 0.
        scrollManager.SetEndAnchorPos(-Mathf.Max(0, (SingletonCustom<BallListManager>.Instance.GetNum() + 1) / 2 - 3) * BUTTON_HORIZONTAL_GAP, 0, 0);
    }

    /// <summary>
    /// データ初期化
    /// </summary>
    void ResetData()
    {
        // The buffer and the manager both start from the saved selection each time the screen
        // opens.
        ballNoBuf = GetSelectNo();
        ballSelectManager.SetNo(GetSelectNo(), ballNoBuf);

        if (selectBtn != null)
        {
            // 選択中のボールを指定
            for (int i = 0; i < SingletonCustom<BallListManager>.Instance.GetSelectOrder().Length; i++)
            {
                if (SingletonCustom<BallListManager>.Instance.GetSelectOrder()[i] == GetSelectNo())
                {
                    selectFrame.parent = selectBtn[i].Button().transform;
                    break;
                }
            }
            selectFrame.SetLocalPosition(0, 0, 0);
            selectFrame.SetLocalScale(1, 1, 1);
        }

    }

    /// <summary>
    /// チュートリアルの再生
    /// </summary>
    void PlayTutorial()
    {
    }

    void Update()
    {
        // Scrolling is blocked whenever another layer owns the close callback.
        scrollManager.SetDisableFlg(!IsActive());
    }

    /// <summary>
    /// 選択ボタンがおされた時の処理
    /// </summary>
    public void ClickSelectBtn(int _no, int _uniformNo)
    {
        // Taps are ignored while inactive or while the list is moving, so a drag does not select a
        // ball.
        if (IsActive() == false || scrollManager.IsScrollMove() == true)
            return;
        if (scrollManager.IsScrollFlg())
        {
            return;
        }

        // A locked ball is selected on the first tap; a second tap on the ball the manager already
        // reports as selected opens the unlock dialog instead.
        if ((!selectBtn[_no].IsUnlock()) && (_uniformNo == ballSelectManager.GetSelectNo()))
        {
            // The unlock text tables are checked in order, online battle first, then tournament;
            // any other locked ball is treated as a gacha reward.
            if (GameDataParams.UNIFORM_UNLOCK_DESC.ContainsKey(_uniformNo))
            {
                SingletonCustom<DM>.Instance.OpenDialog(
                    DM.PARAM_LIST.DIALOG_TEXT, GameDataParams.UNIFORM_UNLOCK_DESC[_uniformNo],
                     DM.PARAM_LIST.BUTTON_CHAR_SIZE, 6.5f,
                     DM.PARAM_LIST.BUTTON_TEXT, DM.List("閉じる", "全国遠征へ"),
                     DM.PARAM_LIST.CALL_BACK, DM.List(null, MoveSceneOnlineBattleCheck),
                     DM.PARAM_LIST.IS_LEFAT_BACK_BUTTON, true
                );
            }
            else if (GameDataParams.UNIFORM_TOURNAMENT_UNLOCK_DESC.ContainsKey(_uniformNo))
            {
                SingletonCustom<DM>.Instance.OpenDialog(
                    DM.PARAM_LIST.DIALOG_TEXT, GameDataParams.UNIFORM_TOURNAMENT_UNLOCK_DESC[_uniformNo],
                    DM.PARAM_LIST.BUTTON_CHAR_SIZE, 5.75f,
                     DM.PARAM_LIST.BUTTON_TEXT, DM.List("閉じる", "トーナメント"),
                     DM.PARAM_LIST.CALL_BACK, DM.List(null, MoveSceneTournamentCheck),
                     DM.PARAM_LIST.IS_LEFAT_BACK_BUTTON, true
                );
            }
            else
            {
                SingletonCustom<DM>.Instance.OpenDialog(
                    DM.PARAM_LIST.DIALOG_TEXT, "ガチャで獲得することで" + System.Environment.NewLine + "解放されます",
                    DM.PARAM_LIST.BUTTON_TEXT, DM.List("閉じる", "ガチャへ"),
                    DM.PARAM_LIST.CALL_BACK, DM.List(null, MoveSceneGachaCheck),
                    DM.PARAM_LIST.IS_LEFAT_BACK_BUTTON, true
                );
            }
        }
        else
        {
            SelectObj(_no, _uniformNo, selectBtn[_no].IsUnlock());
        }
        if (SingletonCustom<AudioManager>.Instance != null)
        {
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        }
    }

    /// <summary>
    /// ガチャ確認
    /// </summary>
    void MoveSceneGachaCheck()
    {
        // Restores the selection held on entry so a locked ball tapped on this screen is not left
        // saved when leaving.
        SetSelectNo(ballNoBuf);
        MoveSceneGacha();
    }

    /// <summary>
    /// ガチャに移動する
    /// </summary>
    void MoveSceneGacha()
    {
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.GACHA, LoadingManager.FADE_TYPE.OUT);
        GameSaveData.SetEditSchoolData(false);
    }

    /// <summary>
    /// オンラインバトル確認
    /// </summary>
    void MoveSceneOnlineBattleCheck()
    {
        SetSelectNo(ballNoBuf);
        MoveSceneOnlineBattle();
    }

    /// <summary>
    /// オンラインバトルに移動する
    /// </summary>
    public void MoveSceneOnlineBattle()
    {
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ONLINE_BATTLE, LoadingManager.FADE_TYPE.OUT);
        GameSaveData.SetEditSchoolData(false);
    }

    /// <summary>
    /// トーナメント確認
    /// </summary>
    void MoveSceneTournamentCheck()
    {
        SetSelectNo(ballNoBuf);
        MoveSceneTournament();
    }

    /// <summary>
    /// トーナメントに移動する
    /// </summary>
    public void MoveSceneTournament()
    {
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TOURNAMENT, LoadingManager.FADE_TYPE.OUT);
        GameSaveData.SetEditSchoolData(false);
    }

    /// <summary>
    /// 選択したボールを決定する
    /// </summary>
    void SelectObj(int _no, int _uniformNo, bool _unlock = false)
    {
        // The manager gets the new number and the buffered one; the new number is also written to
        // save data at once.
        ballSelectManager.SetNo(_uniformNo, ballNoBuf);
        SetSelectNo(_uniformNo);
        selectFrame.parent = selectBtn[_no].Button().transform;
        selectFrame.SetLocalPosition(0, 0, 0);
        selectFrame.SetLocalScale(1, 1, 1);
        selectFrame.gameObject.SetActive(true);
    }

    /// <summary>
    /// ボールが解放されているかチェック
    /// </summary>
    bool CheckUnlockRacket(int _racketNo)
    {
        for (int i = 0; i < selectBtn.Length; i++)
        {
            // Maps the ball number to its display slot and returns that button's unlock state; a
            // number found in no slot counts as locked.
            if (SingletonCustom<BallListManager>.Instance.GetSelectOrder()[i] == _racketNo)
            {
                return selectBtn[i].IsUnlock();
            }
        }
        return false;
    }

    /// <summary>
    /// ダイアログ　ボール開放エラー
    /// </summary>
    void OpenDialogSeleCanNotUseRacket()
    {
        SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "解放されていないボールが" + Environment.NewLine + "選択されています");
    }


    void SetSelectNo(int _no)
    {
        // Selections are stored per main game mode, keyed by the mode's numeric value.
        GameSaveData.SetSelectBallNo(_no, (int)GameSaveData.GetSelectMainGameMode());
    }
    int GetSelectNo()
    {
        return GameSaveData.GetSelectBallNo((int)GameSaveData.GetSelectMainGameMode());
    }

    /// <summary>
    /// 戻るボタンが押された時処理
    /// </summary>
    public void ClickReturnBtn()
    {
        if (IsActive() == false)
            return;

        ReturnScene();
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// 戻るシーンの動作
    /// </summary>
    void ReturnScene()
    {
        SetSelectNo(ballNoBuf);
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.GAME_SETTING, LoadingManager.FADE_TYPE.OUT);
    }

    /// <summary>
    /// 決定ボタンが押された時処理
    /// </summary>
    public void ClickDecisionBtn()
    {
        if (IsActive() == false)
            return;

        // The saved selection may be a locked ball selected by a tap, so it is checked before
        // leaving.
        if (CheckUnlockRacket(GetSelectNo()) == false)
        {
            OpenDialogSeleCanNotUseRacket();
            return;
        }

        // No restore happens here, so the selection saved by the last tap stays.
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.GAME_SETTING, LoadingManager.FADE_TYPE.OUT);

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    void StartCallBack()
    {
        SingletonCustom<SceneManager>.Instance.HideLoadingText();
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT);
    }

}
