/*
 * Moves a character down the waterslide by physics. Init caches the Rigidbody and resets state,
 * and MoveToWaterslide gives the starting push. Once IsStartMove is set, Update adds a steady
 * forward push, steers from touches, caps forward speed, tilts the body to the surface and turns
 * the splash effects. Steering runs only while the manager allows play and pulls sideways speed
 * toward a target set by distance from a slide edge. Trigger contacts finish the run: the check
 * collider sets IsFinish, the field plays the dive once, and the target starts the falling-water
 * loop.
 */
using System;
using UnityEngine;

public class MiniGameCharacter : CharacterScript
{
	[SerializeField]
	[Header("ミニゲームシーン")]
	private Scene_MiniGame miniGame;

	[SerializeField]
	[Header("ミニゲームマネージャー")]
	private MiniGameManager miniGameManager;

	[SerializeField]
	[Header("ウォータースライダーの中心のアンカー")]
	private Transform centerAnchor;

	[SerializeField]
	[Header("ウォータースライダーの右端のアンカー")]
	private Transform rightEdgeAnchor;

	[SerializeField]
	[Header("ウォータースライダーの左端のアンカー")]
	private Transform leftEdgeAnchor;

	[SerializeField]
	[Header("画面半分のタッチエリア\u30000:左 1:右")]
	private GameObject[] touchAreaAnchors = new GameObject[2];

	[SerializeField]
	[Header("移動する力")]
	private float movementForce;

	[SerializeField]
	[Header("水しぶき回転角度")]
	private float splashRotY = 10f;

	[SerializeField]
	[Header("水しぶきエフェクト（右側）")]
	private ParticleSystem splashEffectRight;

	[SerializeField]
	[Header("水しぶきエフェクト（左側）")]
	private ParticleSystem splashEffectLeft;

	private bool isFinish;

	private bool isStartMove;

	private bool isGoal;

	private bool isPlaySliderMoveSe;

	public Vector3 debugVelocity;

	private const float ROTATE_SPEED = 0.3f;

	private const float START_FORCE_STRENGTH = 2f;

	private const float PLAY_FORCE_STRENGTH = 0.2f;

	private const float DOWN_FORCE_STRENGTH = 55f;

	private const float FORCE_STRENGTH = 40f;

	private const float PLAY_SE_SRIPPING_WATER_VOLUME_SMALL = 0.3f;

	private const float PLAY_SE_FALLING_WATER_VOLUME_SMALL = 0.45f;

	private const float PLAY_SE_SRIPPING_WATER_VOLUME = 0.5f;

	private const float PLAY_SE_FALLING_WATER_VOLUME = 0.7f;

	private const float ROT_SPLASH_EFFECT_REVISION = -3f;

	public bool IsFinish => isFinish;

	public bool IsStartMove
	{
		get
		{
			return isStartMove;
		}
		set
		{
			isStartMove = value;
		}
	}

	/// <summary>
	/// Sets nowPos and prevPos to the same point so the first step starts with zero displacement,
	/// stops the dive effect, and re-arms the goal and slide-sound flags.
	/// </summary>
	public void Init()
	{
		rigid = GetComponent<Rigidbody>();
		base.nowPos = (base.prevPos = base.transform.position);
		base.kickPowerCorr = 2.5f;
		diveEffect.Stop();
		diveEffect.time = 0f;
		isGoal = false;
		isPlaySliderMoveSe = false;
	}

