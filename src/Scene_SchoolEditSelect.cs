/*
 * Drives a team-selection screen whose behaviour depends on the saved main game mode. In SINGLE
 * and MULTI two players each pick a team, with a player mark, a select frame and a decision
 * button. In every other mode one tap on a team saves it and moves straight to the next scene.
 * OnEnable registers LayerEnd as the current layer's close callback and then rebuilds all state
 * and UI through ResetData. Every click handler except the watching toggle first checks IsActive,
 * so input only counts while that callback is still current. The per-player arrays, nowPlayerNo
 * and currentChooseNo are shared by the selection, decision and player-switch handlers, and button
 * number 4 always stands for leaveBtn rather than an entry of selectBtnList.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// シーン学校編成処理.
/// </summary>
public class Scene_SchoolEditSelect : MonoBehaviour
{
    /// <summary>
    /// Its Y position is set to 0 in SINGLE and MULTI and to -25 in the other modes, so the buttons
    /// shift down to make room for the text prompt shown in those modes.
    /// </summary>
    [SerializeField, Header("レイアウトアンカー")]
    private Transform								layoutAnchor;
    [SerializeField, Header("決定ボタン")]
    private tk2dButtonController					decisionBtn;
    [SerializeField, Header("エリアセレクトボタン")]
    private tk2dButtonController					areaSelectBtn;
    [SerializeField, Header("観戦ボタンアンカー")]
    private GameObject								gameWatchingAnchor;
    [SerializeField, Header("観戦ボタン")]
    private tk2dButtonController					gameWatchingBtn;
    [SerializeField, Header("観戦ボタン文字")]
    private GameObject								gameWatchingTextOn;
    [SerializeField]
    private GameObject								gameWatchingTextOff;
    [SerializeField, Header("観戦ボタン吹き出し")]
    private tk2dSprite								gameWatchingBtnBaloon;
    /// <summary>
    /// Index i here is the button number passed to the click handlers; number 4 is handled
    /// separately and maps to leaveBtn in the position helpers.
    /// </summary>
    [SerializeField, Header("セレクトボタンリスト")]
    private SchoolSelectBtn[]						selectBtnList;
    [SerializeField, Header("おまかせボタン")]
    private Transform								leaveBtn;
    /// <summary>
    /// Player (0 or 1) whose choice is being made or edited; it indexes the per-player arrays and
    /// playerMark.
    /// </summary>
    private int										nowPlayerNo;
    /// <summary>
    /// Holds the next undecided player found by GetNoDecisionPlayerNo inside ClickDecisionBtn.
    /// </summary>
    private int										playerNoTemp;
    [SerializeField, Header("プレイヤーマーク")]
    private tk2dSpriteController[]					playerMark;
    [SerializeField, Header("プレイヤーボタンアンカー")]
    private GameObject								playerBtnAnchor;
    [SerializeField, Header("プレイヤーボタン")]
    private tk2dButtonController[]					playerBtn;
    [SerializeField, Header("選択してください文字")]
    private tk2dSpriteController					pleaseChoiceSchool;
    [SerializeField, Header("学校選択催促表示")]
    private GameObject								pleaseChoiceEditSchool;
    [SerializeField, Header("学校選択催促文字")]
    private TextMeshPro								pleaseChoiceEditSchoolText;
    [SerializeField, Header("選択フレーム")]
    private Transform								selectFrameAnchor;
    /// <summary>
    /// Per-player flags for two players: decided means the decision button was pressed, selected
    /// means a team has been tapped; IsAllPlayerDecision reads only the decided flags.
    /// </summary>
    private bool[]									isDecisionPlayer = new bool[2];
    private bool[]									isSelectSchool = new bool[2];
    /// <summary>
    /// Team button number chosen by each player; entry 0 is the value written to save slot 4 by
    /// SaveSelectSchoolNo.
    /// </summary>
    private int[]									selectSchoolNo = new int[2];
    /// <summary>
    /// Team the frame should mark: 0 after a reset in SINGLE/MULTI, the saved slot-4 team in other
    /// modes, and -1 after a decision press.
    /// </summary>
    private int										currentChooseNo = -1;
    /// <summary>
    /// Per-team flags, filled in ResetData only outside SINGLE/MULTI, that block a team already
    /// entered in the other event; ResetData indexes them by selectBtnList position.
    /// </summary>
    private bool[]									isUseNationalExpedition = new bool[4];
    private bool[]									isUseTournament = new bool[4];

    /// <summary>
    /// 開始処理.
    /// </summary>
    private void OnEnable()
    {
        // BG
        if(GameSaveData.GetSelectMainGameMode() == GameSaveData.MainGameMode.SINGLE || GameSaveData.GetSelectMainGameMode() == GameSaveData.MainGameMode.MULTI)
        {
            // The stop-and-play pair runs only when the wanted track is not already playing, so a
            // track that is already running continues without a restart.
            if(!SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.MENU))
            {
                SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
                SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MENU, true);
            }
        }
        else
        {
            if(!SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.TEAM_EDIT))
            {
                SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
                SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.TEAM_EDIT, true);
            }
        }

        // Must run before any click arrives: IsActive compares the current close callback with
        // LayerEnd, so without this registration every handler would return early.
        OpenLayer();
        ResetData();

        // The banner is requested on each enable, after the UI has been reset.
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM);
    }

    /// <summary>
    /// レイヤー終了処理.
    /// </summary>
    private void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
        // Runs when the layer is closed; the return to the previous scene is skipped while the
        // native ad for this screen is showing.
        if(!AdManager.Instance.IsShowNativeAd(AdManager.NativeAdPos.SCHOOL_EDIT_SELECT))
        {
            ReturnScene();
        }
    }

    /// <summary>
    /// ローカル開け閉め処理.
    /// </summary>
    private void OpenLayer()
    {
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
    }

    /// <summary>
    /// 有効か.
    /// </summary>
    /// <returns></returns>
    private bool IsActive()
    {
        // Turns false once some other close callback becomes current, which makes all gated
        // handlers ignore taps until LayerEnd is current again.
        return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
    }

    /// <summary>
    /// データをリセット.
    /// </summary>
    private void ResetData()
    {
        // Selection always starts with player 0.
        nowPlayerNo	= 0;

        // Cleared on every enable so flags from an earlier visit cannot block teams in a mode that
        // never sets them.
        for(int i = 0; i < isUseNationalExpedition.Length; ++i)
        {
            isUseNationalExpedition[i] = false;
        }

        for(int i = 0; i < isUseTournament.Length; ++i)
        {
            isUseTournament[i] = false;
        }

        if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI) ||
			GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE))
        {
            // Both players start undecided and without a team, which is what lets ClickSelectBtn
            // take the selection branch.
            for(int i = 0; i < 2; ++i)
            {
                isDecisionPlayer[i]		= false;
                isSelectSchool[i]		= false;
            }

            // The frame stays hidden until SelectSchool places it on a tapped team.
            selectFrameAnchor.gameObject.SetActive(false);

            decisionBtn.gameObject.SetActive(true);
            // Alpha 0.5 shows the decision button as not yet usable; ClickDecisionBtn also ignores
            // presses until the current player has a team.
            decisionBtn.ColorA = 0.5f;
            decisionBtn.transform.Find("Text").GetComponent<tk2dSprite>().color = new Color(1.0f, 1.0f, 1.0f, 0.5f);

            // The text-mesh child may be missing, so its colour is changed only when Find returns
            // it.
            Transform textTrans = decisionBtn.transform.Find("BtnTextMeshPro");
            if(textTrans != null)
            {
                textTrans.GetComponent<TextMeshPro>().color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
            }

            currentChooseNo = 0;

            // 相手の学校は固定
            if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE))
            {
                // In SINGLE the second player's team is preset to number 4, the same number that
                // stands for leaveBtn elsewhere in this class.
                selectSchoolNo[1] = 4;

                // The watching button sprite and its on/off labels mirror the stored watching
                // mode.
                if(MainCharacterManager.IsGameWatchingMode())
                {
                    gameWatchingBtn.TextureName		= "underlay57";
                    gameWatchingTextOn.SetActive(true);
                    gameWatchingTextOff.SetActive(false);
                }
                else
                {
                    gameWatchingBtn.TextureName		= "underlay56";
                    gameWatchingTextOn.SetActive(false);
                    gameWatchingTextOff.SetActive(true);
                }

                // The balloon is made opaque again, then fades to alpha 0 over 2 seconds after a
                // 4-second delay.
                gameWatchingBtnBaloon.color = Color.white;

                iTween.ColorTo(gameWatchingBtnBaloon.gameObject,
                    iTween.Hash(
                        iTween.PARAM_LIST.COLOR,		new Color(1.0f,1.0f,1.0f,0.0f),
                        iTween.PARAM_LIST.TIME,			2.0f,
                        iTween.PARAM_LIST.DELAY,		4.0f
                    )
                );
            }
        }
        else
        {
            // These modes pick a single team, so both players are marked decided and selected from
            // the start.
            for(int i = 0; i < 2; ++i)
            {
                isDecisionPlayer[i]		= true;
                isSelectSchool[i]		= true;
            }

            // No decision step in these modes; a team tap in ClickSelectBtn saves and changes
            // scene directly.
            decisionBtn.gameObject.SetActive(false);

            selectFrameAnchor.gameObject.SetActive(false);
            // Reads save slot 4, the slot SaveSelectSchoolNo fills with player 0's team, so the
            // last chosen team is restored as player 0's choice.
            currentChooseNo = SchoolData.GetSelectSchoolNo(4);
            selectSchoolNo[0] = currentChooseNo;

            // イベント参加中のチームを記録
            for(int i = 0; i < 4; ++i)
            {
                // A team busy with the national expedition is flagged in every mode except
                // NETWORK, and one busy with a tournament in every mode except TOURNAMENT, so each
                // mode only blocks teams entered in the other event.
                if(SchoolData.IsUseNationalExpedition(i, SchoolData.DataType.OWN) && !GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK))
                {
                    isUseNationalExpedition[i] = true;
                }

                if(SchoolData.IsUseTournament(i, SchoolData.DataType.OWN) && !GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT))
                {
                    isUseTournament[i] = true;
                }
            }
        }

        // Sets mark, button and prompt textures for the current mode; the prompt texture is
        // overwritten again a few lines below.
        ChangePlayerTextureType(MainCharacterManager.IsGameWatchingMode());

        // ボタン群
        for(int i = 0; i < selectBtnList.Length; ++i)
        {
            // Each team button receives its number, both click callbacks and the event flags at
            // the same index.
            selectBtnList[i].SetData(i, ClickSelectBtn, ClickDetailsBtn, true, isUseNationalExpedition[i], isUseTournament[i]);
        }

        // ClickSelectBtn starts a scale tween on this button, so its scale is set back to 1 on
        // every reset.
        TransformExtension.SetLocalScale(decisionBtn.transform, 1f, 1f, 1f);

        for(int i = 0; i < playerMark.Length; ++i)
        {
            playerMark[i].gameObject.SetActive(false);
        }

        // The choose-a-team sprite is only used in the two-player modes.
        pleaseChoiceSchool.gameObject.SetActive(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI) ||
			GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE));

        if(pleaseChoiceSchool.gameObject.activeSelf)
        {
            GameSaveData.MainGameMode mainGameMode = GameSaveData.GetSelectMainGameMode();

            switch(mainGameMode)
            {
            case GameSaveData.MainGameMode.SINGLE:
                if(MainCharacterManager.IsGameWatchingMode())
                {
                    // In watching mode the texture number is the player number plus 2, e.g. player
                    // 0 gives please_team_select_2 and player 1 gives please_team_select_3;
                    // ChangePlayerTextureType swaps _2 with _4 and _3 with _com when the mode is
                    // toggled.
                    pleaseChoiceSchool.TextureName = "please_team_select_" + (nowPlayerNo + 2).ToString();
                }
                else
                {
                    if(nowPlayerNo == 0)
                    {
                        pleaseChoiceSchool.TextureName = "please_team_select_4";
                    }
                    else
                    {
                        pleaseChoiceSchool.TextureName = "please_team_select_com";
                    }
                }

                break;

            case GameSaveData.MainGameMode.MULTI:
                // MULTI uses the player number directly, e.g. please_team_select_0 for the first
                // player.
                pleaseChoiceSchool.TextureName = "please_team_select_" + (nowPlayerNo).ToString();
                break;
            }
        }

        // The text prompt is the counterpart of the sprite prompt and is shown only outside SINGLE
        // and MULTI.
        pleaseChoiceEditSchool.SetActive(!GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI) &&
			!GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE));

        gameWatchingAnchor.SetActive(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE));
        
        if(pleaseChoiceEditSchool.activeSelf)
        {
            // Cleared first so the text is reset even when none of the branches below applies.
            pleaseChoiceEditSchoolText.text	      	= " ";

            if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK))
            {
                pleaseChoiceEditSchoolText.text       	= "全国遠征に行くチームを" + System.Environment.NewLine + "選択してください";
            }
            else if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT))
            {
                pleaseChoiceEditSchoolText.text			= "トーナメントに挑戦するチームを" + System.Environment.NewLine + "選択してください";
            }
            else if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SCHOOL_EDIT))
            {
                pleaseChoiceEditSchoolText.text       	= "編成するチームを選択してください";
            }
            else
            {
                pleaseChoiceEditSchoolText.text       	= "使用するチームを選択してください";
            }

            // Centres the text on its preferred width with a fixed offset, e.g. a width of 40
            // gives a local X of -20 + 1.9 = -18.1.
            pleaseChoiceEditSchoolText.transform.SetLocalPositionX(-pleaseChoiceEditSchoolText.preferredWidth * 0.5f + 1.9f);
        }

        if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI) ||
            GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE))
        {
            layoutAnchor.SetLocalPositionY(0.0f);
        }
        else
        {
            layoutAnchor.SetLocalPositionY(-25.0f);
        }

        // Player buttons appear only after both MULTI players have decided, in ClickDecisionBtn.
        playerBtnAnchor.SetActive(false);

        // Reparents the hidden frame onto the current team's button so it is already in place when
        // shown.
        UpdateSelectFramePos(currentChooseNo);

        // The area-select button replaces the decision button only after the final MULTI decision.
        areaSelectBtn.gameObject.SetActive(false);

        // leaveBtn, reached as button number 4, is offered only in the two-player modes.
        leaveBtn.gameObject.SetActive(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI) ||
            GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE));
	}

    /// <summary>
    /// 校章ボタンが押されたとき.
    /// </summary>
    /// <param name="_btnNo">ボタン番号</param>
    public void ClickSelectBtn(int _btnNo)
    {
        if(!IsActive())
        {
            return;
        }

        // 最後以外は解放チェック
        if(_btnNo != 4 && CheckUnlockEditLimit(_btnNo) == false)
        {
            if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SCHOOL_EDIT))
            {
                // 開放処理をして終了
                UnlockEditLimit();
            }
            else
            {
                // 選択不可
                CanNotEdit();
            }
            return;
        }

        // A team already in a tournament cannot be taken to NETWORK, and an expedition team cannot
        // enter TOURNAMENT; both cases only show a dialog.
        if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK) && isUseTournament[_btnNo] == true)
        {
            UseTournament();
            return;
        }

        if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT) && isUseNationalExpedition[_btnNo] == true)
        {
            UseNationalExpedition();
            return;
        }

        bool allDecision = IsAllPlayerDecision();

        // In SINGLE/MULTI, taps after every player has decided change nothing but play the sound;
        // the single-team modes always pass.
        if(allDecision == false ||
			(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI) == false &&
			GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE) == false))
        {
            if(_btnNo != 4 && selectBtnList[_btnNo].IsUnlock() == false && _btnNo == currentChooseNo)
            {
                SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "Pで編成枠を開放しますか？", 
                    DM.PARAM_LIST.BUTTON_TEXT, DM.List(new string[] { "はい", "いいえ" }), 
                    DM.PARAM_LIST.CALL_BACK, DM.List(new System.Action[] { UnlockEditLimit, null }));
            }
            else
            {
                // Number 4 is treated as unlocked; other numbers pass their button's own lock
                // state.
                SelectSchool(_btnNo, _btnNo == 4 || selectBtnList[_btnNo].IsUnlock());

                // Starts an endless ping-pong scale between 1 and 1.1 on the decision button to
                // draw attention to it.
                iTween.ScaleTo(decisionBtn.gameObject,
                    iTween.Hash(
                        iTween.PARAM_LIST.X,				   	1.1f,
                        iTween.PARAM_LIST.Y,				   	1.1f,
                        iTween.PARAM_LIST.IS_LOCAL, 		   	true,
                        iTween.PARAM_LIST.LOOP_TYPE, 		   	iTween.LoopType.pingPong,
                        iTween.PARAM_LIST.EASE_TYPE, 		   	iTween.EaseType.easeInOutQuad
                    )
                );
            }
        }

        // In single-team modes one tap finishes the screen: nowPlayerNo is 0 there, so
        // SelectSchool wrote the team into entry 0. Tapping team 2 in TOURNAMENT, for example,
        // saves 2 to slot 4 and then opens the TOURNAMENT scene.
        if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI) == false &&
			GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE) == false)
        {
            // データに送信する.
            SaveSelectSchoolNo();

            if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK))
            {
                SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ONLINE_BATTLE, LoadingManager.FADE_TYPE.OUT);
            }
            else if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT))
            {
                SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TOURNAMENT, LoadingManager.FADE_TYPE.OUT);
            }
            else if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SCHOOL_EDIT))
            {
                SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.SCHOOL_EDIT, LoadingManager.FADE_TYPE.OUT);
            }
            else
            {
                SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.AREA_SELECT, LoadingManager.FADE_TYPE.OUT);
            }
        }

        // 校章タップ SE
        Debug.Log("AudioManager.SE_INDEX.BUTTON_COMMON");
        // Played for every tap that passed the gate and the lock and event checks.
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// その他の校章ボタンが押されたとき.
    /// </summary>
    public void ClickSchoolBtnOther()
    {
        if(!IsActive())
        {
            return;
        }

        // Routes the extra team button into ClickSelectBtn as number 4, which skips the lock check
        // there.
        ClickSelectBtn(4);
    }

    /// <summary>
    /// 観戦ボタンが押されたとき.
    /// </summary>
    public void ClickGameWatchingBtn()
    {
        // Any press fades the hint balloon out over 2 seconds, with no delay.
        iTween.ColorTo(gameWatchingBtnBaloon.gameObject,
            iTween.Hash(
                iTween.PARAM_LIST.COLOR,		new Color(1.0f, 1.0f, 1.0f, 0.0f),
                iTween.PARAM_LIST.TIME,			2.0f
            )
        );

        // Flips the stored watching mode and updates button sprite, labels, dialog and player
        // textures to match.
        if(MainCharacterManager.IsGameWatchingMode())
        {
            SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "観戦モードをOFFに" + System.Environment.NewLine + "設定しました");

            gameWatchingBtn.TextureName		= "underlay56";
            gameWatchingTextOn.SetActive(false);
            gameWatchingTextOff.SetActive(true);

            ChangePlayerTextureType(false);

            // 観戦モードOFF
            MainCharacterManager.SetGameWatchingMode(false);
        }
        else
        {
            SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "観戦モードをONに" + System.Environment.NewLine + "設定しました");

            gameWatchingBtn.TextureName		= "underlay57";
            gameWatchingTextOn.SetActive(true);
            gameWatchingTextOff.SetActive(false);

            ChangePlayerTextureType(true);

            // 観戦モードON
            MainCharacterManager.SetGameWatchingMode(true);
        }

        // 校章タップ SE
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// プレイヤーのテクスチャタイプ変更.
    /// </summary>
    /// <param name="_gameWatching"></param>
    private void ChangePlayerTextureType(bool _gameWatching)
    {
        // MULTI always uses player textures. Otherwise the second player is shown as the computer
        // unless watching mode is on, in which case both are shown as the computer.
        if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
        {
            for(int i = 0; i < playerMark.Length; ++i)
            {
                playerMark[i].TextureName			= "mark_player_" + i;
            }
            
            for(int i = 0; i < playerBtn.Length; ++i)
            {
                playerBtn[i].TextureName			= "btn_player_" + i;
            }

            // Shows the prompt for nowPlayerNo, using the same names as ResetData and
            // ChangePlayer.
            pleaseChoiceSchool.TextureName			= "please_team_select_" + (nowPlayerNo);
        }
        else
        {
            if(_gameWatching == true)
            {
                for(int i = 0; i < playerMark.Length; ++i)
                {
                    playerMark[i].TextureName			= "mark_com_" + i;
                }

                for(int i = 0; i < playerBtn.Length; ++i)
                {
                    playerBtn[i].TextureName			= "btn_com_" + i;
                }

                // The current prompt decides which texture replaces it: a _com prompt (player 1)
                // becomes _3, and any other prompt becomes _2.
                if(pleaseChoiceSchool.TextureName.IndexOf("com") >= 0)
                {
                    pleaseChoiceSchool.TextureName		= "please_team_select_3";
                }
                else
                {
                    pleaseChoiceSchool.TextureName		= "please_team_select_2";
                }
            }
            else
            {
                // Uses fixed indexes 0 and 1, so at least two marks and two player buttons are
                // needed.
                playerMark[0].TextureName			= "mark_player_0";
                playerMark[1].TextureName			= "mark_com";

                playerBtn[0].TextureName			= "btn_player_0";
                playerBtn[1].TextureName			= "btn_com";

                // Reverse of the watching case: a prompt containing 3 becomes _com, and any other
                // prompt becomes _4.
                if(pleaseChoiceSchool.TextureName.IndexOf("3") >= 0)
                {
                    pleaseChoiceSchool.TextureName	= "please_team_select_com";
                }
                else
                {
                    pleaseChoiceSchool.TextureName	= "please_team_select_4";
                }
            }
        }
    }

    /// <summary>
    /// Shown when a locked team is tapped in SCHOOL_EDIT; it opens a message dialog only.
    /// </summary>
    private void UnlockEditLimit()
    {
        SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "編成枠を開放しました");
    }

    /// <summary>
    /// Shown when a locked team is tapped outside SCHOOL_EDIT.
    /// </summary>
    private void CanNotEdit()
    {
        SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "解放されていないチームのため" + System.Environment.NewLine + "選択できません");
    }

    /// <summary>
    /// Both event checks in ClickSelectBtn show the same message through this helper and the next.
    /// </summary>
    private void UseNationalExpedition()
    {
        SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "イベントに参加中のため" + System.Environment.NewLine + "選択できません");
    }

    private void UseTournament()
    {
        SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "イベントに参加中のため" + System.Environment.NewLine + "選択できません");
    }

    /// <summary>
    /// 学校選択処理.
    /// </summary>
    /// <param name="_no"></param>
    private void SelectSchool(int _no, bool _unlock = false)
    {
        // Runs for every mode, but the mark, frame and decision-button updates apply only to
        // SINGLE and MULTI.
        currentChooseNo = _no;

        if(GameSaveData.GetSelectMainGameMode() == GameSaveData.MainGameMode.MULTI ||
			GameSaveData.GetSelectMainGameMode() == GameSaveData.MainGameMode.SINGLE)
        {
            // The mark must be moved before it is shown, so it never flashes on the previous
            // button.
            UpdatePlayerMarkPos(nowPlayerNo, _no);
			
            playerMark[nowPlayerNo].gameObject.SetActive(true);

            decisionBtn.ColorA = 1.0f;
            decisionBtn.transform.Find("Text").GetComponent<tk2dSprite>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

            Transform textTrans = decisionBtn.transform.Find("BtnTextMeshPro");
            if(textTrans != null)
            {
                textTrans.GetComponent<TextMeshPro>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            }

            // 選択フレームの位置更新
            UpdateSelectFramePos(currentChooseNo);

            selectFrameAnchor.gameObject.SetActive(true);
        }

        // Records the team for the current player and marks them as having one, which enables
        // ClickDecisionBtn for that player.
        SetSelectSchoolNo(nowPlayerNo, currentChooseNo);
        isSelectSchool[nowPlayerNo] = true;
    }
    
    /// <summary>
    /// 詳細ボタンが押されたとき.
    /// </summary>
    /// <param name="_no"></param>
    public void ClickDetailsBtn(int _no)
    {
        // Opens the details for the given team number with the OWN data type, then plays the
        // button sound.
        if(!IsActive())
        {
            return;
        }

        CAC.SDD.OpenDialog(_no, SchoolData.DataType.OWN);

        // 詳細ボタン SE
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    //=============================================================================
    // Player
    //=============================================================================

    /// <summary>
    /// プレイヤーボタンが押されたとき.
    /// </summary>
    /// <param name="_no"></param>
    public void ClickPlayerBtn(int _no)
    {
        if(!IsActive())
        {
            return;
        }

        // 全員決定していないと不可
        if(IsAllPlayerDecision() == false)
        {
            return;
        }

        // Reopens the given player's choice for editing.
        ChangePlayer(_no);

        // プレイヤーマーカーSE
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// プレイヤー変更処理.
    /// </summary>
    /// <param name="_no"></param>
    private void ChangePlayer(int _no)
    {
        // Clearing the decision makes IsAllPlayerDecision false again, which reopens team taps and
        // blocks further player-button presses.
        isDecisionPlayer[_no] = false;

        // If the player already has a team, the frame returns to that team; otherwise it stays
        // hidden until a new tap.
        if(isSelectSchool[_no])
        {
            UpdateSelectFramePos(GetSelectSchoolNo(_no));

            selectFrameAnchor.gameObject.SetActive(true);
        }
        else
        {
            selectFrameAnchor.gameObject.SetActive(false);
        }

        // The decision button is bright only when this player already has a team, matching the
        // check in ClickDecisionBtn.
        if(isSelectSchool[_no])
        {
            decisionBtn.ColorA = 1.0f;
            decisionBtn.transform.Find("Text").GetComponent<tk2dSprite>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

            Transform textTrans = decisionBtn.transform.Find("BtnTextMeshPro");
            if(textTrans != null)
            {
                textTrans.GetComponent<TextMeshPro>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            }
        }
        else
        {
            decisionBtn.ColorA = 0.5f;
            decisionBtn.transform.Find("Text").GetComponent<tk2dSprite>().color = new Color(1.0f, 1.0f, 1.0f, 0.5f);

            Transform textTrans = decisionBtn.transform.Find("BtnTextMeshPro");
            if(textTrans != null)
            {
                textTrans.GetComponent<TextMeshPro>().color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
            }
        }

        playerMark[_no].gameObject.SetActive(isSelectSchool[_no]);

        // The prompt uses _no, not nowPlayerNo, because nowPlayerNo is only updated at the end of
        // this method.
        pleaseChoiceSchool.gameObject.SetActive(true);

        if(pleaseChoiceSchool.gameObject.activeSelf)
        {
            GameSaveData.MainGameMode mainGameMode = GameSaveData.GetSelectMainGameMode();

            switch(mainGameMode)
            {
            case GameSaveData.MainGameMode.SINGLE:
                if(MainCharacterManager.IsGameWatchingMode())
                {
                    pleaseChoiceSchool.TextureName = "please_team_select_" + (_no + 2).ToString();
                }
                else
                {
                    if(_no == 0)
                    {
                        pleaseChoiceSchool.TextureName = "please_team_select_4";
                    }
                    else
                    {
                        pleaseChoiceSchool.TextureName = "please_team_select_com";
                    }
                }

                break;

            case GameSaveData.MainGameMode.MULTI:
                pleaseChoiceSchool.TextureName = "please_team_select_" + (_no).ToString();
                break;
            }
        }

        gameWatchingAnchor.SetActive(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE));

        // Undoes the layout that ClickDecisionBtn sets after the final MULTI decision.
        areaSelectBtn.gameObject.SetActive(false);
        decisionBtn.gameObject.SetActive(true);

        nowPlayerNo					= _no;

		playerBtnAnchor.SetActive(false);
    }

    //=============================================================================
    // 学校
    //=============================================================================

    private void UpdatePlayerMarkPos(int _playerNo, int _btnNo)
    {
        // プレイヤー用トランスフォーム値を退避する.
        CalcManager.mCalcVector3	= playerMark[_playerNo].transform.localPosition;
        // Setting a Unity parent keeps the world position, so the old local offset is saved first
        // and restored afterwards; the mark then sits at the same offset on the new button. Number
        // 4 targets leaveBtn.
        playerMark[_playerNo].transform.parent = _btnNo == 4 ? leaveBtn : selectBtnList[_btnNo].transform;
        playerMark[_playerNo].transform.localPosition		= CalcManager.mCalcVector3;
        TransformExtension.SetLocalScale(playerMark[_playerNo].transform, 1f, 1f, 1f);
    }

    /// <summary>
    /// 選択フレームの位置を変更
    /// </summary>
    /// <param name="_btnNo"></param>
    private void UpdateSelectFramePos(int _btnNo)
    {
        // 選択フレーム用トランスフォーム値を変更する
        selectFrameAnchor.parent			= _btnNo == 4 ? leaveBtn : selectBtnList[_btnNo].transform;
        // Unlike the player mark, the frame is centred on the button with a zero local offset and
        // unit scale.
        TransformExtension.SetLocalPosition( selectFrameAnchor , 0f , 0f , 0f );
        TransformExtension.SetLocalScale( selectFrameAnchor , 1f , 1f , 1f );
    }

    /// <summary>
    /// 編成数の開放チェック
    /// </summary>
    /// <param name="_schoolNo"></param>
    /// <returns></returns>
    private bool CheckUnlockEditLimit(int _schoolNo)
    {
        // Returns the lock state of the button at that index, or false for an index with no
        // button.
        for(int i = 0; i < selectBtnList.Length; ++i)
        {
            if(i == _schoolNo)
            {
                return selectBtnList[i].IsUnlock();
            }
        }

        return false;
    }

    /// <summary>
    /// 未決定のプレイヤー番号を取得
    /// </summary>
    /// <returns></returns>
    private int GetNoDecisionPlayerNo()
    {
        // Returns the first undecided player; if both have decided it falls back to 0.
        for(int i = 0; i < 2; ++i)
        {
            if(isDecisionPlayer[i] == false)
            {
                return i;
            }
        }

        return 0;
    }

    /// <summary>
    /// すべて決定しているか
    /// </summary>
    /// <returns></returns>
    private bool IsAllPlayerDecision()
    {
        // In SINGLE only player 0 counts, so [true, false] returns true there; in MULTI the same
        // flags return false because player 1 is still undecided.
        for(int i = 0; i < 2; ++i)
        {
            if(i == 0 &&
                isDecisionPlayer[i] == true &&
                GameSaveData.GetSelectMainGameMode() == GameSaveData.MainGameMode.SINGLE)
            {
                return true;
            }

            if(isDecisionPlayer[i] == false)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// 学校番号をセット
    /// </summary>
    /// <param name="_playerNo"></param>
    /// <param name="_schoolNo"></param>
    private void SetSelectSchoolNo(int _playerNo, int _schoolNo)
    {
        selectSchoolNo[_playerNo] = _schoolNo;
    }

    /// <summary>
    /// 学校番号を取得
    /// </summary>
    /// <param name="_playerNo"></param>
    /// <returns></returns>
    private int GetSelectSchoolNo(int _playerNo)
    {
        return selectSchoolNo[_playerNo];
    }

    /// <summary>
    /// 学校番号をセーブデータに保存
    /// </summary>
    private void SaveSelectSchoolNo()
    {
        // In the two-player modes each player's team goes to the slot with the same index, and
        // player 0's team is also copied to slot 4. For example {2, 4} writes slot 0 = 2, slot 1 =
        // 4 and slot 4 = 2; other modes write only slot 4.
        if(GameSaveData.GetSelectMainGameMode() == GameSaveData.MainGameMode.MULTI ||
			GameSaveData.GetSelectMainGameMode() == GameSaveData.MainGameMode.SINGLE)
        {
            for(int i = 0; i < selectSchoolNo.Length; ++i)
            {
                SchoolData.SetSelectSchoolNo(selectSchoolNo[i], i, true);
            }

            SchoolData.SetSelectSchoolNo(selectSchoolNo[0], 4, true);
        }
        else
        {
            SchoolData.SetSelectSchoolNo(selectSchoolNo[0], 4, true);
        }
    }

    /// <summary>
    /// ロックボタンが押されたとき.
    /// </summary>
    /// <param name="_no"></param>
    public void ClickLockBtn(int _no)
    {
        // Only gates the input and plays the button sound.
        if(!IsActive())
        {
            return;
        }

        // 校章タップ SE
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// 決定ボタンが押されたとき.
    /// </summary>
    public void ClickDecisionBtn()
    {
        // Commits the current player's team and then either hands over to the next undecided
        // player or finishes the screen for the current mode.
        if(!IsActive())
        {
            return;
        }

        // Presses before the current player has a team do nothing, without even a sound.
        if(!isSelectSchool[nowPlayerNo])
        {
            return;
        }

        isDecisionPlayer[nowPlayerNo] = true;

        if(!IsAllPlayerDecision())
        {
            // 次のプレイヤー.
            playerNoTemp = GetNoDecisionPlayerNo();

            ChangePlayer(playerNoTemp);

            if(GameSaveData.GetSelectMainGameMode() == GameSaveData.MainGameMode.SINGLE)
            {
                // In SINGLE the next player's stored team is reselected, so the mark and frame
                // show it at once.
                SelectSchool(selectSchoolNo[playerNoTemp], false);
            }
        }
        else
        {
            if(GameSaveData.GetSelectMainGameMode() == GameSaveData.MainGameMode.NETWORK)
            {
                SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ONLINE_BATTLE, LoadingManager.FADE_TYPE.OUT);
            }
            else if(GameSaveData.GetSelectMainGameMode() == GameSaveData.MainGameMode.TOURNAMENT)
            {
                SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TOURNAMENT, LoadingManager.FADE_TYPE.OUT);
            }
            else if(GameSaveData.GetSelectMainGameMode() == GameSaveData.MainGameMode.SCHOOL_EDIT)
            {
                SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.SCHOOL_EDIT, LoadingManager.FADE_TYPE.OUT);
            }
            else if(GameSaveData.GetSelectMainGameMode() == GameSaveData.MainGameMode.SINGLE)
            {
                // SINGLE finishes as soon as player 0 decides; if player 0 chose number 4, the
                // leave data is created before the selection is saved.
                SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.AREA_SELECT, LoadingManager.FADE_TYPE.OUT);

                // おまかせならここで生成
                if(GetSelectSchoolNo(0) == 4 )
                {
                    SchoolData.CreateLeaveData( 2 );
                }

                SaveSelectSchoolNo();
            }
            else
            {
                // MULTI creates the leave data once when either player chose number 4, then swaps
                // the decision button for the area-select button and shows player buttons. Saving
                // happens later, in ClickAreaSelectBtn.
                for(int i = 0; i < 2; ++i)
                {
                    if(GetSelectSchoolNo(i) == 4 )
                    {
                        SchoolData.CreateLeaveData( 2 );
                        break;
                    }
                }

                areaSelectBtn.gameObject.SetActive(true);
                decisionBtn.gameObject.SetActive(false);

                gameWatchingAnchor.SetActive(false);
                gameWatchingBtnBaloon.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);

                pleaseChoiceSchool.gameObject.SetActive(false);

            	playerBtnAnchor.SetActive(true);

            	selectFrameAnchor.gameObject.SetActive(false);
            }
        }

        // Cleared after every press that passed the checks, whichever branch ran.
        currentChooseNo = -1;

        // 決定タップ SE
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// エリア選択ボタンが押されたとき.
    /// </summary>
    public void ClickAreaSelectBtn()
    {
        if(!IsActive())
        {
            return;
        }

        // Saving must happen here, because the final MULTI decision does not save the selection.
        SaveSelectSchoolNo();

        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.AREA_SELECT, LoadingManager.FADE_TYPE.OUT);

        // エリア選択ボタン SE
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// 戻るボタンが押されたとき.
    /// </summary>
    public void ClickReturnBtn()
    {
        if(!IsActive())
        {
            return;
        }

        ReturnScene();

        // 戻るタップ SE
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// 前のシーンに戻る.
    /// </summary>
    private void ReturnScene()
    {
        // Target scene depends on the mode: SINGLE and MULTI go to GAME_SETTING, NETWORK to
        // ONLINE_BATTLE, TOURNAMENT to EVENT_SELECT and any other mode to TITLE.
        switch(GameSaveData.GetSelectMainGameMode())
        {
            case GameSaveData.MainGameMode.SINGLE:
            case GameSaveData.MainGameMode.MULTI:
                SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.GAME_SETTING, LoadingManager.FADE_TYPE.OUT);
                break;

            case GameSaveData.MainGameMode.NETWORK:
                SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ONLINE_BATTLE, LoadingManager.FADE_TYPE.OUT);
                break;

            case GameSaveData.MainGameMode.TOURNAMENT:
                // Tournament data is reset with TournamentType.MAX before leaving to event select.
                GameSaveData.ResetTournamentData(GameSaveData.TournamentType.MAX);
                SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.EVENT_SELECT, LoadingManager.FADE_TYPE.OUT);
                break;

            default:
                SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);
                break;
        }
    }

    /// <summary>
    /// 次のシーンに移動
    /// </summary>
    private void StartCallBack()
    {
        // ゲームプレイングレイヤーへ移動。
        SingletonCustom<SceneManager>.Instance.HideLoadingText();
        // The loading text is hidden first, then the main game scene is requested with a fade-out.
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT);
    }
}
