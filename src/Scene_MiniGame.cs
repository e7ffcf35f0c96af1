/*
 * Runs the mini-game screen as a chain of states: start dialog, start, character move, then
 * result. Resume registers the layer-close callback, shows the banner, switches the BGM and resets
 * to the start-dialog state. ClickStartButton saves the current time in PlayerPrefs and advances
 * play. Update re-checks once a second whether the cooldown has passed since that saved time,
 * showing the remaining time or hiding the time-check dialog. It also bobs the title logo while
 * the start dialog is up, and MoveCamera tweens the camera rig to a preset anchor.
 */
using UnityEngine;
using System;
using TMPro;

/// <summary>
/// ミニゲーム画面
/// </summary>
public class Scene_MiniGame : StateBaseClass
{
    /// <summary>保存する時間のキー</summary>
    public static string PREF_MINIGAME_SAVE_TIME = "PREF_MINIGAME_SAVE_TIME";
    /// <summary>ミニゲームが遊べる経過時間</summary>
    public static double PREF_MINIGAME_TIME_SPAN = 60 * 60 * 5;

    [SerializeField]
    [Header("スタートダイアログ")]
    private GameObject startDialog = null;
    [SerializeField]
    [Header("時間確認ダイアログ")]
    private GameObject timeCheckDialog = null;
    [SerializeField]
    [Header("残り時間テキスト")]
    private TextMeshPro timeText = null;
    [SerializeField]
    [Header("キャラ")]
    private MiniGameCharacter character = null;
    [SerializeField]
    [Header("リザルト")]
    private MiniGameResult miniGameResult = null;

    /// <summary>スタート済みか</summary>
    public bool IsStart
    {
        get
        {
            return isStart;
        }
    }
    /// <summary>スタート済みか</summary>
    private bool isStart = false;

    /// <summary>カウントしている時間</summary>
    private float updateCount = 0;


    /// <summary>タイトルの移動量</summary>
    private const float TITLE_MOVEMENT_AMOUNT = 10.0f;
    /// <summary>タイトルの移動基準</summary>
    private Vector3 titleBasePos = Vector3.zero;
    /// <summary>移動しているフレーム数</summary>
    private float movementFrameCount = 0;
    [SerializeField]
    [Header("タイトルロゴ")]
    private GameObject titleLogo = null;




    /// <summary>カメラの種類</summary>
    public enum CameraType
    {
        START,              //骨辺り
        KICK_CHECK,         //キックチェック
        SHOOT,              //シュート
        RESULT,             //リザルト
    }

    [SerializeField]
    [Header("カメラアンカー")]
    private Transform cameraRoot = null;
    [SerializeField]
    [Header("カメラ")]
    private Camera mainCamera = null;
    [SerializeField]
    [Header("カメラアンカー")]
    private Transform[] cameraMoveAnchor = null;

    [SerializeField]
    [Header("スタートキャラアンカー")]
    private Transform startCharaAnchor = null;

    /// <summary>スタートボイスを再生するまでの待ち時間</summary>
    private const float WAIT_VOICE_START_TIME = 0.4f;
    /// <summary>スタートボイスのタイマー</summary>
    private float startVoiceTimer = 0;
    /// <summary>スタートボイスを待っているか</summary>
    private bool isStartVoice = false;




    /// <summary>スタートダイアログのスタート</summary>
    public override void Resume()
    {
        // Registers LayerEnd as the current layer's close callback; closing the layer then returns
        // to the title scene.
        OpenLayer();

        //広告を表示
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);

