/*
 * Fills one row of the title picker and sends taps on it back to its OnlineAchieveList. SetData
 * shows the row's text and picks a frame colour that also decides whether the row is open; Click
 * forwards the stored index only while the row is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineAchieveBase : MonoBehaviour
{
    [SerializeField]
    private OnlineAchieveList onlineAchieveList;
    [SerializeField]
    private Image imageFrame;
    [SerializeField]
    private Text nameText;
    [SerializeField]
    private Text requireText;
    [SerializeField]
    private Text newText;
    private int index;
    [SerializeField]
    private bool open = true;

    public void SetData(OnlineAchieveList.ACHIEVE_TYPE type, int ind, string name, string require, bool selectFlg,bool newFlg)
    {
        // An empty name is replaced by a fixed placeholder text, so the row never shows blank.
        if(name=="")
        {
            name = "なし";
        }
        index = ind;
        nameText.text = name;
        requireText.text = require;
        if (newFlg)
        {
            newText.text = "New";
        }
        else
        {
            newText.text = "";
        }

        // Entry 0 is locked in one slot while the other slot holds 0. ProfileColor[2] marks locked
        // rows, [0] the current choice and [1] any other open row.
        if (ind == 0 && type == OnlineAchieveList.ACHIEVE_TYPE.ACHIEVE1 && onlineAchieveList.onlineProfileUser.achieve2 == 0)
        {
            imageFrame.color = onlineAchieveList.ProfileColor[2];
            open = false;
        }
        else if (ind == 0 && type == OnlineAchieveList.ACHIEVE_TYPE.ACHIEVE2 && onlineAchieveList.onlineProfileUser.achieve1 == 0)
        {
            imageFrame.color = onlineAchieveList.ProfileColor[2];
            open = false;
        }
        else if (OnlineUserData.CheckOpenAchieve(ind))
        {
            open = true;
            if (selectFlg)
            {
                imageFrame.color = onlineAchieveList.ProfileColor[0];
            }
            else
            {
                imageFrame.color = onlineAchieveList.ProfileColor[1];
            }
        }
        else
        {
            imageFrame.color = onlineAchieveList.ProfileColor[2];
            open = false;
        }
    }

    public void Click()
    {
        if (!open)
            return;
        onlineAchieveList.ClickList(index);
    }
}
