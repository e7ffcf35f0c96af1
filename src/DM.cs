using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// ダイアログマネージャー。テキストと横一列のDMButtonを持つモーダルダイアログを1つ表示する。
/// 開いている間はSceneManagerのレイヤーに閉じる処理を積むので、バックキーで閉じられる。
/// </summary>
public class DM : SingletonCustom<DM>
{
	/// <summary>
	/// ボタンのGameObject名の接頭辞。後ろにボタン番号が付き、DMButtonはそれを読んで番号を返す
	/// </summary>
	public const string BUTTON_BASE_NAME = "DMButton_";

	/// <summary>
	/// OpenDialogに渡すキー。キーと値を交互に並べて渡す
	/// </summary>
	public enum PARAM_LIST
	{
		DIALOG_TEXT,			// string：本文
		CALL_BACK,				// Action か Action[]（DM.List）：ボタンごとのコールバック（null可）
		BUTTON_TEXT,			// string[]（DM.List）：ボタンごとの文字
		IS_LEFAT_BACK_BUTTON,	// bool：左端のボタンを戻るボタンにする（通常は右端）
		SHOW_BACK_FADE,			// bool：背景フェードを表示する
		BUTTON_CHAR_SIZE,		// float：ボタンの文字サイズ
		CHAR_SIZE,				// float：本文の文字サイズ
		DIALOG_SIZE_W,			// float：ダイアログの幅
		DIALOG_SIZE_H,			// float：ダイアログの高さ
	}

	// ボタン文字の指定が無い時の文字
	private const string DEF_BUTTON_TEXT = "OK";
	private const string DEF_BUTTON_TEXT_YES = "はい";
	private const string DEF_BUTTON_TEXT_NO = "いいえ";

	[SerializeField, Header("ダイアログのルート（DMの子）")]
	private GameObject mRoot = null;
	[SerializeField, Header("本文テキスト")]
	private TextMeshPro mText = null;
	[SerializeField, Header("ダイアログ枠")]
	private tk2dSlicedController mFrame = null;
	[SerializeField, Header("背景フェード")]
	private GameObject mBackFade = null;
	[SerializeField, Header("ボタンの元（非表示のまま複製して使う）")]
	private DMButton mButtonBase = null;
	[SerializeField, Header("ボタンの間隔")]
	private float BUTTON_SPACE = 20.0f;

	// 開いているか
	private bool mIsOpen = false;
	// 表示中のボタンごとのコールバック
	private Action[] mCallBack = new Action[0];
	// バックキーで押したことにするボタン番号
	private int mBackButtonNo = 0;
	// 複製したボタン（使い回す）
	private List<DMButton> mButtonList = new List<DMButton>();

	// 指定が無い時の本文の文字サイズとダイアログサイズ
	private float mDefCharSize;
	private Vector2 mDefDialogSize;

	void Awake()
	{
		if (mText != null)
		{
			mDefCharSize = mText.fontSize;
		}
		if (mFrame != null)
		{
			mDefDialogSize = mFrame.Dimensions;
		}
		if (mButtonBase != null)
		{
			mButtonBase.gameObject.SetActive(false);
		}
		if (mRoot != null)
		{
			mRoot.SetActive(false);
		}
		if (mBackFade != null)
		{
			mBackFade.SetActive(false);
		}
	}

	/// <summary>
	/// ダイアログを開く。PARAM_LISTのキーと値を交互に渡す。
	/// ボタン数はボタン文字とコールバックの多い方（最低1つ）。
	/// </summary>
	public void OpenDialog(params object[] _keyValuePairs)
	{
		// 開いている時はコールバック無しで閉じて開き直す
		if (mIsOpen)
		{
			Close();
		}

		string text = "";
		Action[] callBack = null;
		string[] buttonText = null;
		bool isLeftBackButton = false;
		bool showBackFade = false;
		float buttonCharSize = DMButton.DEF_CHAR_SIZE;
		float charSize = mDefCharSize;
		Vector2 dialogSize = mDefDialogSize;

		for (int i = 0; i + 1 < _keyValuePairs.Length; i += 2)
		{
			object value = _keyValuePairs[i + 1];
			switch ((PARAM_LIST)_keyValuePairs[i])
			{
				case PARAM_LIST.DIALOG_TEXT:
					text = (string)value;
					break;
				case PARAM_LIST.CALL_BACK:
					// 単体のActionか、DM.Listで作った配列
					callBack = value as Action[] ?? new Action[] { value as Action };
					break;
				case PARAM_LIST.BUTTON_TEXT:
					buttonText = (string[])value;
					break;
				case PARAM_LIST.IS_LEFAT_BACK_BUTTON:
					isLeftBackButton = (bool)value;
					break;
				case PARAM_LIST.SHOW_BACK_FADE:
					showBackFade = (bool)value;
					break;
				// サイズはdoubleでもfloatでも来る
				case PARAM_LIST.BUTTON_CHAR_SIZE:
					buttonCharSize = Convert.ToSingle(value);
					break;
				case PARAM_LIST.CHAR_SIZE:
					charSize = Convert.ToSingle(value);
					break;
				case PARAM_LIST.DIALOG_SIZE_W:
					dialogSize.x = Convert.ToSingle(value);
					break;
				case PARAM_LIST.DIALOG_SIZE_H:
					dialogSize.y = Convert.ToSingle(value);
					break;
			}
		}

		// ボタン数
		int buttonNum = Mathf.Max(1, Mathf.Max(buttonText != null ? buttonText.Length : 0, callBack != null ? callBack.Length : 0));

		// 足りないボタン文字は、2つなら「はい・いいえ」、それ以外は「OK」
		string[] buttonTextAll = new string[buttonNum];
		mCallBack = new Action[buttonNum];
		for (int i = 0; i < buttonNum; i++)
		{
			if (buttonText != null && i < buttonText.Length && buttonText[i] != null)
			{
				buttonTextAll[i] = buttonText[i];
			}
			else if (buttonNum == 2)
			{
				buttonTextAll[i] = i == 0 ? DEF_BUTTON_TEXT_YES : DEF_BUTTON_TEXT_NO;
			}
			else
			{
				buttonTextAll[i] = DEF_BUTTON_TEXT;
			}

			if (callBack != null && i < callBack.Length)
			{
				mCallBack[i] = callBack[i];
			}
		}
		mBackButtonNo = isLeftBackButton ? 0 : buttonNum - 1;

		// 表示
		if (mText != null)
		{
			mText.text = text;
			mText.fontSize = charSize;
		}
		if (mFrame != null)
		{
			mFrame.Dimensions = dialogSize;
		}
		if (mBackFade != null)
		{
			mBackFade.SetActive(showBackFade);
		}
		SetButton(buttonTextAll, buttonCharSize);
		if (mRoot != null)
		{
			mRoot.SetActive(true);
		}

		mIsOpen = true;

		// バックキーで閉じられるようにレイヤーに積む
		if (SingletonCustom<SceneManager>.Instance != null)
		{
			SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
		}
	}

