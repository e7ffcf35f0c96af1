/*
 * Runs the formation selection screen. Start builds one button per formation from
 * FormationListManager, laid out in two-row columns, adds a coming-soon placeholder when the count
 * is odd, and attaches a highlight frame to the button of the current formation. The saved value
 * it reads and writes depends on mode: the school edit value, the single-mode value (player -1),
 * or the value for the player number held in GameSaveData. formationNoBuf holds the formation
 * selected on entry. The back button, a layer close and the unlock-dialog shortcuts all write it
 * back, so a previewed formation is discarded; the decision button keeps the new choice. Input
 * only works while this screen's LayerEnd, registered in OnEnable, is the scene manager's current
 * close callback.
 */
using UnityEngine;

public class Scene_FormationSelect : MonoBehaviour
{

    /// <summary>
    /// Scratch value reused by the loops in Start and ResetData.
    /// </summary>
    private int formationNoTemp;
    [SerializeField][Header("フォーメーションボタン生成アンカー")]private Transform formationBtnCreateAnchor;                                               //ボタン生成アンカー
    [SerializeField][Header("選択ボタンプレハブ")]private FormationSelectBtn selectFormationBtnPref;                                                      //セレクトボタンプレハブ
    /// <summary>
    /// Null until Start runs. The index is a display slot, not a formation number;
    /// GetSelectFormationOrder()[i] maps slot i to its formation.
    /// </summary>
    private FormationSelectBtn[] selectFormationBtn;                                                            //セレクトボタン
    [SerializeField][Header("カミングスーンプレハブ")]private GameObject comingSoonPref;                                                                 //カミングスーンプレハブ
    [SerializeField][Header("フォーメーション選択マネージャー")]private FormationSelectManager formationSelectManager;                                   //フォーメーションセレクトマネージャー
    [SerializeField][Header("フォーメーション選択フレーム")]private Transform selectFormationFrame;                                                       //選択フォーメーションフレーム
    /// <summary>
    /// Formation saved when the screen was enabled; restored by every exit except the decision
    /// button.
    /// </summary>
    private int formationNoBuf;                                                                                 //更新判定用フォーメーション番号
    [SerializeField][Header("決定ボタン")]private tk2dButtonController decisionBtn;                                                                       //決定ボタン
    [SerializeField][Header("エリアセレクトボタン")]private tk2dButtonController areaSelectBtn;                                                          //エリアセレクトボタン
    [SerializeField][Header("スクロール")]private ScrollManager scrollManager;                                                                            //スクロール
    [SerializeField][Header("スクロールバー")]private GameObject scrollBar;                                                                               //スクロールバー

    /// <summary>
    /// Slot i goes to column i / 2 and row i % 2, so with the 48 defaults slot 3 sits at x 48, y
    /// -48 from the anchor.
    /// </summary>
    [SerializeField][Header("フォーメーションボタン横隙間")]private float BUTTON_HORIZONTAL_GAP = 48.0f;                                                                 //ボタン横隙間
    [SerializeField][Header("フォーメーションボタン縦隙間")]private float BUTTON_VERTICAL_GAP = 48.0f;                                                                   //ボタン縦隙間

    /// <summary>
    /// 無効化時呼び出し
    /// </summary>
    private void OnDisable()
    {

        // Cancels the pending PlayTutorial call if the screen is disabled within 0.1 seconds of
        // being enabled.
        CancelInvoke();

    }

    /// <summary>
    /// レイヤー終了時呼び出し
    /// </summary>
    /// <param name="_closeType"></param>
    private void LayerEnd(SceneManager.LayerCloseType _closeType)
    {

        // Closing the layer from outside takes the same path as the back button, restoring
        // formationNoBuf and leaving the screen.
        ReturnScene();

    }

