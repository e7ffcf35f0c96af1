/*
 * Drives a swimmer character's animation, body rotation, sound effects and water particle effects
 * as one state machine around a SatMotionPlay instance. InitMethod must run first: it creates the
 * motion player, resets playback speed, the three rotation interpolators and the counters, and
 * copies the serialized effect references into indexed arrays. The public SetCharaPlayAnim* calls
 * choose a clip and set characterState; dive and turn calls advance a step counter, so repeated
 * calls walk through their phases. UpdateMethod, called every frame, advances whatever rotation or
 * floating interpolation the current state owns, fires stroke and kick sounds and particles at
 * motion boundaries, and finally ticks the motion player.
 */
using UnityEngine;

/// <summary>
/// Two transforms are in play: obj, supplied to InitMethod, receives every rotation, while this
/// component's own transform receives the vertical floating offset during streamline and swim
/// states.
/// </summary>
public class CharacterPlayAnimation : MonoBehaviour
{
    [Header("・基本動作")]
    [SerializeField, Header("歩く")] private SatMotion motionActionWalk;
    [SerializeField, Header("ジョギング")] private SatMotion motionActionJogging;
    [SerializeField, Header("ジャンプ")] private SatMotion motionActionJump;
    [SerializeField, Header("登る")] private SatMotion motionActionClimb;

    [Header("・待機系モーション")]
    [SerializeField, Header("モーション無し（直立不動）")] private SatMotion motionNonePose;
    /// <summary>
    /// SetCharaPlayAnimStreamline picks the back variant only for BACK; every other swim type, and
    /// the first phase of most turns, uses motionStreamline.
    /// </summary>
    [SerializeField, Header("ストリームライン（けのび）")] private SatMotion motionStreamline;
    [SerializeField, Header("ストリームライン（背泳ぎVer）")] private SatMotion motionStreamlineBack;

    [Header("・泳ぎモーション")]
    [SerializeField, Header("クロール")] private SatMotion motionSwimFree;
    /// <summary>
    /// SetCharaPlayAnimSwim plays the breathing crawl for FREE, while GetCharaPlayAnimSwimPlayTime
    /// measures motionSwimFree, so the two FREE clips should be kept the same length.
    /// </summary>
    [SerializeField, Header("クロール（息継ぎあり）")] private SatMotion motionSwimFreeBreath;
    [SerializeField, Header("平泳ぎ")] private SatMotion motionSwimBreast;
    [SerializeField, Header("バタフライ")] private SatMotion motionSwimButterfly;
    [SerializeField, Header("背泳ぎ")] private SatMotion motionSwimBack;
    /// <summary>
    /// The kick-only clip is the fallback for any swim type not listed (the mix case, including
    /// MAX) in both the swim playback and the play-time query.
    /// </summary>
    [SerializeField, Header("バタ足（顔上げ）")] private SatMotion motionSwimKick;

    [Space(20), Header("・水中動作")]
    [SerializeField, Header("ドルフィンキック")] private SatMotion motionDolpinKick;
    [SerializeField, Header("バサロキック")] private SatMotion motionVassalloKick;

    [Header("平泳ぎ水中動作（ひとかきひとけり）")]
    [SerializeField, Header("すべてひとまとめの動作")] private SatMotion motionBreastOperation;
    [SerializeField, Header("”ひとかき”")] private SatMotion motionBreastOperation_Stroke;
    [SerializeField, Header("”ひとけり”")] private SatMotion motionBreastOperation_Kick;

    [Space(20), Header("・飛び込み")]
    [SerializeField, Header("通常の飛び込み")] private MotionDives motionDive;
    [SerializeField, Header("バックスタート（背泳ぎ専用）")] private MotionDives motionBackStart;

    [Header("・飛び込み（リレー用）")]
    [SerializeField, Header("普通の順序で飛び込み")] private MotionRelayDive motionRelayDive_Normal;
    [SerializeField, Header("手を回転させる")] private MotionRelayDive motionRelayDive_RollingArms;
    [SerializeField, Header("最初から構える")] private MotionRelayDive motionRelayDive_GetReady;

    [Space(20), Header("通常ターン")]
    [Header("・クイックターン（自由形用）")]
    [SerializeField] private SatMotion motionQuickTurn_SetRolling;
    [SerializeField] private SatMotion motionQuickTurn_KickWall;
    [Header("・クイックターン（背泳ぎ用）")]
    [SerializeField] private SatMotion motionQuickBackTurn_SetRolling;
    [SerializeField] private SatMotion motionQuickBackTurn_KickWall;
    [Header("・タッチターン")]
    [SerializeField] private SatMotion motionTouchTurn_TouchWall;
    [SerializeField] private SatMotion motionTouchTurn_KickWall;

    [Space(20), Header("リレー用ターン")]
    [Header("・タッチターン（バタフライから背泳ぎ）")]
    [SerializeField] private SatMotion motionTouchBackTurn_TouchWall;
    [SerializeField] private SatMotion motionTouchBackTurn_KickWall;
    [Header("・バケットターン（背泳ぎから平泳ぎ）")]
    [SerializeField] private SatMotion motionOverRollTurn_TouchWall;
    [SerializeField] private SatMotion motionOverRollTurn_SetRolling;
    [SerializeField] private SatMotion motionOverRollTurn_KickWall;

    [Space(20), Header("ゴール時などのリアクション")]
    [SerializeField, Header("ゴール")] private MotionReactions motionReactionGoal;

    [Space(20)]
    [SerializeField, Header("キック用エフェクト類")] private WaterEffectData waterEffectKick;
    [SerializeField, Header("ストローク（右）用エフェクト類")] private WaterEffectData waterEffectArrivalRight;
    [SerializeField, Header("ストローク（左）用エフェクト類")] private WaterEffectData waterEffectArrivalLeft;
    [SerializeField, Header("入水時（右）用エフェクト類")] private WaterEffectData waterEffectEntryRight;
    [SerializeField, Header("入水時（左）用エフェクト類")] private WaterEffectData waterEffectEntryLeft;

    //-定数-----------------------------------
    const float TURN_TIME_SPEED = 3f;
    const float DIVE_TIME_SPEED = 2.5f;
    const float GOAL_TIME_SPEED = 1f;
    /// <summary>
    /// Despite being applied as the Y Euler angle of the kick anchor in SetSwimEffectPos, this
    /// turns the kick effect around when the swimmer moves in reverse.
    /// </summary>
    const float TURN_ROT_Z = 180f;
    /// <summary>
    /// Minimum gap in seconds between periodic short kick sounds in CrawlKickSoundPlay while a
    /// looping BACK, FREE or mix swim plays.
    /// </summary>
    const float CRAWL_KICK_SHORT_TIME = 0.2f;
    /// <summary>
    /// Floating progress per second, so one sink or one rise of the streamline bob takes 2 s.
    /// </summary>
    const float FLOATING_SPEED = 0.5f;
    //-定数-----------------------------------

    //-SE値-----------------------------------
    const float SE_KICK_VOLUME = 0.2f;
    const float SE_STROKE_VOLUME = 0.5f;

    /// <summary>
    /// Both volumes are reset in InitMethod and quartered there when _isSmallSound is set: 0.2
    /// becomes 0.05 and 0.5 becomes 0.125.
    /// </summary>
    float kickSoundVolume = SE_KICK_VOLUME;     //キックのSEボリューム
    float strokeSoundVolume = SE_STROKE_VOLUME; //ストローク動作のSEボリューム
    //-SE値-----------------------------------

    //-移動方向用-----------------------------
    readonly static Vector3 MOVE_FRONT = new Vector3(90, 0, 0);     //通常移動
    readonly static Vector3 MOVE_BACK = new Vector3(90, 0, -180);   //逆走移動
    //-移動方向用-----------------------------

    //ストリームライン時に沈む量
    readonly static Vector3 STREAMLINE_SINK_LIMIT = new Vector3(0, 0.055f, 0);
    //ゴール時の向き
    readonly static Vector3[] GOAL_ROT = new Vector3[2] { new Vector3(0, 180, 0), new Vector3(0, 0, 0) };

    //-エフェクト系用-------------------------
    readonly static Vector3 EFFECT_RESERVE_POS = new Vector3(-1, 1, -1);  //エフェクト逆走時用（Scaleで座標変換するため）
    /// <summary>
    /// Added to right-side rotations and subtracted from left-side ones in SetSwimEffectPos; (10,
    /// -90, 45) + (0, 180, 0) gives (10, 90, 45).
    /// </summary>
    readonly static Vector3 EFFECT_RESERVE_ROT = new Vector3(0, 180, 0);  //エフェクト逆走時用（Rotを反転したいだけだからEulerAnglesでいいの）
    //エフェクトの再生速度補正値
    readonly static float[] EFFECT_START_SPEED_REVISION = new float[5] { 1.75f, 1.0f, 0.75f, 1.0f, 1.0f };
    readonly static float[] EFFECT_EMISSION_REVISION = new float[5] { 2.0f, 1.0f, 0.5f, 1.0f, 1.0f };
    //エフェクトの向き
    readonly static Vector3[,] EFFECT_PLAY_ROTATION = new Vector3[4, 4] {
        { new Vector3(10, -90, 45), new Vector3(10, 90, 45), new Vector3(10, -35, 45), new Vector3(10, 35, 45)},    //バック
        { new Vector3(10, -60, 45), new Vector3(10, 60, 45), new Vector3(00, -45, 45), new Vector3(00,  45, 45)},   //平泳ぎ
        { new Vector3(10, -75, 45), new Vector3(10, 75, 45), new Vector3(10, -25, 45), new Vector3(10, 25, 45)},    //バタフライ
        { new Vector3(10, -55, 45), new Vector3(10, 55, 45), new Vector3(10, -25, 45), new Vector3(10, 25, 45)},    //クロール
    };
    /// <summary>
    /// Same row and column layout as the rotation table; each left column negates the X of its
    /// right partner, so strokes appear symmetric about the body.
    /// </summary>
    readonly static Vector3[,] EFFECT_PLAY_POSITION = new Vector3[4, 4] {
        { new Vector3(0.315f, 0, 0.175f), new Vector3(-0.315f, 0, 0.175f), new Vector3(0.25f, 0, -0.150f), new Vector3(-0.25f, 0, -0.150f)},   //バック
        { new Vector3(0.30f,  0, 0.200f), new Vector3(-0.30f,  0, 0.200f), new Vector3(0.13f, 0, 0.065f), new Vector3(-0.13f, 0, 0.065f)},    //平泳ぎ
        { new Vector3(0.30f,  0, 0.150f), new Vector3(-0.30f,  0, 0.150f), new Vector3(0.40f, 0, -0.120f), new Vector3(-0.40f, 0, -0.120f)}, //バタフライ
        { new Vector3(0.35f, 0, 0.072f), new Vector3(-0.35f, 0, 0.072f), new Vector3(0.40f, 0, -0.125f), new Vector3(-0.40f, 0, -0.125f)},   //クロール
    };
    //-エフェクト系用-------------------------

