/*
 * Opens a dialog that advertises one released app, chosen by releaseApp, as soon as the component
 * starts, and offers buttons that open store pages. Open registers LayerEnd with the scene
 * manager, puts the app's icon and name into the layout, fades in the backdrop and scales the
 * dialog up. Close plays these animations in reverse, and CloseComplete hides the backdrop and the
 * optional light and then reports completion to the scene manager. Each button handler checks
 * IsActive first, so no handler runs while another layer is on top. The backdrop's active state is
 * the open flag, and isDialogAnimation holds off a return while a tween is still running.
 */
using UnityEngine;

public class EraserPartyCollaboDialog : MonoBehaviour
{
    /// <summary>
    /// Cast to int to index the house-ad app list for the icon and the name; ClickDLApp also passes
    /// it as the key for the store link.
    /// </summary>
    [SerializeField, Header("リリースアプリ")]
    private HouseAdManager.HouseAdType releaseApp;
    [SerializeField, Header("アプリ名色")]
    private Color appNameColor;
    [SerializeField, Header("アイコン")]
    private tk2dButtonController icon;
    [SerializeField, Header("アプリ名")]
    private TextMesh[] appName;

    [SerializeField, Header("ヘルプ開閉時間")]
    private float OPEN_TIME = 0.5f;

    [SerializeField, Header("背景")]
    private tk2dSpriteController backGround;
    [SerializeField, Header("背景フェードAlpha値")]
    private float FADE_ALPHA = 0.5f;
    [SerializeField, Header("ダイアログ")]
    private GameObject dialog;

    /// <summary>
    /// Working color for the tweens; only its alpha is changed from the sprite's current color.
    /// </summary>
    private Color colorTemp;
    private bool isDialogAnimation;
    [SerializeField, Header("ライト")]
    private GameObject directionalLight;

    private void Start()
    {
        Open();
    }

