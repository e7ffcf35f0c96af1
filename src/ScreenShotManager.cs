using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// スクリーンショットマネージャクラス.
/// </summary>
public class ScreenShotManager : SingletonCustom<ScreenShotManager> {
	/// <summary>
	/// 画像の保存形式
	/// </summary>
	public enum IMAGE_FORMAT_TYPE {
		PNG,
		JPEG
	}

	/// <summary>
	/// The count.
	/// </summary>
	int count;

	/// <summary>
	/// The init flg.
	/// </summary>
	bool initFlg;

	/// <summary>
	/// スプライト
	/// </summary>
	[Header( "スプライト" )]
	public SpriteRenderer screenShotSprite;

	/// <summary>
	/// The screen shot sprite anchor.
	/// </summary>
	[Header( "スプライト" )]
	public GameObject screenShotSpriteAnchor;

	/// <summary>
	/// The screen shot tex.
	/// </summary>
	Texture2D screenShotTex;

	/// <summary>
	/// テクスチャパス
	/// </summary>
	string texturePath;

	/// <summary>
	/// The share string.
	/// </summary>
	string shareStr;

	/// <summary>
	/// The m dialog object.
	/// </summary>
	public GameObject dialogObject;
	/// <summary>
	/// The text japanease.
	/// </summary>
	public GameObject text_japanease;

	/// <summary>
	/// The text english.
	/// </summary>
	public GameObject text_english;

	/// <summary>
	/// The texture rect.
	/// </summary>
	private Rect textureRect = new Rect();
	/// <summary>
	/// 保存先:Android
	/// </summary>
	/// ここは変更しない
	[Header( "保存先:Android" )]
	public string saveDir_Android = "../../../../DCIM/Camera/";

	/// <summary>
	/// 保存先:iOS
	/// </summary>
	[Header( "保存先:iOS" )]
	public string saveDir_iOS = "";

	/// <summary>
	/// 保存先:Editor
	/// </summary>
	[Header( "保存先:Editor" )]
	public string saveDir_Editor = "/Users/user/Desktop";

	// 保存先
	private string saveDir = "";

	/// <summary>
	/// 保存名
	/// </summary>
	[Header( "保存名" )]
	public string saveName = "img_";

	/// <summary>
	/// タイムスタンプ
	/// </summary>
	[Header( "タイムスタンプ" )]
	public string timeStampFormat = "yyyy_MM_dd_HH_mm_ss";

	// タイムスタンプ
	private string timeStamp = "";

	/// <summary>
	/// The background component.
	/// </summary>
	[Header( "画像背景" ), SerializeField]
	private tk2dSlicedController texBack = null;

	/// <summary>
	/// 画像の縦幅
	/// </summary>
	[Header( "画像の縦幅" )]
	public float ImageHeight = 480F;

	//フラッシュ
	[Header( "フラッシュ" ), SerializeField]
	private tk2dSpriteController flash = null;

	//ファイルネーム
	private string textureName = "";

	// 画像のフォーマット(Androidのギャラリーでは JPEG のみ表示される)
	private string imageFormat = "";

	/// <summary>
	/// The I m a g e_ FORMA t_ LIST.
	/// </summary>
	private string[] IMAGE_FORMAT_LIST = new string[] {
		"PNG",
		"JPEG"
	};

	/// <summary>
	/// The shot before after.
	/// </summary>
	private Action<bool> shotBeforeAfter;

	/// <summary>
	/// The close dialog.
	/// </summary>
	private Action closeDialog;

