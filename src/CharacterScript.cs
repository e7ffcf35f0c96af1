/*
 * Runs one swimmer through a pool race. Init sets up physics, body size, stats and animation, and
 * must run before UpdateMethod. UpdateMethod is then called every frame and advances actionState:
 * JUMP_IN, DIVING, STANDARD, then TURN_START and TURN on every length except the last, and finally
 * GOAL. Wall contact with objects tagged "Goal" starts the turn or finish steps, and gauge results
 * passed to ControlAccel add velocity and drain stamina. A separate list of AI delegates, filled
 * by SetAction and run by AiAction, drives CPU behaviour and scripted walks, while coroutines
 * animate climbing onto the stand and out of the pool. Direction helpers flip vectors on odd
 * formations and on return lengths, so one set of code serves both swimming directions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;
using IEnumerator = System.Collections.IEnumerator;
using Math = System.Math;
using Type = System.Type;

public class CharacterScript : MonoBehaviour
{
	public static readonly float WALK_SPEED = 0.6f;
	/// <summary>
	/// Used as the distance-capped speed factor in the scripted walks (AiReturnBench, AiMovePos),
	/// so within one unit of the target the walk slows in proportion to the remaining distance.
	/// </summary>
	protected static readonly float SYSTEM_MOVE_SPEED = 1f;
	public static readonly float NEAR_DISTANCE = 1.5f;

	/// <summary>
	/// Scratch vector shared by many methods to avoid allocating; only index 0 is used, and every
	/// writer sets the components it needs before reading them.
	/// </summary>
	readonly protected Vector3[] calcVec = new Vector3[2];

	// 状態の種類
	public enum ActionState
	{
		/// <summary>
		/// UpdateMethod has a per-frame handler only for JUMP_IN, DIVING, STANDARD and GOAL; every
		/// other value falls to the default branch, which keeps the body floating at the water
		/// surface.
		/// </summary>
		WAIT,
		GET_ON_JUMP_STAND,
		STANDBY,
		GET_SET,
		JUMP_STANDBY,
		JUMP_IN,
		DIVING,
		STANDARD,
		TURN_START,
		TURN,	
		MOVE_POS,
		FREEZE,
		CLIMB_OUT_POOL,
		GOAL,
		BENCH,
		STEAL,
		NONE
	}

	// AI行動関数
	public delegate void AiActionMethod();

	// パーツの種類
	public enum BodyPartsList
	{
		/// <summary>
		/// These values double as indexes into BodyParts.rendererList, so the renderer array
		/// assigned in the inspector must follow this order.
		/// </summary>
		HEAD,
		BODY,
		HIP,
		SHOULDER_L,
		SHOULDER_R,
		ARM_L,
		ARM_R,
		LEG_L,
		LEG_R
	}
	/// <summary>
	/// Each mask bit is 1 shifted by the matching BodyPartsList index, e.g. LEG_R (8) gives 256;
	/// UPPER_BODY and LOWER_BODY cover ALL with no shared bits.
	/// </summary>
	[Flags]
	public enum BodyPartsMask
	{
		HEAD = 1 << (int)BodyPartsList.HEAD,
		BODY = 1 << (int)BodyPartsList.BODY,
		HIP = 1 << (int)BodyPartsList.HIP,
		SHOULDER_L = 1 << (int)BodyPartsList.SHOULDER_L,
		SHOULDER_R = 1 << (int)BodyPartsList.SHOULDER_R,
		ARM_L = 1 << (int)BodyPartsList.ARM_L,
		ARM_R = 1 << (int)BodyPartsList.ARM_R,
		LEG_L = 1 << (int)BodyPartsList.LEG_L,
		LEG_R = 1 << (int)BodyPartsList.LEG_R,
		NONE = 0,
		UPPER_BODY = HEAD | BODY | SHOULDER_L | SHOULDER_R | ARM_L | ARM_R,
		LOWER_BODY = HIP | LEG_L | LEG_R,
		ALL = UPPER_BODY | LOWER_BODY,

	}

	// リレーの動作にかかる時間
	public struct ActionTimeData
	{
		public float tossTime;
		public float attackTime;
		public float spikeAfterTime;
		public float freezeTimeLanding;
		public float freezeTimeToss;
		public float freezeTimeAttack;
		public float freezeTimeBlock;
		public float freezeTimeMiss;
		public float freezeTimeKnockBack;
		public ActionTimeData(float _tossTime, float _attackTime, float _spikeAfterTime, float _freezeTimeLanding, float _freezeTimeToss, float _freezeTimeAttack, float _freezeTimeBlock, float _freezeTimeMiss, float _freezeTimeKnockBack) : this()
		{
			this.tossTime = _tossTime;
			this.attackTime = _attackTime;
			this.spikeAfterTime = _spikeAfterTime;
			this.freezeTimeLanding = _freezeTimeLanding;
			this.freezeTimeToss = _freezeTimeToss;
			this.freezeTimeAttack = _freezeTimeAttack;
			this.freezeTimeBlock = _freezeTimeBlock;
			this.freezeTimeMiss = _freezeTimeMiss;
			this.freezeTimeKnockBack = _freezeTimeKnockBack;
		}
	}
	/// <summary>
	/// Arguments map in order onto the struct fields, e.g. tossTime 0.75, attackTime 2.00 and
	/// freezeTimeKnockBack 2.
	/// </summary>
	public static readonly ActionTimeData actionTimeData = new ActionTimeData(0.75f, 2.00f, 0.25f, 0.5f, 0.25f, 1.00f, 0.50f, 1f, 2f);

	/// <summary>
	/// Euler target shared by MoveRot and LookTarget; only its Y component is ever nonzero, so
	/// turning stays about the vertical axis.
	/// </summary>
	protected Vector3 rot;									// 回転させる大きさ
	/// <summary>
	/// AiAction runs only the last delegate in this list; SetAction replaces the whole list with
	/// one entry, while SetNextAction appends one.
	/// </summary>
	protected List<AiActionMethod> aiActionMethod = new List<AiActionMethod>();		// AI行動関数
	protected ActionState actionState;						// 状態の種類

	/// <summary>
	/// Visual child whose local pose ResetObjPosition zeroes and whose layer SettingLayer changes.
	/// </summary>
	[SerializeField][Header("オブジェクト")] protected Transform obj;						// オブジェクト

	/// <summary>
	/// Applied to the Rigidbody's maxAngularVelocity in Init.
	/// </summary>
	protected float ANGULAR_VELOCITY_MAX = 250f;
	
	/// <summary>
	/// Upward acceleration per second that Float applies while the body is below the water surface;
	/// it is scaled by deltaTime, e.g. 20 × 0.016 adds about 0.32 per frame.
	/// </summary>
	protected float FLOAT_POWER = 20f;

	/// <summary>
	/// Size of the velocity change applied on entry in JumpInAction; on a turn, StateJumpIn also
	/// sets the downward speed to a quarter of this value.
	/// </summary>
	protected float DIVING_POWER = 4f;
	protected float TURN_KICK_POWER = 3f;

	/// <summary>
	/// Downward acceleration per second applied by AddGravity, scaled by deltaTime and by the
	/// caller's multiplier.
	/// </summary>
	protected float ADD_GRAVITY = 400f;
	/// <summary>
	/// SYSTEM_SPEED_MIN and SYSTEM_SPEED_MAX clamp the speed multiplier of scripted walks to the
	/// range 1.5 to 3, however near or far the target is.
	/// </summary>
	protected float SYSTEM_SPEED_MIN = 1.5f;
	protected float SYSTEM_SPEED_MAX = 3f;
	protected float RUN_SPEED = 1f;

	/// <summary>
	/// Arrival radius for MoveTarget, RunTowardTarget and CheckKickoffPosition.
	/// </summary>
	protected float STOP_CHECK_DISTANCE = 0.1f;
	/// <summary>
	/// Multiple of character height that StateDiving adds ahead of the body when it asks whether
	/// the wall limit is near.
	/// </summary>
	protected float DIVING_FLOAT_OFFSET = 2f;
	/// <summary>
	/// Backward velocity change applied on a BAD or MISS stroke.
	/// </summary>
	protected float ACCEL_REDUCE = 0.2f;
	protected float SPEED_MAX = 10f;
	/// <summary>
	/// Floor on the absolute Z speed that LimitMinSpeed enforces after each stroke.
	/// </summary>
	protected float SPEED_MIN = 0.5f;
	/// <summary>
	/// Base stamina cost per stroke, indexed by result: 0 for IMPACT and for a CPU COMMON stroke, 1
	/// for a player COMMON stroke, 2 for BAD or MISS.
	/// </summary>
	protected float[] STAMINA_DECREASE = { 30f, 40f, 45f };
	/// <summary>
	/// Divisor for the base cost, indexed by the swim type cast to int, so every type value passed
	/// to GetStaminaDecrease needs an entry here.
	/// </summary>
	protected float[] STAMINA_DECREASE_MAG = {2f, 1f, 3f, 2f};
	/// <summary>
	/// Multiplier on acceleration once stamina reaches zero, so strokes give a fifth of their
	/// normal push.
	/// </summary>
	protected float EMPTY_STAMINA_SPEED_MAG = 0.2f;
	/// <summary>
	/// Normal animation speed multiplier; the climbing coroutines double it for their jump and
	/// climb legs and then restore this value.
	/// </summary>
	protected float DEF_MOTION_SPEED_MAG = 1.25f;
	protected float[] STAMINA_RECOVRY_MAG = { 0.25f, 0.5f, 0.75f };
	protected float[] ACCEL_CORR_SWIM = { 0.8f, 2f, 0.2f, 1f };

	/// <summary>
	/// Set in Init; OnDrawGizmos checks it to skip drawing before Init has run.
	/// </summary>
	protected Rigidbody rigid;								// 物理

	protected Vector3 defPos;								// デフォルト位置
	/// <summary>
	/// UpdateMethod shifts nowPos into prevPos every frame, so the pair holds the last frame's
	/// displacement for GetMoveVec and MoveRot.
	/// </summary>
	protected Vector3 prevPos;								// 移動量を参照する時の前フレームの位置
	protected Vector3 nowPos;								// 移動量用の最新フレーム

	/// <summary>
	/// Compared against the current position by CheckKickoffPosition.
	/// </summary>
	protected Vector3 gameStartStandbyPos;					// ゲームスタート前待機位置

	protected Vector3 returnBenchPos;						// ベンチに戻る位置

	protected Vector3 movePos;								// 移動する座標
	/// <summary>
	/// Set by StartMovePos and cleared by AiMovePos on arrival; while false, AiMovePos does
	/// nothing.
	/// </summary>
	protected bool isMovePos;								// 指定座標を移動中フラグ
	protected float moveSpeedMag;							// 指定座標を目指す時のスピード
	
	/// <summary>
	/// When set, AiMovePos starts a second move back to moveReturnPos after arriving, and clears
	/// this flag first so the trip happens only once.
	/// </summary>
	protected bool isMoveReturn;							// 移動終了時に戻る
	protected Vector3 moveReturnPos;						// 戻る座標

	/// <summary>
	/// MoveTarget heads for the last element and removes reached waypoints until one remains;
	/// SetAction resets it to a single zero vector, so index 0 exists after any SetAction.
	/// </summary>
	protected List<Vector3> movePoslist = new List<Vector3>();	// 移動座標から目的地までを含めた移動座標

	protected float actionInterval;							// 行動後の待機時間
	protected float controlInterval;						// 操作後の待機時間
	/// <summary>
	/// Copied from statusData.moveDelay, or from an explicit value, by ResetMoveInterval and read
	/// back through GetMoveInterval.
	/// </summary>
	protected float moveDelay;								// 移動出来るようになるまでの時間
	protected float triggerCheckInterval;					// 接触判定を呼び出す間隔
	protected float runTime;								// 走る時間

	protected string AiState;								// 状態名

	protected float freezeTime;								// 硬直時間
	protected float runAnimationTime;						// 走りのモーション時間
	protected float runAnimationSpeed = 20f;				// 走りのモーション速度
	protected float throwAnimationTime;						// 投げのモーション時間

	protected int playSeRunCnt;								// 走りのSEを鳴らす回数

	protected float runSeInterval;							// 走りのSEを鳴らす間隔

	/// <summary>
	/// Countdown of one second, started by DivingStart, that must run out before StateDiving lets
	/// buoyancy lift the swimmer again.
	/// </summary>
	protected float divingTime;								// 潜行時間
	/// <summary>
	/// True from JumpStandby or JumpInAction until Goal; it gates swimTime, the swim effects, the
	/// shadow scale and GetSwamDistance.
	/// </summary>
	protected bool isTimeMeasure;							// タイム計測
	protected float swimTime;								// 泳いでいた時間

	protected float swimAnimationTime;						// 泳ぎのモーション時間
	protected float swimAnimationSpeed = 2f;				// 泳ぎのモーション速度

	protected bool isChangeAnimationNeutral;
	/// <summary>
	/// Set to 1 whenever an action is set and reduced by AiAction each frame; a non-immediate
	/// SetAction or SetNextAction takes effect only once it has reached zero.
	/// </summary>
	protected float actionChangeInterval;					// 移行に掛かる時間

	/// <summary>
	/// Set by TurnStart and carried into JumpInAction by TurnKick, so the push-off after a turn
	/// skips the dive motion and splash; StateDiving clears it near the surface.
	/// </summary>
	protected bool isTurn;									// ターン
	/// <summary>
	/// isDive becomes true once the body is two body sizes under the surface; isDiving is cleared
	/// when a player-controlled swimmer comes back near the surface.
	/// </summary>
	protected bool isDive;									// 潜水
	protected bool isDiving;								// 潜水中
	protected bool isDoneGetSet;							// ゲットセット完了
	/// <summary>
	/// Number of finished lengths, incremented in TurnKick; its parity picks the swimming direction
	/// through CheckReturnMove.
	/// </summary>
	protected int swamLaneNum;								// 現在泳いでいるレーンの数
	
	protected bool isIndividualMedley;						// 個人メドレーか
	/// <summary>
	/// Index into GameDataParams.MedleySwimTypeList, advanced in TurnKick when CheckChangeSwimType
	/// says the stroke changes.
	/// </summary>
	protected int medleyNo;									// メドレーの順番

	/// <summary>
	/// isGoalLastMinute and isGoalSoon make each near-goal notification in StateSwimming fire only
	/// once per race.
	/// </summary>
	protected bool isGoalLastMinute;						// ゴ―ル付近に差し掛かった
	protected bool isGoalSoon;								// ゴ―ルが見え始めた

	public bool IsMovePos => isMovePos;						// 座標移動中フラグ
	public bool IsMoveReturn => isMoveReturn;				// 移動終了時に戻る
	public bool IsTurn => isTurn;							// ターン中
	public float SwimTime => swimTime;						// 泳いでいた時間
	public bool IsGoalLastMinute => isGoalLastMinute;		// ゴ―ル付近に差し掛かった
	public bool IsGoalSoon => isGoalSoon;                   // ゴ―ルが見え始めた

	[SerializeField][Header("体のパーツ")] 
	protected BodyParts bodyParts;

	// ScriptableObject系 --------------------------------

	protected float charaBodySize;						// サイズ1
	/// <summary>
	/// Collider height times the world Y scale, so it is in world units; many offsets below are
	/// fractions of it.
	/// </summary>
	protected float charaHeight;							// 足を含めた身長

	/// <summary>
	/// Each pair is [base, gain per ten stat points]; arguments follow the constructor order
	/// moveSpeed, divingAccel, moveAccel, stamina, cursorSpeedMag, which differs from the field
	/// order.
	/// </summary>
	protected ParamColcData paramColcData = new ParamColcData(new float[] { 0.6f, 0.2f }, 
			new float[] { 0.01f, 0.005f },
			new float[] { 0.05f, 0.025f },
			new float[] { 150f, 50f },
			new float[] { 0.8f, 0.5f });

	// 採点 ---------------------------------------------
	protected float gaugeValue;								// ゲージの値10～110
	protected float cursorRotTime;                          // 回転時間
	protected float cursorRotSpeed = 0.5f;                  // 回転速度
	protected System.Action setPlayMethod;

	protected float kickPowerCorr = 1.5f;

	[SerializeField][Header("アニメーション再生クラス")]
	protected CharacterPlayAnimation playAni;				// アニメーション再生クラス
	/// <summary>
	/// Interpolation parameter from 0 to 1 shared by the coroutines; each leg resets it to 0 and
	/// loops until it passes 1.
	/// </summary>
	protected float motionTime;								// 再生時間
	protected Vector3 motionStartPos;						// 開始位置
	protected Vector3 motionEndPos;							// 終了位置
	protected Vector3 motionStartRot;						// 開始角度
	protected Vector3 motionEndRot;							// 終了角度
	/// <summary>
	/// Phase of the sine bob in StateGoal, reset to 0 by Goal.
	/// </summary>
	private float floatTime;								// ふわふわ時間

	[SerializeField][Header("飛び込みエフェクト")] protected ParticleSystem diveEffect;
	[SerializeField][Header("泳ぐエフェクトを集めたアンカー")] protected GameObject swimEffectAnchor;
	// ----------------------------------------------------

	protected AccelEffect accelEffectPref;                  // 加速エフェクトのPrefab
    /// <summary>
    /// Instance created by CreateAccelEffect; each call replaces the reference with a new instance.
    /// </summary>
    protected AccelEffect accelEffect;                      // 生成した加速エフェクト

	// AI動行用変数---------------------------------------
	protected float aiActionTime;																// ゲーム起動後からの継続時間
	protected float actionLagTime;																// 移行に掛かる時間
	protected bool isInitAiAction;																// 初回行動処理
	protected bool isCallAiAction;                                                              // 行動が開始されたか
	protected RaycastHit raycastHit;															// ヒットオブジェクト
	/// <summary>
	/// Reduced by deltaTime each AiAction call and settable from outside through
	/// IgnoreObstacleTime.
	/// </summary>
	protected float ignoreObstacleTime;															// 障害物が無い時にそこに仲間がいても避けないように
	protected float joyJumpInterval;															// 時動ジャンプ判定を呼ぶ間隔

	bool isMoveOverNet;                                                                         // プレーヤーの逆側にいられるか

	// ----------------------------------------------------

	// 基本パラメータ -------------------------------------

	public Rigidbody Rigid => rigid;

	protected int teamNo;									// チーム番号 : 0～自チーム内での番号
	/// <summary>
	/// Set to 1 when teamNo is 0 and to 0 for every other team.
	/// </summary>
	protected int opponentTeamNo;							// 対戦相手のチーム番号
	protected int charaNo;                                  // キャラクター番号 : ０～自チームの0～n番目
	protected int charaDataNo;                              // キャラクターのデータが入ってる番号
	public int TeamNo
	{
		get => teamNo;
		set => teamNo = value;
	}
	public int CharaNo
	{
		get => charaNo;
		set => charaNo = value;
	}

	public int FormationNo
	{
		get => formationNo;
		set => formationNo = value;
	}

	/// <summary>
	/// Character name loaded from SchoolData and returned by GetName; it is separate from
	/// gameObject.name.
	/// </summary>
	protected string name;                                  // 名前
	protected int uniformNumber;                            // 背番号
	protected int formationNo;								// 陣形番号
	protected Transform formationAnchor;					// 陣形アンカー
	protected Vector3 formationPos;                         // 陣形位置
	
	public CapsuleCollider Collider => charaCollider;
	[SerializeField][Header("コライダー")] protected CapsuleCollider charaCollider;				// キャラクターの当たり判定オブジェクト
	[SerializeField][Header("影")] protected tk2dSpriteController shadow;			// 影のオブジェクト
	
	/// <summary>
	/// Shadow scale captured in Init and restored by UpdateShadowPos.
	/// </summary>
	protected Vector3 shadowDefSize;						// 影のデフォルトサイズ 
	protected GameDataParams.SwimType swimType;             // 泳法種類

	protected StatusType charaParam;						// デフォルトパラメータ
	/// <summary>
	/// Working stats derived from charaParam in SettingCharaParameter; stamina is spent from here
	/// during the race.
	/// </summary>
	protected StatusData statusData;                        // 加工したパラメータ

	/// <summary>
	/// Name of the last AI delegate, written by UpdateDebugActionState so it can be read in the
	/// inspector.
	/// </summary>
	[Header("AI行動")]
	public string debugActionState;

	public string GetName() => name;
	public int GetUniformNumber() => uniformNumber;
	public GameDataParams.SwimType GetSwimType() => swimType;
	public StatusType GetCharaParam() => charaParam;
	public StatusData GetStatusData() => statusData;
	/// <summary>
	/// Remaining stamina as a fraction clamped to 0..1, e.g. 660 left of 1320 gives 0.5.
	/// </summary>
	public float GetStaminaPer() => Mathf.Max(Mathf.Min(statusData.stamina / statusData.staminaBase, 1f), 0f);
	public Transform GetFormationAnchor() => formationAnchor;
	public bool IsShow() => gameObject.activeSelf;
	public bool IsStaminaEmpty() => statusData.stamina <= 0f;
	public CharacterPlayAnimation PlayAni => playAni;
	/// <summary>
	/// Recomputed at the start of every UpdateMethod by CheckShowCamera.
	/// </summary>
	private bool isShowCamera = false;
	public float IgnoreObstacleTime
	{
		get { return ignoreObstacleTime; }
		set { ignoreObstacleTime = value; }
	}

	/// <summary>
	/// Needs charaCollider, obj, playAni, bodyParts and a non-null formation anchor to be set; it
	/// places the swimmer, derives stats, detaches the shadow and registers the swim type with the
	/// CPU AI.
	/// </summary>
	public void Init(int _teamNo, int _charaNo, int _formationNo, int _charaDataNo, Transform _formationAnchor, GameDataParams.SwimType _swimType, bool _isIndividualMedley)
	{
		rigid = GetComponent<Rigidbody>();
		Rigid.maxAngularVelocity = this.ANGULAR_VELOCITY_MAX;
		
		// Body size is the collider diameter in world units, e.g. radius 0.25 at X scale 2 gives
		// 1.
		charaBodySize = charaCollider.radius * charaCollider.transform.lossyScale.x * 2f;
		charaHeight = charaCollider.height * charaCollider.transform.lossyScale.y;
		
		// Appends the team and character numbers to the GameObject name, e.g. team 1, character 0
		// adds "1_0"; a second Init call appends them again.
		gameObject.name += string.Concat(_teamNo, "_", _charaNo);

		this.teamNo = _teamNo;
		this.opponentTeamNo = (this.teamNo == 0) ? 1 : 0;
		this.charaNo = _charaNo;
		this.charaDataNo = _charaDataNo;

		this.swimType = _swimType;

		this.formationNo = _formationNo;

		this.runAnimationTime = 0f;
		this.playSeRunCnt = 0;
		
		formationAnchor = _formationAnchor;
		
		transform.position = formationAnchor.position;
		// Backstrokers start in the water: at surface height, 0.6 body sizes forward in local Z,
		// and with gravity off so they stay there until JumpInAction turns it back on.
		if (swimType == GameDataParams.SwimType.BACK)
		{

			Transform anchor = CAC.FM.GetFieldData().waterSurfaceAnchor;
			transform.SetPositionY(anchor.position.y);
			transform.SetLocalPositionZ(GetCharaBodySize() * 0.6f);
			Rigid.useGravity = false;
		}
		else
        {
			// Everyone else stands on the anchor, raised by half the character height.
			transform.AddLocalPositionY(GetCharaHeight() * 0.5f);
        }

		// All three positions start equal, so the first frame's GetMoveVec is zero.
		defPos = nowPos = prevPos = transform.position;
		transform.rotation = formationAnchor.rotation;

		SettingLayer("Character");

		// Must come after teamNo and charaDataNo are assigned, because the stat and uniform
		// lookups use both.
		SettingCharaParameter();

		// The shadow is reparented under the object anchor so it stops inheriting the swimmer's
		// rotation; UpdateShadowPos moves it every frame instead.
		if (shadow)
        {
			shadowDefSize = shadow.Scale;
			shadow.transform.SetParent(CAC.FM.GetObjAnchor());
		}

		// The last argument tells the animation player whether this team is computer-controlled.
		playAni.InitMethod(obj, this, swimType , teamNo < 5, !CAC.MCM.IsPlayer(teamNo));
		CAC.MCM.CpuAi.SetSwimParam(_teamNo, swimType);
		CAC.MCM.CpuAi.InitCharacter(_teamNo);

		swamLaneNum = 0;

		isIndividualMedley = _isIndividualMedley;
		medleyNo = 0;

		// Restores the normal animation speed, which the climb coroutines may have changed.
		motionSpeedMag = DEF_MOTION_SPEED_MAG;
	}

	/// <summary>
	/// Each stat is base + gain × (stat / 10) using paramColcData, with stamina then scaled by the
	/// race length.
	/// </summary>
	protected void SettingCharaParameter()
	{

		// 能力
		charaParam = SchoolData.GetCommonCharaStatus(teamNo, charaDataNo);
		// Tutorial, mini-game and gacha modes replace the loaded stats with a flat 3 in each
		// category.
		if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TUTORIAL) || GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MINI_GAME) || GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.GACHA))
        {
			charaParam.speed = 3;
			charaParam.technique = 3;
			charaParam.accel = 3;
			charaParam.stamina = 3;

        }

		// 名前
		name = SchoolData.GetCommonCharacterName(teamNo, charaDataNo);

		CharaUniform.SetUniform(bodyParts.bodyAnchor.transform, SchoolData.GetCommonUniformNo(teamNo), SchoolData.GetCommonGenderType(teamNo) == SchoolData.GenderType.FEMALE, false, false, teamNo);

		// 速度
		statusData.moveSpeed = paramColcData.moveSpeed[0] + (paramColcData.moveSpeed[1] * (charaParam.speed / 10f));
		// With accel 3, divingAccel = 0.01 + 0.005 × 0.3 = 0.0115 and moveAccel = 0.05 + 0.025 ×
		// 0.3 = 0.0575; with speed 3 the line above gives moveSpeed 0.66.
		statusData.divingAccel = paramColcData.divingAccel[0] + (paramColcData.divingAccel[1] * (charaParam.accel / 10f));
		statusData.moveAccel = paramColcData.moveAccel[0] + (paramColcData.moveAccel[1] * (charaParam.accel / 10f));

		// Gacha mode doubles move speed after the formula, e.g. 0.66 becomes 1.32.
		if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.GACHA))
		{
			statusData.moveSpeed *= 2f;
		}

		// ディレイ
		statusData.moveDelay = 0f;

		// スタミナ
		statusData.stamina = statusData.staminaBase = paramColcData.stamina[0] + (paramColcData.stamina[1] * (charaParam.stamina / 10f));
		// Stamina scales with the total race distance over 25, e.g. 4 lengths of 50 gives 8, so
		// stamina stat 3 (150 + 50 × 0.3 = 165) becomes 1320.
		float swamScale = (CAC.MCM.SwimLaneNum * CAC.FM.GetPoolDistance()) / 25f;
		statusData.stamina = statusData.staminaBase *= swamScale;

		// カーソルの移動速度係数
		statusData.cursorSpeedMag = paramColcData.cursorSpeedMag[0] + (paramColcData.cursorSpeedMag[1] * (charaParam.technique / 10f));
	}

	/// <summary>
	/// 位置データをリセットをする
	/// </summary>
	public void ResetPosData()
	{
		// Call after teleporting so the next GetMoveVec does not report the jump as movement.
		nowPos = prevPos = transform.position;
	}

	/// <summary>
	/// 拘束時間を初期化
	/// </summary>
	/// <param name="_time"></param>
	public void ResetControlInterval(float _time = 0.1f)
	{
		controlInterval = _time;
	}

	/// <summary>
	/// 移動出来るようになるまでの時間を初期化
	/// </summary>
	public void ResetMoveInterval(float _delay = -1f)
	{
		// A negative delay means use the stat default in statusData.moveDelay.
		if(_delay < 0f)
        {
			moveDelay = statusData.moveDelay;
		}
		else
        {
			moveDelay = _delay;
		}
	}

	/// <summary>
	/// 更新
	/// </summary>
	public void UpdateMethod()
	{
		// Visibility is checked first so the effect toggles below use this frame's result.
		CheckShowCamera();

		UpdateShadowPos();

		// 移動量
		prevPos = nowPos;
		// Runs before the state handlers, so MoveRot and GetMoveVec see the displacement of the
		// previous frame.
		nowPos = transform.position;

		// 動きの種類ごとの処理
		switch (actionState)
		{
			// ジャンプで飛び込む
			case ActionState.JUMP_IN:
				StateJumpIn();
				break;
			// 潜行中
			case ActionState.DIVING:
				StateDiving();
				break;
			// とりあえず通常移動
			case ActionState.STANDARD:
				StateSwimming();
				break;
			case ActionState.GOAL:
				StateGoal();
				break;
			default:
				// Every non-racing state only holds the swimmer at the surface: it floats up while
				// below and has its vertical speed zeroed once above.
				Float(transform.position.y < CAC.FM.GetWaterSurfaceAnchor().transform.position.y);
				break;
		}

		// If the body sinks more than half a height below the field centre, it snaps back up to
		// the centre's height.
		if(transform.position.y < CAC.FM.GetFieldData().GetCenterPos().y - GetCharaHeight() * 0.5f)
        {
			transform.SetPositionY(CAC.FM.GetFieldData().GetCenterPos().y);
		}

		// タイムを計測中なら、泳いでいた時間を加算
		if (isTimeMeasure)
		{
			swimTime += Time.deltaTime;
		}

		// Swim and dive effects show only while some body renderer is visible to a camera and the
		// race timer runs.
		swimEffectAnchor.SetActive(isShowCamera && isTimeMeasure);
		diveEffect.gameObject.SetActive(isShowCamera && isTimeMeasure);

		// Animation speed is scaled by cursorSpeedMag, so a higher technique stat also speeds up
		// the motions.
		playAni.UpdateMethod(motionSpeedMag * statusData.cursorSpeedMag);

	}

	/// <summary>
	/// 影の位置
	/// </summary>
	public void UpdateShadowPos()
    {
		if (!shadow)
		{
			return;
		}
		// While racing the shadow keeps its full default scale; otherwise both X and Y take the
		// default X value.
		if (isTimeMeasure)
        {
			shadow.Scale = shadowDefSize;
		}
		else
        {
			shadow.ScaleX = shadowDefSize.x;
			shadow.ScaleY = shadowDefSize.x;
		}
		
		var pos = transform.position;
		// The shadow follows the swimmer in X and Z but stays at a fixed height above the object
		// anchor.
		shadow.transform.SetPosition(pos.x, CAC.FM.GetObjAnchor().position.y + 0.3909912f, pos.z);
	}

	/// <summary>
	/// 重力を足す
	/// </summary>
	protected void AddGravity(float _mag = 1f)
	{
		// Uses ForceMode.Acceleration, so mass is ignored; the velocity change per call is 400 ×
		// deltaTime × _mag.
		Rigid.AddForce(0 , -ADD_GRAVITY * _mag * Time.deltaTime, 0, ForceMode.Acceleration);
	}

	/// <summary>
	/// 地面から浮く力を足す
	/// </summary>
	protected void Float(bool _effect, float _mag = 1f)
	{
		// True adds buoyancy; false zeroes only the vertical velocity, which holds the body at its
		// current level.
		if(_effect)
        {
			Rigid.AddForce(0, FLOAT_POWER * _mag * Time.deltaTime, 0, ForceMode.Acceleration);
		}
		else
        {
			calcVec[0] = Rigid.velocity;
			calcVec[0].y = 0;
			Rigid.velocity = calcVec[0];
		}
	}

	/// <summary>
	/// 物理挙動停止
	/// </summary>
	public void RigidStop()
	{
		Rigid.isKinematic = true;
	}

	/// <summary>
	/// 移動
	/// </summary>
	/// <param name="_moveDir"></param>
	public void Move(Vector3 _moveDir, float _moveSpeed = 1f, float _speedMag = 1f, bool _moveRot = true)
	{
		// No movement while a throw animation timer is positive; otherwise the horizontal velocity
		// is replaced outright and the vertical speed is kept.
		if (throwAnimationTime > 0f)
        {
			return;
        }
		Vector3 moveVec = _moveDir;
		if (CAC.MCM.IsPlayer(teamNo))
		{
			moveVec *= statusData.moveSpeed * _moveSpeed * _speedMag;
		}
		else
		{
			// CPU speed is also multiplied by the AI's per-team adjustment, e.g. moveSpeed 0.66 ×
			// adjustment 0.9 × 1 × speedMag 3 gives 1.78.
			moveVec *= (statusData.moveSpeed * CAC.MCM.CpuAi.GetMoveSpeedAdjustment(teamNo) * _moveSpeed) * _speedMag;
        }
		moveVec.y = Rigid.velocity.y;
		Rigid.velocity = moveVec;
	}

	/// <summary>
	/// 移動方向に向く処理
	/// </summary>
	protected void MoveRot(Vector3 _moveDir, bool _immediate = false, bool _isCanStop = false)
	{
		// Turns only when the body moved more than 0.01 since the last frame, unless _isCanStop
		// forces it, so a swimmer standing still keeps its heading.
		float moveVec = CalcManager.Length(nowPos, prevPos);
		if (_isCanStop || moveVec > 0.01f)
		{
			calcVec[0] = _moveDir;
			//回転軸は地面と垂直になるようにする
			rot.x = 0;
			rot.y = CalcManager.Rot(calcVec[0], CalcManager.AXIS.Y, true);
			rot.z = 0;
			
			if (_immediate)
			{
				Rigid.MoveRotation(Quaternion.Euler(rot));
			}
			else
			{
				// Lerp factor 20 × deltaTime, about 0.33 at 60 fps, eases the heading toward the
				// target instead of snapping.
				Rigid.MoveRotation(Quaternion.Lerp(this.transform.rotation, Quaternion.Euler(rot), 20f * Time.deltaTime));
			}
		}
	}

    /// <summary>
    /// スピードにリミットを掛ける
    /// </summary>
    private void LimitMoveSpeed()
    {
        // The velocity is mapped into race direction; if it points backward along the current
        // length, the world Z speed is zeroed so the swimmer cannot drift back.
        Vector3 vec = ConvertRigidMoveVec(Rigid.velocity);
        if (vec.z < 0.0f)
        {
            calcVec[0] = Rigid.velocity;
            calcVec[0].z = 0.0f;
            Rigid.velocity = calcVec[0];
        }
    }

	/// <summary>
	/// 待機状態に入るときの処理
	/// </summary>
	public void SettingWait()
	{
		actionState = ActionState.WAIT;
		// Clears the AI list by forcing a null action, so AiAction runs nothing.
		SetAction(null, true, true);
    }

	/// <summary>
	/// 台に登るときに入るときの処理
	/// </summary>
	public void GetOnJumpStand()
    {
		actionState = ActionState.GET_ON_JUMP_STAND;
		// A hidden swimmer is placed one height down and 1.5 body sizes back, made kinematic,
		// shown, and animated up onto the stand; a visible one goes straight to standby.
		if (!gameObject.activeSelf)
        {
			transform.position += ConvertLocalVec(Vector3.down * GetCharaHeight() + Vector3.back * GetCharaBodySize() * 1.5f);
			Rigid.isKinematic = true;
			gameObject.SetActive(true);
			StartCoroutine(_GetOnJumpStand());
		}
		else
		{
			StandbyStart();
		}
	}

	/// <summary>
	/// Scripted climb: jump, rise half a height, climb pose, rise a quarter height, step forward
	/// and up, then walk along Z to the anchor; physics resumes only at the end.
	/// </summary>
	IEnumerator _GetOnJumpStand()
    {
		playAni.SetCharaPlayAnimJump();
		motionSpeedMag = DEF_MOTION_SPEED_MAG * 2f;
		// With the doubled multiplier of 2.5 this waits 0.2 s; each lerp leg below advances by 2 ×
		// 2.5 per second and so lasts about 0.2 s.
		yield return new WaitForSeconds(0.5f / motionSpeedMag);

		motionTime = 0f;
		motionStartPos = transform.position;
		motionEndPos = motionStartPos + Vector3.up * GetCharaHeight() * 0.5f;

		do
		{
			motionTime += Time.deltaTime * 2f * motionSpeedMag;

			transform.position = Vector3.Lerp(motionStartPos, motionEndPos, motionTime);

			yield return null;
		} while (motionTime <= 1f);

		yield return new WaitForSeconds(0.25f);
		playAni.SetCharaPlayAnimClimb();
		yield return new WaitForSeconds(0.75f / motionSpeedMag);

		motionTime = 0f;
		motionStartPos = transform.position;
		motionEndPos = motionStartPos + Vector3.up * GetCharaHeight() * 0.25f;

		do
		{
			motionTime += Time.deltaTime * 2f * motionSpeedMag;

			transform.position = Vector3.Lerp(motionStartPos, motionEndPos, motionTime);

			yield return null;
		} while (motionTime <= 1f);

		motionTime = 0f;
		motionStartPos = transform.position;
		// Steps forward one body size along the swimmer's own facing.
		motionEndPos = motionStartPos + transform.forward * GetCharaBodySize() + Vector3.up * GetCharaHeight() * 0.25f;

		do
		{
			// This leg and the walk advance at 2 per second, so each takes about 0.5 s whatever
			// motionSpeedMag is.
			motionTime += Time.deltaTime * 2f;

			transform.position = Vector3.Lerp(motionStartPos, motionEndPos, motionTime);

			yield return null;
		} while (motionTime <= 1f);
		yield return new WaitForSeconds(0.2f);
		motionSpeedMag = DEF_MOTION_SPEED_MAG;
		playAni.SetCharaPlayAnimWalk();

		motionTime = 0f;
		motionStartPos = transform.position;
		// Only the Z distance to the anchor is covered, so the X position is kept.
		motionEndPos = motionStartPos + Vector3.forward * (formationAnchor.position.z - transform.position.z);

		do
		{
			motionTime += Time.deltaTime * 2f;

			transform.position = Vector3.Lerp(motionStartPos, motionEndPos, motionTime);

			yield return null;
		} while (motionTime <= 1f);
		playAni.SetCharaPlayAnimStopAtNowLoop();
		// Physics comes back only after the walk, so gravity cannot pull the body down while it is
		// scripted.
		Rigid.isKinematic = false;
		StandbyStart();
	}

	/// <summary>
	/// ゲットセット状態に入るときの処理
	/// </summary>
	public void GetSetAction(bool _batonTouch = false)
	{
		// The flag is cleared here and set only when the coroutine finishes; callers poll
		// IsDoneGetSet.
		isDoneGetSet = false;
		actionState = ActionState.GET_SET;
		StartCoroutine(_StateGetSet(_batonTouch));
	}

	IEnumerator _StateGetSet(bool _batonTouch)
	{
		float delay;
		
		// リレー第一泳者のみ線が消えてから待機
		if (_batonTouch)
		{
			// A baton takeover waits 0.1 to 0.25 s per step, a normal start 1 to 1.5 s; with three
			// waits a normal start takes 3 to 4.5 s in total.
			delay = UnityEngine.Random.Range(0.1f, 0.25f);
		}
		else
		{
			delay = UnityEngine.Random.Range(1f, 1.5f);
		}
		yield return new WaitForSeconds(delay);
		// The dive pose is requested twice, once after each of the first two waits.
		playAni.SetCharaPlayAnimDive(_batonTouch);

		if (_batonTouch)
		{
			delay = UnityEngine.Random.Range(0.1f, 0.25f);
		}
		else
		{
			delay = UnityEngine.Random.Range(1f, 1.5f);
		}
		yield return new WaitForSeconds(delay);
		playAni.SetCharaPlayAnimDive(_batonTouch);

		if (_batonTouch)
		{
			delay = UnityEngine.Random.Range(0.1f, 0.25f);
		}
		else
		{
			delay = UnityEngine.Random.Range(1f, 1.5f);
		}
		yield return new WaitForSeconds(delay);
		isDoneGetSet = true;
	}

	public bool IsDoneGetSet()
	{
		return isDoneGetSet;
	}
	/// <summary>
	/// 飛び込み待機状態に入るときの処理
	/// </summary>
	public void JumpStandby()
	{
		actionState = ActionState.JUMP_STANDBY;
		// Starts the race timer at standby, before the swimmer leaves the stand.
		isTimeMeasure = true;
		SetAction(AiStateJumpStandby, true, true);
	}

	/// <summary>
	/// ジャンプで飛び込む開始時の処理
	/// </summary>
	public void JumpInAction(bool _turn = false)
	{
		// Gravity comes on even for backstrokers, who had it off since Init, so the entry arc
		// falls into the water.
		Rigid.useGravity = true;
		isTurn = _turn;

		// とりあえずのジャンプ処理
		if (swimType == GameDataParams.SwimType.BACK || _turn)
		{
			// Backstroke starts and turns push forward and a quarter downward, others forward and
			// 0.2 upward, times DIVING_POWER; e.g. forward (0,0,1) on an outward length gives
			// (0,-1,4).
			calcVec[0] = (ConvertRigidMoveVec(Vector3.forward) + Vector3.down * 0.25f) * DIVING_POWER;
		}
		else
		{
			calcVec[0] = (ConvertRigidMoveVec(Vector3.forward) + Vector3.up * 0.2f) * DIVING_POWER;
		}
		Rigid.AddForce(calcVec[0], ForceMode.VelocityChange);
		isTimeMeasure = true;

		// Only a real start plays the dive motion; a turn push-off does not.
		if (!isTurn)
		{
			DiveMotion();
		}

		if (CAC.MCM.IsPlayer(teamNo))
		{
			CAC.MCM.ChangeGaugeType(teamNo, TimingGauge.GaugeMode.DIVING);
		}

		// The state is set last, so StateJumpIn runs from the next UpdateMethod.
		actionState = ActionState.JUMP_IN;
		SetAction(null, true, true);
	}

	/// <summary>
	/// ジャンプで飛び込む
	/// </summary>
	private void StateJumpIn()
	{
		// Nothing happens until the body drops below the surface; then the velocity is rebuilt and
		// diving begins.
		if (transform.position.y < CAC.FM.GetWaterSurfaceAnchor().transform.position.y)
		{
			// 水位に達したら潜行状態に移る
			// ターン中では無い時はエフェクト
			if (!isTurn)
			{
				// The splash is moved to the swimmer's parent so it stays at the entry point
				// instead of following the body.
				diveEffect.transform.parent = transform.parent;
				diveEffect.transform.SetEulerAngles(0, 0, 0);
				diveEffect.Play();
				SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.DIVE);
			}

			// Gravity goes off for the underwater phase; vertical motion is then left to the
			// velocity set here and to Float.
			Rigid.useGravity = false;

			calcVec[0].x = 0f;

			if (isTurn)
			{
				// A turn sinks at a steady 1 (a quarter of 4); a dive keeps half of its fall
				// speed.
				calcVec[0].y = -DIVING_POWER * 0.25f;

			}
			else
			{
				calcVec[0].y = Rigid.velocity.y * 0.5f;
			}

			// Forward speed is replaced with moveSpeed in the race direction, dropping whatever Z
			// speed the jump had.
			calcVec[0].z = ConvertRigidMoveVec(Vector3.forward).z * statusData.moveSpeed;
			
			Rigid.velocity = calcVec[0];

			if (CAC.MCM.IsPlayer(teamNo))
			{
				CAC.MCM.GetTimingGauge()[teamNo].StartGaugeDivingMode();
			}
			DivingStart();
		}
	}

	/// <summary>
	/// 潜行開始
	/// </summary>
	private void DivingStart()
	{
		// Clears isDive, so StateDiving first waits for depth before anything else.
		playAni.SetCharaPlayAnimUnderWater(-1);
		isDive = false;
		divingTime = 1f;
		actionState = ActionState.DIVING;
		SetAction(AiStateDiving, true, true);
	}

	/// <summary>
	/// 潜行中
	/// </summary>
	private void StateDiving()
	{
		// ある程度飛び込むと俯せになる
		if (!isDive)
		{

			// Once two body sizes under, vertical speed is cancelled and the diving phase proper
			// begins.
			if (transform.position.y < CAC.FM.GetWaterSurfaceAnchor().transform.position.y - GetCharaBodySize() * 2f)
			{
				playAni.SetCharaPlayAnimUnderWater(-1);
				Float(false);
				isDive = true;
				isDiving = true;
			}
		}
		else
		{

			// For one second after reaching depth the swimmer only glides; after that buoyancy
			// lifts it.
			divingTime -= Time.deltaTime;
			if(divingTime <= 0f)
            {
				Float(transform.position.y < CAC.FM.GetWaterSurfaceAnchor().transform.position.y);
            }

			// When a point DIVING_FLOAT_OFFSET heights ahead passes the diving limit for this
			// direction, buoyancy is applied at five times strength so the swimmer surfaces before
			// the wall.
			if (CAC.FM.CheckDivingLimit(GetPos(true).z + Vector3.forward.z * (GetCharaHeight() * DIVING_FLOAT_OFFSET),CheckReturnMove()))
			{
				Float(transform.position.y < CAC.FM.GetWaterSurfaceAnchor().transform.position.y, 5f);
			}

			// ゲージリセット
			if (isDiving && transform.position.y >= (CAC.FM.GetWaterSurfaceAnchor().transform.position.y - GetCharaBodySize() * 0.5f))
			{
				if (CAC.MCM.IsPlayer(teamNo))
				{
					CAC.MCM.EndGaugeDivingMode(teamNo);
					isDiving = false;
				}

				isTurn = false;
			}

			// 水に潜る追撃が終わったらプレイヤーの操作をスタンダードに変更
			if (transform.position.y >= CAC.FM.GetWaterSurfaceAnchor().transform.position.y)
			{
				playAni.SetCharaPlayAnimSwim(-1);
				if (CAC.MCM.IsPlayer(teamNo))
				{
					CAC.MCM.ChangeControlType(teamNo);
					CAC.MCM.ChangeGaugeType(teamNo, TimingGauge.GaugeMode.SWIMMING);
				}

				actionState = ActionState.STANDARD;
				SetAction(AiStateSwim, true, true);
			}
		}
	}

	/// <summary>
	/// 泳ぎの状態
	/// </summary>
	private void StateSwimming()
	{
		// Keeps the swimmer from drifting backward, then floats it at the surface.
		LimitMoveSpeed();
		Float(transform.position.y < CAC.FM.GetWaterSurfaceAnchor().transform.position.y);
		
		
		// ターンを挟む時
		if (CheckTurnLane())
		{
			// Turning begins when the point half a height behind the body passes the turn line for
			// this direction.
			if (CAC.FM.CheckTurnStart(GetPos(true).z - GetCharaHeight() * 0.5f, CheckReturnMove()))
			{
				TurnStart();
			}
		}
		else
        {
			// On the final length, GoalSoon fires the first time the diving-limit check with the
			// direction reversed fails, and GoalLastMinute fires when a point one height ahead
			// passes the turn line.
			if (!isGoalSoon && !CAC.FM.CheckDivingLimit(GetPos(true).z - GetCharaHeight() * 0.5f, !CheckReturnMove()))
			{
				CAC.MCM.GoalSoon(teamNo);
				isGoalSoon = true;
			}

			if (!isGoalLastMinute && CAC.FM.CheckTurnStart(GetPos(true).z + GetCharaHeight(), CheckReturnMove()))
			{
				CAC.MCM.GoalLastMinute(teamNo);
				isGoalLastMinute = true;
			}
		}
	}

	/// <summary>
	/// ターン開始
	/// </summary>
	private void TurnStart()
	{
		// Only the animation and the state change here; OnTriggerEnter then moves TURN_START to
		// TURN, and OnCollisionEnter in TURN calls TurnKick.
		playAni.SetCharaPlayAnimTurn(isIndividualMedley);
		isTurn = true;

		actionState = ActionState.TURN_START;
		SetAction(null, true, true);
	}

	/// <summary>
	/// ターン中の処理
	/// </summary>
	private void Turn()
	{
		actionState = ActionState.TURN;
		playAni.SetCharaPlayAnimTurn(isIndividualMedley);
	}

	/// <summary>
	/// ターン中の権外処理
	/// </summary>
	private void TurnKick()
	{
		// Counts the finished length, stops all motion, may change the medley stroke, then
		// relaunches through JumpInAction, which puts the swimmer back in JUMP_IN.
		playAni.SetCharaPlayAnimTurn(isIndividualMedley);
		swamLaneNum++;
		CharaStop();

		// 個人メドレーのみ泳法変更チェック
		if (isIndividualMedley)
		{
			if (CheckChangeSwimType())
			{
				medleyNo++;
				// medleyNo is advanced before the lookup, so MedleySwimTypeList needs an entry at
				// the new index.
				swimType = GameDataParams.MedleySwimTypeList[medleyNo];
				playAni.SetCharaPlayAnim(swimType);
				if (CAC.MCM.IsPlayer(teamNo))
				{
					CAC.MCM.ChangeGaugeSwimType(teamNo, swimType);
				}
			}
		}
		// isTurn is still true here, so the push-off goes downward and skips the dive effect.
		JumpInAction(isTurn);
	}

	private void StateTurn()
	{

	}

	/// <summary>
	/// Stops the body and the timer, and reports the finish unless the game is in gacha mode.
	/// </summary>
	protected void Goal()
	{
		actionState = ActionState.GOAL;
		SetAction(null, true, true);
		CharaStop();
		// Anchor point for the bobbing in StateGoal.
		motionStartPos = transform.position;

		isTimeMeasure = false;
		floatTime = 0;
		if (!GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.GACHA))
		{
			CAC.MCM.Goal(this);
		}
	}

	private void StateGoal()
	{
		// Bobs 5% of the height up and down around the finish point; at 1.5 radians per second one
		// cycle lasts about 4.2 s.
		floatTime += Time.deltaTime * 1.5f;
		transform.position = motionStartPos + Vector3.up * Mathf.Sin(floatTime) * (GetCharaHeight() * 0.05f);
	}
	
	public void GoalAction(CharacterPlayAnimation.GoalState _type)
    {
		// Plays the goal animation at plain speed rather than the default multiplier.
		motionSpeedMag = 1.0f;
		playAni.SetCharaPlayAnimGoal(_type, false);
	}

	/// <summary>
	/// プールから出る
	/// </summary>
	public void ClimbOutPool()
	{
		// Trigger mode and kinematic body let the scripted path pass through the pool edge.
		actionState = ActionState.CLIMB_OUT_POOL;
		SetAction(null, true, true);
		CharaStop();
		Collider.isTrigger = true;
		Rigid.isKinematic = true;
		StartCoroutine(_ClimbOutPool());
	}

	/// <summary>
	/// Scripted exit: move to the wall, slide sideways, face diagonally, jump and climb out, walk a
	/// short diagonal, turn forward, walk three body sizes, then deactivate.
	/// </summary>
	IEnumerator _ClimbOutPool()
	{
		playAni.SetCharaPlayAnimGetUp();

		motionTime = 0f;
		motionStartPos = transform.position;
		// Offsets go through ConvertRigidMoveVec, so they follow the direction of the length just
		// finished.
		motionEndPos = motionStartPos + ConvertRigidMoveVec(Vector3.forward * GetCharaBodySize() * 0.5f);
		do
		{
			motionTime += Time.deltaTime;

			transform.position = Vector3.Lerp(motionStartPos, motionEndPos, motionTime);

			yield return null;
		} while (motionTime <= 1f);

		yield return new WaitForSeconds(0.2f);

		motionTime = 0f;
		motionStartPos = transform.position;
		motionEndPos = motionStartPos + ConvertRigidMoveVec(Vector3.right * GetCharaBodySize());

		do
		{
			motionTime += Time.deltaTime * 2f;

			transform.position = Vector3.Lerp(motionStartPos, motionEndPos, motionTime);
			yield return null;
		} while (motionTime <= 1f);

		yield return new WaitForSeconds(0.2f);

		motionTime = 0f;
		motionStartRot = transform.eulerAngles;
		// Only the Y angle of motionEndRot is set; the target heading is diagonal between forward
		// and right.
		motionEndRot.y = CalcManager.Rot(ConvertLocalVec(Vector3.forward + Vector3.right), CalcManager.AXIS.Y, true);
		do
		{
			// At 5 per second the turn finishes in about 0.2 s; LerpAngle takes the short way
			// round.
			motionTime += Time.deltaTime * 5f;

			transform.SetEulerAnglesY(Mathf.LerpAngle(motionStartRot.y, motionEndRot.y, motionTime));

			yield return null;
		} while (motionTime <= 1f);

		playAni.SetCharaPlayAnimJump();
		motionSpeedMag = DEF_MOTION_SPEED_MAG * 2f;
		yield return new WaitForSeconds(0.5f / motionSpeedMag);

		motionTime = 0f;
		motionStartPos = transform.position;
		motionEndPos = motionStartPos + Vector3.up * GetCharaHeight() * 0.5f;

		do
		{
			motionTime += Time.deltaTime * 2f * motionSpeedMag;

			transform.position = Vector3.Lerp(motionStartPos, motionEndPos, motionTime);
			yield return null;
		} while (motionTime <= 1f);

		yield return new WaitForSeconds(0.25f);
		playAni.SetCharaPlayAnimClimb();
		yield return new WaitForSeconds(0.75f / motionSpeedMag);

		motionTime = 0f;
		motionStartPos = transform.position;
		motionEndPos = motionStartPos + Vector3.up * GetCharaHeight() * 0.25f;

		do
		{
			motionTime += Time.deltaTime * 2f * motionSpeedMag;

			transform.position = Vector3.Lerp(motionStartPos, motionEndPos, motionTime);
			yield return null;
		} while (motionTime <= 1f);

		motionTime = 0f;
		motionStartPos = transform.position;
		motionEndPos = motionStartPos + ConvertRigidMoveVec((Vector3.forward + Vector3.right).normalized * GetCharaBodySize())
			+ Vector3.up * GetCharaHeight() * 0.25f;

		do
		{
			motionTime += Time.deltaTime* 2f;

			transform.position = Vector3.Lerp(motionStartPos, motionEndPos, motionTime);
			yield return null;
		} while (motionTime <= 1f);
		yield return new WaitForSeconds(1.0f);
		motionSpeedMag = DEF_MOTION_SPEED_MAG;
		playAni.SetCharaPlayAnimWalk();

		motionTime = 0f;
		motionStartPos = transform.position;
		motionEndPos = motionStartPos + ConvertRigidMoveVec((Vector3.forward + Vector3.right).normalized * GetCharaBodySize() * 0.5f);

		do
		{
			motionTime += Time.deltaTime * 2f;

			transform.position = Vector3.Lerp(motionStartPos, motionEndPos, motionTime);
			yield return null;
		} while (motionTime <= 1f);

		motionTime = 0f;
		motionStartPos = transform.position;
		motionEndPos = motionStartPos + ConvertRigidMoveVec(Vector3.forward * GetCharaBodySize() * 0.5f);
		motionStartRot = transform.eulerAngles;
		motionEndRot.y = CalcManager.Rot(ConvertLocalVec(Vector3.forward), CalcManager.AXIS.Y, true);
		do
		{
			motionTime += Time.deltaTime;

			transform.position = Vector3.Lerp(motionStartPos, motionEndPos, motionTime);
			transform.SetEulerAnglesY(Mathf.LerpAngle(motionStartRot.y, motionEndRot.y, motionTime));
			yield return null;
		} while (motionTime <= 1f);

		motionTime = 0f;
		motionStartPos = transform.position;
		motionEndPos = motionStartPos + ConvertRigidMoveVec(Vector3.forward * GetCharaBodySize() * 3);

		do
		{
			motionTime += Time.deltaTime;

			transform.position = Vector3.Lerp(motionStartPos, motionEndPos, motionTime);
			yield return null;
		} while (motionTime <= 1f);
		// Deactivation ends the coroutine's visible effect; only the swimmer's GameObject is
		// hidden here, not the shadow.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// 時間切れ
	/// </summary>
	public void TimeUp()
	{
		CharaStop();
		// Uses the default time of zero for the freeze.
		this.ChangeFreezeState();
	}

	/// <summary>
	/// ゲージの結果を参照に加速
	/// </summary>
	/// <param name="_result"></param>
	public void ControlAccel(TimingGauge.GaugeState _result, float _perfectRatio = 1f)
	{
		// Only DIVING and the two swimming states react to a gauge result; in every other state
		// the result is ignored.
		switch (this.actionState)
		{
			case ActionState.DIVING:
				DivingAccel(_result);
				break;
			case ActionState.STANDARD:
			case ActionState.TURN_START:
				SwimAccel(_result, _perfectRatio);
				break;
		}
	}

	/// <summary>
	/// ゲージの結果を参照に加速（潜行中）
	/// </summary>
	/// <param name="_result"></param>
	private void DivingAccel(TimingGauge.GaugeState _result)
	{
		// The push size comes only from the stats, the CPU adjustment and stamina, not from the
		// gauge result.
		calcVec[0] = Vector3.forward;
		if (CAC.MCM.IsPlayer(teamNo))
		{
			calcVec[0] *= statusData.divingAccel;
		}
		else
		{
			// CPU swimmers subtract their per-team adjustment from the player's diving
			// acceleration.
			calcVec[0] *= statusData.divingAccel - CAC.MCM.CpuAi.GetDivingAccelAdjustment(teamNo);
		}
		if (IsStaminaEmpty())
		{
			calcVec[0] *= EMPTY_STAMINA_SPEED_MAG;
		}
		Rigid.AddForce(ConvertRigidMoveVec(calcVec[0]), ForceMode.VelocityChange);
	}

	/// <summary>
	/// ゲージの結果を参照に加速（泳ぎ中）
	/// </summary>
	/// <param name="_result"></param>
	private void SwimAccel(TimingGauge.GaugeState _result, float _perfectRatio)
	{
		switch (_result)
		{
			case TimingGauge.GaugeState.IMPACT:
				calcVec[0] = Vector3.forward * statusData.moveAccel;
				// 1f~0.5fの間になるように
				_perfectRatio = 0.5f + ((1f - Mathf.Min(_perfectRatio, 1f)) * 0.5f);
				// E.g. a type at index 0 costs 30 / 2 = 15 stamina per IMPACT stroke; the result
				// is floored at zero.
				statusData.stamina -= GetStaminaDecrease(0, swimType);
				if (statusData.stamina < 0f)
				{
					statusData.stamina = 0f;
				}

				// The check comes after the cost, so the stroke that empties stamina already gets
				// only a fifth of its push.
				if (IsStaminaEmpty())
				{
					calcVec[0] *= EMPTY_STAMINA_SPEED_MAG;
				}
				Rigid.AddForce(ConvertRigidMoveVec(calcVec[0]), ForceMode.VelocityChange);
				break;
			case TimingGauge.GaugeState.COMMON:
				// A player's ordinary stroke costs index 1 (40), a CPU's costs index 0 (30), both
				// divided by the stroke divisor.
				if (CAC.MCM.IsPlayer(teamNo))
				{
					statusData.stamina -= GetStaminaDecrease(1, swimType);
				}
				else
				{
					statusData.stamina -= GetStaminaDecrease(0, swimType);
				}
				if (statusData.stamina < 0f)
				{
					statusData.stamina = 0f;
				}
				break;
			case TimingGauge.GaugeState.BAD:
			case TimingGauge.GaugeState.MISS:
				statusData.stamina -= GetStaminaDecrease(2, swimType);
				if (statusData.stamina < 0f)
				{
					statusData.stamina = 0f;
				}
				calcVec[0] = -Vector3.forward * ACCEL_REDUCE;
				Rigid.AddForce(ConvertRigidMoveVec(calcVec[0]), ForceMode.VelocityChange);
				break;
		}

		// A MISS holds the streamline pose and returns before LimitMinSpeed, so the swimmer may
		// fall below the minimum speed.
		if (_result == TimingGauge.GaugeState.MISS)
		{
			playAni.SetCharaPlayAnimStreamline(true);
			return;
		}
		else
		{
			// Any other result ends a streamline pose and resumes the swim animation.
			if (playAni.GetStreamlineState())
			{
				playAni.SetCharaPlayAnimSwim(-1);
			}
		}

		LimitMinSpeed();
	}

	/// <summary>
	/// 最低速度を掛ける
	/// </summary>
	public void LimitMinSpeed()
    {
		// Below 0.5 in absolute world Z speed, Z is set to 0.5 in the current race direction,
		// while X and Y are kept.
		if (Mathf.Abs(Rigid.velocity.z) < SPEED_MIN)
		{
			calcVec[0] = Rigid.velocity;
			calcVec[0].z = ConvertRigidMoveVec(Vector3.forward).z * SPEED_MIN;
			Rigid.velocity = calcVec[0];
			
		}
	}

	/// <summary>
	/// ベンチに戻る
	/// </summary>
	/// <param name="_benchPos"></param>
	public void SettingReturnBench(Vector3 _benchPos)
	{
		// Physics is turned back on before the walk, because the move uses velocity.
		Rigid.isKinematic = false;
		ResetObjPosition();
		returnBenchPos = _benchPos;

		SetAction(AiReturnBench, true, true);
	}

	/// <summary>
	/// ベンチ戻り
	/// </summary>
	private void AiReturnBench()
	{
		// The first call after SetAction sets the single waypoint and moves the swimmer to the
		// InvisibleChara layer.
		if (FirstActionCall())
		{
			movePoslist.Clear();
			movePoslist.Add(returnBenchPos);
			SettingLayer("InvisibleChara");
		}

		// Within 1.5 body sizes of the bench the swimmer is hidden instead of moved.
		if (CalcManager.Length(returnBenchPos, GetPos(false)) <= GetCharaBodySize() * 1.5f)
		{
			ShowCharacter(false);
		}
		else
		{
			// E.g. 2 units away: distance factor min(2, 1) = 1 and multiplier clamp(2, 1.5, 3) =
			// 2, so speed is moveSpeed × 2.
			Move(
				(returnBenchPos - GetPos(false)).normalized,
				Mathf.Min(CalcManager.Length(returnBenchPos, GetPos(false)), SYSTEM_MOVE_SPEED),
				Mathf.Max(
					Mathf.Min((returnBenchPos - GetPos(false)).magnitude, SYSTEM_SPEED_MAX),
					SYSTEM_SPEED_MIN
				)
			);
		}
	}

	/// <summary>
	/// ベンチからの帰り状態
	/// </summary>
	private void AiReturnFromBench()
	{
		// Overwrites index 0 every frame, so the walk follows the formation anchor even if it
		// moves.
		movePoslist[0] = GetFormationPos(true);
		if (!MoveTarget(RUN_SPEED, STOP_CHECK_DISTANCE, Mathf.Max(Mathf.Min((movePoslist[0] - GetPos(false)).magnitude, SYSTEM_SPEED_MAX), SYSTEM_SPEED_MIN)))
		{
			LookForward(false);
		}
	}

	/// <summary>
	/// StandBy状態に入るときの処理
	/// </summary>
	public void StandbyStart()
	{
		actionState = ActionState.STANDBY;
		// Standby does nothing each frame; it only marks the swimmer as idle in the AI list.
		SetAction(AiStandby, true, true);
	}

	/// <summary>
	/// 待機状態
	/// </summary>
	private void AiStandby()
	{
	}

	/// <summary>
	/// スタンダード状態に戻す（泳ぎ状態）
	/// </summary>
	protected void ChangeStandardState()
    {
		actionState = ActionState.STANDARD;
		SetAction(AiStandby, true, true);
	}

	/// <summary>
	/// フリーズ状態に変化する
	/// </summary>
	protected void ChangeFreezeState(float _time = 0f)
	{
		// Freestyle always gets a zero freeze time; other strokes take the given time.
		if (CheckSwimType(GameDataParams.SwimType.FREE))
		{
			freezeTime = 0f;
		}
		else
		{
			freezeTime = _time;
		}
		actionState = ActionState.FREEZE;
		SetAction(null, true, true);
	}

	private void StateFreeze()
    {
    }

	/// <summary>
	/// StateMachineにてStop状態に入るときの処理
	/// </summary>
	public void StateStop()
	{
		// Stops every running coroutine here, including get-set and climbing, so isDoneGetSet and
		// the kinematic flag stay as they were at that moment.
		playAni.SetCharaPlayAnimPause();
		StopAllCoroutines();
		actionState = ActionState.NONE;
		SetAction(null, true, true);
	}

	/// <summary>
	/// 一番初めの処理
	/// </summary>
	protected bool FirstActionCall()
	{
		// Returns true only once after each SetAction or SetNextAction, letting an action run its
		// setup on the first frame.
		bool action = isInitAiAction;
		isInitAiAction = true;
		return !action;
	}

	/// <summary>
	/// 指定したAI状態にする
	/// </summary>
	/// <param name="_action"></param>
	/// <param name="_immediate"></param>
	public void SetAction(AiActionMethod _action, bool _immediate = true, bool _forcibly = false)
	{
		// A repeat of the current first action is skipped unless forced; otherwise the change
		// applies when _immediate is set or the one-second change interval has run out.
		if (aiActionMethod.Count > 0 && aiActionMethod[0] == _action && !_forcibly) { return; }
		if (actionChangeInterval <= 0.0f | _immediate)
		{
			aiActionMethod.Clear();
			aiActionMethod.Add(_action);

			// AI行動時間初期化
			aiActionTime = 0.0f;

			// 移行に掛かる時間を初期化
			actionChangeInterval = 1f;

			// AI行動判定初期化
			isCallAiAction = false;

			// コルーチン判定初期化
			isInitAiAction = false;

			// 移動目標座標を除外
			movePoslist.Clear();
			// A zero waypoint keeps movePoslist non-empty, so code that writes index 0 never fails
			// after a reset.
			movePoslist.Add(CalcManager.mVector3Zero);
		}
	}

	/// <summary>
	/// 指定したAI状態に続けて行動させる
	/// </summary>
	/// <param name="_action"></param>
	/// <param name="_immediate"></param>
	public void SetNextAction(AiActionMethod _action, bool _immediate = true)
	{
		// Compares with the last action instead of the first, and leaves movePoslist as it is.
		if (aiActionMethod.Count > 0 && aiActionMethod[aiActionMethod.Count - 1] == _action) { return; }
		if (actionChangeInterval <= 0.0f | _immediate)
		{
			aiActionMethod.Add(_action);

			// AI行動時間初期化
			aiActionTime = 0.0f;

			// 移行に掛かる時間を初期化
			actionChangeInterval = 1f;

			// AI行動判定初期化
			isCallAiAction = false;

			// コルーチン判定初期化
			isInitAiAction = false;
		}
	}

	/// <summary>
	/// CPUのAI行動切り替え
	/// </summary>
	public void AiAction()
	{
		// Only the last delegate runs; a null action, as set by many state changes, runs nothing,
		// but the change interval still counts down.
		if(aiActionMethod != null && aiActionMethod.Count > 0 && aiActionMethod[aiActionMethod.Count - 1] != null)
        {	
			AiState = aiActionMethod[aiActionMethod.Count - 1].Method.Name;
			aiActionMethod[aiActionMethod.Count - 1]();
			isCallAiAction = true;
			
			// AI行動時間経過時間
			aiActionTime += Time.deltaTime;
			ignoreObstacleTime -= Time.deltaTime;
		}

		// 移行に掛かる時間を減算
		actionChangeInterval -= Time.deltaTime;
	}

	/// <summary>
	/// 座標に向かって移動
	/// </summary>
	protected bool MoveTarget(float _maxSpeed, float _stopDistance, float _speedMag = 1f)
    {
		// Returns true while moving or on the frame a waypoint is removed, and false once the
		// final one is reached; e.g. list [A, B] moves to B, removes it, moves to A, then returns
		// false.
		if (CalcManager.Length(movePoslist[movePoslist.Count - 1], GetPos(false)) > _stopDistance)
		{
			Move(
			(movePoslist[movePoslist.Count - 1] - GetPos(false)).normalized,
			Mathf.Min(CalcManager.Length(movePoslist[movePoslist.Count - 1], GetPos(false)), _maxSpeed),
			_speedMag
		);
		}
		else if (movePoslist.Count > 1)
		{
			movePoslist.RemoveAt(movePoslist.Count - 1);
		}
		else
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// 指定座標固定移動開始
	/// </summary>
	public void StartMovePos(Vector3 _pos, float _moveTime, float _moveSpeedMag = 1f, bool _isReturn = false)
	{
		// SetAction runs first because it clears movePoslist; the list is then rebuilt with the
		// real target.
		SetAction(AiMovePos, true, true);
		ResetObjPosition();
		movePos = _pos;
		movePoslist.Clear();
		movePoslist.Add(movePos);
		isMovePos = true;

		if (_isReturn)
		{
			isMoveReturn = true;
			// The return point is wherever the swimmer is when the move starts.
			moveReturnPos = transform.position;
		}
		Rigid.isKinematic = false;
		moveSpeedMag = _moveSpeedMag;
		Debug.Log("移動先 = " + _pos);
		actionState = ActionState.MOVE_POS;
	}

	/// <summary>
	/// 指定座標移動中
	/// </summary>
	private void AiMovePos()
	{
		if (!isMovePos)
		{
			return;
		}

		// Multiplier is distance × moveSpeedMag clamped to 1.5..3, e.g. 4 units at 1 gives 3.
		if (!MoveTarget(SYSTEM_MOVE_SPEED, STOP_CHECK_DISTANCE, Mathf.Max(Mathf.Min((movePos - GetPos(false)).magnitude * moveSpeedMag, SYSTEM_SPEED_MAX), SYSTEM_SPEED_MIN)))
		{
			isMovePos = false;
			// On arrival the body snaps to the exact target so the stop radius leaves no offset.
			Rigid.MovePosition(movePos);
			// 原点に戻る
			if (isMoveReturn)
			{
				isMoveReturn = false;
				// The return trip is started without _isReturn, so it does not bounce back again.
				StartMovePos(moveReturnPos, 0f, moveSpeedMag);
			}
		}
	}

	/// <summary>
	/// 開始前待機座標の指定
	/// </summary>
	public void SettingGameStartPos(Vector3 _pos)
	{
		ResetObjPosition();

		// 開始前待機座標
		gameStartStandbyPos = _pos;
		transform.position = gameStartStandbyPos;
		// Clears the movement history so the teleport does not count as motion.
		ResetPosData();
	}

	/// <summary>
	/// ターゲット座標に向かって移動する
	/// </summary>
	/// <param name="_pos"></param>
	/// <returns></returns>
	protected bool RunTowardTarget(Vector3 _pos, float _maxSpeed, float _speedMag = 1f)
	{
		// 停止判定が終わるまで
		if (CalcManager.Length(_pos, GetPos(false)) > STOP_CHECK_DISTANCE)
		{
			// Unlike MoveTarget, this returns true on arrival and false while still moving.
			Move(
				(_pos - GetPos(false)).normalized,
				Mathf.Min(CalcManager.Length(_pos, GetPos(false)), _maxSpeed),
				_speedMag
			);
			return false;
		}
		else
		{
			return true;
		}
	}

	/// <summary>
	/// 一定時間ターゲットに向かって移動する
	/// </summary>
	protected bool RunTargetCertainTime(Vector3 _pos, float _time, float _moveSpeed)
	{
		// runTime is shared and reset only when the time runs out, so switching targets partway
		// keeps the elapsed time.
		runTime += Time.deltaTime;
		if (runTime <= _time)
		{
			Move(
				(_pos - GetPos(false)).normalized,
				_moveSpeed
			);
			return true;
		}
		else
		{
			runTime = 0f;
			return false;
		}
	}

	/// <summary>
	/// 渡されたメソッドがAI行動メソッドにあるか判定
	/// </summary>
	/// <param name="_action"></param>
	/// <returns></returns>
	public bool CheckAiAction(AiActionMethod _action, int _index = 0)
	{
		// _index must be below the list's count whenever the list is non-empty.
		return aiActionMethod.Count > 0 && _action == aiActionMethod[_index];
	}

	/// <summary>
	/// ジャンプで飛び込む待機中
	/// </summary>
	private void AiStateJumpStandby()
	{
		// The CPU behaviour for each race phase lives in the AI object and is keyed by team and
		// character number.
		CAC.MCM.CpuAi.AiStateJumpStandby(teamNo, charaNo);
	}

	/// <summary>
	/// ジャンプで飛び込む待機中
	/// </summary>
	private void AiStateRelayJumpStandby()
	{
		CAC.MCM.CpuAi.AiStateRelayJumpStandby(teamNo, charaNo);
	}

	/// <summary>
	/// 泳ぎの処理
	/// </summary>
	private void AiStateSwim()
	{
		CAC.MCM.CpuAi.AiStateSwim(teamNo, charaNo);
	}

	/// <summary>
	/// 潜行の処理
	/// </summary>
	private void AiStateDiving()
	{
		CAC.MCM.CpuAi.AiStateDiving(teamNo, charaNo);
	}
	
	/// <summary>
	/// ターンの処理
	/// </summary>
	private void AiStateTurn()
	{
		CAC.MCM.CpuAi.AiStateTurn(teamNo, charaNo);
	}

	/// <summary>
	/// 手動で状態を変える
	/// </summary>
	public void SetActionState(ActionState _state)
    {
		actionState = _state;
    }

	protected IEnumerator _ResetKinematic(float _delay)
	{
		yield return new WaitForSeconds(_delay);
		Rigid.isKinematic = false;
	}

	protected void PlaySeRun()
	{
		CAC.MCM.CheckControlChara(this);
	}

	public bool CheckAir()
	{
		// True when the local height is at least 15% of the character height.
		return (GetPos(true).y >= (GetCharaHeight() * 0.15f));
	}

	/// <summary>
	/// キャラクターをゴール前方に向かせる
	/// </summary>
	protected void LookForward(bool _isImmediately = false)
	{
		// Team 0 faces world +Z, every other team faces the opposite way.
		if (teamNo == 0)
		{
			if (_isImmediately)
			{
				transform.rotation = Quaternion.Euler(0, 0, 0);
			}
			else
			{
				Rigid.MoveRotation(Quaternion.Euler(0, 0, 0));
			}
		}
		else
		{
			if (_isImmediately)
			{
				transform.rotation = Quaternion.Euler(0, 180f, 0);
			}
			else
			{
				Rigid.MoveRotation(Quaternion.Euler(0, 180f, 0));
			}
		}
	}

	/// <summary>
	/// カーソル方向を向いた後の座標補正
	/// </summary>
	protected void LookCursorDir()
    {
		// Parent swap: the character goes under the cursor and zeroes its local yaw to take the
		// cursor's heading, returns to its old parent, then the cursor goes back under the
		// character with zero local yaw, so both end up with the cursor's former heading.
		CAC.MCM.GetCursor(teamNo).transform.parent = transform.parent;
		transform.parent = CAC.MCM.GetCursor(teamNo).transform;
		transform.SetLocalEulerAnglesY(0);
		transform.parent = CAC.MCM.GetCursor(teamNo).transform.parent;
		transform.SetLocalScale(1.0f, 1.0f, 1.0f);
		CAC.MCM.GetCursor(teamNo).transform.parent = transform;
		CAC.MCM.GetCursor(teamNo).transform.SetLocalEulerAnglesY(0);
		CAC.MCM.GetCursor(teamNo).transform.SetLocalScale(1.0f, 1.0f, 1.0f);
	}

	/// <summary>
	/// 対象座標を向く
	/// </summary>
	/// <param name="_pos"></param>
	protected void LookTarget(Vector3 _pos, bool _immediate = false)
	{
		rot.x = 0;
		rot.y = CalcManager.Rot(_pos - GetPos(false), CalcManager.AXIS.Y, true);
		rot.z = 0;
		// If the computed angle is NaN the rotation is skipped, so the swimmer keeps its heading.
		if (float.IsNaN(rot.y))
		{
			return;
		}
		if (_immediate)
		{
			Rigid.MoveRotation(Quaternion.Euler(rot));
		}
		else
		{
			Rigid.MoveRotation(Quaternion.Lerp(this.transform.rotation, Quaternion.Euler(rot), 20f * Time.deltaTime));
		}
	}

	/// <summary>
	/// 移動力を0にする
	/// </summary>
	public void CharaStop()
	{
		// Switching to kinematic and back clears both linear and angular velocity in one step.
		Rigid.isKinematic = true;
		Rigid.velocity = CalcManager.mVector3Zero;
		Rigid.angularVelocity = CalcManager.mVector3Zero;
		Rigid.isKinematic = false;
	}

	/// <summary>
	/// オブジェクトのポジション・ローテーション・モーション・キネマティックをデフォルトに戻す
	/// </summary>
	public void ResetObjPosition()
	{
		obj.SetLocalPosition(0f, 0f, 0f);
		obj.SetLocalEulerAngles(0f, 0f, 0f);
		transform.SetEulerAngles(0f, transform.rotation.eulerAngles.y, 0f);
		ResetMotion();
		// Only yaw stays free, so collisions cannot tip the swimmer over.
		Rigid.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
	}

	/// <summary>
	/// モーションを初期化
	/// </summary>
	protected void ResetMotion()
    {
		// Puts every part back in its neutral pose: hip raised 0.549 locally and both arms at 270
		// degrees about X.
		bodyParts.Parts(BodyPartsList.HEAD).SetLocalEulerAngles(0f, 0f, 0f);
		bodyParts.Parts(BodyPartsList.HIP).SetLocalPosition(0, 0.549f, 0);
		bodyParts.Parts(BodyPartsList.HIP).SetLocalEulerAngles(0f, 0f, 0f);

		bodyParts.Parts(BodyPartsList.BODY).SetLocalEulerAngles(0f, 0f, 0f);
		bodyParts.Parts(BodyPartsList.BODY).SetLocalPosition(0f, 0f, 0f);

		bodyParts.Parts(BodyPartsList.LEG_L).SetLocalEulerAngles(0f, 0f, 0f);
		bodyParts.Parts(BodyPartsList.LEG_R).SetLocalEulerAngles(0f, 0f, 0f);
		bodyParts.Parts(BodyPartsList.SHOULDER_R).SetLocalEulerAngles(0f, 0f, 0f);
		bodyParts.Parts(BodyPartsList.SHOULDER_L).SetLocalEulerAngles(0f, 0f, 0f);
		bodyParts.Parts(BodyPartsList.ARM_R).SetLocalEulerAngles(270f, 0f, 0f);
		bodyParts.Parts(BodyPartsList.ARM_L).SetLocalEulerAngles(270f, 0f, 0f);
	}

	/// <summary>
	/// 待機中のモーション
	/// </summary>
	protected void StandbyMotion()
	{

	}

	/// <summary>
	/// 潜る時のモーション
	/// </summary>
	protected void DiveMotion()
	{
		playAni.SetCharaPlayAnimDive(false);
	}

	/// <summary>
	/// 加速エフェクトの作成処理
	/// </summary>
	public void CreateAccelEffect(Vector3 _startPos)
	{
		// The prefab is loaded once per character and reused by later calls.
		if (accelEffectPref == null)
		{
			accelEffectPref = Resources.Load<AccelEffect>(ResourceName.EFFECT_ACCEL_EFFECT);
		}
		accelEffect = Instantiate(accelEffectPref, _startPos, Quaternion.identity, CAC.GUM.EffectAnchor);
		accelEffect.Init(this);
	}

	private void OnCollisionEnter(Collision _col)
	{
		// A wall touch finishes the race in STANDARD and performs the turn kick in TURN; both
		// cases report the touch.
		if (_col.gameObject.tag == "Goal")
		{
			if (CheckActionState(ActionState.STANDARD))
			{
				Goal();
				CAC.MCM.PoolTouch(teamNo);
			}
			if (CheckActionState(ActionState.TURN))
			{
				TurnKick();
				CAC.MCM.PoolTouch(teamNo);
			}
		}
	}

	private void OnTriggerEnter(Collider _col)
	{
		// The trigger contact is what moves TURN_START to TURN, ready for the collision that
		// follows.
		if (_col.gameObject.tag == "Goal")
		{
			if (CheckActionState(ActionState.TURN_START))
			{
				Turn();
			}
		}
	}

	/// <summary>
	/// キャラクターの表示判定
	/// </summary>
	private void CheckShowCamera()
	{
		isShowCamera = false;
		// Any single visible renderer is enough for the swimmer to count as on screen.
		for (int i = 0; i < bodyParts.rendererList.Length; i++)
		{
			if (bodyParts.rendererList[i].isVisible)
			{
				isShowCamera = true;
			}
		}
	}

	/// <summary>
	/// 泳法の変更
	/// </summary>
	/// <param name="_type"></param>
	public void SetSwimType(GameDataParams.SwimType _type)
    {
		swimType = _type;
    }

    /// <summary>
    /// 陣形番号を変更する
    /// </summary>
    public void SetFormation(int _formationNo, Transform _formationAnchor)
    {
		formationNo = _formationNo;
		formationAnchor = _formationAnchor;
	}

	/// <summary>
	/// アンカーだけ変更する
	/// </summary>
	/// <param name="_formationAnchor"></param>
	public void SetFormationAnchor(Transform _formationAnchor)
    {
		formationAnchor = _formationAnchor;
	}

	/// <summary>
	/// キャラクターの表示を変更
	/// </summary>
	/// <param name="_show"></param>
	public void ShowCharacter(bool _show = true)
    {
		gameObject.SetActive(_show);
		shadow.gameObject.SetActive(_show);
    }

	/// <summary>
	/// タイミングゲージの状態を渡す
	/// </summary>
	/// <param name="_gaugeState"></param>
	public void SetCharaPlayAnimGaugeState(TimingGauge.GaugeState _gaugeState)
    {
		playAni.GaugeState = _gaugeState;
    }

	/// <summary>
	/// ターン中のレーンか
	/// </summary>
	/// <returns></returns>
	private bool CheckTurnLane()
    {
		// With 4 lengths this is true while swamLaneNum is 0, 1 or 2.
		return swamLaneNum < CAC.MCM.SwimLaneNum - 1;
	}

	/// <summary>
	/// 泳法を変更するか
	/// </summary>
	/// <returns></returns>
	private bool CheckChangeSwimType()
    {
		// Lengths per stroke is SwimLaneNum / 4 with integer division; e.g. 8 lengths gives 2, so
		// after the first turn (1 < 2) nothing changes, after the second (2 ≥ 2) medleyNo moves to
		// 1, and the next change comes at 4.
		if (!isIndividualMedley)
		{
			return false;
		}
		else if (CAC.MCM.SwimLaneNum / 4 == 1)
        {
			return true;
        }
		else
		{
			return !(swamLaneNum < (medleyNo + 1) * (CAC.MCM.SwimLaneNum / 4));
		}
	}

	private bool CheckReturnMove()
    {
		// Odd-numbered lengths run back toward the start.
		return swamLaneNum % 2 == 1;
	}

	/// <summary>
	/// 指定した泳法か
	/// </summary>
	/// <returns></returns>
	public bool CheckSwimType(GameDataParams.SwimType _type)
    {
		return swimType == _type;
	}

	public bool CheckCharaHide()
    {
		return !bodyParts.bodyAnchor.activeSelf;
    }

	/// <summary>
	/// ゲームスタート前の待機位置に居るか
	/// </summary>
	/// <returns></returns>
	public bool CheckKickoffPosition()
    {
		if(CalcManager.Length(gameStartStandbyPos, GetPos(false)) <= STOP_CHECK_DISTANCE)
        {
			return true;
        }
		else
        {
			return false;
        }
	}

	/// <summary>
	/// 指定したオブジェクトか
	/// </summary>
	/// <param name="_obj"></param>
	/// <returns></returns>
	public bool CheckObj(GameObject _obj)
    {
		return obj.gameObject == _obj || gameObject == _obj;
    }

	/// <summary>
	/// 指定した行動状態か
	/// </summary>
	/// <param name="_state"></param>
	/// <returns></returns>
	public bool CheckActionState(ActionState _state)
    {
		return actionState == _state;
	}

	/// <summary>
	/// Returns the position unchanged.
	/// </summary>
	public Vector3 CheckCanIntrusionArea(Vector3 _pos)
    {
		return _pos;
	}

	/// <summary>
	/// 指定泳法の体力減少値参照
	/// </summary>
	public float GetStaminaDecrease (int _no, GameDataParams.SwimType _type)
	{
		// E.g. BAD or MISS with a type at index 2: 45 / 3 = 15.
		return this.STAMINA_DECREASE[_no] / this.STAMINA_DECREASE_MAG[(int)_type];
	}

	/// <summary>
	/// 現在地と前フレームの位置の差を返す
	/// </summary>
	/// <returns></returns>
	public Vector3 GetMoveVec()
	{
		return nowPos - prevPos;
	}

	/// <summary>
	/// 座標
	/// </summary>
	/// <returns></returns>
	public Vector3 GetPos(bool _isLocal = false)
	{
		return _isLocal ? transform.localPosition : transform.position;
	}

	/// <summary>
	/// 体のサイズ
	/// </summary>
	/// <returns></returns>
	public float GetCharaBodySize()
    {
		return charaBodySize;
    }

	/// <summary>
	/// 足を含めた身長
	/// </summary>
	/// <returns></returns>
	public float GetCharaHeight()
    {
		return charaHeight;
    }

	/// <summary>
	/// 陣形の位置を返す
	/// </summary>
	/// <param name="_world"></param>
	/// <returns></returns>
	public Vector3 GetFormationPos(bool _world = true)
	{
		// Always returns the anchor's world position.
		return formationAnchor.position;
	}

	/// <summary>
	/// 現在の状態参照
	/// </summary>
	/// <returns></returns>
	public ActionState GetActionState()
	{
		return actionState;
	}

	/// <summary>
	/// 次の操作までの残り拘束時間
	/// </summary>
	/// <returns></returns>
	public float GetControlInterval()
    {
		return controlInterval;
    }

	/// <summary>
	/// あと何秒動けないのか
	/// </summary>
	/// <returns></returns>
	public float GetMoveInterval()
    {
		return moveDelay;
    }

	/// <summary>
	/// A finished swimmer gets the full distance; before timing starts it is 0; otherwise finished
	/// lengths plus, if _now, the fraction of the current length along local Z, e.g. 1 length done,
	/// return length at z/size 0.25, pool 50 gives (1 + 0.75) × 50 = 87.5.
	/// </summary>
	public float GetSwamDistance(bool _now)
    {
		if (CheckActionState(ActionState.GOAL))
        {
			return (swamLaneNum + 1) * CAC.FM.GetPoolDistance();
        }
		else if (!isTimeMeasure)
        {
			return 0f;
        }
		else
        {
			float dist = swamLaneNum;

			if (_now)
			{
				if(CheckReturnMove())
                {
					dist += Mathf.Max(1 - (transform.localPosition.z / CAC.FM.GetFieldData().CourtSize.z), 0f);
				}
				else
                {
					dist += Mathf.Max((transform.localPosition.z / CAC.FM.GetFieldData().CourtSize.z), 0f);
				}
			}

			return dist * CAC.FM.GetPoolDistance();
		}
    }
    
	/// <summary>
	/// レイヤー変更
	/// </summary>
	/// <param name="_layer"></param>
	public void SettingLayer(string _layer)
    {
		// Only obj's own layer changes; its children keep theirs.
		obj.gameObject.layer = GameDataParams.ConvertLayerNo(_layer);
	}

	/// <summary>
	/// レイヤー判定
	/// </summary>
	/// <param name="_layer"></param>
	/// <returns></returns>
	public bool CheckLayer(string _layer)
    {
		return obj.gameObject.layer == GameDataParams.ConvertLayerNo(_layer);
	}

    /// <summary>
    /// ローカル座標に変換した座標を返す
    /// </summary>
    /// <param name="_pos"></param>
    /// <returns></returns>
    public Vector3 ConvertLocalPos(Vector3 _pos)
    {
		return transform.InverseTransformPoint(_pos);
	}

	/// <summary>
	/// ローカルベクトルに変換する
	/// </summary>
	/// <param name="_vec"></param>
	/// <returns></returns>
	public Vector3 ConvertLocalVec(Vector3 _vec)
    {
		// Odd formation numbers flip X and Z, a 180-degree turn about Y.
		if (formationNo % 2 == 1)
        {
			_vec.x = -_vec.x;
			_vec.z = -_vec.z;
        }
		return _vec;
    }

	/// <summary>
	/// 正面を後ろとしてベクトルに変換する 
	/// </summary>
	/// <param name="_vec"></param>
	/// <returns></returns>
	public Vector3 ConvertRigidMoveVec(Vector3 _vec, bool _convertLocal = true)
	{
		// Return lengths flip X and Z a first time and odd formations flip them again, so an odd
		// formation on a return length gets the vector back unchanged.
		if (CheckReturnMove())
		{
			_vec.z = -_vec.z;
			_vec.x = -_vec.x;
		}
		if (_convertLocal)
        {
			_vec = ConvertLocalVec(_vec);
		}
		return _vec;
    }

	/// <summary>
	/// 指定方向ベクトルを計算し，ワールド座標で返す
	/// </summary>
	/// <param name="_vec"></param>
	/// <returns></returns>
	public Vector3 ConvertWordVec(Vector3 _vec)
    {
		// Same flip as ConvertLocalVec.
		if (formationNo % 2 == 1)
		{
			_vec.x = -_vec.x;
			_vec.z = -_vec.z;
		}
		return _vec;
    }

	/// <summary>
	/// 体のパーツオブジェクトを配列で返す
	/// </summary>
	/// <returns></returns>
	public Transform[] GetAllBodyPartsTransform()
    {
		return bodyParts.Parts();
	}

	/// <summary>
	/// 行動中のAI行動名を更新する
	/// </summary>
	protected void UpdateDebugActionState()
    {

		// Names the last delegate, the one AiAction runs, or writes a message with the team and
		// number when none is set.
		if(aiActionMethod != null && aiActionMethod.Count > 0 && aiActionMethod[aiActionMethod.Count - 1] != null)
        {
			debugActionState = aiActionMethod[aiActionMethod.Count - 1].Method.Name;
        }
		else
        {
			debugActionState = "行動が設定されていません : チーム " + teamNo + " : No." + charaNo;
        }
    }

	/// <summary>
	/// Every Parts lookup goes through rendererList, so body parts must have renderers in
	/// BodyPartsList order.
	/// </summary>
	[Serializable] public struct BodyParts
    {
		[SerializeField][Header("体アンカー")] public GameObject bodyAnchor;
		[SerializeField][Header("レンダラーリスト")] public MeshRenderer[] rendererList;
		private Transform[] transformList;
		public MeshFilter[] filterList;
		public Transform Parts(BodyPartsList _parts)
		{
			return rendererList[(int)_parts].transform;
		}
		public Transform Parts(int _parts)
		{
			return rendererList[_parts].transform;
		}
		public Transform[] Parts()
        {
			// The transform array is built once from the renderers and reused afterwards.
			if(transformList == null || transformList.Length == 0)
            {
				transformList = new Transform[rendererList.Length];
				for (int i = 0; i < transformList.Length; i++)
				{
					transformList[i] = rendererList[i].transform;
				}
			}
			return transformList;
		}
	}

	[Serializable]
	public struct StatusData
    {
		public float moveSpeed;
		public float moveDelay;
		public float moveAccel;
		public float divingAccel;
		public float stamina;
		public float staminaBase;
		public float cursorSpeedMag;
	}

	/// <summary>
	/// The constructor takes divingAccel before moveAccel, unlike the field order, so arguments
	/// must follow the parameter list.
	/// </summary>
	public struct ParamColcData
    {
		public float[] moveSpeed;
		public float[] moveAccel;
		public float[] divingAccel;
		public float[] stamina;
		public float[] cursorSpeedMag;

		public ParamColcData(float[] _moveSpeed, float[] _divingAccel, float[] _moveAccel, float[] _stamina, float[] _cursorSpeedMag)
		{
			this.moveSpeed = _moveSpeed;
			this.divingAccel = _divingAccel;
			this.moveAccel = _moveAccel;
			this.stamina = _stamina;
			this.cursorSpeedMag = _cursorSpeedMag;
		}
    }

	[Serializable] public struct DebguShowData
    {
		public bool positionStopCheck;
		public bool deffenceArea;
		public bool coverArea;
		public bool ballNearDistance;
		public bool personalSpace;
		public bool moveTargetPos;
		public bool spacePos;
		public bool other;
		public bool ai;
		public DebguShowData(bool _positionStopCheck, bool _deffenceArea, bool _coverArea, bool _ballNearDistance, bool _personalSpace, bool _moveTargetPos, bool _spacePos, bool _other, bool _ai)
        {
			this.positionStopCheck = _positionStopCheck;
			this.deffenceArea = _deffenceArea;
			this.coverArea = _coverArea;
			this.ballNearDistance = _ballNearDistance;
			this.personalSpace = _personalSpace;
			this.moveTargetPos = _moveTargetPos;
			this.spacePos = _spacePos;
			this.other = _other;
			this.ai = _ai;
        }
    }
	/// <summary>
	/// Every debug flag starts off; only moveTargetPos is read by OnDrawGizmos.
	/// </summary>
	public DebguShowData debugShowData = new DebguShowData(false, false, false, false, false, false, false, false, false);

	/// <summary>
	/// Multiplies the animation speed in UpdateMethod and the lerp speed of the climb legs.
	/// </summary>
	protected float motionSpeedMag = 1f;

	private void OnDrawGizmos()
    {
		if (rigid == null)
        {
			return;
        }
        // Draws each waypoint as a grey sphere that lightens with its index, from black at 0 to
        // (n-1)/n brightness at the last one.
        if (debugShowData.moveTargetPos && movePoslist.Count > 0)
		{
			for(int i = 0; i < movePoslist.Count; i++)
            {
				Gizmos.color = new Color(1f / movePoslist.Count * i, 1f / movePoslist.Count * i, 1f / movePoslist.Count * i);
				Gizmos.DrawWireSphere(movePoslist[i], 0.5f);
			}
		}
    }
}
