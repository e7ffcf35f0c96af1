/*
 * Runs a failure dialog. Show records the failure type and grows the frame from zero scale over
 * 0.2 s. For DISCONNECT it also stops game time once that pop-in has run. ClickHide restarts time
 * and calls Hide, which shrinks the frame. After 0.3 s HideInvoke deactivates the dialog and, for
 * TITLE or DISCONNECT, sends the scene back to the title. NONE only closes the dialog.
 */
using UnityEngine;

public class OnlineAccessFailedDialog : MonoBehaviour
{
    public FAILED_TYPE FailedType;
    public enum FAILED_TYPE
    {
        NONE,
        TITLE,      //失敗時にタイトルに戻す
        DISCONNECT, //通信時
    }

    [SerializeField]
    private Scene_Online sceneOnline;

    //通信認証失敗ダイアログ
    [SerializeField]
    private GameObject dialog;
    [SerializeField]
    private GameObject frame;
    [SerializeField]
    private TextMesh btText;

    // Start is called before the first frame update
    void Start()
    {

    }

    public void Show(FAILED_TYPE type)
    {
        FailedType = type;

        dialog.SetActive(true);
        // Only x and y are zeroed, with z kept, so the tween below grows the frame to full size.
        frame.transform.localScale = new Vector3(0, 0, frame.transform.localScale.z);
        iTween.ScaleTo(frame, iTween.Hash("x", 1, "y", 1, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));

        //ポーズ
        if (FailedType == FAILED_TYPE.DISCONNECT)
        {
            // Delayed by the 0.2 s the pop-in takes, so the frame is at full size before time
            // stops.
            Invoke("ShowInvoke", 0.2f);
        }
    }

    //ポーズ化
    public void ShowInvoke()
    {
        Time.timeScale = 0;
    }


    public void ClickHide()
    {
        //ポーズ解除
        CancelInvoke("ShowInvoke");
        // Invoke runs on scaled time, so HideInvoke would never fire while timeScale is 0.
        // Cancelling first also stops a pause that is still pending from firing after the dialog
        // closes.
        Time.timeScale = 1;

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        Hide();
    }

    //失敗ダイアログを隠す
    public void Hide()
    {
        //ウィンドウがだんだん小さくなる
        iTween.ScaleTo(frame, iTween.Hash("x", 0, "y", 0, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));

        Invoke("HideInvoke", 0.3f);
    }

    //失敗ダイアログを隠す
    public void HideInvoke()
    {
        //ウィンドウを完全に消す
        dialog.SetActive(false);

        //通常
        if (FailedType == FAILED_TYPE.TITLE || FailedType == FAILED_TYPE.DISCONNECT)
        {
            //タイトルに戻る
            sceneOnline.ToTitle();
        }
    }
}