	/// <summary>
	/// スタート.
	/// </summary>
	void Start() {
		textureRect.width = Screen.width;
		textureRect.height = Screen.height;

		screenShotTex = new Texture2D( ( int ) textureRect.width, ( int ) textureRect.height, TextureFormat.RGB24, false );

		Initialize();
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Initialize() {
		if ( !initFlg ) {
			// スクリーンキャプチャの保存名
			count = 0;
			timeStamp = System.DateTime.Now.ToString( timeStampFormat );
			// スクリーンキャプチャの保存先
			if ( Application.platform == RuntimePlatform.Android ) {
				saveDir = GetExternalStorageDir();
			} else if ( Application.platform == RuntimePlatform.IPhonePlayer ) {
				saveDir = Application.persistentDataPath;
			} else if ( Application.isEditor ) {
				saveDir = saveDir_Editor;
			}
		}
	}

	/// <summary>
	/// スクリーン ショート.
	/// </summary>
	/// <param name="_shotBeforeAfter">shotBeforeAfter close dialog.</param>
	/// <param name="_closeDialog">閉じる</param>
	/// <param name="_x">開始のx座標.</param>
	/// <param name="_y">開始のy座標.</param>
	/// <param name="_width">横幅</param>
	/// <param name="_height">縦幅</param>
	/// <param name="_textureName">テクスチャの名前</param>
	/// <param name="_imageFormatType">_image format type.</param>
	public void ScreenShot( Action<bool> _shotBeforeAfter = null, Action _closeDialog = null, int _x = 0, int _y = 0, int _width = -1, int _height = -1, string _textureName = "", IMAGE_FORMAT_TYPE _imageFormatType = IMAGE_FORMAT_TYPE.JPEG ) {
		// テクスチャのサイズを指定。デフォルトは画面サイズで指定されている
		textureRect.x = _x;
		textureRect.y = _y;

		if ( _width > 0 ) {
			textureRect.width = _width;
		} else {
			textureRect.width = Screen.width;
		}

		if ( _height > 0 ) {
			textureRect.height = _height;
		} else {
			textureRect.height = Screen.height;
		}

		//ファイルネームを指定
		shotBeforeAfter = _shotBeforeAfter;
		closeDialog = _closeDialog;
		textureName = _textureName;

		imageFormat = IMAGE_FORMAT_LIST[( int ) _imageFormatType];
		StartCoroutine( _ScreenShot() );
	}

	/// <summary>
	/// スクリーン ショート.
	/// </summary>
	/// <returns>The short.</returns>
	/// <param name="tex">保存するテクスチャ.</param>
	/// <param name="_imageFormatType">画像種類</param>
	public string ScreenShot( ref Texture2D tex, IMAGE_FORMAT_TYPE _imageFormatType = IMAGE_FORMAT_TYPE.JPEG ) {
		imageFormat = IMAGE_FORMAT_LIST[( int ) _imageFormatType];
		texturePath = Path.Combine( saveDir, GetTextureName() );
		screenShotTex = tex;
		StartCoroutine( CaptureScreen_GetTexture( texturePath, Directory.Exists( saveDir ), imageFormat ) );
		return texturePath;
	}

	/// <summary>
	/// _s the screen shot.
	/// </summary>
	/// <returns>The screen shot.</returns>
	IEnumerator _ScreenShot() {
		if ( shotBeforeAfter != null ) {
			shotBeforeAfter( true );
		}

		//少し待つ
		yield return StartCoroutine( _FlashAnimation() );

		flash.gameObject.SetActive( false );
		texturePath = Path.Combine( saveDir, GetTextureName() );
		StartCoroutine( CaptureScreen_GetTexture( texturePath, Directory.Exists( saveDir ), imageFormat ) );
		//フレームレンダリング終了まで待機
		yield return new WaitForEndOfFrame();
		// ポーズUI表示
		if ( shotBeforeAfter != null ) {
			shotBeforeAfter( false );
		}
	}

	/// <summary>
	/// The flash animation.
	/// </summary>
	/// <returns>The animation.</returns>
	public IEnumerator _FlashAnimation() {
		//フラッシュ
		iTween.Stop( flash.gameObject );
		flash.gameObject.SetActive( true );
		// フラッシュ = 白色、がアラファー値 = 0
		flash.ColorA = 0f;
		//フラッシュ　光る
		iTween.ColorTo( flash.gameObject, iTween.Hash(
			iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true,
			iTween.PARAM_LIST.COLOR, new Color( 1f, 1f, 1f, 1f ),
			iTween.PARAM_LIST.TIME, 0.1f
		)
		);

		//終わるまで待機
		while ( iTween.Count( flash.gameObject ) > 0 ) {
			yield return new WaitForEndOfFrame();
		}

	}

	/// <summary>
	/// The capture screen.
	/// </summary>
	/// <returns>The screen.</returns>
	/// <param name="path">Path.</param>
	/// <param name="ImageFormat">Image format.</param>
	IEnumerator CaptureScreen( string path, string ImageFormat = "PNG" ) {
		//フレームレンダリング終了まで待機
		yield return new WaitForEndOfFrame();

		//テクスチャ作成
		Texture2D _tex = new Texture2D( ( int ) textureRect.width, ( int ) textureRect.height, TextureFormat.RGB24, false );

		//画面の内容を読み込む
		_tex.ReadPixels( textureRect, 0, 0 );

		//テクスチャを適用
		_tex.Apply();

		//エンコードをバイト列に変換
		byte[] bytes = null;

		if ( ImageFormat == "JPEG" ) {
			bytes = _tex.EncodeToJPG();
		} else {
			bytes = _tex.EncodeToPNG();
		}

		Destroy( _tex );

		//バイト列をファイルに書き出す
		File.WriteAllBytes( path, bytes );
		yield return 0;
		bytes =null;

		//メディアに反映
		ScanMedia( path, ImageFormat );
	}

	/// <summary>
	/// ** IEnumerator.
	/// </summary>
	/// <returns>The screen_ get texture.</returns>
	/// <param name="path">Path.</param>
	/// <param name="save">保存するかどうか.</param>
	/// <param name="ImageFormat">Image format.</param>
	public IEnumerator CaptureScreen_GetTexture( string path, bool save = true, string ImageFormat = "PNG" ) {
		//フレームレンダリング終了まで待機
		yield return new WaitForEndOfFrame();

		//テクスチャ作成サイズ
		screenShotTex = new Texture2D( ( int ) textureRect.width, ( int ) textureRect.height, TextureFormat.RGB24, false );

		//画面の内容を読み込む
		screenShotTex.ReadPixels( textureRect, 0, 0 );

		//テクスチャを適用
		screenShotTex.Apply();

		if ( save ) {
			//エンコードをバイト列に変換
			byte[] bytes = null;

			if ( ImageFormat == "JPEG" ) {
				bytes = screenShotTex.EncodeToJPG();
			} else {
				bytes = screenShotTex.EncodeToPNG();
			}

			//バイト列をファイルに書き出す
			File.WriteAllBytes( path, bytes );
			yield return 0;
			bytes =null;

			//メディアに反映
			ScanMedia( path, ImageFormat );
		}
	}

	/// <summary>
	/// テクスチャの名前
	/// </summary>
	/// <returns>テクスチャの名前.</returns>
	public string GetTextureName() {
		string str;
		//引数でテクスチャの名前が指定されているか
		if ( textureName != "" ) {
			str = textureName;
			textureName = "";
			//[time]タイムスタンプを置換
			if ( str.IndexOf( "[time]" ) >= 0 ) {
				timeStamp = System.DateTime.Now.ToString( timeStampFormat );
				str = str.Replace( "[time]", timeStamp );
			}
			//[count]カウントを置換
			if ( str.IndexOf( "[count]" ) >= 0 ) {
				str = str.Replace( "[count]", count.ToString() );
				count++;
			}
		} else {
			//デフォルト
			str = saveName;
			//[time]タイムスタンプを置換
			if ( str.IndexOf( "[time]" ) >= 0 ) {
				timeStamp = System.DateTime.Now.ToString( timeStampFormat );
				str = str.Replace( "[time]", timeStamp );
			}
			//[count]カウントを置換
			if ( str.IndexOf( "[count]" ) >= 0 ) {
				str = str.Replace( "[count]", count.ToString() );
				count++;
			}
		}
		if ( imageFormat == "JPEG" ) {
			str += ".jpg";
		} else {
			str += ".png";
		}
		Debug.Log( "name = " + str );
		return str;
	}

	/// <summary>
	/// Gets external storage dir.
	/// </summary>
	/// <returns>The external storage dir.</returns>
	public string GetExternalStorageDir() {
#if UNITY_ANDROID
		string PathString = saveDir_Android ;
		using ( AndroidJavaClass cls = new AndroidJavaClass( "android.os.Environment" ) )
		{
			using ( AndroidJavaObject obj = cls.CallStatic<AndroidJavaObject> ( "getExternalStorageDirectory" ) )
			{
				PathString = obj.Call<string> ( "toString" ) ;
				PathString = PathString + "/DCIM/Camera/";

				//存在しなかった場合にフォルダを作る
				if ( !Directory.Exists ( PathString ) )
				{
					Directory.CreateDirectory ( PathString ) ;
				}
			}
		}
		return PathString;
#else
		return saveDir_Android;
#endif
	}

	/// <summary>
	/// Scans the media.
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="ImageFormat">Image format.</param>
	public void ScanMedia( string path, string ImageFormat = "PNG" ) {
#if UNITY_ANDROID
		using ( AndroidJavaClass playerClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
		using ( AndroidJavaObject mainActivity = playerClass.GetStatic<AndroidJavaObject>( "currentActivity" ) )
		using ( AndroidJavaObject applicationContext = mainActivity.Call<AndroidJavaObject>( "getApplicationContext" ) )
		using ( AndroidJavaClass conn = new AndroidJavaClass( "android.media.MediaScannerConnection" ) ) {
			if ( ImageFormat == "JPEG" ) {
				conn.CallStatic( "scanFile", applicationContext, new string[]{ path }, new string[]{ "image/jpeg" }, null );
			} else {
				conn.CallStatic( "scanFile", applicationContext, new string[]{ path }, new string[]{ "image/png" }, null );
			}
		}
#endif
	}

	/// <summary>
	/// Layers the end.
	/// </summary>
	/// <param name="_closeType">Close type.</param>
	private void LayerEnd( SceneManager.LayerCloseType _closeType ) {
		ClickScreenShotNoButton();
	}

	/// <summary>
	/// Opens the layer.
	/// </summary>
	private void OpenLayer() {
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack( new SceneManager.LayerClose( LayerEnd ) );
	}

	/// <summary>
	/// Determines whether this instance is active.
	/// </summary>
	/// <returns><c>true</c> if this instance is active; otherwise, <c>false</c>.</returns>
	private bool IsActive() {
		return ( SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == new SceneManager.LayerClose( LayerEnd ) );
	}

	/// <summary>
	/// Shows the screen shot.
	/// </summary>
	/// <param name="_flg">If set to <c>true</c> flg.</param>
	public void ShowScreenShot( bool _flg ) {
		if ( _flg ) {
			//** スクリーンショット **

			//リセット
			if ( screenShotSprite.sprite != null ) {
				Destroy( screenShotSprite.sprite );
			}

			//テクスチャ生成
			if ( screenShotTex == null ) {
				Debug.Log( "tex == null" );
			} else {
				screenShotSprite.sprite = Sprite.Create( screenShotTex, new Rect( 0.0f, 0.0f, screenShotTex.width, screenShotTex.height ), new Vector2( 0.5f, 0.5f ), 1.0f );

				//リサイズ
				float ratio = ImageHeight / screenShotSprite.sprite.rect.height;
				screenShotSprite.transform.localScale = new Vector3( ratio, ratio, 1 );
				texBack.DimensionsX = screenShotSprite.GetComponent<Renderer>().bounds.size.x + 20;
				texBack.DimensionsY = screenShotSprite.GetComponent<Renderer>().bounds.size.y + 20;
			}

			//iPhonXなどへの対応のため
			///圧縮スクリーンサイズでキャプチャしているため、前提として倍率がスクリーンサイズの倍率として
			///等倍になるように計算する
			float scale =1334 * ( screenShotSprite.sprite.rect.height / Screen.height ) / screenShotSprite.sprite.rect.height;
			//ポップアップ演出
			iTween.ScaleFrom( screenShotSprite.gameObject, iTween.Hash(
				iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true,
				iTween.PARAM_LIST.IS_LOCAL, true,
				iTween.PARAM_LIST.X, scale,
				iTween.PARAM_LIST.Y, scale,
				iTween.PARAM_LIST.TIME, 1.0f,
				iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad,
				iTween.PARAM_LIST.DELAY, 1.5f
			)
			);
			iTween.Stop( screenShotSpriteAnchor );
			screenShotSpriteAnchor.transform.SetLocalPosition( 0, ( Screen.height - textureRect.height ) * 0.5f, screenShotSpriteAnchor.transform.localPosition.z );
			iTween.MoveTo( screenShotSpriteAnchor, iTween.Hash(
				iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true,
				iTween.PARAM_LIST.IS_LOCAL, true,
				iTween.PARAM_LIST.Y, 147f,
				iTween.PARAM_LIST.TIME, 1.0f,
				iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad,
				iTween.PARAM_LIST.DELAY, 1.5f
			)
			);

			//ダイアログ
			dialogObject.SetActive( true );

			OpenLayer();

		} else {
			CloseDialog();
		}
	}

	/// <summary>
	/// スクショ画面のはいボタンをクリックした時の処理.
	/// </summary>
	public void ClickScreenShotYesButton() {
		if ( !IsActive() ) return;

		// 演出が終わるまで待つ。
		if ( iTween.Count( screenShotSpriteAnchor.gameObject ) > 0 ) return;

		//リセット
		if ( screenShotSprite.sprite != null ) {
			Destroy( screenShotSprite.sprite );
		}

		//外部にシェア
		shareStr = Define.SHARE_TEXT + Define.URL_ANDROID_STORE;
		SocialConnector.Share( shareStr, "", texturePath );

		//終了
		CloseDialog();
	}

	/// <summary>
	/// スクショ画面のいいえをクリックした時の処理
	/// </summary>
	public void ClickScreenShotNoButton() {
		if ( !IsActive() ) return;

		// 演出が終わるまで待つ。
		if ( iTween.Count( screenShotSpriteAnchor.gameObject ) > 0 ) return;

		//リセット
		if ( screenShotSprite.sprite != null ) {
			Destroy( screenShotSprite.sprite );
		}

		//終了
		CloseDialog();
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	private void CloseDialog() {
		dialogObject.SetActive( false );

		// 保存しない で　スクショ無くなったとき。
		SingletonCustom<SceneManager>.Instance.CloseComplete();
		// ポーズUI表示
		if ( closeDialog != null ) {
			closeDialog();
		}
	}

	// ここで保存したテクスチャを保持しておく
	public void SetTexturePath( string _path ) {
		this.texturePath = _path;
	}

	// UI表示中フラグ
	public bool IsDialogFlg() {
		return dialogObject.activeSelf;
	}
}
