/*
 * Plays and hides the tutorial's hint graphics: an arrow, a finger, a dive button and its text, a
 * gauge, groups of gauge arrows and a moving bar. Play starts one coroutine per effect and keeps
 * its handle. The matching Hide method stops that coroutine, sets the graphic's alpha to 0 and
 * clears the handle, and does nothing when no handle is held. Each coroutine first raises alpha
 * from 0 to 1, clamped, and some then loop a motion until their show flag is cleared. The finger
 * sprite, fingerAnchorNo and fingerTime are shared by the finger effects, the bar effect and its
 * single presses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialAnimation : MonoBehaviour {
	public enum Type {
		MOVE_FINGER,            // 位置調整する指
		PUSH_FINGER,            // 押す指
		HOLD_FINGER,            // 押し続ける指
		ARROW_MOVE,             // 移動開始矢印
		SHOW_DIVE_BUTTON,       // 潜水ボタン
		SHOW_DIVE_TEXT,         // 潜水テキスト
		SHOW_GAUGE,             // ゲージ
		SHOW_GAUGE_ZONE_ARROW,  // ゲージ制限矢印
		MOVE_BAR,               // テスト用バー
		MAX,
	}

	#region 矢印
	/// <summary>
	/// Parents for the arrow; Play's _selectNo picks the index.
	/// </summary>
	[SerializeField, Header("矢印アンカー")] Transform[] arrowAnchor;
	[SerializeField, Header("矢印")] tk2dSpriteController arrow;
	bool isShowArrow = false;
	int arrowAnchorNo = 0;
	float arrowTime = 0f;
	Coroutine showArrow = null;
	#endregion

	#region 指
	[SerializeField, Header("指アンカー")] Transform[] fingerAnchor;
	[SerializeField, Header("指")] tk2dSpriteController finger;
	bool isShowFinger = false;
	int fingerAnchorNo = 0;
	float fingerTime = 0f;
	/// <summary>
	/// Multiplies only the looping phase of _ShowFinger, not its fade-in; HOLD_FINGER sets 0.5.
	/// </summary>
	float fingerAniSpeed = 1f;
	Coroutine showFinger = null;
	#endregion

	#region ゲージ
	[SerializeField, Header("ゲージ画像")] tk2dSlicedController[] gaugeTex;
	[SerializeField, Header("カーソル")] tk2dSpriteController cursor;
	float showGaugeTime = 0f;
	Coroutine showGauge = null;
	#endregion

	#region ゲージ矢印
	/// <summary>
	/// Each element is a group of arrows faded and moved together; Play picks one group, while
	/// HideGaugeZoneArrow clears every group.
	/// </summary>
	[SerializeField, Header("ゲージ矢印")] GaugeArrow[] gaugeArrow;
	bool isShowGaugeZoneArrow = false;
	float showGaugeZoneArrowTime = 0f;
	Coroutine showGaugeZoneArrow = null;
	Coroutine moveBar = null;
	Coroutine pushOnce = null;
	[Serializable] public struct GaugeArrow {
		public tk2dSpriteController[] arrow;
	}
	#endregion

	#region バー
	bool isMoveBar = false;
	float moveBarTime = 0f;
	/// <summary>
	/// The bar sweeps between local x 0 and -barMoveDistance.
	/// </summary>
	[SerializeField, Header("バー移動距離")] float barMoveDistance;
	/// <summary>
	/// 0 while sweeping out toward -barMoveDistance, 1 while returning to 0.
	/// </summary>
	int moveBarDir;
	[SerializeField, Header("バー")] tk2dSpriteController bar;
	/// <summary>
	/// Number of finger presses already fired in the current sweep, 0 to 2.
	/// </summary>
	int barTouchCnt;
	#endregion

	#region 潜水ボタン
	[SerializeField, Header("潜水ボタン")] tk2dSpriteController diveButton;
	[SerializeField, Header("潜水ボタン")] tk2dSpriteController diveText;
	bool isShowDiveButton = false;
	bool isShowDiveText = false;
	float showDiveButtonTime = 0;
	float showDiveTextTime = 0;
	Coroutine showDiveButton = null;
	Coroutine showDiveText = null;
	#endregion

	/// <summary>
	/// _selectNo is an anchor index for the arrow and finger, and a gauge arrow group index for
	/// SHOW_GAUGE_ZONE_ARROW. _aniSpeed reaches only ARROW_MOVE and PUSH_FINGER. MOVE_BAR keeps the
	/// fingerAnchorNo left by the last finger Play, 0 at start.
	/// </summary>
	public void Play(Type _type, int _selectNo = 0, float _aniSpeed = 1f) {
		switch (_type) {
		// 矢印
		case Type.ARROW_MOVE:
			arrowAnchorNo = _selectNo;
			this.showArrow = StartCoroutine(_ShowArrow(_type, _aniSpeed));
			break;

		// 指 ========================
		case Type.MOVE_FINGER:
			fingerAnchorNo = _selectNo;
			fingerAniSpeed = 1f;
			this.showFinger = StartCoroutine(_ShowFinger(_type));
			break;

		case Type.PUSH_FINGER:
			fingerAnchorNo = _selectNo;
			fingerAniSpeed = 1f;
			this.showFinger = StartCoroutine(_ShowFinger(_type, _aniSpeed));
			break;

		case Type.HOLD_FINGER:
			fingerAnchorNo = _selectNo;
			// Halves the hold loop so one hold cycle, ending when fingerTime reaches 1, lasts two
			// seconds.
			fingerAniSpeed = 0.5f;
			this.showFinger = StartCoroutine(_ShowFinger(_type));
			break;
		// ========================

		// 潜水ボタン
		case Type.SHOW_DIVE_BUTTON:
			this.showDiveButton = StartCoroutine(_ShowDiveButton());
			break;

		// 潜水テキスト
		case Type.SHOW_DIVE_TEXT:
			this.showDiveText = StartCoroutine(_ShowDiveText());
			break;

		// ゲージ
		case Type.SHOW_GAUGE:
			this.showGauge = StartCoroutine(_ShowGauge());
			break;

		// ゲージ矢印
		case Type.SHOW_GAUGE_ZONE_ARROW:
			this.showGaugeZoneArrow = StartCoroutine(_ShowGaugeZoneArrow(_selectNo));
			break;

		  // バー移動
		case Type.MOVE_BAR:
			this.moveBar = StartCoroutine(_MoveBar());
			break;
		}
	}

	/// <summary>
	/// The default MAX hides every effect at once.
	/// </summary>
	public void Hide(Type _type = Type.MAX) {
		if (_type == Type.MAX) {
			HideArrow();
			HideFinger();
			HideDiveButton();
			HideDiveText();
			HideGauge();
			HideGaugeZoneArrow();
			HideBar();
		} else {
			switch (_type) {
			case Type.ARROW_MOVE:       HideArrow();            break;
			case Type.MOVE_FINGER:
			case Type.PUSH_FINGER:
			case Type.HOLD_FINGER:      HideFinger();           break;
			case Type.SHOW_DIVE_BUTTON: HideDiveButton();       break;
			case Type.SHOW_DIVE_TEXT:   HideDiveText();         break;
			case Type.SHOW_GAUGE:       HideGauge();            break;
			case Type.SHOW_GAUGE_ZONE_ARROW: HideGaugeZoneArrow();   break;
			case Type.MOVE_BAR:         HideBar();              break;
			}
		}
	}

	#region 矢印
	/// <summary>
	/// Alpha is zeroed here because the stopped coroutine never runs its own closing lines.
	/// </summary>
	public void HideArrow() {
		if (showArrow != null) {
			isShowArrow = false;
			StopCoroutine(showArrow);
			arrow.ColorA = 0f;
			showArrow = null;
		}
	}
	#endregion

	#region 指
	public void HideFinger() {
		if (showFinger != null) {
			isShowFinger = false;
			StopCoroutine(showFinger);
			finger.ColorA = 0f;
			showFinger = null;
		}
	}
	#endregion

	#region ゲージ 
	private void HideGauge() {
		if (showGauge != null) {
			StopCoroutine(showGauge);
			for (int i = 0; i < gaugeTex.Length; i++) {
				gaugeTex[i].ColorA = 0f;
			}
			showGauge = null;
		}
	}
	#endregion

	#region 潜水ボタン 
	private void HideDiveButton() {
		if (showDiveButton != null) {
			isShowDiveButton = false;
			StopCoroutine(showDiveButton);
			diveButton.ColorA = 0f;
			showDiveButton = null;
		}
	}
	#endregion

	#region 潜水テキスト
	private void HideDiveText() {
		if (showDiveText != null) {
			isShowDiveText = false;
			StopCoroutine(showDiveText);
			diveText.ColorA = 0f;
			showDiveText = null;
		}
	}
	#endregion

	#region ゲージ制限矢印
	private void HideGaugeZoneArrow() {
		if (showGaugeZoneArrow != null) {
			isShowGaugeZoneArrow = false;
			StopCoroutine(showGaugeZoneArrow);
			for (int j = 0; j < gaugeArrow.Length; j++) {
				for (int i = 0; i < gaugeArrow[j].arrow.Length; i++) {
					gaugeArrow[j].arrow[i].ColorA = 0f;
				}
			}
			showGaugeZoneArrow = null;
		}
	}
	#endregion

	#region バー移動
	/// <summary>
	/// Also clears the finger, which _MoveBar fades in alongside the bar.
	/// </summary>
	private void HideBar() {
		if (moveBar != null) {
			this.isMoveBar = false;
			StopCoroutine(moveBar);
			this.bar.ColorA = 0f;
			this.finger.ColorA = 0f;
			this.moveBar = null;
		}
	}
	#endregion

	/// <summary>
	/// The fade-in lasts 1/_aniSpeed seconds. The bob sets y = -sin((t*2) mod π)*25, so y stays in
	/// [-25, 0], repeating every π/2 of t. For example, t = π/4 gives y = -25.
	/// </summary>
	public IEnumerator _ShowArrow(Type _type, float _aniSpeed) {
		isShowArrow = true;
		// Reparenting first lets the zeroed local position put the arrow exactly on the chosen
		// anchor.
		arrow.transform.parent = arrowAnchor[arrowAnchorNo];

		switch (_type) {
		// 移動操作
		case Type.ARROW_MOVE:
			arrow.transform.SetLocalPosition(0f, 0f, 0f);
			arrow.transform.SetLocalEulerAngles(0f, 0f, 0f);
			break;
		}

		arrowTime = 0f;
		do {
			arrowTime += Time.deltaTime * _aniSpeed;
			// Clamping makes alpha end at exactly 1 and stops the do-while.
			if (arrowTime > 1f) {
				arrowTime = 1f;
			}
			this.arrow.ColorA = arrowTime;
			yield return null;
		} while (arrowTime < 1f);

		arrowTime = 0f;
		do {
			arrowTime += Time.deltaTime * _aniSpeed;
			this.arrow.transform.SetLocalPositionY(-Mathf.Sin(arrowTime * 2f % Mathf.PI) * 25f);
			yield return null;
		} while (isShowArrow);
		this.arrow.ColorA = 0f;
	}

	/// <summary>
	/// After the fade, the loop advances time at fingerAniSpeed*_aniSpeed and hands it to the
	/// per-type motion. Push and hold cycles restart from 0 after a pause of 0.5/_aniSpeed seconds.
	/// </summary>
	public IEnumerator _ShowFinger(Type _type, float _aniSpeed = 1f) {
		isShowFinger = true;
		finger.transform.parent = fingerAnchor[fingerAnchorNo];

		switch (_type) {
		// 移動操作
		case Type.MOVE_FINGER:
		// 押す操作
		case Type.PUSH_FINGER:
		// 押し続け操作
		case Type.HOLD_FINGER:
			finger.transform.SetLocalPosition(0f, 0f, 0f);
			finger.transform.SetLocalEulerAngles(0f, 0f, 0f);
			break;
		}

		fingerTime = 0f;
		do {
			fingerTime += Time.deltaTime * _aniSpeed;
			if (fingerTime > 1f) {
				fingerTime = 1f;
			}
			this.finger.ColorA = fingerTime;
			yield return null;
		} while (fingerTime < 1f);

		fingerTime = 0f;
		do {
			fingerTime += Time.deltaTime * fingerAniSpeed * _aniSpeed;
			switch (_type) {
			// 移動操作
			case Type.MOVE_FINGER:
				MoveFinger(fingerTime);
				break;

			// 押す操作
			case Type.PUSH_FINGER:
				if (PushFinger(fingerTime) == true) {
					fingerTime = 0f;
					yield return new WaitForSeconds(0.5f/_aniSpeed);
				}
				break;

			// 押し続け操作
			case Type.HOLD_FINGER:
				if (HoldFinger(fingerTime) == true) {
					fingerTime = 0f;
					yield return new WaitForSeconds(0.5f/_aniSpeed);
				}
				break;
			}

			yield return null;
		} while (isShowFinger);
		this.finger.ColorA = 0f;
	}

	/// <summary>
	/// y = (1 - cos 3t)*50 runs from 0 at t = 0 to 100 at t ≈ 1.05 and back, repeating every 2π/3 ≈
	/// 2.09 of t, with no end signal.
	/// </summary>
	void MoveFinger(float _time) {
		finger.transform.SetLocalPositionY((-Mathf.Sin(_time * 3f + Mathf.PI * 1f / 2f) + 1f) * 50f);
	}

	/// <summary>
	/// y = (1 - |cos 3t|)*25 goes 0, then 25 at 3t = π/2, then 0. The method returns true once 3t ≥
	/// π, i.e. t ≥ about 1.05.
	/// </summary>
	bool PushFinger(float _time) {
		float time = _time * 3f;
		finger.transform.SetLocalPositionY(-(Mathf.Abs(Mathf.Sin(time + Mathf.PI * 1f / 2f)) - 1f) * 25f);
		if (time >= Mathf.PI) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// y = min(1 - |cos πt|, 0.25)*70 reaches its 17.5 cap near t ≈ 0.23, holds it until t ≈ 0.77,
	/// and returns to 0 at t = 1, where it reports done.
	/// </summary>
	bool HoldFinger(float _time) {
		float time = _time * Mathf.PI;
		finger.transform.SetLocalPositionY(Mathf.Min(-(Mathf.Abs(Mathf.Sin(time + Mathf.PI * 1f / 2f)) - 1f), 0.25f) * 70f);
		if (_time >= 1f) {
			return true;
		}
		return false;
	}

	#region 潜水ボタン
	/// <summary>
	/// Ends after a one-second fade. The handle stays set, so HideDiveButton still resets alpha
	/// afterward.
	/// </summary>
	private IEnumerator _ShowDiveButton() {
		isShowDiveButton = true;
		showDiveButtonTime = 0f;

		do {
			showDiveButtonTime += Time.deltaTime;
			if (showDiveButtonTime > 1f) {
				showDiveButtonTime = 1f;
			}
			diveButton.ColorA = showDiveButtonTime;
			yield return null;
		} while (showDiveButtonTime < 1f);
	}
	#endregion

	#region 潜水テキスト
	/// <summary>
	/// Same one-second fade as the dive button, applied to the text sprite.
	/// </summary>
	private IEnumerator _ShowDiveText() {
		isShowDiveText = true;
		showDiveTextTime = 0f;

		do {
			showDiveTextTime += Time.deltaTime;
			if (showDiveTextTime > 1f) {
				showDiveTextTime = 1f;
			}
			diveText.ColorA = showDiveTextTime;
			yield return null;
		} while (showDiveTextTime < 1f);
	}
	#endregion

	#region ゲージ 
	/// <summary>
	/// Fades every gauge image together at 2 per second, so it takes half a second.
	/// </summary>
	private IEnumerator _ShowGauge() {
		showGaugeTime = 0f;
		do {
			showGaugeTime += Time.deltaTime * 2f;
			if (showGaugeTime > 1f) {
				showGaugeTime = 1f;
			}
			for (int i = 0; i < gaugeTex.Length; i++) {
				gaugeTex[i].ColorA = showGaugeTime;
			}
			yield return null;
		} while (showGaugeTime < 1f);
	}
	#endregion

	#region ゲージ制限矢印
	/// <summary>
	/// Fades group _no in half a second, then bobs each of its arrows with y = -(1 - cos 3t)*25,
	/// between 0 and -50, until the flag is cleared.
	/// </summary>
	private IEnumerator _ShowGaugeZoneArrow(int _no) {
		showGaugeZoneArrowTime = 0f;
		do {
			showGaugeZoneArrowTime += Time.deltaTime * 2f;
			if (showGaugeZoneArrowTime > 1f) {
				showGaugeZoneArrowTime = 1f;
			}
			for (int i = 0; i < gaugeArrow[_no].arrow.Length; i++) {
				gaugeArrow[_no].arrow[i].ColorA = showGaugeZoneArrowTime;
			}
			yield return null;
		} while (showGaugeZoneArrowTime < 1f);

		isShowGaugeZoneArrow = true;
		showGaugeZoneArrowTime = 0f;
		do {
			for (int i = 0; i < gaugeArrow[_no].arrow.Length; i++) {
				gaugeArrow[_no].arrow[i].transform.SetLocalPositionY(-(-Mathf.Sin(showGaugeZoneArrowTime * 3f + Mathf.PI * 1f / 2f) + 1f) * 25f);
			}
			showGaugeZoneArrowTime += Time.deltaTime;
			yield return null;
		} while (isShowGaugeZoneArrow);
	}
	#endregion

	#region バー移動
	/// <summary>
	/// Puts the finger on its anchor and the bar at x 0, fades both in, then sweeps the bar back
	/// and forth while firing two finger presses per sweep.
	/// </summary>
	private IEnumerator _MoveBar() {
		finger.transform.parent = fingerAnchor[fingerAnchorNo];
		finger.transform.SetLocalPosition(0f, 0f, 0f);
		finger.transform.SetLocalEulerAngles(0f, 0f, 0f);
		bar.transform.SetLocalPositionX(0f);

		moveBarTime = 0f;
		do {
			moveBarTime += Time.deltaTime * 2f;
			if (moveBarTime > 1f) {
				moveBarTime = 1f;
			}
			bar.ColorA = moveBarTime;
			finger.ColorA = moveBarTime;
			yield return null;
		} while (moveBarTime < 1f);
		
		isShowGaugeZoneArrow = true;
		moveBarTime = 0f;
		moveBarDir = 0;
		isMoveBar = true;
		barTouchCnt = 0;
		do {
			// At 0.4 per second, each sweep takes 2.5 seconds.
			moveBarTime += Time.deltaTime * 0.4f;
			if (moveBarTime > 1f) {
				moveBarTime = 1f;
			}
			// For example, with barMoveDistance 100 and moveBarTime 0.275, x is -27.5 on the way
			// out and -72.5 on the way back.
			bar.transform.SetLocalPositionX((-barMoveDistance) * (moveBarDir == 0 ? moveBarTime : (1f - moveBarTime)));
			switch (barTouchCnt) {
			case 0:
				// The first press fires about 0.69 s into a sweep, and the second at moveBarTime
				// 0.6, about 1.5 s in.
				if (moveBarTime >= 0.275f) {
					barTouchCnt++;
					// Stopping the previous press first keeps two coroutines from writing
					// fingerTime and the finger position at once.
					if (pushOnce != null) {
						StopCoroutine(pushOnce);
						pushOnce = null;
					}
					pushOnce = StartCoroutine(_PushFingerOnce());
				}
				break;

			case 1:
				if (moveBarTime >= 0.600f) {
					barTouchCnt++;
					if (pushOnce != null) {
						StopCoroutine(pushOnce);
						pushOnce = null;
					}
					pushOnce = StartCoroutine(_PushFingerOnce());
				}
				break;
			}

			if (moveBarTime >= 1f) {
				moveBarTime = 0f;
				// Toggles between 0 and 1; barTouchCnt is reset so both presses repeat on the next
				// sweep.
				moveBarDir = 1-moveBarDir;
				barTouchCnt = 0;
			}
			yield return null;
		} while (isMoveBar);
	}

	/// <summary>
	/// fingerTime rises at 3 per second and PushFinger multiplies by 3 again. The loop stops once
	/// fingerTime passes 1, about a third of a second, at a press angle near 3.
	/// </summary>
	private IEnumerator _PushFingerOnce() {
		fingerTime = 0f;
		do {
			fingerTime += Time.deltaTime * 3f; 
			if (PushFinger(fingerTime) == true) {
				fingerTime = 1f;
				yield return new WaitForSeconds(0.5f);
			}
			yield return null;
		} while (fingerTime < 1f);
	}
	#endregion
}
