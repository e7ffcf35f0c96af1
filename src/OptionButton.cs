/*
 * Opens an options dialog on demand and animates an optional pop object. OpenDialog creates the
 * dialog under dialogAnchor once and reuses it while it exists. It hooks the dialog's
 * close-complete callback to Close, which destroys the dialog and clears the field, so the next
 * open builds a fresh copy. From Awake the pop pulses in scale and later fades out and is
 * destroyed; disabling this object destroys it at once.
 */
using UnityEngine;

public class OptionButton : MonoBehaviour
{
	[SerializeField, Header("ダイアログのプレハブ")]
	private OptionDialog prefab;

	[SerializeField]
	private Transform dialogAnchor;

	private OptionDialog dialog;

	/// <summary>Auto操作を示すポップ</summary>
	[SerializeField, Header("Auto操作を示すポップ")]
	private GameObject pop_auto;

	/// <summary>表示時間</summary>
	private const float POP_FADE_TIME = 2f;
	
	/// <summary>ディレイ時間</summary>
	private const float POP_FADE_DELAY = 13f;

	public void OpenDialog()
	{
		//フェード中なら何もしない
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
		{
			return;
		}
		// Reuses the live instance; after Close the field is null, so a new copy of prefab is made
		// here.
		if (!dialog)
		{
			dialog = Instantiate(prefab, dialogAnchor);
		}
		dialog.OpenDialog();
		dialog.OnCloseComplete = () =>
		{
			Close();
		};
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON,false);
	}

	public void Close()
	{
		if (dialog.gameObject)
		{
			iTween.Stop(dialog.gameObject, true);
			// Stops iTween animations on the dialog and, with true, on its children before the
			// object is destroyed.
			DestroyObject(dialog.gameObject);
			dialog = null;
		}
	}

	private void Awake()
	{
		// Starts a looping 1 s ping-pong scale to 1.1 and a 2 s fade that begins 13 s later and
		// calls DestroyPop on this object when it ends.
		PopAnimation();
	}

	/// <summary>
	/// ポップアニメーション
	/// </summary>
	private void PopAnimation()
	{
		//アニメーション
		if (pop_auto)
		{
			//フェードアウト
			iTween.ColorTo(pop_auto.gameObject,
				iTween.Hash(
					iTween.PARAM_LIST.COLOR,
					new Color(255, 255, 255, 0),
					iTween.PARAM_LIST.DELAY,POP_FADE_DELAY,
					iTween.PARAM_LIST.TIME,
					POP_FADE_TIME,
					iTween.PARAM_LIST.CALL_END_METHOD,"DestroyPop",
					iTween.PARAM_LIST.CALL_END_METHOD_TARGET,gameObject
					)
			);
			//拡大縮小
			iTween.ScaleTo(pop_auto.gameObject,
				iTween.Hash(
					iTween.PARAM_LIST.IS_LOCAL,
					true,
					iTween.PARAM_LIST.X,
					1.1f,
					iTween.PARAM_LIST.Y,
					1.1f,
					iTween.PARAM_LIST.TIME,
					1f,
					iTween.PARAM_LIST.EASE_TYPE,
					iTween.EaseType.easeInOutSine,
					iTween.PARAM_LIST.LOOP_TYPE,
					iTween.LoopType.pingPong
				)
			);
		}
	}
	
	/// <summary>
	/// オブジェクトが外れる時に呼び出される
	/// </summary>
	private void OnDisable()
	{
		// The pop is destroyed, not hidden, so re-enabling this object does not bring it back.
		DestroyPop();
	}

	/// <summary>
	/// いなくなるときにポップを消す処理を呼ぶ
	/// </summary>
	private void DestroyPop()
	{
		if (pop_auto)
		{
			//アニメーションを止めて削除
			iTween.Stop(pop_auto.gameObject);
			DestroyObject(pop_auto.gameObject);
		}
	}
}
