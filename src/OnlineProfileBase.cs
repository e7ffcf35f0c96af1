/*
 * Fills one row of a plain profile option list with a name and a frame colour, and reports taps
 * back to OnlineProfileList with the index given to SetData.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineProfileBase : MonoBehaviour
{
    [SerializeField]
    private OnlineProfileList onlineProfileList;
    [SerializeField]
    private Image imageFrame;
    [SerializeField]
    private Text nameText;
    private int index;

    public void SetData(int ind, string name, bool selectFlg)
    {
        if(name=="")
        {
            name = "なし";
        }
        index = ind;
        nameText.text = name;

        // ProfileColor[0] marks the current choice and [1] every other row.
        if (selectFlg)
        {
            imageFrame.color = onlineProfileList.ProfileColor[0];
        }
        else
        {
            imageFrame.color = onlineProfileList.ProfileColor[1];
        }
    }

    public void Click()
    {
        onlineProfileList.ClickList(index);
    }
}
