/*
 * Runs the in-game pause screen. Open registers LayerEnd as the current scene layer's close
 * callback, sets the game pause level, refreshes the score table and shows the pause object. Every
 * button handler first checks IsActive, so clicks are ignored unless that callback is still the
 * current one. ClosePause reverses Open. It is reached from the close button, from the confirmed
 * title, pool-select and retry actions, or through LayerEnd.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseManager : SingletonCustom<PauseManager>
{
    [SerializeField, Header("下部ボタン")]
    private GameObject underButton = null;

    [SerializeField, Header("操作パッド表示変更ボタン")]
    private tk2dButtonController showControlPadBtn = null;

    [SerializeField, Header("ポーズオブジェクト")]
    private GameObject pauseObj = null;

    [SerializeField, Header("スコア表示")]
    private ScoreTable scoreTable = null;

    /**
    * レイヤー消去処理
    * @params _closeType レイヤー消去タイプ
    */
    private void LayerEnd( SceneManager.LayerCloseType _closeType )
	{
		// The close type is ignored, so any close ends the pause.
		ClosePause();
	}

    /**
    * レイヤー開始処理
    */
    private void OpenLayer()
    {
        SingletonCustom < SceneManager >.Instance.AddNowLayerCloseCallBack( new SceneManager.LayerClose( LayerEnd ) );
	}

    /**
    * レイヤーがアクティブ状態かどうか
    * @return レイヤーがアクティブ状態かどうか
    */
    private bool IsActive()
    {
		// C# delegates compare equal when they wrap the same method on the same instance. A fresh
		// LayerEnd delegate therefore matches the registered one while it is still current.
		return SingletonCustom < SceneManager >.Instance.GetNowLayerCloseCallBack() == new SceneManager.LayerClose( LayerEnd );
	}

    /**
    * ポーズマネージャーのオープン
    */
    public void Open()
    {
		// Registering first makes IsActive true for the pause screen's buttons.
		OpenLayer();

        ShowHideUnderButton();
        StateBaseClass.SetPauseFlg( StateBaseClass.PAUSE_LEVEL.GAME );

        scoreTable.SettingScoreData(true);

        pauseObj.SetActive( true );
    }

    private void ShowHideUnderButton()
    {
        // The lower buttons appear only in single and multi modes.
        bool show = GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE) ||
            GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI);

        underButton.SetActive(show);
    }

    private float SCORE_TEXT_SPACE = 83.5f;

    //サウンドボタン押下処理
    /**
    * サウンドボタン押下処理
    */
    public void ClickSoundButton()
    {
		if ( !IsActive() ) { return; }

		SingletonCustom < AudioManager >.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

    //ヘルプボタン押下処理
    /**
    * ヘルプボタン押下処理
    */
    public void ClickHelpButton()
    {
		if ( !IsActive() ) { return; }

        SingletonRuntime<Scene_Help>.Instance.ShowHelp(Scene_Help.HelpType.PLAY_DESC, null, false);

        SingletonCustom < AudioManager >.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

    /**
    * 操作パッド表示変更押下処理
    */
    public void ClickChangeShowControlPad()
    {
        if (!IsActive()) { return; }

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }
    //閉じるボタン押下処理
    /**
    * 閉じるボタン押下処理
    */
    public void ClickCloseButton()
    {
		if ( !IsActive() ) { return; }

		ClosePause();

		SingletonCustom < AudioManager >.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

    /**
    * ポーズ中断処理
    */
    public void ClosePause()
    {
		if ( !IsActive() ) { return; }

		// Resuming sets IsOptionalControl to the inverse of the saved control-assist setting.
		CAC.MCM.IsOptionalControl = !GameSaveData.GetCharaControlAssist();

		pauseObj.SetActive( false );

		SingletonCustom < SceneManager >.Instance.CloseComplete();

        StateBaseClass.SetPauseFlg( StateBaseClass.PAUSE_LEVEL.NONE );
	}

	//場所選択ボタン
	/**
    * 場所選択ボタン押下時処理
    */
	public void ClickPositionButton()
	{
		if ( !IsActive() ) { return; }

		CAC.SDD.OpenDialog( 0 );

		SingletonCustom < AudioManager >.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

    //タイトルへボタン
    /**
    * タイトルへボタン押下処理
    */
    public void ClickTitleButton()
    {
		if ( !IsActive() ) { return; }

		SingletonCustom < AudioManager >.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );

        string dialogText = "現在のゲームを終了して"
            + System.Environment.NewLine
            + "タイトルに戻ります";

        // Tournament mode warns that returning to the title forfeits the match.
        if( GameSaveData.CheckSelectMainGameMode( GameSaveData.MainGameMode.TOURNAMENT ) )
		{
            dialogText = "このままタイトルへ戻ると"
                + System.Environment.NewLine
                + "試合を棄権することになり"
                + System.Environment.NewLine
                + "ます。よろしいでしょうか？";
        }

        SingletonCustom < DM >.Instance.OpenDialog(
            DM.PARAM_LIST.DIALOG_TEXT, dialogText,
            DM.PARAM_LIST.SHOW_BACK_FADE, true,
            DM.PARAM_LIST.DIALOG_SIZE_H, 380f,
            DM.PARAM_LIST.DIALOG_SIZE_W, 630f,
            DM.PARAM_LIST.CALL_BACK, DM.List(
                new System.Action( () => {
                    // The first action closes the pause and, in tournament mode, records the
                    // retirement before loading the title scene. The second action does nothing.
                    ClosePause();

                    if( GameSaveData.CheckSelectMainGameMode( GameSaveData.MainGameMode.TOURNAMENT ) )
					{
                        GameSaveData.TournamentRetire();
					}

                    SingletonCustom < SceneManager >.Instance.NextScene( SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT, false );
				} ),
                new System.Action( () => {} )
            ),
            DM.PARAM_LIST.BUTTON_TEXT, DM.List(
                new string[]{
                    "はい",
                    "いいえ"
                }
            )
        );
    }

    /**
    * コース選択へ戻る押下処理
    */
    public void ClickReturnCoatSelect()
    {
		if ( !IsActive() ) { return; }

		SingletonCustom < AudioManager >.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );

        string dialogText = "現在のゲームを終了して"
            + System.Environment.NewLine
            + "プール選択に戻ります";

        SingletonCustom < DM >.Instance.OpenDialog(
            DM.PARAM_LIST.DIALOG_TEXT, dialogText,
            DM.PARAM_LIST.SHOW_BACK_FADE, true,
            DM.PARAM_LIST.DIALOG_SIZE_H, 380f,
            DM.PARAM_LIST.DIALOG_SIZE_W, 630f,
            DM.PARAM_LIST.CALL_BACK, DM.List(
                new System.Action( () => {
                    // The first action closes the pause and loads the area select scene. The
                    // second does nothing.
                    ClosePause();

                    SingletonCustom < SceneManager >.Instance.NextScene( SceneManager.SceneType.AREA_SELECT, LoadingManager.FADE_TYPE.OUT, false );
				} ),
                new System.Action( () => {} )
            ),
            DM.PARAM_LIST.BUTTON_TEXT, DM.List(
                new string[]{
                    "はい",
                    "いいえ"
                }
            )
        );
    }

    /**
    * リトライボタン押下処理
    */
    public void ClickRetryButton()
    {
		if ( !IsActive() ) { return; }

		SingletonCustom < AudioManager >.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );

        string dialogText = "リトライしますか？";

        SingletonCustom < DM >.Instance.OpenDialog(
            DM.PARAM_LIST.DIALOG_TEXT, dialogText,
            DM.PARAM_LIST.SHOW_BACK_FADE, true,
            DM.PARAM_LIST.DIALOG_SIZE_H, 380f,
            DM.PARAM_LIST.DIALOG_SIZE_W, 630f,
            DM.PARAM_LIST.CALL_BACK, DM.List(
                new System.Action( () => {
                    ClosePause();

                    // Retry closes the pause and reloads the main game scene.
                    SingletonCustom < SceneManager >.Instance.NextScene( SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT, false );

				} ),
                new System.Action( () => {} )
            ),
            DM.PARAM_LIST.BUTTON_TEXT, DM.List(
                new string[]{
                    "はい",
                    "いいえ"
                }
            )
        );
    }

    /**
    * ポーズ表示中かどうか
    * @return ポーズ表示中かどうか
    */
    public bool IsShow()
    {
        // Reports whether the pause object is visible, not the layer state that IsActive checks.
        return pauseObj.activeSelf;
    }
}
