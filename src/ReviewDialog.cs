/*
 * Decides when to ask the player to rate the app and shows the prompt through DM.OpenDialog. Show
 * counts the calls that pass its checks in PlayerPrefs, and opens the dialog on the second such
 * call and on every multiple of four after that. Accepting opens the store and sets a persistent
 * flag that stops all later prompts. isOpen tracks whether the prompt is up, and IsOpen also
 * returns true while HouseAdManager.IsShowNative does.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ReviewDialog : MonoBehaviour
{
    public const string SAVE_REVIEW_FLG = "SAVE_REVIEW_FLG";
    private const string SAVE_REVIEW_COUNT = "SAVE_REVIEW_COUNT";

    private const int FIRST_INTERVAL = 2;
    private const int SECOND_INTERVAL = 4;

    /// <summary>
    /// Appended to both PlayerPrefs keys, so changing it starts a fresh count and a fresh flag.
    /// </summary>
    private const int REVIEW_TARGET_NO = 6;
    
    private static bool isOpen = false;

    public static void Show()
    {
        if (SingletonCustom<HouseAdManager>.Instance.CheckShowLineFriendRegister())
        {
            return;
        }

        if (SingletonCustom<DM>.Instance.IsOpen())
        {
            return;
        }

        // The counter advances only after all three early exits have been passed.
        if (PlayerPrefs.GetInt(SAVE_REVIEW_FLG + REVIEW_TARGET_NO, 0) != 0)
        {
            return;
        }

        PlayerPrefs.SetInt(SAVE_REVIEW_COUNT + REVIEW_TARGET_NO, PlayerPrefs.GetInt(SAVE_REVIEW_COUNT + REVIEW_TARGET_NO) + 1);
        PlayerPrefs.Save();

        // A count of 2 meets the first test, and 4, 8, 12 and so on meet the second; counts 1, 3,
        // 5, 6 and 7 show nothing.
        if (PlayerPrefs.GetInt(SAVE_REVIEW_COUNT + REVIEW_TARGET_NO, 0) == FIRST_INTERVAL ||
            PlayerPrefs.GetInt(SAVE_REVIEW_COUNT + REVIEW_TARGET_NO, 0) % (SECOND_INTERVAL) == 0)
        {
            ShowDialog();
        }
    }

    private static void ShowDialog()
    {
        string text;
        string lButText;
        string rButText;

        if (Define.IsEnglishLanguage())
        {
            text = "If you enjoy playing " + Define.APP_NAME_EN + "," + Environment.NewLine + "please take a moment" + Environment.NewLine + "to rate the app." + Environment.NewLine + "Thank you for your support!";
            lButText = "Rate now";
            rButText = "Not now";
        }
        else
        {
            text = "<color=#FFFF00FF>" + Define.APP_NAME_JP + "を" + Environment.NewLine + "プレイしていただき" + Environment.NewLine + "ありがとうございます！</color>" + Environment.NewLine + Environment.NewLine + "アプリを楽しいと思って" + Environment.NewLine + "いただけましたら、" + Environment.NewLine + "評価をお願いします！";
            lButText = "今すぐ評価";
            rButText = "あとで";
        }

        // The callback list follows the button text order: the left button opens the store and the
        // right one defers.
        SingletonCustom<DM>.Instance.OpenDialog(
            DM.PARAM_LIST.DIALOG_TEXT, text,
                DM.PARAM_LIST.CHAR_SIZE, 7.0f,
            DM.PARAM_LIST.BUTTON_TEXT, DM.List(lButText, rButText),
            DM.PARAM_LIST.CALL_BACK, DM.List(
                new Action(OpenStore),
                new Action(ReviewLater)),
                DM.PARAM_LIST.BUTTON_CHAR_SIZE, 280.0f,
                DM.PARAM_LIST.SHOW_BACK_FADE, true,
                DM.PARAM_LIST.DIALOG_SIZE_W, 630.0f,
                DM.PARAM_LIST.DIALOG_SIZE_H, 500.0f
            );

        isOpen = true;
    }

    private static void OpenStore()
    {
        Application.OpenURL(Define.URL_ANDROID_STORE);

        // Setting the flag makes every later Show return early.
        PlayerPrefs.SetInt(SAVE_REVIEW_FLG + REVIEW_TARGET_NO, 1);
        PlayerPrefs.Save();

        isOpen = false;
    }

    private static void ReviewLater()
    {
        // Nothing is saved here, so the counter keeps running and the prompt comes back at the
        // next multiple of four.
        isOpen = false;
    }

    public static bool IsOpen()
    {
        return isOpen || SingletonCustom<HouseAdManager>.Instance.IsShowNative();
    }
}