	/// <summary>
	/// 開いているダイアログを閉じる。BACK_KEYは戻るボタンを押したのと同じで、
	/// それ以外（シーン切り替えなど）はコールバックを呼ばずに閉じる。
	/// </summary>
	public void DialogClose(SceneManager.LayerCloseType _closeType)
	{
		if (!mIsOpen)
		{
			return;
		}

		if (_closeType == SceneManager.LayerCloseType.BACK_KEY)
		{
			Decide(mBackButtonNo);
			return;
		}

		Close();
	}

	/// <summary>
	/// ダイアログを開いているか
	/// </summary>
	public bool IsOpen()
	{
		return mIsOpen;
	}

	/// <summary>
	/// ボタン文字のリスト（OpenDialogのBUTTON_TEXT用）
	/// </summary>
	public static string[] List(params string[] _items)
	{
		return _items;
	}

	/// <summary>
	/// コールバックのリスト（OpenDialogのCALL_BACK用）。nullは閉じるだけのボタン
	/// </summary>
	public static Action[] List(params Action[] _items)
	{
		return _items;
	}

	//---------------------------
	// レイヤーの閉じる処理（バックキー・シーン切り替え）
	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		DialogClose(_closeType);
	}

	//---------------------------
	// ボタンを複製して横一列に中央揃えで並べる
	private void SetButton(string[] _text, float _charSize)
	{
		if (mButtonBase == null)
		{
			return;
		}

		for (int i = 0; i < _text.Length; i++)
		{
			if (i >= mButtonList.Count)
			{
				DMButton button = Instantiate(mButtonBase, mButtonBase.transform.parent);
				// DMButtonはこの名前からボタン番号を得る
				button.name = BUTTON_BASE_NAME + i;
				mButtonList.Add(button);
			}
			mButtonList[i].gameObject.SetActive(true);
			mButtonList[i].SetButtonData(_text[i], _charSize, ClickButton);
		}
		for (int i = _text.Length; i < mButtonList.Count; i++)
		{
			mButtonList[i].gameObject.SetActive(false);
		}

		float width = BUTTON_SPACE * (_text.Length - 1);
		for (int i = 0; i < _text.Length; i++)
		{
			width += mButtonList[i].GetWidth();
		}
		float x = -width * 0.5f;
		for (int i = 0; i < _text.Length; i++)
		{
			float buttonWidth = mButtonList[i].GetWidth();
			mButtonList[i].transform.SetLocalPositionX(x + buttonWidth * 0.5f);
			x += buttonWidth + BUTTON_SPACE;
		}
	}

	//---------------------------
	// DMButtonから呼ばれる。ボタンは使い回すので押下済みにはしない（falseを返す）
	private bool ClickButton(int _no)
	{
		if (!mIsOpen)
		{
			return false;
		}

		if (SingletonCustom<AudioManager>.Instance != null)
		{
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		}

		Decide(_no);
		return false;
	}

	//---------------------------
	// ボタン決定：先に閉じてレイヤーを外してから、そのボタンのコールバックを呼ぶ
	// （コールバックが次のダイアログを開いたり、下のレイヤーを閉じたりできるように）
	private void Decide(int _no)
	{
		Action callBack = _no >= 0 && _no < mCallBack.Length ? mCallBack[_no] : null;

		Close();

		callBack?.Invoke();
	}

	//---------------------------
	// 非表示にしてレイヤーから外す
	private void Close()
	{
		mIsOpen = false;
		mCallBack = new Action[0];

		if (mRoot != null)
		{
			mRoot.SetActive(false);
		}
		if (mBackFade != null)
		{
			mBackFade.SetActive(false);
		}
		for (int i = 0; i < mButtonList.Count; i++)
		{
			mButtonList[i].gameObject.SetActive(false);
		}

		// 最上レイヤーがこのダイアログの時だけ外す
		if (SingletonCustom<SceneManager>.Instance != null
			&& SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == new SceneManager.LayerClose(LayerEnd))
		{
			SingletonCustom<SceneManager>.Instance.CloseComplete();
		}
	}
}
