/*
 * Drives the main game scene as a state sequence. Resume registers the layer close callback, sets
 * up the banner, music and enemy data, initializes the CAC managers and enters the start state,
 * which hands off to the main loop. The main loop updates the managers each frame unless the pause
 * menu is showing, and the MGM init callback switches to the end states, which open the result
 * screen. Pause, the back key and app suspension all route through ClickPauseButton, while network
 * matches track suspension time to detect a disconnect.
 */
using UnityEngine;
using TMPro;
using System;

/// <summary>
/// シーン管理
/// </summary>
public class Scene_MainGame : StateBaseClass
{
    //ポーズマネジ
    private PauseManager pauseManager;

    //パーツ
    [Header("UIアンカー")]
    [SerializeField] private Transform uiAnchor = default;

    //ネットワークプレイ用
    DateTime saveTime;
    /// <summary>
    /// Set once the disconnect dialog has opened, so later resumes never open a second one.
    /// </summary>
    bool isShowCutNetworkDialog;


    ////デバッグ
    public static float debugSpeedMag = 1f;
    /// <summary>
    /// These are debug panel roots toggled by the Debug methods below. debugSpeedMag is static, so
    /// an entered value survives scene reloads such as DebugRestart.
    /// </summary>
    public GameObject debugSelect;
    public GameObject formationSelect;
    public GameObject speedMagSelect;
    public GameObject showVirtualStick;

    public TextMeshPro showVirtualStickText;
    public TextMeshPro[] formationNot;
    /// <summary>
    /// Holds the text typed into the speed panel; DebugCloseSpeedMag parses it back into
    /// debugSpeedMag.
    /// </summary>
    public TextMeshPro debugSpeedMagText;

