/*
 * Turns a collider-backed object into a text field that opens the device's on-screen keyboard when
 * tapped. Update tracks a press and release on the object through TouchManager and opens the
 * keyboard, then polls it for text changes and for closing. On close, a cancel restores the
 * earlier text. Otherwise the text is filtered: elements missing from the custom character list
 * are replaced or deleted, a weighted length limit is applied and listed words are stripped, and
 * the result is shown and passed to callbacks. Static flags allow one open keyboard across all
 * instances and can block opening everywhere.
 */
using System;
using System.Globalization;
using UnityEngine;

public class InputFieldCustom : MonoBehaviour
{
    /// <summary>
    /// Created by OpenKeyboard and read only while isOpen is true.
    /// </summary>
    TouchScreenKeyboard keyboard;

    [SerializeField, Header("タッチ範囲")]
    private Vector3 touchArea;
    [SerializeField, Header("タッチ範囲中心")]
    private Vector3 touchAreaCenter;
    private BoxCollider touchAreaCollider;


    [SerializeField, Header("使用できない文字を自動削除")]
    private bool isCanNotUseCharacterAutoDelete = true;
    /// <summary>
    /// Substrings stripped from the final text in CloseKeyboard, in list order; the list includes
    /// newline, tab and the ASCII space.
    /// </summary>
    private string[] delWord = new string[]
    {
        "\n", "\t", " ",
        "エッチ",
        "陰毛", "いんもう", "まんこ", "ま○こ", "まんk", "マソコ", "オメコ", "ヴァギナ", "クリトリス", "ちんこ", "ちんk", "ちんちん", "チンポ", "ペニス", "penis", "きんたま",
        "肉棒", "勃起", "ボッキ", "精子", "射精", "ザーメン",
        "●～", "○～", "セックス", "SEX", "S○X", "体位",
        "淫乱", "アナル", "anus",
        "おっぱい", "oppai", "おっぱお", "巨乳", "きょにゅう", "きょにゅー", "貧乳", "ひんにゅう", "ひんにゅー", "谷間", "たにま", "何カップ", "なにカップ",
        "手ブラ", "てブラ", "パンティ", "ノーパン", "乳首", "ちくび",
        "自慰", "オナニ", "オナ二", "オナヌ", "マスターベーション", "しこって", "しこしこ", "脱げ", "ぬげ", "脱いで", "ぬいで", "脱ごう", "ぬごう", "喘いで", "あえいで", "クンニ",
        "フェラ", "まんぐり", "パイズリ",
        "風俗", "ふうぞく", "ふーぞく", "ソープ", "デリヘル", "ヘルス",
        "姦", "包茎", "ほうけい", "童貞", "どうてい", "どうてー", "どーてー", "どーてい", "性器", "処女", "やりまん",
        "乱交", "バイブ", "ローター", "パイパン", "中出し", "中田氏",
        "スカトロ", "糞", "うんこ", "パコパコ", "ぱいぱい",
        "ノーブラ", "手コキ", "手マン", "潮吹",
        "きもい", "きめえ", "変態", "馬鹿", "ばーか", "baka", "fuck", "f*ck", "ファック", "不細工", "ぶさいく", "ブス", "かす", "基地外", "気違い", "くたばれ", "潰せ", "bitch", "ビッチ", 
        "死す", "死な", "死ぬ", "しぬ", "死ね", "氏ね", "死ん", "殺さ", "殺し", "殺す", "ころす", "ころせ", "殺そ",
        "乞食", "大麻", "麻薬",
        "レイプ", "犯し", "うんち", "ウンチ"
    };
    
    private string prevText = "";
    /// <summary>
    /// Set to the starting text when the keyboard opens and not changed afterwards.
    /// </summary>
    private string nowText = "";
    /// <summary>
    /// Text shown and returned by Text. While the keyboard is open it follows the keyboard's live
    /// text, and on close it becomes the filtered result.
    /// </summary>
    private string decisionText = "";
    /// <summary>
    /// Set by a press that starts on this field; a release anywhere clears it.
    /// </summary>
    private bool isTouch = false;
    private bool isOpen = false;

    [SerializeField, Header("キーボードタイプ")]
    TouchScreenKeyboardType keyboardType;

    [SerializeField, Header("パスワード表記")]
    private bool isPassword;

    [SerializeField, Header("アラートモード")]
    private bool isAlert;

    [SerializeField, Header("文字数制限")]
    private int characterLimit;

