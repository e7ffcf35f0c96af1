/*
 * Runs a paged help dialog: ShowHelp picks the sprite list for a HelpType, registers a close
 * callback with the scene's layer stack, and animates a dimmed background and the dialog into
 * view. Each click advances a page and closes after the last, and page dots jump straight to a
 * page. Closing animates out, then CloseComplete hides the background, tells SceneManager the
 * layer is done and runs the caller's callback. The background's active flag is the open state,
 * and isDialogAnimation blocks input while either tween runs.
 */
using UnityEngine;
using System;


public class Scene_Help : SingletonRuntime<Scene_Help>
{
	public enum HelpType
	{
		ALL = 0,
		PLAY_DESC,
		MODE_DESC,
		SCHOOL_EDIT_MODE,
		END
	}

	[System.Serializable]
	public struct HelpList
	{
		public Sprite[] tex;
	}
	/// <summary>
	/// Indexed by the HelpType value cast to int, so entries must follow the enum order with ALL at
	/// 0.
	/// </summary>
	[SerializeField, Header ("ヘルプ画像リスト")] HelpList[] helpList;
	[SerializeField, Header ("背景")] tk2dSpriteController backGround;
	[SerializeField, Header ("ダイアログ")] GameObject dialog;
	[SerializeField, Header ("ヘルプ")] SpriteRenderer help;
	[SerializeField, Header ("フレーム")] tk2dSlicedSprite frame;
	HelpType helpType = HelpType.ALL;
	/// <summary>
	/// Prefix of the per-type PlayerPrefs key that marks a first-time help as shown, e.g.
	/// PREF_FIRST_HELPPLAY_DESC.
	/// </summary>
	string PREF_FIRST_HELP = "PREF_FIRST_HELP";
	Color colorTemp;
	[SerializeField, Header("ヘルプ開閉時間")] float OPEN_TIME = 0.5f;
	[SerializeField, Header("背景フェードAlpha値")] float FADE_ALPHA = 0.5f;

	[SerializeField,Header("テスト用ヘルプタイプ")] HelpType test = HelpType.ALL;

	/// <summary>
	/// True from the start of an open or close tween until OpenComplete or CloseComplete. Clicks,
	/// page dots and CloseHelp are ignored meanwhile.
	/// </summary>
	bool isDialogAnimation = false;

	int pageNum;
	int nowPageNo;

	HelpType nowhelpType;

	System.Action closeCallBack;

	//レイヤー終了前
	void LayerEnd( SceneManager.LayerCloseType _closeType ){
		CloseHelp();
	}

	//レイヤー開始
	void OpenLayer(){
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack( LayerEnd );
	}

	//アクティブ状態チェック
	bool IsActive(){
		// True when the current layer's close callback is this dialog's LayerEnd.
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
	}

	public void ShowHelp ( HelpType _type, System.Action _closeCallBack = null, bool _firstPlay = false ){
		if ( IsOpen() ){
			Debug.Log( "すでに開いている" );
			return;
		}

		if ( _firstPlay ){
			//初回表示の場合
			if ( PlayerPrefs.GetInt( PREF_FIRST_HELP + _type.ToString(), 0 ) == 1 ){
				Debug.Log( "初回ヘルプ表示ずみ" );
				if ( _closeCallBack != null ){
					_closeCallBack();
				}
				return;
			}

			// The flag is stored before the dialog opens, so the help counts as shown even if it
			// never closes normally.
			PlayerPrefs.SetInt( PREF_FIRST_HELP + _type.ToString(), 1 );
		}

		OpenLayer();

		nowhelpType = helpType = _type;
		closeCallBack = _closeCallBack;

		//ヘルプ開始処理
		SettingHelp( true );

		isDialogAnimation = true;

		iTween.Stop( backGround.gameObject );

		colorTemp = backGround.SpriteColor;
		colorTemp.a = FADE_ALPHA;
		backGround.gameObject.SetActive( true );
		// The background fades in over half of OPEN_TIME while the dialog scales up from zero with
		// an overshooting ease, and OpenComplete then ends the animation lock.
		iTween.ColorTo( backGround.gameObject, iTween.Hash(
											iTween.PARAM_LIST.IGNORE_TIME_SCLAE,	true,
											iTween.PARAM_LIST.COLOR, colorTemp,
											iTween.PARAM_LIST.TIME, OPEN_TIME * 0.5f
		) );

		iTween.Stop( dialog );
		dialog.transform.SetLocalScale( 0, 0 );
		dialog.SetActive( true );
		iTween.ScaleTo( dialog, iTween.Hash(
											iTween.PARAM_LIST.IGNORE_TIME_SCLAE,	true,
											iTween.PARAM_LIST.X, 1.0f,
											iTween.PARAM_LIST.Y, 1.0f,
											iTween.PARAM_LIST.TIME, OPEN_TIME,
											iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack,
											iTween.PARAM_LIST.CALL_END_METHOD_TARGET, gameObject,
											iTween.PARAM_LIST.CALL_END_METHOD, "OpenComplete"
		) );

		// Page dots are shown only for PLAY_DESC.
		if(helpType == HelpType.PLAY_DESC){
			pageDotsObj.SetActive(true);
		}
		else{
			pageDotsObj.SetActive(false);
		}

		Debug.Log( "ヘルプ表示" );
	}

