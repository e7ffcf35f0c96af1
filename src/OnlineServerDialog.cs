/*
 * Shows one of three server dialogs chosen by type. Show sets the text, turns on the shared
 * background and pops the dialog up 0.3 seconds later. Hide shrinks the dialog, drops the
 * background at once and turns every dialog off after another 0.3 seconds. The buttons lead to
 * scene transitions or to the platform store.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineServerDialog : MonoBehaviour {

    // ダイアログリスト
    public enum DIALOG_TYPE
    {
        /// <summary>
        /// These values index the dialog array, so its entries must be ordered version, message,
        /// error.
        /// </summary>
        SERVER_VERSION = 0,
        SERVER_MESSAGE,
        SERVER_ERROR,
    }
    public DIALOG_TYPE dialogType = DIALOG_TYPE.SERVER_VERSION;

    // シーンクラス
    [SerializeField]
    private Scene_Online sceneOnline = null;

    // ダイアログリスト
    [SerializeField]
    private GameObject[] dialog = null;
    // メッセージ
    [SerializeField]
    private Text message = null;
    // エラー
    [SerializeField]
    private Text error = null;



    // 背景
    [SerializeField]
    private GameObject Frame = null;
    
	void Start () {
    }

    /// <summary>
    /// Only the message and error dialogs take text; for the version dialog the argument is
    /// ignored.
    /// </summary>
    public void Show(DIALOG_TYPE type, string text = "")
    {
        dialogType = type;

        if (dialogType == DIALOG_TYPE.SERVER_MESSAGE)
        {
            message.text = text;
        }
        if (dialogType == DIALOG_TYPE.SERVER_ERROR)
        {
            error.text = text;
        }

        Frame.SetActive(true);
        Invoke("ShowInvoke", 0.3f); 
    }

    public void ShowInvoke()
    {
        dialog[(int)dialogType].SetActive(true);
        // Starts from zero width and height, keeping depth, and scales to full size in 0.2
        // seconds.
        dialog[(int)dialogType].transform.localScale = new Vector3(0, 0, dialog[(int)dialogType].transform.localScale.z);

        iTween.ScaleTo(dialog[(int)dialogType],
                   iTween.Hash("x", 1,
                               "y", 1,
                               "time", 0.2f,
                               "islocal", true,
                               "easetype", iTween.EaseType.easeOutQuad));
    }


    // いいえをおした（ダイアログが消える）
    public void ClickHide()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        Hide();
    }

    public void Hide()
    {
        iTween.ScaleTo(dialog[(int)dialogType],
           iTween.Hash("x", 0,
                       "y", 0,
                       "time", 0.2f,
                       "islocal", true,
                       "easetype", iTween.EaseType.easeOutQuad));

        // The background goes off immediately while the dialog is still shrinking; the dialog
        // objects turn off after 0.3 seconds, once the 0.2-second shrink has finished.
        Frame.SetActive(false);

        Invoke("HideInvoke", 0.3f);
    }

    public void HideInvoke()
    {
        for (int i = 0; i < dialog.Length; i++)
        {
            dialog[i].SetActive(false);
        }
    }

    // ゲームスタートへいく
    public void ToStart()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        sceneOnline.ToStart();
        Hide();
    }

    // オープニングへいく
    public void ToTitle()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        sceneOnline.ToTitle();
        Hide();
    }

    // マーケットへ飛ばす
    public void ToMarket()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        Debug.Log("マーケットへ");

        // Every platform other than the iPhone player, the editor included, opens the Android
        // store link; the dialog stays open afterwards.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // IOS
            Application.OpenURL(Define.URL_IOS_STORE);
        }
        else
        {
            // Android
            Application.OpenURL(Define.URL_ANDROID_STORE);
        }
    }
}
