/*
 * Delays pause, simulate and play calls on one ParticleSystem. Each ActionData holds a threshold
 * and a running timer. Update advances every armed action by the frame time through Action, and
 * when an action's timer reaches its threshold the matching particle call fires once. Callers arm
 * actions through the Is*Active properties, and Reset disarms all three and clears their timers.
 */
using UnityEngine;

public class ParticleController : MonoBehaviour
{
	[System.Serializable]
	public struct ActionData
	{
		public float TIME;
		public float SETTING_TIME;

		private float time;
		private bool isAction;
		public bool isActive;

		/// <summary>
		/// TIME is the delay in seconds. The -1 that the fields start with keeps an action from
		/// firing until a positive value is set in the inspector.
		/// </summary>
		public ActionData( float _TIME )
		{
			TIME = _TIME;
			SETTING_TIME = 0;
			time = 0;
			SETTING_TIME = 0;
			isAction = false;
			isActive = false;
		}

		public float Time { get => time; set => time = value; }
		public bool IsAction { get => isAction; set => isAction = value; }
	}

	[SerializeField]
	[Header( "エフェクト" )]
	private ParticleSystem particle;
	public ParticleSystem.MainModule Main => particle.main;

	public ParticleSystem Particle => particle;

	[SerializeField]
	[Header( "ポーズ処理" )]
	private ActionData pauseAction = new ActionData( -1 );

	[SerializeField]
	[Header( "シミュレート処理" )]
	private ActionData simulateAction = new ActionData( -1 );

	[SerializeField]
	[Header( "再生処理" )]
	private ActionData playAction = new ActionData( -1 );

	// Update is called once per frame
	void Update()
	{
		// Passed by ref because ActionData is a struct; a copy would drop the timer and fired flag
		// each frame. All three actions can fire in one frame, in this order.
		if( Action( ref pauseAction ) )
		{
			Debug.Log( "ポーズ" );
			particle.Pause();
		}
		if( Action( ref simulateAction ) )
		{
			Debug.Log( "シミュレート" );
			// SETTING_TIME is the time handed to Simulate; TIME only decides when the call
			// happens.
			particle.Simulate( simulateAction.SETTING_TIME );
		}
		if( Action( ref playAction ) )
		{
			Debug.Log( "再生" );
			particle.Play();
		}


	}

	/// <summary>
	/// 時間管理するやつ
	/// </summary>
	/// <param name="_action"></param>
	/// <returns></returns>
	private bool Action( ref ActionData _action )
	{
		// Counts only for a positive TIME, an armed action that has not fired yet. For example,
		// TIME 0.5 at 60 fps fires after about 30 armed frames, and IsAction then blocks repeats
		// until Reset.
		if( _action.TIME > 0 && !_action.IsAction && _action.isActive )
		{
			_action.Time += Time.deltaTime;
			if( _action.Time >= _action.TIME )
			{
				_action.IsAction = true;
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Leaves TIME and SETTING_TIME alone, so the configured delays survive; the actions must be
	/// re-armed afterwards.
	/// </summary>
	public void Reset()
	{
		pauseAction.Time = 0;
		pauseAction.IsAction = false;

		pauseAction.isActive = false;

		simulateAction.Time = 0;
		simulateAction.IsAction = false;

		simulateAction.isActive = false;

		playAction.Time = 0;
		playAction.IsAction = false;

		playAction.isActive = false;
	}

	public bool IsPauseActive { get => pauseAction.isActive; set => pauseAction.isActive = value; }

	public bool IsSimulateActive { get => simulateAction.isActive; set => simulateAction.isActive = value; }

	public bool IsPlayActive { get => playAction.isActive; set => playAction.isActive = value; }
}
