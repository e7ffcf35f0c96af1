/*
 * Each frame, the latest touches (or, with no touch, the left mouse button as finger 0) are turned
 * into per-finger DOWN, MOVE and UP flags plus the screen position where each state was last seen.
 * Update first copies the previous frame's positions and clears the flags, then writes new ones
 * through SetTouch. The getters read those arrays: flag checks give this frame's state, while
 * position getters multiply by the native-resolution scale. CheckHitObject alone uses the raw
 * screen position, because camera conversion expects screen pixels.
 */
using UnityEngine;

/// <summary>
/// タッチ（タッチが無い時はマウスの左ボタンを指0として）の状態を指ごとに毎フレーム更新する。
/// 指番号はその時のInput.GetTouchの番号。位置はネイティブ解像度のピクセル座標（左下原点）。
/// </summary>
public class TouchManager : SingletonCustom<TouchManager>
{
	/// <summary>
	/// タッチの状態。MOVEは押し続けている間（動いていなくても）。
	/// 位置の取得ではMAXが最新の位置を表す
	/// </summary>
	public enum TOUCH_TYPE
	{
		DOWN,
		MOVE,
		UP,
		MAX,
	}

	/// <summary>
	/// 扱う指の数
	/// </summary>
	public const int TOUCH_MAX = 5;

	// このフレームの状態 [指, DOWN/MOVE/UP]
	private bool[,] mTouchFlg = new bool[TOUCH_MAX, (int)TOUCH_TYPE.MAX];
	// スクリーン座標 [指, DOWN/MOVE/UP/MAX]：各状態になった時の位置、MAXは最新の位置
	private Vector3[,] mTouchPos = new Vector3[TOUCH_MAX, (int)TOUCH_TYPE.MAX + 1];
	// 1フレーム前のmTouchPos
	private Vector3[,] mTouchPosPrev = new Vector3[TOUCH_MAX, (int)TOUCH_TYPE.MAX + 1];

	void Update()
	{
		// 前フレームの位置を残して状態をクリア
		for (int i = 0; i < TOUCH_MAX; i++)
		{
			// Copies all four position slots, including the latest one, so GetTouchPosPrev and
			// GetMouseDeltaPos can compare against the previous frame.
			for (int j = 0; j <= (int)TOUCH_TYPE.MAX; j++)
			{
				mTouchPosPrev[i, j] = mTouchPos[i, j];
			}
			for (int j = 0; j < (int)TOUCH_TYPE.MAX; j++)
			{
				mTouchFlg[i, j] = false;
			}
		}

		if (Input.touchCount > 0)
		{
			// Fingers beyond TOUCH_MAX are ignored, and the number is the order Input.GetTouch
			// reports this frame.
			for (int i = 0; i < Input.touchCount && i < TOUCH_MAX; i++)
			{
				Touch touch = Input.GetTouch(i);
				switch (touch.phase)
				{
					case TouchPhase.Began:
						SetTouch(i, TOUCH_TYPE.DOWN, touch.position);
						break;
					case TouchPhase.Moved:
					// A finger that is held but not moving still counts as MOVE, so TouchFlg stays
					// true while it rests.
					case TouchPhase.Stationary:
						SetTouch(i, TOUCH_TYPE.MOVE, touch.position);
						break;
					default:
						// Ended, Canceled
						SetTouch(i, TOUCH_TYPE.UP, touch.position);
						break;
				}
			}
		}
		else
		{
			// タッチが無い時はマウス
			if (Input.GetMouseButtonDown(0))
			{
				SetTouch(0, TOUCH_TYPE.DOWN, Input.mousePosition);
			}
			else if (Input.GetMouseButtonUp(0))
			{
				SetTouch(0, TOUCH_TYPE.UP, Input.mousePosition);
			}
			else if (Input.GetMouseButton(0))
			{
				SetTouch(0, TOUCH_TYPE.MOVE, Input.mousePosition);
			}
		}
	}

	private void SetTouch(int _no, TOUCH_TYPE _type, Vector3 _pos)
	{
		mTouchFlg[_no, (int)_type] = true;
		mTouchPos[_no, (int)_type] = _pos;
		// The MAX slot is updated by every state, so it always holds the most recent position of
		// the finger.
		mTouchPos[_no, (int)TOUCH_TYPE.MAX] = _pos;
	}

	/// <summary>
	/// 押している（押した・押し続けている）か
	/// </summary>
	public bool TouchFlg(int _no = 0)
	{
		return CheckTouchFlg(TOUCH_TYPE.DOWN, _no) || CheckTouchFlg(TOUCH_TYPE.MOVE, _no);
	}

	/// <summary>
	/// このフレームで押したか
	/// </summary>
	public bool CheckTouchDown(int _no = 0)
	{
		return CheckTouchFlg(TOUCH_TYPE.DOWN, _no);
	}

	/// <summary>
	/// このフレームで離したか
	/// </summary>
	public bool CheckTouchUp(int _no = 0)
	{
		return CheckTouchFlg(TOUCH_TYPE.UP, _no);
	}

	/// <summary>
	/// 押し続けているか
	/// </summary>
	public bool CheckTouchMove(int _no = 0)
	{
		return CheckTouchFlg(TOUCH_TYPE.MOVE, _no);
	}

	/// <summary>
	/// このフレームの指の状態。MAXはいずれかの状態
	/// </summary>
	public bool CheckTouchFlg(TOUCH_TYPE _type, int _no = 0)
	{
		if (_no < 0 || _no >= TOUCH_MAX)
		{
			return false;
		}
		if (_type == TOUCH_TYPE.MAX)
		{
			// TouchFlg only reads DOWN and MOVE, so calling it from here does not recurse back
			// into the MAX case.
			return TouchFlg(_no) || mTouchFlg[_no, (int)TOUCH_TYPE.UP];
		}
		return mTouchFlg[_no, (int)_type];
	}