    /// <summary>
    /// A layer-close request goes through the same checks as the return button.
    /// </summary>
    private void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
        ClickReturnButton();
    }
    private void OpenLayer()
    {
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
    }
    private bool IsActive()
    {
        // True only while this dialog's LayerEnd is the scene manager's current close callback.
        return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
    }

    public void Open()
    {
        // An open dialog returns early, so the callback is not registered twice and the tweens do
        // not restart.
        if (IsOpen())
            return;
        // The callback is registered first; after that the icon texture is set to the name of the
        // release app's icon texture.
        OpenLayer();

        //アイコン差し替え
        icon.TextureName = SingletonCustom<HouseAdManager>.Instance.appDataList[(int)releaseApp].iconTex.name;

        //アプリ名差し替え
        for (int i = 0; i < appName.Length; ++i)
        {
            // String.Replace leaves the text unchanged when the placeholder is absent, so after
            // the first open a later open keeps the name that was already inserted; the color is
            // applied every time.
            appName[i].text = appName[i].text.Replace("アプリ名", SingletonCustom<HouseAdManager>.Instance.appDataList[(int)releaseApp].appName);
            appName[i].color = appNameColor;
        }

        isDialogAnimation = true;

        iTween.Stop(backGround.gameObject);

        colorTemp = backGround.SpriteColor;
        // With the defaults the backdrop fades to 0.5 alpha in 0.25 s, while the dialog takes the
        // full 0.5 s to scale up.
        colorTemp.a = FADE_ALPHA;

        backGround.gameObject.SetActive(true);
        iTween.ColorTo(backGround.gameObject, iTween.Hash(iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true,
                                                                 iTween.PARAM_LIST.COLOR, colorTemp,
                                                                 iTween.PARAM_LIST.TIME, OPEN_TIME * 0.5f));

        iTween.Stop(dialog);

        // The scale-up always starts from zero, so easeOutBack overshoots slightly before it
        // settles at 1.
        dialog.transform.SetLocalScale(0, 0, 1);

        dialog.SetActive(true);
        // OpenComplete is called by its string name when the tween ends; that call is the only
        // place this open path clears isDialogAnimation.
        iTween.ScaleTo(dialog, iTween.Hash(iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true, 
                                                iTween.PARAM_LIST.X, 1.0f,
                                                iTween.PARAM_LIST.Y, 1.0f,
                                                iTween.PARAM_LIST.TIME, OPEN_TIME,
                                                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack,
                                                iTween.PARAM_LIST.CALL_END_METHOD_TARGET, this.gameObject,
                                                iTween.PARAM_LIST.CALL_END_METHOD, "OpenComplete"));

        // The light may be left unassigned in this dialog, so both the switch-on and the
        // switch-off check for null.
        if (directionalLight != null)
        {
            directionalLight.SetActive(true);
        }
    }

    public void OpenComplete()
    {
        isDialogAnimation = false;
        Debug.Log("OpenComplete");
    }

    public void ClickReturnButton()
    {
        if (IsActive() == false) { return; }

        // Returns while the dialog is closed or while an open or close animation is still in
        // progress.
        if (IsOpen() == false || isDialogAnimation)
        {
            return;
        }

        Close();
    }

    public void Close()
    {
        isDialogAnimation = true;

        iTween.Stop(backGround.gameObject);

        colorTemp = backGround.SpriteColor;
        colorTemp.a = 0;

        iTween.ColorTo(backGround.gameObject, iTween.Hash(iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true,
                                                                 iTween.PARAM_LIST.COLOR, colorTemp,
                                                                 iTween.PARAM_LIST.TIME, OPEN_TIME));

        iTween.Stop(dialog);

        // Forces full scale before the shrink, so a close that cuts into the open animation still
        // runs from 1 to 0.
        dialog.transform.SetLocalScale(1, 1, 1);

        iTween.ScaleTo(dialog, iTween.Hash(iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true,
                                                iTween.PARAM_LIST.X, 0,
                                                iTween.PARAM_LIST.Y, 0,
                                                iTween.PARAM_LIST.TIME, OPEN_TIME,
                                                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInBack,
                                                iTween.PARAM_LIST.CALL_END_METHOD_TARGET, this.gameObject,
                                                iTween.PARAM_LIST.CALL_END_METHOD, "CloseComplete"));
    }

    private void CloseComplete()
    {
        // Turning the backdrop off is what IsOpen reads as closed.
        backGround.gameObject.SetActive(false);

        isDialogAnimation = false;

        if (directionalLight != null)
        {
            directionalLight.SetActive(false);
        }

        SingletonCustom<SceneManager>.Instance.CloseComplete();
    }

    public bool IsOpen()
    {
        return backGround.gameObject.activeSelf;
    }

    #region ボタン
    /// <summary>
    /// エレパリダウンロードに飛ぶ
    /// </summary>
    public void ClickDLEraserParty()
    {
        if (IsActive() == false) { return; }

        // Opens the same store page with either an English or a Japanese language parameter,
        // depending on Define.IsEnglishLanguage.
        if (Define.IsEnglishLanguage())                     // 英語ならば
        {
            Application.OpenURL("market://details?id=jp.co.dravito.lormerio.eraserparty&hl=en");
        }
        else
        {
            Application.OpenURL("market://details?id=jp.co.dravito.lormerio.eraserparty&hl=jp");
        }
    }

    /// <summary>
    /// 弓道ダウンロードに飛ぶ
    /// </summary>
    public void ClickDLKyudo()
    {
        if (IsActive() == false) { return; }

        // These handlers use fixed app types, while ClickDLApp follows the releaseApp set on this
        // component.
        Application.OpenURL(SingletonCustom<HouseAdManager>.Instance.GetAppUrl(HouseAdManager.HouseAdType.KYUDO_ON_DESK));
    }

    /// <summary>
    /// 水泳ダウンロードに飛ぶ
    /// </summary>
    public void ClickDLSwimming()
    {
        if (IsActive() == false) { return; }
        Application.OpenURL(SingletonCustom<HouseAdManager>.Instance.GetAppUrl(HouseAdManager.HouseAdType.SWIMMING_ON_DESK));
    }

    /// <summary>
    /// ラグビーダウンロードに飛ぶ
    /// </summary>
    public void ClickDLRugby()
    {
        if (IsActive() == false) { return; }
        Application.OpenURL(SingletonCustom<HouseAdManager>.Instance.GetAppUrl(HouseAdManager.HouseAdType.RUGBY_ON_DESK));
    }

    /// <summary>
    /// アプリdlに飛ぶ
    /// </summary>
    public void ClickDLApp()
    {
        if (IsActive() == false) { return; }
        Application.OpenURL(SingletonCustom<HouseAdManager>.Instance.GetAppUrl(releaseApp));
    }
    #endregion
}