	public void OpenComplete(){
		isDialogAnimation = false;
	}

	public void ClickHelp () {
		if ( !IsOpen() || isDialogAnimation ){
			return;
		}

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

		//ページ数の次のイメージがない場合は処理を終了する
		if ( !SettingHelp( false ) ){
			CloseHelp();
		}
	}

	public void CloseHelp(){
		// The background stays active until CloseComplete, so a second call during the close tween
		// is rejected by isDialogAnimation. A LayerEnd that arrives during the open tween also
		// does nothing.
		if ( !IsOpen() || isDialogAnimation ) {
			return;
		}

		isDialogAnimation = true;

		iTween.Stop( backGround.gameObject );

		colorTemp = backGround.SpriteColor;
		colorTemp.a = 0.0f;
		iTween.ColorTo( backGround.gameObject, iTween.Hash(
											iTween.PARAM_LIST.IGNORE_TIME_SCLAE,	true,
											iTween.PARAM_LIST.COLOR, colorTemp,
											iTween.PARAM_LIST.TIME, OPEN_TIME
		) );

		iTween.Stop( dialog );
		dialog.transform.SetLocalScale( 1, 1 );
		iTween.ScaleTo( dialog, iTween.Hash(
											iTween.PARAM_LIST.IGNORE_TIME_SCLAE,	true,
											iTween.PARAM_LIST.X, 0.0f,
											iTween.PARAM_LIST.Y, 0.0f,
											iTween.PARAM_LIST.TIME, OPEN_TIME,
											iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInBack,
											iTween.PARAM_LIST.CALL_END_METHOD_TARGET, gameObject,
											iTween.PARAM_LIST.CALL_END_METHOD, "CloseComplete"
		) );
	}
	public void CloseComplete(){
		// Hiding the background makes IsOpen false, so ShowHelp can open the dialog again after
		// this point.
		backGround.gameObject.SetActive( false );
		isDialogAnimation = false;
		System.Action callBack = closeCallBack;
		closeCallBack = null;
		//レイヤーを閉じる
		SingletonCustom<SceneManager>.Instance.CloseComplete();
		if ( callBack != null ){
			// The callback runs after the layer is closed and is cleared first so it fires once.
			callBack();
		}
	}

	//開始時はtrueに、終了時はfalse
	bool SettingHelp( bool _init ){
		//開始時の初期化処理
		if ( _init ){
			// Starting always shows the first sprite, so each type needs at least one sprite.
			nowPageNo = 0;
			pageNum = helpList[(int)nowhelpType].tex.Length;
			help.sprite = helpList[(int)nowhelpType].tex[nowPageNo];
		}else{
			nowPageNo++;
			// Going past the end leaves nowPageNo equal to the sprite count. The dialog then
			// closes, and the next ShowHelp resets it.
			if(nowPageNo >= helpList[(int)nowhelpType].tex.Length){
				return false;
			}

			help.sprite = helpList[(int)nowhelpType].tex[nowPageNo];
		}

		//ドットを表示
		for(int i = 0; i < pageDotSprite.Length; i++){
			// The dot matching the page index is tinted pink and the rest white, so dots beyond
			// the sprite count stay white.
			if(nowPageNo == i){
				pageDotSprite[i].color = new Color(1.0f, 0.223f, 0.407f);
			}
			else{
				pageDotSprite[i].color = Color.white;
			}
		}

		//画像キーを見て表示位置を変更する
		if(help.sprite.name.Substring(help.sprite.name.Length - 2, 2) == "01"){
			help.transform.SetLocalPosition(35.0f, -36.0f, 0.0f);
			frame.transform.SetLocalPosition(22.0f, -23.0f, 0.1f);
			frame.dimensions = new Vector2(629.0f, 1046.0f);
		}
		else if(help.sprite.name.Substring(help.sprite.name.Length - 2, 2) == "02"){
			help.transform.SetLocalPosition(34.5f, -38.5f, 0.0f);
			frame.transform.SetLocalPosition(22.0f, -23.0f, 0.1f);
			frame.dimensions = new Vector2(629.0f, 1046.0f);
		}
		else if(help.sprite.name.Substring(help.sprite.name.Length - 2, 2) == "03"){
			help.transform.SetLocalPosition(34.5f, -38.0f, 0.0f);
			frame.transform.SetLocalPosition(22.0f, -23.0f, 0.1f);
			frame.dimensions = new Vector2(629.0f, 1046.0f);
		}
		else if(help.sprite.name.Substring(help.sprite.name.Length - 2, 2) == "04"){
			help.transform.SetLocalPosition(30.0f, -31.5f, 0.0f);
			frame.transform.SetLocalPosition(22.0f, -23.0f, 0.1f);
			frame.dimensions = new Vector2(629.0f, 1046.0f);
		}
		else if(help.sprite.name.Substring(help.sprite.name.Length - 2, 2) == "05"){
			help.transform.SetLocalPosition(22.0f, -54.0f, 0.0f);
			frame.transform.SetLocalPosition(22.0f, -54.0f, 0.1f);
			frame.dimensions = new Vector2(629.0f, 1120.0f);
		}
		else{
			help.transform.SetLocalPosition(35.0f, -36.0f, 0.0f);
			frame.transform.SetLocalPosition(22.0f, -23.0f, 0.1f);
			frame.dimensions = new Vector2(629.0f, 1046.0f);
		}
		
		return true;
	}

