/*
 * Shows a modal dialog with a faded backdrop that opens as soon as the object starts. Opening
 * registers LayerEnd with SceneManager as the current layer's close callback, so a layer close
 * request takes the same path as the return button. Open and Close run tweens that ignore time
 * scale and keep isDialogAnimation set until their end callbacks run. Whether the dialog is open
 * is read from the backdrop's active state, which CloseComplete clears before reporting the layer
 * closed to SceneManager.
 */
using UnityEngine;

public class PresentDialog: MonoBehaviour
{
	/// <summary>
	/// Length of the scale tweens in seconds; the backdrop fades in over half of it but fades out
	/// over all of it.
	/// </summary>
	[SerializeField, Header("ヘルプ開閉時間")]
	private float OPEN_TIME = 0.5f;

	[SerializeField, Header("背景フェードAlpha値")]
	private float FADE_ALPHA = 0.5f;

	[SerializeField, Header("背景")]
	private tk2dSpriteController backGround;

	[SerializeField, Header("ダイアログ")]
	private GameObject dialog;

	//フェード用に色を保存
	private Color colorTemp;

	//ダイアログが開閉アニメーション中かどうか
	private bool isDialogAnimation = false;

	//環境光
	[SerializeField, Header("ライト")]
	private GameObject directionalLight;

	private void Start()
	{
		Open();
	}

	//レイヤーが閉じる始める時のコールバック
	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		ClickReturnButton();
	}

	//レイヤーオープン
	private void OpenLayer()
	{
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	//レイヤーの一番上にいるかどうか
	private bool IsActive()
	{
		// Delegates compare equal when they share target and method, so a fresh LayerEnd delegate
		// matches only if this instance's callback is the current top one.
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == new SceneManager.LayerClose(LayerEnd);
	}

	//ダイアログを開く
	public void Open()
	{
		//既に開かれていたら処理しない
		if (IsOpen()) { return; }

		//レイヤーオープン
		OpenLayer();

		//アニメーション中にする
		isDialogAnimation = true;

		//背景 アニメーションをリセットして
		iTween.Stop(backGround.gameObject);
		//もとの色を保存
		colorTemp = backGround.SpriteColor;
		//Alpha値を変える
		colorTemp.a = FADE_ALPHA;
		//背景を有効にする
		backGround.gameObject.SetActive(true);
		//指定したフェードになるアニメーション開始
		iTween.ColorTo(backGround.gameObject, iTween.Hash(
			iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true,
			iTween.PARAM_LIST.COLOR, colorTemp,
			iTween.PARAM_LIST.TIME, OPEN_TIME * 0.5f
		));

		//ダイアログ アニメーションをリセット
		iTween.Stop(dialog);
		//サイズを0 => 1にして大きくなるアニメーション
		dialog.transform.SetLocalScale(0, 0, 1);
		// Scale is zeroed before activation so the grow tween starts from nothing.
		dialog.SetActive(true);
		iTween.ScaleTo(dialog, iTween.Hash(
			iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true,
			iTween.PARAM_LIST.X, 1f,
			iTween.PARAM_LIST.Y, 1f,
			iTween.PARAM_LIST.TIME, OPEN_TIME,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack,
			iTween.PARAM_LIST.CALL_END_METHOD_TARGET, this.gameObject,
			iTween.PARAM_LIST.CALL_END_METHOD, nameof(OpenComplete)
		));

		// The light stays on from Open until CloseComplete.
		directionalLight.SetActive(true);
	}

	//開くアニメーション完了時呼ばれるメソッド
	public void OpenComplete()
	{
		//アニメーション終了
		isDialogAnimation = false;

		Debug.Log("OpenComplete");
	}

	//戻るボタンを押した時
	public void ClickReturnButton()
	{
		//レイヤーアクティブ状態じゃなければ処理しない
		if (!IsActive()) { return; }

		// Taps during either tween are dropped, so Close never starts while an open or close
		// animation is running.
		if (!IsOpen() || isDialogAnimation) { return; }

		Close();
	}

	//ダイアログを閉じる
	public void Close()
	{
		//アニメーション中にする
		isDialogAnimation = true;

		//背景 アニメーションをリセットして
		iTween.Stop(backGround.gameObject);
		//もとの色を保存
		colorTemp = backGround.SpriteColor;
		//透明にする
		colorTemp.a = 0f;
		//背景が透明になるアニメーション開始
		iTween.ColorTo(backGround.gameObject, iTween.Hash(
			iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true,
			iTween.PARAM_LIST.COLOR, colorTemp,
			iTween.PARAM_LIST.TIME, OPEN_TIME
		));

		//ダイアログ アニメーションをリセット
		iTween.Stop(dialog);
		//サイズを1 => 0にして小さくなるアニメーション
		dialog.transform.SetLocalScale(1, 1, 1);
		// Scale is reset to 1 first, so an interrupted open tween still shrinks from full size.
		iTween.ScaleTo(dialog, iTween.Hash(
			iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true,
			iTween.PARAM_LIST.X, 0f,
			iTween.PARAM_LIST.Y, 0f,
			iTween.PARAM_LIST.TIME, OPEN_TIME,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInBack,
			iTween.PARAM_LIST.CALL_END_METHOD_TARGET, this.gameObject,
			iTween.PARAM_LIST.CALL_END_METHOD, nameof(CloseComplete)
		));
	}

	//閉じるアニメーション終了時呼ばれるメソッド
	private void CloseComplete()
	{
		//背景を非表示
		backGround.gameObject.SetActive(false);

		//アニメーション終了
		isDialogAnimation = false;

		directionalLight.SetActive(false);

		//レイヤー終了
		SingletonCustom<SceneManager>.Instance.CloseComplete();
	}

	//ダイアログが開いているかどうか
	public bool IsOpen()
	{
		// The backdrop stays active from Open until CloseComplete, so this reads true during the
		// closing animation too.
		return backGround.gameObject.activeSelf;
	}

	public void ClickDLApp(int _no)
	{
	}

	public void ClickOpenStore()
	{
		Application.OpenURL(Define.URL_ANDROID_STORE);
		// Stores 1 under the key "SAVE_REVIEW_FLG" followed by "6", and Save writes it to disk at
		// once.
		PlayerPrefs.SetInt("SAVE_REVIEW_FLG" + 6.ToString(), 1);
		PlayerPrefs.Save();
	}
}
