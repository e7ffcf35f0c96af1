/*
 * Drives one swimmer in the gacha race through a per-second speed schedule. Init allocates the
 * schedule array and collects the swim effects, so it must run before CalcSwimSpeed or
 * CalcFiveSwimSpeed fills the schedule from the swim distance and rank. UpdateSwimSpeed then steps
 * one entry per second and writes the forward velocity through CalcRigidVelocity. Contact with a
 * "Goal"-tagged object zeroes the schedule and hands control to Goal.
 */
using UnityEngine;

/// <summary>
/// ガチャシーンで使用している
/// チャラクター単体の制御クラス
/// </summary>
public class GachaCharacter : CharacterScript
{
    /// <summary>
    /// 気持ち良い速さ間隔で
    /// でチャラクターが移動する
    /// 速度にセットするのに使用する値
    /// </summary>
    private const float CHANGE_SPEED_SECONDS_NUM = 1.0f;
    /// <summary>
    ///泳ぎ切るまでの時間
    /// </summary>
    [SerializeField]
    [Header("泳ぎ切るまでの時間")]
    private float finishSwimTime = default;
    /// <summary>
    ///各順位に指定した速度の時間差
    /// </summary>
    private float[] rankedTime;
    /// <summary>
    ///泳ぎ切るまでの速度配列
    /// </summary>
    private float[] swimSpeeds;
    /// <summary>
    ///速度配列の添字
    /// </summary>
    private int speedIndex = 0;
    /// <summary>
    ///トータルの秒数
    /// </summary>
    private float totalSecondsNum = 0;
    /// <summary>
    ///泳ぎ時のエフェクト配列
    /// </summary>
    private ParticleSystem[] swimEffects;

    /// <summary>
    /// キャクター初期化
    /// </summary>
    public void Init()
    {
        playAni.InitMethod(obj, this, GameDataParams.SwimType.FREE, true, false);
        rigid = GetComponent<Rigidbody>();
        nowPos = prevPos = this.transform.position;
        charaHeight = charaCollider.height * obj.localScale.y;
        charaBodySize = charaCollider.radius * charaCollider.transform.lossyScale.x * 2.0f;
        // UpdateSwimSpeed returns early unless CheckActionState(ActionState.STANDARD) passes, so
        // it only advances speeds once this state has been changed elsewhere.
        actionState = ActionState.STEAL;

        // Indexed by rank - 1, so ranks 1 to 5 are expected; rank 1 finishes 0.5 seconds sooner
        // and rank 5 finishes 0.4 seconds later.
        rankedTime = new float[] { -0.5f, -0.2f, 0.0f, 0.2f, 0.4f };
        // Sized from the unadjusted finishSwimTime, with the fraction truncated, because
        // CalcSwimSpeed adds the rank offset only later; e.g. 10.0 gives 9 entries.
        swimSpeeds = new float[(int)(finishSwimTime - 1.0f)];
        SettingCharaParameter();
        swimEffects = swimEffectAnchor.GetComponentsInChildren<ParticleSystem>();
    }
    public void SetDiveEffect(Transform allDiveEffectAnchor, int charNum)
    {
        // Finds the child named by the character number, e.g. charNum 2 looks up
        // "DiveEffectAnchor2".
        Transform diveEffectObj = allDiveEffectAnchor.transform.Find("DiveEffectAnchor" + charNum);
        diveEffect = diveEffectObj.GetComponent<ParticleSystem>();
    }

    void Update()
    {
        prevPos = nowPos;
        nowPos = transform.position;

        UpdateShadowPos();
    }
    /// <summary>
    /// 水飛沫エフェクト再生
    /// </summary>
    public void PlayDiveEffect()
    {
        diveEffect.transform.position = this.transform.position;
        // The splash is placed 0.3 units above the character's position.
        diveEffect.transform.AddPositionY(0.3f);
        diveEffect.Play();
    }
    /// <summary>
    /// 泳ぎエフェクト再生
    /// </summary>
    private void PlaySwimEffect()
    {
        for (int i = 0; i < swimEffects.Length; i++)
        {
            swimEffects[i].Play();
        }
    }
    /// <summary>
    /// 泳ぎエフェクト停止
    /// </summary>
    private void StopSwimEffect()
    {
        for (int i = 0; i < swimEffects.Length; i++)
        {
            swimEffects[i].Stop();
        }
    }
    /// <summary>
    /// バイアス向きを考慮した自身の前向き速度を計算する
    /// </summary>
    private void CalcRigidVelocity()
    {
        Vector3 velocity = rigid.velocity;
        // Only z is replaced; x and y keep what the physics engine produced. The new z is the
        // current schedule factor times moveSpeed, scaled by the z component of the converted
        // forward vector.
        velocity.z = ConvertRigidMoveVec(Vector3.forward, true).z * (statusData.moveSpeed * swimSpeeds[speedIndex]);
        rigid.velocity = velocity;
    }

