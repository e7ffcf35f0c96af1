/*
 * Runs a swim race as a frame-driven state machine. UpdateMethod calls whichever private state
 * method the gameStateMethod delegate holds. Each state method updates the gameState enum and
 * swaps the delegate for the next step. A normal run goes Init, GameStart, a 1.75 s standby, a
 * wait for the kick-off effect, get-set, then swimming until StartEndCountDown or EndGame is
 * called. After that it waits for the goal and race-end effects and finally fires the end
 * callback. The tutorial entry points reuse the same states, but the caller sets the delegate with
 * DiveStart and can force a state with TutorialGameActive.
 */
using System;
using UnityEngine;

/// <summary>
/// メインシーンゲーム管理クラス
/// </summary>
public class MainGameManager : SingletonCustom<MainGameManager>
{
    /// <summary>
    /// Race phases in the order the state methods move through them; NONE is written only to
    /// gameStateWait.
    /// </summary>
    public enum GameState
    {
        GAME_START_STANDBY, //ゲームスタート準備中
        GAME_START,         //ゲームスタート準備完了
        GET_SET,            //ゲットセット
        IN_PLAY,            //ゲットセットスルー・ゲーム中
        GAME_END_WAIT,      //ゲーム終了待機中
        GAME_END,           //ゲーム終了
        NONE                //無し

    }

    public GameState gameState; //状態

    /// <summary>
    /// Only EndGame writes this here, resetting it to NONE; IsWaitState reports whether it differs
    /// from NONE.
    /// </summary>
    public GameState gameStateWait; //終了判定が遅い場合の待機ステート

    private bool isGameStart;

    public bool IsGameStart
    {
        get
        {
            return isGameStart;
        }
        set
        {
            isGameStart = value;
        }
    }

    private bool isFieldChange;

    //状態に合わせてメソッド呼び出し
    public delegate void GameStateMethod();
    /// <summary>
    /// Per-frame handler; while it is null UpdateMethod does nothing, and StateGameEnd sets it to
    /// null once the end callback has fired.
    /// </summary>
    private GameStateMethod gameStateMethod;

    private bool isAutoAction;

    private bool isStopChara;

    private bool isMulti;

    public bool IsMulti
    {
        get
        {
            return isMulti;
        }
    }

    private bool isOneOnOne;

    public bool IsOneOnOne
    {
        get
        {
            return isOneOnOne;
        }
    }

    private bool isMedley;

    public bool IsMedley
    {
        get
        {
            return isMedley;
        }
    }

    /// <summary>
    /// isCountDown makes the countdown setup in StartEndCountDown run once. countDownTime
    /// accumulates in StateEndCountDown until it reaches setCountDownTime.
    /// </summary>
    private bool isCountDown;
    private float countDownTime;
    private float setCountDownTime;

    /// <summary>
    /// Shared timer: it counts down from 1.75 in the standby state, then StateGameStartWait resets
    /// it and it counts up from 0 after the race-end effect.
    /// </summary>
    private float restartTime;

    private Action gameEndCallBack;

    [SerializeField][Header("UIエフェクトアンカー")]
    private Transform effectAnchor;

    private GameObject faultEffect;

    private OutEffect outEffect;

    private SafeEffect safeEffect;

    [SerializeField][Header("クラッカーエフェクト")]
    private ParticleSystem[] crackerEffect;

    /// <summary>
    /// Spawned effect components. kickOffEffect, goalEffect and endGameEffect are polled for null,
    /// so a state waits until Unity has destroyed that effect object.
    /// </summary>
    private KickOffEffect kickOffEffect;
    private KickOffEffect takeYourMarks;
    private KickOffEffect startEffect;
    private KickOffEffect goalEffect;
    private KickOffEffect endGameEffect;

    [SerializeField][Header("スキップテキスト")]
    private TMPro.TextMeshPro skipText;

    private CharacterScript characterTemp;

    private string gameStateMethodDebug;

    private string throwerCharaNameDebug;