    /// <summary>
    /// A float so that half-width katakana can count as half a character.
    /// </summary>
    private float characterNum;
    StringInfo decisionTextInfo;

    [SerializeField, Header("テキスト")]
    private TMPro.TextMeshPro inputText;


    private bool isCanNotUseCharcterIncude = false;
    /// <summary>
    /// Shared by every instance, so only one field can hold the keyboard at a time. While it is
    /// set, OpenKeyboard on any field returns without calling any callback.
    /// </summary>
    static private bool isOpenAnyKeyboard = false;
    /// <summary>
    /// Static switch that blocks opening on every instance, alongside the per-instance disableFlg.
    /// </summary>
    static private bool allDisableFlg = false;
    private bool disableFlg;


    /// <summary>
    /// キーボード表示完了時
    /// </summary>
    public Action OnInputStart;
    /// <summary>
    /// キーボード表示失敗時
    /// </summary>
    public Action OnInputOpenCancel;
    /// <summary>
    /// キーボード表示後、キャンセルした場合
    /// </summary>
    public Action<string> OnInputCancel;
    /// <summary>
    /// キーボード表示後、完了した場合
    /// </summary>
    public Action<string> OnInputComplete;
    /// <summary>
    /// キーボード表示後、完了した時、かつ入力したテキスト問題ない場合
    /// </summary>
    public Action<string> OnInputDone;
    /// <summary>
    /// テキスト更新時
    /// </summary>
    public Action<string> OnChangeText;

    /// <summary>
    /// 初期化処理
    /// </summary>
    void Awake()
    {
        // An existing BoxCollider wins, and its size and center overwrite the inspector values;
        // otherwise a new collider is built from those values.
        touchAreaCollider = this.GetComponent<BoxCollider>();
        if (touchAreaCollider == null)
        {
            touchAreaCollider = this.gameObject.AddComponent<BoxCollider>();
            touchAreaCollider.size = touchArea;
            touchAreaCollider.center = touchAreaCenter;
        }
        else
        {
            touchArea = touchAreaCollider.size;
            touchAreaCenter = touchAreaCollider.center;
        }


    }

    void OnDisable()
    {
        // Only the open flags are released here; the keyboard object itself is left as it is.
        if (isOpen == true)
        {
            isOpen = false;
            isOpenAnyKeyboard = false;
        }
    }

    void Update()
    {
        if (isOpen == false)
        {
            if (isTouch == true)
            {
                // A tap opens the keyboard only if both the press and the release hit this object;
                // releasing elsewhere just clears the press.
                if (SingletonCustom<TouchManager>.Instance.CheckTouchUp(0) == true)
                {
                    if (SingletonCustom<TouchManager>.Instance.CheckHitObject(this.gameObject, 0) == true)
                    {
                        OpenKeyboard();
                    }

                    isTouch = false;
                }
            }
            else
            {
                if (SingletonCustom<TouchManager>.Instance.CheckTouchDown(0) == true)
                {
                    if (SingletonCustom<TouchManager>.Instance.CheckHitObject(this.gameObject, 0) == true)
                    {
                        isTouch = true;
                    }
                }

            }
        }
        else
        {
            // OnChangeText fires once for each frame in which the keyboard text differs from the
            // last value seen.
            if (decisionText != GetInputText())
            {
                decisionText = GetInputText();

                if (OnChangeText != null)
                {
                    OnChangeText(nowText);
                }
            }

            // Closing is detected by polling: in the frame the keyboard becomes inactive,
            // CloseKeyboard runs the filtering and the callbacks.
            if (CheckCloseKeyboard() == true)
            {
                CloseKeyboard();
            }
        }
    }

    /// <summary>
    /// テキストを変更
    /// </summary>
    /// <param name="_text"></param>
    private void SetText(string _text)
    {
        if (inputText != null)
        {
            inputText.text = _text;
        }
    }

    /// <summary>
    /// テキストを取得
    /// </summary>
    private string GetInputText()
    {
        return keyboard.text;
    }


    /// <summary>
    /// キーボードを閉じたかの判定
    /// </summary>
    private bool CheckCloseKeyboard()
    {
        return !keyboard.active;
    }

    /// <summary>
    /// キーボード閉じた時の状態が
    /// 入力キャンセルか
    /// </summary>
    private bool CheckInputCancel()
    {
        return (keyboard.wasCanceled);
    }
    /// <summary>
    /// キーボード閉じた時の状態が
    /// 入力完了こかの判定
    /// </summary>
    private bool CheckInputDone()
    {
        return (keyboard.done);
    }

