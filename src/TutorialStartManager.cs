/*
 * Runs the opening tutorial prompt as a scene layer. On enable it registers LayerEnd as the
 * current layer's close callback, plays a voice, shows a character over a darkening overlay and
 * displays the first line. Clicks count only while that callback is still current, and each one
 * advances wordNo. The second click moves to the tutorial scene.
 */
using System;
using UnityEngine;

public class TutorialStartManager : MonoBehaviour
{
    public static readonly string[] arrayText =
    {
        "初めまして！\n机で水泳を\n遊んでくれて\nありがとう！",
        "まずは\nチュートリアルで\n操作を覚えよう！"
    };

	// キャラフェード表示のオブジェ
	[Header("キャラフェード表示")]
	[SerializeField] private GameObject charaFadeObj = null;

	// キャラアンカー
	[Header("キャラアンカー")]
	[SerializeField] private Transform charaAnchor = null;

	private Int32 wordNo;

	// 通知関係
	void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		ReturnScene();
	}

	// レイヤーを開く処理
	void OpenLayer()
	{
		// レイヤー閉じる時の処理を登録
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	// 通知を表示しているか
	bool IsActive()
	{
		// Delegate equality compares target and method, so this holds only while this instance's
		// LayerEnd is the current layer's callback.
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
	}

	// シーンを戻る
	void ReturnScene()
	{
		if (SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd)
			// レイヤー閉じる処理
			SingletonCustom<SceneManager>.Instance.CloseComplete();
	}

	private void OnEnable()
	{
		// レイヤーを開く処理
		OpenLayer();

		SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.TUTORIAL_0, false, 0f, 1f, 1f, 0f, false);

		// 湯莉の立ち絵
		SingletonCustom<CharacterManager>.Instance.Show(0, charaAnchor.transform.position, CharacterManager.FaceType.SP_1, 1, false, 0.5f);

		// 背景暗く処理
		Color tmpColor = ColorPalet.black;
		iTween.Stop(charaFadeObj);
		tmpColor.a = 0.6509804f;
		// The overlay fades to black at the set alpha over 0.25 s; stopping first drops any fade
		// still running.
		iTween.ColorTo(charaFadeObj, iTween.Hash(iTween.PARAM_LIST.COLOR, tmpColor, iTween.PARAM_LIST.TIME, 0.25f));
		Debug.Log("表示");

		wordNo = 0;

		ShowText();
	}

	// テキスト表示処理
	private void ShowText()
	{
		// テキストタイプによって分ける
		switch (wordNo)
		{
			// チュートリアル
			case 0:
				SingletonCustom<CharacterManager>.Instance.ShowWord(arrayText[wordNo]);
				break;
			case 1:
				SingletonCustom<CharacterManager>.Instance.ShowWord(arrayText[wordNo]);
				break;
			case 2:
				// wordNo reaches 2 on the second click; values above 2 match no case and do
				// nothing.
				SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TUTORIAL);
				break;


		}
	}

	// クリック時の処理
	public void ClickTouch()
	{
		// アクティブでない
		if (!IsActive())
			return;

		wordNo++;

		ShowText();

		// ボタン音を鳴らす
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f, false);
	}

	private void OnDisable()
	{
		SingletonCustom<CharacterManager>.Instance.Hide(0f, false, 0.5f);
		SingletonCustom<CharacterManager>.Instance.HideWord();

		this.gameObject.SetActive(false);
	}
}
