/*
 * Runs the CPU swimmers for up to eight teams. Init picks a strength and tactics type for each
 * team, copies the matching preset (or the tutorial preset) into strengthParams, and adjusts its
 * odds by tactics. SetSwimParam then derives gauge timing from the TimingGauge area layout for a
 * swim type. InitCharacter draws each swimmer's random timers into aiSwimDatas. The AiState
 * methods subtract Time.deltaTime from those timers and, when one runs out, make the
 * CharacterScript jump, accelerate or show a gauge result. The order Init, SetSwimParam,
 * InitCharacter, then the states matters, because each step reads what the one before it wrote.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using System;
using static GameDataParams;

/// <summary>
/// Every per-team array holds eight entries, so each _teamNo must lie in 0..7; _charaNo is only
/// passed on to MainCharacterManager.
/// </summary>
public class CpuArtificialIntelligence
{
    public struct ValueLimit<T>
    {
        public T min;
        public T max;
        public ValueLimit(T _min, T _max)
        {
            min = _min;
            max = _max;
        }
    };

    /// <summary>
    /// A random range whose bounds RandomValue hands to UnityEngine.Random.Range; the constructor
    /// stores either two bounds or, in mirror mode, a center and a spread.
    /// </summary>
    public struct RandomSeed<T>
    {
        public T minValue;
        public T maxValue;
        public RandomSeed(T _value1, T _value2, bool _mirror = false)
        {
            if(_mirror)
            {
                // Mirror mode reads _value1 as a center and _value2 as a half-width, so (1.0f,
                // 0.25f, true) gives 0.75..1.25; the values go through object and
                // Convert.ChangeType because arithmetic on a generic T is not allowed.
                if (typeof(T) == typeof(int))
                {
                    minValue = (T)(object)((int)Convert.ChangeType(_value1, typeof(int)) - (int)Convert.ChangeType(_value2, typeof(int)));
                    maxValue = (T)(object)((int)Convert.ChangeType(_value1, typeof(int)) + (int)Convert.ChangeType(_value2, typeof(int)));
                }
                else if (typeof(T) == typeof(float))
                {
                    minValue = (T)(object)((float)Convert.ChangeType(_value1, typeof(float)) - (float)Convert.ChangeType(_value2, typeof(float)));
                    maxValue = (T)(object)((float)Convert.ChangeType(_value1, typeof(float)) + (float)Convert.ChangeType(_value2, typeof(float)));
                }
                else
                {
                    minValue = _value1;
                    maxValue = _value2;
                }
            }
            else
            {
                minValue = _value1;
                maxValue = _value2;
            }
        }
    };

    /// <summary>
    /// Tuning for one team: each odds value is rolled through CalcManager.IsPerCheck, the max
    /// fields cap result streaks (the Long variant is used when the pool distance equals
    /// GameDataParams.GetPlayPoolSize(1)), and the ranges feed the AiSwimData timers.
    /// </summary>
    public struct SwimData
    {
        public float perfectOdds;
        public float goodOdds;
        public float badOdds;
        public float missOdds;
        /// <summary>
        /// A value of -1 switches off the consecutive-IMPACT cap in AiStateSwim; the tutorial
        /// preset uses it for both lengths.
        /// </summary>
        public int maxContinuesPerfect;
        public int maxContinuesPerfectLong;
        public int maxExecutionBad;
        public int maxExecutionBadLong;
        public RandomSeed<float> rangeDiveWaitTime;
        public RandomSeed<float> rangeUnderWaterInterval;
        public RandomSeed<float> rangeTurnWaitTime;
        public RandomSeed<float> rangeRelayDiveWaitTime;
        public SwimData(float _perfectOdds, float _goodOdds,float _badOdds,float _missOdds,int _maxContinuesPerfect,int _maxContinuesPerfectLong, int _maxExecutionBad, int _maxExecutionBadLong, RandomSeed<float> _rangeDiveWaitTime, RandomSeed<float> _rangeUnderWaterInterval, RandomSeed<float> _rangeTurnWaitTime, RandomSeed<float> _rangeRelayDiveWaitTime)
        {
            perfectOdds = _perfectOdds;
            goodOdds = _goodOdds;
            badOdds = _badOdds;
            missOdds = _missOdds;
            maxContinuesPerfect = _maxContinuesPerfect;
            maxContinuesPerfectLong = _maxContinuesPerfectLong;
            maxExecutionBad = _maxExecutionBad;
            maxExecutionBadLong = _maxExecutionBadLong;
            rangeDiveWaitTime = _rangeDiveWaitTime;
            rangeUnderWaterInterval = _rangeUnderWaterInterval;
            rangeTurnWaitTime = _rangeTurnWaitTime;
            rangeRelayDiveWaitTime = _rangeRelayDiveWaitTime;
        }

        public void Copy(SwimData _data)
        {
            perfectOdds = _data.perfectOdds;
            goodOdds = _data.goodOdds;
            badOdds = _data.badOdds;
            missOdds = _data.missOdds;
            maxContinuesPerfect = _data.maxContinuesPerfect;
            maxContinuesPerfectLong = _data.maxContinuesPerfectLong;
            maxExecutionBad = _data.maxExecutionBad;
            maxExecutionBadLong = _data.maxExecutionBadLong;
            rangeDiveWaitTime = _data.rangeDiveWaitTime;
            rangeUnderWaterInterval = _data.rangeUnderWaterInterval;
            rangeTurnWaitTime = _data.rangeTurnWaitTime;
            rangeRelayDiveWaitTime = _data.rangeRelayDiveWaitTime;
        }
    };

    /// <summary>
    /// Every preset leaves this zeroed; SetSwimParam fills it from the gauge layout of the current
    /// swim type.
    /// </summary>
    public struct SwimGaugeData
    {
        public int numGaugeCheck;
        public float cursorSpeed;
        public float cursorMoveTime;
        public float gaugeCheckInterval;
        public SwimGaugeData(int _numGaugeCheck, float _cursorSpeed, float _cursorMoveTime, float _gaugeCheckInterval)
        {
            numGaugeCheck = _numGaugeCheck;
            cursorSpeed = _cursorSpeed;
            cursorMoveTime = _cursorMoveTime;
            gaugeCheckInterval = _gaugeCheckInterval;
        }

        public void Copy(SwimGaugeData _data)
        {
            numGaugeCheck = _data.numGaugeCheck;
            cursorSpeed = _data.cursorSpeed;
            cursorMoveTime = _data.cursorMoveTime;
            gaugeCheckInterval = _data.gaugeCheckInterval;
        }
    };

    /// <summary>
    /// The Get*Adjustment methods multiply these by the team number when a gradual spread is
    /// requested, so higher team numbers get larger offsets.
    /// </summary>
    public struct AdjustmentData
    {
        public float moveSpeedAdjustment;
        public float diveTimeAdjustment;
        public float divingAdjustment;
        public AdjustmentData(float _moveSpeedAdjustment, float _diveTimeAdjustment, float _divingAdjustment)
        {
            moveSpeedAdjustment = _moveSpeedAdjustment;
            diveTimeAdjustment = _diveTimeAdjustment;
            divingAdjustment = _divingAdjustment;
        }

        public void Copy(AdjustmentData _data)
        {
            moveSpeedAdjustment = _data.moveSpeedAdjustment;
            diveTimeAdjustment = _data.diveTimeAdjustment;
            divingAdjustment = _data.divingAdjustment;
        }
    };

    public struct StrengthParams
    {
        public SwimData swimData;
        public AdjustmentData adjustmentData;
        public SwimGaugeData swimGaugeData;
        public StrengthParams(SwimData _swimData, AdjustmentData _adjustmentData, SwimGaugeData _swimGaugeData)
        {
            swimData = _swimData;
            adjustmentData = _adjustmentData;
            swimGaugeData = _swimGaugeData;
        }

        /// <summary>
        /// Called on an element of strengthParams, so it writes into the stored struct in place; it
        /// also overwrites swimGaugeData, which SetSwimParam has to fill again afterwards.
        /// </summary>
        public void Copy(StrengthParams _data)
        {
            swimData = _data.swimData;
            swimGaugeData = _data.swimGaugeData;
            adjustmentData = _data.adjustmentData;
        }
    };

    /// <summary>
    /// Live state for a team's current swimmer: gauge result counters, countdown timers drawn from
    /// the team's ranges, and flags that track one check sequence inside a cursor pass.
    /// </summary>
    private struct AiSwimData
    {
        // ゲージチェック状態
        public int numGaugeCheck;
        public int countGaugeCommon;
        public int countGaugeBad;
        public int countGaugeImpact;

        public float gaugeMoveTime;
        public float gaugeCheckInterval;

        // スイム演出用
        public float swimPlayAnimTime;
        public float turnWaitTime;
        public float diveWaitTime;
        public float divingInterval;
        public float relayDiveWaitTime;
        public bool isGaugeActionStart;
        public bool isGaugeActionEnd;
        public bool isBad;
        public TimingGauge.GaugeState gaugeState;

        public SwimType swimType;
    }
    /// <summary>
    /// The ratio passed to ControlAccel is drawn fresh from this range for every gauge result.
    /// </summary>
    private static readonly RandomSeed<float> RANGE_PERFECT_RAITO = new RandomSeed<float>( 0.1f ,0.8f);


    // ==================================================================== //
    //                                  関数                                  //
    // ==================================================================== //
    public float RandomValue(RandomSeed<float> _seed)
    {
        // With floats, UnityEngine.Random.Range can return either bound, so equal bounds such as
        // the 0.0f dive presets always give that value.
        return UnityEngine.Random.Range(_seed.minValue, _seed.maxValue);
    }
    public int RandomValue(RandomSeed<int> _seed)
    {
        // The int overload excludes maxValue and returns minValue when the two bounds are equal.
        return UnityEngine.Random.Range(_seed.minValue, _seed.maxValue);
    }

    /// <summary>
    /// Scales both bounds of a by-value copy, so the caller's range stays unchanged; for example
    /// (0.5, 1.0) with _mag 2 returns (1.0, 2.0).
    /// </summary>
    private RandomSeed<float> RandomValue(RandomSeed<float> _seed,float _mag) 
    {
        _seed.minValue *= _mag;
        _seed.maxValue *= _mag;
        return _seed;
    }

    private RandomSeed<int> RandomValue(RandomSeed<int> _seed, float _mag)
    {
        // Each bound is truncated toward zero after scaling, so (3, 7) with _mag 0.5 becomes (1,
        // 3).
        _seed.minValue = (int)(_seed.minValue * _mag);
        _seed.maxValue = (int)(_seed.maxValue * _mag);
        return _seed;
    }
    private int LimitValue(int _value, int _min, int _max)
    {
        // Clamps by raising to _min and then lowering to _max, so if _min is greater than _max the
        // result is _max.
        return Mathf.Min(Mathf.Max(_value, _min), _max);
    }
    private float LimitValue(float _value, float _min, float _max)
    {
        return Mathf.Min(Mathf.Max(_value, _min), _max);
    }



    /// <summary>
    /// Init grows this list to eight entries and overwrites it on every call; SetSwimParam uses it
    /// to choose the preset row.
    /// </summary>
    public List<AiStrength> ListAiStrength { get => listAiStrength; }

    // CPUの知能パラメーター
    private StrengthParams[]    strengthParamsList = new StrengthParams[]{   new StrengthParams(new SwimData( 55, 100, 30, 10, 3, 6, 4, 10, new RandomSeed<float>(0.1f,0.3f), new RandomSeed<float>(0.25f, 0.55f), new RandomSeed<float>(0.5f, 1.0f), new RandomSeed<float>(0.5f, 0.75f)), new AdjustmentData(0.075f, 0.0f, 0.005f), new SwimGaugeData()),     // 弱い
                                                                                                                        new StrengthParams(new SwimData( 60, 100, 27.5f,  10, 4, 8, 4, 8, new RandomSeed<float>(0.0f,0.0f), new RandomSeed<float>(0.2f, 0.5f), new RandomSeed<float>(0.5f, 1.0f), new RandomSeed<float>(0.5f, 0.75f)), new AdjustmentData(0.05f, 0.0f, 0.0025f), new SwimGaugeData()),    // 普通
                                                                                                                        new StrengthParams(new SwimData( 75, 100, 25, 10, 5, 9, 5, 8, new RandomSeed<float>(0.0f,0.0f), new RandomSeed<float>(0.15f, 0.3f), new RandomSeed<float>(0.0f, 0.5f), new RandomSeed<float>(0.5f, 0.75f)),   new AdjustmentData(0.0375f, 0.0f, 0.001f), new SwimGaugeData()),   // 強い
                                                                                                                        new StrengthParams(new SwimData( 80, 100, 20,  5, 4, 8, 4, 6, new RandomSeed<float>(0.0f,0.0f), new RandomSeed<float>(0.125f, 0.225f), new RandomSeed<float>(0.5f, 1.0f), new RandomSeed<float>(0.5f, 0.75f)),   new AdjustmentData(0.025f, 0.0f, 0.0005f), new SwimGaugeData()),// とても強い
                                                                                                                        new StrengthParams(new SwimData( 85, 100, 15,  0, 4, 8, 4, 6, new RandomSeed<float>(0.0f,0.0f), new RandomSeed<float>(0.125f, 0.2f), new RandomSeed<float>(0.0f, 1.0f), new RandomSeed<float>(0.0f, 0.075f)),   new AdjustmentData(0.0125f, 0.0f, 0.00025f), new SwimGaugeData()),     // めっちゃ強い
    };


    /// <summary>
    /// Used for every team in tutorial mode: zero BAD and miss odds, no IMPACT streak cap, and a
    /// 0.1 diveTimeAdjustment that staggers dives by team.
    /// </summary>
    private StrengthParams tutorialParam = new StrengthParams(new SwimData( 50, 100, 0,  0, -1, -1, 6, 10, new RandomSeed<float>(0.1f,0.2f), new RandomSeed<float>(0.15f, 0.3f), new RandomSeed<float>(0.5f, 1.0f), new RandomSeed<float>(0.5f, 0.75f)),   new AdjustmentData(0.0375f, 0.1f, 0.001f), new SwimGaugeData());

    /// <summary>
    /// One working copy per team, filled by Init and read by the getters; every field is zero until
    /// Init runs.
    /// </summary>
    private StrengthParams[] strengthParams = new StrengthParams[8];


    private List<AiTacticsType> listAiTacticsType = new List<AiTacticsType>();
    private List<AiStrength> listAiStrength = new List<AiStrength>();
    private AiSwimData[] aiSwimDatas = new AiSwimData[8];

    public bool GetPerfectOdds(  int _teamNo)
    {
        return CalcManager.IsPerCheck(strengthParams[_teamNo].swimData.perfectOdds);
    }
    public bool GetGoodOdds(     int _teamNo)
    {
        return CalcManager.IsPerCheck(strengthParams[_teamNo].swimData.goodOdds);
    }
    public bool GetBadOdds(      int _teamNo)
    {
        return CalcManager.IsPerCheck(strengthParams[_teamNo].swimData.badOdds);
    }
    public bool GetMissOdds(     int _teamNo)
    {
        return CalcManager.IsPerCheck(strengthParams[_teamNo].swimData.missOdds);
    }
    /// <summary>
    /// AiStateSwim and GetGaugeBadCheck pass _isLong as the result of comparing
    /// CAC.FM.GetPoolDistance() with GameDataParams.GetPlayPoolSize(1).
    /// </summary>
    public int GetMaxContinuesPerfect(int _teamNo, bool _isLong)    
    {
        if (_isLong)
        {
            return strengthParams[_teamNo].swimData.maxContinuesPerfectLong;
        }
        else
        { 
            return strengthParams[_teamNo].swimData.maxContinuesPerfect;
        }
    }
    public int GetMaxExecutionBad(int _teamNo, bool _isLong)    
    {
        if (_isLong)
        {
            return strengthParams[_teamNo].swimData.maxExecutionBadLong;        
        }
        else
        { 
            return strengthParams[_teamNo].swimData.maxExecutionBad;
        }
    }
    public float  GetGaugeCheckInterval(int _teamNo) { return strengthParams[_teamNo].swimGaugeData.gaugeCheckInterval; } 
    public float  GetDiveWaitTime(int _teamNo)      
    {
        // Adds diveTimeAdjustment times the team number. Every strength preset sets that to 0. The
        // tutorial's 0.1 turns team 3's 0.1..0.2 range into 0.4..0.5.
        return RandomValue(strengthParams[_teamNo].swimData.rangeDiveWaitTime)  + strengthParams[_teamNo].adjustmentData.diveTimeAdjustment * _teamNo;
    }    
    /// <summary>
    /// The per-team offset is added only when _isGraduallyLate is set; AiStateRelayJumpStandby uses
    /// the default, so relay dives get no stagger.
    /// </summary>
    public float GetRelayDiveWaitTime(int _teamNo,bool _isGraduallyLate = false)
    {
        if(_isGraduallyLate)
        {
            return RandomValue(strengthParams[_teamNo].swimData.rangeRelayDiveWaitTime) + strengthParams[_teamNo].adjustmentData.diveTimeAdjustment * _teamNo;
        }
        else
        {
            return RandomValue(strengthParams[_teamNo].swimData.rangeRelayDiveWaitTime);
        }
    }
    public float  GetTurnWaitTime(int _teamNo)      { return RandomValue(strengthParams[_teamNo].swimData.rangeTurnWaitTime); }
    public float  GetUnderWaterInterval(int _teamNo){ return RandomValue(strengthParams[_teamNo].swimData.rangeUnderWaterInterval); }
    public int GetNumGaugeCheck(int _teamNo) {  return strengthParams[_teamNo].swimGaugeData.numGaugeCheck; }
    public float GetCursorSpeed(int _teamNo){ return strengthParams[_teamNo].swimGaugeData.cursorSpeed; }
    public float GetCursorMoveTime(int _teamNo) { return strengthParams[_teamNo].swimGaugeData.cursorMoveTime; }


    /// <summary>
    /// With the weak preset (0.075), team 4 gets 1 - 0.3 = 0.7 when _isGraduallyLate is set and
    /// 0.925 when it isn't; team 0 with the flag gets 1.0.
    /// </summary>
    public float GetMoveSpeedAdjustment(int _teamNo,bool _isGraduallyLate = false) { if (_isGraduallyLate) { return 1.0f - strengthParams[_teamNo].adjustmentData.moveSpeedAdjustment * _teamNo; } else { return 1.0f - strengthParams[_teamNo].adjustmentData.moveSpeedAdjustment; } }
    public float GetDiveTimeAdjustment(int _teamNo, bool _isGraduallyLate = false) { if (_isGraduallyLate) { return strengthParams[_teamNo].adjustmentData.diveTimeAdjustment * _teamNo; } else { return strengthParams[_teamNo].adjustmentData.diveTimeAdjustment; } }

    /// <summary>
    /// Unlike the other adjustment getters, this one defaults to the gradual spread.
    /// </summary>
    public float GetDivingAccelAdjustment(int _teamNo,bool _isGraduallyLate = true)
    {
        if(_isGraduallyLate) { return strengthParams[_teamNo].adjustmentData.divingAdjustment * _teamNo; }
        else                 { return strengthParams[_teamNo].adjustmentData.divingAdjustment; }
    }

    public void Init()
    {
        // The first call grows both lists to eight entries; later calls keep those entries and
        // overwrite each value.
        for (int _teamNo = 0; _teamNo < 8; _teamNo++)
        {
            if(listAiTacticsType.Count <= _teamNo){listAiTacticsType.Add(AiTacticsType.BALANCE);}
            if(listAiStrength.Count<= _teamNo){listAiStrength.Add(AiStrength.COMMON);}
            
            // プレイヤーのパーフェクト確率最強
            if(SingletonCustom<MainCharacterManager>.Instance.IsPlayer(_teamNo))
            {
                // Player teams always take VERY_STRONG with BALANCE. In tutorial mode their odds
                // still come from tutorialParam, but SetSwimParam reads this strength to pick its
                // gauge row.
                listAiTacticsType[_teamNo] = AiTacticsType.BALANCE;
                listAiStrength[_teamNo] = AiStrength.VERY_STRONG;
            }
            else
            {
                if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TUTORIAL))
                {
                    listAiTacticsType[_teamNo] = AiTacticsType.BALANCE;
                    listAiStrength[_teamNo] = AiStrength.COMMON;
                }
                else
                {
                    // Every CPU team gets the same tactics and strength from the save data, cast
                    // straight to the enums.
                    listAiTacticsType[_teamNo] = (GameDataParams.AiTacticsType)GameSaveData.GetCpuTacticsType();
                    listAiStrength[_teamNo] = (GameDataParams.AiStrength)GameSaveData.GetCpuStrength();
                }
            }
            Debug.Log("チーム + " + _teamNo +" : 強さ = " + listAiStrength[_teamNo].ToString() + " : タイプ = " + listAiTacticsType[_teamNo].ToString());

            // チュートリアルモードの場合は作戦タイプをバランスに適用
            if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TUTORIAL))
            {
                listAiTacticsType[_teamNo] = AiTacticsType.BALANCE;
            }

            // チュートリアルならチュートリアルでの数値を反映させるように
            if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TUTORIAL))
            {
                // In tutorial mode every team, players included, gets tutorialParam, and the
                // tactics adjustments are skipped.
                strengthParams[_teamNo].Copy(tutorialParam);
            }
            else
            {
                // The row is chosen by the numeric strength value, so the order of
                // strengthParamsList must follow AiStrength. Copying a fresh row means tactics
                // tweaks never add up across repeated Init calls.
                strengthParams[_teamNo].Copy(strengthParamsList[(int)listAiStrength[_teamNo]]);  // 各チーム強さ初期化

                // 作戦タイプによるパラメータ調整
                switch (listAiTacticsType[_teamNo])
                {
                    case AiTacticsType.BALANCE:    // 計画
                        // On the weak row (perfect 55, bad 30), BALANCE gives 55 + 1.375 + 0.75 =
                        // 57.125 and raises the underwater maxValue from 0.55 to 0.5775.
                        strengthParams[_teamNo].swimData.perfectOdds += strengthParams[_teamNo].swimData.perfectOdds * 0.025f;
                        strengthParams[_teamNo].swimData.perfectOdds  += strengthParams[_teamNo].swimData.badOdds * 0.025f;
                        strengthParams[_teamNo].swimData.rangeUnderWaterInterval.maxValue += strengthParams[_teamNo].swimData.rangeUnderWaterInterval.maxValue * 0.05f;
                        break;
                    // OFFENSIVE doubles the BALANCE steps: perfect becomes 55 + 2.75 + 1.5 = 59.25
                    // on the weak row, and the underwater maxValue grows by 10%.
                    case AiTacticsType.OFFENSIVE:  // 攻撃的
                        strengthParams[_teamNo].swimData.perfectOdds += strengthParams[_teamNo].swimData.perfectOdds * 0.05f;
                        strengthParams[_teamNo].swimData.perfectOdds += strengthParams[_teamNo].swimData.badOdds * 0.05f;
                        strengthParams[_teamNo].swimData.rangeUnderWaterInterval.maxValue += strengthParams[_teamNo].swimData.rangeUnderWaterInterval.maxValue * 0.1f;
                        break;
                    case AiTacticsType.PRUDENCE:   // 慎重
                        strengthParams[_teamNo].swimData.perfectOdds -= strengthParams[_teamNo].swimData.perfectOdds * 0.025f;
                        strengthParams[_teamNo].swimData.perfectOdds -= strengthParams[_teamNo].swimData.badOdds * 0.025f;
                        break;
                    // TECHNIC cuts perfectOdds and the underwater maxValue by 5% each; a tactics
                    // value not listed here leaves the copied preset as it is.
                    case AiTacticsType.TECHNIC:    // 技巧派
                        strengthParams[_teamNo].swimData.perfectOdds -= strengthParams[_teamNo].swimData.perfectOdds * 0.05f;
                        strengthParams[_teamNo].swimData.rangeUnderWaterInterval.maxValue -= strengthParams[_teamNo].swimData.rangeUnderWaterInterval.maxValue * 0.05f;
                        break;
                }
            }
        }
    }

    public void UpdateAutoAction(int _teamNo,int _charaNo)
    {


    }

    /// <summary>
    /// Resets the team's gauge values to the preset's and fills them in for this swim type; the
    /// odds and adjustments set by Init stay.
    /// </summary>
    public void SetSwimParam(int _teamNo, GameDataParams.SwimType _swimType)
    {
        // i counts areas with a positive size and ends as the number of checks; num_max holds the
        // index of the last such area.
        int i = 0;
        int num_max = 0;
        float[] posData = new float[5];
        float[] posSpacing = new float[5];



        // Copying the preset's zeroed gauge data resets gaugeCheckInterval first, which matters
        // because the loop below adds onto it with +=.
        strengthParams[_teamNo].swimGaugeData = strengthParamsList[(int)listAiStrength[_teamNo]].swimGaugeData;
        strengthParams[_teamNo].swimGaugeData.cursorSpeed = TimingGauge.CURSOR_SPEED[(int)_swimType];
        // This is the time for one full cursor pass; a speed of 0.5 gives 2.0.
        strengthParams[_teamNo].swimGaugeData.cursorMoveTime = 1.0f / TimingGauge.CURSOR_SPEED[(int)_swimType];


        // Scans at most five areas and stops at the first one marked unused; a zero-size area is
        // skipped without ending the scan.
        for (int j=0; j < 5; j++)
        {
            if (TimingGauge.SWIM_AREA_INFO[(int)_swimType,j].GetUnuse()) break;
            if (TimingGauge.SWIM_AREA_INFO[(int)_swimType,j].GetSize() > 0.0f)
            {
                posData[i] = TimingGauge.SWIM_AREA_INFO[(int)_swimType,j].GetPosX();
                num_max = i;
                i++;
            }
            // Once two sized areas are known, the gap between the latest two is stored; later
            // passes without a new area write the same value again.
            if(num_max >0)
            {
                posSpacing[num_max-1] = posData[num_max] - posData[num_max - 1];
            }
        }

        // 平均値　割　カーソル移動時間
        for (int j = 0; j < num_max; j++)
        {
            // The sum of consecutive gaps is the distance from the first sized area to the last:
            // positions 0.2, 0.5 and 0.8 give 0.6.
            strengthParams[_teamNo].swimGaugeData.gaugeCheckInterval += posSpacing[j];
        }

        num_max += 1; // 終了点分足して帳尻を合わせる(端っこが次の地点)
        // Divides by the number of areas, not gaps, then converts to time: 0.6 / 3 = 0.2, times a
        // 2.0 pass gives 0.4 between checks. A single area gives an interval of 0.
        strengthParams[_teamNo].swimGaugeData.gaugeCheckInterval = (strengthParams[_teamNo].swimGaugeData.gaugeCheckInterval / num_max) * strengthParams[_teamNo].swimGaugeData.cursorMoveTime;
        // One check per sized area; if there are none this is 0, and AiStateSwim never starts a
        // sequence.
        strengthParams[_teamNo].swimGaugeData.numGaugeCheck = i;
        // Stored so AiStateDiving can notice when the character's swim type changes.
        aiSwimDatas[_teamNo].swimType = _swimType;
    }

    /// <summary>
    /// Reads the interval that SetSwimParam computed, so it must be called after SetSwimParam.
    /// </summary>
    public void InitCharacter(int _teamNo)
    {
        aiSwimDatas[_teamNo].countGaugeCommon = 0;
        aiSwimDatas[_teamNo].countGaugeBad = 0;
        aiSwimDatas[_teamNo].countGaugeImpact = 0;
        aiSwimDatas[_teamNo].numGaugeCheck = 0;
        
        // Each timer is a fresh draw. relayDiveWaitTime is not drawn here, so its first use sees
        // the value it already holds, which is zero on a new instance.
        aiSwimDatas[_teamNo].turnWaitTime = GetTurnWaitTime(_teamNo);
        aiSwimDatas[_teamNo].diveWaitTime = GetDiveWaitTime(_teamNo);
        aiSwimDatas[_teamNo].divingInterval = GetUnderWaterInterval(_teamNo);

        aiSwimDatas[_teamNo].swimPlayAnimTime = 0;

        aiSwimDatas[_teamNo].gaugeMoveTime = 0;
        aiSwimDatas[_teamNo].gaugeState = TimingGauge.GaugeState.MAX;
		aiSwimDatas[_teamNo].gaugeCheckInterval = GetGaugeCheckInterval(_teamNo);
        aiSwimDatas[_teamNo].isGaugeActionStart = false;
        aiSwimDatas[_teamNo].isGaugeActionEnd = false;
        aiSwimDatas[_teamNo].isBad = false;
    }

    public CharacterScript GetChara(int _teamNo,int _charaNo) { return SingletonCustom<MainCharacterManager>.Instance.CharaList[_teamNo].charas[_charaNo]; }

    public void AiStateJumpStandby(int _teamNo, int _charaNo)
    {
        aiSwimDatas[_teamNo].diveWaitTime -= Time.deltaTime; // とびこみ待ち時間短縮

        if (aiSwimDatas[_teamNo].diveWaitTime <= 0)  // 潜り待機中待ち時間終了
        {
            GetChara(_teamNo, _charaNo).JumpInAction(false);  // とびこみ演出
            // Because the timer stays at zero, any further call fires the jump again; the caller
            // has to leave this state once the jump happens.
            aiSwimDatas[_teamNo].diveWaitTime = 0;
            GetChara(_teamNo, _charaNo).SetAction(null, true, true);
        }
    }

    public void AiStateRelayJumpStandby(int _teamNo, int _charaNo)
    {
        aiSwimDatas[_teamNo].relayDiveWaitTime -= Time.deltaTime;  // とびこみ時間を短縮する

        if (aiSwimDatas[_teamNo].relayDiveWaitTime <= 0) // とびこみ時間短縮終了
        {
            GetChara(_teamNo, _charaNo).JumpInAction(false);  // ジャンプ演出
            // Redraws the wait for the next relay dive and clears the IMPACT and BAD counters, so
            // both caps start over.
            aiSwimDatas[_teamNo].relayDiveWaitTime = GetRelayDiveWaitTime(_teamNo);
            aiSwimDatas[_teamNo].countGaugeImpact = 0;
            aiSwimDatas[_teamNo].countGaugeBad = 0;
            GetChara(_teamNo, _charaNo).SetAction(null, true,true); // とびこみ演出終了次第次の行動(水中)リセットを起こさせる
        }
    }

    public void AiStateSwim(int _teamNo, int _charaNo)
    {
        // gaugeMoveTime advances only while the character is in STANDARD.
        if (GetChara(_teamNo, _charaNo).CheckActionState(CharacterScript.ActionState.STANDARD) == false) return;

        // カーソル移動ゲージ
        aiSwimDatas[_teamNo].gaugeMoveTime += Time.deltaTime;

        // A sequence starts once the animation loop has ended, this pass's sequence hasn't
        // finished, and fewer checks have run than there are areas.
        if ((GetChara(_teamNo, _charaNo).PlayAni.IsLoopEnd) && (aiSwimDatas[_teamNo].isGaugeActionEnd == false ) && (GetNumGaugeCheck(_teamNo) != aiSwimDatas[_teamNo].numGaugeCheck))
        {
            // ゲージチェック演出実行
            aiSwimDatas[_teamNo].gaugeCheckInterval = 0.0f;
            // Zeroing the interval makes the first check fire in the same frame.
            aiSwimDatas[_teamNo].isGaugeActionStart = true; // ゲージ演出実行状態にする
        }

        // ゲージチェック演出実行状態
        if (aiSwimDatas[_teamNo].isGaugeActionStart == true)
        {
            aiSwimDatas[_teamNo].gaugeCheckInterval -= Time.deltaTime;

            if (aiSwimDatas[_teamNo].gaugeCheckInterval <= 0)
            {
                // Only teams 0 to 4 can get a perfect result; teams 5 to 7 go straight to the BAD
                // or COMMON roll.
                if (GetPerfectOdds(_teamNo) && (_teamNo < 5))
                {
                    // パーフェクトの許容数を超えているならば外にする
                    if (GetMaxContinuesPerfect(_teamNo, CAC.FM.GetPoolDistance() == GameDataParams.GetPlayPoolSize(1)) != -1 && aiSwimDatas[_teamNo].countGaugeImpact >= GetMaxContinuesPerfect(_teamNo, CAC.FM.GetPoolDistance() == GameDataParams.GetPlayPoolSize(1)))
                    {
                        // Reached when the streak cap is hit. With a cap of 3, the fourth straight
                        // perfect roll lands here and becomes BAD if the bad check passes,
                        // otherwise COMMON.
                        if (GetGaugeBadCheck(_teamNo))
                        {
                            // 悪チェックに引っかかった
                            SetSwimState(_teamNo, _charaNo, TimingGauge.GaugeState.BAD);
                            aiSwimDatas[_teamNo].isBad = true;

                        }
                        else
                        {
                            // マルか中央判定にする
                            SetSwimState(_teamNo, _charaNo, TimingGauge.GaugeState.COMMON);
                            aiSwimDatas[_teamNo].isBad = false;
                        }
                        aiSwimDatas[_teamNo].countGaugeImpact = 0; // 加速回数リセットはこの中の場合

                    }
                    else
                    { 
                        SetSwimState(_teamNo, _charaNo, TimingGauge.GaugeState.IMPACT);
                    }
                }
                else
                if (GetGaugeBadCheck(_teamNo))
                {
                    // 悪タイミング外し
                    SetSwimState(_teamNo, _charaNo, TimingGauge.GaugeState.BAD);
                    // BAD ends a perfect streak, and isBad blocks another BAD on the next check.
                    aiSwimDatas[_teamNo].isBad = true;
                    aiSwimDatas[_teamNo].countGaugeImpact = 0; // 加速回数リセットはこの中の場合

                }
                else
                {
                    SetSwimState(_teamNo, _charaNo, TimingGauge.GaugeState.COMMON);
                    aiSwimDatas[_teamNo].countGaugeImpact = 0;
                    aiSwimDatas[_teamNo].isBad = false;
                }

                // ゲージチェック演出リセット状態
                aiSwimDatas[_teamNo].numGaugeCheck++;
                // Reloads the interval before the next check in this sequence.
                aiSwimDatas[_teamNo].gaugeCheckInterval = GetGaugeCheckInterval(_teamNo);
                if (GetNumGaugeCheck(_teamNo) == aiSwimDatas[_teamNo].numGaugeCheck)
                {
                    // isGaugeActionEnd stops a new sequence from opening until the cursor pass
                    // ends.
                    aiSwimDatas[_teamNo].isGaugeActionStart = false;  // ゲージ演出開始終了状態にする(ここ以下はリセット)
                    aiSwimDatas[_teamNo].isGaugeActionEnd   = true;
                }
            }
        }

        // カーソル移動時間終了
        if (aiSwimDatas[_teamNo].gaugeMoveTime >= GetCursorMoveTime(_teamNo))
        {
            // After a full pass, the per-pass state is cleared. countGaugeBad and countGaugeImpact
            // carry over; clearing isBad lets the next pass open with a BAD.
            aiSwimDatas[_teamNo].numGaugeCheck = 0; //チェック回数リセット

            // リセットCPU挙動
            aiSwimDatas[_teamNo].gaugeMoveTime = aiSwimDatas[_teamNo].gaugeCheckInterval = 0;
            aiSwimDatas[_teamNo].isGaugeActionStart = aiSwimDatas[_teamNo].isGaugeActionEnd = aiSwimDatas[_teamNo].isBad = false;
        }
    }

    private bool GetGaugeBadCheck(int _teamNo)
    {
        // badOdds is rolled first, so a roll is used up on every call. After that, the previous
        // check must not have been BAD, and countGaugeBad must be below the cap; only
        // InitCharacter, the relay jump and ResetSwimData reset that counter.
        return ((GetBadOdds(_teamNo)) && (aiSwimDatas[_teamNo].isBad == false) && (aiSwimDatas[_teamNo].countGaugeBad < GetMaxExecutionBad(_teamNo, CAC.FM.GetPoolDistance() == GameDataParams.GetPlayPoolSize(1))));
    }

    private void SetSwimState(int _teamNo,int _charaNo, TimingGauge.GaugeState _gaugeState)
    {
        // A state other than IMPACT, COMMON or BAD is recorded without updating any counter.
        switch(_gaugeState)
        {
            case TimingGauge.GaugeState.IMPACT:
                aiSwimDatas[_teamNo].countGaugeImpact++;
                break;
            case TimingGauge.GaugeState.COMMON:
                aiSwimDatas[_teamNo].countGaugeCommon++;
                break;
            case TimingGauge.GaugeState.BAD:
                aiSwimDatas[_teamNo].countGaugeBad++;
                break;
        }

        aiSwimDatas[_teamNo].gaugeState = _gaugeState;
        GetChara(_teamNo, _charaNo).ControlAccel(_gaugeState, RandomValue(RANGE_PERFECT_RAITO));
        GetChara(_teamNo, _charaNo).SetCharaPlayAnimGaugeState(_gaugeState);
    }

    private void ResetSwimData(int _teamNo,int _charaNo)
    {
        // Clears the sequence and the IMPACT and BAD counters but keeps countGaugeCommon and the
        // countdown timers.
        aiSwimDatas[_teamNo].numGaugeCheck = 0;

        aiSwimDatas[_teamNo].countGaugeImpact = 0;
        aiSwimDatas[_teamNo].countGaugeBad = 0;

        aiSwimDatas[_teamNo].gaugeMoveTime = 0;
        aiSwimDatas[_teamNo].gaugeCheckInterval = 0;
        aiSwimDatas[_teamNo].isGaugeActionStart = aiSwimDatas[_teamNo].isGaugeActionEnd = aiSwimDatas[_teamNo].isBad = false;
    }

    public void AiStateDiving(int _teamNo, int _charaNo)
    {
        if (GetChara(_teamNo, _charaNo).CheckActionState(CharacterScript.ActionState.DIVING) == false) return;

        GetChara(_teamNo, _charaNo).SetActionState(CharacterScript.ActionState.DIVING);

        // 潜水インターバル
        aiSwimDatas[_teamNo].divingInterval -= Time.deltaTime;

        // 潜水
        if (aiSwimDatas[_teamNo].divingInterval <= 0)
        {

            // Each time the interval runs out, the character gets an IMPACT push at the full 1.0
            // ratio and a new interval is drawn.
            GetChara(_teamNo, _charaNo).ControlAccel(TimingGauge.GaugeState.IMPACT, 1.0f);
            aiSwimDatas[_teamNo].divingInterval = GetUnderWaterInterval(_teamNo);
            // ここで泳ぎ状態を再取得
            if(GetChara(_teamNo, _charaNo).GetSwimType() != aiSwimDatas[_teamNo].swimType)
            {
                // 変わったら再度ゲージチェック回数計算
                SetSwimParam(_teamNo, GetChara(_teamNo, _charaNo).GetSwimType());
                // A new swim type needs a new check count and spacing, so the layout is recomputed
                // and any half-run sequence is dropped; the team's odds stay as they are.
                ResetSwimData(_teamNo, _charaNo);
            }

        }
    }

    public void AiStateTurn(int _teamNo, int _charaNo)
    {
        // 折り返しインターバル
        aiSwimDatas[_teamNo].turnWaitTime -= Time.deltaTime;

        // When the turn wait runs out, only the IMPACT streak is cleared and a new wait is drawn;
        // the character itself isn't called.
        if(aiSwimDatas[_teamNo].turnWaitTime <= 0)
        {
            aiSwimDatas[_teamNo].countGaugeImpact = 0;
            aiSwimDatas[_teamNo].turnWaitTime = GetTurnWaitTime(_teamNo);
        }
    }
}
