/*
 * Shows a quit-confirmation dialog with a house ad and toggles it through Show, which is held back
 * by a 0.1-second cooldown that Update counts down every frame. SetHouseAdData only stores the
 * texture and URL. They reach the visible image and click target the next time Show changes
 * visibility, so they must be set before the dialog opens.
 */
using UnityEngine;
using UnityEngine.UI;

public class AppQuitDialog : MonoBehaviour
{
    [SerializeField, Header("ダイアログアンカー")]
    GameObject dialogAnchor;
    [SerializeField, Header("広告画像")]
    RawImage adImage;
    string showAdUrl;
    bool isShow = false;

    Texture adTex;
    string adUrl;

    [SerializeField, Header("ボタン")]
    private Button[] btnTex;
    [SerializeField, Header("ボタンテキスト")]
    private Text[] btnText;

    private float pushInterval = 0.1f;

    void Update()
    {
        pushInterval -= Time.deltaTime;

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Show(false);
        }
    }

    /// <summary>
    /// ダイアログの表示
    /// </summary>
    /// <param name="_show"></param>
    public void Show(bool _show)
    {
        if (pushInterval > 0) return;
        // Only a real state change runs: opening when hidden or closing when shown. A call that
        // repeats the current state changes nothing, not even the cooldown.
        if (isShow == !_show)
        {
            dialogAnchor.SetActive(_show);
            isShow = _show;
            adImage.texture = adTex;
            showAdUrl = adUrl;
            pushInterval = 0.1f;
        }
    }

    private void OnDisable()
    {
        Show(false);
    }

    /// <summary>
    /// 非表示
    /// </summary>
    public void Hide()
    {
        Show(false);
    }

    /// <summary>
    /// 広告情報設定
    /// </summary>
    /// <param name="_tex"></param>
    /// <param name="_url"></param>
    public void SetHouseAdData(Texture _tex, string _url)
    {
        adTex = _tex;
        adUrl = _url;
    }

    /// <summary>
    /// ポップアップの広告ボタンを押した時の処理
    /// </summary>
    public void ClickAdBtn()
    {
        Debug.Log("ClickAdBtn");
        Application.OpenURL(showAdUrl);
        // The opened URL is passed on so that a click on the LORMERIO_LINE entry's link can grant
        // its one-time reward.
        SingletonCustom<HouseAdManager>.Instance.CheckShowLineFriendRegister(showAdUrl);
    }

    /// <summary>
    /// キャンセルボタンを押した時の処理
    /// </summary>
    public void ClickCancelBtn()
    {
        Debug.Log("ClickCancelBtn");
        Hide();
    }

    /// <summary>
    /// アプリ終了ボタンを押した時の処理
    /// </summary>
    public void ClickAppQuitBtn()
    {
        Debug.Log("ClickAppQuitBtn");
        Application.Quit();
    }
}
