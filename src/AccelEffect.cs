/*
 * Flies a particle effect from where it spawns toward the point where a character appears on
 * screen, then plays a hit burst and removes itself after a delay. Init must run first: it stores
 * the target, sets local Z to 100, records the start point and turns movement on. Each Update
 * first moves the effect. Once it gets close enough, the effect stops moving, and DestroyObject
 * starts counting down to deletion.
 */
using UnityEngine;

public class AccelEffect : MonoBehaviour
{
	// 　加速音エフェクト　

	// 　削除時間
	[SerializeField]
	[Header("削除時間")]
	private float destroyTime = 5.0f;

	// 　ボールエフェクト
	[SerializeField]
	[Header("ボールエフェクト")]
	private ParticleSystem ballEffect;
	// 　ヒットエフェクト
	[SerializeField]
	[Header("ヒットエフェクト")]
	private ParticleSystem hitEffect;
	/// <summary>
	/// A copy of hitEffect's main module, taken in Init; setting startRotation on it changes the
	/// hit effect itself.
	/// </summary>
	private ParticleSystem.MainModule hitEffectControl;

	// 　移動時開始地点
	private Vector3 moveStartPos;
	// 　移動時目標地点
	private Vector3 moveTargetPos;

	// 　移動速度
	[SerializeField]
	[Header("移動速度")]
	private float moveSpeed = 1.0f;

	// 　目標キャラ
	private CharacterScript targetChara;

	// 　移動するかどうか
	private bool isMove;
	// 　触れたかどうか
	private bool isDestroy;

	// 　停止判定距離
	private float stopCheckDistance = 15.0f;

	/// <summary>
	/// 目標キャラの設定
	/// </summary>
	public void Init(CharacterScript _chara)
	{
		hitEffectControl = hitEffect.main;
		// For any team other than 0, the hit particles start turned 180 degrees; startRotation
		// takes radians, hence the Deg2Rad.
		if( _chara.TeamNo != 0 ) 
		{
			hitEffectControl.startRotation = 180.0f * Mathf.Deg2Rad;
		}
		this.targetChara = _chara;
		this.transform.SetLocalPositionZ(100);
		this.moveStartPos = this.transform.position;
		this.isMove = true;
	}

	private void Update()
	{
		this.MoveEffect();
		this.DestroyObject();
	}

	/// <summary>
	/// エフェクトの移動
	/// </summary>
	private void MoveEffect()
	{
		if (this.isMove)
		{
			// 　目標キャラの位置
			this.moveTargetPos = SingletonCustom<FieldManager>.Instance.Get3dCamera().WorldToScreenPoint(this.targetChara.GetPos(false));
			this.moveTargetPos = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera<Camera>().ScreenToWorldPoint(this.moveTargetPos);
			this.moveTargetPos.z = this.moveStartPos.z;

            // 　停止距離計算
            float moveTargetDistance = CalcManager.Length(this.moveTargetPos, this.moveStartPos);
            // Both distances are measured from the start point, and the travelled one before this
            // frame's step.
            float nowMoveDistance = CalcManager.Length(this.transform.position, this.moveStartPos);

            // Lerp by moveSpeed*deltaTime covers a fraction of the remaining gap each frame, so
            // the effect slows as it nears the target and relies on the stop check below to
            // finish.
            this.transform.position = Vector3.Lerp(this.transform.position, this.moveTargetPos, this.moveSpeed * Time.deltaTime);

            // 　停止距離処理
            if (nowMoveDistance >= moveTargetDistance - this.stopCheckDistance)
            {
                // This runs once the effect is within stopCheckDistance of the target distance;
                // e.g. a target 100 away stops it after 85 travelled, snapping the rest.
                SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SPEED_UP);

                // 　停止
                this.transform.position = moveTargetPos;
                this.ballEffect.Stop();
                this.ballEffect.Clear();
                this.hitEffect.Play();

                this.isMove = false;
                this.isDestroy = true;
            }
        }
	}

	/// <summary>
	/// オブジェクトの削除
	/// </summary>
	private void DestroyObject()
	{
		if (this.isDestroy)
		{
			// The countdown only runs after the hit; with the default 5 the object lasts about
			// five seconds after arriving.
			this.destroyTime -= Time.deltaTime;
			if (this.destroyTime <= 0)
			{
				Destroy(this.gameObject);
			}
		}
	}
}
