/*
 * Animates a modal dialog in and out and ties it to the SceneManager layer stack. Open registers
 * LayerEnd as the top layer's close callback, fades the optional backdrop to FADE_ALPHA and scales
 * the dialog up from zero; the tween then calls OpenComplete. A close, from the return button or
 * from SceneManager invoking LayerEnd, runs the reverse tweens. CloseComplete then hides both
 * objects, reports the closed layer and raises OnCloseComplete. isDialogAnimation blocks input
 * while either tween runs, and open state is read from the dialog's activeSelf.
 */
using System;
using UnityEngine;




public class SimpleDialogBase : MonoBehaviour
{

	[Header("背景")]
	[SerializeField] private tk2dSpriteController backGround;
	[Header("ダイアログ")]
	[SerializeField] private GameObject dialog;

	[Header("開閉時間")]
	[SerializeField] private float OPEN_TIME = 0.5f;
	[Header("背景フェードAlpha値")]
	[SerializeField] private float FADE_ALPHA = 0.5f;

	private Color colorTemp;

	/// <summary>
	/// 操作関係
	/// </summary>
	#region OPERATION
	private bool isDialogAnimation;
	#endregion


	/// <summary>
	/// レイヤー操作関係
	/// </summary>
	#region LAYER
	// 追加したレイヤー
	private bool addLayer = false;

	/// <summary>
	/// レイヤーの終了
	/// </summary>
	private void LayerEnd( SceneManager.LayerCloseType _closeType )
	{
		// ダイアログを閉じる
		ClickReturnButton();
	}