    /// <summary>
    /// レイヤー開く
    /// </summary>
    private void OpenLayer()
    {

        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);

    }

    /// <summary>
    /// 有効時か取得
    /// </summary>
    /// <returns></returns>
    private bool IsActive()
    {

        // Delegate equality holds only for this instance's LayerEnd, so buttons and scrolling are
        // blocked while any other close callback is current.
        return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;

    }

    /// <summary>
    /// 有効化状態呼び出し
    /// </summary>
    void OnEnable()
    {

        // エリアセレクト画面で流れるBGMはゲーム中・マップ画面とは異なるので遷移時に変更
        if (!SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.TEAM_EDIT))
        {
            // Only switches tracks when TEAM_EDIT is not already playing, so arriving from a
            // screen that uses the same BGM does not restart it.
            SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
            SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.TEAM_EDIT, true, 0.0f, 0.75f, 1.0f, 0.0f);
        }

        OpenLayer();

        // Unity calls OnEnable before Start, so on the first enable selectFormationBtn is still
        // null and ResetData skips the button refresh.
        ResetData();

        AdManager.Instance.ShowFullScreen(AdManager.PLACEMENT.HOME);
        // バナー広告
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);

        // チュートリアル開始チェック
        Invoke(nameof(PlayTutorial), 0.1f);

    }

    // Start is called before the first frame update
    void Start()
    {
        // フォーメーション個数分ボタンを作成する
        selectFormationBtn = new FormationSelectBtn[SingletonCustom<FormationListManager>.Instance.GetNum()];

        // An odd count leaves the bottom row of the last column empty; the placeholder below fills
        // that slot.
        bool comingSoonFlag = false;
        if (selectFormationBtn.Length % 2 != 0)
        {

            comingSoonFlag = true;

        }

        CalcManager.mCalcVector3.z = 0.0f;
        for (int i = 0; i < selectFormationBtn.Length; i++)
        {

            // Integer division runs before the multiply: with 48 as both gaps, i = 4 gives column
            // 2, so x = 96 and y = 0.
            CalcManager.mCalcVector3.x = i / 2 * BUTTON_HORIZONTAL_GAP;
            CalcManager.mCalcVector3.y = i % 2 * -BUTTON_VERTICAL_GAP;
            selectFormationBtn[i] = Instantiate(selectFormationBtnPref,
                formationBtnCreateAnchor.position + CalcManager.mCalcVector3, Quaternion.identity);
            // Assigning parent keeps the world position just computed, so the button stays in its
            // grid slot under the anchor.
            selectFormationBtn[i].transform.parent = formationBtnCreateAnchor;

            formationNoTemp = SingletonCustom<FormationListManager>.Instance.GetSelectFormationOrder()[i];

            // データをセット
            selectFormationBtn[i].SetData(i, formationNoTemp, ClickFormationSelectBtn, GameSaveData.IsUnlockFormation(formationNoTemp));

        }

        if (comingSoonFlag)
        {

            // With an odd count such as 5, Length / 2 = 2 and Length % 2 = 1, placing the
            // placeholder at column 2, bottom row, right after the last button.
            CalcManager.mCalcVector3.x = (selectFormationBtn.Length / 2) * BUTTON_HORIZONTAL_GAP;
            CalcManager.mCalcVector3.y = (selectFormationBtn.Length % 2) * -BUTTON_VERTICAL_GAP;
            GameObject comingSoonObj = Instantiate(comingSoonPref,
                formationBtnCreateAnchor.position + CalcManager.mCalcVector3, Quaternion.identity);
            comingSoonObj.transform.parent = formationBtnCreateAnchor;

        }

        // 選択フレームはセレクトされたボタンの子に就かせた上で、幅を調整する
        for (int i = 0; i < SingletonCustom<FormationListManager>.Instance.GetSelectFormationOrder().Length; i++)
        {

            // If no slot matches the current formation, the frame keeps its previous parent and is
            // still zeroed locally below.
            if (SingletonCustom<FormationListManager>.Instance.GetSelectFormationOrder()[i] == GetSelectFormationNo())
            {

                selectFormationFrame.parent = selectFormationBtn[i].Button().transform;
                break;

            }

        }

        selectFormationFrame.SetLocalPosition(0.0f, 0.0f, 0.0f);
        selectFormationFrame.SetLocalScale(1.0f, 1.0f, 1.0f);

        // (Length + 1) / 2 counts columns including the placeholder, and three columns fit without
        // scrolling: 9 formations give 5 columns, so the end is -(5 - 3) * 48 = -96, while 4
        // formations give 0.
        scrollManager.SetEndAnchorPos(-(Mathf.Max(0, ((selectFormationBtn.Length + 1) / 2) - 3) * BUTTON_HORIZONTAL_GAP), 0, 0);

    }

    private void ResetData()
    {

        // フォーメーションロードラインを移動
        formationNoBuf = GetSelectFormationNo();
        // Current and entry formation are the same here, because the buffer was just read from the
        // saved value.
        formationSelectManager.SetFormationNo(GetSelectFormationNo(), formationNoBuf);

        // On later enables the frame is reattached and lock states are refreshed, so unlocks saved
        // while the screen was away are shown.
        if (selectFormationBtn != null)
        {

            for (int i = 0; i < SingletonCustom<FormationListManager>.Instance.GetSelectFormationOrder().Length; i++)
            {

                if (SingletonCustom<FormationListManager>.Instance.GetSelectFormationOrder()[i] == GetSelectFormationNo())
                {

                    selectFormationFrame.parent = selectFormationBtn[i].Button().transform;
                    break;

                }

            }

            selectFormationFrame.SetLocalPosition(0.0f, 0.0f, 0.0f);
            selectFormationFrame.SetLocalScale(1.0f, 1.0f, 1.0f);

            for (int i = 0; i < selectFormationBtn.Length; i++)
            {

                formationNoTemp = SingletonCustom<FormationListManager>.Instance.GetSelectFormationOrder()[i];

                selectFormationBtn[i].SetUnlockData(GameSaveData.IsUnlockFormation(formationNoTemp));

            }

        }

        // チーム編集でない場合はスクロールバー非表示
        scrollBar.gameObject.SetActive(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE) || GameSaveData.IsEditSchoolData() == true);

    }

    /// <summary>
    /// チュートリアル再生
    /// </summary>
    private void PlayTutorial()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // Runs every frame, so scrolling stops as soon as another layer becomes current and
        // resumes when this one is current again.
        scrollManager.SetDisableFlg(!IsActive());

    }

    /// <summary>
    /// フォーメーションセレクトボタンがクリック時呼ばれる
    /// </summary>
    public void ClickFormationSelectBtn(int _no, int _formationNo)
    {

        // Ignores taps while the screen is inactive or while the scroll view is still moving.
        if (!IsActive() || scrollManager.IsScrollMove())
        {

            return;

        }

        // スクロール中は反応しない
        if (scrollManager.IsScrollFlg())
        {

            return;

        }

        // アンロック済みかどうか
        if (!selectFormationBtn[_no].IsUnlock() && _formationNo == formationSelectManager.GetSelectFormationNo()) //上のアンロックだけで判定すると、３回目タッチ時にオンラインに行けるようになるため、このように。
        {

			//解放条件メッセージの表示
			if (GameDataParams.FORMATION_UNLOCK_DESC.ContainsKey(_formationNo))
			{
				// The description tables are checked in order: the online-battle unlock text, then
				// the tournament text, and otherwise a generic gacha message; the second dialog
				// button leads to the matching scene.
				SingletonCustom<DM>.Instance.OpenDialog(
					DM.PARAM_LIST.DIALOG_TEXT, GameDataParams.FORMATION_UNLOCK_DESC[_formationNo],
					DM.PARAM_LIST.BUTTON_CHAR_SIZE, 6.5f,
					DM.PARAM_LIST.BUTTON_TEXT, DM.List("閉じる", "全国遠征へ"),
					DM.PARAM_LIST.CALL_BACK, DM.List(null, MoveSceneOnlineBattleCheck),
					DM.PARAM_LIST.IS_LEFAT_BACK_BUTTON, true
				);
			}
			else if (GameDataParams.FORMATION_TOURNAMENT_UNLOCK_DESC.ContainsKey(_formationNo))
            {
                SingletonCustom<DM>.Instance.OpenDialog(
                    DM.PARAM_LIST.DIALOG_TEXT, GameDataParams.FORMATION_TOURNAMENT_UNLOCK_DESC[_formationNo],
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

            // Reached for unlocked formations and for a locked one that is not yet the current
            // selection, which makes it a preview; a second tap on that locked formation opens the
            // dialog instead.
            SelectFormation(_no, _formationNo, selectFormationBtn[_no].IsUnlock());

        }

        // Unlike the other handlers, this checks that the AudioManager instance exists before
        // playing the sound.
        if (SingletonCustom<AudioManager>.Instance != null)
        {

            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        }

    }

    private void MoveSceneGachaCheck()
    {

        // During school editing, leaving asks for confirmation first; only the first button, "はい",
        // continues to the gacha.
        if (GameSaveData.IsEditSchoolData())
        {

            SingletonCustom<DM>.Instance.OpenDialog(
                DM.PARAM_LIST.DIALOG_TEXT, "編集した内容が" + System.Environment.NewLine + "反映されませんが" + System.Environment.NewLine + "よろしいですか？",
                DM.PARAM_LIST.BUTTON_TEXT, DM.List("はい", "いいえ"),
                DM.PARAM_LIST.CALL_BACK, DM.List(MoveSceneGacha, null)
            );

            return;

        }

        MoveSceneGacha();

    }

    private void MoveSceneGacha()
    {

        // Leaving through an unlock dialog drops the locked preview, as the back button does.
        SetSelectFormationNo(formationNoBuf);
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.GACHA);
        // Cleared last because SetSelectFormationNo picks its save target from this flag; clearing
        // it first would write the buffer to the normal value instead of the school-edit value.
        GameSaveData.SetEditSchoolData(false);

    }

    private void MoveSceneOnlineBattleCheck()
    {

        // Same confirmation rule as MoveSceneGachaCheck, with the online battle scene as the
        // destination.
        if (GameSaveData.IsEditSchoolData())
        {

            SingletonCustom<DM>.Instance.OpenDialog(
                DM.PARAM_LIST.DIALOG_TEXT, "編集した内容が" + System.Environment.NewLine + "反映されませんが" + System.Environment.NewLine + "よろしいですか？",
                DM.PARAM_LIST.BUTTON_TEXT, DM.List("はい", "いいえ"),
                DM.PARAM_LIST.CALL_BACK, DM.List(MoveSceneOnlineBattle, null)
            );

            return;

        }

        MoveSceneOnlineBattle();

    }
  
    public void MoveSceneOnlineBattle()
    {

        // Leaving through an unlock dialog drops the locked preview, as the back button does.
        SetSelectFormationNo(formationNoBuf);
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ONLINE_BATTLE);
        // Kept after SetSelectFormationNo for the same reason as in MoveSceneGacha.
        GameSaveData.SetEditSchoolData(false);

    }

    private void MoveSceneTournamentCheck()
    {
        // Same confirmation rule as MoveSceneGachaCheck, with the tournament scene as the
        // destination.
        if(GameSaveData.IsEditSchoolData())
        {
            SingletonCustom<DM>.Instance.OpenDialog(
                DM.PARAM_LIST.DIALOG_TEXT, "編集した内容が" + System.Environment.NewLine + "反映されませんが" + System.Environment.NewLine + "よろしいですか？",
                DM.PARAM_LIST.BUTTON_TEXT, DM.List("はい", "いいえ"),
                DM.PARAM_LIST.CALL_BACK, DM.List(MoveSceneTournament, null)
            );
            return;
        }

        

        MoveSceneTournament();
    }

	public void MoveSceneTournament()
    {

        // Leaving through an unlock dialog drops the locked preview, as the back button does.
        SetSelectFormationNo(formationNoBuf);
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TOURNAMENT);
        // Kept after SetSelectFormationNo for the same reason as in MoveSceneGacha.
        GameSaveData.SetEditSchoolData(false);

    }

    /// <summary>
    /// フォーメーションを選択
    /// </summary>
    private void SelectFormation(int _no, int _formationNo, bool _unlock = false)
    {
        
        // Passes the new formation and the entry formation, so the manager can compare them.
        formationSelectManager.SetFormationNo(_formationNo, formationNoBuf);

        SetSelectFormationNo(_formationNo);

        selectFormationFrame.parent = selectFormationBtn[_no].Button().transform;
        selectFormationFrame.SetLocalPosition(0.0f, 0.0f, 0.0f);
        selectFormationFrame.SetLocalScale(1.0f, 1.0f, 1.0f);
        // Shows the frame after it is moved onto the chosen button.
        selectFormationFrame.gameObject.SetActive(true);

    }

    /// <summary>
    /// ラケットが使えるかどうのチェック
    /// </summary>
    /// <param name="_racketNo"></param>
    /// <returns></returns>
    private bool CheckUnlockRacket(int _racketNo)
    {

        // Takes a formation number, looks up its display slot and reports that button's lock
        // state; it returns false when no slot matches, and needs Start to have built the buttons.
        for (int i = 0; i < selectFormationBtn.Length; i++)
        {

            if (SingletonCustom<FormationListManager>.Instance.GetSelectFormationOrder()[i] == _racketNo)
            {

                return selectFormationBtn[i].IsUnlock();
      
            }

        }

        return false;

    }

    private void OpenDialogSeleCanNotUseRacket()
    {

        SingletonCustom<DM>.Instance.OpenDialog(
            DM.PARAM_LIST.DIALOG_TEXT, "解放されていない" + System.Environment.NewLine + "フォーメーションが" + System.Environment.NewLine + "選択されています"
        );

    }

    private void OpenDialogSeleNotRestOfNumFormation()
    {

        SingletonCustom<DM>.Instance.OpenDialog(
            DM.PARAM_LIST.DIALOG_TEXT, "他のチームがすべて使用してい" + System.Environment.NewLine + "るため使用できません"
        );

    }

    /// <summary>
    /// 選択しているフォーメーション設定
    /// </summary>
    /// <param name="_no"></param>
    private void SetSelectFormationNo(int _no)
    {

        //もしチーム編集なら
        if (GameSaveData.IsEditSchoolData())
        {

            // School editing keeps its own selected formation, separate from the per-player
            // values.
            GameSaveData.SetSchoolEditSelectFormationNo(_no);

        }
        else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE))
        {

            // ストーリーの場合はシングルのプレイヤーでチェンジ
            GameSaveData.SetSelectFormationNo(_no, -1, true);

        }
        else
        {

            // Other modes store the value under the player number from GameSaveData; single mode
            // uses -1 instead.
            GameSaveData.SetSelectFormationNo(_no, PlayerNo(), true);

        }

    }

    /// <summary>
    /// 選択しているフォーメーション取得
    /// </summary>
    /// <returns></returns>
    private int GetSelectFormationNo()
    {

        //もしチーム編集なら
        if (GameSaveData.IsEditSchoolData())
        {

            return GameSaveData.GetSchoolEditSelectFormationNo();

        }
        else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE))
        {

            // ストーリーの場合はシングルのプレイヤーでチェンジ
            return GameSaveData.GetSelectFormationNo(-1);

        }

        // Must select the same value as SetSelectFormationNo, or restoring formationNoBuf would
        // write to a different value than the one read.
        return GameSaveData.GetSelectFormationNo(PlayerNo());

    }

    /// <summary>
    /// プレイヤー番号取得
    /// </summary>
    /// <returns></returns>
    private int PlayerNo()
    {

        return GameSaveData.GetFormationSelectPlayrNo();

    }

    /// <summary>
    /// 戻るボタンを押したとき呼ばれる
    /// </summary>
    public void ClickReturnBtn()
    {

        if (!IsActive())
        {

            return;

        }

        ReturnScene();

        // SE
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

    }

    private void ReturnScene()
    {

        // Restored before choosing the destination, so a locked formation that was only previewed
        // is never kept.
        SetSelectFormationNo(formationNoBuf);

        if (GameSaveData.IsEditSchoolData())
        {

            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.SCHOOL_EDIT);

            return;

        }

        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ITEM_SELECT);

    }

    /// <summary>
    /// 決定ボタンを押したとき呼ばれる
    /// </summary>
    public void ClickDecisionBtn()
    {

        if (!IsActive())
        {

            return;

        }

        // 解放されていないフォーメーションの場合は遷移不可
        if (!CheckUnlockRacket(GetSelectFormationNo()))
        {

            // The saved current formation can be a locked preview, which is blocked here.
            OpenDialogSeleCanNotUseRacket();

            return;

        }

        // The count check applies only during school editing.
        if (formationSelectManager.NotRestOfNum() && GameSaveData.IsEditSchoolData())
        {

            OpenDialogSeleNotRestOfNumFormation();

            return;

        }


        // 次に行くシーンを決定
        if (GameSaveData.IsEditSchoolData())
        {

            // The decision path keeps the new selection and does not restore formationNoBuf;
            // outside school edit and single mode it changes no scene and only plays the button
            // sound.
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.SCHOOL_EDIT);

        }
        else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE))
        {

            // ネイティブ再生
            AdManager.Instance.ShowNativeAd(AdManager.PLACEMENT.HOME, true);
            // ロード開始
            AdManager.Instance.NativeLoadStart(StartCallBack);

        }

        // SE
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

    }

    // 試合画面に遷移する
	private void StartCallBack()
	{

        // ローディングテキスト非表示
        SingletonCustom<SceneManager>.Instance.HideLoadingText();
        // シーン遷移
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME);

    }


    /// <summary>
    /// ボタン反応したとき飛ぶ処理
    /// </summary>
    public void ClickAllUnlockFormationBtn()
    {

        // Adds one to the count for every formation number from 0 to GetNum() - 1, which does not
        // depend on the display order.
        for (int i = 0; i < SingletonCustom<FormationListManager>.Instance.GetNum(); i++)
        {

            GameSaveData.AddFormationHaveNum(i, 1, false);

        }

        // Writes the counts to disk once, after the whole loop.
        PlayerPrefs.Save();


        // Reloading the current scene rebuilds the buttons in Start, so the new lock states
        // appear.
        SingletonCustom<SceneManager>.Instance.NextScene(SingletonCustom<SceneManager>.Instance.GetNowScene());

    }

}
