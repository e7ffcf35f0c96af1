/*
 * Runs a once-a-day login bonus on a 25-cell calendar grid, keyed to a server clock. Start asks
 * NiftyNetwork for the time, and CallbackTime passes the server's ad settings to HouseAdManager.
 * It then either awards today's points and opens the list dialog, or runs the end callback at
 * once. The award is a timed chain: the new check mark pops in after two seconds, the end of its
 * tween plays the particle effect, and half a second later the point dialog opens and closing is
 * unlocked. Progress lives in PlayerPrefs as last login day, month and year plus a count that
 * resets when the month or year changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System;

public class LoginBonus : MonoBehaviour
{
    [SerializeField]
    private GameObject listDialog;

    [SerializeField]
    private GameObject dialogBack;

    [SerializeField]
    private tk2dSprite monthSprite;

    [SerializeField]
    private Transform cellBaseAnchor;

    [SerializeField]
    private Transform cellParentObj;

    [SerializeField]
    private ParticleSystem checkEffect;

    [SerializeField]
    private GameObject getPointDialog;

    [SerializeField]
    private GameObject getPointFade;

    [SerializeField]
    private GameObject videoAdButton;

    [SerializeField]
    private GameObject videoAdInfoText;

    [SerializeField]
    private GameObject videoAdInfoExText;

    [SerializeField]
    private TextMeshPro getPointText;

    [SerializeField]
    private GameObject getPointInfo;

    [SerializeField]
    private GameObject getPointCloseBtn;

    [SerializeField]
    private GameObject lockCloseFade;

    /// <summary>
    /// Spacing in local units between neighbouring cells, both across and down; cells run five to a
    /// row.
    /// </summary>
    private const float CELL_INTERVAL = 112f;

    /// <summary>
    /// Number of calendar cells and the cap on the login count; once the count reaches this, no
    /// bonus is given until a month or year change resets it.
    /// </summary>
    private const int CELL_MAX_NUM = 25;

    private TextMesh[] cellText;

    private tk2dSprite[] checkSprite;

    private const float POINT_OFFSET = 8f;

    /// <summary>
    /// Points per cell, indexed by login count minus one, so a month's first login gets 500 and its
    /// 25th gets 3000. Must hold CELL_MAX_NUM entries, since GiveRoginBonus and CreateCellObj both
    /// index it up to that bound.
    /// </summary>
    private int[] bonusPointList = new int[] { 500, 100, 100, 100, 500, 100, 300, 100, 100, 1000, 100, 100, 300, 100, 1500, 100, 100, 100, 300, 2000, 100, 100, 100, 100, 3000 };

    private const string DEFINE_ROGIN_BONUS_DAY = "DEFINE_ROGIN_BONUS_DAY";

    private const string DEFINE_ROGIN_BONUS_MONTH = "DEFINE_ROGIN_BONUS_MONTH";

    private const string DEFINE_ROGIN_BONUS_YEAR = "DEFINE_ROGIN_BONUS_YEAR";

    private const string DEFINE_ROGIN_COUNT = "DEFINE_ROGIN_COUNT";

    /// <summary>
    /// Run when the flow ends without showing anything, or after the list dialog finishes closing.
    /// Start can call it directly when offline, so it must be set before Start runs for that path
    /// to reach the caller.
    /// </summary>
    private Action callBackEndProcess;

    /// <summary>
    /// Stays false until the point dialog appears, so CloseListDialog ignores taps during the
    /// check-mark animation.
    /// </summary>
    private bool isCanClose;

    /// <summary>
    /// Points granted by today's login, kept so the point dialog text and the video-ad repeat grant
    /// use the same amount.
    /// </summary>
    private int saveGetPoint;

    /// <summary>
    /// Set after a successful video ad; closing the point dialog then also hides the list and ends
    /// the flow.
    /// </summary>
    private bool isWatchedVideoAd;

    /// <summary>
    /// Becomes true one second after the point dialog opens, so taps during its bounce-in don't
    /// close it.
    /// </summary>
    private bool isCanCloseGetPointDialog;

    private void Start()
    {
        // Both dialogs start hidden at zero scale so their open tweens can grow them;
        // lockCloseFade stays active until the point dialog shows.
        listDialog.transform.SetLocalScale(0, 0, 1);
        dialogBack.SetActive(false);

        cellText = new TextMesh[CELL_MAX_NUM];
        checkSprite = new tk2dSprite[CELL_MAX_NUM];

        getPointDialog.SetActive(false);
        getPointFade.SetActive(false);
        getPointDialog.transform.SetLocalScale(0, 0, 1);
        lockCloseFade.SetActive(true);

        // Without a network the server clock can't be read, so the bonus is skipped and the end
        // callback runs at once.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            SingletonCustom<NiftyNetwork>.Instance.CallTime(new NiftyNetwork.CallBackData(CallbackTime));
        }
        else
        {
            if (callBackEndProcess != null)
            {
                callBackEndProcess();
            }
        }
    }

    void OnDisable()
    {
        StopCoroutine(DelayAnimationCheckMark(0f, 0));

        CancelInvoke();
    }

    public void CallbackTime(NiftyNetwork.ReturnData _data)
    {
        // On a failed time request the flow ends with no bonus and the ad settings are left
        // untouched.
        if (_data.result == NiftyNetwork.RESULT.FALSE)
        {
            if (callBackEndProcess != null)
            {
                callBackEndProcess();
            }
            return;
        }

        SingletonCustom<HouseAdManager>.Instance.showRecommendAppNo = _data.serverData.appNum;
        SingletonCustom<HouseAdManager>.Instance.showRecommendTextNo = _data.serverData.appTextNum;
        SingletonCustom<HouseAdManager>.Instance.showRecommendNativeNo = _data.serverData.nativeNum;
        SingletonCustom<HouseAdManager>.Instance.ShowAppData = _data.serverData.showAppData;
        SingletonCustom<HouseAdManager>.Instance.ShowNativeData = _data.serverData.showNativeData;

        // CheckRoginToday may reset the stored data before GetRoginCount is read, so on the first
        // visit of a new month the count reads 0 and the bonus is given. SetDate records today
        // before the dialog opens, so a later check on the same day returns true.
        if (CheckRoginToday(SingletonCustom<NiftyNetwork>.Instance.GetClock()) == false && GetRoginCount() < CELL_MAX_NUM)
        {
            SetDate(SingletonCustom<NiftyNetwork>.Instance.GetClock());
            OpenListDialog(SingletonCustom<NiftyNetwork>.Instance.GetClock().Month);
        }
        else
        {
            if (callBackEndProcess != null)
            {
                callBackEndProcess();
            }
        }
    }

    private void SetDate(DateTime dateTime)
    {
        SetLastRoginDay(dateTime.Day);
        SetLastRoginMonth(dateTime.Month);
        SetLastRoginYear(dateTime.Year);
    }

    /// <summary>
    /// Returns true only when stored day, month and year all match. A month or year mismatch also
    /// clears the count: a stored 31 January checked on 1 February resets and returns false, while
    /// a stored 3 February checked on 4 February just returns false and keeps the count.
    /// </summary>
    private bool CheckRoginToday(DateTime dateTime)
    {
        bool isToday = true;

        if (GetLastRoginDay() != dateTime.Day)
        {
            isToday = false;
        }
        if (GetLastRoginMonth() != dateTime.Month)
        {
            RecetRoginData();
            return false;
        }
        if (GetLastRoginYear() != dateTime.Year)
        {
            RecetRoginData();
            return false;
        }

        return isToday;
    }

    /// <summary>
    /// Zeroes every key; a stored month of 0 never matches a real date, so the next check resets
    /// again and treats the player as not yet logged in.
    /// </summary>
    private void RecetRoginData()
    {
        Debug.Log("reset");
        SetRoginCount(0);
        SetLastRoginDay(0);
        SetLastRoginMonth(0);
        SetLastRoginYear(0);
    }

    private void SetLastRoginDay(int _day)
    {
        PlayerPrefs.SetInt(DEFINE_ROGIN_BONUS_DAY, _day);
    }

    private int GetLastRoginDay()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so a first-ever launch reads as day,
        // month and year 0 and earns a bonus.
        return PlayerPrefs.GetInt(DEFINE_ROGIN_BONUS_DAY);
    }

    private void SetLastRoginMonth(int _month)
    {
        PlayerPrefs.SetInt(DEFINE_ROGIN_BONUS_MONTH, _month);
    }

    private int GetLastRoginMonth()
    {
        return PlayerPrefs.GetInt(DEFINE_ROGIN_BONUS_MONTH);
    }

    private void SetLastRoginYear(int _year)
    {
        PlayerPrefs.SetInt(DEFINE_ROGIN_BONUS_YEAR, _year);
    }

    private int GetLastRoginYear()
    {
        return PlayerPrefs.GetInt(DEFINE_ROGIN_BONUS_YEAR);
    }

    private void AddRoginCount()
    {
        // Not clamped here; the check against CELL_MAX_NUM in CallbackTime keeps the count within
        // the point table.
        PlayerPrefs.SetInt(DEFINE_ROGIN_COUNT, (GetRoginCount() + 1));
    }

    private void SetRoginCount(int _count)
    {
        PlayerPrefs.SetInt(DEFINE_ROGIN_COUNT, _count);
    }

    private int GetRoginCount()
    {
        return PlayerPrefs.GetInt(DEFINE_ROGIN_COUNT);
    }

    private void OpenListDialog(int _nowMonth)
    {
        listDialog.transform.SetLocalScale(0, 0, 1);
        dialogBack.SetActive(true);

        // The grow tween waits 0.4 seconds before starting.
        iTween.ScaleTo(listDialog,
            iTween.Hash("x", 1, "y", 1, "delay", 0.4f, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutBounce));

        // Points are granted before the cells are built, so CreateCellObj already sees the
        // increased count.
        GiveRoginBonus();

        // The sprite name is "login_" followed by the month number, 1 to 12.
        monthSprite.SetSprite("login_" + _nowMonth);

        CreateCellObj();
    }

    public void CloseListDialog()
    {
        // Ignored until DelayBonusGetDialog sets isCanClose; the shrink tween then calls
        // CompleteCloseDialog on this object.
        if (isCanClose == false)
        {
            return;
        }

        iTween.ScaleTo(listDialog,
            iTween.Hash("x", 0, "y", 0, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear, "oncomplete", nameof(CompleteCloseDialog), "oncompletetarget", gameObject));

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    private void CompleteCloseDialog()
    {
        // Hides the backdrop and hands control back through the end callback; also reached from
        // CompleteClosePointGetDialog after a video ad.
        dialogBack.SetActive(false);

        if (callBackEndProcess != null)
        {
            callBackEndProcess();
        }
    }

    private void GiveRoginBonus()
    {
        // The count is raised first, so the point index is count minus one: the third login of a
        // month reads bonusPointList[2], worth 100.
        AddRoginCount();
        Debug.Log("login: " + GetRoginCount());
        
        saveGetPoint = bonusPointList[GetRoginCount() - 1];

        GameSaveData.AddHavePoint(saveGetPoint, true);
        Debug.Log("point:" + saveGetPoint);
    }

    private void CreateCellObj()
    {
        // Point labels are built for today's cell and every later one, check marks for every cell
        // up to and including today's. Cell ii sits in column ii % 5 and row ii / 5; for ii = 7
        // that is column 2, row 1, so x is the anchor plus 224 and y is the anchor minus 112 minus
        // the 8-unit offset.
        for (int ii = 0; ii < CELL_MAX_NUM; ++ii)
        {
            if ((ii + 1) >= GetRoginCount())
            {
                cellText[ii] = (Instantiate(Resources.Load("LoginBonusPointText"), transform.position, Quaternion.identity, cellParentObj) as GameObject).GetComponent<TextMesh>();

                cellText[ii].transform.SetLocalPosition(cellBaseAnchor.localPosition.x + ((ii % 5) * CELL_INTERVAL), cellBaseAnchor.localPosition.y - ((ii / 5) * CELL_INTERVAL) - POINT_OFFSET, -1.0f);
                cellText[ii].transform.SetLocalScale(23, 23, 1);

                cellText[ii].text = bonusPointList[ii] + "P";
                
                // Cells 5, 10, 15, 20 and 25 are drawn red, cells 1, 7, 13 and 19 blue, and the
                // rest green.
                if ((ii + 1) % 5 == 0)
                {
                    cellText[ii].color = new Color(0.93f, 0.2f, 0.07f, 1f);
                }
                else
                {
                    cellText[ii].color = new Color(0.1f, 0.61f, 0.16f, 1f);

                    switch (ii + 1)
                    {
                        case 1:
                        case 7:
                        case 13:
                        case 19:
                            {
                                cellText[ii].color = new Color(0.29f, 0.34f, 0.9f, 1f);
                                break;
                            }
                    }
                }
            }

            // Check marks sit at z -2, in front of the labels at z -1.
            if (ii < GetRoginCount())
            {
                checkSprite[ii] = (Instantiate(Resources.Load("LoginBonusCheckMark"), transform.position, Quaternion.identity, cellParentObj) as GameObject).GetComponent<tk2dSprite>();

                checkSprite[ii].transform.SetLocalPosition(cellBaseAnchor.localPosition.x + ((ii % 5) * CELL_INTERVAL), cellBaseAnchor.localPosition.y - ((ii / 5) * CELL_INTERVAL) - POINT_OFFSET, -2.0f);
                checkSprite[ii].transform.SetLocalScale(1f, 1f, 1);

                // Only today's mark, at index count minus one, is animated; earlier marks show at
                // once.
                if ((ii + 1) == GetRoginCount())
                {
                    AnimationObject(ii);
                }
            }
        }
    }

    private void AnimationObject(int _no)
    {
        // Hidden so the mark can pop in after the delay.
        checkSprite[_no].gameObject.SetActive(false);

        StartCoroutine(DelayAnimationCheckMark(2.0f, _no));
    }

    private IEnumerator DelayAnimationCheckMark(float _delay, int _no)
    {
        // After the delay the mark scales from 5 down to 1, the particle effect moves onto it, and
        // today's label is hidden beneath it; the tween's end calls CompleteCheckMarkAnim to
        // continue the chain.
        yield return new WaitForSeconds(_delay);

        checkSprite[_no].gameObject.SetActive(true);

        checkSprite[_no].transform.SetLocalScale(5, 5, 1);
        iTween.ScaleTo(checkSprite[_no].gameObject,
            iTween.Hash("x", 1.0f, "y", 1.0f, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutBack, "oncomplete", nameof(CompleteCheckMarkAnim), "oncompletetarget", this.gameObject));

        checkEffect.transform.SetPositionX(checkSprite[_no].transform.position.x);
        checkEffect.transform.SetPositionY(checkSprite[_no].transform.position.y);

        cellText[_no].gameObject.SetActive(false);

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_OBJ_CONTACT_HEAVY);
    }

    private void CompleteCheckMarkAnim()
    {
        // Plays the effect at the mark's position, then opens the point dialog half a second
        // later.
        checkEffect.Play();

        Invoke(nameof(DelayBonusGetDialog), 0.5f);
    }

    private void DelayBonusGetDialog()
    {
        getPointText.text = (saveGetPoint) + "P";

        getPointFade.SetActive(true);
        getPointDialog.SetActive(true);
        getPointDialog.transform.SetLocalScale(0f, 0f, 1);

        iTween.ScaleTo(getPointDialog,
            iTween.Hash("x", 1f, "y", 1f, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutBounce));

        // Opening this dialog is also what unlocks CloseListDialog and removes lockCloseFade; its
        // own close accepts taps one second later.
        isCanClose = true;
        lockCloseFade.SetActive(false);

        Invoke(nameof(DelayGetDialogTouchFlg), 1.0f);

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ONLINE_WIN);
    }

    private void DelayGetDialogTouchFlg()
    {
        isCanCloseGetPointDialog = true;
    }

    public void SetCallBackEndProcess(Action _callBack)
    {
        callBackEndProcess = _callBack;
    }

    public void AddCallBackEndProcess(Action _callBack)
    {
        callBackEndProcess += _callBack;
    }

    public void ResetCallBackEndProcess()
    {
        callBackEndProcess = null;
    }

    public void ClickCloseGetPointDialog()
    {
        // Ignored until DelayGetDialogTouchFlg runs; the shrink tween ends in
        // CompleteClosePointGetDialog.
        if (isCanCloseGetPointDialog == false)
        {
            return;
        }

        iTween.ScaleTo(getPointDialog,
            iTween.Hash("x", 0, "y", 0, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad, "oncomplete", nameof(CompleteClosePointGetDialog), "oncompletetarget", gameObject));

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    private void CompleteClosePointGetDialog()
    {
        getPointFade.SetActive(false);
        getPointDialog.SetActive(false);

        // Without a watched ad the list dialog stays open for the player to close; after an ad the
        // list is deactivated and the end callback runs from here instead of through
        // CloseListDialog.
        if (isWatchedVideoAd == true)
        {
            listDialog.SetActive(false);
            CompleteCloseDialog();
        }
    }

    public void ClickVideoAdButton()
    {
        // Needs both a network connection and an available ad; either failing shows a
        // communication-failure dialog.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (AdManager.Instance.IsCanPlayVideoAds(false) == true)
            {
                AdManager.Instance.PlayVideoAds(new AdManager.CompleteVideoAdCallBack(CallBackCompleteVideoAd), true);
            }
            else
            {
                SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "通信に失敗しました", DM.PARAM_LIST.SHOW_BACK_FADE, true);
            }
        }
        else
        {
            SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "通信に失敗しました", DM.PARAM_LIST.SHOW_BACK_FADE, true);
        }
    }

    void CallBackCompleteVideoAd(bool _success)
    {
        // A completed ad grants saveGetPoint a second time, so the label shows double, for example
        // 300 becoming 600. The label and info text move apart, the frame grows to 600 by 300 with
        // its collider disabled, and the ad button, both ad texts and the close button are hidden.
        if (_success == true)
        {
            GameSaveData.AddHavePoint(saveGetPoint, true);
            Debug.Log("point:" + saveGetPoint);
            getPointText.text = "<color=#FD3F3FFF>" + (saveGetPoint * 2).ToString() + "P</color>";

            getPointText.transform.SetLocalPositionY(35f);
            getPointInfo.transform.SetLocalPositionY(-35f);

            tk2dSlicedSprite tempSprite = getPointDialog.transform.Find("Frame").GetComponent<tk2dSlicedSprite>();
            tempSprite.dimensions = new Vector2(600, 300);

            tempSprite.gameObject.GetComponent<BoxCollider>().enabled = false;

            videoAdButton.SetActive(false);
            videoAdInfoText.SetActive(false);
            videoAdInfoExText.SetActive(false);
            getPointCloseBtn.SetActive(false);

            isWatchedVideoAd = true;
        }
        else
        {
            SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "通信に失敗しました", DM.PARAM_LIST.SHOW_BACK_FADE, true);
        }
    }
}