    /// <summary>
    /// Computes a weighted length and trims from the end until it fits. A single-byte, usable
    /// half-width katakana counts 0.5 and every other character counts 1. With a limit of 3, "abcd"
    /// weighs 4, so the last char is removed, leaving "abc" at 3. Seven half-width katakana weigh
    /// 3.5, so one is removed. A limit of 0 turns the check off, and null is returned unchanged.
    /// </summary>
    private string CheckCharacterLimit(string _text)
    {
        if (characterLimit != 0)
        {
            if (_text != null)
            {
                characterNum = 0;

                for (int i = 0; i < _text.Length; i++)
                {
                    if (_text[i].IsChar2Byte() == false && SingletonCustom<CutomCharacterList>.Instance.CheckCanUseCharacter(_text[i]))
                    {
                        if (_text[i].IsCharHalfKatakana())
                        {
                            characterNum += 0.5f;
                        }
                        else
                        {
                            characterNum += 1f;
                        }
                    }
                    else
                    {
                        characterNum += 1f;
                    }
                }

                if (characterNum > characterLimit)
                {
                    string tempText = _text;

                    // Trimming from the back keeps the start of what was typed, and the loop stops
                    // as soon as the weight is within the limit.
                    for (int i = tempText.Length - 1; i >= 0; i--)
                    {
                        if (tempText.Length > 0 && characterNum > characterLimit)
                        {
                            if (tempText[i].IsChar2Byte() == false && SingletonCustom<CutomCharacterList>.Instance.CheckCanUseCharacter(tempText[i]))
                            {
                                if (tempText[i].IsCharHalfKatakana())
                                {
                                    characterNum -= 0.5f;
                                }
                                else
                                {
                                    characterNum -= 1f;
                                }

                            }
                            else
                            {
                                characterNum -= 1f;
                            }

                            tempText = tempText.Remove(i, 1);
                        }
                        else
                        {
                            break;
                        }
                    }

                    return tempText;
                }
            }
        }

        return _text;
    }

