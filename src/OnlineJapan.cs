/*
 * A map marker moves toward one of several address objects one axis at a time: X then Y, or Y then
 * X, with the first axis picked at random. The move finishes once both axes are within 4 units of
 * the target. In random mode it keeps choosing new addresses, which gives an idle wandering
 * effect. A move started through SetAddress instead ends by setting productionEnd and calling
 * onlineMain.PlayFase1. Zoom then enlarges the map image around the marker, and the effect methods
 * start particles with a delayed sound.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class OnlineJapan : MonoBehaviour
{
	[SerializeField]
	private OnlineMain onlineMain;

	[SerializeField]
	private GameObject[] addressObject;

	[SerializeField]
	private GameObject target;

	private Vector3 targetPos;

	private Vector3 targetMove;

	private int address;

	/// <summary>
	/// MoveXFlg and MoveYFlg mark the axis currently moving. MoveXEndFlg and MoveYEndFlg record
	/// whether that axis has already reached its target, so finishing one axis either hands control
	/// to the other or ends the whole move.
	/// </summary>
	private bool MoveXFlg;

	private bool MoveYFlg;

	private bool MoveXEndFlg = true;

	private bool MoveYEndFlg = true;

	private bool randomMode;

	private float randomInterval;

	public bool productionEnd;

	[SerializeField]
	private ParticleSystem targetEffect;

	[SerializeField]
	public ParticleSystem fadeEffect;

	public Image japan;

	private Vector2 addressPos;

	private void Start()
	{
		targetPos = target.transform.localPosition;
		targetMove = default(Vector3);
		DefaultPos();
		targetEffect.Stop();
		fadeEffect.Stop();
		addressPos = new Vector2(0f, 0f);
	}

	private void Update()
	{
		// The step size is a fixed amount per frame, so the speed depends on frame rate. The
		// 4-unit tolerance is two-sided, an 8-unit window, so steps of 4 or 2 cannot jump past the
		// target.
		if (MoveXFlg)
		{
			targetPos.x += targetMove.x;
			if (Mathf.Abs(addressPos.x - targetPos.x) <= 4f)
			{
				if (MoveYEndFlg)
				{
					MoveXFlg = false;
					MoveYFlg = false;
					MoveXEndFlg = true;
					MoveYEndFlg = true;
					if (randomMode)
					{
						SetAddressRandom();
						randomInterval = Random.Range(2f, 3f);
					}
					else
					{
						productionEnd = true;
						onlineMain.PlayFase1();
					}
				}
				else
				{
					MoveXFlg = false;
					// X has finished but Y has not, so Y takes over. The Y block below runs in
					// this same frame.
					MoveYFlg = true;
					MoveXEndFlg = true;
					MoveYEndFlg = false;
				}
			}
		}
		if (MoveYFlg)
		{
			targetPos.y += targetMove.y;
			if (Mathf.Abs(addressPos.y - targetPos.y) <= 4f)
			{
				if (MoveXEndFlg)
				{
					MoveXFlg = false;
					MoveYFlg = false;
					MoveXEndFlg = true;
					MoveYEndFlg = true;
					if (randomMode)
					{
						SetAddressRandom();
						randomInterval = Random.Range(2f, 3f);
					}
					else
					{
						productionEnd = true;
						onlineMain.PlayFase1();
					}
				}
				else
				{
					MoveXFlg = true;
					MoveYFlg = false;
					MoveXEndFlg = false;
					MoveYEndFlg = true;
				}
			}
		}
		// This timer picks a new random address every 2–3 s even if the marker is still on its way
		// to the previous one.
		if (randomMode)
		{
			if (randomInterval <= 0f)
			{
				SetAddressRandom();
				randomInterval = Random.Range(2f, 3f);
			}
			else
			{
				randomInterval -= Time.deltaTime;
			}
		}
		target.transform.localPosition = targetPos;
	}

	/// <summary>
	/// Only sets the flag. Update's timer, which starts at 0 after DefaultPos, triggers the first
	/// random address on the next frame.
	/// </summary>
	public void RandomStart()
	{
		randomMode = true;
	}

	private void SetAddressRandom()
	{
		address = Random.Range(0, addressObject.Length);
		MoveXFlg = false;
		MoveYFlg = false;
		MoveXEndFlg = false;
		MoveYEndFlg = false;
		Vector2 diff = default(Vector2);
		addressPos = addressObject[address].transform.localPosition;
		diff.x = addressPos.x - targetPos.x;
		diff.y = addressPos.y - targetPos.y;
		// Half the speed that SetAddress uses. When a difference is exactly 0 it still picks the
		// negative direction, but after one step of 2 the marker is within tolerance.
		float speed = 2f;
		if (diff.x > 0f)
		{
			targetMove.x = speed;
		}
		else
		{
			targetMove.x = 0f - speed;
		}
		if (diff.y > 0f)
		{
			targetMove.y = speed;
		}
		else
		{
			targetMove.y = 0f - speed;
		}
		if (Random.Range(0, 2) == 0)
		{
			MoveXFlg = true;
		}
		else
		{
			MoveYFlg = true;
		}
	}

	/// <summary>
	/// The end flags are set to true and the move flags to false, so Update neither moves the
	/// marker nor reports a finish until a new address is set.
	/// </summary>
	public void DefaultPos()
	{
		targetPos = new Vector3(-170f, 0f, target.transform.localPosition.z);
		targetMove = default(Vector3);
		MoveXFlg = false;
		MoveYFlg = false;
		MoveXEndFlg = true;
		MoveYEndFlg = true;
		randomMode = false;
		randomInterval = 0f;
	}

	public void SetAddress(int _address)
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ONLINE_TARGET1);
		randomMode = false;
		address = _address;
		MoveXFlg = false;
		MoveYFlg = false;
		MoveXEndFlg = false;
		MoveYEndFlg = false;
		Vector2 diff = default(Vector2);
		// An index at or past the array length falls back to address 0.
		if (addressObject.Length <= address)
		{
			address = 0;
		}
		addressPos = addressObject[address].transform.localPosition;
		diff.x = addressPos.x - targetPos.x;
		diff.y = addressPos.y - targetPos.y;
		float speed = 4f;
		if (diff.x > 0f)
		{
			targetMove.x = speed;
		}
		else
		{
			targetMove.x = 0f - speed;
		}
		if (diff.y > 0f)
		{
			targetMove.y = speed;
		}
		else
		{
			targetMove.y = 0f - speed;
		}
		if (Random.Range(0, 2) == 0)
		{
			MoveXFlg = true;
		}
		else
		{
			MoveYFlg = true;
		}
	}

	public void Zoom()
	{
		SingletonCustom<AudioManager>.Instance.SeStop(AudioManager.SE_INDEX.ONLINE_TARGET1);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ONLINE_TARGET2);
		Vector2 mapSize = new Vector2(673f, 567f);
		Vector2 offset = new Vector2(0f, 0f);
		Vector2 pivot = new Vector2(0.5f, 0.5f);
		// The map's pivot is moved onto the marker by dividing the marker's position by 669×560
		// and adding 0.5. Changing the pivot would shift the image, so the offset below moves it
		// back. For example, a marker at x = 134 gives pivot.x ≈ 0.70 and offset.x ≈ (0.5 − 0.70)
		// × −673 ≈ 134.6. The 5× scale-up then grows outward from the marker.
		pivot.x = target.transform.localPosition.x / 669f + 0.5f;
		pivot.y = target.transform.localPosition.y / 560f + 0.5f;
		japan.rectTransform.pivot = pivot;
		offset.x = (0.5f - pivot.x) * (0f - mapSize.x);
		offset.y = (0.5f - pivot.y) * (0f - mapSize.y);
		japan.rectTransform.localPosition = offset;
		iTween.ScaleTo(japan.gameObject, iTween.Hash("x", 5f, "y", 5f, "time", 2f, "islocal", true, "easetype", iTween.EaseType.linear));
	}

	public void StartTargetEffect()
	{
		targetEffect.Play();
		StartCoroutine(_SePlay(AudioManager.SE_INDEX.ONLINE_EFFECT1, 1.5f));
	}

	public void StartFadeEffect()
	{
		fadeEffect.Play();
		StartCoroutine(_SePlay(AudioManager.SE_INDEX.ONLINE_EFFECT2, 0.5f));
	}

	/// <summary>
	/// Waits the given number of seconds, then plays the sound, so the effect's audio starts after
	/// its particles.
	/// </summary>
	public IEnumerator _SePlay(AudioManager.SE_INDEX _index, float _waitTime)
	{
		yield return new WaitForSeconds(_waitTime);
		SingletonCustom<AudioManager>.Instance.SePlay(_index);
	}
}