	private void Update()
	{
		// The throw timer counts down even before the slide starts, and the motion resets once it
		// crosses zero.
		if (throwAnimationTime > 0f)
		{
			throwAnimationTime -= Time.deltaTime;
			if (throwAnimationTime <= 0f)
			{
				ResetMotion();
			}
		}
		// Nothing below runs until IsStartMove is set from outside.
		if (!isStartMove)
		{
			return;
		}
		// VelocityChange adds 0.2 units/s along the facing direction every frame, regardless of
		// mass.
		rigid.AddForce(base.transform.forward * PLAY_FORCE_STRENGTH, ForceMode.VelocityChange);
		base.prevPos = base.nowPos;
		base.nowPos = base.transform.position;
		MoveLeftOrRight();
		// Caps only world-z speed at 15 and keeps x and y; e.g. z = 18 becomes 15, and negative z
		// is untouched.
		rigid.velocity = ((!(rigid.velocity.z >= 15f)) ? rigid.velocity : new Vector3(rigid.velocity.x, rigid.velocity.y, 15f));
		CalcRot();
		SlpashEffectUpdate();
		// Starts the looping slip sound once; Init clears the flag for the next run.
		if (!isPlaySliderMoveSe)
		{
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SRIPPING_WATER, _loop: true, 0f, PLAY_SE_SRIPPING_WATER_VOLUME, 1f, 0f);
			isPlaySliderMoveSe = true;
		}
	}

	public void MoveToWaterslide()
	{
		rigid.AddForce(base.transform.forward * START_FORCE_STRENGTH, ForceMode.VelocityChange);
	}

	private void MoveLeftOrRight()
	{
		// While play is not allowed, neither the downward pull nor steering is applied.
		if (miniGameManager.CanPlay)
		{
			rigid.AddForce(Vector3.down * DOWN_FORCE_STRENGTH, ForceMode.Acceleration);
			if (SingletonCustom<TouchManager>.Instance.TouchFlg())
			{
				// Both halves are checked independently, so touches on both apply both pulls in
				// one frame.
				if (SingletonCustom<TouchManager>.Instance.CheckHitObject(touchAreaAnchors[0]))
				{
					AddForceToRigidbody(leftEdgeAnchor.position, Vector3.right);
				}
				if (SingletonCustom<TouchManager>.Instance.CheckHitObject(touchAreaAnchors[1]))
				{
					AddForceToRigidbody(rightEdgeAnchor.position, Vector3.left);
				}
			}
		}
	}

	/// <summary>
	/// Steers toward the point halfway between the given edge and the centre: the clamped offset
	/// ratio becomes cos(ratio·π), 1 at the edge, 0 halfway, -1 at the centre. E.g. left edge x =
	/// -5, centre 0: at -5 the target is 40 rightward, at -2.5 zero, at 0 40 leftward.
	/// </summary>
	private void AddForceToRigidbody(Vector3 edge, Vector3 direction)
	{
		float offsetFromEdge = edge.x - base.transform.position.x;
		float halfWidth = Mathf.Abs(centerAnchor.position.x - leftEdgeAnchor.position.x);
		float pushFactor = Mathf.Max(Mathf.Min(offsetFromEdge / halfWidth, 1f), -1f);
		pushFactor = Mathf.Cos(pushFactor * Mathf.PI);
		Vector3 targetVelocity = direction * FORCE_STRENGTH * pushFactor;
		// Only sideways velocity is compared, so the force drives x speed toward the target in
		// proportion to the gap, scaled by movementForce.
		Vector3 velocity = rigid.velocity;
		velocity.y = 0f;
		velocity.z = 0f;
		Vector3 force = movementForce * (targetVelocity - velocity);
		rigid.AddForce(force, ForceMode.Acceleration);
	}

	private void CalcRot()
	{
		// The side of the centre line seeds z with ±1 (0 on the line), because Vector3.Angle is
		// unsigned and the bank needs a direction.
		float x = base.transform.localPosition.x;
		Vector3 targetEuler = Vector3.zero;
		switch (Math.Sign(x))
		{
		default:
			targetEuler = Vector3.zero;
			break;
		case -1:
			targetEuler = Vector3.back;
			break;
		case 1:
			targetEuler = Vector3.forward;
			break;
		}
		// Over a MeshCollider, x becomes the surface pitch (normal without x) and z the bank angle
		// (normal without z) times that sign; otherwise the target stays the small seed.
		if (Physics.Raycast(base.transform.position, Vector3.down, out raycastHit) && (bool)raycastHit.collider.GetComponent<MeshCollider>())
		{
			Vector3 normal = raycastHit.normal;
			normal.x = 0f;
			targetEuler.x = Vector3.Angle(Vector3.up, normal);
			normal = raycastHit.normal;
			normal.z = 0f;
			targetEuler.z *= Vector3.Angle(Vector3.up, normal);
		}
		// Rotation moves 30% of the remaining way to the target each frame.
		rigid.rotation = Quaternion.Lerp(rigid.rotation, Quaternion.Euler(targetEuler), ROTATE_SPEED);
	}

	private void OnTriggerEnter(Collider _col)
	{
		// The check collider ends the run only once the mini game has started.
		if (_col.gameObject.tag == "CheckCollider" && miniGame.IsStart)
		{
			splashEffectRight.gameObject.SetActive(value: false);
			splashEffectLeft.gameObject.SetActive(value: false);
			SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.SRIPPING_WATER);
			isFinish = true;
		}
		// isGoal makes the dive play once; the falling-water loop restarts at the quieter volume.
		if (_col.gameObject.tag == "Field" && !isGoal)
		{
			splashEffectRight.gameObject.SetActive(value: false);
			splashEffectLeft.gameObject.SetActive(value: false);
			diveEffect.Play();
			SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.FALLING_WATER);
			SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.SRIPPING_WATER);
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.DIVE, _loop: false, 0f, 1f, 1f, 0f, _overlap: true);
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.FALLING_WATER, _loop: true, 0f, PLAY_SE_FALLING_WATER_VOLUME_SMALL, 1f, 0f);
			isGoal = true;
		}
		// Starts the louder falling-water loop at the target, unless the dive already happened or
		// the loop is already playing.
		if (_col.gameObject.tag == "MiniGameTarget" && !isGoal && !SingletonCustom<AudioManager>.Instance.IsSePlaying(AudioManager.SE_INDEX.FALLING_WATER))
		{
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.FALLING_WATER, _loop: true, 0f, PLAY_SE_FALLING_WATER_VOLUME, 1f, 0f);
		}
	}

	private void OnTriggerStay(Collider _col)
	{
	}

	private void OnCollisionEnter(Collision _col)
	{
	}

	private void OnCollisionStay(Collision _col)
	{
	}

	private void SlpashEffectUpdate()
	{
		// Tilts both splashes about local x by -3 degrees per unit of sideways speed, e.g. x
		// velocity 4 gives -12 degrees.
		Vector3 splashEuler = new Vector3(rigid.velocity.x * ROT_SPLASH_EFFECT_REVISION, 0f, 0f);
		splashEffectRight.transform.localRotation = Quaternion.Euler(splashEuler);
		splashEffectLeft.transform.localRotation = Quaternion.Euler(splashEuler);
	}
}