	public bool IsOpen(){
		return backGround.gameObject.activeSelf;
	}

	[SerializeField, Header("ページ目次オブジェクト")] GameObject pageDotsObj = null;
	[SerializeField, Header("ページ目次画像")] SpriteRenderer[] pageDotSprite = null;

	//ページ目次押したとき
	public void ClickPageDot(int _no){
		if ( !IsOpen() || isDialogAnimation ){
			return;
		}

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

		ShowDirectPage(_no);
	}

	/// <summary>
	/// Unlike SettingHelp, this makes no bounds check, so _no must be a valid page index for the
	/// current type.
	/// </summary>
	void ShowDirectPage(int _no){
		nowPageNo = _no;
		pageNum = helpList[(int)nowhelpType].tex.Length;
		help.sprite = helpList[(int)nowhelpType].tex[nowPageNo];

		//ドットを表示
		for(int i = 0; i < pageDotSprite.Length; i++){
			if(nowPageNo == i){
				pageDotSprite[i].color = new Color(1.0f, 0.223f, 0.407f);
			}
			else{
				pageDotSprite[i].color = Color.white;
			}
		}

		//画像キーを見て表示位置を変更する
		if(help.sprite.name.Substring(help.sprite.name.Length - 2, 2) == "01"){
			help.transform.SetLocalPosition(35.0f, -36.0f, 0.0f);
			frame.transform.SetLocalPosition(22.0f, -23.0f, 0.1f);
			frame.dimensions = new Vector2(629.0f, 1046.0f);
		}
		else if(help.sprite.name.Substring(help.sprite.name.Length - 2, 2) == "02"){
			help.transform.SetLocalPosition(34.5f, -38.5f, 0.0f);
			frame.transform.SetLocalPosition(22.0f, -23.0f, 0.1f);
			frame.dimensions = new Vector2(629.0f, 1046.0f);
		}
		else if(help.sprite.name.Substring(help.sprite.name.Length - 2, 2) == "03"){
			help.transform.SetLocalPosition(34.5f, -38.0f, 0.0f);
			frame.transform.SetLocalPosition(22.0f, -23.0f, 0.1f);
			frame.dimensions = new Vector2(629.0f, 1046.0f);
		}
		else if(help.sprite.name.Substring(help.sprite.name.Length - 2, 2) == "04"){
			help.transform.SetLocalPosition(30.0f, -31.5f, 0.0f);
			frame.transform.SetLocalPosition(22.0f, -23.0f, 0.1f);
			frame.dimensions = new Vector2(629.0f, 1046.0f);
		}
		else if(help.sprite.name.Substring(help.sprite.name.Length - 2, 2) == "05"){
			help.transform.SetLocalPosition(31.0f, -32.5f, 0.0f);
			frame.transform.SetLocalPosition(22.0f, -23.0f, 0.1f);
			frame.dimensions = new Vector2(629.0f, 1046.0f);
		}
		else if(help.sprite.name.Substring(help.sprite.name.Length - 2, 2) == "06"){
			help.transform.SetLocalPosition(22.0f, -54.0f, 0.0f);
			frame.transform.SetLocalPosition(22.0f, -54.0f, 0.1f);
			frame.dimensions = new Vector2(629.0f, 1120.0f);
		}
		else{
			help.transform.SetLocalPosition(35.0f, -36.0f, 0.0f);
			frame.transform.SetLocalPosition(22.0f, -23.0f, 0.1f);
			frame.dimensions = new Vector2(629.0f, 1046.0f);
		}

		return;
	}
}
