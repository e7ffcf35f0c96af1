/*
 * Runs an array of TimingGauge components. Start initialises each gauge with its index and
 * SetGaugeState as a callback. Update applies one-shot inspector toggles for reset and goal, then
 * ticks every gauge. Reported states are kept per gauge index and also as a single latest value
 * with its index.
 */
using UnityEngine;

/// <summary>
/// ゲージメイン
/// </summary>
public class TimingGaugeMain : MonoBehaviour
{
    // ゲージ配列
    [SerializeField]
    [Header("タイミングゲージ")]
    TimingGauge[]
        timingGauge = new TimingGauge[2];

    // ゲージ状態
    TimingGauge.GaugeState[]
        gaugeState = new TimingGauge.GaugeState[2];   // ゲージの状態

    #region デバッグ用変数群
    [Header("デバッグ用")]
    [ SerializeField ]
    [Header("インパクトゾーン補正値")]
    [Range( 0f, 3f ) ]
    float impactRevision = 1;

    [SerializeField]
    [Header("コモンゾーン補正値")]
    [Range( 0f, 3f ) ]
    float commonRevision = 1;

    [SerializeField]
    [Header("カーソル移動速度補正値")]
    [Range(0f, 3f)]
    float cursorMoveRevision = 1;

    [ SerializeField ]
    [Header("エリア移動速度")]
    [Range( 0f, 3f ) ]
    float areaMoveSpeed = 1f;

    [SerializeField]
    [Header("ゲージサイズ補正値")]
    [Range(0f, 3f)]
    float gaugeSizeRevision = 1;
    #endregion デバッグ用変数群

    TimingGauge.GaugeState gaugeStateOnly;
    int playerGaugeState = 0;
    /// <summary>
    /// This is the gauges' callback; _player indexes gaugeState, so it must be below the array
    /// length, two by default.
    /// </summary>
    private void SetGaugeState(TimingGauge.GaugeState _gaugeState, int _player, Vector3 _vec3, float _perfect) { 
        gaugeState[_player] = _gaugeState; 
        gaugeStateOnly = _gaugeState;
        playerGaugeState = _player;
    }
    #region ゲージ設定メソッド群
    [Space(20)]
    [SerializeField]
    [Header("モード洗濯")]
    TimingGauge.GaugeMode gaugeMode = TimingGauge.GaugeMode.SWIMMING;
    [SerializeField]
    [Header("モードリセット")]
    bool isReset = false;
    [Space(20)]
    [SerializeField]
    [Header("ゴール")]
    bool isGoal = false;

    [SerializeField]
    CharacterPlayAnimation charaPlayAnim;
    #endregion ゲージ設定メソッド群

    // Start is called before the first frame update
    void Start()
    {
        // コールバック関数の登録
        // ゲージ初期化
        for( int i = 0; i < timingGauge.Length; ++i )
        {
            // Every gauge starts in swimming mode whatever gaugeMode holds; that field takes
            // effect only through the reset toggle.
            timingGauge[ i ].InitMethod( i, new TimingGauge.GaugeStateCollBack( SetGaugeState ), GameDataParams.SwimType.FREE, TimingGauge.GaugeMode.SWIMMING, charaPlayAnim, 1f, false);
            // MAX stands as each gauge's state until it first reports one.
            gaugeState[ i ] = TimingGauge.GaugeState.MAX;
        }
        gaugeStateOnly = TimingGauge.GaugeState.MAX;
        playerGaugeState = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // リセット操作
        if(isReset)
        {
            // Reset and goal flags are cleared after use, so ticking either in the inspector acts
            // exactly once.
            for (int i = 0; i < timingGauge.Length; ++i)
            {
                timingGauge[i].SetGaugeType(gaugeMode);
                gaugeState[i] = TimingGauge.GaugeState.MAX;
            }
            isReset = false;
        }

        if(isGoal)
        {
            for (int i = 0; i < timingGauge.Length; ++i)
            {
                timingGauge[i].SetGaugeGoal();
            }
            isGoal = false;
        }
        

        // ゲージの更新処理
        for ( int i = 0; i < timingGauge.Length; ++i )
        {
            // Gauges tick after any reset or goal request in the same frame has been applied.
            timingGauge[ i ].UpdateMethod();
        }
    }
}
