/*
 * Drives a clickable button made of a TextMeshPro label and a sliced background: SetButtonData
 * sets the label and stores a callback, and ClickButton passes that callback the number taken from
 * the object's name.
 */
using UnityEngine;

public class DMButton : MonoBehaviour
{
    public static readonly float DEF_CHAR_SIZE = 340.0f;
	
	[SerializeField]public TMPro.TextMeshPro mText;			//テクスト
	[SerializeField]public tk2dSlicedController mTexture;	//背景画像

	//----------------------------
	bool mClick = false;	//クリック判定

	//--------------------------
	//ボタンコールバックデリゲート宣言
	public delegate bool ButtonCallBack(int _no);
	private ButtonCallBack mCallBack = null;

	Vector2 mDefDimensions;
	void Awake () 
	{
		mDefDimensions = mTexture.Dimensions;
	}

	//---------------------------
	//クリック入力
	public void ClickButton()
    {
		if(!mClick)
		{
			// The number is the object name with DM.BUTTON_BASE_NAME removed; once the callback
			// returns true, later clicks are ignored.
			mClick = mCallBack(int.Parse(gameObject.name.Replace(DM.BUTTON_BASE_NAME,"")));
		}
	}

	//--------------------------
	//データセット
	public void SetButtonData(string _text,float _charSize,ButtonCallBack _callBack)
	{
		SetButtonText(_text,_charSize);
		
		//コールバック登録
		mCallBack = _callBack;
	}

	//--------------------------
	//テキストのみ
	public void SetButtonText(string _text,float _charSize)
	{
		// These two labels replace the passed size with fixed sizes below DEF_CHAR_SIZE.
		if( _text == "全国遠征へ" )
		{
			_charSize = 300.0f;
		}
		else if( _text == "トーナメント" )
		{
			_charSize = 280.0f;
		}
		mText.fontSize = _charSize;
		mText.text = _text;
	}

	//--------------------------
	//幅取得
	public float GetWidth()
	{
		return mTexture.DimensionsX;
	}

	//--------------------------
	//高さ取得
	public Vector2 GetSize()
	{
		return mTexture.Dimensions;
	}
}
