/*
 * Keeps one shared ad controller for the game. Awake picks the per-platform IDs. Start, if the
 * network was reachable, starts the iMobile, maio, Tapjoy and AppLovin MAX SDKs, and the game's
 * requests are then routed to them. Banners go to the MAX bottom banner or an iMobile rectangle,
 * interstitials go to iMobile or a count-throttled MAX interstitial, native slots go to
 * NativeAdManager objects filled with house ads or replaced by a rectangle, and rewarded video
 * tries MAX, then maio, then Tapjoy behind a cooldown kept in PlayerPrefs. SDK callbacks write
 * back into shared state: the stored video callback, the maio skip flag, the Tapjoy connection and
 * transfer flags, and per-slot native load flags. ShowBanner, ShowInterstitial, ShowFullScreen and
 * PlayVideoAds first check IsAdActive, which stays false unless Start finished its setup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TapjoyUnity;
using UnityEngine;

/// <summary>
/// 広告を管理するマネージャー
/// </summary>
public class AdManager : MonoBehaviour
{
	/// <summary>
	/// The publisher ID is passed with the media ID to both iMobile register calls in Start. The
	/// private IM_ IDs below are filled by SetID from the _ANDROID or _iOS Inspector fields, so
	/// they are null until Awake has run, and every iMobile call reads them.
	/// </summary>
	public string IM_PUBLISHER_ID = "YOUR_IMOBILE_PUBLISHER_ID";
	/// <summary>
	/// 広告識別用ID メディアID
	/// </summary>
	private string IM_MEDIA_ID;
	/// <summary>
	/// 広告識別用ID インタースティシャル
	/// </summary>
	private string IM_INTERSTITIAL_ID_0;
	/// <summary>
	/// 広告識別用ID インタースティシャル
	/// </summary>
	private string IM_INTERSTITIAL_ID_1;
	/// <summary>
	/// 広告識別用ID フルスクリーンインタースティシャル
	/// </summary>
	private string IM_FULLSCREEN_ID_0;
	/// <summary>
	/// 広告識別用ID フルスクリーンインタースティシャル
	/// </summary>
	private string IM_FULLSCREEN_ID_1;
	/// <summary>
	/// 広告識別用ID バナー
	/// </summary>
	private string IM_BANNER_TOP_ID;
	/// <summary>
	/// 広告識別用ID バナー
	/// </summary>
	private string IM_BANNER_BOTTOM_ID;
	/// <summary>
	/// バナー配置位置
	/// </summary>
	private int IM_BANNER_POS_H_TOP;
	/// <summary>
	/// バナー配置位置
	/// </summary>
	private int IM_BANNER_POS_H_BOTTOM;
	/// <summary>
	/// 広告識別用ID 動的バナー
	/// </summary>
	private string IM_RECTANGLE_ID;
	/// <summary>
	/// 広告識別用ID テキストポップアップ
	/// </summary>
	private string IM_TEXTPOPUP_ID;
	/// <summary>
	/// 広告識別用ID ネイティブ広告
	/// </summary>
	private string IM_NATIVE_ID_0;
	/// <summary>
	/// 広告識別用ID ネイティブ広告
	/// </summary>
	private string IM_NATIVE_ID_1;
	/// <summary>
	/// 広告識別用ID ネイティブ広告
	/// </summary>
	private string IM_NATIVE_ID_2;

	// Android
	/// <summary>
	/// 広告識別用ID メディアID
	/// </summary>
	public string IM_MEDIA_ID_ANDROID;
	/// <summary>
	/// 広告識別用ID インタースティシャル
	/// </summary>
	public string IM_INTERSTITIAL_ID_0_ANDROID;
	/// <summary>
	/// 広告識別用ID インタースティシャル
	/// </summary>
	public string IM_INTERSTITIAL_ID_1_ANDROID;
	/// <summary>
	/// 広告識別用ID フルスクリーンインタースティシャル
	/// </summary>
	public string IM_FULLSCREEN_ID_0_ANDROID;
	/// <summary>
	/// 広告識別用ID フルスクリーンインタースティシャル
	/// </summary>
	public string IM_FULLSCREEN_ID_1_ANDROID;
	/// <summary>
	/// 広告識別用ID バナー
	/// </summary>
	public string IM_BANNER_TOP_ID_ANDROID;
	/// <summary>
	/// 広告識別用ID バナー
	/// </summary>
	public string IM_BANNER_BOTTOM_ID_ANDROID;
	/// <summary>
	/// バナー配置位置
	/// </summary>
	public int IM_BANNER_POS_H_TOP_ANDROID;
	/// <summary>
	/// バナー配置位置
	/// </summary>
	public int IM_BANNER_POS_H_BOTTOM_ANDROID;
	/// <summary>
	/// 広告識別用ID 動的バナー
	/// </summary>
	public string IM_RECTANGLE_ID_ANDROID;
	/// <summary>
	/// 広告識別用ID テキストポップアップ
	/// </summary>
	public string IM_TEXTPOPUP_ID_ANDROID;
	/// <summary>
	/// 広告識別用IDネイティブ広告
	/// </summary>
	public string IM_NATIVE_ID_0_ANDROID;
	/// <summary>
	/// 広告識別用ID ネイティブ広告
	/// </summary>
	public string IM_NATIVE_ID_1_ANDROID;
	/// <summary>
	/// 広告識別用ID ネイティブ広告
	/// </summary>
	public string IM_NATIVE_ID_2_ANDROID;

	// iOS
	/// <summary>
	/// 広告識別用ID メディアID
	/// </summary>
	public string IM_MEDIA_ID_iOS;
	/// <summary>
	/// 広告識別用ID インタースティシャル
	/// </summary>
	public string IM_INTERSTITIAL_ID_0_iOS;
	/// <summary>
	/// 広告識別用ID インタースティシャル
	/// </summary>
	public string IM_INTERSTITIAL_ID_1_iOS;
	/// <summary>
	/// 広告識別用ID フルスクリーンインタースティシャル
	/// </summary>
	public string IM_FULLSCREEN_ID_0_iOS;
	/// <summary>
	/// 広告識別用ID フルスクリーンインタースティシャル
	/// </summary>
	public string IM_FULLSCREEN_ID_1_iOS;
	/// <summary>
	/// 広告識別用ID バナー
	/// </summary>
	public string IM_BANNER_TOP_ID_iOS;
	/// <summary>
	/// 広告識別用ID バナー
	/// </summary>
	public string IM_BANNER_BOTTOM_ID_iOS;
	/// <summary>
	/// バナー配置位置
	/// </summary>
	public int IM_BANNER_POS_H_TOP_iOS;
	/// <summary>
	/// バナー配置位置
	/// </summary>
	public int IM_BANNER_POS_H_BOTTOM_iOS;
	/// <summary>
	/// 広告識別用ID 動的バナー
	/// </summary>
	public string IM_RECTANGLE_ID_iOS;
	/// <summary>
	/// 広告識別用ID テキストポップアップ
	/// </summary>
	public string IM_TEXTPOPUP_ID_iOS;
	/// <summary>
	/// 広告識別用IDネイティブ広告
	/// </summary>
	public string IM_NATIVE_ID_0_iOS;
	/// <summary>
	/// 広告識別用IDネイティブ広告
	/// </summary>
	public string IM_NATIVE_ID_1_iOS;
	/// <summary>
	/// 広告識別用IDネイティブ広告
	/// </summary>
	public string IM_NATIVE_ID_2_iOS;

	/// <summary>
	/// 動的バナー用のバナーID
	/// </summary>
	int imRectangleViewId = 0;

	/// <summary>
	/// 動的バナーが初期化しているか
	/// </summary>
	bool isInitImRectangle = false;

	/// <summary>
	/// アイモバイルのバナー表示フラグ
	/// </summary>
	bool imShowBanner = false;

	/// <summary>
	/// テキストポップアップ表示フラグ
	/// </summary>
	bool isShowTextPopUp = false;

	// iMobileネイティブ広告のID	
	IMobileNativeAdObject mCurrentResultNativeAdDataForGameObject;

	/// <summary>
	/// 広告有効範囲フラグ
	/// </summary>
	bool isAdInit = false;

	/// <summary>
	/// ネイティブ広告が初期化しているかのパラメータ
	/// </summary>
	[Serializable]
	public struct NATIVE_AD_PARAM
	{
		/// <summary>
		/// The NativeAdManager component owns this slot's UI parts (texture, title, description,
		/// button) and its Show, IsShow, LoadStart and SetNativeObjActive calls.
		/// </summary>
		public NativeAdManager adObj;//広告管理オブジェクト
		/// <summary>
		/// Set to true by the matching OnImNativeAdLoaded handler once a non-null ad arrives.
		/// IsLoadNativeAd returns it, and imobileSdkAdsSpotDidFail only retries slots where it is
		/// still false.
		/// </summary>
		public bool isAdInit;//広告初期化フラグ
		/// <summary>
		/// Holds the first element of the last array delivered to this slot's load handler, stored
		/// even when that element is null.
		/// </summary>
		public IMobileNativeAdObject adData;//広告情報
		/// <summary>
		/// Handed to getNativeAdData when imobileSdkAdsSpotDidFail retries this slot after a failed
		/// spot.
		/// </summary>
		public Action<IMobileNativeAdObject[]> imAdCallBack;
		public bool isAdRequest;//広告リクエスト中フラグ
	}
	/// <summary>
	/// Slots 0, 1 and 2 are chosen by the same number in ShowNativeAd, IsShowNativeAd and
	/// IsLoadNativeAd. Any number outside that range shows nothing or returns false.
	/// </summary>
	public NATIVE_AD_PARAM imNativeAdParam_0;
	public NATIVE_AD_PARAM imNativeAdParam_1;
	public NATIVE_AD_PARAM imNativeAdParam_2;

	/// <summary>
	/// バナーの表示位置
	/// </summary>
	public enum BANNER_POS
	{
		BOTTOM = 0,
		MIDDLE = 1,
		/// <summary>
		/// TOP takes the next implicit value, 2. ShowBanner sends only BOTTOM to the MAX banner,
		/// while ShowRectangle maps MIDDLE to the top position.
		/// </summary>
		TOP,
	}

	// I/Oバナーを初期化しているか
	bool isBannerTopInit = false;
	bool isBannerBottomInit = false;

	//---------------------------------------------------------------

	/// <summary>
	/// 動画視聴で得られるポイント
	/// </summary>
	public const int POINT_VIDEO_AD = 100;

	/// <summary>
	/// フルスクリーン広告の表示位置
	/// </summary>
	public static class PLACEMENT
	{
		public const int HOME = 0;
	}

	/// <summary>
	/// ネイティブ広告の表示位置
	/// </summary>
	public static class NativeAdPos
	{
		public const int SCHOOL_EDIT_SELECT = 0;
	}

	private int imBannerViewIdTop = 1;//最初の初期化で1になる
	private int imBannerViewIdBottom = 1;//最初の初期化で1になる

	/// <summary>
	/// Maps the index values 0, 1 and 2 to LEFT, CENTER and RIGHT horizontal alignment.
	/// </summary>
	private IMobileSdkAdsUnityPlugin.AdAlignPosition[] IM_VIEW_POS_H = { IMobileSdkAdsUnityPlugin.AdAlignPosition.LEFT, IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER, IMobileSdkAdsUnityPlugin.AdAlignPosition.RIGHT };

	/// <summary>
	/// PlayerPrefs key for the cooldown flag. It is 1 after a successful video and is reset to 0
	/// once the cooldown has passed. A missing key reads as 0, so a fresh install can watch at
	/// once.
	/// </summary>
	private string VIDEO_AD_FLG = "MOVIE_AD_FLG";

	/// <summary>
	/// PlayerPrefs key holding the success time as DateTime.ToBinary text. IsCanPlayElapsedTime
	/// parses it back with Convert.ToInt64 and DateTime.FromBinary.
	/// </summary>
	private string VIDEO_AD_SAVE_TIME = "MOVIE_AD_SAVE_TIME";

	/// <summary>
	/// Cooldown in seconds between successful rewarded videos, compared against the elapsed
	/// TotalSeconds.
	/// </summary>
	private double VIDEO_TIME_SPAN = 60.0;

	/// <summary>
	/// Receives true when the viewer earned the reward, and false when the video was skipped or
	/// failed.
	/// </summary>
	public delegate void CompleteVideoAdCallBack(bool _success);

	// マネージャーの参照を置いておくための静的なフィールド
	private static AdManager instance;

	// シングルトンのように扱えるようにするための参照プロパティ
	public static AdManager Instance
	{
		get
		{
			// Set by the first AdManager to run Awake and null before that. Later duplicates never
			// replace it.
			return instance;
		}
	}

	/// <summary>
	/// 広告の報酬コールバックメソッドを登録
	/// 外部でインスタンス化させる
	/// </summary>
	private CompleteVideoAdCallBack completeVideoAdCallBack;

	//----------------------------------------
	// MAIO
	//----------------------------------------
	/// <summary>
	/// 広告識別用ID メディアID
	/// </summary>
	private string MAIO_ID;
	/// <summary>
	/// SetID copies the platform's value into MAIO_ID, which Start passes to Maio.Start.
	/// </summary>
	public string MAIO_ID_ANDROID;
	public string MAIO_ID_iOS;
	/// <summary>
	/// 広告識別用ID ゾーンID
	/// </summary>
	private string MAIO_ZONE_ID;
	/// <summary>
	/// SetID copies the platform's value into MAIO_ZONE_ID, the zone used by Maio.CanShow and
	/// Maio.Show.
	/// </summary>
	public string MAIO_ZONE_ID_ANDROID;
	public string MAIO_ZONE_ID_iOS;

	public bool MAIO_TEST_MODE = false;

	//----------------------------------------
	// UnityAds
	//----------------------------------------
	/// <summary>
	/// 広告識別用ID ID
	/// </summary>
	public string UNITYADS_ID_ANDROID;
	public string UNITYADS_ID_IOS;

	//----------------------------------------
	// TAPJOY
	//----------------------------------------
	private bool tapjoyConnected = false;

	/// <summary>
	/// テイジョイオファーウォール
	/// </summary>
	private TJPlacement tapjoyOfferWall = null;
	/// <summary>
	/// The same name both creates the offerwall placement and recognises it in the placement
	/// callbacks, so the two must stay equal.
	/// </summary>
	private string TAPJOY_OFFERWALL_PLACEMENT_NAME = "OfferWall";

	// Applovin

	public AppQuitDialog appQuitDialog;

	// Interstitial Ad

	public string MAX_INTERSTITIAL_UNIT_ID;
	/// <summary>
	/// SetID copies the platform pair into the unsuffixed field, which every MaxSdkAndroid call
	/// reads. The unsuffixed field is public, so any Inspector value in it is overwritten in Awake.
	/// </summary>
	public string MAX_INTERSTITIAL_UNIT_ID_ANDROID;
	public string MAX_INTERSTITIAL_UNIT_ID_IOS;

	public string MAX_REWARDED_UNIT_ID;
	public string MAX_REWARDED_UNIT_ID_ANDROID;
	public string MAX_REWARDED_UNIT_ID_IOS;

	public string MAX_BANNER_UNIT_ID;
	public string MAX_BANNER_UNIT_ID_ANDROID;
	public string MAX_BANNER_UNIT_ID_IOS;

	/// <summary>
	/// いずれかのモードをプレイしたことがあるかどうか
	/// </summary>
	private bool isPlayedAnyMode = false;
	/// <summary>
	/// Gates ShowInterstitial and ShowFullScreen: until this is set to true, both return without
	/// showing anything. The setter logs only on a true value.
	/// </summary>
	public bool IsPlayedAnyMode { get => isPlayedAnyMode; set { isPlayedAnyMode = value; if (value) { Debug.Log("いずれかのモードプレイ"); } } }

	/// <summary>
	/// Guards ShowImRectangle and HideImRectangle so each runs once per change of visibility. This
	/// keeps the bottom banner's hide and restore in pairs.
	/// </summary>
	private bool ShowImRectangleFlg = false;

	/// <summary>
	/// Reset in OnMaioStartAd, set from the skipped argument in OnMaioFinishedAd, and read in
	/// OnMaioClosedAd to decide the reward.
	/// </summary>
	private bool isSkip = false;
	public delegate void TapjoyCallMethod(int _point);
	/// <summary>
	/// Callback for the pending balance request. It is cleared after a positive balance has been
	/// handled.
	/// </summary>
	private TapjoyCallMethod tapjoyCallMethod = null;
	/// <summary>
	/// True from a positive balance response until HandleSpendCurrencyResponse runs. While it is
	/// true, GetRewardPoint does not start another balance request.
	/// </summary>
	private bool taojoyRewardPointRequestWait = false;

	/// <summary>
	/// ネットワークに接続可能かどうかのフラグ
	/// </summary>
	private bool IsCanNetwork = true;

	/// <summary>
	/// SetID runs first so the per-platform IDs are in place before Start registers the SDKs.
	/// Reachability is sampled only here. If it is NotReachable now, IsCanNetwork stays false,
	/// Start skips all SDK setup, and IsAdActive returns false for the object's whole life.
	/// </summary>
	void Awake()
	{
		// 各種広告IDの設定
		SetID();

		// Logs the current reachability kind; exactly one of the three enum values matches.
		if (Application.internetReachability == NetworkReachability.NotReachable) Debug.Log("ネットワークには到達不可");
		if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) Debug.Log("キャリアデータネットワーク経由で到達可能");
		if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) Debug.Log("Wifiまたはケーブル経由で到達可能");

		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			IsCanNetwork = false;
		}

		// 広告
		if (instance == null)
		{
			// The first instance becomes the shared one and survives scene loads. A later
			// AdManager destroys its own GameObject, and the guard in OnDestroy keeps that copy
			// from unsubscribing the shared instance's static handlers.
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if (instance != this)
		{
			// すでに存在している場合は自身を破棄する
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// 各種広告IDの設定
	/// </summary>
	private void SetID()
	{
		// Android takes the _ANDROID values. Any other platform, including the editor, takes the
		// iOS set.
		if (Application.platform == RuntimePlatform.Android)
		{
			IM_MEDIA_ID = IM_MEDIA_ID_ANDROID;
			IM_INTERSTITIAL_ID_0 = IM_INTERSTITIAL_ID_0_ANDROID;
			IM_INTERSTITIAL_ID_1 = IM_INTERSTITIAL_ID_1_ANDROID;
			IM_FULLSCREEN_ID_0 = IM_FULLSCREEN_ID_0_ANDROID;
			IM_FULLSCREEN_ID_1 = IM_FULLSCREEN_ID_1_ANDROID;
			IM_BANNER_TOP_ID = IM_BANNER_TOP_ID_ANDROID;
			IM_BANNER_BOTTOM_ID = IM_BANNER_BOTTOM_ID_ANDROID;
			IM_BANNER_POS_H_TOP = IM_BANNER_POS_H_TOP_ANDROID;
			IM_BANNER_POS_H_BOTTOM = IM_BANNER_POS_H_BOTTOM_ANDROID;
			IM_RECTANGLE_ID = IM_RECTANGLE_ID_ANDROID;
			IM_TEXTPOPUP_ID = IM_TEXTPOPUP_ID_ANDROID;
			IM_NATIVE_ID_0 = IM_NATIVE_ID_0_ANDROID;
			IM_NATIVE_ID_1 = IM_NATIVE_ID_1_ANDROID;
			IM_NATIVE_ID_2 = IM_NATIVE_ID_2_ANDROID;

			MAIO_ID = MAIO_ID_ANDROID;
			MAIO_ZONE_ID = MAIO_ZONE_ID_ANDROID;

			MAX_INTERSTITIAL_UNIT_ID = MAX_INTERSTITIAL_UNIT_ID_ANDROID;
			MAX_REWARDED_UNIT_ID = MAX_REWARDED_UNIT_ID_ANDROID;
			MAX_BANNER_UNIT_ID = MAX_BANNER_UNIT_ID_ANDROID;
		}
		else
		{
			IM_MEDIA_ID = IM_MEDIA_ID_iOS;
			IM_INTERSTITIAL_ID_0 = IM_INTERSTITIAL_ID_0_iOS;
			IM_INTERSTITIAL_ID_1 = IM_INTERSTITIAL_ID_1_iOS;
			IM_FULLSCREEN_ID_0 = IM_FULLSCREEN_ID_0_iOS;
			IM_FULLSCREEN_ID_1 = IM_FULLSCREEN_ID_1_iOS;
			IM_BANNER_TOP_ID = IM_BANNER_TOP_ID_iOS;
			IM_BANNER_BOTTOM_ID = IM_BANNER_BOTTOM_ID_iOS;
			IM_BANNER_POS_H_TOP = IM_BANNER_POS_H_TOP_iOS;
			IM_BANNER_POS_H_BOTTOM = IM_BANNER_POS_H_BOTTOM_iOS;
			IM_RECTANGLE_ID = IM_RECTANGLE_ID_iOS;
			IM_TEXTPOPUP_ID = IM_TEXTPOPUP_ID_iOS;
			IM_NATIVE_ID_0 = IM_NATIVE_ID_0_iOS;
			IM_NATIVE_ID_1 = IM_NATIVE_ID_1_iOS;
			IM_NATIVE_ID_2 = IM_NATIVE_ID_2_iOS;

			MAIO_ID = MAIO_ID_iOS;
			MAIO_ZONE_ID = MAIO_ZONE_ID_iOS;

			MAX_INTERSTITIAL_UNIT_ID = MAX_INTERSTITIAL_UNIT_ID_IOS;
			MAX_REWARDED_UNIT_ID = MAX_REWARDED_UNIT_ID_IOS;
			MAX_BANNER_UNIT_ID = MAX_BANNER_UNIT_ID_IOS;
		}
	}


	// Use this for initialization
	void Start()
	{
		// All SDK setup depends on the reachability sampled in Awake, and isAdInit becomes true
		// only at the end of this block.
		if (IsCanNetwork)
		{
			//----------------------------------------
			// アイモバイル
			//----------------------------------------
			//アイモバイルの初回認証時に必要とするメソッド
			IMobileSdkAdsUnityPlugin.registerInline(IM_PUBLISHER_ID, IM_MEDIA_ID, IM_RECTANGLE_ID);
			// The text popup spot is registered as full screen and the rectangle spot as inline.
			// Both spots are started below so they begin loading before they are shown.
			IMobileSdkAdsUnityPlugin.registerFullScreen(IM_PUBLISHER_ID, IM_MEDIA_ID, IM_TEXTPOPUP_ID);

			// スポットのコールバック先の登録
			// コールバックメソッドを使用しない場合は、当メソッドは通る必要ないです。
			IMobileSdkAdsUnityPlugin.addObserver(this.gameObject.name);

			//使用する動的広告の読み込み開始
			IMobileSdkAdsUnityPlugin.start(IM_RECTANGLE_ID);
			IMobileSdkAdsUnityPlugin.start(IM_TEXTPOPUP_ID);

			//----------------------------------------
			// maio
			//----------------------------------------
			Maio.OnInitialized += OnMaioInitialized;
			// The handlers are attached before Maio.Start so the start and availability events
			// reach them. OnDestroy removes the same seven handlers.
			Maio.OnChangedCanShow += OnMaioChangedCanShow;
			Maio.OnStartAd += OnMaioStartAd;
			Maio.OnFinishedAd += OnMaioFinishedAd;
			Maio.OnClickedAd += OnMaioClickedAd;
			Maio.OnClosedAd += OnMaioClosedAd;
			Maio.OnFailed += OnMaioFailedAd;

			// Starts maio with the media ID chosen by SetID.
			Maio.Start(MAIO_ID);

			//----------------------------------------
			// Tapjoy
			//----------------------------------------
			Tapjoy.OnConnectSuccess += HandleConnectSuccess;
			// These handlers drive the offerwall and the point transfer. A connect success creates
			// the placement, a dismissal re-requests it, and the balance and spend responses
			// complete GetRewardPoint. HandleConnectFailure calls Tapjoy.Connect again on each
			// failure.
			Tapjoy.OnConnectFailure += HandleConnectFailure;
			TJPlacement.OnRequestSuccess += HandlePlacementRequestSuccess;
			TJPlacement.OnRequestFailure += HandlePlacementRequestFailure;
			TJPlacement.OnContentReady += HandlePlacementContentReady;
			TJPlacement.OnContentShow += HandlePlacementContentShow;
			TJPlacement.OnContentDismiss += HandlePlacementContentDismiss;
			TJPlacement.OnPurchaseRequest += HandleOnPurchaseRequest;
			TJPlacement.OnRewardRequest += HandleOnRewardRequest;
			Tapjoy.OnAwardCurrencyResponse += HandleAwardCurrencyResponse;
			Tapjoy.OnAwardCurrencyResponseFailure += HandleAwardCurrencyResponseFailure;
			Tapjoy.OnSpendCurrencyResponse += HandleSpendCurrencyResponse;
			Tapjoy.OnSpendCurrencyResponseFailure += HandleSpendCurrencyResponseFailure;
			Tapjoy.OnGetCurrencyBalanceResponse += HandleGetCurrencyBalanceResponse;
			Tapjoy.OnGetCurrencyBalanceResponseFailure += HandleGetCurrencyBalanceResponseFailure;
			Tapjoy.OnEarnedCurrency += HandleEarnedCurrency;
			Tapjoy.OnVideoStart += HandleVideoStart;
			Tapjoy.OnVideoError += HandleVideoError;
			Tapjoy.OnVideoComplete += HandleVideoComplete;

			//----------------------------------------
			// Applovinに変更
			//----------------------------------------
			MaxSdkCallbacks.OnSdkInitializedEvent += (MaxSdkBase.SdkConfiguration sdkConfiguration) => {
				// AppLovin SDK is initialized
				Debug.Log("OnMaxSdkInitializedEvent");
			};

			// The SDK key is set before InitializeSdk. The interstitial, rewarded and banner setup
			// that follows then subscribes its callbacks and starts loading.
			MaxSdkAndroid.SetSdkKey("YOUR_APPLOVIN_SDK_KEY");
			MaxSdkAndroid.InitializeSdk();

			// Interstitial Ad
			InitializeMaxInterstitialAds();
			InitializeMaxRewardedAds();

			// banner
			InitializeMaxBannerAds();

			// 初期化完了フラグ
			isAdInit = true;
		}
	}

	/// <summary>
	/// ゲームオブジェクトが破棄されるときに登録削除する
	/// </summary>
	void OnDestroy()
	{
		// Only the shared instance that completed Start unsubscribes. A destroyed duplicate, or an
		// instance that never initialised, leaves the static SDK events alone.
		if (instance != this || !isAdInit)
		{
			return;
		}

		//-----------------------------
		// Tapjoy
		//-----------------------------
		Tapjoy.OnConnectSuccess -= HandleConnectSuccess;
		Tapjoy.OnConnectFailure -= HandleConnectFailure;
		TJPlacement.OnRequestSuccess -= HandlePlacementRequestSuccess;
		TJPlacement.OnRequestFailure -= HandlePlacementRequestFailure;
		TJPlacement.OnContentReady -= HandlePlacementContentReady;
		TJPlacement.OnContentShow -= HandlePlacementContentShow;
		TJPlacement.OnContentDismiss -= HandlePlacementContentDismiss;
		TJPlacement.OnPurchaseRequest -= HandleOnPurchaseRequest;
		TJPlacement.OnRewardRequest -= HandleOnRewardRequest;
		Tapjoy.OnAwardCurrencyResponse -= HandleAwardCurrencyResponse;
		Tapjoy.OnAwardCurrencyResponseFailure -= HandleAwardCurrencyResponseFailure;
		Tapjoy.OnSpendCurrencyResponse -= HandleSpendCurrencyResponse;
		Tapjoy.OnSpendCurrencyResponseFailure -= HandleSpendCurrencyResponseFailure;
		Tapjoy.OnGetCurrencyBalanceResponse -= HandleGetCurrencyBalanceResponse;
		Tapjoy.OnGetCurrencyBalanceResponseFailure -= HandleGetCurrencyBalanceResponseFailure;
		Tapjoy.OnEarnedCurrency -= HandleEarnedCurrency;
		Tapjoy.OnVideoStart -= HandleVideoStart;
		Tapjoy.OnVideoError -= HandleVideoError;
		Tapjoy.OnVideoComplete -= HandleVideoComplete;

		//-----------------------------
		// MAIO
		//-----------------------------
		Maio.OnInitialized -= OnMaioInitialized;
		Maio.OnChangedCanShow -= OnMaioChangedCanShow;
		Maio.OnStartAd -= OnMaioStartAd;
		Maio.OnFinishedAd -= OnMaioFinishedAd;
		Maio.OnClickedAd -= OnMaioClickedAd;
		Maio.OnClosedAd -= OnMaioClosedAd;
		Maio.OnFailed -= OnMaioFailedAd;
	}

	//-----------------------------------------------------
	//-----------------------------------------------------
	// バナー
	//-----------------------------------------------------

	/// <summary>
	/// バナー広告を表示
	/// </summary>
	public void ShowBanner(BANNER_POS _pos = BANNER_POS.BOTTOM, bool isReShow = true)
	{
		// MIDDLE and TOP go to ShowImBanner. BOTTOM controls the MAX banner: isReShow true shows
		// it and false hides it. ShowImRectangle and HideImRectangle use these two forms to swap
		// the bottom banner out while a rectangle is up.
		if (!IsAdActive())
		{
			return;
		}

		if (_pos != BANNER_POS.BOTTOM)
		{
			ShowImBanner(_pos, isReShow);
		}
		else
		{
			if (isReShow)
			{
				ShowMaxBanner();
			}
			else
			{
				HideMaxBanner();
			}
		}
	}

	//-----------------------------------------------------
	//-----------------------------------------------------
	// フルスクリーン
	//-----------------------------------------------------

	/// <summary>
	/// インタースティシャル広告を表示
	/// </summary>
	public void ShowInterstitial(int _no)
	{
		if (!IsAdActive())
		{
			return;
		}

		// No interstitial shows before IsPlayedAnyMode has been set to true.
		if (!IsPlayedAnyMode)
		{
			return;
		}

		ShowImInterstitial(_no);
	}

	/// <summary>
	/// フルスクリーン広告を表示
	/// </summary>
	public void ShowFullScreen(int _no = 0)
	{
		if (!IsAdActive())
		{
			return;
		}

		if (!IsPlayedAnyMode)
		{
			return;
		}

		// Goes to the MAX interstitial, which adds its own throttle of one show per six calls.
		ShowMaxInterstitial();
	}

	//-----------------------------------------------------
	//-----------------------------------------------------
	// アイモバイル
	//-----------------------------------------------------

	/// <summary>
	/// iMobileのインタースティシャルを表示
	/// </summary>
	/// <param name="_no">広告番号(0,1)</param>
	public void ShowImInterstitial(int _no = 0)
	{
		if (!IsAdActive())
		{
			return;
		}

		// 1 selects the second spot; 0 and any other value fall back to the first.
		switch (_no)
		{
			case 0:
				IMobileSdkAdsUnityPlugin.show(IM_INTERSTITIAL_ID_0);
				break;
			case 1:
				IMobileSdkAdsUnityPlugin.show(IM_INTERSTITIAL_ID_1);
				break;
			default:
				IMobileSdkAdsUnityPlugin.show(IM_INTERSTITIAL_ID_0);
				break;
		}
	}
	/// <summary>
	/// iMobileのフルスクリーンを表示
	/// </summary>
	public void ShowImFullScreen(int _no = 0)
	{
		if (!IsAdActive())
		{
			return;
		}

		// As for interstitials, 1 selects the second spot and every other value uses the first.
		switch (_no)
		{
			case 0:
				IMobileSdkAdsUnityPlugin.show(IM_FULLSCREEN_ID_0);
				break;
			case 1:
				IMobileSdkAdsUnityPlugin.show(IM_FULLSCREEN_ID_1);
				break;
			default:
				IMobileSdkAdsUnityPlugin.show(IM_FULLSCREEN_ID_0);
				break;
		}
	}

	/// <summary>
	/// iMobile広告バナーを表示
	/// </summary>
	/// <param name="_pos">表示位置(上,中,下)</param>
	public void ShowImBanner(BANNER_POS _pos, bool _show = true)
	{
	}

	/// <summary>
	/// 指定時間遅らせて実行
	/// </summary>
	public IEnumerator _ShowImBanner(BANNER_POS _pos, bool _show = true)
	{
		// Must be started with StartCoroutine. It waits one second of scaled time before calling
		// ShowImBanner, so it never resumes while Time.timeScale is 0.
		yield return new WaitForSeconds(1.0f);

		ShowImBanner(_pos, _show);
	}

	/// <summary>
	/// iMobileのテキストポップアップを表示
	/// </summary>
	public void ShowiMobileTextPopUp()
	{
		if (!IsAdActive())
		{
			return;
		}

		isShowTextPopUp = true;
	}

	/// <summary>
	/// iMobileの動的バナー広告を表示
	/// </summary>
	public void ShowRectangle(bool _show, BANNER_POS _pos = BANNER_POS.TOP)
	{
		if (!IsAdActive())
		{
			return;
		}

		// MIDDLE maps to the top vertical position, like TOP. A false _show hides the rectangle
		// whatever _pos is.
		if (_show)
		{
			if (_pos == BANNER_POS.TOP)
			{
				ShowImRectangle(IMobileSdkAdsUnityPlugin.AdValignPosition.TOP);
			}
			else if (_pos == BANNER_POS.BOTTOM)
			{
				ShowImRectangle(IMobileSdkAdsUnityPlugin.AdValignPosition.BOTTOM);
			}
			else
			{
				ShowImRectangle(IMobileSdkAdsUnityPlugin.AdValignPosition.TOP);
			}
		}
		else
		{
			HideImRectangle();
		}
	}

	/// <summary>
	/// アイモバイルの矩形広告を表示
	/// </summary>
	private void ShowImRectangle(IMobileSdkAdsUnityPlugin.AdValignPosition _pos)
	{
		if (!IsAdActive())
		{
			return;
		}

		// A second show while a rectangle is visible returns early, so an already shown rectangle
		// cannot move until it is hidden first.
		if (ShowImRectangleFlg)
		{
			return;
		}

		// バナーのフラグをオフにする
		ShowBanner(BANNER_POS.BOTTOM, false);

		// show creates the rectangle view and returns its ID. The ID is kept so HideImRectangle
		// can hide that same view later.
		imRectangleViewId = IMobileSdkAdsUnityPlugin.show(IM_RECTANGLE_ID, IMobileSdkAdsUnityPlugin.AdType.AD_TYPE_RECTANGLE
			, IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER, _pos);

		IMobileSdkAdsUnityPlugin.setVisibility(imRectangleViewId, true);

		ShowImRectangleFlg = true;
	}

	/// <summary>
	/// アイモバイルの矩形広告を非表示
	/// </summary>
	private void HideImRectangle()
	{
		// Does nothing when no rectangle is marked as shown, so the bottom banner is only restored
		// after ShowImRectangle has hidden it.
		if (!ShowImRectangleFlg)
		{
			return;
		}

		// バナーのフラグをもとに戻す
		ShowBanner(BANNER_POS.BOTTOM, true);

		IMobileSdkAdsUnityPlugin.setVisibility(imRectangleViewId, false);

		ShowImRectangleFlg = false;
	}

	/// <summary>
	/// アイモバイルのネイティブ広告を表示
	/// </summary>
	/// <param name="_no">0：先頭・矩形表示、1：一番上表示、2：矩形</param>
	public void ShowNativeAd(int _no = 0, bool _show = true)
	{
		// Each case refills a visible slot from a randomly picked house ad. When the slot reports
		// it is not showing, it falls back to the iMobile rectangle instead. Slots 0 and 1 put the
		// rectangle at the top and slot 2 at the bottom, and any other _no does nothing. No
		// IsAdActive check runs here, but the rectangle calls behind the fallback have their own.
		switch (_no)
		{
			case 0:
				// Only slot 0 calls Show(_show) before testing IsShow, so its test sees the state
				// after this call. Slots 1 and 2 test the state left by earlier calls.
				imNativeAdParam_0.adObj.Show(_show);

				// 表示中
				if (imNativeAdParam_0.adObj.IsShow())
				{
					if (_show)
					{
						// 広告データを設定し直す
						SingletonCustom<HouseAdManager>.Instance.RandomSelectNativeHouseAdNo();
						// Each UI part is optional and is written only when the component has it
						// assigned. All parts take their values from the house ad picked just
						// above.
						if (imNativeAdParam_0.adObj.adTex != null)
						{
							imNativeAdParam_0.adObj.adTex.texture = SingletonCustom<HouseAdManager>.Instance.GetNativeHouseAdData().nativeAdTex;
						}
						imNativeAdParam_0.adObj.SetHouseAdClickListener(SingletonCustom<HouseAdManager>.Instance.GetNativeHouseAdData());

						if (imNativeAdParam_0.adObj.adTitle != null)
						{
							imNativeAdParam_0.adObj.adTitle.text = SingletonCustom<HouseAdManager>.Instance.GetNativeHouseAdData().appName;
						}

						if (imNativeAdParam_0.adObj.adDescription != null)
						{
							imNativeAdParam_0.adObj.adDescription.text = SingletonCustom<HouseAdManager>.Instance.GetNativeHouseAdData().appDesc;
						}
					}

					// 表示中ならもう一度表示
					imNativeAdParam_0.adObj.Show(_show);
				}
				// ネイティブ広告取れない
				else
				{
					if (_show)
					{
						// Switches the native object off so the top rectangle stands in for it,
						// and also hides the bottom MAX banner through ShowImRectangle.
						ShowRectangle(true, BANNER_POS.TOP);
						imNativeAdParam_0.adObj.SetNativeObjActive(false);
						Debug.Log("imobileレクタングル表示_0");
					}
					else
					{
						// Hiding goes straight to HideImRectangle, which restores the bottom MAX
						// banner only if a rectangle was up.
						HideImRectangle();
						Debug.Log("imobileレクタングル非表示_0");
					}
				}
				break;
			case 1:
				// 表示中
				if (imNativeAdParam_1.adObj.IsShow())
				{
					Debug.Log("imNativeAdParam_1.adObj.IsShow()----------------");
					if (_show)
					{
						Debug.Log("_show1----------------");
						SingletonCustom<HouseAdManager>.Instance.RandomSelectNativeHouseAdNo();
						if (imNativeAdParam_1.adObj.adTex != null)
						{
							imNativeAdParam_1.adObj.adTex.texture = SingletonCustom<HouseAdManager>.Instance.GetNativeHouseAdData().nativeAdTex;
						}
						imNativeAdParam_1.adObj.SetHouseAdClickListener(SingletonCustom<HouseAdManager>.Instance.GetNativeHouseAdData());

						if (imNativeAdParam_1.adObj.adTitle != null)
						{
							imNativeAdParam_1.adObj.adTitle.text = SingletonCustom<HouseAdManager>.Instance.GetNativeHouseAdData().appName;
						}

						if (imNativeAdParam_1.adObj.adDescription != null)
						{
							imNativeAdParam_1.adObj.adDescription.text = SingletonCustom<HouseAdManager>.Instance.GetNativeHouseAdData().appDesc;
						}
					}

					// もう一度表示
					imNativeAdParam_1.adObj.Show(_show);
				}
				// ネイティブ広告取れない
				else
				{
					if (_show)
					{
						ShowRectangle(true, BANNER_POS.TOP);
						imNativeAdParam_1.adObj.SetNativeObjActive(false);
						Debug.Log("imobileレクタングル表示_1");
					}
					else
					{
						HideImRectangle();
						Debug.Log("imobileレクタングル非表示_1");
					}
				}
				break;
			case 2:
				// 表示中
				if (imNativeAdParam_2.adObj.IsShow())
				{
					if (_show)
					{
						SingletonCustom<HouseAdManager>.Instance.RandomSelectNativeHouseAdNo();
						if (imNativeAdParam_2.adObj.adTex != null)
						{
							imNativeAdParam_2.adObj.adTex.texture = SingletonCustom<HouseAdManager>.Instance.GetNativeHouseAdData().nativeAdTex;
						}
						imNativeAdParam_2.adObj.SetHouseAdClickListener(SingletonCustom<HouseAdManager>.Instance.GetNativeHouseAdData());

						if (imNativeAdParam_2.adObj.adTitle != null)
						{
							// Slot 2 shows no title. Its description carries the app name in 【】
							// brackets, followed by the app description.
							imNativeAdParam_2.adObj.adTitle.text = "";
						}

						if (imNativeAdParam_2.adObj.adDescription != null)
						{
							imNativeAdParam_2.adObj.adDescription.text = "【" + SingletonCustom<HouseAdManager>.Instance.GetNativeHouseAdData().appName + "】" + SingletonCustom<HouseAdManager>.Instance.GetNativeHouseAdData().appDesc;
						}
					}

					// もう一度表示
					imNativeAdParam_2.adObj.Show(_show);
				}
				// ネイティブ広告取れない
				else
				{
					if (_show)
					{
						// Slot 2 falls back to a bottom rectangle, unlike slots 0 and 1.
						ShowRectangle(true, BANNER_POS.BOTTOM);

						imNativeAdParam_2.adObj.SetNativeObjActive(false);
						Debug.Log("imobileレクタングル表示_2");
					}
					else
					{
						HideImRectangle();
						Debug.Log("imobileレクタングル非表示_2");
					}
				}
				break;
		}
	}

	/// <summary>
	/// ネイティブ広告をロード
	/// </summary>
	public void RequestNativeAd(int _no)
	{
		if (!IsAdActive())
		{
			return;
		}
	}

	/// <summary>
	/// ネイティブ広告が表示中か
	/// </summary>
	/// <param name="_no"></param>
	/// <returns></returns>
	public bool IsShowNativeAd(int _no = 0)
	{
		// Reads activeSelf of the slot's GameObject, so a slot under an inactive parent still
		// counts as shown. Numbers outside 0–2 return false.
		switch (_no)
		{
			case 0:
				return imNativeAdParam_0.adObj.gameObject.activeSelf;
			case 1:
				return imNativeAdParam_1.adObj.gameObject.activeSelf;
			case 2:
				return imNativeAdParam_2.adObj.gameObject.activeSelf;
			default:
				return false;
		}
	}

	/// <summary>
	/// ネイティブ広告を読み込んでいるか
	/// </summary>
	public bool IsLoadNativeAd(int _no)
	{
		// Reports the loaded flag set by the OnImNativeAdLoaded handlers. Numbers outside 0–2
		// return false.
		switch (_no)
		{
			case 0:
				return imNativeAdParam_0.isAdInit;
			case 1:
				return imNativeAdParam_1.isAdInit;
			case 2:
				return imNativeAdParam_2.isAdInit;
			default:
				return false;
		}
	}

	/// <summary>
	/// Each NativeLoadStart variant forwards the callback to one slot's LoadStart: the plain name
	/// goes to slot 0, the 2 suffix to slot 1 and the 3 suffix to slot 2.
	/// </summary>
	public void NativeLoadStart(Action _callBack)
	{
		imNativeAdParam_0.adObj.LoadStart(_callBack);
	}
	public void NativeLoadStart2(Action _callBack)
	{
		imNativeAdParam_1.adObj.LoadStart(_callBack);
	}
	public void NativeLoadStart3(Action _callBack)
	{
		imNativeAdParam_2.adObj.LoadStart(_callBack);
	}

	/// <summary>
	/// アイモバイルの動的バナーの認証完了
	/// </summary>
	/// <param name="value">バナーID</param>
	private void imobileSdkAdsSpotDidReady(string value)
	{
	}

	/// <summary>
	/// アイモバイルの動的バナーの認証失敗
	/// </summary>
	/// <param name="value">バナーID</param>
	private void imobileSdkAdsSpotDidFail(string value)
	{
		//----------------------------------------
		// ネイティブ広告再取得0
		//----------------------------------------
		if (!imNativeAdParam_0.isAdInit && value.IndexOf(IM_NATIVE_ID_0) >= 0)
		{
			// The failed spot ID is matched by substring against each native ID in slot order.
			// Only the first slot that matches and has not loaded yet is retried, with its own
			// callback.
			IMobileSdkAdsUnityPlugin.getNativeAdData(IM_NATIVE_ID_0, imNativeAdParam_0.imAdCallBack, false);
		}
		//----------------------------------------
		// ネイティブ広告再取得1
		//----------------------------------------
		else if (!imNativeAdParam_1.isAdInit && value.IndexOf(IM_NATIVE_ID_1) >= 0)
		{
			IMobileSdkAdsUnityPlugin.getNativeAdData(IM_NATIVE_ID_1, imNativeAdParam_1.imAdCallBack, false);
		}
		//----------------------------------------
		// ネイティブ広告再取得2
		//----------------------------------------
		else if (!imNativeAdParam_2.isAdInit && value.IndexOf(IM_NATIVE_ID_2) >= 0)
		{
			IMobileSdkAdsUnityPlugin.getNativeAdData(IM_NATIVE_ID_2, imNativeAdParam_2.imAdCallBack, false);
		}
	}

	private void imobileSdkAdsSpotDidShow(string value)
	{
	}

	private void imobileSdkAdsSpotDidClick(string value)
	{
	}

	private void imobileSdkAdsSpotDidClose(string value)
	{
	}

	// アイモバイルのネイティブ広告ロード完了
	private void OnImNativeAdLoaded0(IMobileNativeAdObject[] adArray)
	{
		//----------------------------------------
		// ネイティブ広告0初期化
		// 広告copy用として矩形と同じように取得
		//----------------------------------------
		imNativeAdParam_0.adData = adArray[0];

		// adData is stored before this null check, so a null result overwrites earlier data but
		// leaves isAdInit and the UI unchanged. The array must contain at least one element.
		if (adArray[0] != null)
		{
			if (imNativeAdParam_0.adObj.adTitle != null)
			{
				// Titles longer than 18 characters keep the first 15 plus " …". For example, a
				// 20-character title becomes 15 characters, a space and an ellipsis, while titles
				// of 16 to 18 characters stay whole.
				imNativeAdParam_0.adObj.adTitle.text = imNativeAdParam_0.adData.AdTitle.Length > 18 ? imNativeAdParam_0.adData.AdTitle.Remove(15, imNativeAdParam_0.adData.AdTitle.Length - 15) + " …" : imNativeAdParam_0.adData.AdTitle;
			}

			if (imNativeAdParam_0.adObj.adDescription != null)
			{
				imNativeAdParam_0.adObj.adDescription.text = imNativeAdParam_0.adData.AdDescription;
			}

			if (imNativeAdParam_0.adObj.adTex != null)
			{
				imNativeAdParam_0.adObj.adTex.texture = imNativeAdParam_0.adData.AdImage;
			}

			// The most recently loaded slot's data is kept in this shared field and receives the
			// click listeners. Slot 0 registers both its button and its texture as click targets;
			// slots 1 and 2 register only the texture.
			mCurrentResultNativeAdDataForGameObject = imNativeAdParam_0.adData;
			mCurrentResultNativeAdDataForGameObject.setClickListener(imNativeAdParam_0.adObj.adButton.gameObject);
			mCurrentResultNativeAdDataForGameObject.setClickListener(imNativeAdParam_0.adObj.adTex.gameObject);

			// Marking the slot loaded stops imobileSdkAdsSpotDidFail from retrying it and makes
			// IsLoadNativeAd return true.
			imNativeAdParam_0.isAdInit = true;
		}
	}

	/// <summary>
	/// アイモバイルのネイティブ広告ロード完了
	/// </summary>
	private void OnImNativeAdLoaded1(IMobileNativeAdObject[] adArray)
	{
		//----------------------------------------
		// ネイティブ広告1初期化
		//----------------------------------------
		imNativeAdParam_1.adData = adArray[0];

		if (adArray[0] != null)
		{
			if (imNativeAdParam_1.adObj.adTitle != null)
			{
				imNativeAdParam_1.adObj.adTitle.text = imNativeAdParam_1.adData.AdTitle.Length > 18 ? imNativeAdParam_1.adData.AdTitle.Remove(15, imNativeAdParam_1.adData.AdTitle.Length - 15) + " …" : imNativeAdParam_1.adData.AdTitle;
			}

			if (imNativeAdParam_1.adObj.adDescription != null)
			{
				imNativeAdParam_1.adObj.adDescription.text = imNativeAdParam_1.adData.AdDescription;
			}

			if (imNativeAdParam_1.adObj.adTex != null)
			{
				imNativeAdParam_1.adObj.adTex.texture = imNativeAdParam_1.adData.AdImage;
			}

			mCurrentResultNativeAdDataForGameObject = imNativeAdParam_1.adData;
			mCurrentResultNativeAdDataForGameObject.setClickListener(imNativeAdParam_1.adObj.adTex.gameObject);

			imNativeAdParam_1.isAdInit = true;
		}
	}

	/// <summary>
	/// アイモバイルのネイティブ広告ロード完了
	/// </summary>
	private void OnImNativeAdLoaded2(IMobileNativeAdObject[] adArray)
	{
		//----------------------------------------
		// ネイティブ広告2初期化
		//----------------------------------------
		imNativeAdParam_2.adData = adArray[0];

		if (adArray[0] != null)
		{
			if (imNativeAdParam_2.adObj.adTitle != null)
			{
				// Slot 2 uses a shorter limit: a title over 10 characters keeps the first 7 plus "
				// ・・・". A 12-character title therefore shows 7 characters and the dots.
				imNativeAdParam_2.adObj.adTitle.text = imNativeAdParam_2.adData.AdTitle.Length > 10 ? imNativeAdParam_2.adData.AdTitle.Remove(7, imNativeAdParam_2.adData.AdTitle.Length - 7) + " ・・・" : imNativeAdParam_2.adData.AdTitle;
			}

			if (imNativeAdParam_2.adObj.adDescription != null)
			{
				imNativeAdParam_2.adObj.adDescription.text = imNativeAdParam_2.adData.AdDescription;
			}

			if (imNativeAdParam_2.adObj.adTex != null)
			{
				imNativeAdParam_2.adObj.adTex.texture = imNativeAdParam_2.adData.AdImage;
			}

			mCurrentResultNativeAdDataForGameObject = imNativeAdParam_2.adData;
			mCurrentResultNativeAdDataForGameObject.setClickListener(imNativeAdParam_2.adObj.adTex.gameObject);

			imNativeAdParam_2.isAdInit = true;
		}
	}

	//-----------------------------------------------------
	//-----------------------------------------------------
	// 動画広告
	//-----------------------------------------------------

	/// <summary>
	/// 動画広告を視聴可能かチェック
	/// </summary>
	private bool IsCanPlayElapsedTime()
	{
		if (!IsAdActive())
		{
			return false;
		}

		// A flag of 1 means a reward was earned recently. For example, with the time saved at T, a
		// check at T+45s returns false. At T+60s it clears the flag and returns true, and later
		// checks skip the parse and return true.
		if (PlayerPrefs.GetInt(VIDEO_AD_FLG) == 1)
		{
			// FromBinary reverses the ToBinary text written by CompleteVideoAd, which saves the
			// flag and the time together. If the string were missing or not numeric,
			// Convert.ToInt64 would throw.
			System.DateTime _baseTime = System.DateTime.FromBinary(System.Convert.ToInt64(PlayerPrefs.GetString(VIDEO_AD_SAVE_TIME)));
			if ((System.DateTime.Now - _baseTime).TotalSeconds >= VIDEO_TIME_SPAN)
			{
				// Clearing happens inside a check, so the first IsCanPlayVideoAds call after the
				// span has passed resets the flag even if no video is played.
				PlayerPrefs.SetInt(VIDEO_AD_FLG, 0);
				PlayerPrefs.Save();
				return true;
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// 動画広告を視聴可能かチェック
	/// </summary>
	public bool IsCanPlayVideoAds(bool _limitless = false)
	{
		if (!IsAdActive())
		{
			return false;
		}

		// The cooldown applies unless _limitless is true, and at least one network must have an ad
		// ready, checked in the same order PlayVideoAds uses. IsCanPlayElapsedTime is evaluated
		// first even when _limitless is true, so it can still clear the flag.
		return (IsCanPlayElapsedTime() || _limitless) && (IsCanPlayMaxRewarded() || IsCanPlayMaioVideoAd() || IsCanPlayTapjoyVideoAd());
	}

	/// <summary>
	/// 動画広告を再生する
	/// </summary>
	public void PlayVideoAds(CompleteVideoAdCallBack _callBack, bool _limitless = false)
	{
		if (!IsAdActive())
		{
			return;
		}

		// The callback is stored before any check, so it stays set even when nothing plays. Only
		// the next CompleteVideoAd calls it and clears it.
		completeVideoAdCallBack = _callBack;

		// When the cooldown blocks and _limitless is false, nothing plays and no completion is
		// reported.
		if (IsCanPlayElapsedTime() || _limitless)
		{
			if (IsCanPlayMaxRewarded())
			{
				ShowMaxRewarded();
			}
			else if (IsCanPlayMaioVideoAd())
			{
				PlayMaioVideoAd();
				// Background music is muted for maio and Tapjoy playback. CompleteVideoAd sets it
				// back to 0.75.
				SingletonCustom<AudioManager>.Instance.BgmVolumeChange(0.0f);
			}
			else if (IsCanPlayTapjoyVideoAd())
			{
				PlayTapjoyVideoAd();
				SingletonCustom<AudioManager>.Instance.BgmVolumeChange(0.0f);
			}
			else
			{
				Debug.Log("視聴できる動画がない");
			}
		}
	}

	/// <summary>
	/// 動画広告再生後の処理
	/// </summary>
	private void CompleteVideoAd(bool _success)
	{
		Debug.Log("動画視聴 : " + _success);

		if (_success)
		{
			// Only a success starts the cooldown. The flag and the current time are written
			// together and flushed with PlayerPrefs.Save.
			PlayerPrefs.SetInt(VIDEO_AD_FLG, 1);
			DateTime newTime = System.DateTime.Now;
			PlayerPrefs.SetString(VIDEO_AD_SAVE_TIME, newTime.ToBinary().ToString());
			PlayerPrefs.Save();
		}

		// The callback runs once and is then cleared, so a second completion event finds null.
		// That event still updates the cooldown and the music volume.
		if (completeVideoAdCallBack != null)
		{
			Debug.Log("CallBack___________1");
			completeVideoAdCallBack(_success);
			Debug.Log("CallBack___________2");
			completeVideoAdCallBack = null;
			Debug.Log("CallBack___________3");
		}

		// Restores music to 0.75 on every completion, whether or not it succeeded.
		SingletonCustom<AudioManager>.Instance.BgmVolumeChange(0.75f);
	}

	/// <summary>
	/// 動画広告を視聴した時のコールバックメソッドを設定する
	/// </summary>
	public void SetCompleteVideoAdCallBack(CompleteVideoAdCallBack _callBack)
	{
		completeVideoAdCallBack = _callBack;
	}

	//-----------------------------------------------------
	//-----------------------------------------------------
	// MAIO
	//-----------------------------------------------------

	/// <summary>
	/// Maioの広告を読み込んでいるかチェックメソッド
	/// </summary>
	/// <returns></returns>
	public bool IsCanPlayMaioVideoAd()
	{
		if (!IsAdActive())
		{
			return false;
		}

		// True when maio has an ad ready for the zone chosen by SetID.
		return Maio.CanShow(MAIO_ZONE_ID);
	}

	/// <summary>
	/// Maioの動画広告を再生
	/// </summary>
	public void PlayMaioVideoAd()
	{
		if (!IsAdActive())
		{
			return;
		}

		if (IsCanPlayMaioVideoAd()) Maio.Show(MAIO_ZONE_ID);
	}

	// Maio
	public void OnMaioInitialized()
	{
		Debug.LogFormat("Maio : OnInitialized");
	}

	/// <summary>
	/// 広告読み込みのアップデートコールバックメソッド
	/// this.adId.SetActive(Maio.CanShow(zoneId)) とかの処理を書いておくといいかも
	/// </summary>
	public void OnMaioChangedCanShow(string _zoneId, bool _newValue)
	{
		Debug.LogFormat(string.Format("Maio : OnChangedCanShow('{0}', {1})", _zoneId, _newValue));
	}

	/// <summary>
	/// 動画開始時のコールバックメソッド
	/// </summary>
	public void OnMaioStartAd(string _zoneId)
	{
		Debug.LogFormat(string.Format("Maio : OnStartAd('{0}')", _zoneId));
		// Cleared at each start so a skip recorded for an earlier video cannot carry over.
		isSkip = false;
	}

	/// <summary>
	/// 広告の動画終了のコールバックメソッド
	/// </summary>
	public void OnMaioFinishedAd(string _zoneId, int _playtime, bool _skipped, string _rewardParam)
	{
		Debug.LogFormat(string.Format("Maio : OnFinishedAd('{0}', {1}, {2}, '{3}')", _zoneId, _playtime, _skipped, _rewardParam));

		isSkip = _skipped;
	}

	/// <summary>
	/// 広告のクリック時のコールバックメソッド
	/// </summary>
	public void OnMaioClickedAd(string _zoneId)
	{
		Debug.LogFormat(string.Format("Maio : OnClickedAd('{0}')", _zoneId));
	}

	/// <summary>
	/// 広告の動画終了時のコールバックメソッド
	/// </summary>
	public void OnMaioClosedAd(string _zoneId)
	{
		Debug.LogFormat(string.Format("Maio : OnClosedAd('{0}')", _zoneId));

		// The reward is decided at close time from the skip flag recorded at finish. A video that
		// closes with no finish event counts as watched, because the flag was reset at start.
		CompleteVideoAd(!isSkip);
	}

	/// <summary>
	/// 広告のエラー時のコールバック関数
	/// </summary>
	public void OnMaioFailedAd(string _zoneId, Maio.FailReason _reason)
	{
		Debug.LogFormat(string.Format("Maio : OnFailed('{0}', {1}", _zoneId, _reason));

		// A failure reports false to the stored callback and restores music, but does not start
		// the cooldown.
		CompleteVideoAd(false);
	}

	//-----------------------------------------------------
	//-----------------------------------------------------
	// TAPJOY
	//-----------------------------------------------------

	/// <summary>
	/// Tapjoyの広告を読み込んでいるかどうか
	/// </summary>
	/// <returns></returns>
	public bool IsCanPlayTapjoyVideoAd()
	{
		if (!IsAdActive())
		{
			return false;
		}

		// Tapjoyの動画広告は無効にする
		return false;
	}

	/// <summary>
	/// Tapjoyの動画広告を再生する
	/// </summary>
	public void PlayTapjoyVideoAd()
	{
	}

	// Tapjoyのオファーウォールを表示
	public void ShowTapjoyOfferWall()
	{
		// オファーウォールが表示可能か
		if (tapjoyOfferWall != null && tapjoyOfferWall.IsContentReady())
		{
			// The placement exists only after HandleConnectSuccess, and it is shown only once its
			// content is ready; otherwise only a log line is written.
			Debug.Log("offerwall_redy");
			tapjoyOfferWall.ShowContent();
		}
		else
		{
			Debug.Log("offerwall_not_redy");
		}
	}

	// Tapjoyでもらえるポイント数を取得する
	public void GetRewardPoint(TapjoyCallMethod _method)
	{
		// コネクトされていなければ処理しない
		if (!tapjoyConnected)
		{
			// Without a connection, the method returns and _method is dropped. While a transfer
			// waits for its spend response, the call is ignored. Otherwise the callback is stored
			// and the balance is requested, with the answer arriving in
			// HandleGetCurrencyBalanceResponse.
			return;
		}

		if (taojoyRewardPointRequestWait != true)
		{
			tapjoyCallMethod = _method;
			Tapjoy.GetCurrencyBalance();
		}
	}

	#region Tapjoy Event Callbacks
	// Tapjoyの成功コールバック
	public void HandleConnectSuccess()
	{
		Debug.Log("C#: Handle Connect Success");
		// The offerwall placement is created only once, so later connect successes reuse it.
		// RequestContent starts the first content load.
		tapjoyConnected = true;

		//----------------------------------------
		// オファーウォールの情報初期化
		//----------------------------------------
		if (tapjoyOfferWall == null)
		{
			// Placement for your offerwall.
			tapjoyOfferWall = TJPlacement.CreatePlacement(TAPJOY_OFFERWALL_PLACEMENT_NAME);

			if (tapjoyOfferWall != null)
			{
				// make the request
				tapjoyOfferWall.RequestContent();
			}
		}
	}

	// Tapjoyの失敗コールバック
	public void HandleConnectFailure()
	{
		// Each failure triggers another Connect at once, with no delay or retry count.
		Debug.Log("C#: Handle Connect Failure");

		// 接続を再試行
		Tapjoy.Connect();

	}

	/// <summary>
	/// ビュー(画面)が開こうとしている時に呼び出される。
	/// </summary>
	public void HandleViewWillOpen(int viewType)
	{
		Debug.Log("C#: HandleViewWillOpen, viewType: " + viewType);
	}

	/// <summary>
	/// ビュー(画面)が開いている時に呼び出される。
	/// </summary>
	public void HandleViewDidOpen(int viewType)
	{
		Debug.Log("C#: HandleViewDidOpen, viewType: " + viewType);
	}

	/// <summary>
	/// ビュー(画面)が閉じようする前に呼び出される。
	/// </summary>
	public void HandleViewWillClose(int viewType)
	{

	}

	/// <summary>
	/// ビュー(画面)が閉じた後に呼び出される。
	/// </summary>
	public void HandleViewDidClose(int viewType)
	{
		Debug.Log("C#: HandleViewDidClose, viewType: " + viewType);
	}

	/// <summary>
	/// プレイスメントのリクエストが成功した場合、呼び出される
	/// </summary>
	public void HandlePlacementRequestSuccess(TJPlacement placement)
	{
	}

	/// <summary>
	/// プレイスメントのリクエストが失敗した場合、呼び出される
	/// </summary>
	public void HandlePlacementRequestFailure(TJPlacement placement, string error)
	{
		// Re-requests the offerwall only when the failed placement still reports content available
		// and has the offerwall's name.
		if (placement.IsContentAvailable())
		{
			if (placement.GetName() == TAPJOY_OFFERWALL_PLACEMENT_NAME)
			{
				tapjoyOfferWall.RequestContent(); // this should already be cached
			}
		}
	}

	/// <summary>
	/// コンテンツレディ！合図
	/// </summary>
	public void HandlePlacementContentReady(TJPlacement placement)
	{
	}

	/// <summary>
	/// Request for an ad did succeed.　合図
	/// </summary>
	public void HandlePlacementContentShow(TJPlacement placement)
	{
		Debug.Log("C#: HandlePlacementContentShow");
	}

	/// <summary>
	/// プレースメントのコンテンツが閉じた場合は呼ばれる
	/// </summary>
	public void HandlePlacementContentDismiss(TJPlacement placement)
	{
		// After the offerwall closes, new content is requested so that the next
		// ShowTapjoyOfferWall can find it ready.
		if (placement.GetName() == TAPJOY_OFFERWALL_PLACEMENT_NAME)
		{
			tapjoyOfferWall.RequestContent(); // cache another content
		}
	}

	/// <summary>
	/// 購入リクエストを完了させる
	/// </summary>
	private void HandleOnPurchaseRequest(TJPlacement placement, TJActionRequest request, string productId)
	{
		// Both purchase and reward action requests are completed at once, with no checks.
		Debug.Log("C#: HandleOnPurchaseRequest");
		//まだ購入可能かどうか判定できないので、可能だとみなします
		request.Completed();
	}

	/// <summary>
	/// 報酬リクエストを完了させる
	/// </summary>
	private void HandleOnRewardRequest(TJPlacement placement, TJActionRequest request, string itemId, int quantity)
	{
		Debug.Log("C#: HandleOnRewardRequest");
		//まだ請求可能かどうか判定できないので、可能だとみなします
		request.Completed();
	}

	/// <summary>
	/// 総残高のリクエスト結果
	/// </summary>
	public void HandleGetCurrencyBalanceResponse(string currencyName, int balance)
	{
		Debug.Log("C#: HandleGetCurrencyBalanceResponse: currencyName: " + currencyName + ", balance: " + balance);

		// コネクトされていなければ処理しない
		if (!tapjoyConnected)
		{
			return;
		}

		// 所持ポイントが1以上の場合は移動
		if (balance > 0 && tapjoyCallMethod != null)
		{
			// A positive balance with a pending callback starts a transfer. The callback is paid
			// only after the one-time skip has been recorded, and the whole balance is spent
			// either way. For example, a first positive response of 50 only sets
			// PREF_TAPJOY_POINT_IGNORE to 1 and spends 50. A later response of 30 calls the
			// callback with 30, plays the point animation and spends 30.
			taojoyRewardPointRequestWait = true;

			if (PlayerPrefs.GetInt("PREF_TAPJOY_POINT_IGNORE", 0) == 1)
			{
				tapjoyCallMethod(balance);
				Debug.Log("balance = " + balance + ", HavePoint = " + GameSaveData.GetHavePoint());

				SingletonRuntime<PointGetProduction>.Instance.Play(balance, false);
			}
			else
			{
				// 2回目からポイントをもらえるようにする
				PlayerPrefs.SetInt("PREF_TAPJOY_POINT_IGNORE", 1);
			}
			// The callback is cleared in both branches, so each GetRewardPoint call handles at
			// most one positive balance.
			tapjoyCallMethod = null;

			// Spending the full balance leaves nothing to pay a second time.
			// HandleSpendCurrencyResponse then clears the wait flag.
			Tapjoy.SpendCurrency(balance);
		}
	}
	public void HandleGetCurrencyBalanceResponseFailure(string error)
	{
		Debug.Log("C#: HandleGetCurrencyBalanceResponseFailure: " + error);
	}

	public void HandleSpendCurrencyResponse(string currencyName, int balance)
	{
		Debug.Log("C#: HandleSpendCurrencyResponse: currencyName: " + currencyName + ", balance: " + balance);

		// Ends the transfer begun in HandleGetCurrencyBalanceResponse so that GetRewardPoint can
		// request again.
		taojoyRewardPointRequestWait = false;
	}
	public void HandleSpendCurrencyResponseFailure(string error)
	{
		Debug.Log("C#: HandleSpendCurrencyResponseFailure: " + error);
	}

	public void HandleAwardCurrencyResponse(string currencyName, int balance)
	{
	}
	public void HandleAwardCurrencyResponseFailure(string error)
	{
	}

	public void HandleEarnedCurrency(string currencyName, int amount)
	{

	}

	public void HandleVideoStart()
	{
		Debug.Log("C#: HandleVideoStarted");
	}

	public void HandleVideoError(string status)
	{
		Debug.Log("C#: HandleVideoError, status: " + status);
	}

	public void HandleVideoComplete()
	{

	}
	#endregion

	// Applovin
	public bool ShowAppQuitDialog()
	{
		// Picks a random house ad, hands its texture and URL to the dialog and shows the dialog.
		// The return value is true in every case.
		SingletonCustom<HouseAdManager>.Instance.RandomSelectNativeHouseAdNo();
		appQuitDialog.SetHouseAdData(SingletonCustom<HouseAdManager>.Instance.GetNativeHouseAdData().nativeAdTex, SingletonCustom<HouseAdManager>.Instance.GetNativeHouseAdData().GetUrl());
		appQuitDialog.Show(true);

		return true;
	}

	// Interstitial Ad
	public void InitializeMaxInterstitialAds()
	{
		// Attach callback
		MaxSdkCallbacks.OnInterstitialLoadedEvent += OnMaxInterstitialLoadedEvent;
		// A load failure retries after three seconds, while a display failure or a dismissal loads
		// the next ad at once, so one interstitial is normally kept loading or loaded.
		MaxSdkCallbacks.OnInterstitialLoadFailedEvent += OnMaxInterstitialFailedEvent;
		MaxSdkCallbacks.OnInterstitialAdFailedToDisplayEvent += MaxInterstitialFailedToDisplayEvent;
		MaxSdkCallbacks.OnInterstitialHiddenEvent += OnMaxInterstitialDismissedEvent;

		// Load the first interstitial
		LoadMaxInterstitial();
	}

	void LoadMaxInterstitial()
	{
		// In the editor, every MAX load and show returns here, so none of these calls reaches the
		// SDK.
		if (Application.isEditor)
		{
			return;
		}

		MaxSdkAndroid.LoadInterstitial(MAX_INTERSTITIAL_UNIT_ID);
	}

	void OnMaxInterstitialLoadedEvent(string adUnitId)
	{
		// Interstitial ad is ready to be shown
		Debug.Log("OnMaxInterstitialLoadedEvent " + adUnitId);
	}

	/// <summary>
	/// Invoke finds the method by its name on this component, and nameof keeps that string in step
	/// with the method if it is renamed.
	/// </summary>
	void OnMaxInterstitialFailedEvent(string adUnitId, int errorCode)
	{
		// Interstitial ad failed to load, retry after a fixed delay
		Invoke(nameof(LoadMaxInterstitial), 3.0f);

		Debug.Log("OnMaxInterstitialFailedEvent " + adUnitId + " errorCode: " + errorCode);
	}

	void MaxInterstitialFailedToDisplayEvent(string adUnitId, int errorCode)
	{
		// Interstitial ad failed to display. We recommend loading the next ad
		LoadMaxInterstitial();

		Debug.Log("MaxInterstitialFailedToDisplayEvent " + adUnitId + " errorCode: " + errorCode);
	}

	void OnMaxInterstitialDismissedEvent(string adUnitId)
	{
		// Interstitial ad is hidden. Pre-load the next ad
		LoadMaxInterstitial();

		Debug.Log("OnMaxInterstitialDismissedEvent " + adUnitId);
	}

	public void ShowMaxInterstitial()
	{
		if (Application.isEditor)
		{
			return;
		}

		// Counts calls in PlayerPrefs under DEFINE_SKIP_AD. Starting from 0, calls one to five
		// only raise the count to 5. The sixth call finds 5, shows the ad if one is loaded and
		// resets the count to 0. If nothing is loaded, the count stays at 5 and each later call
		// tries again.
		const int i_NECCESSARY_AD_DISTANCE_COUNT = 5;
		string str_PREFS_KEY = "DEFINE_SKIP_AD";

		int i_ad_start_cnt = PlayerPrefs.GetInt(str_PREFS_KEY);

		if (i_ad_start_cnt >= i_NECCESSARY_AD_DISTANCE_COUNT)
		{
			if (MaxSdkAndroid.IsInterstitialReady(MAX_INTERSTITIAL_UNIT_ID))
			{
				MaxSdkAndroid.ShowInterstitial(MAX_INTERSTITIAL_UNIT_ID);

				i_ad_start_cnt = 0;
				PlayerPrefs.SetInt(str_PREFS_KEY, i_ad_start_cnt);
			}
		}
		else
		{
			i_ad_start_cnt++;
			PlayerPrefs.SetInt(str_PREFS_KEY, i_ad_start_cnt);
		}
	}

	// Rewarded

	public void InitializeMaxRewardedAds()
	{
		// Attach callback
		MaxSdkCallbacks.OnRewardedAdLoadedEvent += OnMaxRewardedAdLoadedEvent;
		// Follows the interstitial reload pattern: a three-second retry after a load failure, and
		// an immediate reload after a display failure or a dismissal.
		MaxSdkCallbacks.OnRewardedAdLoadFailedEvent += OnMaxRewardedAdFailedEvent;
		MaxSdkCallbacks.OnRewardedAdFailedToDisplayEvent += OnMaxRewardedAdFailedToDisplayEvent;
		MaxSdkCallbacks.OnRewardedAdDisplayedEvent += OnMaxRewardedAdDisplayedEvent;
		MaxSdkCallbacks.OnRewardedAdClickedEvent += OnMaxRewardedAdClickedEvent;
		MaxSdkCallbacks.OnRewardedAdHiddenEvent += OnMaxRewardedAdDismissedEvent;
		MaxSdkCallbacks.OnRewardedAdReceivedRewardEvent += OnMaxRewardedAdReceivedRewardEvent;

		// Load the first rewarded ad
		LoadMaxRewardedAd();
	}
	void LoadMaxRewardedAd()
	{
		if (Application.isEditor)
		{
			return;
		}

		MaxSdkAndroid.LoadRewardedAd(MAX_REWARDED_UNIT_ID);
	}

	void OnMaxRewardedAdLoadedEvent(string adUnitId)
	{
		// Rewarded ad is ready to be shown
		Debug.Log("OnMaxRewardedAdLoadedEvent " + adUnitId);
	}

	void OnMaxRewardedAdFailedEvent(string adUnitId, int errorCode)
	{
		// Rewarded ad failed to load, retry after a fixed delay
		Invoke(nameof(LoadMaxRewardedAd), 3.0f);

		Debug.Log("OnMaxRewardedAdFailedEvent " + adUnitId + " errorCode: " + errorCode);
	}

	void OnMaxRewardedAdFailedToDisplayEvent(string adUnitId, int errorCode)
	{
		// Rewarded ad failed to display. We recommend loading the next ad
		LoadMaxRewardedAd();

		Debug.Log("OnMaxRewardedAdFailedToDisplayEvent " + adUnitId + " errorCode: " + errorCode);
	}

	void OnMaxRewardedAdDisplayedEvent(string adUnitId)
	{
		Debug.Log("OnMaxRewardedAdDisplayedEvent " + adUnitId);
	}

	void OnMaxRewardedAdClickedEvent(string adUnitId)
	{
		Debug.Log("OnMaxRewardedAdClickedEvent " + adUnitId);
	}

	void OnMaxRewardedAdDismissedEvent(string adUnitId)
	{
		// Rewarded ad is hidden. Pre-load the next ad
		LoadMaxRewardedAd();

		Debug.Log("OnMaxRewardedAdDismissedEvent " + adUnitId);
	}

	/// <summary>
	/// Success comes from the reward event, not from the dismissal. A rewarded ad closed without a
	/// reward therefore never calls CompleteVideoAd through this path.
	/// </summary>
	void OnMaxRewardedAdReceivedRewardEvent(string adUnitId, MaxSdkBase.Reward reward)
	{
		// The rewarded ad displayed and the user should receive the reward.
		CompleteVideoAd(true);
		Debug.Log("OnMaxRewardedAdReceivedRewardEvent " + adUnitId + " reward: " + reward);
	}

	public void ShowMaxRewarded()
	{
		// Shows only when a rewarded ad is loaded; otherwise nothing happens and the stored video
		// callback stays pending.
		if (MaxSdkAndroid.IsRewardedAdReady(MAX_REWARDED_UNIT_ID))
		{
			MaxSdkAndroid.ShowRewardedAd(MAX_REWARDED_UNIT_ID);
		}
	}

	public bool IsCanPlayMaxRewarded()
	{
		// Returns false in the editor, so PlayVideoAds moves on to maio there.
		if (Application.isEditor)
		{
			return false;
		}

		return MaxSdkAndroid.IsRewardedAdReady(MAX_REWARDED_UNIT_ID);
	}

	// Banner

	public void InitializeMaxBannerAds()
	{
		// The banner is created once at the bottom centre with a fully transparent background
		// colour. ShowBanner then toggles it through ShowMaxBanner and HideMaxBanner.
		if (Application.isEditor)
		{
			return;
		}

		// Banners are automatically sized to 320×50 on phones and 728×90 on tablets
		MaxSdkAndroid.CreateBanner(MAX_BANNER_UNIT_ID, MaxSdkBase.BannerPosition.BottomCenter);

		// Set background or background color for banners to be fully functional
		MaxSdkAndroid.SetBannerBackgroundColor(MAX_BANNER_UNIT_ID, new Color32(0, 0, 0, 0));
	}

	public void ShowMaxBanner()
	{
		if (Application.isEditor)
		{
			return;
		}

		MaxSdkAndroid.ShowBanner(MAX_BANNER_UNIT_ID);
	}

	public void HideMaxBanner()
	{
		if (Application.isEditor)
		{
			return;
		}

		MaxSdkAndroid.HideBanner(MAX_BANNER_UNIT_ID);
	}

	/// <summary>
	/// 画面が指定した縦横比より縦長か
	/// </summary>
	private bool IsVerticallyLongAspectRatio(float width = 4f, float height = 3f)
	{
		// Returns true when the screen's width-to-height ratio is no wider than width/height. For
		// example, a 1080×1920 screen at density 2.625 gives 411×731 units. 411/731 is about
		// 0.562, and divided by 4/3 that is about 0.42, which is at most 1, so the result is true.
		float sw = 0;
		float sh = 0;
		sw = getDensitySize(Screen.width);
		sh = getDensitySize(Screen.height);

		float a = width / height;
		if (1f * sw / sh / a <= 1f)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	private static int getDensitySize(int size)
	{
		// Converts pixels to density-independent units by dividing by DisplayMetrics.density and
		// rounding half up. For example, 1080 px at density 2.625 gives 411.4, and adding 0.5 then
		// truncating gives 411. It calls into the Android Java layer, so it only works on Android,
		// and it fetches fresh metrics on each call.
		using (var u = new AndroidJavaObject("android.util.DisplayMetrics"))
		{
			using (var c = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (var a = c.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					a.Call<AndroidJavaObject>("getWindowManager")
					 .Call<AndroidJavaObject>("getDefaultDisplay")
					 .Call("getMetrics", u);
				}
			}

			float density = u.Get<float>("density");
			return (int)(size / density + 0.5f);
		}
	}

	/// <summary>
	/// 広告が有効範囲内か
	/// </summary>
	public bool IsAdActive()
	{
		// Both flags are fixed after startup: IsCanNetwork in Awake, and isAdInit at the end of
		// Start's reachable branch. Before Start has run, this returns false.
		return isAdInit && IsCanNetwork;
	}

	/// <summary>
	/// 言語が英語か
	/// </summary>
	public bool IsEnglishLanguage()
	{
		return false;
	}

	/// <summary>
	/// 現在動いてるデバイスがアンドロイドか
	/// </summary>
	public bool IsAndroid()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			return true;
		}
		return false;
	}
}