        // The BGM is restarted only when the mini-game track is not already playing, so
        // re-entering the screen leaves a running track alone.
        if (!SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.MINIGAME))
        {
            SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
            SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MINIGAME, true, 0.0f, 0.75f, 1.0f, 0.0f);
        }

        ResetScene();
    }

    /// <summary>シーンエンド</summary>
    /// <param name="_closeType">クローズの種類</param>
    private void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
        ReturnScene();
    }


    /// <summary>レイヤーを開く</summary>
    private void OpenLayer()
    {
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
    }

    /// <summary>有効か</summary>
    /// <returns>有効か</returns>
    public bool IsActive()
    {
        // Delegate equality compares target and method, so a new delegate for this instance's
        // LayerEnd equals the registered one; the result is true only while this screen's callback
        // is the current one.
        return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == new SceneManager.LayerClose(LayerEnd);
    }

    /// <summary>シーンを戻る</summary>
    private void ReturnScene()
    {
        //一個前のシーンに戻る
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE,
                                            LoadingManager.FADE_TYPE.OUT, false, 0.0f);
    }


    /// <summary>フレーム処理</summary>
    void Update()
    {
        base.Update();

        //タイマーを減らす
        if (0.0f < updateCount)
        {
            updateCount -= Time.deltaTime;
        }
        else
        {
            // updateCount counts down from 1 s, so the cooldown check and the text refresh run
            // about once a second, not every frame.
            updateCount = 1.0f;

            //規定時間を満たしているか
            if (!CheckTime())
            {
                // Remaining time is save time plus 18000 s minus now; for a save made 1 h 20 min 5
                // s ago, it shows 03:39:55. Days are not printed, which is enough while the
                // remaining span is under a day.
                TimeSpan span = GetSaveTime().AddSeconds(PREF_MINIGAME_TIME_SPAN) - System.DateTime.Now;
                timeText.text = "遊べるまであと" + string.Format("{0:D2}", span.Hours)
                                            + ":" + string.Format("{0:D2}", span.Minutes)
                                            + ":" + string.Format("{0:D2}", span.Seconds);
            }
            else
            {
                // Once the cooldown has passed, the time-check dialog is hidden.
                timeCheckDialog.SetActive(false);
            }
        }

        //スタートダイアログの場合
        if (IsState(StateStartDialog))
        {
            // The phase advances 2 radians per second, so the logo bobs ±10 units around
            // titleBasePos with a period of π ≈ 3.14 s.
            movementFrameCount += Time.deltaTime * 2.0f;
            Vector3 pos = titleBasePos;
            pos.y += Mathf.Sin(movementFrameCount) * TITLE_MOVEMENT_AMOUNT;

            titleLogo.transform.position = pos;
        }
    }

    /// <summary>シーンのリセット</summary>
    private void ResetScene()
    {
        // The logo's current position is captured as the bobbing centre before the start-dialog
        // state begins moving it.
        titleBasePos = titleLogo.transform.position;
        //スタートダイアログの状態にする
        SetState(StateStartDialogInit, StateStartDialog);

        SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.MINIGAME_TITLE, false, 0.0f, 1.0f, 1.0f, 0.0f, false);
    }


    /// <summary>スタート状態の初期化</summary>
    public void StateStartDialogInit()
    {
        // With the default arguments, the tween has zero delay and zero duration.
        MoveCamera(CameraType.START);
        timeCheckDialog.gameObject.SetActive(false);

        //スタートダイアログを表示
        startDialog.SetActive(true);
        //キャラ表示
        SingletonCustom<CharacterManager>.Instance.Show((int)CharacterManager.ID.SASACOLE, startCharaAnchor.position,
                                            CharacterManager.FaceType.NORMAL, 1.05f, false, 0.5f, 0, null);

        //規定時間を満たしているか
        if (!CheckTime())
        {
            // Shown while the cooldown has not passed; Update hides it again once it has.
            timeCheckDialog.gameObject.SetActive(true);
        }
        character.Init();
    }

    /// <summary>スタート状態</summary>
    public void StateStartDialog()
    {

    }


    /// <summary>スタート状態の初期化</summary>
    public void StateStartInit()
    {
        //スタートダイアログを非表示にする
        startDialog.SetActive(false);
        //キャラ非表示
        SingletonCustom<CharacterManager>.Instance.Hide();

        // isStart stays true until the result state; the start voice is delayed using
        // startVoiceTimer.
        isStart = true;
        isStartVoice = true;
        startVoiceTimer = 0.0f;
    }

    /// <summary>スタート状態</summary>
    public void StateStart()
    {
        //ゲームが遊べる状態になるまで待つ
        MiniGameManager miniGameManager = GetComponentInChildren<MiniGameManager>();
        // Checked every frame; as soon as the manager reports CanPlay, the screen moves to the
        // character-move state.
        if (miniGameManager.CanPlay)
        {
            SetState(StateCharaMoveInit, StateCharaMove);
        }

        //スタートボイスを再生
        if (isStartVoice)
        {
            startVoiceTimer += Time.deltaTime;
            // Plays once after 0.4 s of accumulated frame time, then clearing isStartVoice stops
            // any further plays.
            if (startVoiceTimer >= WAIT_VOICE_START_TIME)
            {
                SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.START, false, 0.0f, 1.0f, 1.0f, 0.0f, false);
                isStartVoice = false;
            }
        }
    }


    /// <summary>キャラの移動状態</summary>
    public void StateCharaMoveInit()
    {
        // Setting IsStartMove hands control to the character; StateCharaMove then polls IsFinish.
        character.IsStartMove = true;
    }

    /// <summary>キャラの移動状態</summary>
    public void StateCharaMove()
    {
        //移動が終わったか
        if (character.IsFinish)
        {
            //リザルトの状態にする
            SetState(StateResultInit, StateResult, 1.0f);
        }
    }


    /// <summary>リザルト状態の初期化</summary>
    public void StateResultInit()
    {
        //リザルトの表示
        miniGameResult.ShowResult();
        // Clears IsStart once the result is shown.
        isStart = false;
    }

    /// <summary>リザルト状態</summary>
    public void StateResult()
    {
        //デバッグ用でリスタートする
        if (Input.GetKeyDown(KeyCode.S))
        {
            // The S key reloads the mini-game scene.
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MINI_GAME, LoadingManager.FADE_TYPE.OUT, false, 0.0f);
        }
    }


    /// <summary>現在プレイ可能か</summary>
    private bool CheckTime()
    {
        // PREF_MINIGAME_TIME_SPAN is 60 * 60 * 5 = 18000 s, so play is allowed once five hours
        // have passed since the saved time; with no saved time, the default lies far in the past
        // and play is allowed.
        if ((DateTime.Now - GetSaveTime()).TotalSeconds >= PREF_MINIGAME_TIME_SPAN)
        {
            return true;
        }
        return false;
    }

    /// <summary>セーブ時間を取得</summary>
    private DateTime GetSaveTime()
    {
        // The default is a fixed local time in the past, encoded with ToBinary like saved values
        // so both go through the same FromBinary path.
        string DefaultValue
            = new DateTime(
                    2000, 1, 1,
                    16, 32, 0,
                    DateTimeKind.Local)
                .ToBinary()
                .ToString();
        // Reads the ToBinary string written by ClickStartButton; Convert.ToInt64 throws if the
        // stored text is not a valid long.
        return DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(PREF_MINIGAME_SAVE_TIME, DefaultValue)));
    }


    /// <summary>
    /// スタートボタンを押した時
    /// </summary>
    public void ClickStartButton()
    {
        // Clicks during a scene fade are ignored.
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
        {
            return;
        }

        //プレイ開始の状態にする
        SetState(StateStartInit, StateStart);
        //時間を保存
        DateTime save = System.DateTime.Now;
        // Storing the time here starts the five-hour cooldown that CheckTime measures; ToBinary
        // keeps the DateTimeKind together with the ticks.
        PlayerPrefs.SetString(PREF_MINIGAME_SAVE_TIME, save.ToBinary().ToString());

        //SE再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// 戻るボタンを押した時
    /// </summary>
    public void ClickReturnBtn()
    {
        //ボタンが反応しない時
        if (!IsBtnActive())
        {
            return;
        }

        ReturnScene();
        //SE再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>ボタンが反応するか</summary>
    /// <returns>反応するか</returns>
    private bool IsBtnActive()
    {
        // Buttons respond only while this screen's close callback is the current layer's.
        return IsActive();
    }

    /// <summary>
    /// デバッグスタートボタンを押した時
    /// </summary>
    public void ClickDebugButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
        {
            return;
        }

        //プレイ開始の状態にする
        SetState(StateStartInit, StateStart);

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// デバッグでリトライボタンを押した時
    /// </summary>
    public void ClickDebugRetryButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
        {
            return;
        }

        // Reloads the mini-game scene, unless a fade is already running.
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MINI_GAME, LoadingManager.FADE_TYPE.OUT, false, 0.0f);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>カメラの移動</summary>
    /// <param name="_type">移動するカメラ</param>
    /// <param name="_delayTime">ディレイ時間</param>
    /// <param name="_moveTime">移動時間</param>
    /// <param name="_easeType">移動のイージング</param>
    public void MoveCamera(CameraType _type, float _delayTime = 0f, float _moveTime = 0f, iTween.EaseType _easeType = iTween.EaseType.linear)
    {
        Vector3 targetPos = Vector3.zero;
        Vector3 targetRot = Vector3.zero;

        // KICK_CHECK has no case, so both targets stay at Vector3.zero; RESULT uses the same
        // anchor as SHOOT.
        switch (_type)
        {
            case CameraType.START:
                targetPos = cameraMoveAnchor[0].localPosition;
                targetRot = cameraMoveAnchor[0].localRotation.eulerAngles;
                break;

            case CameraType.SHOOT:
                targetPos = cameraMoveAnchor[1].localPosition;
                targetRot = cameraMoveAnchor[1].localRotation.eulerAngles;
                break;

            case CameraType.RESULT:
                targetPos = cameraMoveAnchor[1].localPosition;
                targetRot = cameraMoveAnchor[1].localRotation.eulerAngles;
                break;
        }

        // Position is tweened on cameraRoot and rotation on mainCamera, both in local space.
        iTween.MoveTo(cameraRoot.gameObject, iTween.Hash
            (
                "position", targetPos,
                "delay", _delayTime,
                "time", _moveTime,
                "islocal", true,
                "easetype", _easeType
            )
        );
        // Only the x angle is passed, so the tween changes just the camera's pitch.
        iTween.RotateTo(mainCamera.gameObject, iTween.Hash
            (
                "x", targetRot.x,
                "delay", _delayTime,
                "time", _moveTime,
                "islocal", true,
                "easetype", _easeType
            )
        );
    }

}