    /// <summary>
    /// カスタム文字リストに存在しないか、
    /// </summary>
    public bool CheckCanNotUseCharacter(string _text)
    {
        // Returns true at the first rejected char; an empty string gives false.
        for (int i = 0; i < _text.Length; i++)
        {
            if (SingletonCustom<CutomCharacterList>.Instance.CheckCanUseCharacter(_text[i]) == false)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// カスタム文字リストに存在しない文字を削除
    /// </summary>
    public string DeleteanNotUseCharacter(string _text)
    {
        // Walking backwards means that removing a char never shifts the chars still to be checked.
        for (int i = _text.Length - 1; i >= 0; i--)
        {
            if (SingletonCustom<CutomCharacterList>.Instance.CheckCanUseCharacter(_text[i]) == false)
            {
                _text = _text.Remove(i, 1);
            }
        }

        return _text;
    }

    /// <summary>
    /// 空白のみの
    /// </summary>
    /// <param name="_text"></param>
    /// <returns></returns>
    public bool CheckBlankOnly(string _text)
    {
        // Only the ASCII space and the full-width ideographic space count as blank, so a tab or
        // newline makes this return false. An empty string returns true.
        for (int i = 0; i < _text.Length; i++)
        {
            if (_text[i] != ' ' && _text[i] != '　')
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// キーボードを表示する
    /// </summary>
    public void OpenKeyboard()
    {
        // This return is silent: neither OnInputOpenCancel nor OnInputStart fires when another
        // field already holds the keyboard.
        if (isOpenAnyKeyboard == true)
        {
            return;
        }

        if (disableFlg == true || allDisableFlg == true)
        {
            if (OnInputOpenCancel != null)
            {
                OnInputOpenCancel();
            }
            return;
        }

        isCanNotUseCharcterIncude = false;
        // Reads inputText directly, so the text component must be assigned before opening.
        decisionText = inputText.text;
        // prevText keeps the text from before editing so that a cancel in CloseKeyboard can
        // restore it.
        nowText = prevText = decisionText;

        if (keyboardType == TouchScreenKeyboardType.NumberPad)
        {
            // The arguments after the type turn off autocorrection and multiline, pass the
            // password and alert settings, and set the placeholder prompt, which differs only for
            // the number pad.
            keyboard = TouchScreenKeyboard.Open(decisionText, keyboardType, false, false, isPassword, isAlert, "数字を入力してください");
        }
        else
        {

            keyboard = TouchScreenKeyboard.Open(decisionText, keyboardType, false, false, isPassword, isAlert, "名前を入力してください");
        }

        isOpen = true;
        isOpenAnyKeyboard = true;

        if (OnInputStart != null)
        {
            OnInputStart();
        }
    }

    /// <summary>
    /// キーボードを閉じる
    /// </summary>
    public void CloseKeyboard()
    {
        // A cancel brings back the text from before opening. If the keyboard closed neither
        // cancelled nor done, the live text is filtered the same way but OnInputDone is not
        // called.
        if (CheckInputCancel() == true)
        {
            decisionText = prevText;
            if (OnInputCancel != null)
            {
                OnInputCancel(decisionText);
            }
        }
        else
        {
            // StringInfo splits the text into text elements, so a surrogate pair or combining
            // sequence is checked as one unit by the string overload; each rejected element
            // becomes one fixed replacement character.
            decisionTextInfo = new StringInfo(decisionText);
            decisionText = "";

            //入力テキストのチェックし、使用できない文字を変換
            for (int i = 0; i < decisionTextInfo.LengthInTextElements; i++)
            {
                if (SingletonCustom<CutomCharacterList>.Instance.CheckCanUseCharacter(decisionTextInfo.SubstringByTextElements(i, 1)) >= 0)
                {
                    decisionText += decisionTextInfo.SubstringByTextElements(i, 1);
                }
                else
                {
                    decisionText += "斷";
                }
            }

            // This second pass checks single UTF-16 chars, so it can flag text that the element
            // pass accepted. When it does, the flag is set, and with auto-delete on, every element
            // that the element check rejects is dropped.
            if (CheckCanNotUseCharacter(decisionText) == true)
            {
                isCanNotUseCharcterIncude = true;
                if (isCanNotUseCharacterAutoDelete == true)
                {
                    decisionTextInfo = new StringInfo(decisionText);
                    decisionText = "";
                    for (int i = 0; i < decisionTextInfo.LengthInTextElements; i++)
                    {
                        if (SingletonCustom<CutomCharacterList>.Instance.CheckCanUseCharacter(decisionTextInfo.SubstringByTextElements(i, 1)) >= 0)
                        {
                            decisionText += decisionTextInfo.SubstringByTextElements(i, 1);
                        }
                    }
                }

            }

            // The limit is applied before words are removed, so the word removal can leave the
            // text shorter than the limit.
            decisionText = CheckCharacterLimit(decisionText);

            //削除すべき文字を削除
            for (int i = 0; i < delWord.Length; i++)
            {
                if (decisionText.IndexOf(delWord[i]) >= 0)
                {
                    decisionText = decisionText.Replace(delWord[i], "");
                }
            }

            if (OnInputDone != null && CheckInputDone() == true)
            {
                OnInputDone(decisionText);
            }
        }

        // Also runs after a cancel, so the display and OnInputComplete receive the restored text
        // in that case.
        SetText(decisionText);

        if (OnInputComplete != null)
        {
            OnInputComplete(decisionText);
        }

        // The flags clear last, so the callbacks above still see this field as open, and an
        // OpenKeyboard call made from them returns early.
        isOpen = false;
        isOpenAnyKeyboard = false;
    }

    public string Text
    {
        get
        {
            return decisionText;
        }
        set
        {
            // Only the length limit applies here; character replacement and word removal happen
            // only in CloseKeyboard.
            decisionText = CheckCharacterLimit(value);
            SetText(decisionText);
        }
    }

    public bool IsCanNotUseCharcterIncude
    {
        get
        {
            return isCanNotUseCharcterIncude;
        }
    }

    /// <summary>
    /// Checked only when opening, so setting it while the keyboard is open does not close the
    /// keyboard.
    /// </summary>
    public bool DisableFlg
    {
        get
        {
            return disableFlg;
        }
        set
        {
            disableFlg = value;
        }
    }

    /// <summary>
    /// Static, so it affects every instance. Like DisableFlg, it makes OpenKeyboard call
    /// OnInputOpenCancel instead of opening.
    /// </summary>
    public static bool AllDisableFlg
    {
        get
        {
            return allDisableFlg;
        }
        set
        {
            allDisableFlg = value;
        }
    }
}
