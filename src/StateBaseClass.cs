using System;
using UnityEngine;

/// <summary>
/// デリゲートで状態を切り替えるステートマシンの基底クラス
/// (シーン・ミニゲーム・スクロールなどが継承する)
/// SetState で初期化処理と更新処理を登録し、毎フレーム Update から現在の更新処理を呼ぶ。
/// 全体のポーズレベルが止める段階以上の間は何も更新しない。
/// </summary>
public class StateBaseClass : MonoBehaviourExtension
{
	/// <summary>
	/// ポーズの段階（大きいほど強く止める）
	/// </summary>
	public enum PAUSE_LEVEL
	{
		NONE,       // ポーズしていない
		GAME,       // ゲーム停止（ポーズメニュー表示中・シーンのフェード中など）
	}

	/// <summary>
	/// ステートの更新を止めるポーズレベル（これ以上なら止める）
	/// </summary>
	private const PAUSE_LEVEL STOP_PAUSE_LEVEL = PAUSE_LEVEL.GAME;

	/// <summary>
	/// 現在のポーズレベル（全ステートマシン共通）
	/// </summary>
	private static PAUSE_LEVEL pauseLevel = PAUSE_LEVEL.NONE;

	/// <summary>
	/// true なら DELTA_TIME に Time.timeScale を無視したデルタタイムを使う
	/// </summary>
	protected bool mIsUnscaledDeltaTime = false;

	/// <summary>
	/// 現在のステートの更新処理
	/// </summary>
	private Action stateUpdate;
	/// <summary>
	/// 遅延後に一度だけ呼ぶ初期化処理
	/// </summary>
	private Action stateInit;
	/// <summary>
	/// 初期化待ちか（待っている間は更新処理を呼ばない）
	/// </summary>
	private bool isWaitInit;
	/// <summary>
	/// 初期化までの残り時間
	/// </summary>
	private float stateDelay;
	/// <summary>
	/// SetState の呼ばれた回数（初期化中にステートが変わったかの判定用）
	/// </summary>
	private int stateChangeCount;

	/// <summary>
	/// このフレームのデルタタイム（mIsUnscaledDeltaTime ならタイムスケール無視）
	/// </summary>
	protected float DELTA_TIME
	{
		get
		{
			return mIsUnscaledDeltaTime ? Time.unscaledDeltaTime : Time.deltaTime;
		}
	}

	/// <summary>
	/// 全体のポーズレベルを設定する
	/// </summary>
	/// <param name="_level">ポーズレベル（NONE で解除）</param>
	public static void SetPauseFlg(PAUSE_LEVEL _level)
	{
		pauseLevel = _level;
	}

	/// <summary>
	/// 現在のポーズレベルが _level 以上か
	/// </summary>
	/// <param name="_level">調べるポーズレベル</param>
	public static bool CheckPauseFlg(PAUSE_LEVEL _level)
	{
		return pauseLevel >= _level;
	}

	/// <summary>
	/// ステートを設定する。_delay 秒後に _init を一度だけ呼び、その後は毎フレーム _state を呼ぶ
	/// (_init が終わるまで _state は呼ばない。IsState はすぐに新しいステートを返す)
	/// </summary>
	/// <param name="_init">初期化処理（null 可）</param>
	/// <param name="_state">更新処理（null 可）</param>
	/// <param name="_delay">初期化までの待ち時間（秒）</param>
	public void SetState(Action _init, Action _state, float _delay = 0.0f)
	{
		stateInit = _init;
		stateUpdate = _state;
		stateDelay = _delay;
		isWaitInit = true;
		stateChangeCount++;
	}

	/// <summary>
	/// 更新処理だけのステートを設定する。_delay 秒後から毎フレーム _state を呼ぶ
	/// SetState(null, 0f, false) でステートを消す
	/// </summary>
	/// <param name="_state">更新処理（null でステート無し）</param>
	/// <param name="_delay">更新を始めるまでの待ち時間（秒）</param>
	/// <param name="_isExecNow">true で待ち時間が無ければこの場で一度更新処理を呼ぶ</param>
	public void SetState(Action _state, float _delay = 0.0f, bool _isExecNow = false)
	{
		SetState(null, _state, _delay);

		if (_isExecNow && _delay <= 0.0f && _state != null)
		{
			isWaitInit = false;
			_state();
		}
	}

	/// <summary>
	/// 現在のステートの更新処理が _state か
	/// </summary>
	public bool IsState(Action _state)
	{
		return stateUpdate == _state;
	}

	/// <summary>
	/// 有効になった時（シーンの表示・再表示時）の処理
	/// </summary>
	public virtual void Resume()
	{
	}

	/// <summary>
	/// 生成時に一度だけ呼ばれる初期化
	/// </summary>
	public virtual void Init()
	{
	}

	/// <summary>
	/// 毎フレームの更新（ポーズ中は呼ばれない）。基底はステートの初期化・更新処理を呼ぶ
	/// </summary>
	public virtual void UpdateMethod()
	{
		if (isWaitInit)
		{
			// 遅延が終わるまで待つ
			stateDelay -= DELTA_TIME;
			if (stateDelay > 0.0f)
			{
				return;
			}

			isWaitInit = false;
			int changeCount = stateChangeCount;
			if (stateInit != null)
			{
				Action init = stateInit;
				stateInit = null;
				init();
			}

			// 初期化の中で別のステートになったら、そちらに任せる
			if (changeCount != stateChangeCount)
			{
				return;
			}
		}

		if (stateUpdate != null)
		{
			stateUpdate();
		}
	}

	protected void Awake()
	{
		Init();
	}

	protected void OnEnable()
	{
		Resume();
	}

	/// <summary>
	/// 継承先の Update からも base.Update() で呼ぶ
	/// </summary>
	protected void Update()
	{
		// ポーズ中はステートを止める
		if (CheckPauseFlg(STOP_PAUSE_LEVEL))
		{
			return;
		}

		UpdateMethod();
	}
}