    /// <summary>
    /// 泳ぐ速度を更新
    /// </summary>
    public void UpdateSwimSpeed()
    {
        //何もしない処理状態ならば
        //速度を更新できない
        if (!CheckActionState(ActionState.STANDARD)) { return; }

        totalSecondsNum += Time.deltaTime;
        // Speed changes happen only after one second has accumulated; the reset to zero drops any
        // time beyond that second.
        if (totalSecondsNum < CHANGE_SPEED_SECONDS_NUM) { return; }
        totalSecondsNum = 0.0f;
        //速度を変化
        speedIndex = speedIndex + 1 < swimSpeeds.Length ? speedIndex + 1 : speedIndex;
        CalcRigidVelocity();
        // After the step, a faster entry than the previous one starts the swim effects. An equal
        // or slower entry stops them. Once the last index is reached, the same last pair is
        // compared each second.
        if (swimSpeeds[speedIndex - 1] < swimSpeeds[speedIndex])
        {
            PlaySwimEffect();
        }
        else
        {
            playAni.SetCharaPlayAnimSwim(-1);
            StopSwimEffect();
        }
    }

    /// <summary>
    /// 順位に伴い
    /// 普通速度範囲の乱数の値を算出する
    /// </summary>
    public void CalcSwimSpeed(float swimDistance, int rank)
    {
        //順位に応じて要する時間を追加する
        finishSwimTime += rankedTime[rank - 1];

        //自身が同位の泳ぎ速度
        float swimSpeedAverage = swimDistance / (finishSwimTime * statusData.moveSpeed);
        // The loop below reuses i, and the final entry is written at the index where the loop
        // stops.
        int i = 0;
        //開始速度
        swimSpeeds[i] = Random.Range(swimSpeedAverage * 0.5f, swimSpeedAverage);
        // Rank 1 starts slowly at 0.6 times the random value; other ranks start faster at 1.3
        // times.
        swimSpeeds[i] *= rank == 1 ? 0.6f : 1.3f;

        float ratio = 0.0f;
        float minRatio = 0.8f;
        float maxRatio = 1.2f;
        // Odd indices draw a ratio in the 0.8 to 1.2 range, except that the next-to-last index
        // uses exactly 1.0.
        for (i = 1; i < swimSpeeds.Length - 1; i++)
        {
            if (i % 2 == 1)
            {
                if (i == swimSpeeds.Length - 2)
                {
                    ratio = 1.0f;
                }
                else
                {
                    ratio = Random.Range(minRatio, maxRatio);
                }
            }
            else
            {
                float average = (minRatio + maxRatio) / 2;
                // Even indices mirror the previous ratio around 1.0, e.g. 0.9 becomes 1.1, so each
                // pair of entries averages swimSpeedAverage.
                ratio = average + (average - ratio);
            }
            swimSpeeds[i] = swimSpeedAverage * ratio;
        }
        //ゴール到達時の速度
        swimSpeeds[i] = swimSpeeds[i - 1];
        // The goal entry copies the previous one; rank 1 then speeds up by 1.2 and the others slow
        // to 0.8.
        swimSpeeds[i] *= rank == 1 ? 1.2f : 0.8f;

        CalcRigidVelocity();

        //1位のみ特別演出で制御するためSwimAnimを制御する
        if (rank == 1) { playAni.SetCharaPlayAnimSwim(-1); }
        else { PlaySwimEffect(); }
    }

    /// <summary>
    /// 5人対戦用の速度を計算
    /// </summary>
    public void CalcFiveSwimSpeed(float swimDistance)
    {
        //演出用
        //スピードを上げない

        for (int i = 0; i < swimSpeeds.Length; i++)
        {
            // Every entry gets the same factor, so UpdateSwimSpeed always sees equal neighbours
            // and never starts the swim effects.
            swimSpeeds[i] = swimDistance / (finishSwimTime * statusData.moveSpeed);
        }

        CalcRigidVelocity();
    }

    /// <summary>
    ///獲得ランキングに応じたゴールアクション
    /// </summary>
    public void TakeGoalAction(int rank)
    {
        // Rank 1 and below map to GOOD, 2 and 3 to COMMON, and 4 and above to BAD.
        if (rank <= 1) { GoalAction(CharacterPlayAnimation.GoalState.GOOD); }
        else if (rank <= 3) { GoalAction(CharacterPlayAnimation.GoalState.COMMON); }
        else { GoalAction(CharacterPlayAnimation.GoalState.BAD); }
    }

    /// <summary>
    /// オブジェクトとトリガ接触判定があったとき
    /// </summary>
    /// <param name="_col"></param>
    void OnTriggerEnter(Collider _col)
    {
        Hit(_col.gameObject);
    }

    /// <summary>
    /// オブジェクトとトリガ接触中継続して判定している時
    /// </summary>
    /// <param name="_col"></param>
    void OnTriggerStay(Collider _col)
    {

    }

    /// <summary>
    /// 他オブジェクトとコライダー判定があったとき
    /// </summary>
    /// <param name="_col"></param>
    void OnCollisionEnter(Collision _col)
    {
        Hit(_col.gameObject);
    }

    /// <summary>
    /// 他オブジェクトとコライダー接触が継続しているとき
    /// </summary>
    /// <param name="_col"></param>
    void OnCollisionStay(Collision _col)
    {

    }

    /// <summary>
    /// オブジェクトが接触があったとき
    /// </summary>
    public void Hit(GameObject _obj)
    {
        // Zeroing the schedule makes any later CalcRigidVelocity set the forward z velocity to
        // zero.
        if (_obj.tag == "Goal")
        {
            //速度をなくす
            for (int i = 0; i < swimSpeeds.Length; i++)
            {
                swimSpeeds[i] = 0;
            }
            Goal();
            //混雑をなくす為に速くする
            motionSpeedMag = 1.5f;
        }
    }

}