    /// <summary>
    /// 初期化処理
    /// </summary>
    public void Init(Action _gameEndCallBack)
    { 
        isGameStart = false;

        // Multi, network and tournament modes all count as one-on-one; only local multi also sets
        // isMulti.
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI) ||
            GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK) ||
            GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT))
        {
            isOneOnOne = true;
            if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
            {
                isMulti = true;
            }
        }

       
        isMedley = GameSaveData.CheckSelectEvent(GameDataParams.SwimType.MAX, GameSaveData.MainGameMode.MAX);

        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
        {
            effectAnchor.SetLocalPositionY(77f);
        }
        else
        {
            effectAnchor.SetLocalPositionY(55f);
        }

        isCountDown = false;

        // Stored so StateGameEnd can invoke it once when the flow finishes.
        gameEndCallBack = _gameEndCallBack;
    }

    /// <summary>
    /// ゲームモードに合わせて処理呼び出し　UpdateManagerで呼んでいます
    /// </summary>
    public void UpdateMethod()
    {
        if( gameStateMethod != null)
        {
            // Records the running handler's name, or "Null" when none, so the current step can be
            // inspected.
            gameStateMethodDebug = gameStateMethod.Method.Name;
            gameStateMethod();
        }
        else
        {
            gameStateMethodDebug = "Null";
        }
    }

    /// <summary>
    /// ゲーム開始
    /// </summary>
    public void GameStart()
    {
        Debug.Log("ゲーム開始");
        CAC.MCM.SettingGameStart();
        isStopChara = true;
        isAutoAction = false;
        // Gives the standby state about 1.75 s of frame time before it moves to GAME_START.
        restartTime = 1.75f;

        // Spawned here so StateGameStartWait can hold get-set back until this effect has been
        // destroyed.
        PlayKickOffEffect();

        gameState = GameState.GAME_START_STANDBY;
        gameStateMethod = StateGameStartStandby;
    }

    private void StateGameStartStandby()
    {
        restartTime -= Time.deltaTime;
        if (restartTime <= 0f)
        {
            // Clamped so the overshoot of the last frame does not leave a negative value behind.
            restartTime = 0f;
            gameState = GameState.GAME_START;
            Debug.Log("ゲームスタート準備完了");
            CAC.MCM.ShowCursor(true);
            CAC.CNM.ShowCharaData();
            gameStateMethod = StateGameStartWait;
        }
    }
    private void StateGameStartWait()
    {
        // Also passes at once if no kick-off effect was ever spawned, as in the tutorial path.
        if (kickOffEffect == null)
        {
            StartGetSet();
        }
    }

    /// <summary>
    /// ゲット・セット
    /// </summary>
    public void StartGetSet()
    {
        isStopChara = false;
        isAutoAction = true;
        CAC.MCM.SettingGetSet();
        // The tutorial skips the take-your-marks effect and voice, but the state change below
        // still happens.
        if (!IsTutorial)
        {
            TakeYourMarksEffect();
        }

        gameState = GameState.GET_SET;
        gameStateMethod = StateGetSet;
    }

    private void StateGetSet()
    {
        // Polled every frame; the short whistle, the start effect and the switch to swimming
        // happen only on the first frame all characters report get-set done.
        if (CAC.MCM.IsAllDoneGetSet())
        {
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.WHISTLE_SHORT);
            if (!IsTutorial)
            {
                PlayStartEffect();
            }

            StartSwim();
        }
    }

    /// <summary>
    /// ゲット・セット終了
    /// </summary>
    private void StartSwim()
    {
        // Both character flags are cleared and the handler becomes StateSwimming, which is empty.
        // Nothing advances on its own from here until StartEndCountDown or EndGame is called.
        isStopChara = false;
        isAutoAction = false;
        CAC.MCM.StartSwim();
        gameState = GameState.IN_PLAY;
        gameStateMethod = StateSwimming;
    }

    /// <summary>
    /// 水泳中
    /// </summary>
    private void StateSwimming()
    {
    }

    public void StartEndCountDown(bool _endWait)
    {
        if (!isCountDown)
        {
            // Pulses the skip text's alpha toward 0.3 and back, 1 s each way, for as long as it
            // stays shown.
            isCountDown = true;
            // スキップ表示（点滅させ、StateEndCountDownでタッチスキップを受け付ける）
            skipText.gameObject.SetActive(true);
            if (skipText.gameObject.activeSelf)
            {
                iTween.ColorTo(skipText.gameObject, iTween.Hash(
                    iTween.PARAM_LIST.COLOR, new Color(1f, 1f, 1f, 0.3f),
                    iTween.PARAM_LIST.TIME, 1f,
                    iTween.PARAM_LIST.LOOP_TYPE, iTween.LoopType.pingPong)
                    );
            }
            // The first call picks the wait: 30 s when _endWait is true, 0 s otherwise. A later
            // call can only drop it to 0. Example: a call with true sets 30 s; a later call with
            // false sets 0, so the game ends on the next frame the goal effect is gone.
            setCountDownTime = _endWait ? 30f : 0f;
            gameStateMethod = StateEndCountDown;
        }
        if (!_endWait)
        {
            setCountDownTime = 0f;
        }
    }

    private void StateEndCountDown()
    {
        // Time keeps accumulating while the goal effect is still present, so the 30 s wait
        // includes that effect's lifetime.
        countDownTime += Time.deltaTime;
        if (goalEffect == null)
        {
            // Ends on timeout, or on a touch while the skip text shows. Touches in the first 0.5 s
            // of the countdown are ignored.
            if (countDownTime >= setCountDownTime ||
                (skipText.gameObject.activeSelf &&
                SingletonCustom<TouchManager>.instance.CheckTouchDown() && countDownTime >= 0.5f))
            {
                CAC.MCM.TimeUp();
                EndGame();
            }
        }
    }

    /// <summary>
    /// 終了
    /// </summary>
    public void EndGame()
    {
        Debug.Log("試合終了");
        // Can be called directly, bypassing the countdown; either way the skip text is hidden and
        // the goal effect is awaited first.
        skipText.gameObject.SetActive(false);
        gameStateWait = GameState.NONE;
        gameState = GameState.GAME_END;
        gameStateMethod = StateGameEndWait;
    }

    private void StateGameEndWait()
    {
        if (goalEffect == null)
        {
            // Resets the shared timer so StateGameEnd can use it to count elapsed time from 0.
            restartTime = 0f;
            PlayRaceEndEffect();
            gameStateMethod = StateGameEnd;
        }
    }

    private void StateGameEnd()
    {
        if (endGameEffect == null)
        {
            // Starts counting only after the race-end effect has been destroyed, then waits a
            // further 0.5 s.
            restartTime += Time.deltaTime;

            if (restartTime >= 0.5f)
            {
                if (gameEndCallBack != null)
                {
                    gameEndCallBack();
                }
                // Clearing the handler means the callback runs only once and UpdateMethod goes
                // idle.
                gameStateMethod = null;
            }
        }
    }

    public void ChangeStateInPlay(bool _resumeTime = false)
    {
        // Uses the empty StateInPlay handler and marks the game started. Unlike StartSwim, it
        // leaves isStopChara and isAutoAction unchanged.
        gameState = GameState.IN_PLAY;
        gameStateMethod = StateInPlay;
        isGameStart = true;
    }

    private void StateInPlay()
    {
    }

    /// <summary>
    /// 試合終了時笛音
    /// </summary>
    public void PlayEndSetSe()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.WHISTLE_LONG);
    }

    public void PlayGameFinishSe()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.WHISTLE_LONG);
    }

    public void PlayKickOffEffect()
    {
        // Loads the prefab by name from Resources and spawns it at the anchor's position as its
        // child. The KickOffEffect component is kept so the wait states can poll it.
        kickOffEffect = (Instantiate(Resources.Load("KickOffEffect"), effectAnchor.position, Quaternion.identity, effectAnchor) as GameObject).GetComponent<KickOffEffect>();
        SingletonCustom<AudioManager>.instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.RACE_START);
    }

    public void TakeYourMarksEffect()
    {
        takeYourMarks = (Instantiate(Resources.Load("TakeYourMarksEffect"), effectAnchor.position, Quaternion.identity, effectAnchor) as GameObject).GetComponent<KickOffEffect>();
        SingletonCustom<AudioManager>.instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.TAKE_YOUR_MARKS);
    }

    private void PlayStartEffect()
    {
        // The resource name is prefixed with LanguageConvertValue, as are the goal and race-end
        // effects.
        startEffect = (Instantiate(Resources.Load(LanguageConvertValue + "StartEffect"), effectAnchor.position, Quaternion.identity, effectAnchor) as GameObject).GetComponent<KickOffEffect>();
        SingletonCustom<AudioManager>.instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.START);
    }

    public void PlayGoalEffect()
    {   
        goalEffect = (Instantiate(Resources.Load(LanguageConvertValue + "GoalEffect"), effectAnchor.position, Quaternion.identity, effectAnchor) as GameObject).GetComponent<KickOffEffect>();
        SingletonCustom<AudioManager>.instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.GOAL);
        Debug.Log("ゴール");
    }

    private void PlayRaceEndEffect()
    {
        endGameEffect = (Instantiate(Resources.Load(LanguageConvertValue+"EndGameEffect"), effectAnchor.position, Quaternion.identity, effectAnchor) as GameObject).GetComponent<KickOffEffect>();
        SingletonCustom<AudioManager>.instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.RACE_END);
    }

    /// <summary>
    /// マルチプレイ時にエフェクトを反転
    /// </summary>
    private void MultiReverseEffect(GameObject _effect,int _teamNo)
    {
        // Flips the effect 180 degrees on Z only for team 1 in local multi; a null effect is
        // ignored.
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI) && _teamNo == 1 && _effect != null)
        {
            _effect.transform.SetLocalEulerAnglesZ(180f);
        }
    }

    /// <summary>
    /// ボールがキャラクターに触れた際の処理
    /// </summary>
    public void BallContactCharacter()
    {

    }

    /// <summary>
    /// ゲーム状態がゲーム中かどうか
    /// </summary>
    public bool CheckInPlay()
    {
        return CheckGameState(GameState.IN_PLAY);
    }

    /// <summary>
    /// 指定の状態かどうか
    /// </summary>
    public bool CheckGameState(GameState _gameState)
    {
        return gameState == _gameState;
    }

    /// <summary>
    /// ゲームの状態を返す
    /// </summary>
    public GameState GetGameState()
    {
        return gameState;
    }

    public bool IsAutoAction()
    {
        return isAutoAction;
    }

    public bool IsStopChara()
    {
        return isStopChara;
    }

    public bool IsWaitState()
    {
        return gameStateWait!=GameState.NONE;
    }

    public int GetScore(int _teamNo, int _no)
    {
        return 0;
    }

    public int GetGetSetNum(int _teamNo)
    {
        return 0;
    }

    public ResultManager.ResultData GetResultData()
    {
        // Judged only on the first finisher: WIN if its TeamNo is 0, otherwise LOSE. GoalChara
        // must hold at least one entry or the index throws.
        if (CAC.MCM.GoalChara[0].TeamNo == 0)
        {
            return ResultManager.ResultData.WIN;
        }
        else
        {
            return ResultManager.ResultData.LOSE;
        }
    }

    public int GetRank(int _playerNo)
    {
        // Returns the 0-based position of the first finisher whose TeamNo equals _playerNo.
        // Example: finisher teams [1, 0] with _playerNo 0 give 1. No match also returns 0, the
        // same as first place.
        for(int index = 0; index < CAC.MCM.GoalChara.Length; index++)
        {
            if(CAC.MCM.GoalChara[index].TeamNo == _playerNo)
            {
                return index;
            }
        }
        return 0;
    }

    public void SetAutoAction(bool _flg)
    {
        isAutoAction = _flg;
    }

    public void SetStopChara(bool _flg)
    {
        isStopChara = _flg;
    }

    public string LanguageConvertValue
    {
        get
        {
            return "";
        }
    }


    /// <summary>
    /// Re-read from save data on every access.
    /// </summary>
    public bool IsTutorial
    {
        get
        {
            return GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TUTORIAL);
        }
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    public void TutorialInit(Action _gameEndCallBack)
    {
        // Same setup as Init, including the one-on-one, medley and effect-anchor settings.
        isGameStart = false;

        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI) ||
            GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK) ||
            GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT))
        {
            isOneOnOne = true;
            if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
            {
                isMulti = true;
            }
        }

        isMedley = GameSaveData.CheckSelectEvent(GameDataParams.SwimType.MAX, GameSaveData.MainGameMode.MAX);

        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
        {
            effectAnchor.SetLocalPositionY(77f);
        }
        else
        {
            effectAnchor.SetLocalPositionY(55f);
        }

        isCountDown = false;

        gameEndCallBack = _gameEndCallBack;
    }

    public void TutorialStart()
    {
        Debug.Log("チュートリアル開始");
        CAC.MCM.SettingGameStart();
        isStopChara = true;
        isAutoAction = false;
        // Unlike GameStart, this sets no handler and spawns no kick-off effect, so nothing runs
        // until DiveStart.
        restartTime = 0;

        gameState = GameState.GAME_START_STANDBY;
    }

    public void DiveStart()
    {
        // With restartTime at 0, the first frame moves straight to GAME_START. If no kick-off
        // effect exists, get-set then starts on the next frame.
        gameStateMethod = StateGameStartStandby;
    }

    public void TutorialUpdateMethod()
    {
        // Runs the same per-frame dispatch as UpdateMethod.
        UpdateMethod();
    }

    public void TutorialGameActive( bool _active = true, GameState _state = GameState.GAME_END)
    {
        // Changes only the flag and the state value; the running handler is kept. Passing false
        // stops the characters, and by default gameState becomes GAME_END.
        isStopChara = !_active;
        gameState = _state;
    }
}
