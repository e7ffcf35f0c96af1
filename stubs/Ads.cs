// Stand-in for the ad SDKs the game calls from AdManager: Tapjoy (namespace TapjoyUnity), AppLovin MAX
// (MaxSdkAndroid, MaxSdkBase, MaxSdkCallbacks, old pre-AdInfo callback signatures), maio (Maio) and
// i-mobile (IMobileSdkAdsUnityPlugin, IMobileNativeAdObject).
// Plain: the SDKs initialise (Tapjoy.Connect reports success, MAX InitializeSdk and Maio.Start raise
// their initialised events), no ad ever fills (a MAX load raises its load-failed event, a Tapjoy content
// request its request-failure event), nothing is ever ready to show, Show only logs, the currency
// balance is 0. The stand-in never grants a reward or a purchase by itself.
// i-mobile reports through messages to its observer object; here none are sent (its spots never get
// ready), and a native ad request never answers.
// Events are raised at once, each handler on its own: an exception in one is logged, as a callback
// from the native side would be, and never reaches the caller.
using System;
using UnityEngine;

/// <summary>Raises an SDK event handler by handler; an exception goes to Debug.LogException.</summary>
internal static class AdSdkEvents
{
	internal static void Raise<T>(T _event, Action<T> _call) where T : Delegate
	{
		if (_event == null) return;
		foreach (Delegate handler in _event.GetInvocationList())
		{
			try
			{
				_call((T)handler);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}
}

namespace TapjoyUnity
{
	/// <summary>Tapjoy: connection and the virtual currency (always 0 here).</summary>
	public class Tapjoy
	{
		private const string CURRENCY_NAME = "Points";

		public delegate void OnConnectSuccessHandler();
		public delegate void OnConnectFailureHandler();
		public delegate void OnGetCurrencyBalanceResponseHandler(string currencyName, int balance);
		public delegate void OnGetCurrencyBalanceResponseFailureHandler(string error);
		public delegate void OnSpendCurrencyResponseHandler(string currencyName, int balance);
		public delegate void OnSpendCurrencyResponseFailureHandler(string error);
		public delegate void OnAwardCurrencyResponseHandler(string currencyName, int balance);
		public delegate void OnAwardCurrencyResponseFailureHandler(string error);
		public delegate void OnEarnedCurrencyHandler(string currencyName, int amount);
		public delegate void OnVideoStartHandler();
		public delegate void OnVideoErrorHandler(string status);
		public delegate void OnVideoCompleteHandler();

		public static event OnConnectSuccessHandler OnConnectSuccess;
		public static event OnConnectFailureHandler OnConnectFailure;
		public static event OnGetCurrencyBalanceResponseHandler OnGetCurrencyBalanceResponse;
		public static event OnGetCurrencyBalanceResponseFailureHandler OnGetCurrencyBalanceResponseFailure;
		public static event OnSpendCurrencyResponseHandler OnSpendCurrencyResponse;
		public static event OnSpendCurrencyResponseFailureHandler OnSpendCurrencyResponseFailure;
		public static event OnAwardCurrencyResponseHandler OnAwardCurrencyResponse;
		public static event OnAwardCurrencyResponseFailureHandler OnAwardCurrencyResponseFailure;
		public static event OnEarnedCurrencyHandler OnEarnedCurrency;
		public static event OnVideoStartHandler OnVideoStart;
		public static event OnVideoErrorHandler OnVideoError;
		public static event OnVideoCompleteHandler OnVideoComplete;

		/// <summary>Connects: reports success.</summary>
		public static void Connect()
		{
			Debug.Log("Tapjoy: Connect");
			AdSdkEvents.Raise(OnConnectSuccess, h => h());
		}

		/// <summary>Asks for the currency balance: it is 0.</summary>
		public static void GetCurrencyBalance()
		{
			AdSdkEvents.Raise(OnGetCurrencyBalanceResponse, h => h(CURRENCY_NAME, 0));
		}

		/// <summary>Spends currency: with a balance of 0, only 0 can be spent.</summary>
		public static void SpendCurrency(int amount)
		{
			if (amount <= 0)
			{
				AdSdkEvents.Raise(OnSpendCurrencyResponse, h => h(CURRENCY_NAME, 0));
			}
			else
			{
				AdSdkEvents.Raise(OnSpendCurrencyResponseFailure, h => h("Balance too low: 0 < " + amount));
			}
		}
	}

	/// <summary>A request Tapjoy hands to the game to complete (purchase or reward).</summary>
	public class TJActionRequest
	{
		public void Completed()
		{
			Debug.Log("Tapjoy: TJActionRequest.Completed");
		}
	}

	/// <summary>A Tapjoy placement (offerwall...): no content ever comes.</summary>
	public class TJPlacement
	{
		public delegate void OnRequestSuccessHandler(TJPlacement placement);
		public delegate void OnRequestFailureHandler(TJPlacement placement, string error);
		public delegate void OnContentReadyHandler(TJPlacement placement);
		public delegate void OnContentShowHandler(TJPlacement placement);
		public delegate void OnContentDismissHandler(TJPlacement placement);
		public delegate void OnPurchaseRequestHandler(TJPlacement placement, TJActionRequest request, string productId);
		public delegate void OnRewardRequestHandler(TJPlacement placement, TJActionRequest request, string itemId, int quantity);

		public static event OnRequestSuccessHandler OnRequestSuccess;
		public static event OnRequestFailureHandler OnRequestFailure;
		public static event OnContentReadyHandler OnContentReady;
		public static event OnContentShowHandler OnContentShow;
		public static event OnContentDismissHandler OnContentDismiss;
		public static event OnPurchaseRequestHandler OnPurchaseRequest;
		public static event OnRewardRequestHandler OnRewardRequest;

		private readonly string placementName;

		private TJPlacement(string _name)
		{
			placementName = _name;
		}

		public static TJPlacement CreatePlacement(string placementName)
		{
			return new TJPlacement(placementName);
		}

		public string GetName()
		{
			return placementName;
		}

		/// <summary>Requests content: there is none (request-failure event).</summary>
		public void RequestContent()
		{
			AdSdkEvents.Raise(OnRequestFailure, h => h(this, "No content available"));
		}

		public bool IsContentReady()
		{
			return false;
		}

		public bool IsContentAvailable()
		{
			return false;
		}

		public void ShowContent()
		{
			Debug.Log("Tapjoy: ShowContent(" + placementName + "): no content");
		}
	}
}

/// <summary>AppLovin MAX: the types nested in the SDK's base class.</summary>
public class MaxSdkBase
{
	public enum BannerPosition
	{
		BottomCenter,
	}

	/// <summary>What the SDK passes when it initialises.</summary>
	public class SdkConfiguration
	{
	}

	/// <summary>The reward of a rewarded ad.</summary>
	public struct Reward
	{
		public string Label;
		public int Amount;

		public override string ToString()
		{
			return "Reward: " + Amount + " " + Label;
		}
	}
}

/// <summary>AppLovin MAX callbacks (the old string/int signatures).</summary>
public static class MaxSdkCallbacks
{
	public static event Action<MaxSdkBase.SdkConfiguration> OnSdkInitializedEvent;

	public static event Action<string> OnInterstitialLoadedEvent;
	public static event Action<string, int> OnInterstitialLoadFailedEvent;
	public static event Action<string, int> OnInterstitialAdFailedToDisplayEvent;
	public static event Action<string> OnInterstitialHiddenEvent;

	public static event Action<string> OnRewardedAdLoadedEvent;
	public static event Action<string, int> OnRewardedAdLoadFailedEvent;
	public static event Action<string, int> OnRewardedAdFailedToDisplayEvent;
	public static event Action<string> OnRewardedAdDisplayedEvent;
	public static event Action<string> OnRewardedAdClickedEvent;
	public static event Action<string> OnRewardedAdHiddenEvent;
	public static event Action<string, MaxSdkBase.Reward> OnRewardedAdReceivedRewardEvent;

	/// <summary>Error code of a load that found no ad.</summary>
	internal const int NO_FILL = 204;

	internal static void SdkInitialized()
	{
		AdSdkEvents.Raise(OnSdkInitializedEvent, h => h(new MaxSdkBase.SdkConfiguration()));
	}

	internal static void InterstitialLoadFailed(string _adUnitId)
	{
		AdSdkEvents.Raise(OnInterstitialLoadFailedEvent, h => h(_adUnitId, NO_FILL));
	}

	internal static void RewardedAdLoadFailed(string _adUnitId)
	{
		AdSdkEvents.Raise(OnRewardedAdLoadFailedEvent, h => h(_adUnitId, NO_FILL));
	}
}

/// <summary>AppLovin MAX on Android: initialises, never fills.</summary>
public class MaxSdkAndroid : MaxSdkBase
{
	public static void SetSdkKey(string sdkKey)
	{
	}

	/// <summary>Initialises: raises OnSdkInitializedEvent.</summary>
	public static void InitializeSdk()
	{
		MaxSdkCallbacks.SdkInitialized();
	}

	/// <summary>Loads an interstitial: no fill (load-failed event).</summary>
	public static void LoadInterstitial(string id)
	{
		MaxSdkCallbacks.InterstitialLoadFailed(id);
	}

	public static bool IsInterstitialReady(string id)
	{
		return false;
	}

	public static void ShowInterstitial(string id)
	{
		Debug.Log("MAX: ShowInterstitial(" + id + "): no ad loaded");
	}

	/// <summary>Loads a rewarded ad: no fill (load-failed event).</summary>
	public static void LoadRewardedAd(string id)
	{
		MaxSdkCallbacks.RewardedAdLoadFailed(id);
	}

	public static bool IsRewardedAdReady(string id)
	{
		return false;
	}

	public static void ShowRewardedAd(string id)
	{
		Debug.Log("MAX: ShowRewardedAd(" + id + "): no ad loaded");
	}

	public static void CreateBanner(string id, BannerPosition pos)
	{
	}

	public static void SetBannerBackgroundColor(string id, Color color)
	{
	}

	public static void ShowBanner(string id)
	{
		Debug.Log("MAX: ShowBanner(" + id + "): no ad");
	}

	public static void HideBanner(string id)
	{
	}
}

/// <summary>maio (video ads): initialises, never has an ad to show.</summary>
public class Maio
{
	public enum FailReason
	{
		AdStockOut,
	}

	public delegate void InitializedEventHandler();
	public delegate void ChangedCanShowEventHandler(string zoneId, bool newValue);
	public delegate void StartAdEventHandler(string zoneId);
	public delegate void FinishedAdEventHandler(string zoneId, int playtime, bool skipped, string rewardParam);
	public delegate void ClickedAdEventHandler(string zoneId);
	public delegate void ClosedAdEventHandler(string zoneId);
	public delegate void FailedEventHandler(string zoneId, FailReason reason);

	public static event InitializedEventHandler OnInitialized;
	public static event ChangedCanShowEventHandler OnChangedCanShow;
	public static event StartAdEventHandler OnStartAd;
	public static event FinishedAdEventHandler OnFinishedAd;
	public static event ClickedAdEventHandler OnClickedAd;
	public static event ClosedAdEventHandler OnClosedAd;
	public static event FailedEventHandler OnFailed;

	/// <summary>Starts the SDK: raises OnInitialized.</summary>
	public static void Start(string mediaId)
	{
		AdSdkEvents.Raise(OnInitialized, h => h());
	}

	public static bool CanShow(string zoneId)
	{
		return false;
	}

	public static void Show(string zoneId)
	{
		Debug.Log("maio: Show(" + zoneId + "): no ad");
	}
}

/// <summary>i-mobile's Unity plugin: registers and starts spots, shows nothing.</summary>
public class IMobileSdkAdsUnityPlugin
{
	public enum AdType
	{
		AD_TYPE_RECTANGLE,
	}

	public enum AdAlignPosition
	{
		LEFT,
		CENTER,
		RIGHT,
	}

	public enum AdValignPosition
	{
		TOP,
		BOTTOM,
	}

	private static int lastAdViewId = 0;

	public static void registerInline(string partnerId, string mediaId, string spotId)
	{
	}

	public static void registerFullScreen(string partnerId, string mediaId, string spotId)
	{
	}

	public static void addObserver(string gameObjectName)
	{
	}

	public static void start(string spotId)
	{
	}

	public static void show(string spotId)
	{
		Debug.Log("i-mobile: show(" + spotId + "): no ad");
	}

	/// <summary>Shows an inline ad view: returns its view id; the view stays empty.</summary>
	public static int show(string spotId, AdType adType, AdAlignPosition a, AdValignPosition v)
	{
		Debug.Log("i-mobile: show(" + spotId + ", " + adType + ", " + a + ", " + v + "): no ad");
		return ++lastAdViewId;
	}

	public static void setVisibility(int adViewId, bool visible)
	{
	}

	/// <summary>Asks for native ads: none come, so the callback is not called.</summary>
	public static void getNativeAdData(string spotId, Action<IMobileNativeAdObject[]> callback, bool isAdImageLoad)
	{
		Debug.Log("i-mobile: getNativeAdData(" + spotId + "): no ad");
	}
}

/// <summary>One i-mobile native ad: title, description and image.</summary>
public class IMobileNativeAdObject
{
	public string AdTitle { get; set; }
	public string AdDescription { get; set; }
	public Texture2D AdImage { get; set; }

	/// <summary>Makes the object open the ad when clicked: no input here, so nothing.</summary>
	public void setClickListener(GameObject go)
	{
	}
}
