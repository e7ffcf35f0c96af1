/*
 * Runs one player's timing gauge in two styles: in swimming mode a cursor sweeps between the gauge
 * ends and each tap is judged against impact and common zones laid out from a per-swim-type table,
 * while in diving mode each accepted button tap counts as an impact. InitMethod must run first,
 * because it clones the area, effect and afterimage objects that the rest of the code indexes
 * into. UpdateMethod then runs every frame: it moves the cursor and the area base, detects zones
 * passed without a tap, and counts down the CHANGING waits. Results go out through
 * GaugeStateCollBack and the character animation. Tapped sweeps re-anchor the zones from a table
 * of motion-synced positions.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// パフォーマンス時のTimingゲージの挙動を管理する
/// </summary>
public class TimingGauge : MonoBehaviour
{
    /// <summary>
    /// ゲージのエリアの最大数
    /// </summary>
    public const int MAX_GAUGE_AREA = 5;

    /// <summary>
    /// 連打用エフェクトの最大数
    /// </summary>
    private const int MAX_PUSH_EFFECT = 3;

    /// <summary>
    /// タッチ間隔
    /// </summary>
    public const float TOUCH_INTERVAL = 0.15f;

    /// <summary>
    /// タッチ間隔(潜水時)
    /// </summary>
    public const float TOUCH_INTERVAL_DIVING = 0.05f;

    /// <summary>
    /// 加速後のエリア戻し速度
    /// </summary>
    private const float AREA_MASS_MOVE_SPEED = 6.5f;

    /// <summary>
    /// カーソルの位置のZ座標用定数
    /// </summary>
    private const float CURSOR_LOCALPOS_Z = -25f;

    /// <summary>
    /// エフェクトの位置のZ座標用定数
    /// </summary>
    private const float EFFECT_LOCALPOS_Z = -40f;

    /// <summary>
    /// インパクトエリアサイズ
    /// </summary>
    private const float IMPACT_AREA_BASE_SIZE = 0.05f;

    /// <summary>
    /// ゲージ同期のゲージのサイズ
    /// </summary>
    private const float GAUGE_SYNC_SIZE = 0.45f;

    /// <summary>
    /// カーソルの残像用の残像タイマー補正値
    /// </summary>
    private const float CURSOR_AFTERIMAGE_TIME_REVISION = 1.0f;

    /// <summary>
    /// ミス判定になる余裕
    /// </summary>
    private const float MISS_MARGINE = 0.05f;

    /// <summary>
    /// ミスゲージ時のコモンエリアのサイズ
    /// </summary>
    private const float MISS_COMMON_AREA_SIZE = 0.1f;

    /// <summary>
    /// 潜水時の矢印の演出のサイズ
    /// </summary>
    private const float PUSH_ARROW_DOWN = 20f;

    /// <summary>
    /// 潜水時の矢印の演出のスピードの補正値
    /// </summary>
    private const float PUSH_ARROW_SPEED_REVISION = 2.0f;

    /// <summary>
    /// エフェクトのボリューム
    /// </summary>
    private const float EFFECT_VOLUME = 1.0f;

    /// <summary>
    /// ゲージの隙間のサイズ
    /// </summary>
    private const float GAUGE_BASE_EXCLUDED_SIZE = 30f;

    /// <summary>
    /// ゲージ状態のコールバック
    /// </summary>
    public delegate void GaugeStateCollBack(GaugeState _gaugeState, int _player, Vector3 _perfectPos, float _perfectRatio);

    /// <summary>
    /// エリア情報
    /// </summary>
    public struct AreaInfo
    {
        /// <summary>
        /// 未使用か
        /// </summary>
        private bool isUnuse;

        /// <summary>
        /// サイズ
        /// </summary>
        private float size;

        /// <summary>
        /// 共通サイズ
        /// </summary>
        private float commonSize;

        /// <summary>
        /// 位置
        /// </summary>
        private float posX;

        /// <summary>
        /// 共通エリアタイプ
        /// </summary>
        private CommonType commonType;

        /// <summary>
        /// 初期化
        /// </summary>
        public AreaInfo(bool _isUnuse, float _size, float _commonSize, float _posX, CommonType _commonType)
        {
            // Every length here is a fraction of the gauge's usable width, not a pixel value.
            // SetupArea multiplies size, commonSize and posX by gaugeSize and measures posX from
            // the gauge's left end, so a posX of 0.5 lands on the centre, and a size of 0.05 on a
            // 300-wide gauge gives a 15-wide impact zone.
            isUnuse = _isUnuse;
            posX = _posX;
            commonSize = _commonSize;
            size = _size;
            commonType = _commonType;
        }

        /// <summary>
        /// 使用の有無を取得
        /// </summary>
        /// <returns>使用の有無</returns>
        public bool GetUnuse()
        {
            // SetupArea stops laying out areas at the first slot that reports unused, and it hides
            // that slot and every later one, so the used entries of a row must come first.
            return isUnuse;
        }

        /// <summary>
        /// サイズを取得
        /// </summary>
        /// <returns>サイズ</returns>
        public float GetSize()
        {
            // A table size of 0 keeps the area and its common zone but hides the impact sprite.
            // SetupArea then leaves the area out of touchableNum, so one fewer tap is allowed per
            // sweep.
            return size;
        }

        /// <summary>
        /// 共通エリアのサイズを取得
        /// </summary>
        /// <returns>共通エリアのサイズ</returns>
        public float GetCommonSize()
        {
            return commonSize;
        }

        /// <summary>
        /// 位置を取得
        /// </summary>
        /// <returns>位置</returns>
        public float GetPosX()
        {
            return posX;
        }

        /// <summary>
        /// コモンエリアのタイプを取得
        /// </summary>
        /// <returns>タイプ</returns>
        public CommonType GetCommonType()
        {
            return commonType;
        }
    }

    /// <summary>
    /// エリア内データ
    /// </summary>
    private struct AreaData
    {
        /// <summary>
        /// エリア左端の位置
        /// </summary>
        public float leftEndNum;

        /// <summary>
        /// エリア右端の位置
        /// </summary>
        public float rightEndNum;

        /// <summary>
        /// エリア番号
        /// </summary>
        public int areaNum;

        /// <summary>
        /// 初期化
        /// </summary>
        public AreaData(float _leftEndNum, float _rightEndNum, int _areaNum = 0)
        {
            // Both ends are local X values, and the frame they are measured in depends on the list
            // that holds them. arrOrigenAreaPos holds them relative to an area's own centre, while
            // arrAreaPos, listAreaPos and areaLimitPos hold them relative to traAreaBase. areaNum
            // defaults to 0 and carries the owning area's index only in listAreaPos entries, where
            // SetGaugeState reads it.
            leftEndNum = _leftEndNum;
            rightEndNum = _rightEndNum;
            areaNum = _areaNum;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Reset()
        {
            leftEndNum = rightEndNum = 0f;
            areaNum = 0;
        }
    }

    /// <summary>
    /// 共通エリアの状態
    /// </summary>
    public enum CommonType
    {
        /// <summary>
        /// Besides naming the side or sides of an impact zone that carry a common zone, NONE and
        /// LEFT are cast to int and used as the column indices 0 and 1 into SWIM_COLOR and
        /// ALPHA_ONLY_CHANGE_COLOR. Reordering these values therefore changes the colours and fades
        /// picked there.
        /// </summary>
        NONE,
        LEFT,
        RIGHT,
        BOTH
    }

    /// <summary>
    /// カーソルの残像
    /// </summary>
    private struct CursorAfterimage
    {
        /// <summary>
        /// 使っているか
        /// </summary>
        public bool isUse;

        /// <summary>
        /// 既に生成しているか
        /// </summary>
        public bool isInstance;

        /// <summary>
        /// タイマー
        /// </summary>
        public float timer;

        /// <summary>
        /// カーソル用の残像画像
        /// </summary>
        public tk2dSlicedSprite tk2dCursorAfterimage;
    }

    /// <summary>
    /// カーソルのデータ
    /// </summary>
    private struct CursorData
    {
        /// <summary>
        /// 移動データ
        /// </summary>
        public MoveData moveData;

        /// <summary>
        /// 判定している最大値のエリア
        /// </summary>
        public int checkAreaNum;

        /// <summary>
        /// 判定した回数
        /// </summary>
        public int checkAreaCount;

        /// <summary>
        /// 右に進んでいるかどうか
        /// </summary>
        public bool isMoveRight;

        /// <summary>
        /// エリア内にいるか
        /// </summary>
        public bool isAreaIn;

        /// <summary>
        /// カーソルのベースとなるスケール
        /// </summary>
        public Vector3 origenScale;
    }

    /// <summary>
    /// エフェクトのデータ
    /// </summary>
    private struct EffectData
    {
        /// <summary>
        /// エフェクト
        /// </summary>
        public ParticleSystem effect;

        /// <summary>
        /// 使われているか
        /// </summary>
        public bool isUse;
    }

    /// <summary>
    /// エフェクトの使用中のデータ
    /// </summary>
    private struct EffectUseData
    {
        /// <summary>
        /// ゲージステータス番号
        /// </summary>
        public int gaugeStateNum;

        /// <summary>
        /// 数
        /// </summary>
        public int num;

        /// <summary>
        /// 使用中かどうか
        /// </summary>
        public bool isActive;
    }

    /// <summary>
    /// ゲージモード
    /// </summary>
    public enum GaugeMode
    {
        /// <summary>
        /// SetGaugeType treats MAX like SWIMMING and then stores SWIMMING or CHANGING, so MAX does
        /// not stay the current mode after that call. SetGaugeType's own logic enters CHANGING
        /// while post-dive waits are pending. Passing CHANGING directly matches no case, so it only
        /// stores the mode and resets the shared counters.
        /// </summary>
        SWIMMING,
        DIVING,
        CHANGING,
        MAX
    }

    /// <summary>
    /// ゲージのステータス
    /// </summary>
    public enum GaugeState
    {
        /// <summary>
        /// インパクトの状態
        /// </summary>
        IMPACT,

        /// <summary>
        /// コモンの状態
        /// </summary>
        COMMON,

        /// <summary>
        /// バッドの状態
        /// </summary>
        BAD,

        /// <summary>
        /// ミスの状態
        /// </summary>
        MISS,

        // 最大
        MAX
    }

    /// <summary>
    /// 移動を管理するデータ
    /// </summary>
    private struct MoveData
    {
        /// <summary>
        /// スタート座標
        /// </summary>
        public Vector3 startPos;

        /// <summary>
        /// エンド座標
        /// </summary>
        public Vector3 endPos;

        /// <summary>
        /// 移動時間
        /// </summary>
        public float speed;

        /// <summary>
        /// 時間管理用
        /// </summary>
        public float time;
    }

    /// <summary>
    /// 矢印を連打するデータ
    /// </summary>
    private struct PushArrowData
    {
        /// <summary>
        /// 移動データ
        /// </summary>
        public MoveData moveData;

        /// <summary>
        /// 使用してるか
        /// </summary>
        public bool isUse;

        /// <summary>
        /// 矢印
        /// </summary>
        public tk2dSprite tk2dPushArrow;
    }

    /// <summary>
    /// 追従の間隔ごとのデータ
    /// </summary>
    [System.Serializable]
    private struct SyncData
    {
        /// <summary>
        /// ターンした数
        /// </summary>
        public int numTurn;

        /// <summary>
        /// ゲージの位置
        /// </summary>
        public float syncPosX;

        /// <summary>
        /// ターンしたかどうか
        /// </summary>
        public bool isTurn;

        /// <summary>
        /// 右に進んでいるかどうか
        /// </summary>
        public bool isMoveRight;

        /// <summary>
        /// コピー
        /// </summary>
        /// <param name="_syncData">コピー元</param>
        public void Copy(SyncData _syncData)
        {
            // Copies all four fields one by one, overwriting this entry in place.
            numTurn = _syncData.numTurn;
            syncPosX = _syncData.syncPosX;
            isTurn = _syncData.isTurn;
            isMoveRight = _syncData.isMoveRight;
        }
    }

    /// <summary>
    /// ゲージの同期の基本データ
    /// </summary>
    private struct SyncBaseData
    {
        /// <summary>
        /// ターンした数
        /// </summary>
        public int numTurn;

        /// <summary>
        /// 現在の同期データの番号
        /// </summary>
        public int nowMotionNum;

        /// <summary>
        /// 右側で滑った回数
        /// </summary>
        public int gaugeNumSlipRight;

        /// <summary>
        /// 左側で滑った回数
        /// </summary>
        public int gaugeNumSlipLeft;

        /// <summary>
        /// カーソルが端から端まで移動する時間
        /// </summary>
        public float cursorTime;

        /// <summary>
        /// 同期用のゲージのサイズ
        /// </summary>
        public float syncGaugeSize;

        /// <summary>
        /// 同期用のゲージの半分のサイズ
        /// </summary>
        public float syncGaugeHalfSize;

        /// <summary>
        /// 泳ぎの動作の再生時間
        /// </summary>
        public float swimPlayTime;

        /// <summary>
        /// 動作一回分のゲージ上の移動量
        /// </summary>
        public float motionSize;

        /// <summary>
        /// エリアの基準位置
        /// </summary>
        public float anchorPosX;

        /// <summary>
        /// 同期用のゲージの右端
        /// </summary>
        public float limitSyncGaugeRight;

        /// <summary>
        /// 同期用のゲージの左端
        /// </summary>
        public float limitSyncGaugeLeft;

        /// <summary>
        /// 右に進んでいるかどうか
        /// </summary>
        public bool isMoveRight;
    }

    /// <summary>
    /// ゲージ全体で使用するデータ
    /// </summary>
    private struct TimingGaugeData
    {
        /// <summary>
        /// プレイヤー番号
        /// </summary>
        public int player;

        /// <summary>
        /// エリアの数
        /// </summary>
        public int areaNum;

        /// <summary>
        /// タッチできる数
        /// </summary>
        public int touchableNum;

        /// <summary>
        /// ランダム用の数
        /// </summary>
        public int randomNum;

        /// <summary>
        /// エフェクトの数
        /// </summary>
        public int effectNum;

        /// <summary>
        /// キャラ動作の再生速度
        /// </summary>
        public float charaPlayAnimSpeed;

        /// <summary>
        /// ゲージのサイズ
        /// </summary>
        public float gaugeSize;

        /// <summary>
        /// ゲージの半分のサイズ
        /// </summary>
        public float halfGaugeSize;

        /// <summary>
        /// コモンエリアのサイズ
        /// </summary>
        public float commonSize;

        /// <summary>
        /// ミス判定の余裕のサイズ
        /// </summary>
        public float missMargineSize;

        /// <summary>
        /// ゲージのサイズの補正
        /// </summary>
        public float gaugeSizeRevision;

        /// <summary>
        /// カーソルのスピードの補正
        /// </summary>
        public float cursorSpeedRevision;

        /// <summary>
        /// エリアの移動速度の補正
        /// </summary>
        public float areaMoveSpeedRevision;

        /// <summary>
        /// インパクトエリアのサイズの補正
        /// </summary>
        public float impactAreaSizeRevision;

        /// <summary>
        /// コモンエリアのサイズの補正
        /// </summary>
        public float commonAreaSizeRevision;

        /// <summary>
        /// ゲージ変更用のタイマー
        /// </summary>
        public float changeGaugeTimer;

        /// <summary>
        /// 潜水から泳ぎに戻るまでの待機時間
        /// </summary>
        public float changeWaitTime;

        /// <summary>
        /// 操作が再開されるまでの待機時間
        /// </summary>
        public float operationWaitTime;

        /// <summary>
        /// ゲージを止めているか
        /// </summary>
        public bool isGaugeStop;

        /// <summary>
        /// エリアで判定済みか
        /// </summary>
        public bool isAreasJudgment;

        /// <summary>
        /// 失敗したか
        /// </summary>
        public bool isFailure;

        /// <summary>
        /// ミスしたか
        /// </summary>
        public bool isMiss;

        /// <summary>
        /// 潜水時のモードを実行中か
        /// </summary>
        public bool isDivingModeDoing;

        /// <summary>
        /// ミスゲージ中か
        /// </summary>
        public bool isMissGauge;

        /// <summary>
        /// キャラ動作を変更するか
        /// </summary>
        public bool isChangeCharaPlayAnim;

        /// <summary>
        /// 矢印が戻る動作中か
        /// </summary>
        public bool isReturn;

        /// <summary>
        /// ゲージの元のサイズ
        /// </summary>
        public Vector2 oringeDimensions;

        /// <summary>
        /// 矢印の元の位置
        /// </summary>
        public Vector3 origenPushArrowPos;
    }

    /// <summary>
    /// タッチのデータ
    /// </summary>
    private struct TouchData
    {
        /// <summary>
        /// タッチした回数
        /// </summary>
        public int touchCount;

        /// <summary>
        /// タッチしたインパクトエリア
        /// </summary>
        public int touchImpactArea;

        /// <summary>
        /// タッチ間隔用のタイマー
        /// </summary>
        public float touchTimer;

        /// <summary>
        /// タッチしたか
        /// </summary>
        public bool isTouch;
    }

    /// <summary>
    /// エリア内データ
    /// </summary>
    private struct AreaInData
    {
        /// <summary>
        /// 存在しているかどうか
        /// </summary>
        public bool isExistence;

        /// <summary>
        /// インパクトエリア
        /// </summary>
        public GameObject objArea;

        /// <summary>
        /// インパクトエリア絵情報
        /// </summary>
        public tk2dSlicedSprite tk2dImpactArea;

        /// <summary>
        /// インパクトエリア絵情報
        /// </summary>
        public tk2dSlicedSprite tk2dCommonArea;
    }

    /// <summary>
    /// コモンエリアのサイズ
    /// </summary>
    public static readonly float[] COMMON_AREA_SIZE = new float[]
    {
        0.12f,
        0.165f,
        0.09f,
        0.12f,
    };

    /// <summary>
    /// エリア情報
    /// </summary>
    public static readonly AreaInfo[,] SWIM_AREA_INFO = new AreaInfo[,]
    {
        {
            new AreaInfo(false, 0.0f, COMMON_AREA_SIZE[3] * 0.25f, 0.3f, CommonType.BOTH),
            new AreaInfo(false, IMPACT_AREA_BASE_SIZE, COMMON_AREA_SIZE[0], 0.355f, CommonType.RIGHT),
            new AreaInfo(false, IMPACT_AREA_BASE_SIZE, COMMON_AREA_SIZE[0], 0.645f, CommonType.LEFT),
            new AreaInfo(false, 0.0f, COMMON_AREA_SIZE[3] * 0.25f, 0.7f, CommonType.BOTH),
            new AreaInfo(true, 0, 0, 0, CommonType.NONE),
        },
        {
            new AreaInfo(false, IMPACT_AREA_BASE_SIZE, COMMON_AREA_SIZE[1], 0.5f, CommonType.BOTH),
            new AreaInfo(true, 0, 0, 0, CommonType.NONE),
            new AreaInfo(true, 0, 0, 0, CommonType.NONE),
            new AreaInfo(true, 0, 0, 0, CommonType.NONE),
            new AreaInfo(true, 0, 0, 0, CommonType.NONE),
        },
        {
            new AreaInfo(false, IMPACT_AREA_BASE_SIZE, COMMON_AREA_SIZE[2], 0.36f, CommonType.LEFT),
            new AreaInfo(false, IMPACT_AREA_BASE_SIZE, COMMON_AREA_SIZE[2], 0.5f, CommonType.BOTH),
            new AreaInfo(false, IMPACT_AREA_BASE_SIZE, COMMON_AREA_SIZE[2], 0.64f, CommonType.RIGHT),
            new AreaInfo(true, 0, 0, 0, CommonType.NONE),
            new AreaInfo(true, 0, 0, 0, CommonType.NONE),
        },
        {
            new AreaInfo(false, IMPACT_AREA_BASE_SIZE, COMMON_AREA_SIZE[3], 0.355f, CommonType.BOTH),
            new AreaInfo(false, IMPACT_AREA_BASE_SIZE, COMMON_AREA_SIZE[3], 0.645f, CommonType.BOTH),
            new AreaInfo(true, 0, 0, 0, CommonType.NONE),
            new AreaInfo(true, 0, 0, 0, CommonType.NONE),
            new AreaInfo(true, 0, 0, 0, CommonType.NONE),
        },
    };

    /// <summary>
    /// カーソルのスピード
    /// </summary>
    public static readonly float[] CURSOR_SPEED = new float[]
    {
        0.3f,
        0.3f,
        0.3f,
        0.3f,
    };

    /// <summary>
    /// ミスゲージの時のエリア情報
    /// </summary>
    private static readonly AreaInfo[] MISS_SWIM_AREA_INFO = new AreaInfo[]
    {
        new AreaInfo(false, IMPACT_AREA_BASE_SIZE, MISS_COMMON_AREA_SIZE, 0.5f, CommonType.BOTH),
        new AreaInfo(true, 0, 0, 0, CommonType.NONE),
        new AreaInfo(true, 0, 0, 0, CommonType.NONE),
        new AreaInfo(true, 0, 0, 0, CommonType.NONE),
        new AreaInfo(true, 0, 0, 0, CommonType.NONE),
    };

    /// <summary>
    /// ゲージの色
    /// </summary>
    private static readonly Color[,] SWIM_COLOR = new Color[,]
    {
        //ASSLT
        {
            new Color(1.0f, 1.0f, 1.0f, 1.0f),
            new Color(1.0f, 0.85f, 0.0f, 1.0f),
            new Color(0.5f, 0.5f, 0.5f, 1.0f),
        },
        //FREE
        {
            new Color(1.0f, 1.0f, 1.0f, 1.0f),
            new Color(0f, 0.75f, 0f, 1.0f),
            new Color(0.5f, 0.5f, 0.5f, 1.0f),
        },
        //BACK
        {
            new Color(1.0f, 1.0f, 1.0f, 1.0f),
            new Color(1.0f, 0.0f, 0.0f, 1.0f),
            new Color(0.5f, 0.5f, 0.5f, 1.0f),
        },
        //FLY
        {
            new Color(1.0f, 1.0f, 1.0f, 1.0f),
            new Color(0.0f, 0.0f, 1.0f, 1.0f),
            new Color(0.5f, 0.5f, 0.5f, 1.0f),
        },

    };

    /// <summary>
    /// 残像のカラー
    /// </summary>
    private static readonly Color[] ALPHA_ONLY_CHANGE_COLOR = new Color[]
    {
        new Color(1, 1, 1, 1),
        new Color(1, 1, 1, 0)
    };

    /// <summary>
    /// ゲージの同期データの最大数
    /// </summary>
    private const int MAX_MOTION_SYNC_NUM = 10;

    /// <summary>
    /// カーソルの残像の最大個数
    /// </summary>
    private const int MAX_CURSOR_AFTERIMAGE = 5;

    /// <summary>
    /// エリア数に追加して用意するエフェクトの数
    /// </summary>
    private const int ADD_EFFECT = 1;

    /// <summary>
    /// ターンした時とターンしていないときの矢印の最大値
    /// </summary>
    private const int MAX_ARROW = 2;

    /// <summary>
    /// ゲージを揺らすときの最大回数
    /// </summary>
    private const int MAX_GAUGE_SLIP = 3;

    /// <summary>
    /// ゲージのステータスのコールバック
    /// </summary>
    private GaugeStateCollBack gaugeStateCollBack = null;

    #region <エリアベース>
    /// <summary>
    /// エリアベース
    /// </summary>
    [SerializeField, Header("エリアベース")]
    private Transform traAreaBase = null;
    #endregion

    #region <カーソル>
    /// <summary>
    /// カーソル
    /// </summary>
    [SerializeField, Header("カーソル")]
    private Transform traCursor = null;

    /// <summary>
    /// カーソルの画像
    /// </summary>
    [SerializeField, Header("カーソル画像情報")]
    private tk2dSprite tk2dCursor = null;
    #endregion

    #region <ゲージ>
    /// <summary>
    /// ゲージのベース
    /// </summary>
    [SerializeField, Header("TimingGaugeベース")]
    private tk2dSlicedSprite tk2dGaugeBase = null;
    #endregion

    #region <インパクトエリア>
    /// <summary>
    /// インパクトエリアのベース
    /// </summary>
    [SerializeField, Header("IMPACTエリア")]
    private tk2dSlicedSprite tk2dImpactArea = null;

    /// <summary>
    /// コモンエリアのベース
    /// </summary>
    [SerializeField, Header("COMMONエリア")]
    private tk2dSlicedSprite tk2dCommonArea = null;

    /// <summary>
    /// インパクトエリアとコモンエリアの元本
    /// </summary>
    [SerializeField, Header("エリアオブジェクト")]
    private GameObject objArea = null;
    #endregion

    #region <泳ぎのオブジェクト群>
    /// <summary>
    /// 泳ぎ用のオブジェクト
    /// </summary>
    [SerializeField, Header("泳ぎ用オブジェクト類"), Space(20)]
    private GameObject objSwimmingMode = null;

    /// <summary>
    /// 泳ぎ用のタッチ確認エリア
    /// </summary>
    [SerializeField, Header("泳ぎ用タッチ確認エリア")]
    private GameObject touchAreaSwimmingMode = null;
    #endregion

    #region <連打用オブジェクト群>
    /// <summary>
    /// 連打用のオブジェクト
    /// </summary>
    [SerializeField, Header("潜水時連打用オブジェクト類")]
    private GameObject objDivingMode = null;

    /// <summary>
    /// 潜水用のタッチ確認エリア
    /// </summary>
    [SerializeField, Header("潜水時連打用オブジェクト類")]
    private BoxCollider touchAreaDiving = null;

    /// <summary>
    /// 潜水用のテクスチャー
    /// </summary>
    [SerializeField, Header("潜水時連打用テクスチャ")]
    private tk2dSprite tk2dPushButton = null;

    /// <summary>
    /// 潜水用のテキスト
    /// </summary>
    [SerializeField, Header("潜水時連打用テキスト")]
    private tk2dSprite tk2dPushText = null;

    /// <summary>
    /// 潜水用の矢印
    /// </summary>
    [SerializeField, Header("潜水時連打用矢印")]
    private tk2dSprite tk2dPushArrow = null;
    #endregion

    #region <エフェクト>
    /// <summary>
    /// エフェクト生成用のアンカー
    /// </summary>
    [SerializeField, Header("エフェクト生成アンカー")]
    private Transform traEffectAnchor = null;

    /// <summary>
    /// エフェクト生成用のアンカー(潜水時)
    /// </summary>
    [SerializeField, Header("エフェクト生成アンカー（潜水時）")]
    private Transform traEffectPushAnchor = null;

    /// <summary>
    /// インパクトのエフェクト
    /// </summary>
    [SerializeField, Header("エフェクト"), Space(20)]
    private ParticleSystem effectImpact = null;

    /// <summary>
    /// コモンのエフェクト
    /// </summary>
    [SerializeField]
    private ParticleSystem effectCommon = null;

    /// <summary>
    /// バッドのエフェクト
    /// </summary>
    [SerializeField]
    private ParticleSystem effectBad = null;

    /// <summary>
    /// ミスのエフェクト
    /// </summary>
    [SerializeField]
    private ParticleSystem effectMiss = null;

    /// <summary>
    /// プッシュのエフェクト
    /// </summary>
    [SerializeField]
    private ParticleSystem effectPush = null;

    /// <summary>
    /// カーソルの残像の画像
    /// </summary>
    [SerializeField, Header("カーソル残像用画像")]
    private tk2dSlicedSprite tk2dCursorAfterimage = null;
    #endregion


    #region <タッチエリア>
    /// <summary>
    /// タッチエリアの配列
    /// </summary>
    [SerializeField, Header("タッチエリア")]
    private BoxCollider[] touchArea = null;
    #endregion

    #region <変数群>
    /// <summary>
    /// 現在のゲージモード
    /// </summary>
    private GaugeMode gaugeMode = GaugeMode.SWIMMING;

    /// <summary>
    /// ゲージの状態
    /// </summary>
    private GaugeState gaugeState;

    /// <summary>
    /// エリアリストを保存する用
    /// </summary>
    private List<AreaData> listAreaPos = new List<AreaData>();

    /// <summary>
    /// コモンかどうかのリスト
    /// </summary>
    private List<bool> listIsCommon = new List<bool>();

    /// <summary>
    /// エフェクトの使用中リスト
    /// </summary>
    private List<EffectUseData> listEffectUseData = new List<EffectUseData>();

    /// <summary>
    /// ゲージのエリアの入力した要素
    /// </summary>
    private AreaData[] arrAreaPos = new AreaData[MAX_GAUGE_AREA];

    /// <summary>
    /// ゲージのエリア一番最初の位置
    /// </summary>
    private AreaData[] arrOrigenAreaPos = new AreaData[MAX_GAUGE_AREA];

    /// <summary>
    /// 泳ぎの時のエリア情報
    /// </summary>
    private AreaInfo[] arrSwimAreaInfo = new AreaInfo[MAX_GAUGE_AREA];

    /// <summary>
    /// エリアのデータ
    /// </summary>
    private AreaInData[] arrAreaInData = new AreaInData[MAX_GAUGE_AREA];

    /// <summary>
    /// エフェクトのデータ
    /// </summary>
    private EffectData[,] arrEffectData = new EffectData[4, MAX_GAUGE_AREA];

    /// <summary>
    /// 連打のエフェクトのデータ
    /// </summary>
    private ParticleSystem[] arrEffectPush = new ParticleSystem[3];

    /// <summary>
    /// カーソルの残像のデータ
    /// </summary>
    private CursorAfterimage[] arrCursorAfterimage = new CursorAfterimage[MAX_CURSOR_AFTERIMAGE];

    /// <summary>
    /// ゲージの同期用のデータ
    /// </summary>
    private SyncData[] arrMotionSync = new SyncData[MAX_MOTION_SYNC_NUM];

    /// <summary>
    /// ゲージのタッチ認識外の演出の矢印用のデータ
    /// </summary>
    private MoveData[] arrPushArrowMoveData = new MoveData[MAX_ARROW];

    /// <summary>
    /// エリア内データ
    /// </summary>
    private AreaData objAreaPos = new AreaData();

    /// <summary>
    /// ゲージのエリア情報
    /// </summary>
    private AreaData areaLimitPos = new AreaData();

    /// <summary>
    /// ゲージの全体のサイズ
    /// </summary>
    private AreaData gaugeLimitPos = new AreaData();

    /// <summary>
    /// ゲーム全体で使用している内容のデータ
    /// </summary>
    private TimingGaugeData timingGaugeData = new TimingGaugeData();

    /// <summary>
    /// 泳ぎの種類
    /// </summary>
    private GameDataParams.SwimType swimType;

    /// <summary>
    /// カーソルのデータ
    /// </summary>
    private CursorData cursorMoveData = new CursorData();

    /// <summary>
    /// ゲージのエリアが移動する時のデータ
    /// </summary>
    private MoveData areaMoveData = new MoveData();

    /// <summary>
    /// キャラクター動作再生
    /// </summary>
    private CharacterPlayAnimation charaPlayAnimation = null;

    /// <summary>
    /// ゲージの動きを同期するための数値たち
    /// </summary>
    private SyncBaseData syncBaseData = new SyncBaseData();

    /// <summary>
    /// タッチ情報
    /// </summary>
    private TouchData touchData = new TouchData();
    #endregion

    /// <summary>
    /// 現在のTimingGaugeのモードを取得
    /// </summary>
    /// <returns>モード</returns>
    public GaugeMode nowGaugemode
    {
        // Read-only view of gaugeMode. While the post-dive waits run, it reports CHANGING rather
        // than SWIMMING.
        get
        {
            return gaugeMode;
        }
    }

    /// <summary>
    /// 現在のゲージのモードを判定
    /// </summary>
    /// <param name="_gaugeMode">ゲージモード</param>
    /// <returns>現在ゲージのモードが渡した値のとき、true そうでないならfalse</returns>
    public bool GetGaugeModeJudge(GaugeMode _gaugeMode)
    {
        // A plain equality test on the current mode, so asking for SWIMMING returns false during
        // the CHANGING wait that follows a dive.
        if (gaugeMode == _gaugeMode)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// キャラクターのデータをセット
    /// </summary>
    /// <param name="_swimType">泳法</param>
    /// <param name="_charaPlayAnim">キャラ再生アニメ情報</param>
    /// <param name="_cursorSpeedRevision">カーソルのスピードの補正(_cursorSpeedRevision * 0.03fすると調整しやすい)</param>
    public void SetCharaData(GameDataParams.SwimType _swimType, CharacterPlayAnimation _charaPlayAnim, float _cursorSpeedRevision)
    {
        // The revision is stored before SetGaugeType runs because the swimming branch there
        // multiplies it into the cursor speed. The rebuild also resets the cursor to the left end,
        // lays out the zones again and re-syncs the area base. Call this only after InitMethod,
        // which creates the area objects the rebuild touches.
        this.timingGaugeData.cursorSpeedRevision = _cursorSpeedRevision;
        this.charaPlayAnimation = _charaPlayAnim;
        this.swimType = _swimType;
        SetGaugeType(this.gaugeMode);
    }

    /// <summary>
    /// 泳法を変更
    /// </summary>
    /// <param name="_swimType">泳法</param>
    public void SetSwimType(GameDataParams.SwimType _swimType)
    {
        // Changing the swim type rebuilds through SetGaugeType in the current mode. In swimming
        // mode the zone row, colours, cursor speed entry and motion-sync timing therefore switch
        // together, and the cursor restarts from the left end.
        swimType = _swimType;
        SetGaugeType(gaugeMode);
    }

    /// <summary>
    /// ゲージのタイプをセット
    /// </summary>
    /// <param name="_gaugeMode">ゲージのモード</param>
    public void SetGaugeType(GaugeMode _gaugeMode)
    {
        // Stores the mode, then resets the cursor and touch counters shared with UpdateMethod
        // before building the visuals for that mode. Setting gaugeState to MAX marks that no tap
        // result is pending.
        gaugeMode = _gaugeMode;
        // ステータスをリセット
        gaugeState = GaugeState.MAX;
        cursorMoveData.isAreaIn = false;
        cursorMoveData.checkAreaNum = 0;
        cursorMoveData.moveData.time = 0f;
        touchData.touchCount = 0;
        touchData.touchTimer = 0f;

        // MAX falls into the swimming setup. CHANGING matches no case and leaves only the resets
        // above.
        switch (_gaugeMode)
        {
            case GaugeMode.SWIMMING:
            case GaugeMode.MAX:
                {
                    objSwimmingMode.SetActive(true);
                    objDivingMode.SetActive(false);

                    tk2dCursor.gameObject.SetActive(true);
                    traEffectAnchor.gameObject.SetActive(true);
                    traEffectPushAnchor.gameObject.SetActive(false);

                    // カーソルのスピードを設定
                    cursorMoveData.moveData.speed = CURSOR_SPEED[(int)swimType] * timingGaugeData.cursorSpeedRevision;

                    // SetGaugeSize must come before SetSwimGauge, SetupArea and the motion sync,
                    // because it derives gaugeSize, halfGaugeSize, missMargineSize and
                    // gaugeLimitPos, which all of them read. The cursor speed set just above is a
                    // fraction of a sweep per second: 0.3 × revision 1 gives one end-to-end sweep
                    // every 3.33 s at animation speed 1.
                    SetGaugeSize(timingGaugeData.gaugeSizeRevision);

                    SetSwimGauge(swimType, timingGaugeData.impactAreaSizeRevision, timingGaugeData.commonAreaSizeRevision);

                    // 右移動にする
                    SetRemoveCursor(true);

                    // 位置をリセット
                    traCursor.SetLocalPositionX(gaugeLimitPos.leftEndNum);
                    traCursor.SetLocalPositionZ(CURSOR_LOCALPOS_Z);
                    // The area base returns to zero before the layout, so SetAreaMove(true) below
                    // starts from the neutral position.
                    traAreaBase.localPosition = Vector3.zero;

                    areaMoveData.startPos = Vector3.zero;
                    areaMoveData.endPos = Vector3.zero;
                    areaMoveData.time = 0f;

                    // SetupArea sets areaNum and touchableNum. InitEffect uses them to size the
                    // effect pool, and SetAreaMove uses them to pick the last area, so SetupArea
                    // has to run before both.
                    SetupArea();

                    InitEffect();
                    AllStopEffectSwim();

                    // The first sync table starts from the left end moving right, matching the
                    // cursor that was just reset there. GetMotionSyncPosX(false) takes the entry
                    // after the first unturned rightward one as the anchor, and SetAreaMove(true)
                    // places the area base there at once instead of animating it.
                    InitMotionSync();
                    MakeMotionSync(gaugeLimitPos.leftEndNum, cursorMoveData.isMoveRight);
                    syncBaseData.anchorPosX = GetMotionSyncPosX(false);
                    SetAreaMove(true);

                    InitCursorAfterimage();

                    // Clears any animation switch still pending from a tap made before the
                    // rebuild.
                    timingGaugeData.isChangeCharaPlayAnim = false;

                    gaugeMode = GaugeMode.SWIMMING;

                    // EndGaugeDivingMode stores -1 for "no wait", so a value of 0 or more means a
                    // wait is pending and the gauge holds in CHANGING. On a freshly initialised
                    // component both waits are still 0. The first rebuild therefore also lands in
                    // CHANGING with the diving visuals shown, and UpdateMethod releases it on the
                    // first frame in which the character's loop has ended.
                    if (timingGaugeData.operationWaitTime >= 0)
                    {
                        gaugeMode = GaugeMode.CHANGING;
                    }

                    // While the change wait is pending, the diving objects and push-effect anchor
                    // stay visible over the freshly built swimming layout. UpdateMethod swaps the
                    // visuals back when this wait runs out.
                    if (timingGaugeData.changeWaitTime >= 0f)
                    {
                        objSwimmingMode.SetActive(false);
                        objDivingMode.SetActive(true);

                        tk2dCursor.gameObject.SetActive(false);
                        traEffectAnchor.gameObject.SetActive(false);
                        traEffectPushAnchor.gameObject.SetActive(true);

                        gaugeMode = GaugeMode.CHANGING;
                    }
                    break;
                }
            // The diving branch only switches visuals and stops the push effects; the cursor and
            // swim zones are left as they were. The push button stays inert, with its collider off
            // and isDivingModeDoing false, until StartGaugeDivingMode is called.
            case GaugeMode.DIVING:
                {
                    traEffectAnchor.gameObject.SetActive(false);

                    objSwimmingMode.SetActive(false);
                    objDivingMode.SetActive(true);
                    traEffectPushAnchor.gameObject.SetActive(true);

                    SetGaugeSize(timingGaugeData.gaugeSizeRevision);

                    StopEffectPush();

                    tk2dPushText.gameObject.SetActive(false);
                    tk2dPushArrow.gameObject.SetActive(false);
                    timingGaugeData.isDivingModeDoing = false;
                    touchAreaDiving.enabled = false;
                    gaugeMode = GaugeMode.DIVING;
                    break;
                }
        }
    }

    /// <summary>
    /// ゲージのステータスをリセット
    /// </summary>
    /// <param name="_isMiss">ミスか</param>
    private void ResetGauge(bool _isMiss)
    {
        // Called at the end of a sweep, right after SetRemoveCursor has flipped the direction. The
        // gauge is resized first because both layouts read gaugeSize and gaugeLimitPos.
        SetGaugeSize(timingGaugeData.gaugeSizeRevision);
        // The miss path swaps in the single centred miss zone. It starts the sync table from the
        // gauge end the cursor is leaving: the left end when it now moves right, otherwise the
        // right end. MakeMotionSync clears touchData.isTouch, which is why a sweep that both
        // missed and was tapped stays in the miss layout.
        if (_isMiss)
        {
            SetMissGauge();
            SetupAreaMiss();
            InitMotionSync();
            if (cursorMoveData.isMoveRight)
            {
                MakeMotionSync(-timingGaugeData.halfGaugeSize, true);
            }
            else
            {
                MakeMotionSync(timingGaugeData.halfGaugeSize, false);
            }
            syncBaseData.anchorPosX = GetMotionSyncPosX(false);
            SetAreaMove(false);
            timingGaugeData.isMissGauge = true;
            timingGaugeData.isMiss = false;
        }
        else
        {
            // This path is taken after a tapped sweep on the miss gauge. The swim row is rebuilt,
            // and the sync table restarts from the entry GetMotionSyncPosX last selected,
            // continuing in that entry's direction.
            SetSwimGauge(swimType, timingGaugeData.impactAreaSizeRevision, timingGaugeData.commonAreaSizeRevision);
            SetupArea();
            InitMotionSync();
            MakeMotionSync(arrMotionSync[syncBaseData.nowMotionNum].syncPosX, arrMotionSync[syncBaseData.nowMotionNum].isMoveRight);
            syncBaseData.anchorPosX = GetMotionSyncPosX(false);
            SetAreaMove(false);
            timingGaugeData.isMissGauge = false;
        }
    }

    /// <summary>
    /// 泳ぎ中のタイミングゲージの設定を変更
    /// </summary>
    /// <param name="_impactAreaSizeRevision">インパクトエリアのサイズの補正</param>
    /// <param name="_commonAreaSizeRevision">コモンエリアのサイズの補正</param>
    /// <param name="_areaMoveSpeedRevision">エリアの移動速度の補正(未使用)</param>
    /// <param name="_gaugeSizeRevision">ゲージのサイズの補正</param>
    private void SetGaugeSwimmingRevision(float _impactAreaSizeRevision = 1.0f, float _commonAreaSizeRevision = 1.0f, float _areaMoveSpeedRevision = 1.0f, float _gaugeSizeRevision = 1.0f)
    {
        // Stores the four revisions in timingGaugeData and rebuilds in the current mode.
        // SetGaugeType reads the gauge-size, impact and common revisions from there, and
        // ResetGauge reuses them later, so they persist until this method is called again.
        timingGaugeData.areaMoveSpeedRevision = _areaMoveSpeedRevision;
        timingGaugeData.gaugeSizeRevision = _gaugeSizeRevision;
        timingGaugeData.impactAreaSizeRevision = _impactAreaSizeRevision;
        timingGaugeData.commonAreaSizeRevision = _commonAreaSizeRevision;

        SetGaugeType(this.gaugeMode);
    }

    /// <summary>
    /// 現在のゲージと次のエリアの距離から、カーソルがインパクトエリアに当たった時の新しいルール判定Perfectを割り出す
    /// </summary>
    /// <param name="_isLocal">オブジェクトに対するローカルのポジションが欲しいときにTrue</param>
    /// <returns>パフォーマンスのための対象のスライダーまでの座標地点</returns>
    public Vector3 ResultPerfectPosition(bool _isLocal = false)
    {
        // Gives the centre of the area at checkAreaNum, which SetGaugeState sets to the tapped
        // impact zone just before calling. Local mode adds the area's local offset to the base's
        // local position; world mode adds the same local offset to the base's world position.
        if (_isLocal)
        {
            return traAreaBase.localPosition + arrAreaInData[cursorMoveData.checkAreaNum].objArea.transform.localPosition;
        }
        else
        {
            return traAreaBase.position + arrAreaInData[cursorMoveData.checkAreaNum].objArea.transform.localPosition;
        }
    }

    /// <summary>
    /// 現在のゲージから、カーソルがインパクトエリアに当たった時の新しいルール判定Perfectを割り出す
    /// </summary>
    /// <returns>パフォーマンスのための対象のスライダーまでの比率</returns>
    private float ResultPerfectRatio()
    {
        // Returns how far the cursor sits into the tapped impact zone, measured per half. Adding
        // halfGaugeSize to both values leaves their difference unchanged. Take a 20-wide zone
        // (half 10) centred at 50. Cursor 47 gives 47 − 50 + 10 = 7, a ratio of 0.7. Cursor 55
        // gives 15, which is at least 10, so it becomes 5 and the ratio is 0.5.
        float _cursorPosX = traCursor.localPosition.x; //カーソルのローカル値
        float _zeroPosX = arrAreaInData[cursorMoveData.checkAreaNum].objArea.transform.localPosition.x + traAreaBase.localPosition.x; //ゲージの中心値
        float _perfectAreaHalfSize = arrAreaInData[cursorMoveData.checkAreaNum].tk2dImpactArea.dimensions.x * 0.5f;

        //中心点をそろえるために中心から始まる
        _zeroPosX += timingGaugeData.halfGaugeSize;
        _cursorPosX += timingGaugeData.halfGaugeSize;

        // ゲージ位置0 = ゲージ左端なので、エリアと同じ値にしておく必要がある

        //現在のパーフェクトラインまでの距離が何％あるか割り出す
        _cursorPosX -= _zeroPosX - _perfectAreaHalfSize;

        // The right half restarts from 0, so the exact centre gives 0 and the right edge gives 1.
        // The left edge also gives 0.
        if (_cursorPosX >= _perfectAreaHalfSize)
        {
            _cursorPosX -= _perfectAreaHalfSize;
        }

        return _cursorPosX / _perfectAreaHalfSize;
    }

    /// <summary>
    /// カーソルのスピードを変更
    /// </summary>
    /// <param name="_cursorSpeedRevision">変更後のカーソルのスピード</param>
    public void SetCursorSpeedRevision(float _cursorSpeedRevision)
    {
        // Updates the speed immediately, along with the cursorTime used by the sync math. A
        // revision of 0 stops the cursor and makes cursorTime infinite. motionSize is not
        // recomputed here: InitMotionSync recomputes it, and MakeMotionSync does so only when the
        // swim play time has changed.
        timingGaugeData.cursorSpeedRevision = _cursorSpeedRevision;

        // カーソルのスピードを設定
        cursorMoveData.moveData.speed = CURSOR_SPEED[(int)swimType] * timingGaugeData.cursorSpeedRevision;
        syncBaseData.cursorTime = 1f / cursorMoveData.moveData.speed;
    }

    /// <summary>
    /// ゲージを動かさないようにする
    /// </summary>
    public void SetGaugeGoal()
    {
        // Sets a flag that makes UpdateMethod return at its first line, which freezes the cursor,
        // the area glide, effects and countdowns. Only InitMethod clears it.
        timingGaugeData.isGaugeStop = true;
    }

    /// <summary>
    /// 潜水時のモードを開始
    /// </summary>
    public void StartGaugeDivingMode()
    {
        // Shows the push text and arrow and enables the diving touch collider. UpdateMethod's
        // DIVING branch does nothing until isDivingModeDoing is set here.
        tk2dPushText.gameObject.SetActive(true);
        tk2dPushArrow.gameObject.SetActive(true);
        touchAreaDiving.enabled = timingGaugeData.isDivingModeDoing = true;
    }

    /// <summary>
    /// 潜水時のモード終了
    /// </summary>
    /// <param name="_changeWaitTime">潜水から泳ぎに戻るまでの待機時間</param>
    /// <param name="_operationWaitTime">操作が再開されるまでの待機時間</param>
    public void EndGaugeDivingMode(float _changeWaitTime = 0.0f, float _operationWaitTime = 0.0f)
    {
        // Stores the two waits for the next SetGaugeType call in swimming mode, turning 0 into -1
        // so that no wait skips CHANGING. The mode stays DIVING, and with isDivingModeDoing
        // cleared the DIVING update returns early until the caller rebuilds. For example, (0.5f,
        // 1f) keeps the diving visuals for 0.5 s after that rebuild, then starts the 1 s operation
        // wait.
        timingGaugeData.changeWaitTime = _changeWaitTime;
        timingGaugeData.operationWaitTime = _operationWaitTime;

        if (_changeWaitTime == 0f)
        {
            timingGaugeData.changeWaitTime = -1;
        }

        if (_operationWaitTime == 0f)
        {
            timingGaugeData.operationWaitTime = -1;
        }

        tk2dPushText.gameObject.SetActive(false);
        touchAreaDiving.enabled = timingGaugeData.isDivingModeDoing = false;
        StopEffectPush();
    }

    /// <summary>
    /// TimingGaugeの初期化
    /// </summary>
    /// <param name="_player">プレイヤー番号</param>
    /// <param name="_collBack">ゲージのコールバック</param>
    /// <param name="_swimType">泳法または泳法以外が使用できる列挙子</param>
    /// <param name="_gaugeMode">ゲージのモード</param>
    /// <param name="_charaPlayAnim">キャラ再生アニメ情報</param>
    /// <param name="_cursorSpeedRevision">カーソルのスピードの補正(_cursorSpeedRevision * 0.03fすると調整しやすい)</param>
    /// <param name="_isMulti">マルチのゲージか</param>
    public void InitMethod(int _player, GaugeStateCollBack _collBack, GameDataParams.SwimType _swimType = GameDataParams.SwimType.FREE, GaugeMode _gaugeMode = GaugeMode.SWIMMING, CharacterPlayAnimation _charaPlayAnim = null, float _cursorSpeedRevision = 1.0f, bool _isMulti = false)
    {
        // Call this once before UpdateMethod; the order of its steps matters. The original sprite
        // sizes are captured before SetGaugeSize scales from them. The area objects are cloned
        // before any layout. charaPlayAnimation is assigned before the first rebuild, because the
        // swimming branch asks it for the swim play time.
        timingGaugeData.player = _player;
        this.swimType = _swimType;
        this.gaugeStateCollBack = _collBack;
        this.gaugeMode = _gaugeMode;
        this.timingGaugeData.cursorSpeedRevision = _cursorSpeedRevision;
        this.touchData.touchTimer = 0f;
        this.timingGaugeData.areaNum = timingGaugeData.effectNum = this.timingGaugeData.touchableNum = 0;
        this.timingGaugeData.oringeDimensions = this.tk2dGaugeBase.dimensions;
        this.cursorMoveData.origenScale = this.tk2dCursor.scale;
        this.timingGaugeData.isFailure = false;
        this.timingGaugeData.isGaugeStop = false;
        // SetGaugeSize(1) gives gaugeLimitPos real values, so the cursor can be placed at the left
        // end below.
        SetGaugeSize(1.0f);
        // Clones MAX_GAUGE_AREA area holders under traAreaBase, each with its own impact and
        // common sprite. The serialized templates are then hidden, so only the clones are drawn.
        for (int i = 0; i < MAX_GAUGE_AREA; i++)
        {
            arrAreaInData[i].objArea = Instantiate(objArea, traAreaBase);
            arrAreaInData[i].tk2dImpactArea = Instantiate(tk2dImpactArea, arrAreaInData[i].objArea.transform);
            arrAreaInData[i].tk2dCommonArea = Instantiate(tk2dCommonArea, arrAreaInData[i].objArea.transform);
            arrAreaInData[i].isExistence = true;
        }
        objArea.SetActive(false);
        tk2dImpactArea.gameObject.SetActive(false);
        tk2dCommonArea.gameObject.SetActive(false);

        // ステータスを左に初期化
        tk2dCursor.gameObject.SetActive(true);
        SetRemoveCursor(true);
        traCursor.SetLocalPositionX(gaugeLimitPos.leftEndNum);
        traCursor.SetLocalPositionZ(CURSOR_LOCALPOS_Z);
        timingGaugeData.randomNum = 0;
        InitEffectPush();
        InitCursorAfterimage();

        InitPushArrow();
        // This must be set before the rebuilds below. In swimming mode they call
        // charaPlayAnimation for the swim play time, so a null value here throws there.
        this.charaPlayAnimation = _charaPlayAnim;
        timingGaugeData.origenPushArrowPos = tk2dPushArrow.transform.localPosition;

        // Each of these three calls ends in SetGaugeType, so the layout is rebuilt with unit
        // revisions and the chosen swim type in the requested mode.
        SetGaugeSwimmingRevision(1.0f, 1.0f, 1.0f, 1.0f);

        SetSwimType(this.swimType);

        SetGaugeType(this.gaugeMode);

        // マルチ時のみの追加処理！
        if (_isMulti == true)
        {
            // プレイヤー１用のみ計算が違う
            if (_player == 0)
            {
                // For player 0 in multiplayer, each touch collider's centre moves down by half its
                // height. The shift is written to the serialized colliders themselves.
                for (int playerMultiIndex = 0; playerMultiIndex < touchArea.Length; playerMultiIndex++)
                {
                    Vector3 tempVect = touchArea[playerMultiIndex].center;
                    tempVect.y -= touchArea[playerMultiIndex].size.y * 0.5f;
                    touchArea[playerMultiIndex].center = tempVect;
                }
            }
        }
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    public void UpdateMethod()
    {
        if (timingGaugeData.isGaugeStop) return;

        // モードによって処理を分ける
        switch (gaugeMode)
        {
            case GaugeMode.CHANGING:
                // During the change wait the visuals stay in diving form. When the countdown goes
                // below zero they swap to swimming, and -1 is stored so this block runs only once.
                // The break leaves the whole switch, so the operation countdown below does not
                // advance while the change wait is still running.
                if (timingGaugeData.changeWaitTime >= 0)
                {
                    timingGaugeData.changeWaitTime -= Time.deltaTime;
                    if (timingGaugeData.changeWaitTime >= 0)
                    {
                        break;
                    }

                    objSwimmingMode.SetActive(true);
                    tk2dCursor.gameObject.SetActive(true);
                    traEffectAnchor.gameObject.SetActive(true);

                    objDivingMode.SetActive(false);
                    traEffectPushAnchor.gameObject.SetActive(false);

                    AllStopEffectSwim();
                    timingGaugeData.changeWaitTime = -1;
                    touchData.touchTimer = 0.0f;
                }

                // 即無効にするしたいとき(なでなで演出後など向け)はoperationWaitTime = -999で大丈夫
                if (timingGaugeData.operationWaitTime != -999)
                {
                    // A wait of -1 is already below zero, so the return to SWIMMING happens on the
                    // first frame in which the character loop has ended. The touch timer is zeroed
                    // at that point, so the 0.15 s tap interval counts from that moment.
                    timingGaugeData.operationWaitTime -= Time.deltaTime;
                    if (timingGaugeData.operationWaitTime < 0 && charaPlayAnimation.IsLoopEnd)
                    {
                        timingGaugeData.operationWaitTime = -999;
                        this.gaugeMode = GaugeMode.SWIMMING;
                        touchData.touchTimer = 0.0f;
                    }
                }
                break;

            //泳ぎモードの時の更新処理
            case GaugeMode.SWIMMING:
                // Effects and afterimages are advanced first, so finished ones are released before
                // a new tap can claim a slot.
                UpdateEffect();
                UpdateCursorAfterimage();

                // タッチして、アクションを起こす
                touchData.touchTimer += Time.deltaTime;
                // A tap is accepted only when at least TOUCH_INTERVAL (0.15 s) has passed since
                // the last accepted tap, fewer taps than touchableNum have been made this sweep,
                // and no miss is pending. For example, a row with two impact zones allows two taps
                // per sweep; a third tap in the same sweep is ignored.
                if (SingletonCustom<TouchManager>.Instance.CheckTouchFlgEitherFinger(TouchManager.TOUCH_TYPE.DOWN, touchAreaSwimmingMode.gameObject)
                    && timingGaugeData.touchableNum > touchData.touchCount
                    && touchData.touchTimer >= TOUCH_INTERVAL
                    && !timingGaugeData.isGaugeStop
                    && !timingGaugeData.isMiss)
                {
                    touchData.touchTimer = 0.0f;
                    this.touchData.touchCount++;
                    this.touchData.isTouch = true;

                    // The afterimage marks where the cursor was when tapped and fades out over
                    // about 1 s.
                    SetCursorAfterimage(traCursor.localPosition);

                    timingGaugeData.isChangeCharaPlayAnim = true;

                    // 現在位置からステータスをセット
                    SetGaugeState();
                }

                // キャラ動作再生をパフォーマンスステータスに変更
                if (timingGaugeData.isChangeCharaPlayAnim && charaPlayAnimation.IsLoopEnd)
                {
                    // Once the character's current loop has ended, the swim animation starts only
                    // when the cursor has reached or passed the area base's X in its travel
                    // direction. The flag then clears, so each tap triggers one switch.
                    if ((traCursor.localPosition.x >= traAreaBase.localPosition.x && cursorMoveData.isMoveRight)
                        || (traCursor.localPosition.x < traAreaBase.localPosition.x && !cursorMoveData.isMoveRight))
                    {
                        charaPlayAnimation.SetCharaPlayAnimSwim(-1);
                        timingGaugeData.isChangeCharaPlayAnim = false;
                    }
                }

                // キャラ動作再生をストリームラインステータスに変更
                if (gaugeState == GaugeState.MISS && charaPlayAnimation.IsLoopEnd)
                {
                    charaPlayAnimation.SetCharaPlayAnimStreamline();
                }

                // カーソルの移動を更新
                cursorMoveData.moveData.time += Time.deltaTime * (cursorMoveData.moveData.speed * charaPlayAnimation.AnimPlaySpeed);
                // The sweep clock is scaled by the character's animation speed, so the cursor
                // speeds up and slows down with the stroke. Speed 0.3 with AnimPlaySpeed 1.5 gives
                // 0.45 per second, a sweep in about 2.2 s. Vector3.Lerp clamps its parameter, so
                // an overshooting frame leaves the cursor exactly on the end.
                traCursor.localPosition = Vector3.Lerp(cursorMoveData.moveData.startPos, cursorMoveData.moveData.endPos, cursorMoveData.moveData.time);

                // At the end of a sweep the direction flips, and SetRemoveCursor sets the clock
                // back to zero. Per-sweep bookkeeping follows. A pending miss switches to the miss
                // layout, a tap re-anchors the zones, and the miss, failure and judgment flags are
                // cleared for the next sweep.
                if (cursorMoveData.moveData.time >= 1f)
                {
                    cursorMoveData.moveData.time = cursorMoveData.moveData.time - 1;
                    // 移動方向で処理を変更
                    if (cursorMoveData.isMoveRight)
                    {
                        touchData.touchCount = 0;
                        SetRemoveCursor(false);

                        // 現在のゲージのステータスを判定
                        if (timingGaugeData.isMiss)
                        {
                            ResetGauge(true);
                            // SetRemoveCursor set checkAreaNum from the old areaNum before
                            // ResetGauge changed the layout, so the start index is recomputed for
                            // the new area count.
                            SetRemoveCursorCheckAreaNum();
                        }
                        // A tap made while the miss layout is showing restores the normal zones.
                        // Otherwise the sync table is rebuilt from the last chosen entry,
                        // GetMotionSyncPosX(true) picks the next anchor from entries that follow a
                        // turn, and the area base then glides to it.
                        if (touchData.isTouch)
                        {
                            if (timingGaugeData.isMissGauge)
                            {
                                ResetGauge(false);
                                SetRemoveCursorCheckAreaNum();
                            }
                            else
                            {
                                MakeMotionSync(arrMotionSync[syncBaseData.nowMotionNum].syncPosX, arrMotionSync[syncBaseData.nowMotionNum].isMoveRight);
                                syncBaseData.anchorPosX = GetMotionSyncPosX(true);
                                SetAreaMove(false);
                            }
                            touchData.isTouch = false;
                        }

                        // The isFailure flag from a BAD tap and the isAreasJudgment flag from a
                        // hit only excuse zones in the sweep where they happened, so both are
                        // cleared here.
                        timingGaugeData.isMiss = timingGaugeData.isFailure = timingGaugeData.isAreasJudgment = false;
                    }
                    else
                    {
                        // The same bookkeeping for the end of a leftward sweep; the next sweep
                        // moves right from area index 0.
                        touchData.touchCount = 0;
                        SetRemoveCursor(true);

                        // 現在のゲージのステータスを判定
                        if (timingGaugeData.isMiss)
                        {
                            ResetGauge(true);
                            SetRemoveCursorCheckAreaNum();
                        }
                        if (touchData.isTouch)
                        {
                            if (timingGaugeData.isMissGauge)
                            {
                                ResetGauge(false);
                                SetRemoveCursorCheckAreaNum();
                            }
                            else
                            {
                                MakeMotionSync(arrMotionSync[syncBaseData.nowMotionNum].syncPosX, arrMotionSync[syncBaseData.nowMotionNum].isMoveRight);
                                syncBaseData.anchorPosX = GetMotionSyncPosX(true);
                                SetAreaMove(false);
                            }
                            touchData.isTouch = false;
                        }

                        timingGaugeData.isMiss = timingGaugeData.isFailure = timingGaugeData.isAreasJudgment = false;
                    }
                }

                // ゲージのエリアを動かす更新を実行
                if (areaMoveData.time < 1f)
                {
                    // With AREA_MASS_MOVE_SPEED at 6.5, the glide lasts about 0.15 s. After each
                    // step the group is clamped so its outermost zone edge stays missMargineSize
                    // inside the gauge ends, which ends the glide early. Example: with half gauge
                    // 150 and margin 15, a left edge at −160 is shifted by 25 to −135.
                    areaMoveData.time += Time.deltaTime * AREA_MASS_MOVE_SPEED;
                    traAreaBase.localPosition = Vector3.Lerp(areaMoveData.startPos, areaMoveData.endPos, areaMoveData.time);

                    if (areaLimitPos.leftEndNum + traAreaBase.localPosition.x <= gaugeLimitPos.leftEndNum + timingGaugeData.missMargineSize)
                    {
                        traAreaBase.SetLocalPositionX(traAreaBase.localPosition.x + ((gaugeLimitPos.leftEndNum + timingGaugeData.missMargineSize) - (areaLimitPos.leftEndNum + traAreaBase.localPosition.x)));
                        areaMoveData.time = 1f;
                    }
                    if (areaLimitPos.rightEndNum + traAreaBase.localPosition.x >= gaugeLimitPos.rightEndNum - timingGaugeData.missMargineSize)
                    {
                        traAreaBase.SetLocalPositionX(traAreaBase.localPosition.x + ((gaugeLimitPos.rightEndNum - timingGaugeData.missMargineSize) - (areaLimitPos.rightEndNum + traAreaBase.localPosition.x)));
                        areaMoveData.time = 1f;
                    }
                }

                // ゲージのステータスを更新
                if (cursorMoveData.isMoveRight)
                {
                    if (cursorMoveData.isAreaIn)
                    {
                        // The cursor has left the current area past its right end plus the miss
                        // margin. The area counts as handled if it was hit, if a BAD tap happened,
                        // or if more taps were made than this area's index; with one tap made,
                        // checkAreaCount 1 exceeds index 0. Otherwise a MISS is reported and its
                        // effect and sound play. isMiss then blocks taps until the sweep ends.
                        if (arrAreaPos[cursorMoveData.checkAreaNum].rightEndNum + traAreaBase.localPosition.x + timingGaugeData.missMargineSize <= traCursor.localPosition.x)
                        {
                            // The index test keeps the lookahead at checkAreaNum + 1 within the
                            // laid-out areas. The edges are compared after truncation to int, so
                            // edges within the same whole unit count as adjoining, and the next
                            // area takes over without any judgment.
                            if (cursorMoveData.checkAreaNum != timingGaugeData.areaNum - 1 && (int)arrAreaPos[cursorMoveData.checkAreaNum].rightEndNum == (int)arrAreaPos[cursorMoveData.checkAreaNum + 1].leftEndNum)
                            {
                                cursorMoveData.checkAreaNum++;
                            }
                            else
                            {
                                if (timingGaugeData.isAreasJudgment || timingGaugeData.isFailure || cursorMoveData.checkAreaCount > cursorMoveData.checkAreaNum)
                                {
                                    cursorMoveData.checkAreaNum++;
                                    cursorMoveData.isAreaIn = false;
                                    timingGaugeData.isFailure = false;
                                    // The return ends UpdateMethod for this frame once the area
                                    // has been accepted.
                                    return;
                                }
                                else
                                {
                                    gaugeStateCollBack(GaugeState.MISS, timingGaugeData.player, Vector3.zero, 0.0f);
                                    cursorMoveData.checkAreaNum++;
                                    cursorMoveData.isAreaIn = false;
                                    SetEffectPosition(GaugeState.MISS);
                                    timingGaugeData.isMiss = true;
                                    SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GAUGE_MISS, false, 0, 1f, 1f);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Entry into the next area. The checkAreaNum < areaNum guard stops the
                        // checks once the last area has been passed. A judgment still set from a
                        // previous area is cleared on entry, so it cannot excuse this one.
                        if (cursorMoveData.checkAreaNum < timingGaugeData.areaNum && arrAreaPos[cursorMoveData.checkAreaNum].leftEndNum + traAreaBase.localPosition.x <= traCursor.localPosition.x)
                        {
                            cursorMoveData.isAreaIn = true;
                            if (timingGaugeData.isAreasJudgment)
                            {
                                timingGaugeData.isAreasJudgment = false;
                                return;
                            }
                        }
                    }
                }
                else
                {
                    if (cursorMoveData.isAreaIn)
                    {
                        // Mirror of the rightward check for leftward sweeps. The exit point is
                        // past the left end minus the margin, and the adjoining test looks at the
                        // previous area. The count test is reversed because checkAreaCount runs
                        // down from areaNum − 1 with each tap.
                        if (arrAreaPos[cursorMoveData.checkAreaNum].leftEndNum + traAreaBase.localPosition.x - timingGaugeData.missMargineSize >= traCursor.localPosition.x)
                        {
                            if (cursorMoveData.checkAreaNum != 0 && (int)arrAreaPos[cursorMoveData.checkAreaNum].leftEndNum == (int)arrAreaPos[cursorMoveData.checkAreaNum - 1].rightEndNum)
                            {
                                cursorMoveData.checkAreaNum--;
                            }
                            else
                            {
                                if (timingGaugeData.isAreasJudgment || timingGaugeData.isFailure || cursorMoveData.checkAreaCount < cursorMoveData.checkAreaNum)
                                {
                                    cursorMoveData.checkAreaNum--;
                                    cursorMoveData.isAreaIn = false;
                                    timingGaugeData.isFailure = false;
                                    return;
                                }
                                else
                                {
                                    gaugeStateCollBack(GaugeState.MISS, timingGaugeData.player, Vector3.zero, 0.0f);
                                    cursorMoveData.checkAreaNum--;
                                    cursorMoveData.isAreaIn = false;
                                    SetEffectPosition(GaugeState.MISS);
                                    timingGaugeData.isMiss = true;
                                    SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GAUGE_MISS, false, 0, 1f, 1f);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Leftward entry. The checkAreaNum >= 0 guard stops the checks after the
                        // first area has been passed, and a leftover judgment is cleared just as
                        // in the rightward case.
                        if (cursorMoveData.checkAreaNum >= 0 && arrAreaPos[cursorMoveData.checkAreaNum].rightEndNum + traAreaBase.localPosition.x >= traCursor.localPosition.x)
                        {
                            cursorMoveData.isAreaIn = true;
                            if (timingGaugeData.isAreasJudgment)
                            {
                                timingGaugeData.isAreasJudgment = false;
                                return;
                            }
                        }
                    }
                }

                break;

            //潜水モードの時の更新処理
            case GaugeMode.DIVING:
                {
                    // Nothing runs, not even the arrow animation, until StartGaugeDivingMode sets
                    // this flag.
                    if (!timingGaugeData.isDivingModeDoing) return;

                    // 連打の矢印の更新を実行
                    UpdatePushArrow();

                    touchData.touchTimer += Time.deltaTime;
                    // Taps on the push button are limited to one per TOUCH_INTERVAL_DIVING (0.05
                    // s), so at most about 20 per second. Each accepted tap is reported as IMPACT
                    // with a zero position and ratio, and it hides the arrow hint.
                    if (SingletonCustom<TouchManager>.Instance.CheckTouchFlgEitherFinger(TouchManager.TOUCH_TYPE.DOWN, tk2dPushButton.gameObject)
                        && touchData.touchTimer >= TOUCH_INTERVAL_DIVING)
                    {
                        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SWIM_BUTTON, false, 0, 1f, 1f);

                        tk2dPushArrow.gameObject.SetActive(false);
                        gaugeStateCollBack(GaugeState.IMPACT, timingGaugeData.player, Vector3.zero, 0.0f);

                        touchData.touchTimer = 0.0f;

                        // エフェクトの再生を行う
                        for (int i = 0; i < MAX_PUSH_EFFECT; i++)
                        {
                            // The first of the three push effects that is not emitting restarts at
                            // this object's world X. If all three are busy, the tap plays no
                            // effect.
                            if (!arrEffectPush[i].isEmitting)
                            {
                                arrEffectPush[i].transform.SetPositionX(base.transform.position.x);
                                arrEffectPush[i].time = 0f;
                                arrEffectPush[i].Play();
                                break;
                            }
                        }
                    }
                    break;
                }

            default:
                break;
        }
    }

    /// <summary>
    /// 連打の矢印の演出を初期化
    /// </summary>
    private void InitPushArrow()
    {
        // Sets up the two legs of an endless bob. Entry 0 runs from the origin down
        // PUSH_ARROW_DOWN (20) units, and entry 1 runs from there back up to the origin. At speed
        // 2 each leg takes 0.5 s.
        timingGaugeData.origenPushArrowPos = tk2dPushArrow.transform.localPosition;

        arrPushArrowMoveData[0].startPos = arrPushArrowMoveData[1].startPos = arrPushArrowMoveData[0].endPos = arrPushArrowMoveData[1].endPos = timingGaugeData.origenPushArrowPos;

        arrPushArrowMoveData[0].endPos.y = arrPushArrowMoveData[1].startPos.y = timingGaugeData.origenPushArrowPos.y - PUSH_ARROW_DOWN;

        arrPushArrowMoveData[0].time = arrPushArrowMoveData[1].time = 0.0f;
        arrPushArrowMoveData[0].speed = arrPushArrowMoveData[1].speed = PUSH_ARROW_SPEED_REVISION;
    }

    /// <summary>
    /// 連打の矢印の演出を更新
    /// </summary>
    private void UpdatePushArrow()
    {
        // isReturn selects the leg: true plays entry 0 (downward) and false plays entry 1
        // (upward). Each completed leg resets its clock and flips the flag. The flag starts false,
        // so the first frame places the arrow near the lower point before it rises.
        if (timingGaugeData.isReturn)
        {
            arrPushArrowMoveData[0].time += Time.deltaTime * arrPushArrowMoveData[0].speed;

            tk2dPushArrow.transform.localPosition = Vector3.Lerp(arrPushArrowMoveData[0].startPos, arrPushArrowMoveData[0].endPos, arrPushArrowMoveData[0].time);
            if (arrPushArrowMoveData[0].time >= 1f)
            {
                arrPushArrowMoveData[0].time = 0.0f;
                timingGaugeData.isReturn = false;
            }
        }
        else
        {
            arrPushArrowMoveData[1].time += Time.deltaTime * arrPushArrowMoveData[1].speed;

            tk2dPushArrow.transform.localPosition = Vector3.Lerp(arrPushArrowMoveData[1].startPos, arrPushArrowMoveData[1].endPos, arrPushArrowMoveData[1].time);
            if (arrPushArrowMoveData[1].time >= 1f)
            {
                arrPushArrowMoveData[1].time = 0.0f;
                timingGaugeData.isReturn = true;
            }
        }
    }

    /// <summary>
    /// カーソルをデフォルト値で動かす方向を指定して取り除く
    /// </summary>
    /// <param name="_isRight">右に動かすか</param>
    private void SetRemoveCursor(bool _isRight)
    {
        // Sets up a full sweep from one gauge end to the other, keeping the cursor's current Y and
        // the fixed Z. The area index and tap counter start at the first area for rightward sweeps
        // and at areaNum − 1 for leftward ones, which is −1 before any layout has set areaNum.
        cursorMoveData.moveData.time = 0f;
        cursorMoveData.isAreaIn = false;
        if (_isRight)
        {
            cursorMoveData.checkAreaNum = cursorMoveData.checkAreaCount = 0;
            cursorMoveData.moveData.startPos = new Vector3(gaugeLimitPos.leftEndNum, traCursor.localPosition.y, CURSOR_LOCALPOS_Z);
            cursorMoveData.moveData.endPos = new Vector3(gaugeLimitPos.rightEndNum, traCursor.localPosition.y, CURSOR_LOCALPOS_Z);
            cursorMoveData.isMoveRight = true;
        }
        else
        {
            cursorMoveData.checkAreaNum = cursorMoveData.checkAreaCount = timingGaugeData.areaNum - 1;
            cursorMoveData.moveData.startPos = new Vector3(gaugeLimitPos.rightEndNum, traCursor.localPosition.y, CURSOR_LOCALPOS_Z);
            cursorMoveData.moveData.endPos = new Vector3(gaugeLimitPos.leftEndNum, traCursor.localPosition.y, CURSOR_LOCALPOS_Z);
            cursorMoveData.isMoveRight = false;
        }
    }

    /// <summary>
    /// カーソルがゲージの端で予防線を引く
    /// </summary>
    private void SetRemoveCursorCheckAreaNum()
    {
        // Re-derives the start index from the current direction and areaNum after ResetGauge has
        // changed the number of areas.
        if (cursorMoveData.isMoveRight)
        {
            cursorMoveData.checkAreaNum = cursorMoveData.checkAreaCount = 0;
        }
        else
        {
            cursorMoveData.checkAreaNum = cursorMoveData.checkAreaCount = timingGaugeData.areaNum - 1;
        }
    }

    /// <summary>
    /// ゲージの同期用のデータを初期化
    /// </summary>
    private void InitMotionSync()
    {
        // motionSize is how far the cursor moves along the gauge during one swim motion. Example:
        // a 1 s motion, speed 0.3 (cursorTime 3.33 s) and gaugeSize 300 give 1 / 3.33 × 300 = 90
        // units. The sync gauge is 45% of the gauge, or 135 units, so its limits are ±67.5.
        syncBaseData.swimPlayTime = charaPlayAnimation.GetCharaPlayAnimSwimPlayTime(swimType);
        syncBaseData.syncGaugeSize = timingGaugeData.gaugeSize * GAUGE_SYNC_SIZE;
        syncBaseData.syncGaugeHalfSize = syncBaseData.syncGaugeSize * 0.5f;
        syncBaseData.cursorTime = 1f / cursorMoveData.moveData.speed;
        syncBaseData.motionSize = (syncBaseData.swimPlayTime / syncBaseData.cursorTime) * timingGaugeData.gaugeSize;

        syncBaseData.limitSyncGaugeRight = syncBaseData.syncGaugeHalfSize;
        syncBaseData.limitSyncGaugeLeft = -syncBaseData.syncGaugeHalfSize;
        syncBaseData.gaugeNumSlipRight = syncBaseData.gaugeNumSlipLeft = 0;
    }

    /// <summary>
    /// ゲージの同期を開始するための最初のデータを作る
    /// </summary>
    /// <param name="_target">同期位置</param>
    /// <param name="_isMoveRight">同期対象の進行方向</param>
    private void MakeMotionSync(float _target, bool _isMoveRight)
    {
        // Predicts where the cursor will be after each of the next MAX_MOTION_SYNC_NUM motions,
        // starting from _target. Each step moves motionSize in the current direction, reflects off
        // the gauge ends and flips direction when it does. Timing values are refreshed only when
        // the animation reports a different swim play time. Example with half 150 and motionSize
        // 90: a target of 100 moving right becomes 190, which reflects to 110 moving left.
        float syncPosX = _target;

        // 最初のデータを格納
        if (syncBaseData.swimPlayTime != charaPlayAnimation.GetCharaPlayAnimSwimPlayTime(swimType))
        {
            syncBaseData.swimPlayTime = charaPlayAnimation.GetCharaPlayAnimSwimPlayTime(swimType);
            syncBaseData.cursorTime = 1f / cursorMoveData.moveData.speed;
            syncBaseData.motionSize = (syncBaseData.swimPlayTime / syncBaseData.cursorTime) * timingGaugeData.gaugeSize;
        }
        syncBaseData.isMoveRight = _isMoveRight;
        syncBaseData.numTurn = 0;
        arrMotionSync[0].isTurn = false;
        arrMotionSync[0].numTurn = 0;
        if (syncBaseData.isMoveRight)
        {
            arrMotionSync[0].isMoveRight = true;
            arrMotionSync[0].syncPosX = syncPosX + syncBaseData.motionSize;

            if (arrMotionSync[0].syncPosX >= gaugeLimitPos.rightEndNum)
            {
                syncBaseData.numTurn++;
                arrMotionSync[0].syncPosX = (timingGaugeData.halfGaugeSize) - (arrMotionSync[0].syncPosX - timingGaugeData.halfGaugeSize);
                arrMotionSync[0].numTurn = syncBaseData.numTurn;
                arrMotionSync[0].isTurn = true;
                syncBaseData.isMoveRight = arrMotionSync[0].isMoveRight = false;
            }
        }
        else
        {
            arrMotionSync[0].isMoveRight = false;
            arrMotionSync[0].syncPosX = syncPosX - syncBaseData.motionSize;

            if (arrMotionSync[0].syncPosX <= gaugeLimitPos.leftEndNum)
            {
                syncBaseData.numTurn++;
                // This reflects the overshoot back off the left end. For example, with half 150,
                // a target of -170 becomes -130 and the direction flips to right.
                arrMotionSync[0].syncPosX = (-timingGaugeData.halfGaugeSize) - (arrMotionSync[0].syncPosX + timingGaugeData.halfGaugeSize);
                arrMotionSync[0].numTurn = syncBaseData.numTurn;
                arrMotionSync[0].isTurn = true;
                syncBaseData.isMoveRight = arrMotionSync[0].isMoveRight = true;
            }
        }

        // 残りのデータを格納
        for (int i = 1; i < MAX_MOTION_SYNC_NUM; i++)
        {
            arrMotionSync[i].numTurn = syncBaseData.numTurn;
            arrMotionSync[i].isTurn = false;
            if (syncBaseData.isMoveRight)
            {
                arrMotionSync[i].syncPosX = arrMotionSync[i - 1].syncPosX + syncBaseData.motionSize;
                arrMotionSync[i].isMoveRight = true;

                // ゲージ限界まで来たら折り返す
                MakeSyncDoTurn(i);
            }
            else
            {
                arrMotionSync[i].syncPosX = arrMotionSync[i - 1].syncPosX - syncBaseData.motionSize;
                arrMotionSync[i].isMoveRight = false;

                // ゲージ限界まで来たら折り返す
                MakeSyncDoTurn(i);
            }
        }

        // 同期できたと判定
        touchData.isTouch = false;
    }

    /// <summary>
    /// 折り返し動作を行う
    /// </summary>
    /// <param name="_nowNum">現在の保管場所</param>
    /// <returns>折り返したか</returns>
    private bool MakeSyncDoTurn(int _nowNum)
    {
        // Reflects at most once per call: a right overshoot x becomes 2 × half − x, and a left
        // overshoot becomes −2 × half − x. With half 150 and step 90, an entry at −70 moving left
        // gives −160, which reflects to −140 moving right. Each turn increments numTurn and marks
        // the entry, which is how GetMotionSyncPosX tells turned entries from unturned ones.
        if (syncBaseData.isMoveRight)
        {
            if (arrMotionSync[_nowNum].syncPosX > gaugeLimitPos.rightEndNum)
            {
                syncBaseData.numTurn++;
                arrMotionSync[_nowNum].syncPosX = (timingGaugeData.halfGaugeSize) - (arrMotionSync[_nowNum].syncPosX - timingGaugeData.halfGaugeSize);
                arrMotionSync[_nowNum].isTurn = true;
                syncBaseData.isMoveRight = arrMotionSync[_nowNum].isMoveRight = false;
                arrMotionSync[_nowNum].numTurn = syncBaseData.numTurn;
                return true;
            }
        }
        else
        {
            if (arrMotionSync[_nowNum].syncPosX < gaugeLimitPos.leftEndNum)
            {
                syncBaseData.numTurn++;
                arrMotionSync[_nowNum].syncPosX = -(timingGaugeData.halfGaugeSize + (arrMotionSync[_nowNum].syncPosX + timingGaugeData.halfGaugeSize));
                arrMotionSync[_nowNum].isTurn = true;
                syncBaseData.isMoveRight = arrMotionSync[_nowNum].isMoveRight = true;
                arrMotionSync[_nowNum].numTurn = syncBaseData.numTurn;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 同期データから位置を返す
    /// </summary>
    /// <param name="_isTurn">ターンしたかどうか</param>
    /// <returns>ゲージ上のX位置</returns>
    public float GetMotionSyncPosX(bool _isTurn = true)
    {
        // Finds the first entry whose turn flag equals _isTurn and whose direction matches the
        // cursor's, then uses the entry after it. A match in the last slot is used itself, and no
        // match falls back to entry 0. With a 50% chance it may slip one entry further if that
        // entry's X is at most 100 (rightward) or above −100 (leftward). After more than
        // MAX_GAUGE_SLIP slips on one side, the counter resets and that slip is skipped.
        syncBaseData.nowMotionNum = 0;
        for (int i = 0; i < MAX_MOTION_SYNC_NUM; i++)
        {
            if (arrMotionSync[i].isTurn == _isTurn && arrMotionSync[i].isMoveRight == cursorMoveData.isMoveRight)
            {
                if (i + 1 < MAX_MOTION_SYNC_NUM)
                {
                    syncBaseData.nowMotionNum = i + 1;
                    if (GetHalf())
                    {
                        if (arrMotionSync[i].isMoveRight)
                        {
                            if (syncBaseData.gaugeNumSlipRight > MAX_GAUGE_SLIP)
                            {
                                syncBaseData.gaugeNumSlipRight = 0; //滑った回数の初期化
                                break;
                            }

                            if (syncBaseData.nowMotionNum + 1 < MAX_MOTION_SYNC_NUM && arrMotionSync[syncBaseData.nowMotionNum + 1].syncPosX <= 100.0f)
                            {
                                //滑った回数を増やして、IDを進める。
                                syncBaseData.gaugeNumSlipRight++;
                                syncBaseData.nowMotionNum++;
                            }
                            break;
                        }
                        else
                        {
                            if (syncBaseData.gaugeNumSlipLeft > MAX_GAUGE_SLIP)
                            {
                                syncBaseData.gaugeNumSlipLeft = 0; //滑った回数の初期化
                                break;
                            }

                            if (syncBaseData.nowMotionNum + 1 < MAX_MOTION_SYNC_NUM && arrMotionSync[syncBaseData.nowMotionNum + 1].syncPosX > -100.0f)
                            {
                                //滑った回数を増やして、IDを進める。
                                syncBaseData.gaugeNumSlipLeft++;
                                syncBaseData.nowMotionNum++;
                            }
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    syncBaseData.nowMotionNum = i;
                    break;
                }
            }
        }

        syncBaseData.isMoveRight = arrMotionSync[syncBaseData.nowMotionNum].isMoveRight;
        return arrMotionSync[syncBaseData.nowMotionNum].syncPosX;
    }

    /// <summary>
    /// 半分か判定
    /// </summary>
    /// <returns>半分ならTrue</returns>
    private bool GetHalf()
    {
        // Random.Range with int bounds excludes the upper bound, so this draws 0 or 1 and returns
        // true half the time.
        if (Random.Range(0, 2) == 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// エリアリストをセット
    /// </summary>
    private void SetupArea()
    {
        // Lays out the row in arrSwimAreaInfo and rebuilds the hit lists. Each used slot is placed
        // at posX × gaugeSize plus the left end; with gauge 300, posX 0.355 lands at 106.5 − 150 =
        // −43.5. areaNum counts the laid-out areas, and touchableNum counts those with a visible
        // impact sprite. Impact sprites take colour index 0 of the type's row, and common sprites
        // take index 1.
        float halfImpactAreaSize;
        bool isUnuse = false;
        timingGaugeData.touchableNum = timingGaugeData.areaNum = timingGaugeData.randomNum = 0;
        listAreaPos.Clear();
        listIsCommon.Clear();
        for (int i = 0; i < arrSwimAreaInfo.Length; i++)
        {
            // From the first unused slot onward, every remaining area holder is hidden; a slot
            // without a holder ends the layout.
            if (arrSwimAreaInfo[i].GetUnuse() || isUnuse)
            {
                isUnuse = true;
                if (arrAreaInData[i].isExistence)
                {
                    arrAreaInData[i].objArea.SetActive(false);
                }
                else if (!arrAreaInData[i].isExistence)
                {
                    // 未使用でかつ終了
                    return;
                }
            }
            else
            {
                timingGaugeData.areaNum++;
                arrAreaInData[i].objArea.SetActive(true);
                arrAreaInData[i].tk2dImpactArea.color = SWIM_COLOR[(int)swimType, (int)CommonType.NONE];
                arrAreaInData[i].tk2dCommonArea.color = SWIM_COLOR[(int)swimType, (int)CommonType.LEFT];

                arrAreaInData[i].objArea.transform.SetLocalPositionX(arrSwimAreaInfo[i].GetPosX() * timingGaugeData.gaugeSize + gaugeLimitPos.leftEndNum);
                // objAreaPos starts as the impact zone's extent around the area centre and is
                // widened below by the common zones.
                arrAreaInData[i].tk2dImpactArea.dimensions = new Vector2(arrSwimAreaInfo[i].GetSize() * timingGaugeData.gaugeSize, tk2dImpactArea.dimensions.y);
                objAreaPos.Reset();
                objAreaPos = new AreaData(-arrAreaInData[i].tk2dImpactArea.dimensions.x * 0.5f, arrAreaInData[i].tk2dImpactArea.dimensions.x * 0.5f);

                arrAreaInData[i].tk2dCommonArea.gameObject.SetActive(true);
                // Checks the unscaled table rather than arrSwimAreaInfo, so a nonzero base size
                // counts as touchable whatever the impact revision.
                if (SWIM_AREA_INFO[(int)swimType, i].GetSize() != 0)
                {
                    arrAreaInData[i].tk2dImpactArea.gameObject.SetActive(true);
                    timingGaugeData.touchableNum++;
                }
                else
                {
                    arrAreaInData[i].tk2dImpactArea.gameObject.SetActive(false);
                }

                switch (arrSwimAreaInfo[i].GetCommonType())
                {
                    case CommonType.NONE:
                        {
                            arrAreaInData[i].tk2dCommonArea.gameObject.SetActive(false);
                            break;
                        }
                    case CommonType.LEFT:
                        {
                            // LEFT places the common sprite flush against the impact zone's left
                            // edge and widens the extent leftward by the sprite's width.
                            arrAreaInData[i].tk2dCommonArea.dimensions = new Vector2(arrSwimAreaInfo[i].GetCommonSize() * timingGaugeData.gaugeSize, tk2dCommonArea.dimensions.y);
                            arrAreaInData[i].tk2dCommonArea.transform.SetLocalPositionX((arrSwimAreaInfo[i].GetCommonSize() * -0.5f) * timingGaugeData.gaugeSize + objAreaPos.leftEndNum);
                            objAreaPos.leftEndNum -= arrAreaInData[i].tk2dCommonArea.dimensions.x;
                            break;
                        }
                    case CommonType.RIGHT:
                        {
                            // RIGHT mirrors LEFT on the impact zone's right edge.
                            arrAreaInData[i].tk2dCommonArea.dimensions = new Vector2(arrSwimAreaInfo[i].GetCommonSize() * timingGaugeData.gaugeSize, tk2dCommonArea.dimensions.y);
                            arrAreaInData[i].tk2dCommonArea.transform.SetLocalPositionX((arrSwimAreaInfo[i].GetCommonSize() * 0.5f) * timingGaugeData.gaugeSize + objAreaPos.rightEndNum);
                            objAreaPos.rightEndNum += arrAreaInData[i].tk2dCommonArea.dimensions.x;
                            break;
                        }
                    case CommonType.BOTH:
                        {
                            //右か左かどちらかだとゲージの端に当たった時にパーフェクトエリアがずれるため、一つの物で処理を行う
                            arrAreaInData[i].tk2dCommonArea.dimensions = new Vector2((arrSwimAreaInfo[i].GetCommonSize() + arrSwimAreaInfo[i].GetCommonSize() + arrSwimAreaInfo[i].GetSize()) * timingGaugeData.gaugeSize, tk2dCommonArea.dimensions.y);
                            // BOTH uses one centred sprite that spans common, impact and common.
                            // With size 0.05, common 0.165 and gauge 300, the sprite is 0.38 × 300
                            // = 114 wide and the extent runs from −57 to 57 around the centre.
                            arrAreaInData[i].tk2dCommonArea.transform.SetLocalPositionX(0);
                            objAreaPos.rightEndNum += arrSwimAreaInfo[i].GetCommonSize() * timingGaugeData.gaugeSize;
                            objAreaPos.leftEndNum -= arrSwimAreaInfo[i].GetCommonSize() * timingGaugeData.gaugeSize;
                            break;
                        }
                }
                // arrOrigenAreaPos keeps the extent relative to the area centre. Adding the
                // centre's local X gives arrAreaPos in traAreaBase coordinates, the frame to which
                // the sweep checks add traAreaBase's X.
                arrOrigenAreaPos[i].leftEndNum = objAreaPos.leftEndNum;
                arrOrigenAreaPos[i].rightEndNum = objAreaPos.rightEndNum;
                objAreaPos.leftEndNum += arrAreaInData[i].objArea.transform.localPosition.x;
                objAreaPos.rightEndNum += arrAreaInData[i].objArea.transform.localPosition.x;
                arrAreaPos[i] = new AreaData(objAreaPos.leftEndNum, objAreaPos.rightEndNum);
                if (i == 0)
                {
                    // The first area seeds areaLimitPos, which then grows to the union of all
                    // extents. The clamp in UpdateMethod and SetAreaMove keeps that union inside
                    // the gauge.
                    areaLimitPos = new AreaData(arrAreaPos[i].leftEndNum, arrAreaPos[i].rightEndNum);
                }

                // A value equal to zero is rewritten as 0f, which turns a negative zero into a
                // positive one.
                if (arrAreaPos[i].rightEndNum == 0)
                {
                    arrAreaPos[i].rightEndNum = 0f;
                }


                if (arrAreaPos[i].leftEndNum == 0)
                {
                    arrAreaPos[i].leftEndNum = 0f;
                }

                if (areaLimitPos.leftEndNum > arrAreaPos[i].leftEndNum)
                {
                    areaLimitPos.leftEndNum = arrAreaPos[i].leftEndNum;
                }
                if (areaLimitPos.rightEndNum < arrAreaPos[i].rightEndNum)
                {
                    areaLimitPos.rightEndNum = arrAreaPos[i].rightEndNum;
                }

                //インパクトエリアのサイズを半分にして、足す
                halfImpactAreaSize = arrSwimAreaInfo[i].GetSize() * 0.5f;

                // The hit list gets the impact zone first: the centre ± half the impact width,
                // tagged with the area index. Each common zone follows, running from the extent's
                // outer edge inward by commonSize × gaugeSize, and listIsCommon is kept
                // index-aligned. SetGaugeState takes the first entry that contains the cursor. For
                // the 114-wide example, the entries are impact −7.5..7.5, left common −57..−7.5
                // and right common 7.5..57.
                objAreaPos.Reset();
                objAreaPos = new AreaData(arrAreaInData[i].objArea.transform.localPosition.x, arrAreaInData[i].objArea.transform.localPosition.x, i);
                objAreaPos.leftEndNum -= timingGaugeData.gaugeSize * halfImpactAreaSize;
                objAreaPos.rightEndNum += timingGaugeData.gaugeSize * halfImpactAreaSize;
                listAreaPos.Add(objAreaPos);
                listIsCommon.Add(false);

                // 共通エリア情報を追加
                if (arrSwimAreaInfo[i].GetCommonType() == CommonType.LEFT || arrSwimAreaInfo[i].GetCommonType() == CommonType.BOTH)
                {
                    objAreaPos = new AreaData(arrAreaPos[i].leftEndNum, arrAreaPos[i].leftEndNum, i);
                    objAreaPos.rightEndNum += timingGaugeData.gaugeSize * arrSwimAreaInfo[i].GetCommonSize();
                    listAreaPos.Add(objAreaPos);
                    listIsCommon.Add(true);
                }

                if (arrSwimAreaInfo[i].GetCommonType() == CommonType.RIGHT || arrSwimAreaInfo[i].GetCommonType() == CommonType.BOTH)
                {
                    objAreaPos = new AreaData(arrAreaPos[i].rightEndNum, arrAreaPos[i].rightEndNum, i);
                    objAreaPos.leftEndNum -= timingGaugeData.gaugeSize * arrSwimAreaInfo[i].GetCommonSize();
                    listAreaPos.Add(objAreaPos);
                    listIsCommon.Add(true);
                }
            }
        }
    }

    /// <summary>
    /// ミス時のエリアサイズを変更
    /// </summary>
    private void SetupAreaMiss()
    {
        // Applies the same layout as SetupArea to the miss row, except that every used slot counts
        // as touchable and its impact sprite is shown whatever its size. With the miss table and
        // gauge 300 this gives one centred area: impact −7.5..7.5, a 30-wide common zone on each
        // side, and an extent of −37.5..37.5.
        float halfImpactAreaSize;
        bool isUnuse = false;
        timingGaugeData.areaNum = timingGaugeData.touchableNum = timingGaugeData.randomNum = 0;
        listAreaPos.Clear();
        listIsCommon.Clear();
        for (int i = 0; i < arrSwimAreaInfo.Length; i++)
        {
            if (arrSwimAreaInfo[i].GetUnuse() || isUnuse)
            {
                isUnuse = true;
                if (arrAreaInData[i].isExistence)
                {
                    arrAreaInData[i].objArea.SetActive(false);
                }
                else if (!arrAreaInData[i].isExistence)
                {
                    // 未使用でかつ終了
                    return;
                }
            }
            else
            {
                timingGaugeData.areaNum++;
                timingGaugeData.touchableNum++;
                arrAreaInData[i].objArea.SetActive(true);
                arrAreaInData[i].tk2dImpactArea.gameObject.SetActive(true);
                arrAreaInData[i].tk2dCommonArea.gameObject.SetActive(true);
                arrAreaInData[i].tk2dImpactArea.color = SWIM_COLOR[(int)swimType, (int)CommonType.NONE];
                arrAreaInData[i].tk2dCommonArea.color = SWIM_COLOR[(int)swimType, (int)CommonType.LEFT];

                arrAreaInData[i].objArea.transform.SetLocalPositionX(arrSwimAreaInfo[i].GetPosX() * timingGaugeData.gaugeSize + gaugeLimitPos.leftEndNum);
                arrAreaInData[i].tk2dImpactArea.dimensions = new Vector2(arrSwimAreaInfo[i].GetSize() * timingGaugeData.gaugeSize, tk2dImpactArea.dimensions.y);
                objAreaPos.Reset();
                objAreaPos = new AreaData(-arrAreaInData[i].tk2dImpactArea.dimensions.x * 0.5f, arrAreaInData[i].tk2dImpactArea.dimensions.x * 0.5f);

                arrAreaInData[i].tk2dCommonArea.gameObject.SetActive(true);
                switch (arrSwimAreaInfo[i].GetCommonType())
                {
                    case CommonType.NONE:
                        {
                            arrAreaInData[i].tk2dCommonArea.gameObject.SetActive(false);
                            break;
                        }
                    case CommonType.LEFT:
                        {
                            arrAreaInData[i].tk2dCommonArea.dimensions = new Vector2(arrSwimAreaInfo[i].GetCommonSize() * timingGaugeData.gaugeSize, tk2dCommonArea.dimensions.y);
                            arrAreaInData[i].tk2dCommonArea.transform.SetLocalPositionX((arrSwimAreaInfo[i].GetCommonSize() * -0.5f) * timingGaugeData.gaugeSize + objAreaPos.leftEndNum);
                            objAreaPos.leftEndNum -= arrAreaInData[i].tk2dCommonArea.dimensions.x;
                            break;
                        }
                    case CommonType.RIGHT:
                        {
                            arrAreaInData[i].tk2dCommonArea.dimensions = new Vector2(arrSwimAreaInfo[i].GetCommonSize() * timingGaugeData.gaugeSize, tk2dCommonArea.dimensions.y);
                            arrAreaInData[i].tk2dCommonArea.transform.SetLocalPositionX((arrSwimAreaInfo[i].GetCommonSize() * 0.5f) * timingGaugeData.gaugeSize + objAreaPos.rightEndNum);
                            objAreaPos.rightEndNum += arrAreaInData[i].tk2dCommonArea.dimensions.x;
                            break;
                        }
                    case CommonType.BOTH:
                        {
                            //右か左かどちらかだとゲージの端に当たった時にパーフェクトエリアがずれるため、一つの物で処理を行う
                            arrAreaInData[i].tk2dCommonArea.dimensions = new Vector2((arrSwimAreaInfo[i].GetCommonSize() + arrSwimAreaInfo[i].GetCommonSize() + arrSwimAreaInfo[i].GetSize()) * timingGaugeData.gaugeSize, tk2dCommonArea.dimensions.y);
                            arrAreaInData[i].tk2dCommonArea.transform.SetLocalPositionX(0);
                            objAreaPos.rightEndNum += arrSwimAreaInfo[i].GetCommonSize() * timingGaugeData.gaugeSize;
                            objAreaPos.leftEndNum -= arrSwimAreaInfo[i].GetCommonSize() * timingGaugeData.gaugeSize;
                            break;
                        }
                }
                arrOrigenAreaPos[i].leftEndNum = objAreaPos.leftEndNum;
                arrOrigenAreaPos[i].rightEndNum = objAreaPos.rightEndNum;
                objAreaPos.leftEndNum += arrAreaInData[i].objArea.transform.localPosition.x;
                objAreaPos.rightEndNum += arrAreaInData[i].objArea.transform.localPosition.x;
                arrAreaPos[i] = new AreaData(objAreaPos.leftEndNum, objAreaPos.rightEndNum);
                if (i == 0)
                {
                    areaLimitPos = new AreaData(arrAreaPos[i].leftEndNum, arrAreaPos[i].rightEndNum);
                }

                if (arrAreaPos[i].rightEndNum == 0)
                {
                    arrAreaPos[i].rightEndNum = 0.0f;
                }


                if (arrAreaPos[i].leftEndNum == 0)
                {
                    arrAreaPos[i].leftEndNum = 0.0f;
                }

                if (areaLimitPos.leftEndNum > arrAreaPos[i].leftEndNum)
                {
                    areaLimitPos.leftEndNum = arrAreaPos[i].leftEndNum;
                }
                if (areaLimitPos.rightEndNum < arrAreaPos[i].rightEndNum)
                {
                    areaLimitPos.rightEndNum = arrAreaPos[i].rightEndNum;
                }

                //インパクトエリアのサイズを半分にして、足す
                halfImpactAreaSize = arrSwimAreaInfo[i].GetSize() * 0.5f;

                objAreaPos.Reset();
                objAreaPos = new AreaData(arrAreaInData[i].objArea.transform.localPosition.x, arrAreaInData[i].objArea.transform.localPosition.x, i);
                objAreaPos.leftEndNum -= timingGaugeData.gaugeSize * halfImpactAreaSize;
                objAreaPos.rightEndNum += timingGaugeData.gaugeSize * halfImpactAreaSize;
                listAreaPos.Add(objAreaPos);
                listIsCommon.Add(false);

                // 共通エリア情報を追加
                if (arrSwimAreaInfo[i].GetCommonType() == CommonType.LEFT || arrSwimAreaInfo[i].GetCommonType() == CommonType.BOTH)
                {
                    objAreaPos = new AreaData(arrAreaPos[i].leftEndNum, arrAreaPos[i].leftEndNum, i);
                    objAreaPos.rightEndNum += timingGaugeData.gaugeSize * arrSwimAreaInfo[i].GetCommonSize();
                    listAreaPos.Add(objAreaPos);
                    listIsCommon.Add(true);
                }

                if (arrSwimAreaInfo[i].GetCommonType() == CommonType.RIGHT || arrSwimAreaInfo[i].GetCommonType() == CommonType.BOTH)
                {
                    objAreaPos = new AreaData(arrAreaPos[i].rightEndNum, arrAreaPos[i].rightEndNum, i);
                    objAreaPos.leftEndNum -= timingGaugeData.gaugeSize * arrSwimAreaInfo[i].GetCommonSize();
                    listAreaPos.Add(objAreaPos);
                    listIsCommon.Add(true);
                }
            }
        }
    }

    /// <summary>
    /// ゲージの状態をセット
    /// </summary>
    private void SetGaugeState()
    {
        // Judges the tap at the cursor's current X. The result starts as BAD with isFailure set,
        // and the first hit-list entry containing the cursor decides. A common zone gives COMMON.
        // An impact zone gives IMPACT and moves checkAreaNum to that area, so the perfect position
        // and ratio refer to it. Either hit sets isAreasJudgment, so the area is not later counted
        // as missed.
        gaugeState = GaugeState.BAD;
        timingGaugeData.isFailure = true;
        for (int i = 0; i < listAreaPos.Count; i++)
        {
            if (listAreaPos[i].leftEndNum + traAreaBase.localPosition.x <= traCursor.localPosition.x &&
                listAreaPos[i].rightEndNum + traAreaBase.localPosition.x >= traCursor.localPosition.x)
            {
                if (listIsCommon[i])
                {
                    timingGaugeData.isAreasJudgment = true;
                    timingGaugeData.isFailure = false;
                    gaugeState = GaugeState.COMMON;
                    SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GAUGE_GOOD, false, 0, 1f, 1f);
                }
                else
                {
                    timingGaugeData.isAreasJudgment = true;
                    timingGaugeData.isFailure = false;
                    cursorMoveData.checkAreaNum = listAreaPos[i].areaNum;
                    gaugeState = GaugeState.IMPACT;
                    SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GAUGE_PERFECT, false, 0, 1f, 1f);
                }
                break;
            }
        }

        if (gaugeState == GaugeState.BAD)
        {
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GAUGE_BAD, false, 0, 1f, 1f);
        }

        SetEffectPosition(gaugeState);
        // checkAreaCount moves one step in the travel direction per tap. The exit checks in
        // UpdateMethod compare it with the area index to excuse areas that have already been
        // tapped for.
        if (cursorMoveData.isMoveRight)
        {
            cursorMoveData.checkAreaCount++;
        }
        else
        {
            cursorMoveData.checkAreaCount--;
        }

        charaPlayAnimation.GaugeState = gaugeState;

        // Only an IMPACT carries the perfect position and ratio; other results send zero values.
        // gaugeState returns to MAX afterwards, so it holds a result only during this call.
        if (gaugeState != GaugeState.IMPACT || timingGaugeData.isMiss)
        {
            gaugeStateCollBack(gaugeState, timingGaugeData.player, Vector3.zero, 0.0f);
        }
        else
        {
            gaugeStateCollBack(gaugeState, timingGaugeData.player, ResultPerfectPosition(), ResultPerfectRatio());
        }
        gaugeState = GaugeState.MAX;
    }

    /// <summary>
    /// ゲージのエリアを移動する
    /// </summary>
    /// <param name="_isImmediatelyMove">即座に移動させるか</param>
    private void SetAreaMove(bool _isImmediatelyMove = false)
    {
        // Targets traAreaBase at anchorPosX plus anchorLength. anchorLength equals the local X
        // that SetupArea gave the last area (rightward sync) or the first area (leftward sync).
        // Example: gauge 300, rightward, last posX 0.645 gives 193.5 − 150 = 43.5. Immediate mode
        // places and clamps the base at once and marks the glide finished. Otherwise time 0 lets
        // UpdateMethod animate it.
        float anchorLength = 0f;

        areaMoveData.startPos = areaMoveData.endPos = traAreaBase.localPosition;
        areaMoveData.endPos.x = syncBaseData.anchorPosX;
        if (syncBaseData.isMoveRight)
        {
            anchorLength = (arrSwimAreaInfo[timingGaugeData.areaNum - 1].GetPosX()) * timingGaugeData.gaugeSize - timingGaugeData.halfGaugeSize;
        }
        else
        {
            anchorLength = (arrSwimAreaInfo[0].GetPosX()) * timingGaugeData.gaugeSize - timingGaugeData.halfGaugeSize;
        }

        areaMoveData.endPos.x = syncBaseData.anchorPosX + anchorLength;
        areaMoveData.time = 0f;

        if (_isImmediatelyMove)
        {
            traAreaBase.localPosition = areaMoveData.endPos;
            if (areaLimitPos.leftEndNum + traAreaBase.localPosition.x <= gaugeLimitPos.leftEndNum + timingGaugeData.missMargineSize)
            {
                traAreaBase.SetLocalPositionX(traAreaBase.localPosition.x + ((gaugeLimitPos.leftEndNum + timingGaugeData.missMargineSize) - (areaLimitPos.leftEndNum + traAreaBase.localPosition.x)));
            }
            if (areaLimitPos.rightEndNum + traAreaBase.localPosition.x >= gaugeLimitPos.rightEndNum - timingGaugeData.missMargineSize)
            {
                traAreaBase.SetLocalPositionX(traAreaBase.localPosition.x + ((gaugeLimitPos.rightEndNum - timingGaugeData.missMargineSize) - (areaLimitPos.rightEndNum + traAreaBase.localPosition.x)));
            }
            areaMoveData.time = 1f;
        }
    }

    /// <summary>
    /// ゲージをセット
    /// </summary>
    /// <param name="_swimType">泳法</param>
    /// <param name="_impactAreaRevision">インパクトエリアの補正値</param>
    /// <param name="_commonAreaRevision">コモンエリアの補正値</param>
    private void SetSwimGauge(GameDataParams.SwimType _swimType, float _impactAreaRevision, float _commonAreaRevision)
    {
        // Copies the swim type's row, scaling impact and common sizes by their revisions;
        // positions and common types stay unscaled. commonSize keeps the type's base common size,
        // scaled in the same way.
        for (int i = 0; i < MAX_GAUGE_AREA; i++)
        {
            arrSwimAreaInfo[i] = new AreaInfo(SWIM_AREA_INFO[(int)_swimType, i].GetUnuse(),
                SWIM_AREA_INFO[(int)_swimType, i].GetSize() * _impactAreaRevision,
                SWIM_AREA_INFO[(int)_swimType, i].GetCommonSize() * _commonAreaRevision,
                SWIM_AREA_INFO[(int)_swimType, i].GetPosX(),
                SWIM_AREA_INFO[(int)_swimType, i].GetCommonType());
        }

        timingGaugeData.commonSize = COMMON_AREA_SIZE[(int)_swimType] * _commonAreaRevision;
    }

    /// <summary>
    /// ミスゲージをセット
    /// </summary>
    private void SetMissGauge()
    {
        // Copies MISS_SWIM_AREA_INFO with no revisions applied, so the miss layout ignores the
        // impact and common revisions.
        for (int i = 0; i < MAX_GAUGE_AREA; i++)
        {
            arrSwimAreaInfo[i] = new AreaInfo(MISS_SWIM_AREA_INFO[i].GetUnuse(),
                MISS_SWIM_AREA_INFO[i].GetSize(),
                MISS_SWIM_AREA_INFO[i].GetCommonSize(),
                MISS_SWIM_AREA_INFO[i].GetPosX(),
                MISS_SWIM_AREA_INFO[i].GetCommonType());
        }
        timingGaugeData.commonSize = MISS_COMMON_AREA_SIZE;
    }

    /// <summary>
    /// ゲージのサイズをセット
    /// </summary>
    /// <param name="_gaugeSizeRevision">ゲージサイズの補正値</param>
    private void SetGaugeSize(float _gaugeSizeRevision)
    {
        // Scales from the sizes captured in InitMethod, so repeated calls do not compound. The
        // usable width leaves out GAUGE_BASE_EXCLUDED_SIZE (30). Example: an original width of 330
        // at revision 1 gives gaugeSize 300, halfGaugeSize 150, missMargineSize 15 and gauge
        // limits of ±150.
        tk2dGaugeBase.dimensions = new Vector2(timingGaugeData.oringeDimensions.x * _gaugeSizeRevision, timingGaugeData.oringeDimensions.y * _gaugeSizeRevision);
        tk2dCursor.scale = new Vector3(cursorMoveData.origenScale.x * _gaugeSizeRevision, cursorMoveData.origenScale.y * _gaugeSizeRevision, cursorMoveData.origenScale.z * _gaugeSizeRevision);

        timingGaugeData.gaugeSize = tk2dGaugeBase.dimensions.x - GAUGE_BASE_EXCLUDED_SIZE;
        timingGaugeData.halfGaugeSize = timingGaugeData.gaugeSize * 0.5f;
        timingGaugeData.missMargineSize = timingGaugeData.gaugeSize * MISS_MARGINE;

        gaugeLimitPos = new AreaData(-timingGaugeData.halfGaugeSize, timingGaugeData.halfGaugeSize);
    }

    /// <summary>
    /// エフェクトの初期化
    /// </summary>
    private void InitEffect()
    {
        // Each of the four result rows holds one effect per area plus ADD_EFFECT, in GaugeState
        // order: IMPACT, COMMON, BAD, MISS. The pool only grows. When the new count exceeds
        // effectNum, empty slots are cloned, and every slot up to the count is rotated for
        // non-zero players, moved to EFFECT_LOCALPOS_Z, hidden and stopped. Otherwise the existing
        // effects are only stopped and rewound.
        if (timingGaugeData.effectNum < timingGaugeData.areaNum + ADD_EFFECT)
        {
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < timingGaugeData.areaNum + ADD_EFFECT; j++)
                {
                    if (!arrEffectData[i, j].isUse)
                    {
                        switch (i)
                        {
                            case 0:
                                {
                                    arrEffectData[0, j].effect = Instantiate(effectImpact, traEffectAnchor);
                                    arrEffectData[i, j].isUse = true;
                                    break;
                                }
                            case 1:
                                {
                                    arrEffectData[1, j].effect = Instantiate(effectCommon, traEffectAnchor);
                                    arrEffectData[i, j].isUse = true;
                                    break;
                                }
                            case 2:
                                {
                                    arrEffectData[2, j].effect = Instantiate(effectBad, traEffectAnchor);
                                    arrEffectData[i, j].isUse = true;
                                    break;
                                }
                            case 3:
                                {
                                    arrEffectData[3, j].effect = Instantiate(effectMiss, traEffectAnchor);
                                    arrEffectData[i, j].isUse = true;
                                    break;
                                }
                        }
                    }

                    // プレイヤーが上か下かで向きが違う
                    if (timingGaugeData.player != 0)
                    {
                        // A start rotation of Mathf.PI radians turns the particles half a turn for
                        // the gauges of players other than player 0.
                        ParticleSystem.MainModule mainMod = arrEffectData[i, j].effect.main;
                        mainMod.startRotation = Mathf.PI;
                    }

                    arrEffectData[i, j].effect.transform.SetLocalPositionZ(EFFECT_LOCALPOS_Z);
                    arrEffectData[i, j].effect.gameObject.SetActive(false);
                    arrEffectData[i, j].effect.Stop();
                    arrEffectData[i, j].effect.time = 0f;
                }
            }
            timingGaugeData.effectNum = timingGaugeData.areaNum + ADD_EFFECT;
        }
        else
        {
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < timingGaugeData.areaNum + ADD_EFFECT; j++)
                {
                    if (arrEffectData[i, j].isUse)
                    {
                        arrEffectData[i, j].effect.Stop();
                        arrEffectData[i, j].effect.time = 0f;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 連打用のエフェクトの初期化
    /// </summary>
    private void InitEffectPush()
    {
        // Three push effects are cloned once under the diving anchor. UpdateMethod reuses
        // whichever one is idle.
        for (int i = 0; i < MAX_PUSH_EFFECT; i++)
        {
            arrEffectPush[i] = Instantiate(effectPush, traEffectPushAnchor);
        }
    }

    /// <summary>
    /// 連打のエフェクトを終了する
    /// </summary>
    private void StopEffectPush()
    {
        // Stops and rewinds all three push effects without hiding them.
        for (int i = 0; i < MAX_PUSH_EFFECT; i++)
        {
            arrEffectPush[i].Stop();
            arrEffectPush[i].time = 0f;
        }
    }

    /// <summary>
    /// 登録しているすべての泳ぎ中のエフェクトを終了
    /// </summary>
    private void AllStopEffectSwim()
    {
        // Stops every pooled swim effect up to effectNum. They stay active and listed, and
        // UpdateEffect hides and drops them once they report that they are not emitting.
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < timingGaugeData.effectNum; j++)
            {
                if (arrEffectData[i, j].isUse)
                {
                    arrEffectData[i, j].effect.Stop();
                    arrEffectData[i, j].effect.time = 0f;
                }
            }
        }
    }

    /// <summary>
    /// 泳ぎ中のエフェクトを使わせるポジション情報を渡す
    /// </summary>
    /// <param name="_gaugeState">ゲージの状態</param>
    private void SetEffectPosition(GaugeState _gaugeState)
    {
        // Picks the first idle effect in the row for this result, moves it to the cursor's X and
        // restarts it. Its row and slot are recorded in listEffectUseData so UpdateEffect can hide
        // it later. If every effect in the row is still emitting, nothing plays and nothing is
        // recorded.
        EffectUseData effectUseData;
        effectUseData.gaugeStateNum = -1;
        effectUseData.num = -1;
        effectUseData.isActive = false;

        for (int i = 0; i < timingGaugeData.effectNum; i++)
        {
            switch (_gaugeState)
            {
                case GaugeState.IMPACT:
                    {
                        if (!arrEffectData[0, i].effect.isEmitting && arrEffectData[0, i].isUse)
                        {
                            arrEffectData[0, i].effect.gameObject.SetActive(true);
                            arrEffectData[0, i].effect.transform.SetLocalPositionX(traCursor.localPosition.x);
                            arrEffectData[0, i].effect.time = 0f;
                            arrEffectData[0, i].effect.Play();

                            effectUseData.gaugeStateNum = 0;
                            effectUseData.num = i;
                            effectUseData.isActive = true;
                        }
                        break;
                    }
                case GaugeState.COMMON:
                    {
                        if (!arrEffectData[1, i].effect.isEmitting && arrEffectData[1, i].isUse)
                        {
                            arrEffectData[1, i].effect.gameObject.SetActive(true);
                            arrEffectData[1, i].effect.transform.SetLocalPositionX(traCursor.localPosition.x);
                            arrEffectData[1, i].effect.time = 0f;
                            arrEffectData[1, i].effect.Play();

                            effectUseData.gaugeStateNum = 1;
                            effectUseData.num = i;
                            effectUseData.isActive = true;
                        }
                        break;
                    }
                case GaugeState.BAD:
                    {
                        if (!arrEffectData[2, i].effect.isEmitting && arrEffectData[2, i].isUse)
                        {
                            arrEffectData[2, i].effect.gameObject.SetActive(true);
                            arrEffectData[2, i].effect.transform.SetLocalPositionX(traCursor.localPosition.x);
                            arrEffectData[2, i].effect.time = 0f;
                            arrEffectData[2, i].effect.Play();

                            effectUseData.gaugeStateNum = 2;
                            effectUseData.num = i;
                            effectUseData.isActive = true;
                        }
                        break;
                    }
                case GaugeState.MISS:
                    {
                        if (!arrEffectData[3, i].effect.isEmitting && arrEffectData[3, i].isUse)
                        {
                            arrEffectData[3, i].effect.gameObject.SetActive(true);
                            arrEffectData[3, i].effect.transform.SetLocalPositionX(traCursor.localPosition.x);
                            arrEffectData[3, i].effect.time = 0f;
                            arrEffectData[3, i].effect.Play();

                            effectUseData.gaugeStateNum = 3;
                            effectUseData.num = i;
                            effectUseData.isActive = true;
                        }
                        break;
                    }
            }

            if (effectUseData.isActive)
            {
                break;
            }
        }

        if (effectUseData.isActive)
        {
            listEffectUseData.Add(effectUseData);
        }
    }

    /// <summary>
    /// 泳ぎ中のエフェクトを更新
    /// </summary>
    private void UpdateEffect()
    {
        // Hides each recorded effect whose emission has ended and removes its record, which frees
        // the slot for SetEffectPosition.
        if (listEffectUseData.Count == 0) return;

        for (int i = 0; i < listEffectUseData.Count; i++)
        {
            if (!arrEffectData[listEffectUseData[i].gaugeStateNum, listEffectUseData[i].num].effect.isEmitting)
            {
                arrEffectData[listEffectUseData[i].gaugeStateNum, listEffectUseData[i].num].effect.gameObject.SetActive(false);
                listEffectUseData.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// カーソルの残像の初期化
    /// </summary>
    private void InitCursorAfterimage()
    {
        // Afterimage sprites are cloned only on the first call for each slot, as tracked by
        // isInstance. Later rebuilds just reset them to opaque white, hidden and free.
        for (int i = 0; i < MAX_CURSOR_AFTERIMAGE; i++)
        {
            if (!arrCursorAfterimage[i].isInstance)
            {
                arrCursorAfterimage[i].isInstance = true;
                arrCursorAfterimage[i].tk2dCursorAfterimage = Instantiate(tk2dCursorAfterimage, traCursor.localPosition, traCursor.localRotation, traEffectAnchor);
            }

            arrCursorAfterimage[i].tk2dCursorAfterimage.color = ALPHA_ONLY_CHANGE_COLOR[(int)CommonType.NONE];

            arrCursorAfterimage[i].tk2dCursorAfterimage.gameObject.SetActive(false);
            arrCursorAfterimage[i].isUse = false;
            arrCursorAfterimage[i].timer = 0f;
        }
    }

    /// <summary>
    /// カーソルの残像の更新
    /// </summary>
    private void UpdateCursorAfterimage()
    {
        for (int i = 0; i < MAX_CURSOR_AFTERIMAGE; i++)
        {
            if (arrCursorAfterimage[i].isUse)
            {
                // With CURSOR_AFTERIMAGE_TIME_REVISION at 1, the fade from opaque to transparent
                // lasts 1 s, after which the slot is hidden and freed.
                arrCursorAfterimage[i].timer += Time.deltaTime * CURSOR_AFTERIMAGE_TIME_REVISION;

                arrCursorAfterimage[i].tk2dCursorAfterimage.color = Color.Lerp(ALPHA_ONLY_CHANGE_COLOR[(int)CommonType.NONE], ALPHA_ONLY_CHANGE_COLOR[(int)CommonType.LEFT], arrCursorAfterimage[i].timer);
                if (arrCursorAfterimage[i].timer >= 1.0f)
                {
                    arrCursorAfterimage[i].timer = 0;
                    arrCursorAfterimage[i].isUse = false;
                    arrCursorAfterimage[i].tk2dCursorAfterimage.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// カーソルの残像位置をセット
    /// </summary>
    /// <param name="_pos">位置</param>
    private void SetCursorAfterimage(Vector3 _pos)
    {
        // Uses the first free slot of the five. When all five are still fading, the tap leaves no
        // afterimage. Z is set to 0 in the afterimage's local space under traEffectAnchor.
        for (int i = 0; i < MAX_CURSOR_AFTERIMAGE; i++)
        {
            if (!arrCursorAfterimage[i].isUse)
            {
                arrCursorAfterimage[i].tk2dCursorAfterimage.gameObject.SetActive(true);
                arrCursorAfterimage[i].tk2dCursorAfterimage.transform.localPosition = new Vector3(_pos.x, _pos.y, 0);
                arrCursorAfterimage[i].timer = 0f;
                arrCursorAfterimage[i].isUse = true;
                break;
            }
        }
    }
}