	/// <summary>
	/// いずれかの指がその状態で、オブジェクトに当たっているか
	/// </summary>
	public bool CheckTouchFlgEitherFinger(TOUCH_TYPE _type, GameObject _obj)
	{
		for (int i = 0; i < TOUCH_MAX; i++)
		{
			if (CheckTouchFlg(_type, i) && CheckHitObject(_obj, i))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 指の位置からメインカメラのレイを飛ばし、最初に当たったコライダーがオブジェクトのものか
	/// （このフレームに指の状態がある時だけ）
	/// </summary>
	public bool CheckHitObject(GameObject _obj, int _no = 0)
	{
		if (_obj == null || !CheckTouchFlg(TOUCH_TYPE.MAX, _no))
		{
			return false;
		}

		Camera camera = GetCamera();
		if (camera == null)
		{
			return false;
		}

		// スクリーン上の点の、カメラ位置（正射影は投影面）から1先への向き
		Vector3 screenPos = mTouchPos[_no, (int)TOUCH_TYPE.MAX];
		// With z 0 the point lies on the camera's near side, and with z 1 it lies one unit deeper;
		// their difference is the ray direction, which works for both perspective and orthographic
		// cameras.
		screenPos.z = 0.0f;
		Vector3 origin = camera.ScreenToWorldPoint(screenPos);
		screenPos.z = 1.0f;
		Vector3 direction = camera.ScreenToWorldPoint(screenPos) - origin;

		RaycastHit hit;
		if (Physics.Raycast(origin, direction, out hit))
		{
			return hit.collider != null && hit.collider.gameObject == _obj;
		}
		return false;
	}

	/// <summary>
	/// 指0の位置が中心とサイズの矩形（x,y）の中か
	/// </summary>
	public bool CheckTouchInArea(Vector3 _center, Vector3 _size)
	{
		// This uses finger 0's last position even when no finger is down, and it uses
		// native-resolution units. For example, centre (100,100) and size (40,20) accept x from 80
		// to 120 and y from 90 to 110, with the edges included.
		Vector3 pos = GetTouchPos();
		return Mathf.Abs(pos.x - _center.x) <= _size.x * 0.5f
			&& Mathf.Abs(pos.y - _center.y) <= _size.y * 0.5f;
	}

	/// <summary>
	/// 指0の最新の位置
	/// </summary>
	public Vector3 GetTouchPos()
	{
		return GetTouchPos(TOUCH_TYPE.MAX, 0);
	}

	/// <summary>
	/// その状態になった時の位置（MAXは最新の位置）
	/// </summary>
	public Vector3 GetTouchPos(TOUCH_TYPE _type, int _no)
	{
		if (_no < 0 || _no >= TOUCH_MAX)
		{
			return Vector3.zero;
		}
		return mTouchPos[_no, (int)_type] * GetNativeScale();
	}

	/// <summary>
	/// GetTouchPosの1フレーム前の値
	/// </summary>
	public Vector3 GetTouchPosPrev(TOUCH_TYPE _type, int _no)
	{
		if (_no < 0 || _no >= TOUCH_MAX)
		{
			return Vector3.zero;
		}
		return mTouchPosPrev[_no, (int)_type] * GetNativeScale();
	}

	/// <summary>
	/// 指0の前フレームからの移動量（押した瞬間と押していない時は0）
	/// </summary>
	public Vector3 GetMouseDeltaPos()
	{
		// On a press frame the previous position belongs to an earlier touch, so the delta is
		// forced to zero.
		if (!CheckTouchFlg(TOUCH_TYPE.MOVE, 0) && !CheckTouchFlg(TOUCH_TYPE.UP, 0))
		{
			return Vector3.zero;
		}
		return GetTouchPos(TOUCH_TYPE.MAX, 0) - GetTouchPosPrev(TOUCH_TYPE.MAX, 0);
	}

	/// <summary>
	/// 指0の押した位置からの移動距離（x,yそれぞれの絶対値。押していない時は0）
	/// </summary>
	public Vector2 MoveVec2Length()
	{
		if (!CheckTouchFlg(TOUCH_TYPE.MOVE, 0) && !CheckTouchFlg(TOUCH_TYPE.UP, 0))
		{
			return Vector2.zero;
		}
		// For example, a press at (100,50) now at (130,20) gives (30,30) before scaling.
		Vector3 move = GetTouchPos(TOUCH_TYPE.MAX, 0) - GetTouchPos(TOUCH_TYPE.DOWN, 0);
		return new Vector2(Mathf.Abs(move.x), Mathf.Abs(move.y));
	}

	//---------------------------
	// スクリーン座標からネイティブ解像度への倍率
	private float GetNativeScale()
	{
		if (SingletonCustom<GlobalCameraManager>.Instance == null || Screen.width <= 0)
		{
			return 1.0f;
		}
		// For example, a native width of 1280 on a 640-pixel-wide screen gives 2, so a touch at x
		// 320 reads as 640.
		return SingletonCustom<GlobalCameraManager>.Instance.GetNativeWidth() / Screen.width;
	}

	//---------------------------
	// 当たり判定に使うカメラ
	private Camera GetCamera()
	{
		if (SingletonCustom<GlobalCameraManager>.Instance != null)
		{
			return SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera();
		}
		return Camera.main;
	}
}