	/// <summary>
	/// レイヤーを操作関係に追加する
	/// </summary>
	private void OpenLayer()
	{
		// シーンマネージャーにダイアログを操作レイヤーに表示する処理
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	/// <summary>
	/// 現在最上レイヤーかどうか
	/// </summary>
	public bool IsActive()
	{
		// 最上レイヤーの終了処理がこのダイアログのものか
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == new SceneManager.LayerClose( LayerEnd );
	}
	#endregion
	#region BUTTON
	// ボタンを最上レイヤーで操作できる状態かどうか
	public bool IsBtnActive()
	{
		// Callers gate input on this: true only while this dialog owns the top layer, is shown and
		// no tween is running.
		return IsActive() && IsOpen() && !isDialogAnimation;
	}
	#endregion

	// 開く
	public void Open()
	{
		// The dialog object must be inactive for Open to proceed, because IsOpen reads its
		// activeSelf.
		if( IsOpen() )
		{
			return;
		}

		// 復帰型レイヤーの追加フラグ
		addLayer = true;

		// シーン操作レイヤーに追加
		OpenLayer();

		isDialogAnimation = true;

		// 背景がある場合
		if( backGround != null )
		{
			iTween.Stop( backGround.gameObject );
			// Keeps the sprite's RGB but targets FADE_ALPHA, starting from alpha 0. The fade takes
			// half of OPEN_TIME (0.25 s with the default 0.5), so it ends before the scale tween.
			colorTemp = backGround.SpriteColor;
			colorTemp.a = FADE_ALPHA;
			backGround.ColorA = 0;
			backGround.gameObject.SetActive( true );
			iTween.ColorTo( backGround.gameObject , iTween.Hash(
				iTween.PARAM_LIST.IGNORE_TIME_SCLAE , true ,
				iTween.PARAM_LIST.COLOR , colorTemp ,
				iTween.PARAM_LIST.TIME , OPEN_TIME * 0.5f ) );
		}
		iTween.Stop( dialog );
		// Starting at scale zero lets easeOutBack overshoot past 1 and settle back.
		dialog.transform.SetLocalScale( 0 , 0 );
		dialog.SetActive( true );
		// OpenComplete is called by name on this object when the tween ends, so renaming it would
		// leave isDialogAnimation stuck true.
		iTween.ScaleTo( dialog , iTween.Hash(
			iTween.PARAM_LIST.IGNORE_TIME_SCLAE , true ,
			 iTween.PARAM_LIST.X , 1 , iTween.PARAM_LIST.Y , 1 ,
			 iTween.PARAM_LIST.TIME , OPEN_TIME ,
			 iTween.PARAM_LIST.EASE_TYPE , iTween.EaseType.easeOutBack ,
			 iTween.PARAM_LIST.CALL_END_METHOD_TARGET , gameObject , iTween.PARAM_LIST.CALL_END_METHOD , "OpenComplete" ) );
	}

	// 開き終わった
	public void OpenComplete()
	{
		isDialogAnimation = false;

		OnOpenComplete?.Invoke();
	}

	// 戻るボタンを押した
	public void ClickReturnButton()
	{
		// LayerEnd also comes through here, so the same guards apply whether the close starts from
		// a button or from the scene manager.
		if( !IsActive() )
		{
			return;
		}

		// この画面が最上レイヤー画面では無い
		if( !IsOpen() || isDialogAnimation )
		{
			return;
		}

		Close();
	}

	// 閉じる
	public void Close()
	{
		// Close skips the guards in ClickReturnButton; callers that need them should go through
		// that method.
		isDialogAnimation = true;

		// 背景がある場合（エフェクトのみの場合がある）
		if( backGround != null )
		{
			iTween.Stop( backGround.gameObject );
			colorTemp = backGround.SpriteColor;
			// Fades the backdrop to alpha 0 over the full OPEN_TIME, the same length as the
			// scale-down.
			colorTemp.a = 0;
			iTween.ColorTo( backGround.gameObject , iTween.Hash(
				iTween.PARAM_LIST.IGNORE_TIME_SCLAE , true ,
				iTween.PARAM_LIST.COLOR , colorTemp ,
				iTween.PARAM_LIST.TIME , OPEN_TIME ) );
		}



		iTween.Stop( dialog );
		dialog.transform.SetLocalScale( 1 , 1 );
		// CloseComplete is reached through this method-name string, so the string must match the
		// method.
		iTween.ScaleTo( dialog , iTween.Hash(
			iTween.PARAM_LIST.IGNORE_TIME_SCLAE , true ,
			 iTween.PARAM_LIST.X , 0 , iTween.PARAM_LIST.Y , 0 ,
			 iTween.PARAM_LIST.TIME , OPEN_TIME ,
			 iTween.PARAM_LIST.EASE_TYPE , iTween.EaseType.easeInBack ,
			 iTween.PARAM_LIST.CALL_END_METHOD_TARGET , gameObject , iTween.PARAM_LIST.CALL_END_METHOD , "CloseComplete" ) );
	}

	// 閉じ終わった
	private void CloseComplete()
	{
		//イベント処理
		if( backGround != null )
		{
			backGround.gameObject.SetActive( false );
		}
		dialog.SetActive( false );

		// addLayer lets SceneManager.CloseComplete fire once per Open; a close without a matching
		// Open skips the notification.
		isDialogAnimation = false;

		//レイヤーを復帰型に追加
		// 追加レイヤーに追加されているか
		if( addLayer )
		{
			// シーンマネージャーに復帰型レイヤーが終了したことを知らせる
			SingletonCustom<SceneManager>.Instance.CloseComplete();
			addLayer = false;
		}

		// Raised after the layer is released, when the dialog is already hidden.
		OnCloseComplete?.Invoke();
	}




	/// <summary>
	/// ダイアログ
	/// </summary>
	public bool IsOpen() => dialog.activeSelf;
	public bool IsDialogAnimation => isDialogAnimation;
	/// <summary>
	/// ダイアログ
	/// </summary>
	public void SetDialog( GameObject _dialog ) => dialog = _dialog;
	public GameObject GetDialog() => dialog;

	/// <summary>
	/// Optional hooks called with null-conditional invokes, so an unset hook is ignored; plain
	/// assignment replaces any earlier handler.
	/// </summary>
	public Action OnOpenComplete = null;
	public Action OnCloseComplete = null;
}
