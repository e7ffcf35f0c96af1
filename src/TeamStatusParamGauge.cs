/*
 * Shows one team status as a gauge clamped to 0..GAUGE_MAX and passes arrow and scale presses,
 * tagged with the gauge number, to callbacks set in SetGaugeData. A click never changes the value
 * by itself; the caller decides and writes back through SetGaugeScaleValue, Add or Reduce, which
 * all clamp and redraw.
 */
using System;
using UnityEngine;

/// <summary>
/// チームステータス1つ分のゲージ（0～GAUGE_MAX）。左右の矢印と目盛りのボタンは登録されたコールバックを
/// ゲージ番号付きで呼ぶだけで、値を変えるかは呼び出し側が決めて SetGaugeScaleValue / Add / Reduce で反映する。
/// コールバックがnullの時は表示のみ（矢印を出さない）。
/// </summary>
public class TeamStatusParamGauge : MonoBehaviour
{
	/// <summary>
	/// ゲージの最大値
	/// </summary>
	public const int GAUGE_MAX = 10;

	[SerializeField, Header("ゲージ")]
	private ParamGauge paramGauge = null;
	[SerializeField, Header("左矢印（下げる）")]
	private GameObject leftArrow = null;
	[SerializeField, Header("右矢印（上げる）")]
	private GameObject rightArrow = null;

	// ゲージ番号
	private int gaugeNo;
	// 値
	private int gaugeValue;

	private Action<int> onLeft;
	private Action<int> onRight;
	private Action<int, int> onScale;

	/// <summary>
	/// ゲージ番号・値・ボタンのコールバックを設定する（コールバックnullは表示のみ）
	/// </summary>
	public void SetGaugeData(int _no, int _value, Action<int> _onLeft, Action<int> _onRight, Action<int, int> _onScale)
	{
		gaugeNo = _no;
		onLeft = _onLeft;
		onRight = _onRight;
		onScale = _onScale;

		if (leftArrow != null)
		{
			leftArrow.SetActive(_onLeft != null);
		}
		if (rightArrow != null)
		{
			rightArrow.SetActive(_onRight != null);
		}

		// Goes through the clamp, so a start value of 12 is stored and drawn as 10.
		SetGaugeScaleValue(_value);
	}

	/// <summary>
	/// 値を取得
	/// </summary>
	public int GetGaugeScaleValue()
	{
		return gaugeValue;
	}

	/// <summary>
	/// 値を設定（0～GAUGE_MAXに収める）
	/// </summary>
	public void SetGaugeScaleValue(int _value)
	{
		gaugeValue = Mathf.Clamp(_value, 0, GAUGE_MAX);
		if (paramGauge != null)
		{
			// The gauge takes a 0..1 rate: value 3 gives 3 / 10 = 0.3; without the float cast,
			// integer division would give 0.
			paramGauge.SetData((float)gaugeValue / GAUGE_MAX);
		}
	}

	/// <summary>
	/// 値を上げる
	/// </summary>
	public void Add(int _value)
	{
		SetGaugeScaleValue(gaugeValue + _value);
	}

	/// <summary>
	/// 値を下げる
	/// </summary>
	public void Reduce(int _value)
	{
		// Lowering past zero stops at 0, e.g. 2 - 5 gives 0.
		SetGaugeScaleValue(gaugeValue - _value);
	}

	/// <summary>
	/// 左矢印ボタン
	/// </summary>
	public void ClickLeftArrow()
	{
		onLeft?.Invoke(gaugeNo);
	}

	/// <summary>
	/// 右矢印ボタン
	/// </summary>
	public void ClickRightArrow()
	{
		onRight?.Invoke(gaugeNo);
	}

	/// <summary>
	/// 目盛りのボタン（押した目盛りの値を渡す）
	/// </summary>
	public void ClickGaugeScale(int _value)
	{
		onScale?.Invoke(gaugeNo, _value);
	}
}
