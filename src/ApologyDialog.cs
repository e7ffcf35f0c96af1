/*
 * Shows a modal dialog that opens itself as soon as the component starts, and closes through the
 * return button or through the scene manager's layer-close request. Open registers LayerEnd as the
 * current layer-close callback, fades the backdrop in and scales the dialog up. Close runs both
 * tweens in reverse, and CloseComplete then hides the backdrop and the light and tells the scene
 * manager the layer is done. The backdrop's active state serves as the open flag, and
 * isDialogAnimation blocks closing while either transition is still running.
 */
using UnityEngine;

/// <summary>
/// お詫びダイアログ
/// </summary>
public class ApologyDialog : MonoBehaviour
{
    [SerializeField, Header("ヘルプ開閉時間")]
    private float OPEN_TIME = 0.5f;

    [SerializeField, Header("背景")]
    private tk2dSpriteController backGround;
    [SerializeField, Header("背景フェードAlpha値")]
    private float FADE_ALPHA = 0.5f;
    [SerializeField, Header("ダイアログ")]
    private GameObject dialog;

    /// <summary>
    /// Scratch copy of the backdrop color; only its alpha is changed before it is handed to a
    /// tween.
    /// </summary>
    private Color colorTemp;
    /// <summary>
    /// Set at the start of Open or Close, and cleared only when the matching completion callback
    /// runs.
    /// </summary>
    private bool isDialogAnimation;
    [SerializeField, Header("ライト")]
    private GameObject directionalLight;

    private void Start()
    {
        Open();
    }

    /// <summary>
    /// A layer-close request takes the same guarded path as a button press, so it is dropped during
    /// an animation.
    /// </summary>
    private void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
        ClickReturnButton();
    }
    private void OpenLayer()
    {
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
    }
    /// <summary>
    /// True only while this dialog's LayerEnd is the scene manager's current close callback,
    /// meaning no other layer sits on top of it.
    /// </summary>
    private bool IsActive()
    {
        return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
    }

    public void Open()
    {
        // Opening twice would register the callback again and restart the tweens, so an already
        // visible backdrop stops the call here.
        if (IsOpen())
            return;
        OpenLayer();

        isDialogAnimation = true;

        iTween.Stop(backGround.gameObject);

        // Keeps the sprite's RGB and sets only the target alpha; with the defaults the backdrop
        // reaches 0.5 alpha in 0.25 s, which is half the 0.5 s scale-up.
        colorTemp = backGround.SpriteColor;
        colorTemp.a = FADE_ALPHA;

        backGround.gameObject.SetActive(true);
        iTween.ColorTo(backGround.gameObject, iTween.Hash(iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true,
                                                                 iTween.PARAM_LIST.COLOR, colorTemp,
                                                                 iTween.PARAM_LIST.TIME, OPEN_TIME * 0.5f));

        iTween.Stop(dialog);

        // Starts from zero X/Y scale so that easeOutBack grows the dialog to full size with a
        // slight overshoot; the tweens ignore the time scale.
        dialog.transform.SetLocalScale(0, 0, 1);

        dialog.SetActive(true);
        // The end method is looked up by its string name, so renaming OpenComplete would leave
        // isDialogAnimation stuck at true.
        iTween.ScaleTo(dialog, iTween.Hash(iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true, 
                                                iTween.PARAM_LIST.X, 1.0f,
                                                iTween.PARAM_LIST.Y, 1.0f,
                                                iTween.PARAM_LIST.TIME, OPEN_TIME,
                                                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack,
                                                iTween.PARAM_LIST.CALL_END_METHOD_TARGET, this.gameObject,
                                                iTween.PARAM_LIST.CALL_END_METHOD, "OpenComplete"));

        directionalLight.SetActive(true);
    }

    public void OpenComplete()
    {
        isDialogAnimation = false;
        Debug.Log("OpenComplete");
    }

    public void ClickReturnButton()
    {
        if (IsActive() == false) { return; }

        // Ignores presses while the dialog is closed or while a tween is still running.
        if(IsOpen() == false || isDialogAnimation)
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

        // Snaps to full scale first, so an interrupted open still shrinks from 1 to 0 over the
        // whole OPEN_TIME.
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
        // Deactivating the backdrop is what makes IsOpen false again; the dialog object itself
        // stays active at zero scale.
        backGround.gameObject.SetActive(false);

        isDialogAnimation = false;

        directionalLight.SetActive(false);


        // The scene manager is notified only after the shrink has finished.
        SingletonCustom<SceneManager>.Instance.CloseComplete();
    }

    public bool IsOpen()
    {
        return backGround.gameObject.activeSelf;
    }
}
