/*
 * Builds a share message from the fixed share text, an optional extra line and the store URL, and
 * posts it to LINE or Twitter.
 */
using UnityEngine;

public class PostShare
{
    public static void ToLINE(string _addText = "")
    {
        string text = "";

        // A newline is appended only to non-empty text, so omitting it leaves no blank line.
        if (_addText != "")
        {
            _addText += System.Environment.NewLine;
        }

        text = Define.SHARE_TEXT + _addText + Define.URL_ANDROID_STORE;

        Application.OpenURL(
        "http://line.naver.jp/R/msg/text/?" + WWW.EscapeURL(text, System.Text.Encoding.UTF8)
        );
    }

    public static void ToTwitter(string _addText = "", string _img_path = "")
    {
        if (_addText != "")
        {
            _addText += System.Environment.NewLine;
        }

        Twitter.Post(
            Define.SHARE_TEXT + _addText + Define.URL_ANDROID_STORE,
            "",
            _img_path
            );
    }
}
