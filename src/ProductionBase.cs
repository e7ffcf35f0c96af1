/*
 * Shared timing for tournament banners. _Production hides the root, waits, lets the subclass fill
 * in the content, then shows the root, fades the background to half alpha and plays a sound
 * effect. It holds for the fade plus the show time, and optionally until a tap. Then it fades the
 * background out, hides the root and calls the end callback. Fade replaces any running iTween on
 * the sprite with a new colour tween that changes only alpha.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// トーナメントの演出（開催・対戦開始・敗退）の共通部分。ルートを隠して待ち、中身を設定して
/// 背景をフェードインしながら表示し、SEを鳴らして一定時間見せたあと、フェードアウトして隠す。
/// </summary>
public abstract class ProductionBase : MonoBehaviour
{
	[SerializeField, Header("演出のルート（子のオブジェクト）")]
	GameObject root;
	[SerializeField, Header("背景フェード")]
	tk2dSpriteController fade;

	// フェード時間
	protected const float FADE_TIME = 0.5f;

	Color colorTemp;

	/// <summary>
	/// 共通の演出。ルートを隠して_delay秒待ち、_onShowで中身を設定してから表示して_seを鳴らす。
	/// フェードインと_showTime秒の表示のあと（_isWaitTouchの時はさらにタップされるまで待ち）、
	/// フェードアウトして隠してから_onEndを呼ぶ
	/// </summary>
	protected IEnumerator _Production(float _delay, float _showTime, AudioManager.SE_INDEX _se, Action _onShow, Action _onEnd, bool _isWaitTouch = false)
	{
		if (root != null)
		{
			// The root is hidden during the delay, so nothing from a previous run shows before the
			// new content is set.
			root.SetActive(false);
		}

		// 待機
		yield return new WaitForSeconds(_delay);

		// Content is set before the root is activated, so the first visible frame already shows
		// the new text.
		_onShow?.Invoke();
		if (fade != null)
		{
			fade.ColorA = 0.0f;
			// The background only reaches half alpha, dimming the scene behind the banner rather
			// than covering it.
			Fade(fade, 0.5f, FADE_TIME);
		}
		if (root != null)
		{
			root.SetActive(true);
		}

		if (SingletonCustom<AudioManager>.Instance != null)
		{
			SingletonCustom<AudioManager>.Instance.SePlay(_se);
		}

		// With the default 0.5 s fade and a 2.5 s show time, this waits 3.0 s. After the 0.5 s
		// fade-out wait, the whole sequence lasts 3.5 s plus the delay.
		yield return new WaitForSeconds(FADE_TIME + _showTime);

		// タップで閉じる
		if (_isWaitTouch)
		{
			// Polled once per frame. The close starts on the frame a touch begins.
			while (!SingletonCustom<TouchManager>.Instance.CheckTouchDown(0))
			{
				yield return null;
			}
		}

		if (fade != null)
		{
			Fade(fade, 0.0f, FADE_TIME);
		}

		yield return new WaitForSeconds(FADE_TIME);

		if (root != null)
		{
			root.SetActive(false);
		}
		_onEnd?.Invoke();
	}

	/// <summary>
	/// アルファだけ変える
	/// </summary>
	void Fade(tk2dSpriteController _sprite, float _alpha, float _time)
	{
		colorTemp = _sprite.Color;
		colorTemp.a = _alpha;
		// Stops the previous tween first, so a fade-out never fights a fade-in still running on
		// the same sprite.
		iTween.Stop(_sprite.gameObject);
		iTween.ColorTo(_sprite.gameObject, iTween.Hash(
			iTween.PARAM_LIST.COLOR, colorTemp,
			iTween.PARAM_LIST.TIME, _time));
	}
}