    public float AnimPlaySpeed
    {
        get
        { return animPlaySpeed; }
    }
    /// <summary>
    /// Reciprocal of AnimPlaySpeed, used to convert clip length into real time; it changes together
    /// with the speed so the two stay consistent.
    /// </summary>
    public float AnimPlaySpeedDevision
    {
        get
        { return animPlaySpeedDevision; }
    }

    /// <summary>
    /// Write-only switch checked before every SePlay in UpdateMethod; effects still play when it is
    /// false.
    /// </summary>
    public bool IsPlaySound
    {
        set
        { isPlaySound = value; }
    }

    /// <summary>
    /// Forwards the motion player's loop-end flag, which is also what UpdateMethod waits for before
    /// applying a new speed and resetting counters.
    /// </summary>
    public bool IsLoopEnd
    {
        get
        {
            return motionPlay.IsLoopEnd;
        }
    }

    /// <summary>
    /// なんかVector3の掛け算XYZをつなげるやつない？
    /// </summary>
    /// <returns></returns>
    private Vector3 GetMultiplication(Vector3 _base, Vector3 _target)
    {
        // Component-wise product, the same result as Vector3.Scale; used to mirror effect anchor
        // positions.
        return new Vector3(_base.x * _target.x, _base.y * _target.y, _base.z * _target.z);
    }

    /// <summary>
    /// Setting the gauge rescales every particle system from its captured original values; when
    /// isEffectLoop is set the kick effect is stopped and replayed so a looping emitter picks up
    /// the new values at once.
    /// </summary>
    public TimingGauge.GaugeState GaugeState
    {
        set
        {
            //正しく再生しなおすためにループなら止めて再度再生する
            gaugeState = value;
            SetSwimEffectPower();
            if (isEffectLoop)
            {
                EndEffectKick();
                PlayEffectKick();
            }
        }
    }

    //ストリームラインかどうか
    public bool GetStreamlineState()
    {
        // True only while the streamline state is active; UNDER_WATER, TURN and the rest all
        // return false.
        if (characterState == CharacterState.STREAMLINE)
            return true;

        return false;
    }

    //ポーズ
    public void SetCharaPlayAnimPause()
    {
        // The isPause flag keeps Pause and Resume from being sent twice; every SetCharaPlayAnim*
        // that restarts motion calls the resume method or clears isPause itself.
        if (!isPause)
        {
            motionPlay.Pause();
            isPause = true;
        }
    }

    //ポーズ解除
    public void SetCharaPlayAnimResume()
    {
        if (isPause)
        {
            motionPlay.Resume();
            isPause = false;
        }
    }

    /// <summary>
    /// Delegates straight to the motion player with no change to characterState or counters.
    /// </summary>
    public void SetCharaPlayAnimStopAtNowLoop()
    {
        motionPlay.StopAtNowLoop();
    }

    /// <summary>
    /// Returns the clip length converted to real time by animPlaySpeedDevision; BACK and FREE are
    /// also halved, so a 2.0 s back clip at speed 1 reports 1.0, and at speed 2 reports 0.5.
    /// </summary>
    public float GetCharaPlayAnimSwimPlayTime(GameDataParams.SwimType _swimType)
    {
        switch (_swimType)
        {
            case GameDataParams.SwimType.BACK:
                return motionSwimBack.GetMotionPlayTime() * animPlaySpeedDevision * 0.5f;

            case GameDataParams.SwimType.BREAST:
                return motionSwimBreast.GetMotionPlayTime() * animPlaySpeedDevision;

            case GameDataParams.SwimType.BUTTERFLY:
                return motionSwimButterfly.GetMotionPlayTime() * animPlaySpeedDevision;

            case GameDataParams.SwimType.FREE:
                return motionSwimFree.GetMotionPlayTime() * animPlaySpeedDevision * 0.5f;
        }
        //mix
        return motionSwimKick.GetMotionPlayTime();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void InitMethod(Transform _obj, CharacterScript _characterScript, GameDataParams.SwimType _swimType, bool _isPlaySound = true, bool _isSmallSound = false)
    {
        // Must run before UpdateMethod or any playback call, since obj, motionPlay and the effect
        // arrays used everywhere else are filled here.
        obj = _obj;
        // SatMotionPlay.Add is given the character script; the returned player is the single
        // motion player every other method drives.
        motionPlay = SatMotionPlay.Add(_characterScript);
        isPlaySound = _isPlaySound;

        // Speed 1 makes the reciprocal 1; animPlaySpeedChange of 0 means no speed change is
        // pending.
        animPlaySpeed = 1.0f;
        animPlaySpeedDevision = 1.0f / animPlaySpeed;
        animPlaySpeedChange = 0;

        kickSoundVolume = SE_KICK_VOLUME;
        strokeSoundVolume = SE_STROKE_VOLUME;

        // Quartered volumes, for characters that should sound quieter than the main one.
        if (_isSmallSound)
        {
            kickSoundVolume = SE_KICK_VOLUME * 0.25f;
            strokeSoundVolume = SE_STROKE_VOLUME * 0.25f;
        }

        isMoveFront = true;
        isPause = false;
        swimType = _swimType;

        // Starting in SWIM means UpdateMethod runs the swim sound and effect branch until another
        // state is set.
        characterState = CharacterState.SWIM;
        relayDiveState = RelayDiveState.DIVE_NORMAL;

        // Each interpolator is cleared to an idle zero rotation but keeps its own speed constant,
        // which later calls never change.
        diveRotSlerp.startRot = diveRotSlerp.endRot = Vector3.zero;
        diveRotSlerp.time = 0.0f;
        diveRotSlerp.timeSpeed = DIVE_TIME_SPEED;
        diveRotSlerp.isDoing = false;

        turnRotSlerp.startRot = turnRotSlerp.endRot = Vector3.zero;
        turnRotSlerp.time = 0.0f;
        turnRotSlerp.timeSpeed = TURN_TIME_SPEED;
        turnRotSlerp.isDoing = false;

        goalRotSlerp.startRot = goalRotSlerp.endRot = Vector3.zero;
        goalRotSlerp.time = 0.0f;
        goalRotSlerp.timeSpeed = GOAL_TIME_SPEED;
        goalRotSlerp.isDoing = false;

        // Init mutates the struct field in place, clearing every step counter so dives and turns
        // start at phase 0.
        motionCountDatas.Init();
        // Reads the serialized effect fields, so all five WaterEffectData entries need their
        // anchor and particle systems assigned.
        InitEffect();       //エフェクト準備
    }

    /// <summary>
    /// 更新
    /// </summary>
    public void UpdateMethod(float _animPlaySpeed = 1.0f)
    {
        // A different requested speed is only recorded as pending, because changing the speed
        // mid-loop would shift the timing derived from the reciprocal.
        if (animPlaySpeed != _animPlaySpeed)
        {
            //アニメーション速度が違ったら新しく値設定しなおすようにする
            animPlaySpeedChange = _animPlaySpeed;
        }

        // The pending speed is committed when the current loop ends; a request of 2 made mid-loop
        // becomes animPlaySpeed 2 and reciprocal 0.5 on the loop-end frame. Because 0 marks no
        // change, a request of 0 is not applied here.
        if (animPlaySpeedChange != 0 && motionPlay.IsLoopEnd)
        {
            //変更すると分数の値が変わっちゃうのでループの再生終了時に
            animPlaySpeed = _animPlaySpeed;
            animPlaySpeedDevision = 1.0f / animPlaySpeed;
            animPlaySpeedChange = 0;
        }

        // Only the listed states do extra work; UNDER_WATER and NONE fall through to the final
        // motion tick.
        switch (characterState)
        {
            //飛び込み時の回転処理
            case CharacterState.DIVE:
            case CharacterState.RELAY_DIVE:
                // Progress grows by deltaTime times 2.5 and Vector3.Slerp clamps it to 1, so the
                // body pitches to 90 over about 0.4 s; the slerp is then marked done and its time
                // reset for the next dive.
                if (diveRotSlerp.isDoing)
                {
                    diveRotSlerp.time += Time.deltaTime * diveRotSlerp.timeSpeed;
                    obj.localRotation = Quaternion.Euler(Vector3.Slerp(diveRotSlerp.startRot, diveRotSlerp.endRot, diveRotSlerp.time));

                    if (diveRotSlerp.time >= 1.0f)
                    {
                        diveRotSlerp.isDoing = false;
                        diveRotSlerp.time = 0.0f;
                    }
                }
                break;

            //ターン時の回転
            case CharacterState.TURN:
                // Same pattern as the dive rotation, driven by turnRotSlerp, which phase 1 of a
                // quick or over-roll turn arms; touch turns leave it idle.
                if (turnRotSlerp.isDoing)
                {
                    turnRotSlerp.time += Time.deltaTime * turnRotSlerp.timeSpeed;
                    obj.localRotation = Quaternion.Euler(Vector3.Slerp(turnRotSlerp.startRot, turnRotSlerp.endRot, turnRotSlerp.time));

                    if (turnRotSlerp.time >= 1.0f)
                    {
                        turnRotSlerp.isDoing = false;
                        turnRotSlerp.time = 0.0f;
                    }
                }
                break;

            //ゴール時の回転
            case CharacterState.GOAL:
            case CharacterState.RELAY_GOAL:
                if (goalRotSlerp.isDoing)
                {
                    // Unlike the dive and turn, goal progress scales with animPlaySpeed, so at
                    // speed 2 the one-second lean finishes in 0.5 s.
                    goalRotSlerp.time += Time.deltaTime * (animPlaySpeed * goalRotSlerp.timeSpeed);
                    //本来であればモーションの切り替えのラグが見えないように遅くする
                    obj.localRotation = Quaternion.Euler(Vector3.Slerp(goalRotSlerp.startRot, goalRotSlerp.endRot, goalRotSlerp.time));


                    if (goalRotSlerp.time >= 1.0f)
                    {
                        // The goal sequence has two legs: goalCount 0 finishes the lean to X 0 and
                        // starts a Y turn to face GOAL_ROT, and goalCount 1 ends rotation and
                        // starts the reaction clip.
                        switch (motionCountDatas.goalCount)
                        {
                            //ゴール時のちょうしを下げる動作準備
                            case 0:
                                // The second leg starts from whatever rotation the first leg
                                // reached, so only Y changes.
                                goalRotSlerp.startRot = goalRotSlerp.endRot = obj.localRotation.eulerAngles;

                                if (isMoveFront)
                                {
                                    goalRotSlerp.endRot.y = GOAL_ROT[0].y;
                                }
                                else
                                {
                                    goalRotSlerp.endRot.y = GOAL_ROT[1].y;
                                }

                                goalRotSlerp.time = 0.0f;
                                motionCountDatas.goalCount++;
                                break;

                            //ゴール時のちょうしを下げる動作
                            case 1:
                                goalRotSlerp.isDoing = false;

                                //ゴール時のモーション設定
                                motionPlay.Clear();

                                switch (goalState)
                                {
                                    case GoalState.GOOD:
                                        // Loop -1 repeats the good reaction endlessly; the others
                                        // play with loop count 0.
                                        motionPlay.SetMotion(motionReactionGoal.goodMotion).SetLoop(-1);
                                        break;

                                    case GoalState.BAD:
                                        motionPlay.SetMotion(motionReactionGoal.badMotion).SetLoop(0);
                                        break;

                                    case GoalState.COMMON:
                                        motionPlay.SetMotion(motionReactionGoal.commonMotion).SetLoop(0);
                                        break;

                                    default:
                                        // Any other goal state, including MAX, falls back to the
                                        // neutral pose.
                                        motionPlay.SetMotion(motionNonePose).SetLoop(0);
                                        break;
                                }

                                motionPlay.Play();
                                break;
                        }
                    }
                }
                break;

            //立ち上がり時の回転
            case CharacterState.GETUP:
                // GETUP ignores isDoing and keeps interpolating until progress reaches 1, then
                // moves to NONE so this branch stops running; it is not scaled by animPlaySpeed.
                goalRotSlerp.time += Time.deltaTime * goalRotSlerp.timeSpeed;
                obj.localRotation = Quaternion.Euler(Vector3.Slerp(goalRotSlerp.startRot, goalRotSlerp.endRot, goalRotSlerp.time));

                if (goalRotSlerp.time >= 1.0f)
                {
                    characterState = CharacterState.NONE;
                }
                break;

            //泳ぎモーション時の効果音
            case CharacterState.SWIM:
            case CharacterState.STREAMLINE:

                //浮く処理
                if (floatingSlerp.isFloat)
                {
                    // One direction of the bob takes 1 / 0.5 = 2 s.
                    floatingSlerp.time += Time.deltaTime * FLOATING_SPEED;

                    // X and Z of both endpoints follow the current position each frame, so only
                    // height is interpolated while forward movement applied elsewhere is kept.
                    floatingSlerp.origenPos.x = floatingSlerp.endPos.x = this.transform.localPosition.x;
                    floatingSlerp.origenPos.z = floatingSlerp.endPos.z = this.transform.localPosition.z;

                    // Sinking goes from the starting height down to endPos; rising goes the other
                    // way.
                    if (floatingSlerp.isSink)
                    {
                        this.transform.localPosition = Vector3.Slerp(floatingSlerp.origenPos, floatingSlerp.endPos, floatingSlerp.time);
                    }
                    else
                    {
                        this.transform.localPosition = Vector3.Slerp(floatingSlerp.endPos, floatingSlerp.origenPos, floatingSlerp.time);
                    }

                    // At the end of a leg the direction flips; during streamline the bob continues
                    // indefinitely, but after SetCharaPlayAnimSwim clears isStreamline the current
                    // rise is the last leg and floating stops.
                    if (floatingSlerp.time >= 1.0f)
                    {
                        floatingSlerp.time = 0f;
                        floatingSlerp.isSink = !floatingSlerp.isSink;

                        if (!floatingSlerp.isStreamline)
                        {
                            floatingSlerp.isFloat = false;
                        }
                    }
                }

                //プレイヤー用でSEなるとき
                if (isPlaySound && isMotionLoop)
                {
                    if (swimType == GameDataParams.SwimType.BACK || swimType == GameDataParams.SwimType.FREE || swimType == GameDataParams.SwimType.MAX)
                    {
                        CrawlKickSoundPlay();
                    }
                }

                // Events fire on frames where the motion player reports IsNextMotion or IsLoopEnd;
                // strokeCount and kickCount count these frames within a loop, so each case number
                // picks a specific boundary of the clip.
                if (motionPlay.IsNextMotion || motionPlay.IsLoopEnd)
                {
                    switch (swimType)
                    {
                        //背泳ぎ
                        case GameDataParams.SwimType.BACK:
                            // Back: boundary 0 kick sound and right stroke, 1 left entry, 4 left
                            // stroke, 5 right entry; other counts do nothing.
                            switch (motionCountDatas.strokeCount)
                            {
                                //キック
                                case 0:
                                    // The long kick sound only plays for non-looping swims, since
                                    // looping ones already get the periodic short kicks above.
                                    if (isPlaySound && !isMotionLoop)
                                    {
                                        // キック時の水しぶきＳＥ
                                        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CRAWL_KICK_LONG, false, 0.0f, kickSoundVolume);
                                    }

                                    //バタフライのストローク音
                                    if (isPlaySound)
                                    {
                                        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTERFLY_STROKE_WEAK, false, 0.0f, strokeSoundVolume);
                                    }

                                    PlayEffectStroke(true, false);
                                    break;

                                //２かき＆３かき
                                case 1:
                                    //クロールのストローク音
                                    if (isPlaySound)
                                    {
                                        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CRAWL_STROKE, false, 0.0f, strokeSoundVolume);
                                    }

                                    PlayEffectWaterEntry(false);
                                    break;

                                //ラスト腕を横に開いた状態
                                case 4:
                                    //バタフライのストローク音
                                    if (isPlaySound)
                                    {
                                        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTERFLY_STROKE_WEAK, false, 0.0f, strokeSoundVolume);
                                    }

                                    PlayEffectStroke(false);
                                    break;

                                //ラスト腕を上でクロス
                                case 5:
                                    //クロールのストローク音
                                    if (isPlaySound)
                                    {
                                        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CRAWL_STROKE, false, 0.0f, strokeSoundVolume);
                                    }

                                    PlayEffectWaterEntry(true, false);
                                    break;
                            }
                            break;

