/*
 * Tracks a charge value for one member, draws it as a gauge mesh through the material's _Cutoff,
 * and lets the player arm or cancel a super shot once it is full. AddGauge raises and clamps the
 * value, Update eases the cutoff toward the matching fill each frame and enters the max state when
 * the fill reaches gaugeMaxCut, and ResetGauge returns everything to empty. Init has to run first,
 * because it caches the particle main modules that the color, max and reset paths index. While the
 * MAX mark is shown, Update only pulses the mark and leaves the fill alone.
 */
using static CAC;
using UnityEngine;

/// <summary>
/// スーパーゲージ
/// </summary>
public class SuperGauge : MonoBehaviour
{

    [SerializeField][Header("メンバー番号")]
    private int memberNo;

    [SerializeField][Header("メイン色")]
    private Color[] mainColor;

    [SerializeField][Header("サブ色")]
    private Color[] subColor;

    [SerializeField][Header("最大チャージエフェクトメイン色")]
    private Color[] maxEffectMainColor;

    [SerializeField][Header("サブ色")]
    private Color[] maxEffectSubColor;

    [SerializeField][Header("ゲージ")]
    private MeshRenderer gauge;

    /// <summary>
    /// Cutoff at which the gauge is drawn full; the cutoff runs from 1 when empty down to this
    /// value when full.
    /// </summary>
    [SerializeField][Header("画像CutOff上のゲージ最大値割合")]
    private float gaugeMaxCut = 0.25f;

    [SerializeField][Header("ゲージ")]
    private float gaugeValue;

    /// <summary>
    /// Charge value counted as full; AddGauge clamps to it, and the drawn fill is gaugeValue
    /// divided by it.
    /// </summary>
    [SerializeField][Header("数値上のゲージ最大値")]
    private float gaugeMaxVal = 0.9f;

    [SerializeField][Header("MAX表記")]
    private tk2dSprite maxMark;

    [SerializeField][Header("ゲージ色")]
    private Color[] gaugeColor;

    [SerializeField][Header("ゲージ変動速度")]
    private float fluctuationSpeed = 10f;

    /// <summary>
    /// Phase fed to Mathf.Sin for the MAX mark pulse, reset to zero each time the max state begins.
    /// </summary>
    private float maxMarkExpandTime;

    [SerializeField][Header("ゲージ最大エフェクト")]
    private ParticleSystem gaugeMaxEffect;

    [SerializeField][Header("最大ゲージエフェクト")]
    private ParticleSystem[] maxGaugeEffect;

    [SerializeField][Header("スーパーショット使用エフェクト")]
    private ParticleSystem useSuperShotEffect;

    /// <summary>
    /// Main modules cached in Init; Unity passes property sets on these structs through to their
    /// particle systems.
    /// </summary>
    private ParticleSystem.MainModule[] maxGaugeEffectControl;

    private bool isUseSuperShot;
    public bool IsUseSuperShot { get { return isUseSuperShot; } }


    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        //ゲージはモードによって位置が変わる
        //1Pのゲージのみ
        if (memberNo == 1)
        {
            // Only member 1 is moved; in multiplayer its gauge sits elsewhere and is turned 180
            // degrees.
            if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
            {   //マルチ
                transform.localPosition = new Vector3(-225.5f, 224.2f, 0f);
                transform.localEulerAngles = new Vector3(0f, 0f, 180f);
            }
            else
            {   //シングル、
                transform.localPosition = new Vector3(-292.2f, 512.6f, 0f);
                transform.localEulerAngles = Vector3.zero;
            }
        }

        maxGaugeEffectControl = new ParticleSystem.MainModule[maxGaugeEffect.Length];
        for(int i = 0; i < maxGaugeEffectControl.Length; i++)
        {
            maxGaugeEffectControl[i] = maxGaugeEffect[i].main;
        }

        SetMaxGaugeEffectColor(0);

