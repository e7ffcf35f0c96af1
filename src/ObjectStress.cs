/*
 * Pulses the object's x and y scale around the scale it had when enabled, with one smooth
 * grow-and-shrink cycle every stressTime seconds. z is never scaled.
 */
using UnityEngine;

/// <summary>
/// ボタンなどを目立たせる強調演出（有効な間、スケールを拡大・縮小し続ける）
/// 有効にした時のスケールを基準にする。無効にしてもスケールは戻さないので、呼び出し側で戻す
/// </summary>
public class ObjectStress : MonoBehaviour
{
	[SerializeField, Header("最大の拡大率")]
	private float stressScale = 1.1f;
	[SerializeField, Header("拡大・縮小1回の時間（秒）")]
	private float stressTime = 1.0f;

	/// <summary>
	/// 基準のスケール
	/// </summary>
	private Vector3 baseScale;
	/// <summary>
	/// 経過時間
	/// </summary>
	private float time;

	private void OnEnable()
	{
		baseScale = transform.localScale;
		time = 0.0f;
	}

	private void Update()
	{
		time += Time.deltaTime;
		if (stressTime <= 0.0f)
		{
			return;
		}

		// 0 → 1 → 0 を stressTime で1周するなめらかな波
		float wave = 0.5f - 0.5f * Mathf.Cos(time / stressTime * Mathf.PI * 2.0f);
		float scale = 1.0f + (stressScale - 1.0f) * wave;
		transform.localScale = new Vector3(baseScale.x * scale, baseScale.y * scale, baseScale.z);
	}
}