                        //平泳ぎ
                        case GameDataParams.SwimType.BREAST:
                            //プレイヤー用でもないのに足を開いた時
                            if (motionCountDatas.kickCount == 3)
                            {
                                if (isPlaySound)
                                {
                                    SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTERFLY_KICK, false, 0.0f, kickSoundVolume);
                                }

                                PlayEffectKick();
                            }

                            switch (motionCountDatas.strokeCount)
                            {
                                //最初の入水
                                case 0:
                                    if (isPlaySound)
                                    {
                                        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTERFLY_STROKE_WEAK, false, 0.0f, strokeSoundVolume);
                                    }

                                    PlayEffectWaterEntry();
                                    break;

                                //入水を集めた状態
                                case 2:
                                    //ブレストのみキックを強いストローク音にする
                                    if (isPlaySound)
                                    {
                                        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTERFLY_STROKE_STRONG, false, 0.0f, strokeSoundVolume);
                                    }
                                    break;

                                case 3:
                                    PlayEffectStroke();
                                    break;
                            }
                            break;

                        //バタフライ
                        case GameDataParams.SwimType.BUTTERFLY:
                            //プレイヤー用でもないのに足を開いた時
                            if (motionCountDatas.kickCount == 0 || motionCountDatas.kickCount == 3)
                            {
                                if (isPlaySound)
                                {
                                    //バタフライ用のキック音（クロールと一緒だけど水しぶきの音いれないといけないの ださいわーい）
                                    SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTERFLY_KICK, false, 0.0f, kickSoundVolume);
                                }

                                PlayEffectKick();
                            }

                            switch (motionCountDatas.strokeCount)
                            {
                                //入水
                                case 1:
                                    if (isPlaySound)
                                    {
                                        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTERFLY_STROKE_WEAK, false, 0.0f, strokeSoundVolume);
                                    }

                                    PlayEffectWaterEntry();
                                    break;

                                //ストローク
                                case 4:
                                    if (isPlaySound)
                                    {
                                        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTERFLY_STROKE_STRONG, false, 0.0f, strokeSoundVolume);
                                    }

                                    PlayEffectStroke();
                                    break;
                            }
                            break;

                        //自由形
                        case GameDataParams.SwimType.FREE:
                            // Crawl alternates arms: 1 right entry, 3 right stroke, 5 left entry,
                            // 7 left stroke, with the long kick sound at 0 for non-looping swims.
                            switch (motionCountDatas.strokeCount)
                            {
                                //キック
                                case 0:
                                    if (isPlaySound && !isMotionLoop)
                                    {
                                        // キック時の水しぶきＳＥ
                                        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CRAWL_KICK_LONG, false, 0.0f, kickSoundVolume);
                                    }
                                    break;

                                //１かき終わった状態
                                case 1:
                                    //クロールのストローク音
                                    if (isPlaySound)
                                    {
                                        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CRAWL_STROKE, false, 0.0f, strokeSoundVolume);
                                    }

                                    PlayEffectWaterEntry(true, false);
                                    break;

                                //２かき集めた状態
                                case 3:
                                    //バタフライのストローク音
                                    if (isPlaySound)
                                    {
                                        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTERFLY_STROKE_WEAK, false, 0.0f, strokeSoundVolume);
                                    }

                                    PlayEffectStroke(true, false);
                                    break;

                                //３かき終わった状態
                                case 5:
                                    //クロールのストローク音
                                    if (isPlaySound)
                                    {
                                        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CRAWL_STROKE, false, 0.0f, strokeSoundVolume);
                                    }

                                    PlayEffectWaterEntry(false);
                                    break;

                                //３かき集めた状態
                                case 7:
                                    // When looping, -1 becomes 0 after the increment below,
                                    // restarting the crawl cycle at the next boundary even if the
                                    // clip has not reported a loop end.
                                    if (isMotionLoop)
                                    {
                                        motionCountDatas.strokeCount = -1;
                                    }

                                    //バタフライのストローク音
                                    if (isPlaySound)
                                    {
                                        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTERFLY_STROKE_WEAK, false, 0.0f, strokeSoundVolume);
                                    }

                                    PlayEffectStroke(false);
                                    break;
                            }
                            break;

                        //mix
                        case GameDataParams.SwimType.MAX:
                            // Mix uses the kick counter: boundary 0 plays a short kick sound and
                            // boundary 1 the kick effect, both only for non-looping swims.
                            switch (motionCountDatas.kickCount)
                            {
                                //一回キック
                                case 0:
                                    if (!isMotionLoop && isPlaySound)
                                    {
                                        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CRAWL_KICK_SHORT, false, 0.0f, kickSoundVolume, 1.0f, 0.0f, false);
                                    }
                                    break;

                                //右足側一回キック
                                case 1:
                                    if (!isMotionLoop)
                                    {
                                        PlayEffectKick();
                                    }
                                    break;
                            }
                            break;
                    }

                    // Counters advance after the switch, so the first boundary after a reset is
                    // handled as case 0.
                    motionCountDatas.kickCount++;
                    motionCountDatas.strokeCount++;

                    if (motionPlay.IsLoopEnd)
                    {
                        // Loop end clears both counters after the increment, so the next loop
                        // again starts at case 0.
                        motionCountDatas.kickCount = motionCountDatas.strokeCount = 0;
                    }
                }
                break;
        }

        // The motion player is ticked last with the possibly just-committed speed.
        motionPlay.UpdateMethod(animPlaySpeed);
    }

    /// <summary>
    /// クロールのキックのSE再生
    /// </summary>
    private void CrawlKickSoundPlay()
    {
        // At 60 frames per second the timer passes 0.2 after about 12 frames; the leftover is
        // discarded on reset, so gaps are never shorter than 0.2 s.
        kickSoundTimer += Time.deltaTime;

        if (kickSoundTimer >= CRAWL_KICK_SHORT_TIME)
        {
            SingletonCustom<AudioManager>.Instance.SePlay
                (AudioManager.SE_INDEX.CRAWL_KICK_SHORT, false, 0.0f, kickSoundVolume);
            kickSoundTimer = 0.0f;
        }
    }

    /// <summary>
    /// 泳ぎの種類を設定し、キックとストロークのカウンターをリセット
    /// </summary>
    public void SetCharaPlayAnim(GameDataParams.SwimType _swimType)
    {
        // Changes the swim type without touching the current clip; the new type takes effect in
        // the next SetCharaPlayAnimSwim, streamline, under-water, dive or turn call.
        swimType = _swimType;
        motionCountDatas.strokeCount = motionCountDatas.kickCount = 0;
    }

    /// <summary>
    /// 歩くモーションを再生
    /// </summary>
    public void SetCharaPlayAnimWalk()
    {
        // Zeroing X removes the 90-degree swimming pitch while keeping heading, so the character
        // stands upright before walking.
        Vector3 rot = obj.localRotation.eulerAngles;
        rot.Set(0, rot.y, rot.z);
        obj.localRotation = Quaternion.Euler(rot);
        AllStopEffect();

        motionPlay.Clear();
        // Walk loops endlessly; state NONE means UpdateMethod only ticks the motion.
        motionPlay.SetMotion(motionActionWalk).SetLoop(-1);
        motionPlay.Play();

        characterState = CharacterState.NONE;
    }

    /// <summary>
    /// ジョギングモーションを再生
    /// </summary>
    public void SetCharaPlayAnimJogging()
    {
        // Same upright reset and effect stop as walking, with the jogging clip looping endlessly.
        Vector3 rot = obj.localRotation.eulerAngles;
        rot.Set(0, rot.y, rot.z);
        obj.localRotation = Quaternion.Euler(rot);
        AllStopEffect();

        motionPlay.Clear();
        motionPlay.SetMotion(motionActionJogging).SetLoop(-1);
        motionPlay.Play();

        characterState = CharacterState.NONE;
    }

    /// <summary>
    /// 登るモーションを再生
    /// </summary>
    public void SetCharaPlayAnimClimb()
    {
        // Climb plays with loop count 0 after the same upright reset.
        Vector3 rot = obj.localRotation.eulerAngles;
        rot.Set(0, rot.y, rot.z);
        obj.localRotation = Quaternion.Euler(rot);
        AllStopEffect();

        motionPlay.Clear();
        motionPlay.SetMotion(motionActionClimb).SetLoop(0);
        motionPlay.Play();

        characterState = CharacterState.NONE;
    }

    /// <summary>
    /// ジャンプの移動モーション再生
    /// </summary>
    public void SetCharaPlayAnimJump()
    {
        // Jump also plays with loop count 0, following the same upright reset.
        Vector3 rot = obj.localRotation.eulerAngles;
        rot.Set(0, rot.y, rot.z);
        obj.localRotation = Quaternion.Euler(rot);
        AllStopEffect();

        motionPlay.Clear();
        motionPlay.SetMotion(motionActionJump).SetLoop(0);
        motionPlay.Play();

        characterState = CharacterState.NONE;
    }

    /// <summary>
    /// ゴール後に体を起こすモーション再生
    /// </summary>
    public void SetCharaPlayAnimGetUp()
    {
        // Resume first so a paused player can play the neutral pose.
        AllStopEffect();
        SetCharaPlayAnimResume();

        // Target keeps Y and Z and brings X to 0; progress runs from 0 in the GETUP branch
        // regardless of isDoing.
        goalRotSlerp.startRot = goalRotSlerp.endRot = obj.localRotation.eulerAngles;
        goalRotSlerp.endRot.x = 0;

        goalRotSlerp.time = 0;

        motionPlay.Clear();

        motionPlay.SetMotion(motionNonePose).SetLoop(0);
        motionPlay.Play();

        characterState = CharacterState.GETUP;
    }

    /// <summary>
    /// ストリームラインを再生
    /// </summary>
    /// <param name="_isFloat">浮き沈みするかどうか</param>
    public void SetCharaPlayAnimStreamline(bool _isFloat = true)
    {
        // Streamline leaves characterState so UpdateMethod still runs the floating branch, but
        // with no swim sounds since the counters follow the held pose.
        AllStopEffect();

        characterState = CharacterState.STREAMLINE;

        switch (swimType)
        {
            case GameDataParams.SwimType.BACK:
                motionPlay.SetMotion(motionStreamlineBack).SetLoop(0);
                break;

            default:
                motionPlay.SetMotion(motionStreamline).SetLoop(0);
                break;
        }

        // Floating starts only if it is not already running, so repeated streamline calls keep the
        // first origin instead of sinking further each time.
        if (_isFloat && !floatingSlerp.isFloat)
        {
            floatingSlerp.isFloat = true;
            floatingSlerp.isStreamline = true;
            floatingSlerp.isSink = true;
            floatingSlerp.time = 0;

            // Origin is captured from this component's own transform, not obj, and the low point
            // is 0.055 below it.
            floatingSlerp.origenPos = this.transform.localPosition;
            floatingSlerp.endPos = floatingSlerp.origenPos - STREAMLINE_SINK_LIMIT;
        }

        motionPlay.Play();
    }

    /// <summary>
    /// 水中に入った後の動きのモーションを再生
    /// </summary>
    /// <param name="_numLoop">モーションのループ回数</param>
    public void SetCharaPlayAnimUnderWater(int _numLoop = -1)
    {
        // UNDER_WATER has no UpdateMethod branch, so no sounds, effects or rotation interpolation
        // run while these clips play.
        AllStopEffect();
        SetCharaPlayAnimResume();

        motionPlay.Clear();

        characterState = CharacterState.UNDER_WATER;
        // Snaps obj straight to the current heading, cancelling any leftover rotation.
        SetMoveFront(isMoveFront);

        switch (swimType)
        {
            // 平泳ぎモーション切り替え
            case GameDataParams.SwimType.BREAST:
                // Breast ignores _numLoop and plays its combined clip with loop count 0.
                motionPlay.SetMotion(motionBreastOperation).SetLoop(0);
                break;

            case GameDataParams.SwimType.BACK:
                motionPlay.SetMotion(motionVassalloKick).SetLoop(_numLoop);
                break;

            default:
                motionPlay.SetMotion(motionDolpinKick).SetLoop(_numLoop);
                break;
        }

        motionPlay.Play();
        isPause = false;
    }

    /// <summary>
    /// 水中に入った後の動きのモーションをひとかき・ひとけりの動作毎に再生
    /// </summary>
    public void SetCharaPlayAnimUnderWaterBreast()
    {
        AllStopEffect();
        SetCharaPlayAnimResume();

        motionPlay.Clear();

        characterState = CharacterState.UNDER_WATER;
        SetMoveFront(isMoveFront);

        // Alternates per call starting from the kick clip, because isDivingBreast starts false and
        // is flipped after each call; it is not reset by InitMethod.
        if (isDivingBreast)
        {
            motionPlay.SetMotion(motionBreastOperation_Stroke).SetLoop(0);
        }
        else
        {
            motionPlay.SetMotion(motionBreastOperation_Kick).SetLoop(0);
        }

        isDivingBreast = !isDivingBreast;

        motionPlay.Play();
        isPause = false;
    }

    /// <summary>
    /// 飛び込みのモーションを再生
    /// </summary>
    /// <param name="_isRelay">リレーの飛び込みの場合、飛び込みの方法をランダムで再生</param>
    public void SetCharaPlayAnimDive(bool _isRelay = false)
    {
        // Each call plays one phase and advances diveNextCount 0 to 1 to 2 to 3 and back to 0, so
        // the caller triggers each phase in order.
        SetCharaPlayAnimResume();

        motionPlay.Clear();

        if (_isRelay)
        {
            //リレー用の飛び込みモーション再生
            switch (motionCountDatas.diveNextCount)
            {
                //一回のリセット
                case 0:
                    AllStopEffect();

                    obj.localRotation = Quaternion.identity;

                    motionPlay.SetMotion(motionNonePose).SetLoop(0);
                    // Random.Range with int arguments excludes the upper bound, so MAX as the
                    // bound picks each of the three styles with equal chance.
                    relayDiveState = (RelayDiveState)Random.Range(0, (int)RelayDiveState.MAX);

                    // Only phase 0 sets the state; later relay phases keep RELAY_DIVE so
                    // UpdateMethod runs the dive rotation in phase 3.
                    characterState = CharacterState.RELAY_DIVE;
                    motionCountDatas.diveNextCount = 1;
                    break;

                //よーい
                case 1:
                    switch (relayDiveState)
                    {
                        case RelayDiveState.DIVE_NORMAL:
                            motionPlay.SetMotion(motionRelayDive_Normal.reserve).SetLoop(0);
                            break;

                        case RelayDiveState.DIVE_ROLLING_ARMS:
                            motionPlay.SetMotion(motionRelayDive_RollingArms.reserve).SetLoop(0);
                            break;

                        case RelayDiveState.DIVE_GET_READY:
                            motionPlay.SetMotion(motionRelayDive_GetReady.reserve).SetLoop(0);
                            break;
                    }
                    motionCountDatas.diveNextCount = 2;
                    break;

                //ジャンプ
                case 2:
                    switch (relayDiveState)
                    {
                        case RelayDiveState.DIVE_NORMAL:
                            motionPlay.SetMotion(motionRelayDive_Normal.jump).SetLoop(0);
                            break;

                        case RelayDiveState.DIVE_ROLLING_ARMS:
                            motionPlay.SetMotion(motionRelayDive_RollingArms.jump).SetLoop(0);
                            break;

                        case RelayDiveState.DIVE_GET_READY:
                            motionPlay.SetMotion(motionRelayDive_GetReady.jump).SetLoop(0);
                            break;
                    }
                    motionCountDatas.diveNextCount = 3;
                    break;
                //入水時回転初期化&着水モーション再生
                case 3:
                    // Relay water entry reuses the normal dive's clip and sets no loop count.
                    motionPlay.SetMotion(motionDive.waterEntry);

                    // Arms the dive slerp from the current rotation to X 90, the same pitch as
                    // MOVE_FRONT; UpdateMethod finishes it over about 0.4 s.
                    diveRotSlerp.endRot = diveRotSlerp.startRot = obj.transform.localRotation.eulerAngles;
                    diveRotSlerp.endRot.x = 90;

                    diveRotSlerp.time = 0;
                    diveRotSlerp.isDoing = true;

                    motionCountDatas.diveNextCount = 0;
                    break;
            }
        }
        else
        {
            //通常の飛び込みモーション再生
            if (swimType == GameDataParams.SwimType.BACK)
            {
                // Back start follows the same four-phase pattern using the back-start clip set.
                switch (motionCountDatas.diveNextCount)
                {
                    case 0:
                        AllStopEffect();

                        characterState = CharacterState.DIVE;

                        //回転初期化&スタート地点に戻るモーション再生
                        obj.localRotation = Quaternion.identity;

                        motionPlay.SetMotion(motionBackStart.wait).SetLoop(0);
                        motionCountDatas.diveNextCount = 1;
                        break;

                    case 1:
                        motionPlay.SetMotion(motionBackStart.reserve).SetLoop(0);
                        motionCountDatas.diveNextCount = 2;
                        break;

                    case 2:
                        motionPlay.SetMotion(motionBackStart.jump).SetLoop(0);
                        motionCountDatas.diveNextCount = 3;
                        break;
                    //入水時回転初期化&着水モーション再生
                    case 3:
                        motionPlay.SetMotion(motionBackStart.waterEntry).SetLoop(0);

                        diveRotSlerp.endRot = diveRotSlerp.startRot = obj.transform.localRotation.eulerAngles;
                        diveRotSlerp.endRot.x = 90;

                        diveRotSlerp.time = 0;
                        diveRotSlerp.isDoing = true;

                        motionCountDatas.diveNextCount = 0;
                        break;
                }
            }
            else
            {
                switch (motionCountDatas.diveNextCount)
                {
                    case 0:
                        // Phase 0 stops effects and resets rotation to identity before the wait
                        // pose.
                        AllStopEffect();

                        //回転初期化&スタート地点に戻るモーション再生
                        characterState = CharacterState.DIVE;

                        obj.localRotation = Quaternion.identity;
                        motionPlay.SetMotion(motionDive.wait).SetLoop(0);

                        motionCountDatas.diveNextCount = 1;
                        break;

                    case 1:
                        motionPlay.SetMotion(motionDive.reserve).SetLoop(0);
                        motionCountDatas.diveNextCount = 2;
                        break;

                    case 2:
                        motionPlay.SetMotion(motionDive.jump).SetLoop(0);
                        motionCountDatas.diveNextCount = 3;
                        break;

                    case 3:
                        motionPlay.SetMotion(motionDive.waterEntry).SetLoop(0);

                        diveRotSlerp.endRot = diveRotSlerp.startRot = obj.transform.localRotation.eulerAngles;
                        diveRotSlerp.endRot.x = 90;

                        diveRotSlerp.time = 0;
                        diveRotSlerp.isDoing = true;

                        motionCountDatas.diveNextCount = 0;
                        break;
                }
            }
        }

        // Every phase is started here and the pause flag cleared, after motionPlay.Resume at the
        // top.
        motionPlay.Play();
        isPause = false;
    }

    public void ResetDiveCounter()
    {
        // Lets a caller restart the dive sequence at phase 0 without playing anything.
        motionCountDatas.diveNextCount = 0;
    }

    /// <summary>
    /// ターンモーション再生
    /// </summary>
    public void SetCharaPlayAnimTurn(bool _isIndividualMedley = false)
    {
        // Each call plays one of three turn phases and advances turnNextCount 0 to 1 to 2 and back
        // to 0 at the end.
        SetCharaPlayAnimResume();

        characterState = CharacterState.TURN;

        motionPlay.Clear();
        AllStopEffect();

        //個人メドレーだけ特殊すぎるからここまわりを分けておきましょうね
        if (_isIndividualMedley == true)
        {
            // Individual medley: butterfly uses the touch back turn, back uses the over-roll turn,
            // breast the touch turn, and anything else the quick turn.
            switch (swimType)
            {
                //バタフライ
                case GameDataParams.SwimType.BUTTERFLY:
                    //すべてリレーターンで出来るから持ってきてあげる
                    switch (motionCountDatas.turnNextCount)
                    {
                        //泳ぎ中ならストリームライン
                        case 0:
                            motionPlay.SetMotion(motionStreamline).SetLoop(0);
                            break;

                        //タッチターン
                        case 1:
                            motionPlay.SetMotion(motionTouchBackTurn_TouchWall).SetLoop(0);
                            // Touch turns toggle direction and snap obj immediately, with no
                            // interpolated rotation.
                            isMoveFront = !isMoveFront;
                            SetMoveFront(isMoveFront);
                            break;

                        //キック
                        case 2:
                            motionPlay.SetMotion(motionTouchBackTurn_KickWall).SetLoop(0);
                            break;
                    }
                    break;

                //背泳ぎ
                case GameDataParams.SwimType.BACK:
                    //すべてクイックターンがあるから持ってきてあげる
                    switch (motionCountDatas.turnNextCount)
                    {
                        //泳ぎ中ならバケットターン
                        case 0:
                            motionPlay.SetMotion(motionOverRollTurn_TouchWall).SetLoop(0);
                            break;

                        //寝かせながら回転
                        case 1:
                            motionPlay.SetMotion(motionOverRollTurn_SetRolling).SetLoop(0);

                            // Start is the current rotation; after toggling direction the end
                            // becomes MOVE_FRONT or MOVE_BACK, for example (90,0,0) to (90,0,-180)
                            // over about 0.33 s in the TURN branch of UpdateMethod.
                            turnRotSlerp.endRot = turnRotSlerp.startRot = obj.localRotation.eulerAngles;
                            isMoveFront = !isMoveFront;

                            if (isMoveFront)
                            {
                                turnRotSlerp.endRot = MOVE_FRONT;
                            }
                            else
                            {
                                turnRotSlerp.endRot = MOVE_BACK;
                            }

                            turnRotSlerp.isDoing = true;
                            break;

                        //キック
                        case 2:
                            motionPlay.SetMotion(motionOverRollTurn_KickWall).SetLoop(0);
                            break;
                    }
                    break;

                //平泳ぎ
                case GameDataParams.SwimType.BREAST:
                    //すべてリレーターンで出来るから持ってきてあげる
                    switch (motionCountDatas.turnNextCount)
                    {
                        //泳ぎ中ならストリームライン
                        case 0:
                            motionPlay.SetMotion(motionStreamline).SetLoop(0);
                            break;

                        //タッチターン
                        case 1:
                            motionPlay.SetMotion(motionTouchTurn_TouchWall).SetLoop(0);
                            isMoveFront = !isMoveFront;
                            SetMoveFront(isMoveFront);
                            break;

                        //キック
                        case 2:
                            motionPlay.SetMotion(motionTouchTurn_KickWall).SetLoop(0);
                            break;
                    }

                    break;
                default:
                    switch (motionCountDatas.turnNextCount)
                    {
                        //泳ぎ中ならストリームライン
                        case 0:
                            motionPlay.SetMotion(motionStreamline).SetLoop(0);
                            break;

                        //寝かせながら回転
                        case 1:
                            motionPlay.SetMotion(motionQuickTurn_SetRolling).SetLoop(0);

                            turnRotSlerp.endRot = turnRotSlerp.startRot = obj.localRotation.eulerAngles;

                            isMoveFront = !isMoveFront;

                            if (isMoveFront)
                            {
                                turnRotSlerp.endRot = MOVE_FRONT;
                            }
                            else
                            {
                                turnRotSlerp.endRot = MOVE_BACK;
                            }

                            turnRotSlerp.isDoing = true;
                            break;

                        //キック
                        case 2:
                            motionPlay.SetMotion(motionQuickTurn_KickWall).SetLoop(0);
                            break;
                    }
                    break;
            }
        }
        else
        {
            //あとはリレーと通常ヘダターンの処理
            switch (swimType)
            {
                // ターン：自由形
                case GameDataParams.SwimType.FREE:
                    switch (motionCountDatas.turnNextCount)
                    {
                        //泳ぎ中ならストリームライン
                        case 0:
                            motionPlay.SetMotion(motionStreamline).SetLoop(0);
                            break;

                        //寝かせながら回転
                        case 1:
                            motionPlay.SetMotion(motionQuickTurn_SetRolling).SetLoop(0);

                            turnRotSlerp.endRot = turnRotSlerp.startRot = obj.localRotation.eulerAngles;

                            isMoveFront = !isMoveFront;

                            if (isMoveFront)
                            {
                                turnRotSlerp.endRot = MOVE_FRONT;
                            }
                            else
                            {
                                turnRotSlerp.endRot = MOVE_BACK;
                            }

                            turnRotSlerp.isDoing = true;
                            break;

                        //キック
                        case 2:
                            motionPlay.SetMotion(motionQuickTurn_KickWall).SetLoop(0);
                            break;
                    }
                    break;

                //背泳ぎのターン
                case GameDataParams.SwimType.BACK:
                    switch (motionCountDatas.turnNextCount)
                    {
                        //泳ぎ中ならストリームライン
                        case 0:
                            motionPlay.SetMotion(motionStreamline).SetLoop(0);
                            break;

                        //寝かせながら回転
                        case 1:
                            motionPlay.SetMotion(motionQuickBackTurn_SetRolling).SetLoop(0);

                            turnRotSlerp.endRot = turnRotSlerp.startRot = obj.localRotation.eulerAngles;

                            isMoveFront = !isMoveFront;

                            if (isMoveFront)
                            {
                                turnRotSlerp.endRot = MOVE_FRONT;
                            }
                            else
                            {
                                turnRotSlerp.endRot = MOVE_BACK;
                            }

                            turnRotSlerp.isDoing = true;
                            break;

                        //キック
                        case 2:
                            motionPlay.SetMotion(motionQuickBackTurn_KickWall).SetLoop(0);
                            break;
                    }
                    break;

                default:
                    switch (motionCountDatas.turnNextCount)
                    {
                        //泳ぎ中ならストリームライン
                        case 0:
                            motionPlay.SetMotion(motionStreamline).SetLoop(0);
                            break;

                        //タッチターン
                        case 1:
                            motionPlay.SetMotion(motionTouchTurn_TouchWall).SetLoop(0);
                            isMoveFront = !isMoveFront;
                            SetMoveFront(isMoveFront);
                            break;

                        //キック
                        case 2:
                            motionPlay.SetMotion(motionTouchTurn_KickWall).SetLoop(0);
                            break;
                    }
                    break;
            }
        }

        // Wraps after phase 2 so the next call starts a fresh turn.
        if (motionCountDatas.turnNextCount == 2)
        {
            motionCountDatas.turnNextCount = 0;
        }
        else
        {
            motionCountDatas.turnNextCount++;
        }

        motionPlay.Play();
        isPause = false;
        // Effect anchors are repositioned after any direction change so effects match the new
        // heading.
        SetSwimEffectPos();
    }

    /// <summary>
    /// ターン後の泳ぎモーション再生
    /// </summary>
    public void SetCharaPlayAnimSwim(int _numLoop = -1)
    {
        // Effects are stopped and all counters cleared so the swim cycle starts at case 0 with the
        // new clip.
        AllStopEffect();
        SetCharaPlayAnimResume();

        motionPlay.Clear();

        // Snaps obj to the heading, which also finishes any turn rotation still in progress.
        SetMoveFront(isMoveFront);
        motionCountDatas.turnNextCount = motionCountDatas.strokeCount = motionCountDatas.kickCount = 0;

        kickSoundTimer = 0.0f;
        // Loop count -1 means endless looping; that flag decides periodic versus one-shot kick
        // sounds and whether the kick effect loops.
        isMotionLoop = _numLoop == -1;
        // The kick effect loop is cleared first and then re-enabled only for looping BACK, FREE
        // and mix swims.
        SetEffectLoop();
        SetSwimEffectPos();

        characterState = CharacterState.SWIM;

        switch (swimType)
        {
            //背泳ぎ
            case GameDataParams.SwimType.BACK:
                motionPlay.SetMotion(motionSwimBack).SetLoop(_numLoop);
                if (isMotionLoop)
                {
                    SetEffectLoop(true);
                }
                // BACK, FREE and mix start the kick effect immediately; breast and butterfly wait
                // for their kick boundaries in UpdateMethod.
                PlayEffectKick();
                break;

            //平泳ぎ
            case GameDataParams.SwimType.BREAST:
                motionPlay.SetMotion(motionSwimBreast).SetLoop(_numLoop);
                break;

            //バタフライ
            case GameDataParams.SwimType.BUTTERFLY:
                motionPlay.SetMotion(motionSwimButterfly).SetLoop(_numLoop);
                break;

            //自由形
            case GameDataParams.SwimType.FREE:
                motionPlay.SetMotion(motionSwimFreeBreath).SetLoop(_numLoop);
                if (isMotionLoop)
                {
                    SetEffectLoop(true);
                }
                PlayEffectKick();
                break;
            //mix
            default:
                motionPlay.SetMotion(motionSwimKick).SetLoop(_numLoop);
                EndEffectStroke();
                if (isMotionLoop)
                {
                    SetEffectLoop(true);
                }
                PlayEffectKick();
                break;
        }

        motionPlay.Play();
        isPause = false;

        // If the streamline bob is running, it becomes a final rise from the current height back
        // to the original height, after which floating stops.
        if (floatingSlerp.isFloat)
        {
            floatingSlerp.isStreamline = false;
            floatingSlerp.isSink = false;
            floatingSlerp.time = 0;
            floatingSlerp.endPos = this.transform.localPosition;
        }
    }

    /// <summary>
    /// ゴール時のモーション再生
    /// </summary>
    /// <param name="_goalState">ゴールした際の結果</param>
    public void SetCharaPlayAnimGoal(GoalState _goalState, bool _isOnlyGoal = false)
    {
        // The goal starts the first rotation leg, from the current rotation to X 0, which
        // UpdateMethod runs with the neutral pose playing.
        AllStopEffect();
        SetCharaPlayAnimResume();

        goalRotSlerp.startRot = goalRotSlerp.endRot = obj.localRotation.eulerAngles;
        goalRotSlerp.endRot.x = 0;

        goalRotSlerp.time = 0.0f;
        goalRotSlerp.isDoing = true;

        characterState = CharacterState.GOAL;

        motionPlay.Clear();

        motionPlay.SetMotion(motionNonePose).SetLoop(0);
        motionPlay.Play();

        // The reaction is only chosen later in UpdateMethod, after the rotation legs finish.
        goalState = _goalState;
        isPause = false;
        motionCountDatas.goalCount = 0;

        // With _isOnlyGoal the facing turn is skipped, so the reaction plays straight after the
        // lean.
        if (_isOnlyGoal)
        {
            motionCountDatas.goalCount = 1;
        }
    }

    /// <summary>
    /// オブジェクトのローテーションをリセット
    /// </summary>
    public void Reset(bool _isReturn = false)
    {
        //リターン用の回転もさせることにする
        if (_isReturn)
        {
            // Return rotation is (90, -180, 0), which differs from MOVE_BACK by placing -180 on Y
            // instead of Z.
            obj.localRotation = Quaternion.Euler(new Vector3(90, -180, 0));
        }
        else
        {
            obj.localRotation = Quaternion.Euler(Vector3.zero);
        }
    }

    /// <summary>
    /// 進む方向をセット
    /// </summary>
    /// <param name="_isMoveFront">進む方向がfalseなら背泳ぎの方向に進む</param>
    private void SetMoveFront(bool _isMoveFront)
    {
        // Snaps without interpolation; turn phases that need a smooth swing use turnRotSlerp
        // instead.
        if (_isMoveFront)
        {
            obj.localRotation = Quaternion.Euler(MOVE_FRONT);
        }
        else
        {
            obj.localRotation = Quaternion.Euler(MOVE_BACK);
        }
    }

    /// <summary>
    /// エフェクト用元データを返しつつすこし弄る
    /// </summary>
    private void InitEffect()
    {
        // Copies the serialized references into arrays indexed by EffectType, then captures each
        // system's original start speed and emission rate.
        for (int i = 0; i < (int)EffectType.MAX; i++)
        {
            switch (i)
            {
                case (int)EffectType.KICK:
                    waterEffectDatas[i].traAnchor = waterEffectKick.traAnchor;
                    waterEffectDatas[i].sprashEffect = waterEffectKick.sprashEffect;
                    waterEffectDatas[i].swimEffect = waterEffectKick.swimEffect;
                    break;

                case (int)EffectType.STROKE_LEFT:
                    waterEffectDatas[i].traAnchor = waterEffectArrivalLeft.traAnchor;
                    waterEffectDatas[i].sprashEffect = waterEffectArrivalLeft.sprashEffect;
                    waterEffectDatas[i].swimEffect = waterEffectArrivalLeft.swimEffect;
                    break;

                case (int)EffectType.STROKE_RIGHT:
                    waterEffectDatas[i].traAnchor = waterEffectArrivalRight.traAnchor;
                    waterEffectDatas[i].sprashEffect = waterEffectArrivalRight.sprashEffect;
                    waterEffectDatas[i].swimEffect = waterEffectArrivalRight.swimEffect;
                    break;

                case (int)EffectType.WATER_ENTRY_LEFT:
                    waterEffectDatas[i].traAnchor = waterEffectEntryLeft.traAnchor;
                    waterEffectDatas[i].sprashEffect = waterEffectEntryLeft.sprashEffect;
                    waterEffectDatas[i].swimEffect = waterEffectEntryLeft.swimEffect;
                    break;

                case (int)EffectType.WATER_ENTRY_RIGHT:
                    waterEffectDatas[i].traAnchor = waterEffectEntryRight.traAnchor;
                    waterEffectDatas[i].sprashEffect = waterEffectEntryRight.sprashEffect;
                    waterEffectDatas[i].swimEffect = waterEffectEntryRight.swimEffect;
                    break;
            }

            // Capturing the originals lets SetSwimEffectPower scale from them each time instead of
            // compounding; with a start speed of 2, gauge entry 0 gives 3.5 and a later entry 1
            // gives 2 again, not 3.5.
            waterEffectMainDatas[i].sprashEffectStartSpeed = new WaterEffectMainOnlyData(waterEffectDatas[i].sprashEffect.main.startSpeed);
            waterEffectMainDatas[i].swimEffectStartSpeed = new WaterEffectMainOnlyData(waterEffectDatas[i].swimEffect.main.startSpeed);

            waterEffectMainDatas[i].sprashEffectEmission = new WaterEffectMainOnlyData(waterEffectDatas[i].sprashEffect.emission.rateOverTime);
            waterEffectMainDatas[i].swimEffectEmission = new WaterEffectMainOnlyData(waterEffectDatas[i].swimEffect.emission.rateOverTime);
        }
    }

    /// <summary>
    /// 泳ぎのエフェクトの表現値をすこし弄る
    /// </summary>
    private void SetSwimEffectPower()
    {
        // Unity particle module structs forward their property writes to the system, so assigning
        // to these locals changes the live effects.
        for (int i = 0; i < (int)EffectType.MAX; i++)
        {
            var sprashEffectMainModule = waterEffectDatas[i].sprashEffect.main;
            var swimEffectMainModule = waterEffectDatas[i].swimEffect.main;

            var sprashEffectEmissionModule = waterEffectDatas[i].sprashEffect.emission;
            var swimEffectEmissionModule = waterEffectDatas[i].swimEffect.emission;

            // Start speed is rewritten as a two-constant range from the captured min and max times
            // the revision, and emission as a single constant, replacing whatever curve mode the
            // asset used.
            sprashEffectMainModule.startSpeed = new ParticleSystem.MinMaxCurve(
                waterEffectMainDatas[i].sprashEffectStartSpeed.GetConstantMin(EFFECT_START_SPEED_REVISION[(int)gaugeState]),
                waterEffectMainDatas[i].sprashEffectStartSpeed.GetConstantMax(EFFECT_START_SPEED_REVISION[(int)gaugeState]));

            swimEffectMainModule.startSpeed = new ParticleSystem.MinMaxCurve(
                waterEffectMainDatas[i].swimEffectStartSpeed.GetConstantMin(EFFECT_START_SPEED_REVISION[(int)gaugeState]),
                waterEffectMainDatas[i].swimEffectStartSpeed.GetConstantMax(EFFECT_START_SPEED_REVISION[(int)gaugeState]));

            sprashEffectEmissionModule.rateOverTime = new ParticleSystem.MinMaxCurve(
                waterEffectMainDatas[i].sprashEffectEmission.GetConstant(EFFECT_EMISSION_REVISION[(int)gaugeState]));

            swimEffectEmissionModule.rateOverTime = new ParticleSystem.MinMaxCurve(
                waterEffectMainDatas[i].swimEffectEmission.GetConstant(EFFECT_EMISSION_REVISION[(int)gaugeState]));
        }
    }

    /// <summary>
    /// 泳ぎのエフェクトの場所調整
    /// </summary>
    private void SetSwimEffectPos()
    {
        // スケールを変えてるから
        if (isMoveFront)
        {
            // Index 0 is the kick anchor: behind the body at Z -0.4 going forward, or turned 180
            // on Y and placed at Z +0.4 in reverse.
            waterEffectDatas[0].traAnchor.localRotation = Quaternion.Euler(new Vector3(10, 0, 0));
            waterEffectDatas[0].traAnchor.localPosition = new Vector3(0, 0, -0.4f);
        }
        else
        {
            waterEffectDatas[0].traAnchor.localRotation = Quaternion.Euler(new Vector3(10, TURN_ROT_Z, 0));
            waterEffectDatas[0].traAnchor.localPosition = new Vector3(0, 0, 0.4f);
        }

        // Rows 0 to 3 of the tables match back, breast, butterfly and crawl; other swim types
        // leave the stroke and entry anchors where they were.
        switch (swimType)
        {
            //背泳ぎ
            case GameDataParams.SwimType.BACK:
                if (isMoveFront)
                {
                    waterEffectDatas[1].traAnchor.localPosition = EFFECT_PLAY_POSITION[0, 0];
                    waterEffectDatas[2].traAnchor.localPosition = EFFECT_PLAY_POSITION[0, 1];
                    waterEffectDatas[3].traAnchor.localPosition = EFFECT_PLAY_POSITION[0, 2];
                    waterEffectDatas[4].traAnchor.localPosition = EFFECT_PLAY_POSITION[0, 3];

                    waterEffectDatas[1].traAnchor.localRotation = Quaternion.Euler(EFFECT_PLAY_ROTATION[0, 0]);
                    waterEffectDatas[2].traAnchor.localRotation = Quaternion.Euler(EFFECT_PLAY_ROTATION[0, 1]);
                    waterEffectDatas[3].traAnchor.localRotation = Quaternion.Euler(EFFECT_PLAY_ROTATION[0, 2]);
                    waterEffectDatas[4].traAnchor.localRotation = Quaternion.Euler(EFFECT_PLAY_ROTATION[0, 3]);
                }
                else
                {
                    // In reverse, positions are mirrored through EFFECT_RESERVE_POS and right and
                    // left rotations turned by plus and minus 180 on Y.
                    waterEffectDatas[1].traAnchor.localPosition = GetMultiplication(EFFECT_PLAY_POSITION[0, 0], EFFECT_RESERVE_POS);
                    waterEffectDatas[2].traAnchor.localPosition = GetMultiplication(EFFECT_PLAY_POSITION[0, 1], EFFECT_RESERVE_POS);
                    waterEffectDatas[3].traAnchor.localPosition = GetMultiplication(EFFECT_PLAY_POSITION[0, 2], EFFECT_RESERVE_POS);
                    waterEffectDatas[4].traAnchor.localPosition = GetMultiplication(EFFECT_PLAY_POSITION[0, 3], EFFECT_RESERVE_POS);

                    waterEffectDatas[1].traAnchor.localRotation = Quaternion.Euler(EFFECT_PLAY_ROTATION[0, 0] + EFFECT_RESERVE_ROT);
                    waterEffectDatas[2].traAnchor.localRotation = Quaternion.Euler(EFFECT_PLAY_ROTATION[0, 1] - EFFECT_RESERVE_ROT);
                    waterEffectDatas[3].traAnchor.localRotation = Quaternion.Euler(EFFECT_PLAY_ROTATION[0, 2] + EFFECT_RESERVE_ROT);
                    waterEffectDatas[4].traAnchor.localRotation = Quaternion.Euler(EFFECT_PLAY_ROTATION[0, 3] - EFFECT_RESERVE_ROT);
                }
                break;

            //平泳ぎ
            case GameDataParams.SwimType.BREAST:
                if (isMoveFront)
                {
                    waterEffectDatas[1].traAnchor.localPosition = EFFECT_PLAY_POSITION[1, 0];
                    waterEffectDatas[2].traAnchor.localPosition = EFFECT_PLAY_POSITION[1, 1];
                    waterEffectDatas[3].traAnchor.localPosition = EFFECT_PLAY_POSITION[1, 2];
                    waterEffectDatas[4].traAnchor.localPosition = EFFECT_PLAY_POSITION[1, 3];

                    waterEffectDatas[1].traAnchor.localRotation = Quaternion.Euler(EFFECT_PLAY_ROTATION[1, 0]);
                    waterEffectDatas[2].traAnchor.localRotation = Quaternion.Euler(EFFECT_PLAY_ROTATION[1, 1]);
                    waterEffectDatas[3].traAnchor.localRotation = Quaternion.Euler(EFFECT_PLAY_ROTATION[1, 2]);
                    waterEffectDatas[4].traAnchor.localRotation = Quaternion.Euler(EFFECT_PLAY_ROTATION[1, 3]);
                }
                else
                {
                    waterEffectDatas[1].traAnchor.localPosition = GetMultiplication(EFFECT_PLAY_POSITION[1, 0], EFFECT_RESERVE_POS);
                    waterEffectDatas[2].traAnchor.localPosition = GetMultiplication(EFFECT_PLAY_POSITION[1, 1], EFFECT_RESERVE_POS);
                    waterEffectDatas[3].traAnchor.localPosition = GetMultiplication(EFFECT_PLAY_POSITION[1, 2], EFFECT_RESERVE_POS);
                    waterEffectDatas[4].traAnchor.localPosition = GetMultiplication(EFFECT_PLAY_POSITION[1, 3], EFFECT_RESERVE_POS);

                    waterEffectDatas[1].traAnchor.localRotation = Quaternion.Euler(EFFECT_PLAY_ROTATION[1, 0] + EFFECT_RESERVE_ROT);
                    waterEffectDatas[2].traAnchor.localRotation = Quaternion.Euler(EFFECT_PLAY_ROTATION[1, 1] - EFFECT_RESERVE_ROT);
                    waterEffectDatas[3].traAnchor.localRotation = Quaternion.Euler(EFFECT_PLAY_ROTATION[1, 2] + EFFECT_RESERVE_ROT);
                    waterEffectDatas[4].traAnchor.localRotation = Quaternion.Euler(EFFECT_PLAY_ROTATION[1, 3] - EFFECT_RESERVE_ROT);
                }
                break;

            //バタフライ
            case GameDataParams.SwimType.BUTTERFLY:
                if (isMoveFront)
                {
                    waterEffectDatas[1].traAnchor.localPosition = EFFECT_PLAY_POSITION[2, 0];
                    waterEffectDatas[2].traAnchor.localPosition = EFFECT_PLAY_POSITION[2, 1];
                    waterEffectDatas[3].traAnchor.localPosition = EFFECT_PLAY_POSITION[2, 2];
                    waterEffectDatas[4].traAnchor.localPosition = EFFECT_PLAY_POSITION[2, 3];

                    waterEffectDatas[1].traAnchor.localRotation = Quaternion.Euler(EFFECT_PLAY_ROTATION[2, 0]);
                    waterEffectDatas[2].traAnchor.localRotation = Quaternion.Euler(EFFECT_PLAY_ROTATION[2, 1]);
                    waterEffectDatas[3].traAnchor.localRotation = Quaternion.Euler(EFFECT_PLAY_ROTATION[2, 2]);
                    waterEffectDatas[4].traAnchor.localRotation = Quaternion.Euler(EFFECT_PLAY_ROTATION[2, 3]);
                }
                else
                {
                    waterEffectDatas[1].traAnchor.localPosition = GetMultiplication(EFFECT_PLAY_POSITION[2, 0], EFFECT_RESERVE_POS);
                    waterEffectDatas[2].traAnchor.localPosition = GetMultiplication(EFFECT_PLAY_POSITION[2, 1], EFFECT_RESERVE_POS);
                    waterEffectDatas[3].traAnchor.localPosition = GetMultiplication(EFFECT_PLAY_POSITION[2, 2], EFFECT_RESERVE_POS);
                    waterEffectDatas[4].traAnchor.localPosition = GetMultiplication(EFFECT_PLAY_POSITION[2, 3], EFFECT_RESERVE_POS);

                    waterEffectDatas[1].traAnchor.localRotation = Quaternion.Euler(EFFECT_PLAY_ROTATION[2, 0] + EFFECT_RESERVE_ROT);
                    waterEffectDatas[2].traAnchor.localRotation = Quaternion.Euler(EFFECT_PLAY_ROTATION[2, 1] - EFFECT_RESERVE_ROT);
                    waterEffectDatas[3].traAnchor.localRotation = Quaternion.Euler(EFFECT_PLAY_ROTATION[2, 2] + EFFECT_RESERVE_ROT);
                    waterEffectDatas[4].traAnchor.localRotation = Quaternion.Euler(EFFECT_PLAY_ROTATION[2, 3] - EFFECT_RESERVE_ROT);
                }
                break;

            //クロール
            case GameDataParams.SwimType.FREE:
                if (isMoveFront)
                {
                    waterEffectDatas[1].traAnchor.localPosition = EFFECT_PLAY_POSITION[3, 0];
                    waterEffectDatas[2].traAnchor.localPosition = EFFECT_PLAY_POSITION[3, 1];
                    waterEffectDatas[3].traAnchor.localPosition = EFFECT_PLAY_POSITION[3, 2];
                    waterEffectDatas[4].traAnchor.localPosition = EFFECT_PLAY_POSITION[3, 3];

                    waterEffectDatas[1].traAnchor.localRotation = Quaternion.Euler(EFFECT_PLAY_ROTATION[3, 0]);
                    waterEffectDatas[2].traAnchor.localRotation = Quaternion.Euler(EFFECT_PLAY_ROTATION[3, 1]);
                    waterEffectDatas[3].traAnchor.localRotation = Quaternion.Euler(EFFECT_PLAY_ROTATION[3, 2]);
                    waterEffectDatas[4].traAnchor.localRotation = Quaternion.Euler(EFFECT_PLAY_ROTATION[3, 3]);
                }
                else
                {
                    waterEffectDatas[1].traAnchor.localPosition = GetMultiplication(EFFECT_PLAY_POSITION[3, 0], EFFECT_RESERVE_POS);
                    waterEffectDatas[2].traAnchor.localPosition = GetMultiplication(EFFECT_PLAY_POSITION[3, 1], EFFECT_RESERVE_POS);
                    waterEffectDatas[3].traAnchor.localPosition = GetMultiplication(EFFECT_PLAY_POSITION[3, 2], EFFECT_RESERVE_POS);
                    waterEffectDatas[4].traAnchor.localPosition = GetMultiplication(EFFECT_PLAY_POSITION[3, 3], EFFECT_RESERVE_POS);

                    waterEffectDatas[1].traAnchor.localRotation = Quaternion.Euler(EFFECT_PLAY_ROTATION[3, 0] + EFFECT_RESERVE_ROT);
                    waterEffectDatas[2].traAnchor.localRotation = Quaternion.Euler(EFFECT_PLAY_ROTATION[3, 1] - EFFECT_RESERVE_ROT);
                    waterEffectDatas[3].traAnchor.localRotation = Quaternion.Euler(EFFECT_PLAY_ROTATION[3, 2] + EFFECT_RESERVE_ROT);
                    waterEffectDatas[4].traAnchor.localRotation = Quaternion.Euler(EFFECT_PLAY_ROTATION[3, 3] - EFFECT_RESERVE_ROT);
                }
                break;
        }
    }

    /// <summary>
    /// エフェクトのループ設定・解除
    /// </summary>
    private void SetEffectLoop(bool _isLoop = false)
    {
        // Only the kick systems loop; stroke and entry effects play once per Play call.
        waterEffectDatas[(int)EffectType.KICK].sprashEffect.loop = _isLoop;
        waterEffectDatas[(int)EffectType.KICK].swimEffect.loop = _isLoop;
    }

    /// <summary>
    /// キックのエフェクト再生
    /// </summary>
    private void PlayEffectKick()
    {
        // Both systems of a set always play together, the splash and the swim trail.
        waterEffectDatas[(int)EffectType.KICK].sprashEffect.Play();
        waterEffectDatas[(int)EffectType.KICK].swimEffect.Play();
    }

    /// <summary>
    /// ストロークのエフェクト再生
    /// </summary>
    private void PlayEffectStroke(bool _isRight = true, bool _isLeft = true)
    {
        // Defaults play both sides; callers pass (true, false) for right only and (false) for left
        // only.
        if (_isRight)
        {
            waterEffectDatas[(int)EffectType.STROKE_RIGHT].sprashEffect.Play();
            waterEffectDatas[(int)EffectType.STROKE_RIGHT].swimEffect.Play();
        }

        if (_isLeft)
        {
            waterEffectDatas[(int)EffectType.STROKE_LEFT].sprashEffect.Play();
            waterEffectDatas[(int)EffectType.STROKE_LEFT].swimEffect.Play();
        }
    }

    /// <summary>
    /// 水入れのエフェクト再生
    /// </summary>
    private void PlayEffectWaterEntry(bool _isRight = true, bool _isLeft = true)
    {
        // Same side flags as the stroke effect, with the water-entry sets.
        if (_isRight)
        {
            waterEffectDatas[(int)EffectType.WATER_ENTRY_RIGHT].sprashEffect.Play();
            waterEffectDatas[(int)EffectType.WATER_ENTRY_RIGHT].swimEffect.Play();
        }

        if (_isLeft)
        {
            waterEffectDatas[(int)EffectType.WATER_ENTRY_LEFT].sprashEffect.Play();
            waterEffectDatas[(int)EffectType.WATER_ENTRY_LEFT].swimEffect.Play();
        }
    }

    /// <summary>
    /// キックのエフェクト終了
    /// </summary>
    private void EndEffectKick()
    {
        // Time is reset after stopping so the next Play begins the effect from its start.
        waterEffectDatas[(int)EffectType.KICK].sprashEffect.Stop();
        waterEffectDatas[(int)EffectType.KICK].swimEffect.Stop();
        waterEffectDatas[(int)EffectType.KICK].sprashEffect.time = 0f;
        waterEffectDatas[(int)EffectType.KICK].swimEffect.time = 0f;
    }

    /// <summary>
    /// ストロークのエフェクト終了
    /// </summary>
    private void EndEffectStroke()
    {
        // Both stroke sides are stopped and rewound together; entry effects are left alone.
        waterEffectDatas[(int)EffectType.STROKE_RIGHT].sprashEffect.Stop();
        waterEffectDatas[(int)EffectType.STROKE_RIGHT].swimEffect.Stop();
        waterEffectDatas[(int)EffectType.STROKE_LEFT].sprashEffect.Stop();
        waterEffectDatas[(int)EffectType.STROKE_LEFT].swimEffect.Stop();
        waterEffectDatas[(int)EffectType.STROKE_RIGHT].sprashEffect.time = 0f;
        waterEffectDatas[(int)EffectType.STROKE_RIGHT].swimEffect.time = 0f;
        waterEffectDatas[(int)EffectType.STROKE_LEFT].sprashEffect.time = 0f;
        waterEffectDatas[(int)EffectType.STROKE_LEFT].swimEffect.time = 0f;
    }

    /// <summary>
    /// すべてのエフェクト終了
    /// </summary>
    private void AllStopEffect()
    {
        // Called before most motion changes so kick and stroke particles from the previous motion
        // do not carry over.
        EndEffectKick();
        EndEffectStroke();
    }

    /// <summary>
    /// モーションのカウンターに関する
    /// </summary>
    private struct MotionCountDatas
    {
        public int underWaterNextCount;
        /// <summary>
        /// Dive phase, 0 to 3, advanced by SetCharaPlayAnimDive.
        /// </summary>
        public int diveNextCount;
        public int turnCount;
        /// <summary>
        /// Turn phase, 0 to 2, advanced by SetCharaPlayAnimTurn and cleared by
        /// SetCharaPlayAnimSwim.
        /// </summary>
        public int turnNextCount;
        public int relayDiveNextCount;
        /// <summary>
        /// Motion boundary counters within one swim loop, read by the swim branch of UpdateMethod.
        /// </summary>
        public int kickCount;
        public int strokeCount;
        /// <summary>
        /// Goal rotation leg: 0 for the facing turn next, 1 for the reaction next.
        /// </summary>
        public int goalCount;
        public int swimFreeCount;

        public void Init()
        {
            underWaterNextCount = diveNextCount = turnCount = turnNextCount = relayDiveNextCount = kickCount = strokeCount = goalCount = swimFreeCount = 0;
        }
    }

    //motionのstateに関するenum
    private enum CharacterState
    {
        /// <summary>
        /// UpdateMethod acts on DIVE, RELAY_DIVE, TURN, GOAL, RELAY_GOAL, GETUP, SWIM and
        /// STREAMLINE; the others only tick the motion.
        /// </summary>
        DIVE = 0,
        RELAY_DIVE,
        UNDER_WATER,
        SWIM,
        TURN,
        STREAMLINE,
        GOAL,
        RELAY_GOAL,
        GETUP,
        NONE,
        MAX,
    }

    private enum RelayDiveState
    {
        /// <summary>
        /// The first three are picked at random for relay dives, with MAX as the exclusive bound.
        /// </summary>
        DIVE_NORMAL,
        DIVE_ROLLING_ARMS,
        DIVE_GET_READY,
        MAX,
    }

    public enum GoalState
    {
        /// <summary>
        /// GOOD loops its reaction; COMMON and BAD play theirs with loop count 0; anything else
        /// shows the neutral pose.
        /// </summary>
        GOOD,
        COMMON,
        BAD,
        MAX,
    }

    private enum EffectType
    {
        /// <summary>
        /// Order must match the literal indices 1 to 4 in SetSwimEffectPos and the column order of
        /// the effect tables; MAX sizes both effect arrays at 5.
        /// </summary>
        KICK,
        STROKE_RIGHT,
        STROKE_LEFT,
        WATER_ENTRY_RIGHT,
        WATER_ENTRY_LEFT,
        MAX,
    }

    private struct RotSlerp
    {
        /// <summary>
        /// Euler endpoints blended by Vector3.Slerp; time is progress from 0 to 1, timeSpeed is
        /// progress per second, and isDoing gates the dive, turn and goal branches.
        /// </summary>
        public Vector3 startRot;
        public Vector3 endRot;
        public float time;
        public float timeSpeed;

        public bool isDoing;
    }

    private struct TurnData
    {
        public RotSlerp rotSlerp;

        public bool isRolling;
        public bool isKickWall;
        public bool isTurnEnd;
    }

    private struct FloatingSlerp
    {
        /// <summary>
        /// isFloat turns the bob on, isStreamline keeps it repeating, isSink picks the direction,
        /// and the two positions are the top and bottom heights of the bob.
        /// </summary>
        public bool isFloat;
        public bool isStreamline;
        public bool isSink;
        public float time;

        public Vector3 origenPos;
        public Vector3 endPos;
    }

    [System.Serializable]
    private struct MotionDives
    {
        /// <summary>
        /// Phases played in order by successive dive calls: wait, reserve, jump and water entry.
        /// </summary>
        [Header("待機モーション（いちについて）")] public SatMotion wait;
        [Header("ジャンプ直前（よーい）")] public SatMotion reserve;
        [Header("ジャンプ（どん）")] public SatMotion jump;
        [Header("着水")] public SatMotion waterEntry;
    }

    [System.Serializable]
    private struct MotionRelayDive
    {
        /// <summary>
        /// Relay variants provide only reserve and jump; wait and entry come from elsewhere.
        /// </summary>
        [Header("ジャンプ直前")] public SatMotion reserve;
        [Header("ジャンプ")] public SatMotion jump;
    }

    [System.Serializable]
    private struct MotionReactions
    {
        /// <summary>
        /// Selected by GoalState after the goal rotation finishes.
        /// </summary>
        public SatMotion goodMotion;
        public SatMotion commonMotion;
        public SatMotion badMotion;
    }

    [System.Serializable]
    private struct WaterEffectData
    {
        /// <summary>
        /// The anchor is positioned and rotated per stroke, and the two particle systems are played
        /// and stopped together.
        /// </summary>
        [Header("アンカー")] public Transform traAnchor;
        [Header("水しぶきエフェクト")] public ParticleSystem sprashEffect;
        [Header("泳いだ際に出るエフェクト")] public ParticleSystem swimEffect;
    }

    private struct WaterEffectMainData
    {
        /// <summary>
        /// Captured originals for one effect set, split by particle system and property.
        /// </summary>
        public WaterEffectMainOnlyData sprashEffectStartSpeed;
        public WaterEffectMainOnlyData swimEffectStartSpeed;

        public WaterEffectMainOnlyData sprashEffectEmission;
        public WaterEffectMainOnlyData swimEffectEmission;
    }

    private struct WaterEffectMainOnlyData
    {
        /// <summary>
        /// Snapshot of a MinMaxCurve's constants; each getter multiplies by the revision, so a
        /// captured constant of 4 with revision 0.5 yields 2.
        /// </summary>
        float constant;
        float constantMin;
        float constantMax;

        public WaterEffectMainOnlyData(ParticleSystem.MinMaxCurve _minmaxCurve)
        {
            constant = _minmaxCurve.constant;
            constantMin = _minmaxCurve.constantMin;
            constantMax = _minmaxCurve.constantMax;
        }

        public float GetConstant(float _revision)
        {
            return constant * _revision;
        }

        public float GetConstantMin(float _revision)
        {
            return constantMin * _revision;
        }

        public float GetConstantMax(float _revision)
        {
            return constantMax * _revision;
        }
    }

    /// <summary>
    /// Body transform that all rotations are applied to, supplied by InitMethod.
    /// </summary>
    Transform obj;
    int relayDive;
    /// <summary>
    /// Accumulated seconds since the last periodic short kick sound.
    /// </summary>
    float kickSoundTimer;
    float animPlaySpeed;
    float animPlaySpeedDevision;
    /// <summary>
    /// Pending speed, with 0 meaning none; committed at the next loop end.
    /// </summary>
    float animPlaySpeedChange;
    /// <summary>
    /// True when the current swim was started with loop count -1.
    /// </summary>
    bool isMotionLoop;
    /// <summary>
    /// Toggles which split breast clip plays next under water.
    /// </summary>
    bool isDivingBreast;
    bool isSePlayed;
    /// <summary>
    /// Current lane direction, toggled in turn phase 1 and used for rotations, goal facing and
    /// effect mirroring.
    /// </summary>
    bool isMoveFront;
    bool isPause;
    bool isEffectLoop;
    bool isLoopPlayStart;
    bool isPlaySound;
    MotionCountDatas motionCountDatas;
    CharacterState characterState;
    SatMotionPlay motionPlay;
    GameDataParams.SwimType swimType;
    RelayDiveState relayDiveState;
    GoalState goalState;
    RotSlerp diveRotSlerp;
    RotSlerp turnRotSlerp;
    RotSlerp goalRotSlerp;
    FloatingSlerp floatingSlerp;

    /// <summary>
    /// Index into the effect revision tables; the GaugeState property updates it and rescales the
    /// effects.
    /// </summary>
    TimingGauge.GaugeState gaugeState = TimingGauge.GaugeState.COMMON;
    /// <summary>
    /// Fixed at five entries matching EffectType; InitEffect fills them, so they are empty until it
    /// runs.
    /// </summary>
    WaterEffectData[] waterEffectDatas = new WaterEffectData[(int)EffectType.MAX];
    WaterEffectMainData[] waterEffectMainDatas = new WaterEffectMainData[(int)EffectType.MAX];
}