        ResetGauge();
    }

    /// <summary>
    /// 最大ゲージエフェクトカラーの変更
    /// </summary>
    public void SetMaxGaugeEffectColor(int _idx)
    {
        for (int i = 0; i < maxGaugeEffectControl.Length; i++)
        {
            // Even indexes take the sub color and odd ones the main color, so with four effects, 0
            // and 2 get the sub color and 1 and 3 the main color.
            if (i % 2 == 0)
            {
                maxGaugeEffectControl[i].startColor = new ParticleSystem.MinMaxGradient(maxEffectSubColor[_idx]);
            }
            else
            {
                maxGaugeEffectControl[i].startColor = new ParticleSystem.MinMaxGradient(maxEffectMainColor[_idx]);
            }
            
        }
    }

    /// <summary>
    /// 描画更新
    /// </summary>
    private void Update()
    {
        //MAXマークが表示されていないときのみ処理する
        if (!maxMark.gameObject.activeSelf)
        {
            //ゲージが最大値以上なら最大値表示
            if (IsGaugeMax())
            {
                // Snapping to gaugeMaxCut is what lets the check below pass, since easing alone
                // only approaches its target.
                SetGauge(gaugeMaxCut);
            }
            //今から表示する割合がゲージが最大でなければ値の変動に伴ってゲージを変動させる
            else
            {
                // Moves a fraction deltaTime * fluctuationSpeed of the way to a target that maps
                // 0..gaugeMaxVal onto 1..gaugeMaxCut; with the defaults a value of 0.45 targets 1
                // - 0.75 * 0.5 = 0.625, and at 60 fps each frame covers about a sixth of the
                // remaining gap.
                SetGauge(Mathf.Lerp(GetGaugeCutoff(), 1f - ((1f - gaugeMaxCut) * gaugeValue / gaugeMaxVal), Time.deltaTime * fluctuationSpeed));
            }

            //下の割合が最大以下ならMAXマークをつける
            if (GetGaugeCutoff() <= gaugeMaxCut)
            {
                ChangeGaugeMax();
            }
        }
        else
        {
            //MAXマーク拡縮
            maxMark.transform.SetLocalScale(1f + ((1f + Mathf.Sin(maxMarkExpandTime)) * 0.1f), 1f + ((1f + Mathf.Sin(maxMarkExpandTime)) * 0.1f), maxMark.transform.localPosition.z);

            // The scale 1 + (1 + sin) * 0.1 swings between 1.0 and 1.2; this step sets how fast it
            // pulses.
            maxMarkExpandTime += Time.deltaTime * 2.25f;
        }
    }

    /// <summary>
    /// ゲージ割合の変更
    /// </summary>
    private void SetGauge(float _per)
    {
        gauge.material.SetFloat("_Cutoff", _per);
    }

    /// <summary>
    /// 現在のゲージカットオフ値を取得
    /// </summary>
    private float GetGaugeCutoff() {
        return gauge.material.GetFloat("_Cutoff");
    }

    /// <summary>
    /// ゲージの最大状態への変更
    /// </summary>
    private void ChangeGaugeMax(bool _setting = false)
    {
        //_Color – color for solid color and palette for default
        gauge.material.color = gaugeColor[1];
        maxMark.gameObject.SetActive(true);
        maxMarkExpandTime = 0f;

        //エフェクト Loopを再開する
        for (int i = 0; i < maxGaugeEffectControl.Length; i++)
        {
            // Turning loop back on lets the max effects repeat again after ResetGauge switched it
            // off.
            maxGaugeEffectControl[i].loop = true;
        }
        maxGaugeEffect[0].Play();

        //演出セットしている時は演出を実行しない
        if (!_setting)
        {
            // Spawns the max effect at the member's controlled character, parented to it so it
            // follows, then plays the two max sounds.
            Instantiate(Resources.Load(ResourceName.EFFECT_SUPERGAUGE_MAX), CAC.MCM.GetControlChara(memberNo).GetPos(false), Quaternion.identity, CAC.MCM.GetControlChara(memberNo).transform);
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BALL_GAUGE_MAX_2);
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.MAX_GAUGE, true, 0, 0.7f);
        }
        //演出セットの場合はゲージをオーバーさせる
        else
        {
            // A preset fill skips the easing and the effects and draws the full gauge at once.
            SetGauge(gaugeMaxCut);
        }
    }

    /// <summary>
    /// ゲージの加算
    /// </summary>
    public void AddGauge(float _value, bool _setting = false)
    {
        gaugeValue += _value;

        //ゲージが最大値以上なら最大値固定
        if (IsGaugeMax())
        {
            // Clamps any overshoot, so after adding gaugeValue is at most gaugeMaxVal.
            gaugeValue = gaugeMaxVal;
        }

        //ゲージセット時は画像側に反映
        if (_setting && IsGaugeMax()) {
            // Without _setting the max state is left to Update, which eases the fill up and then
            // plays the effects and sounds.
            ChangeGaugeMax(_setting);
        }
    }

    /// <summary>
    /// ゲージの初期化
    /// </summary>
    public void ResetGauge()
    {
        // A cutoff of 1 draws the gauge empty.
        SetGauge(1f);
        gaugeValue = 0;

        //_Color – color for solid color and palette for default
        gauge.material.color = gaugeColor[0];
        maxMark.gameObject.SetActive(false);

        //エフェクトの停止
        for (int i = 0; i < maxGaugeEffectControl.Length; i++)
        {
            // With loop off the max effects stop repeating instead of being cleared at once.
            maxGaugeEffectControl[i].loop = false;
        }

        //スーパーショット使用済みのマーク状態も初期化
        isUseSuperShot = false;
        // Restores the MAX sprite in case a shot was still armed.
        maxMark.SetSprite("tex_supershot_max");
    }

    /// <summary>
    /// 現在のゲージが最大値を超えていないかを判定する
    /// </summary>
    /// <returns>最大値を超えていたらtrue</returns>
    public bool IsGaugeMax() {
        return gaugeValue >= gaugeMaxVal;
    }

    /// <summary>
    /// 現在のゲージ数値を返す
    /// 0~
    /// </summary>
    public float GetGaugeValue()
    {
        return gaugeValue;
    }

    /// <summary>
    /// ゲージ部分がクリックされた際の処理
    /// </summary>
    public void ClickChangeUseSuperShot()
    {
        //ポーズ中の場合は弾かせる
        if (StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME))
        {
            return;
        }

        //ゲージが最大じゃない場合ははじく
        if (!IsGaugeMax())
        {
            //デバッグの場合は最大にする
            if (DebugManager.Instance.IsDebug(DebugManager.DEBUG_TYPE.MAX))
            {
                // In debug MAX mode a click on a gauge that is not full fills it instead; the
                // click still ends here, so arming needs a second click.
                AddGauge(gaugeMaxVal);
            }
            return;
        }

        //プレイヤーじゃない場合はボタン動作は聞かない
        if (!MCM.IsPlayer(memberNo)) {
            // Only player-controlled members can arm a shot.
            return;
        }
        
        //使用フラグを切り替える
        isUseSuperShot = !isUseSuperShot;

        //使用フラグが有効の場合は画像変更、スーパーショット使用、使用エフェクトを再生
        if (isUseSuperShot)
        {
            maxMark.SetSprite("tex_supershot_shot");
            // Arming and cancelling are passed to MCM for this member; the sprite swap shows which
            // state is active.
            MCM.SuperShotReady(memberNo);
            useSuperShotEffect.Play();
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BALL_GAUGE_MAX);
        }
        //使用フラグが無効の場合は画像を初期状態に切り替える
        else
        {
            maxMark.SetSprite("tex_supershot_max");
            MCM.SuperShotCancel(memberNo);
        }
        
    }
}
