/*
 * Runs a scene change behind a full-screen fade sprite. STATE_FADE raises the busy flag and starts
 * _Fade. _Fade waits, fades out, and while the screen is black has SceneManager destroy the old
 * scene and load the next. It then holds for the load time, lifts the game pause, fades back in
 * and clears the busy flag. _FadeAlpha does each alpha ramp over FADE_TIME. ShowLoading switches
 * the loading image and text, with the text kept hidden for the rest of a fade after
 * HideLoadingText.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// シーン切り替えのフェードとローディング表示。SceneManager.mLoadingManagerから呼ばれる。
/// 暗転中にSceneManagerの前のシーンの破棄と次のシーンの読み込みを行う。
/// </summary>
public class LoadingManager : MonoBehaviour
{
	/// <summary>
	/// フェードの種類
	/// </summary>
	public enum FADE_TYPE
	{
		/// <summary>
		/// Alpha is set to 1 at once in STATE_FADE, and _Fade skips the fade-out ramp.
		/// </summary>
		IN_INIT,	// 起動時：暗転した状態から始める（フェードアウト無し）
		OUT,		// 通常：フェードアウトしてから切り替える
	}

	[SerializeField, Header("フェード画像")]
	private tk2dSpriteController mFade = null;
	[SerializeField, Header("ローディング画像")]
	private LoadingObject mLoadingObject = null;
	[SerializeField, Header("ローディングテキスト")]
	private GameObject mLoadingText = null;
	[SerializeField, Header("フェード時間")]
	private float FADE_TIME = 0.25f;

	// フェード中か（開始から終了まで）
	private bool mIsFade = false;
	// 次のフェードの終わりまでローディングテキストを出さない
	private bool mIsHideLoadingText = false;

	void Awake()
	{
		// Starts with the loading image and text hidden, whatever their state in the scene.
		ShowLoading(false);
	}

	/// <summary>
	/// フェードを開始する。_delay待ってからフェードアウトし、暗転中に_isLoadSceneならシーンを切り替え、
	/// _loadTime待ってからゲームのポーズを解除してフェードインする
	/// </summary>
	public void STATE_FADE(FADE_TYPE _type, bool _isLoadScene, float _loadTime, float _delay)
	{
		// Set before the coroutine starts, so GetFadeFlg already reports true during the _delay
		// wait.
		mIsFade = true;

		// 起動時は最初から暗転
		if (_type == FADE_TYPE.IN_INIT)
		{
			// Applied now rather than inside the coroutine, so no frame shows the old scene before
			// the first coroutine step.
			SetFadeAlpha(1.0f);
		}

		StartCoroutine(_Fade(_type, _isLoadScene, _loadTime, _delay));
	}

	/// <summary>
	/// フェード中か
	/// </summary>
	public bool GetFadeFlg()
	{
		return mIsFade;
	}

	/// <summary>
	/// ローディングテキストを隠す（次のフェードが終わるまで出さない）
	/// </summary>
	public void HideLoadingText()
	{
		// Stays set until _Fade finishes, so ShowLoading keeps the text off for the whole current
		// fade.
		mIsHideLoadingText = true;
		if (mLoadingText != null)
		{
			mLoadingText.SetActive(false);
		}
	}

	private IEnumerator _Fade(FADE_TYPE _type, bool _isLoadScene, float _loadTime, float _delay)
	{
		if (_delay > 0.0f)
		{
			yield return new WaitForSeconds(_delay);
		}

		// フェードアウト
		if (_type == FADE_TYPE.OUT)
		{
			// The fade-out ramp runs only for OUT. IN_INIT is already black.
			yield return _FadeAlpha(0.0f, 1.0f);
		}
		// Forces full black even if the ramp ended a little short of it or never ran, for example
		// when FADE_TIME is 0 or less.
		SetFadeAlpha(1.0f);

		// 暗転中：ローディング表示とシーンの切り替え
		ShowLoading(_loadTime > 0.0f);
		// The old scene is destroyed before the next is loaded, and both happen only after the
		// screen is fully dark.
		if (_isLoadScene)
		{
			SingletonCustom<SceneManager>.Instance.DestroyScene();
			SingletonCustom<SceneManager>.Instance.LoadScene();
		}

		if (_loadTime > 0.0f)
		{
			yield return new WaitForSeconds(_loadTime);
		}

		// NextSceneで止めたゲームを再開
		StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE);
		// Loading display goes away before fade-in, so it is never seen over the new scene.
		ShowLoading(false);

		// フェードイン
		yield return _FadeAlpha(1.0f, 0.0f);
		if (mFade != null)
		{
			// The sprite is deactivated once transparent. SetFadeAlpha reactivates it for the next
			// fade.
			mFade.gameObject.SetActive(false);
		}

		// Both flags are cleared only after fade-in ends. Callers polling GetFadeFlg see the fade
		// as busy until the screen is fully visible.
		mIsHideLoadingText = false;
		mIsFade = false;
	}

	//---------------------------
	// フェード画像のアルファをFADE_TIMEかけて変える
	private IEnumerator _FadeAlpha(float _from, float _to)
	{
		float time = 0.0f;
		SetFadeAlpha(_from);
		while (time < FADE_TIME)
		{
			yield return null;
			time += Time.deltaTime;
			// Mathf.Lerp clamps t to 1, so the last step lands exactly on _to. With FADE_TIME 0.25
			// and 0.1 s frames, a fade-out goes 0.4, 0.8, then 1.0. If FADE_TIME is 0 or less,
			// only _from is applied.
			SetFadeAlpha(Mathf.Lerp(_from, _to, time / FADE_TIME));
		}
	}

	private void SetFadeAlpha(float _alpha)
	{
		if (mFade == null)
		{
			return;
		}
		// Every alpha change activates the sprite, which undoes the deactivation at the end of
		// _Fade.
		mFade.gameObject.SetActive(true);
		mFade.ColorA = _alpha;
	}

	//---------------------------
	// ローディング画像とテキストの表示
	private void ShowLoading(bool _show)
	{
		if (mLoadingObject != null)
		{
			mLoadingObject.gameObject.SetActive(_show);
		}
		if (mLoadingText != null)
		{
			// The text shows only while loading is shown and HideLoadingText has not been called
			// during this fade.
			mLoadingText.SetActive(_show && !mIsHideLoadingText);
		}
	}
}
