/*
 * Runs the title-selection dialog for one of two title slots. Show opens the dialog, finds which
 * tag holds the slot's current title, and marks tags that contain new titles. It then selects that
 * tag and scrolls its OnlineSetAchieveList so the current title is in view. A row tap reaches
 * ClickList through OnlineAchieveBase, which stores the choice on onlineProfileUser and calls
 * Hide. Hide shrinks the dialog, clears the new-title markers and destroys this object 0.3 seconds
 * later.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineAchieveList : MonoBehaviour
{
    public enum ACHIEVE_TYPE
    {
        ACHIEVE1,
        ACHIEVE2
    }
    public ACHIEVE_TYPE StateType;

    public enum TAG_TYPE
    {
        TAG0,
        TAG1,
        TAG2,
        TAG3,
        TAG4,
        TAG5
    }
    public TAG_TYPE TagType;

    /// <summary>
    /// Frame colours read by OnlineAchieveBase: index 0 for the selected row, 1 for other open
    /// rows, 2 for locked rows.
    /// </summary>
    public Color[] ProfileColor;

    [SerializeField]
    public Scene_Online sceneOnline;

    public OnlineProfile onlineProfile;
    public OnlineProfileUser onlineProfileUser;

    [SerializeField]
    private GameObject dialog;
    [SerializeField]
    private GameObject Frame;

    /// <summary>
    /// One title per slot, indexed by the value passed to Show, so that value must be 0 or 1.
    /// </summary>
    string[] titleList = {
        "称号を選んでください",
        "称号を選んでください"
    };

    /// <summary>
    /// The achieveList, scroll, tagList and tagObject arrays are indexed by the same tag number 0
    /// to 5 in ChangeTag and Show, so they must line up entry for entry.
    /// </summary>
    [SerializeField]
    private OnlineSetAchieveList[] achieveList;
    [SerializeField]
    private ScrollRect[] scroll;
    [SerializeField]
    private GameObject[] tagList;
    [SerializeField]
    private GameObject[] tagObject;
    /// <summary>
    /// Per-tag "New" labels. Show indexes a six-entry flag array with these, so at most six may be
    /// assigned.
    /// </summary>
    [SerializeField]
    private Text[] tagNewList;
    [SerializeField]
    private Text titleText;

    void Start()
    {
    }

    public void Show(int index)
    {
        // Profile input is switched off here and switched back on in HideInvoke, so every Show
        // must be paired with a Hide.
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        onlineProfile.Interactable(false);
        Frame.SetActive(true);
        titleText.text = titleList[index];
        // The index doubles as the slot: 0 becomes ACHIEVE1 and 1 becomes ACHIEVE2, which
        // ClickList and ChangeTag later read.
        StateType = (ACHIEVE_TYPE)index;

        dialog.SetActive(true);

        // X scale is zeroed first so the tween always grows the dialog from nothing to full width
        // in 0.2 seconds.
        dialog.transform.localScale = new Vector3(0, dialog.transform.localScale.y, dialog.transform.localScale.z);
        iTween.ScaleTo(dialog, iTween.Hash(
            "x", 1,
            "time", 0.2f,
            "islocal", true,
            "easetype", iTween.EaseType.easeOutQuad
            ));

        // tagIndex is the row of the current title within its tag; actTag is that tag; actAchive
        // becomes the tag's element count, two per row. useAchive counts hidden rows in the tag,
        // and unusedBefore counts those above tagIndex.
        int tagIndex=0;
        int useAchive=0;
        int selectAchive = 0;
        int unusedBefore = 0;
        int actTag = 0;
        int actAchive = 0;
        // selectAchive is an index into AchiveList. Its column 0 name is what is searched for in
        // each tag table.
        if (StateType == ACHIEVE_TYPE.ACHIEVE1)
        {
            selectAchive = onlineProfileUser.achieve1;
        }
        else if (StateType == ACHIEVE_TYPE.ACHIEVE2)
        {
            selectAchive = onlineProfileUser.achieve2;
        }
        bool check = false;
        // Length / 2 is the row count, since every tag table has two columns: name and
        // requirement.
        for (int i = 0; i < OnlineUserData.AchiveTag0.Length / 2; i++)
        {
            if (OnlineUserData.AchiveTag0[i, 0] == OnlineUserData.AchiveList[selectAchive, 0])
            {
                actTag = 0;
                tagIndex = i;
                check = true;

                actAchive = OnlineUserData.AchiveTag0.Length;
                break;
            }
        }
        // Counts every row of this tag whose name matches a title in nonUseAchive. Rows above the
        // found row also raise unusedBefore, because those rows are not shown in the list.
        for (int i = 0; i < OnlineUserData.AchiveTag0.GetLength(0); i++)
        {
            for (int n = 0; n < OnlineUserData.nonUseAchive.Length; n++)
            {
                if (OnlineUserData.AchiveTag0[i, 0] == OnlineUserData.AchiveList[OnlineUserData.nonUseAchive[n], 0])
                {
                    useAchive++;
                    if (i < tagIndex)
                    {
                        unusedBefore++;
                    }
                }
            }
        }

        // When the title was not in tag 0, both counters are reset and the same search repeats on
        // tag 1, then on tags 2 to 5 in the same way. The first tag that contains the title wins.
        if (!check)
        {
            useAchive = 0;
            unusedBefore = 0;
            for (int i = 0; i < OnlineUserData.AchiveTag1.Length / 2; i++)
            {
                if (OnlineUserData.AchiveTag1[i, 0] == OnlineUserData.AchiveList[selectAchive, 0])
                {
                    actTag = 1;
                    tagIndex = i;
                    check = true;

                    actAchive = OnlineUserData.AchiveTag1.Length;
                    break;
                }
            }
            for (int i = 0; i < OnlineUserData.AchiveTag1.GetLength(0); i++)
            {
                for (int n = 0; n < OnlineUserData.nonUseAchive.Length; n++)
                {
                    if (OnlineUserData.AchiveTag1[i, 0] == OnlineUserData.AchiveList[OnlineUserData.nonUseAchive[n], 0])
                    {
                        useAchive++;
                        if (i < tagIndex)
                        {
                            unusedBefore++;
                        }
                    }
                }
            }
            if (!check)
            {
                useAchive = 0;
                unusedBefore = 0;
                for (int i = 0; i < OnlineUserData.AchiveTag2.Length / 2; i++)
                {
                    if (OnlineUserData.AchiveTag2[i, 0] == OnlineUserData.AchiveList[selectAchive, 0])
                    {
                        actTag = 2;
                        tagIndex = i;
                        check = true;

                        actAchive = OnlineUserData.AchiveTag2.Length;
                        break;
                    }
                }
                for (int i = 0; i < OnlineUserData.AchiveTag2.GetLength(0); i++)
                {
                    for (int n = 0; n < OnlineUserData.nonUseAchive.Length; n++)
                    {
                        if (OnlineUserData.AchiveTag2[i, 0] == OnlineUserData.AchiveList[OnlineUserData.nonUseAchive[n], 0])
                        {
                            useAchive++;
                            if (i < tagIndex)
                            {
                                unusedBefore++;
                            }
                        }
                    }
                }
                if (!check)
                {
                    useAchive = 0;
                    unusedBefore = 0;
                    for (int i = 0; i < OnlineUserData.AchiveTag3.Length / 2; i++)
                    {
                        if (OnlineUserData.AchiveTag3[i, 0] == OnlineUserData.AchiveList[selectAchive, 0])
                        {
                            actTag = 3;
                            tagIndex = i;
                            check = true;

                            actAchive = OnlineUserData.AchiveTag3.Length;
                            break;
                        }
                    }
                    for (int i = 0; i < OnlineUserData.AchiveTag3.GetLength(0); i++)
                    {
                        for (int n = 0; n < OnlineUserData.nonUseAchive.Length; n++)
                        {
                            if (OnlineUserData.AchiveTag3[i, 0] == OnlineUserData.AchiveList[OnlineUserData.nonUseAchive[n], 0])
                            {
                                useAchive++;
                                if (i < tagIndex)
                                {
                                    unusedBefore++;
                                }
                            }
                        }
                    }
                    if (!check)
                    {
                        useAchive = 0;
                        unusedBefore = 0;
                        for (int i = 0; i < OnlineUserData.AchiveTag4.Length / 2; i++)
                        {
                            if (OnlineUserData.AchiveTag4[i, 0] == OnlineUserData.AchiveList[selectAchive, 0])
                            {
                                actTag = 4;
                                tagIndex = i;
                                check = true;

                                actAchive = OnlineUserData.AchiveTag4.Length;
                                break;
                            }
                        }
                        for (int i = 0; i < OnlineUserData.AchiveTag4.GetLength(0); i++)
                        {
                            for (int n = 0; n < OnlineUserData.nonUseAchive.Length; n++)
                            {
                                if (OnlineUserData.AchiveTag4[i, 0] == OnlineUserData.AchiveList[OnlineUserData.nonUseAchive[n], 0])
                                {
                                    useAchive++;
                                    if (i < tagIndex)
                                    {
                                        unusedBefore++;
                                    }
                                }
                            }
                        }
                        if (!check)
                        {
                            useAchive = 0;
                            unusedBefore = 0;
                            for (int i = 0; i < OnlineUserData.AchiveTag5.Length / 2; i++)
                            {
                                if (OnlineUserData.AchiveTag5[i, 0] == OnlineUserData.AchiveList[selectAchive, 0])
                                {
                                    actTag = 5;
                                    tagIndex = i;
                                    check = true;

                                    actAchive = OnlineUserData.AchiveTag5.Length;
                                    break;
                                }
                            }
                            for (int i = 0; i < OnlineUserData.AchiveTag5.GetLength(0); i++)
                            {
                                for (int n = 0; n < OnlineUserData.nonUseAchive.Length; n++)
                                {
                                    if (OnlineUserData.AchiveTag5[i, 0] == OnlineUserData.AchiveList[OnlineUserData.nonUseAchive[n], 0])
                                    {
                                        useAchive++;
                                        if (i < tagIndex)
                                        {
                                            unusedBefore++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // Converts the row number into the visible position. For example, with the title in row 6
        // and two hidden rows above it, tagIndex becomes 4.
        tagIndex -= unusedBefore;
        // For example, a 10-row tag has 20 elements; with one hidden row this gives 18, which is 9
        // visible rows.
        actAchive -= useAchive*2;

        // One flag per tag. Each newly gained title marks only the first tag, in order 0 to 5,
        // whose table contains its name.
        bool[] newTagCheck = new bool[6];
        if (OnlineUserData.CheckNewAchieve())
        {
            for (int j = 0; j < OnlineUserData.newAchieveList.Count; j++)
            {
                bool newJudge = false;
                for (int i = 0; i < OnlineUserData.AchiveTag0.Length / 2; i++)
                {
                    if (OnlineUserData.AchiveTag0[i, 0] == OnlineUserData.AchiveList[OnlineUserData.newAchieveList[j], 0])
                    {
                        newTagCheck[0] = true;
                        newJudge = true;
                        break;
                    }
                }
                if (!newJudge)
                {
                    for (int i = 0; i < OnlineUserData.AchiveTag1.Length / 2; i++)
                    {
                        if (OnlineUserData.AchiveTag1[i, 0] == OnlineUserData.AchiveList[OnlineUserData.newAchieveList[j], 0])
                        {
                            newTagCheck[1] = true;
                            newJudge = true;
                            break;
                        }
                    }
                    if (!newJudge)
                    {
                        for (int i = 0; i < OnlineUserData.AchiveTag2.Length / 2; i++)
                        {
                            if (OnlineUserData.AchiveTag2[i, 0] == OnlineUserData.AchiveList[OnlineUserData.newAchieveList[j], 0])
                            {
                                newTagCheck[2] = true;
                                newJudge = true;
                                break;
                            }
                        }
                        if (!newJudge)
                        {
                            for (int i = 0; i < OnlineUserData.AchiveTag3.Length / 2; i++)
                            {
                                if (OnlineUserData.AchiveTag3[i, 0] == OnlineUserData.AchiveList[OnlineUserData.newAchieveList[j], 0])
                                {
                                    newTagCheck[3] = true;
                                    newJudge = true;
                                    break;
                                }
                            }
                            if (!newJudge)
                            {
                                for (int i = 0; i < OnlineUserData.AchiveTag4.Length / 2; i++)
                                {
                                    if (OnlineUserData.AchiveTag4[i, 0] == OnlineUserData.AchiveList[OnlineUserData.newAchieveList[j], 0])
                                    {
                                        newTagCheck[4] = true;
                                        newJudge = true;
                                        break;
                                    }
                                }
                                if (!newJudge)
                                {
                                    for (int i = 0; i < OnlineUserData.AchiveTag5.Length / 2; i++)
                                    {
                                        if (OnlineUserData.AchiveTag5[i, 0] == OnlineUserData.AchiveList[OnlineUserData.newAchieveList[j], 0])
                                        {
                                            newTagCheck[5] = true;
                                            newJudge = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // Each tag's label shows "New" or is cleared, so labels from an earlier opening do not
        // linger.
        for (int i = 0; i < tagNewList.Length; i++)
        {
            if (newTagCheck[i])
            {
                tagNewList[i].text = "New";
            }
            else
            {
                tagNewList[i].text = "";
            }
        }

        // ChangeTag must run before the scroll offset is set, because it loads the list for
        // actTag.
        ChangeTag(actTag);
        // between is the row pitch in list units. The offset puts the current row 1.75 rows below
        // the top, and the limit stops 6.75 rows short of the list's end.
        float between = 95f;

        float firstSlot = 1.75f;
        float firstTag = 7f-0.25f;
        // Example: tagIndex 5 gives (5 - 1.75) * 95 = 308.75. With 9 visible rows the limit is (9
        // - 6.75) * 95 = 213.75, so the offset is clamped to 213.75. Only the upper bound is
        // applied, so tagIndex 0 gives -166.25.
        float set = (tagIndex - firstSlot) * between;
        float scrollLimit = (actAchive * 0.5f - firstTag) * between;
        if (set > scrollLimit)
        {
            set = scrollLimit;
            Debug.Log("RIMIT : rimit = " + scrollLimit);
        }
        // Only the y of the chosen tag's list is changed; x is kept as it is.
        achieveList[actTag].gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(
            achieveList[actTag].gameObject.GetComponent<RectTransform>().anchoredPosition.x, set);
    }

    /// <summary>
    /// Zeroes the dialog's x scale, starts the 0.2 second grow tween, then activates the dialog.
    /// </summary>
    void ShowInvoke()
    {
        dialog.transform.localScale = new Vector3(0, dialog.transform.localScale.y, dialog.transform.localScale.z);
        iTween.ScaleTo(dialog, iTween.Hash(
            "x", 1,
            "time", 0.2f,
            "islocal", true,
            "easetype", iTween.EaseType.easeOutQuad
            ));
        dialog.SetActive(true);
    }

    public void Hide()
    {
        // The button sound plays only when seInterval is at or below zero. Setting it to 0.2 keeps
        // further calls silent until seInterval is back at or below zero.
        if(onlineProfileUser.seInterval<=0)
        {
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
            onlineProfileUser.seInterval = 0.2f;
        }

        // Shrinks the dialog's x scale to zero over 0.2 seconds. The dialog stays active until
        // HideInvoke.
        iTween.ScaleTo(dialog, iTween.Hash(
            "x", 0,
            "time", 0.2f,
            "islocal", true,
            "easetype", iTween.EaseType.easeOutQuad
            ));
        Frame.SetActive(false);
        // New-title markers are cleared on every close, whether or not a title was picked.
        OnlineUserData.DeleteNewAchieve();
        // The 0.3 second delay is longer than the 0.2 second shrink, so the tween finishes before
        // the dialog is deactivated.
        Invoke("HideInvoke", 0.3f);
    }

    /// <summary>
    /// Ends the close sequence started by Hide. It turns profile input back on and destroys this
    /// whole dialog object, so each opening needs a new instance.
    /// </summary>
    public void HideInvoke()
    {
        dialog.SetActive(false);
        onlineProfile.Interactable(true);
        Destroy(this.gameObject);
    }

    /// <summary>
    /// index is an AchiveList index passed in by OnlineAchieveBase. StateType decides which of the
    /// two slots receives it.
    /// </summary>
    public void ClickList(int index)
    {
        if (StateType == ACHIEVE_TYPE.ACHIEVE1)
        {
            onlineProfileUser.SetAchieve1(index);
        }
        else if (StateType == ACHIEVE_TYPE.ACHIEVE2)
        {
            onlineProfileUser.SetAchieve2(index);
        }
        Hide();
    }

    /// <summary>
    /// Shows only the chosen tag's list and raises its tab 10 units above the others.
    /// </summary>
    public void ChangeTag(int index)
    {
        for (int i = 0; i < tagList.Length; i++)
        {
            // Stops any remaining scroll motion on every tag, so a hidden list does not keep
            // sliding.
            scroll[i].StopMovement();
            if (i == index)
            {
                tagList[i].SetActive(true);
                tagObject[i].transform.localPosition = new Vector3(tagObject[i].transform.localPosition.x, 10, tagObject[i].transform.localPosition.z);
            }
            else
            {
                tagList[i].SetActive(false);
                tagObject[i].transform.localPosition = new Vector3(tagObject[i].transform.localPosition.x, 0, tagObject[i].transform.localPosition.z);
            }
        }
        TagType = (TAG_TYPE)index;
        // Reloads the chosen list for the current slot and tag, which also resets its row count.
        achieveList[index].SetListType(StateType, TagType, onlineProfileUser);
    }
}