    /// <summary>
    /// 再開処理 (シーンスタック用)
    /// </summary>
    public override void Resume()
    {
        //先に基底を呼ぶ
        base.Resume();

        //レイヤーOPEN処理←これ必須（置かないと純正レイヤーが使用不能になるので厳格に処理するよ）
        OpenLayer();

        GameSaveData.MainGameMode _mode = GameSaveData.GetSelectMainGameMode();
        //１プレイの時はバナー表示
        if (_mode != GameSaveData.MainGameMode.MULTI) {
            AdManager.Instance.ShowBanner( AdManager.BANNER_POS.BOTTOM, true );
        } else {
            AdManager.Instance.ShowBanner( AdManager.BANNER_POS.BOTTOM, false );
        }

        //BGM
        if (!SingletonCustom<AudioManager>.Instance.IsBgmPlaying( AudioManager.BGM_INDEX.MAIN_GAME )) {
            //別の音楽が再生されても止めてからメインBGMをかける
            SingletonCustom<AudioManager>.Instance.BgmStop( AudioManager.BGM_INDEX.MAX_NUM, true );
            // Because of the IsBgmPlaying check, resuming while the main track is already playing
            // leaves it running.
            SingletonCustom<AudioManager>.Instance.BgmPlay( AudioManager.BGM_INDEX.MAIN_GAME, true, 0f, 0.75f ); //音量調節
        }

        //１人プレイなら
        if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE)) {
            // Only in single play: enemy data is built from the common uniform and gender numbers
            // for index 0.
            SchoolData.CreateEnemyData(
                SchoolData.GetCommonUniformNo(0, GameSaveData.MainGameMode.MAX),
                SchoolData.GetCommonGenderNo(0, GameSaveData.MainGameMode.MAX)
            );
        }

        //イニシャライズ
        CAC.MGM.Init(() =>
        {
            // マネジメントAからマネジメントBへ、処理移行したい時に使います。（※任意の処理を呼べるよ）
            SetState(StateGameEndInit, StateGameEnd); // 終了処理
        });
        // The managers are initialized before the first SetState because the start and main states
        // call into them.
        CAC.FM.Init();
        CAC.MCM.Init();
        CAC.CNM.Init();
        CAC.GUM.Init();

        // 今回のステートメソッドは？ Ex、 タイトルシーンに書いてあるStateStartInit、StateStart
        // 入出力ステート設定、よく使うありがちな処理系をまとめたものです
        SetState(StateStartInit, StateStart);

        AdManager.Instance.IsPlayedAnyMode = true;
    }

    /// <summary>
    /// 自分が閉じられた瞬間、次シーンに行くための処理
    /// </summary>
    /// <param name="_closeType">閉じる種類</param>
    private void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
        // The close is routed into ReturnScene, which opens the pause menu.
        ReturnScene();
    }

    /// <summary>
    /// スタックされた純正レイヤー内で使用される処理
    /// </summary>
    private void OpenLayer()
    {
        //最後に閉じる時のアクションを追加
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
    }

    /// <summary>
    /// 戻るボタン不可判定
    /// </summary>
    /// <returns></returns>
    private bool IsActive()
    {
        // True only when the SceneManager reports this scene's LayerEnd, registered by OpenLayer,
        // as the current close callback. Delegate equality compares method and target, so any
        // other callback makes pause and the guarded debug actions do nothing.
        if (SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() != LayerEnd) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// ゲームスタートの最初の初期化処理
    /// </summary>
    private void StateStartInit()
    {
        // MGM starts the game here; StateStart then moves straight on to the main state.
        CAC.MGM.GameStart();
    }

    /// <summary>
    /// ゲームスタート
    /// </summary>
    private void StateStart()
    {
        SetState(StateMainInit, StateMain);
    }

    /// <summary>
    /// メイン部
    /// </summary>
    private void StateMainInit()
    {

    }

    /// <summary>
    /// メイン部
    /// </summary>
    private void StateMain()
    {
        // While the pause menu is open no manager is updated, which freezes play. pauseManager
        // stays null until the first pause, so the check passes before then.
        if (pauseManager != null && pauseManager.IsShow()) return;

        CAC.MCM.UpdateMethod();
        CAC.MGM.UpdateMethod();

        CAC.FM.UpdateMethod();
        CAC.GUM.UpdateMethod();
    }

    /// <summary>
    /// ゲーム終了前の初期化部
    /// </summary>
    private void StateGameEndInit()
    {
        // Lets the screen sleep again according to the system setting.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;

        // The result prefab is loaded from Resources, parented under uiAnchor and opened at once.
        GameObject _resultManager = Instantiate( 
            Resources.Load( "ResultManager" ),
            transform.position,
            Quaternion.identity,
            uiAnchor ) as GameObject;
        _resultManager.GetComponent<ResultManager>().Open();


        //自分のスタミナゲージをゴールさせる
        for (int i = 0; i < CAC.MCM.GetTimingGauge().Length; i++) {
            // Every timing gauge MCM returns is set to its goal before results show.
            CAC.MCM.GetTimingGauge()[i].SetGaugeGoal();
        }
    }

    /// <summary>
    /// リザルトに入る前の最終更新
    /// </summary>
    private void StateGameEnd()
    {
        // Unlike StateMain, this has no pause check, so updates continue even while the pause menu
        // is shown.
        SingletonCustom<MainCharacterManager>.Instance.UpdateMethod();
        SingletonCustom<MainGameManager>.Instance.UpdateMethod();

        //フィールド
        SingletonCustom<FieldManager>.Instance.UpdateMethod();

        //UI
        SingletonCustom<GameUiManager>.Instance.UpdateMethod();
    }

    /// <summary>
    /// ポーズボタンを押した時の処理
    /// </summary>
    public void ClickPauseButton()
    {
        //フリージングされていたら抜ける
        if (!IsActive()) return;

        //ネットワークなら抜ける
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK)) {
            return;
        }

        // The pause menu is created on the first press and reused afterwards; each press calls
        // Open on the same instance.
        if (pauseManager == null) {
            pauseManager = (Instantiate(
            Resources.Load("PauseManager"),
            uiAnchor.position,
            Quaternion.identity,
            uiAnchor
            ) as GameObject).GetComponent<PauseManager>();
        }
        pauseManager.Open();

        // The button sound plays only when the menu actually opens, since the early returns above
        // skip it.
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// ポーズ表示
    /// </summary>
    void ShowPause() {
    }

    /// <summary>
    /// 戻るキー使用時の処理
    /// </summary>
    private void ReturnScene()
    {
        // The back key behaves exactly like the pause button, including its guards.
        ClickPauseButton();
    }

    /// <summary>
    /// アプリケーション中断状態の変更時
    /// </summary>
    /// <param name="isPause">true で中断状態</param>
    void OnApplicationPause(bool isPause)
    {
        if (isPause) {
            // Network matches cannot pause, so only the suspension time is recorded for the check
            // on resume.
            if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK)) {
                //通信対戦なら時間を記録
                saveTime = System.DateTime.Now;
            } else {
                //ポーズにして通信対戦のカウントを止めてあげる
                ClickPauseButton();
            }

        } else {
            //復帰時
            //通信対戦時
            if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK) &&
                !isShowCutNetworkDialog && saveTime != default(DateTime)) {

                //１分以上放置は切断したという風に扱ってあげよう
                if ((System.DateTime.Now - saveTime).TotalSeconds >= 60f) {
                    // A 75-second suspension shows the dialog, while a 30-second one does nothing.
                    // The flag is set first so no later resume opens another dialog.
                    isShowCutNetworkDialog = true;

                    SingletonCustom<DM>.Instance.OpenDialog(
                        DM.PARAM_LIST.DIALOG_TEXT, "通信が切断されました" + System.Environment.NewLine + "タイトルへ戻ります",
                        DM.PARAM_LIST.SHOW_BACK_FADE, true,
                        DM.PARAM_LIST.CALL_BACK, new Action(() => {
                            // Confirming the dialog leaves the match for the title scene.
                            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE);
                        })
                    );

                    // Pauses the game at GAME level while the dialog is open.
                    SetPauseFlg( PAUSE_LEVEL.GAME );
                }
            }
        }
    }

    /// <summary>
    /// デバッグのセレクトボタン
    /// </summary>
    public void DebugSelect() {
        // Toggles the debug menu. When it closes, both sub-panels close too, and closing the speed
        // panel commits its typed value.
        debugSelect.gameObject.SetActive(!debugSelect.activeSelf);
        if(!debugSelect.activeSelf) {
            DebugCloseFormation();
            DebugCloseSpeedMag();
        }
    }

    /// <summary>
    /// デバッグの仮想スティックを見えるようにする
    /// </summary>
    public void DebugOpenShowVirtualStick() {
        SettingShowVirtualStick();
        showVirtualStick.SetActive(true);
    }

    /// <summary>
    /// デバッグの仮想スティックを見えなくする
    /// </summary>
    public void DebugCloseShowVirtualStick() {
        showVirtualStick.SetActive(false);
    }


    /// <summary>
    /// デバッグの仮想スティックを見えるようにする / 見えなくする
    /// </summary>
    public void DebugChangeShowVirtualStick() {
        SettingShowVirtualStick();
    }

    /// <summary>
    /// 仮スティック可視状態設定処理
    /// </summary>
    void SettingShowVirtualStick() {
    }

    /// <summary>
    /// デバッグのフォーメーションを開く
    /// </summary>
    public void DebugOpenFormation() {
        formationSelect.SetActive(true);
    }

    /// <summary>
    /// デバッグのフォーメーションを閉じる
    /// </summary>
    public void DebugCloseFormation() {
        formationSelect.SetActive(false);
    }

    /// <summary>
    /// デバッグのフォーメーションの変更
    /// </summary>
    public void DebugChangeFormation() {
        // Changing formation simply reloads the main game scene.
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME);
    }

    //値変更のパネルを開く
    public void DebugOpenSpeedMag() {
        // The panel shows the current multiplier so editing starts from it.
        debugSpeedMagText.text = debugSpeedMag.ToString();
        speedMagSelect.SetActive(true);
    }

    //値変更のパネルを閉じる
    public void DebugCloseSpeedMag() {
        // Text is parsed only while the panel is open, so closing an already closed panel, as
        // DebugSelect does, leaves the value alone.
        if (speedMagSelect.activeSelf) {
            debugSpeedMag = float.Parse(debugSpeedMagText.text);
        }
        speedMagSelect.SetActive(false);
    }

    /// <summary>
    /// タイトルへ戻る
    /// </summary>
    public void DebugReturnTitle() {
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE);
    }

    /// <summary>
    /// デバッグのリスタート
    /// </summary>
    public void DebugRestart() {
        //フリージングされていたら抜ける
        if (!IsActive()) return;

        // Restart reloads the main game scene behind the same IsActive guard as the pause button.
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME);

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// デバッグのグラフィティ再抽選
    /// </summary>
    public void DebugGraffiti() {
        //フリージングされていたら抜ける
        if (!IsActive()) return;

        if(DeskGraffiti.Instance != null) {
            // SetGraffiti rerolls every sprite and its rotation.
            DeskGraffiti.Instance.SetGraffiti();
        }

        //SEのみコールする
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }
}
