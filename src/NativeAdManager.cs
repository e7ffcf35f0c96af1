/*
 * Drives a native-ad-style panel that also acts as a loading screen. LoadStart greys out the start
 * button and starts a timed gauge. Update fills the gauge along a randomly chosen curve; when time
 * runs out it swaps in the ready sprites, pulses the button and switches the loading texts. Only
 * then does ClickStart run the stored callback, after a short delay. Show toggles the panel and
 * the bottom banner in opposite states, and SetHouseAdClickListener binds the image and button to
 * open an AppData link and report it to HouseAdManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NativeAdManager : MonoBehaviour
{
    [SerializeField, Header("ゲージ画像")]
    public Image gaugeTex;
    /// <summary>
    /// Chosen at random on each LoadStart. The curve list needs at least one entry whenever
    /// gaugeTex is assigned.
    /// </summary>
    private int animetionCarveNo;

    [SerializeField]
    private List<AnimationCurve> animetionCarve = new List<AnimationCurve>();

    [Header("タイトル")]
    public Text adTitle;
    [Header("説明")]
    public Text adDescription;
    [Header("画像")]
    public RawImage adTex;
    [Header("広告ボタン")]
    public Image adButton;
    [SerializeField, Header("スタートボタン")]
    private Image startButton;
    [SerializeField, Header("スタートボタンテキスト画像")]
    private Image startButtonText;
    [SerializeField, Header("ロードテキスト(読込中)")]
    private Image loadingTextNow;
    [SerializeField, Header("ロードテキスト(読込完了)")]
    private Image loadingTextEnd;
    [SerializeField, Header("見出し背景(読込中)")]
    private Image headLineNow;
    [SerializeField, Header("見出し背景(読込完了)")]
    private Image headLineEnd;

    /// <summary>自社広告の番号</summary>
    private int houseAdNo;

    // ロード用
    private float LOAD_TIME;
    /// <summary>
    /// Counts up toward LOAD_TIME while isLoad is true; LoadStart resets both.
    /// </summary>
    private float loadTime;
    private bool isLoad;
    /// <summary>
    /// Run by the _CallBack coroutine after a start click; a null value is skipped.
    /// </summary>
    private System.Action callBack;
    private System.Action adClickEvent;
    private Color colorTemp;

    [SerializeField, Header("先行後攻ルーレット")]
    private TurnOrderRouletteManager rouletteManager;

    [SerializeField, Header("差し替え用スタートボタン画像")]
    private Sprite[] startTex;
    [SerializeField, Header("差し替え用スタートボタンテキスト")]
    private Sprite[] startText;

    [SerializeField, Header("ネイティブオブジェクト")]
    private GameObject nativeObj;

    private void OnDisable()
    {
        CancelInvoke();

    }

    private void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
    }

    private void OpenLayer()
    {
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
    }
    private bool IsActive()
    {
        // Delegate equality compares target and method, so this is true when this instance's
        // LayerEnd is the scene manager's current close callback.
        return (SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == new SceneManager.LayerClose(LayerEnd));
    }

    void Update()
    {
        if (isLoad)
        {
            loadTime += Time.deltaTime;

            // At the end time the gauge is pinned full and the button turns white with the ready
            // sprites at index 1. The button then pulses between its scale and 1.1 in a linear
            // ping-pong, and the loading-now objects give way to the loading-done ones.
            if (loadTime >= LOAD_TIME)
            {
                loadTime = LOAD_TIME;
                isLoad = false;

                // gray→white色
                if (startButton != null)
                {
                    colorTemp = ColorPalet.white;
                    this.startButton.color = colorTemp;
                    this.startButtonText.color = colorTemp;

                    startButton.sprite = startTex[1];
                    startButtonText.sprite = startText[1];



                    // スタートボタンを膨らませる
                    iTween.ScaleTo(startButton.gameObject, iTween.Hash(
                        "x", 1.1,
                        "y", 1.1,
                        "time", 0.5f,
                        "islocal", true,
                        "EaseType", iTween.EaseType.linear,
                        "looptype", iTween.LoopType.pingPong
                    ));

                }

                


                // ロード中テキスト・背景
                if (loadingTextNow != null)
                {
                    loadingTextNow.gameObject.SetActive(false);
                    // The headline backgrounds are guarded only by their paired text fields, so
                    // each pair has to be assigned together.
                    headLineNow.gameObject.SetActive(false);
                }
                if (loadingTextEnd != null)
                {
                    loadingTextEnd.gameObject.SetActive(true);
                    headLineEnd.gameObject.SetActive(true);
                }
                // ゲージフル
                if (gaugeTex != null)
                {
                    gaugeTex.fillAmount = 1;
                }

            }
            else
            {
                // ゲージMAXへ
                if (gaugeTex != null)
                {
                    // Example: with LOAD_TIME 6 and loadTime 3, the chosen curve is sampled at
                    // 0.5.
                    gaugeTex.fillAmount = animetionCarve[animetionCarveNo].Evaluate(loadTime / LOAD_TIME);
                }
            }
        }
    }

    /// <summary>
    /// ロード処理を行い、終わると画面のタッチが可能になります
    /// </summary>
    public void LoadStart(System.Action _callBack = null)
    {
        callBack = _callBack;
        loadTime = 0;
        isLoad = true;
        // The debug check shortens loading to 0.1 s; otherwise the length is random between 5 and
        // 7 seconds.
        if(DebugManager.Instance.IsDebug(DebugManager.DEBUG_TYPE.MAX))
        {
            LOAD_TIME = 0.1f;
        }else
        {
            LOAD_TIME = Random.Range(5f, 7f);
        }

        animetionCarveNo = Random.Range(0, animetionCarve.Count);
        // Stops the pulse from a previous load and resets the scale, because the ping-pong leaves
        // the button at whatever size it had reached.
        iTween.Stop(startButton.gameObject, "scale");

        colorTemp = ColorPalet.gray;
        this.startButton.color = colorTemp;
        this.startButtonText.color = colorTemp;

        // Index 0 holds the waiting-look sprites and index 1 the ready ones.
        startButton.sprite = startTex[0];
        startButtonText.sprite = startText[0];

        this.startButton.transform.localScale = Vector3.one;

        loadingTextEnd.gameObject.SetActive(false);
        headLineEnd.gameObject.SetActive(false);
        loadingTextNow.gameObject.SetActive(true);
        headLineNow.gameObject.SetActive(true);

        if (rouletteManager != null)
        {
            // The roulette receives the same duration as the gauge.
            rouletteManager.StartRoulette(LOAD_TIME);
        }
    }

    /// <summary>
    /// 小ネイティブ広告を表示するのに必要な処理 
    /// _openLayer : trueだとunable_ios9_ipadの対策になる
    /// 広告を表示しないといけない場面では必ずtrueにしておくこと
    /// 今回はスプライトで作っている
    /// 画像を表示するかどうかのテスト
    /// </summary>
    /// <param name="_flg"></param>
    /// <param name="_openLayer"></param>
    public void Show(bool _flg = true, bool _openLayer = false)
    {
        //　ゲージテクスチャを更新
        if (gaugeTex != null)
            gaugeTex.fillAmount = 0;


        //　ロード中テキスト・背景
        if (loadingTextNow != null)
        {
            loadingTextNow.gameObject.SetActive(true);
            headLineNow.gameObject.SetActive(true);
        }
        if (loadingTextEnd != null)
        {
            loadingTextEnd.gameObject.SetActive(false);
            headLineEnd.gameObject.SetActive(false);
        }

        // The gauge and loading texts are reset even when hiding, so the next showing starts
        // empty.
        this.gameObject.SetActive(_flg);

        //　表示・非表示時の動作
        if (_openLayer)
        {
            OpenLayer();
        }
        // nativeObj is reactivated on every call, hiding included, which undoes an earlier
        // SetNativeObjActive(false).
        SetNativeObjActive(true);

        // The bottom banner is shown when the panel hides and hidden when it shows.
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, !_flg);
    }

    /// <summary>
    /// ネイティブ広告オブジェクトのSetActive設定処理
    ///　＊ ダイアログを開いたとき用
    /// </summary>
    public void SetNativeObjActive(bool _isActive)
    {
        if (nativeObj != null) nativeObj.SetActive(_isActive);
    }

    /// <summary>
    /// 表示されているか
    /// </summary>
    /// <returns></returns>
    public bool IsShow()
    {
        return gameObject.activeSelf;
    }

    /// <summary>
    /// スタートボタンをクリックした時の処理
    /// </summary>
    public void ClickStart()
    {
        // Clicks are ignored until Update has turned on the loading-done text, so the callback
        // cannot run mid-load.
        if (!loadingTextEnd.gameObject.activeSelf) return;

        //SEを鳴らす
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        StartCoroutine(_CallBack());
    }

    public IEnumerator _CallBack()
    {
        yield return new WaitForSeconds(0.15f);
        callBack?.Invoke();
    }

    /// <summary>
    /// ネイティブ広告ートルの自社広告をクリックした時の処理
    /// </summary>
    public void SetHouseAdClickListener(HouseAdManager.AppData _data)
    {
        Debug.Log("自社広告用クリックイベント設定");
        if (adTex != null)
        {
            // Old listeners are removed first so repeated calls do not stack several open-link
            // actions on one click.
            adTex.GetComponent<Button>().onClick.RemoveAllListeners();
            adTex.GetComponent<Button>().onClick.AddListener(() =>
            {
                Debug.Log("クリック");
                Application.OpenURL(_data.GetUrl());
                SingletonCustom<HouseAdManager>.Instance.CheckShowLineFriendRegister(_data.GetUrl());
            });
        }

        if (adButton != null)
        {
            adButton.GetComponent<Button>().onClick.RemoveAllListeners();
            // The image opens the link at once, while the button plays a sound and opens it after
            // 0.4 s through ClickCheck.
            adButton.GetComponent<Button>().onClick.AddListener(() =>
            {
                Debug.Log("クリック");
                ClickCheck(_data.GetUrl());
            });
        }
    }

    /// <summary>
    /// クリック処理
    /// </summary>
    public void ClickCheck(string _url)
    {
        //SEを鳴らす
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        StartCoroutine(_ClickCheck(_url));
    }
    private IEnumerator _ClickCheck(string _url)
    {
        yield return new WaitForSeconds(0.4f);
        Application.OpenURL(_url);
        SingletonCustom<HouseAdManager>.Instance.CheckShowLineFriendRegister(_url);
    }

    public void ClickClose()
    {
        //　小ネイティブ広告を閉じる
        Show(false);

        // SEを鳴らす
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }
}
