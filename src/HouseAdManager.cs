/*
 * Chooses which house apps to advertise and fills a NativeAdManager panel and tk2d sprites with
 * the choice. Every app is an index into appDataList that matches its HouseAdType value.
 * Eligibility comes from comma-wrapped index lists (ShowAppData for icons, ShowNativeData for
 * native images), which rebuild themselves from release flags when they are empty or match
 * nothing, combined with texture checks and the exclusion of myType. UpdateRecommendApp picks a
 * native entry and then an icon entry and caches them in showRecommendNativeNo and
 * showRecommendAppNo. A value of -1 there means "draw again", and a value below -1 means "reuse
 * the native pick". PlayerPrefs counters decide when the LORMERIO_LINE entry is shown and
 * rewarded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HouseAdManager : SingletonCustom<HouseAdManager>
{
    /// <summary>
    /// 外部から参照するための自社広告の列挙子
    /// </summary>
    public enum HouseAdType
    {
        DROP_ERASER = 0,                // 消しゴムで机落とし            
        ERASER_PARTY = 1,              // 消しゴム必ず落とすゲーム        
        GOLF_ON_DESK = 2,              // 机上ゴルフ
        RULER_BATTLE = 3,              // 定規バトルゲーム
        TABLE_TENNIS_ON_DESK = 4,     // 机上卓球
        BASEBALL_ON_DESK = 5,          //机上野球
        SOCCER_ON_DESK = 6,            // 机上サッカー
        BOWLING_ON_DESK = 7,
        SHOGI_ON_DESK = 8,
        BASKETBALL_ON_DESK = 9,
        TENNIS_ON_DESK = 10,
        DROP_ERASER_BATTLE = 11,
        DODGEBALL_ON_DESK = 12,
        OMIKUJI = 13,
        SOCCER_ON_DESK_SWITCH = 14,
        OUR_DROP_ERASER = 15,
        TABLE_TENNIS_ON_DESK_SWITCH = 16,
        BASEBALL_ON_DESK_SWITCH = 17,
        BOWLING_ON_DESK_SWITCH = 18,
        KYUDO_ON_DESK = 19,
        VOLLEYBALL_ON_DESK = 20,
        SWIMMING_ON_DESK = 21,
        LORMERIO_LINE = 22,
        ERASER_BATTLE_ROYAL = 23,
        RUGBY_ON_DESK = 24,
        BADOMINTON_ON_DESK = 25,
        SKIJUMP_ON_DESK = 26,
        HANDBALL_ON_DESK = 27,
        KICK_BASE_BALL = 28,
        DROP_ERASER_CHALLENGE = 29,
        BICYCLE_RACING_ON_DESK = 30,
        FUTSAL_ON_DESK = 31,
        /// <summary>
        /// MAX is the number of real entries and bounds every index loop and random draw. It also
        /// serves as the default argument meaning "use the cached icon pick" in
        /// OpenRecommendAppStore.
        /// </summary>
        MAX = 32,
    }

    /// <summary>
    /// Describes one advertised app; a non-empty otherURL replaces the store link in all three URL
    /// getters.
    /// </summary>
    [System.Serializable]
    public struct AppData
    {
        /// <summary>アプリ名</summary>
        [SerializeField]
        public string appName;
        /// <summary>広告用紹介文</summary>
        [SerializeField]
        public string appDesc;
        /// <summary>パッケージID or バンドルID</summary>
        [SerializeField]
        public string packageId;
        /// <summary>Apple ID</summary>
        [SerializeField]
        public string appleId;
        /// <summary>アプリの広告に表示するアイコン</summary>
        [SerializeField]
        public Texture2D iconTex;
        /// <summary>アプリ以外のリンク先</summary>
        [SerializeField]
        public string otherURL;
        /// <summary>小ネイティブに表示する画像</summary>
        [SerializeField]
        public Texture2D nativeAdTex;
        /// <summary>リリースしているか</summary>
        public bool isReleased;
        /// <summary>
        /// Only APP_ICON entries survive the recommendation-icon checks, while entries of either
        /// type can be drawn for the native panel.
        /// </summary>
        public AdType adType;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_appName"></param>
        /// <param name="_appDesc"></param>
        /// <param name="_packageId"></param>
        /// <param name="_appleId"></param>
        /// <param name="_iconTexName"></param>
        /// <param name="_nativeAdTex"></param>
        /// <param name="_otherURL"></param>
        /// <param name="_isReleased"></param>
        /// <param name="_adType"></param>
        public AppData(string _appName, string _appDesc, string _packageId, string _appleId, Texture2D _iconTexName = null, Texture2D _nativeAdTex = null,
            string _otherURL = "", bool _isReleased = false, AdType _adType = AdType.APP_ICON)
        {
            // With the default arguments an entry has no textures, so CheckShowAppAd and
            // CheckShowNativeAd reject it. Its false isReleased also keeps it out of the rebuilt
            // default lists, except entry 0, which those lists add without checking.
            appName = _appName;
            appDesc = _appDesc;
            packageId = _packageId;
            appleId = _appleId;
            iconTex = _iconTexName;
            nativeAdTex = _nativeAdTex;
            otherURL = _otherURL;
            isReleased = _isReleased;
            adType = _adType;
        }

        /// <summary>
        /// URL 取得処理
        /// プラットフォーム毎に返すURLを変更します
        /// </summary>
        /// <returns></returns>
        public string GetUrl()
        {
            if(otherURL != "") { return otherURL; }
            string urlStr;
            // Only an iPhone player appends appleId to the iOS base. Every other platform, the
            // editor included, appends packageId to an Android base: the first base string in the
            // editor and the second on a device. Editor runs therefore always produce an Android
            // link.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                urlStr = appUrlIosBase + appleId;
            }
            else
            {
                if (Application.isEditor)
                {
                    urlStr = appUrlAndroidBase[0] + packageId;
                }
                else
                {
                    urlStr = appUrlAndroidBase[1] + packageId;
                }
            }
            return urlStr;
        }

        /// <summary>
        /// Android用URL取得処理
        /// Android自体でデバッグした時に間違った動きをしない為のもの
        /// </summary>
        /// <returns></returns>
        public string GetUrlAndroid()
        {
            // Repeats GetUrl's non-iPhone branch without the platform check, so it returns an
            // Android link even when running on an iPhone.
            if (otherURL != "") { return otherURL; }
            string urlStr;

            if (Application.isEditor)
            {
                urlStr = appUrlAndroidBase[0] + packageId;
            }
            else
            {
                urlStr = appUrlAndroidBase[1] + packageId;
            }
            return urlStr;
        }

        /// <summary>
        /// iOS用URL取得処理
        /// iOS自体でデバッグした時に間違った動きをしない為のもの
        /// </summary>
        /// <returns></returns>
        public string GetUrliOS()
        {
            if (otherURL != "") { return otherURL; }
            // No platform or editor check is made, so the iOS link comes back on any platform.
            return appUrlIosBase + appleId;
        }
    }

    /// <summary>
    /// 広告のタイプ
    /// </summary>
    public enum AdType
    {
        /// <summary>
        /// May be drawn as a recommendation icon and also as native panel content.
        /// </summary>
        APP_ICON,
        /// <summary>
        /// May be drawn for the native panel only; the icon draw loops reject it.
        /// </summary>
        NATIVE_ONLY,
    }

    /// <summary>
    /// 自分自身の広告タイプ
    /// </summary>
    public HouseAdType myType;

    /// <summary>
    /// ネイティブ用の自社広告の番号
    /// ネイティブに表示するものは、切り替えを見慣れない様に一つに留めておく
    /// </summary>
    private int imNativeHouseAdNo;

    /// <summary>
    /// レコメンド文言を選ぶ場合に使う番号
    /// </summary>
    public int showRecommendTextNo;

    /// <summary>アプリのデータ</summary>
    public AppData[] appDataList = new AppData[]
    {
        new AppData("消しゴム落とし", "弾いて！ぶつけて！突き落とせ！ " +
        "懐かしの消しゴム落としが人気ゲームアプリで登場！ 敵の消しゴムを机の外へ弾き飛ばせ！", "jp.co.dravito.lormerio.droperaser", "000000000"),
    };

    /// <summary>
    /// 小ネイティブで出す広告番号リスト
    /// </summary>
    public int[] nativeAdList = new int[] { 0, 1, 8, 9, 14, 15 };

    void Awake()
    {
        imNativeHouseAdNo = 0;
        // Both cached picks start at -1 so the first UpdateRecommendApp draws fresh ones. Clearing
        // showAppData makes its first read rebuild the default list.
        showRecommendAppNo = -1;
        showRecommendTextNo = 0;
        showRecommendNativeNo = -1;
        showAppData = "";
    }

    /// <summary>
    /// 紹介用スプライトの更新処理
    /// </summary>
    /// <param name="_text"></param>
    /// <param name="_appBtn"></param>
    public void UpdateRecommendApp(tk2dSprite _text, tk2dSprite _appBtn)
    {
        // A cached native pick is kept as long as nativeAdList still contains it. Otherwise, or
        // when nothing is cached, random nativeAdList entries are drawn until CheckShowNativeAd
        // accepts one.
        while (true)
        {
            if (showRecommendNativeNo < 0)
            {
                while (true)
                {
                    showRecommendNativeNo = nativeAdList[Random.Range(0, nativeAdList.Length)];

                    if (CheckShowNativeAd(showRecommendNativeNo))
                    {
                        // アプリ番号をネイティブから引き継ぐ場合はアイコン広告のみにする
                        if (showRecommendAppNo < -1 && appDataList[showRecommendNativeNo].adType != AdType.APP_ICON)
                        {
                            // When the icon pick will inherit this number (showRecommendAppNo
                            // below -1), only APP_ICON entries are accepted for the native pick.
                            continue;
                        }
                        
                        break;
                    }
                }
                break;
            }

            // A kept pick is checked only for membership in nativeAdList, not against the show
            // list, textures or myType again.
            if (CheckNativeAd(showRecommendNativeNo))
            {
                break;
            }
            // Setting the pick to -1 makes the next pass of the loop draw a fresh one.
            showRecommendNativeNo = -1;
        }

        //画像を設定
        if (adObj.adTex != null)
        {
            // The image, title and description targets are optional on the panel and are skipped
            // when unassigned. The click listener is set in every case.
            adObj.adTex.texture = GetNativeHouseAdData(showRecommendNativeNo).nativeAdTex;
        }
        //広告をクリックした時の処理を設定
        adObj.SetHouseAdClickListener(GetNativeHouseAdData(showRecommendNativeNo));

        //タイトルを設定
        if (adObj.adTitle != null)
        {
            adObj.adTitle.text = GetNativeHouseAdData(showRecommendNativeNo).appName;
        }
        //説明を設定
        if (adObj.adDescription != null)
        {
            adObj.adDescription.text = GetNativeHouseAdData(showRecommendNativeNo).appDesc;
        }

        //文言設定 
        if (showRecommendTextNo < 0) showRecommendTextNo = Random.Range(0, recommendTextNum);

        // Awake sets showRecommendTextNo to 0, so the random draw above runs only after it is set
        // negative. A number at or above recommendTextNum falls back to sprite 0. Example with
        // recommendTextNum 3: number 2 uses the base name plus 2, and number 5 uses the base name
        // plus 0.
        if (showRecommendTextNo < recommendTextNum)
        {
            _text.SetSprite(recommendTextNameBase + showRecommendTextNo);
        }
        else
        {
            _text.SetSprite(recommendTextNameBase + 0);
        }


        while (true)
        {
            // At -1, numbers are drawn over all HouseAdType values until one passes CheckShowAppAd
            // and is APP_ICON. Below -1, the native pick is copied. A cached non-negative pick is
            // kept while it still passes those checks; otherwise it is reset and redrawn on the
            // next pass.
            if (showRecommendAppNo < 0)
            {
                if (showRecommendAppNo < -1)
                {
                    showRecommendAppNo = showRecommendNativeNo;
                }
                else
                {
                    do
                    {
                        showRecommendAppNo = Random.Range(0, (int)HouseAdType.MAX);
                    }
                    while (!CheckShowAppAd(showRecommendAppNo) || appDataList[showRecommendAppNo].adType != AdType.APP_ICON); // 表示しないアプリだったら再抽選

                }
                
            }else if (!CheckShowAppAd(showRecommendAppNo) || appDataList[showRecommendAppNo].adType != AdType.APP_ICON)
            {
                showRecommendAppNo = -1;
                continue;
            }

            //アイコンを設定
            if (appDataList[showRecommendAppNo].adType == AdType.APP_ICON)
            {
                // The icon texture's name is used as the sprite name, so the tk2d collection
                // behind _appBtn needs a sprite with that name.
                _appBtn.SetSprite(appDataList[showRecommendAppNo].iconTex.name);

                break;
            }
            // Reached only when a number copied from the native pick is not APP_ICON. That can
            // happen when the native pick was kept from an earlier call instead of being drawn
            // under the icon-only rule.
            showRecommendAppNo = -1;

        }
    }

    /// <summary>
    /// レコメンドネイティブの表示処理
    /// </summary>
    /// <param name="_show"></param>
    public void ShowRecommendNative(bool _show = true)
    {
        // 画像表示処理に置き換え
        adObj.Show(_show, false);
    }

    /// <summary>
    /// ネイティブ広告の表示取得
    /// </summary>
    /// <returns></returns>
    public bool IsShowNative()
    {
        // Reports only whether the panel's own GameObject is active, as NativeAdManager.IsShow
        // reads activeSelf.
        return adObj.IsShow();
    }

    /// <summary>
    /// アプリストアを開くための処理
    /// </summary>
    /// <param name="_appType"></param>
    public void OpenRecommendAppStore(HouseAdType _appType= HouseAdType.MAX)
    {
        int myType;
        // MAX, the default, uses the cached icon pick, so UpdateRecommendApp must have set it
        // first. Any other value opens that app's link directly.
        if (_appType == HouseAdType.MAX)
        {
            myType = showRecommendAppNo;
        }else
        {
            myType = (int)_appType;
        }

        Application.OpenURL(appDataList[myType].GetUrl());
    }

    /// <summary>
    /// ネイティブ広告に表示する自社広告を見借りて選ぶ
    /// 
    /// ネイティブの自社広告の切り替えを見慣れなくするために、
    /// シーンを跨ぐ毎に書き替える様にする
    /// </summary>
    public void RandomSelectNativeHouseAdNo()
    {
        // Draws again until CheckShowNativeAd accepts. At least one nativeAdList entry therefore
        // needs to be in ShowNativeData, have a native texture and differ from myType.
        do
        {
            imNativeHouseAdNo = nativeAdList[Random.Range(0, nativeAdList.Length)];
        }
        while (!CheckShowNativeAd(imNativeHouseAdNo));
    }

    /// <summary>
    /// ネイティブ用の広告データ取得処理
    /// </summary>
    /// <param name="_no"></param>
    /// <returns></returns>
    public AppData GetNativeHouseAdData(int _no = -1)
    {
        // -1, the default, means the stored imNativeHouseAdNo, which is set to 0 in Awake and
        // changed only by RandomSelectNativeHouseAdNo. Any other value indexes appDataList
        // directly.
        if (_no == -1) _no = imNativeHouseAdNo;
        return appDataList[_no];
    }

    /// <summary>
    /// 表示する広告の検索
    /// </summary>
    public string ShowAppData
    {
        get
        {
            // An empty list is rebuilt by assigning through the setter, so the first read after
            // Awake returns the default list of released apps.
            if (showAppData == "")
            {
                ShowAppData = "";
            }
            return showAppData;
        }
        set
        {
            showAppData = value;

            bool isFoundNotMyAd = false;
            // The assigned list is kept only if at least one index in it passes CheckShowAppAd. A
            // list naming only this app or entries without icons is therefore replaced as well.
            if (showAppData != "")
            {
                for(int i = 0; i < (int)HouseAdType.MAX; i++)
                {
                    // The candidate string is passed explicitly so each index is tested against
                    // the value being set.
                    if (CheckShowAppAd(i, showAppData))
                    {
                        isFoundNotMyAd = true;
                        break;
                    }
                }
            }
            
            if (!isFoundNotMyAd)
            {
                // Entry 0 goes in whenever it is not myType, released or not. When myType is 0,
                // entry 1 takes its place even if unreleased, and the loop may append 1 again;
                // duplicates do not change the IndexOf lookups. Example: with myType 3 and entries
                // 2 and 5 released, an unmatched value becomes ",0,2,5,".
                if (CheckMyAd(0))
                {
                    showAppData = ",1,";
                }
                else
                {
                    showAppData = ",0,";
                }
                for (int i = 1; i < (int)HouseAdType.MAX; i++)
                {
                    if(i != (int)myType && appDataList[i].isReleased)
                    {
                        showAppData += i + ",";
                    }
                }
            }
        }
    }

    public string ShowNativeData
    {
        get
        {
            if (showNativeData == "")
            {
                ShowNativeData = "";
            }
            return showNativeData;
        }
        set
        {
            showNativeData = value;

            bool isFoundNotMyAd = false;
            if (showNativeData != "")
            {
                for (int i = 0; i < (int)HouseAdType.MAX; i++)
                {
                    if (CheckShowNativeAd(i, showNativeData))
                    {
                        isFoundNotMyAd = true;
                        break;
                    }
                }
            }

            if (!isFoundNotMyAd)
            {
                // Unlike ShowAppData, nothing replaces entry 0 when it is myType. The default then
                // starts with a lone comma. Example: with myType 0 and entries 4 and 7 released,
                // the result is ",4,7,".
                if (!CheckMyAd(0))
                {
                    showNativeData = ",0,";
                }
                else
                {
                    showNativeData = ",";
                }
                for (int i = 1; i < (int)HouseAdType.MAX; i++)
                {
                    if (i != (int)myType && appDataList[i].isReleased)
                    {
                        showNativeData += i + ",";
                    }
                }
            }
        }
    }

    /// <summary>
    /// 自分の広告の検索処理
    /// </summary>
    /// <param name="_adNo"></param>
    /// <returns></returns>
    public bool CheckMyAd(int _adNo)
    {
        // Compares by enum value, so any int can be tested, including ones outside HouseAdType's
        // range.
        return myType == (HouseAdType)_adNo;
    }

    /// <summary>
    /// 自分のアプリ以外の検索処理
    /// </summary>
    /// <param name="_adNo"></param>
    /// <param name="_showData"></param>
    /// <returns></returns>
    public bool CheckShowAppAd(int _adNo, string _showData = null)
    {
        // A null argument means the current ShowAppData, whose read may rebuild that list. The
        // checks run in order and stop at the first failure: index below MAX, not this app, an
        // icon texture present, and the index wrapped in commas found in the list. The commas keep
        // 1 from matching inside ",12,".
        if (_showData == null)
        {
            _showData = ShowAppData;
        }

        //表示C#情報ないと非表示のロジックが入ってしまうので判別
        return (_adNo < (int)HouseAdType.MAX)
            && !CheckMyAd(_adNo)
            && (appDataList[_adNo].iconTex != null)
            && _showData.IndexOf("," + _adNo + ",") >= 0;
    }

    /// <summary>
    /// 自分のアプリ以外の検索処理
    /// </summary>
    /// <param name="_adNo"></param>
    /// <param name="_showData"></param>
    /// <returns></returns>
    public bool CheckShowNativeAd(int _adNo, string _showData = null)
    {
        if (_showData == null)
        {
            // Same rules as CheckShowAppAd, but against ShowNativeData and the native image
            // instead of the icon.
            _showData = ShowNativeData;
        }

        //表示C#情報ないと非表示のロジックが入ってしまうので判別
        return (_adNo < (int)HouseAdType.MAX)
            && !CheckMyAd(_adNo)
            && (appDataList[_adNo].nativeAdTex != null)
            && _showData.IndexOf("," + _adNo + ",") >= 0;
    }

    /// <summary>
    /// ネイティブ広告に表示する広告化どうかチェック処理
    /// </summary>
    /// <param name="_adNo"></param>
    /// <returns></returns>
    public bool CheckNativeAd(int _adNo)
    {
        // Tests membership in nativeAdList only; textures, release flags and myType are not
        // considered.
        for (int i = 0; i < nativeAdList.Length; i++)
        {
            if (_adNo == nativeAdList[i])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// レコメンドアプリのURLを取得
    /// </summary>
    /// <returns></returns>
    public string GetAppUrl(HouseAdType _appType = HouseAdType.MAX)
    {
        // Indexes appDataList by the given type's value. The caller in this class passes
        // LORMERIO_LINE.
        return appDataList[(int)_appType].GetUrl();
    }

    /// <summary>
    /// 広告のロード完了フラグ
    /// </summary>
    /// <returns></returns>
    public bool IsLoaded()
    {
        // True once both picks hold a number other than -1; values below -1 count as loaded too.
        return showRecommendAppNo != -1 && showRecommendNativeNo != -1;
    }






    /// <summary>
    /// The panel that UpdateRecommendApp, ShowLineFriendRegister, ShowRecommendNative and
    /// IsShowNative all act on; it has to be assigned before any of them run.
    /// </summary>
    public NativeAdManager adObj;
    public tk2dSpriteCollectionData scHouseAd;

    /// <summary>
    /// 紹介文言の数
    /// </summary>
    public int recommendTextNum = 3;
    /// <summary>
    /// 紹介文言のファイル名の先頭文字列
    /// </summary>
    private string recommendTextNameBase = "text_recommend_";

    /// <summary>
    /// ネイティブ広告のどの番号が最後に計算したか
    /// </summary>
    public int showRecommendAppNo = -1;

    /// <summary>
    /// ネイティブ広告のどの番号が最後に計算したか
    /// </summary>
    public int showRecommendNativeNo = -1;

    /// <summary>
    /// 表示するアプリ情報
    /// </summary>
    private string showAppData = "";

    /// <summary>
    /// 表示するネイティブ用の情報
    /// </summary>
    private string showNativeData = "";

    /// <summary>
    /// ネイティブ広告を表示する際のPrefs検索用
    /// </summary>
    private string PREF_NATIVCE_AD_DATA = "PREF_NATIVCE_AD_DATA";
    /// <summary>
    /// ネイティブ広告を表示する際のPrefs検索用
    /// </summary>
    private string DEF_NATIVCE_AD_DATA = ",0,20,27,5,6,7,23,";
    /// <summary>
    /// ネイティブ広告を表示する際のPrefs書き込む情報
    /// </summary>
    private string PrefNativeAdData
    {
        set
        {
            PlayerPrefs.SetString(PREF_NATIVCE_AD_DATA, value);
        }
        get
        {
            // When nothing is saved, reads fall back to DEF_NATIVCE_AD_DATA, a comma-wrapped index
            // list in the same format as the show lists.
            return PlayerPrefs.GetString(PREF_NATIVCE_AD_DATA, DEF_NATIVCE_AD_DATA);
        }
    }

    /// <summary>おすすめURLリンクのベース http・・・</summary>
    private static readonly string[] appUrlAndroidBase = { "https://play.google.com/store/apps/details?id=", "market://details?id=" };
    /// <summary>おすすめiOSのリンクのベース</summary>
    private static readonly string appUrlIosBase = "https://itunes.apple.com/jp/app/id";

    /// <summary>
    /// レビュー用処理関数
    /// </summary>
    private string SAVE_LINE_FLG = "SAVE_REVIEW_FLG";
    /// <summary>
    /// レビュー用処理関数
    /// </summary>
    private string SAVE_LINE_COUNT = "SAVE_REVIEW_COUNT";
    /// <summary>
    /// レビュー用処理関数
    /// </summary>
    private int FIRST_INTERVAL = 3;
    /// <summary>
    /// レビュー用処理関数
    /// </summary>
    private int SECOND_INTERVAL = 10;

    /// <summary>
    /// LINEフレンド登録処理
    /// </summary>
    private string PREF_LINE_FRIEND_REGISTER = "PREF_LINE_FRIEND_REGISTER";
    /// <summary>
    /// Appended to the flag and counter key names. It stays 0 unless assigned, so those keys end in
    /// 0.
    /// </summary>
    private int LINE_SHOW_NO;
    /// <summary>
    /// LINEフレンド登録フラグ取得
    /// </summary>
    public bool LineFriendRegister
    {
        // Stored as an int, with 1 for true and 0 for false; a missing key reads as false.
        get { return PlayerPrefs.GetInt(PREF_LINE_FRIEND_REGISTER, 0) == 1; }
        set { PlayerPrefs.SetInt(PREF_LINE_FRIEND_REGISTER, value ? 1 : 0); }
    }

    /// <summary>
    /// LINEフレンド登録報酬付与
    /// </summary>
    public void PresentLineFriendRegister()
    {
        // The saved flag lets the 1000-point grant happen only once, across sessions as well, and
        // reads go through the singleton instance.
        if (!SingletonCustom<HouseAdManager>.Instance.LineFriendRegister)
        {
            SingletonCustom<HouseAdManager>.Instance.LineFriendRegister = true;
            GameSaveData.AddHavePoint(1000, true);

            StartCoroutine(_PlayPointGetProduction());
        }
    }
    private IEnumerator _PlayPointGetProduction()
    {
        // Records whether the panel was open at the start. The animation later receives 260 in
        // that case and 0 otherwise.
        bool isShow = IsShowNative();

        // ネイティブ広告が閉じるまで待機
        while (true)
        {
            // Waits at least one frame before checking, then keeps waiting until the native panel
            // is no longer active.
            yield return null;
            if (!IsShowNative()) break;
        }


        SingletonRuntime<PointGetProduction>.Instance.Play(1000, false, null, isShow? 260:0, true);
    }

    public void CheckShowLineFriendRegister(string _url)
    {
        // The whole URL string is compared with the LORMERIO_LINE entry's GetUrl result, so any
        // click that opens that exact link grants the reward.
        if (_url == GetAppUrl(HouseAdType.LORMERIO_LINE))
        {
            PresentLineFriendRegister();
        }
    }

    private void ShowLineFriendRegister()
    {
        // Number 22 is HouseAdType.LORMERIO_LINE, the chat-account entry.
        showRecommendNativeNo = 22;
        //画像を設定
        if (adObj.adTex != null)
        {
            adObj.adTex.texture = GetNativeHouseAdData(showRecommendNativeNo).nativeAdTex;
        }
        //広告をクリックした時の処理を設定
        adObj.SetHouseAdClickListener(GetNativeHouseAdData(showRecommendNativeNo));

        //タイトルを設定
        if (adObj.adTitle != null)
        {
            adObj.adTitle.text = GetNativeHouseAdData(showRecommendNativeNo).appName;
        }
        //説明を設定
        if (adObj.adDescription != null)
        {
            adObj.adDescription.text = GetNativeHouseAdData(showRecommendNativeNo).appDesc;
        }

        // Fills the panel with entry 22 the same way UpdateRecommendApp does, then shows it
        // without opening a layer. It also overwrites showRecommendNativeNo, and the next
        // UpdateRecommendApp keeps 22 only if nativeAdList contains it.
        ShowRecommendNative(true);
    }

    public bool CheckShowLineFriendRegister()
    {
        // The counter advances only while the reward is unclaimed and the flag key reads 0.
        if (!LineFriendRegister && PlayerPrefs.GetInt(SAVE_LINE_FLG + LINE_SHOW_NO, 0) == 0)
        {
            // 数を足していく
            PlayerPrefs.SetInt(SAVE_LINE_COUNT + LINE_SHOW_NO, PlayerPrefs.GetInt(SAVE_LINE_COUNT + LINE_SHOW_NO) + 1);
            // Writes the new count to disk right away.
            PlayerPrefs.Save();
            // The entry shows on the 3rd counted call and then on every 10th. Example: counts 3,
            // 10, 20 and 30 return true, while 4 to 9 return false.
            if (PlayerPrefs.GetInt(SAVE_LINE_COUNT + LINE_SHOW_NO, 0) == FIRST_INTERVAL ||
                PlayerPrefs.GetInt(SAVE_LINE_COUNT + LINE_SHOW_NO, 0) % SECOND_INTERVAL == 0)
            {
                ShowLineFriendRegister();
                return true;
            }
        }
        return false;
    }
}
