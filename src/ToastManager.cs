/*
 * Shows queued messages one at a time by fading a background sprite and a text mesh in, holding
 * them, then fading them out. ShowToast appends to mTextList and starts the first message when the
 * list was empty; Update runs IN, waits FADE_INTERVAL, then runs OUT, drops the head and starts
 * the next.
 */
using UnityEngine;
using System.Collections.Generic;

public class ToastManager : SingletonCustom<ToastManager>
{
    private enum FADE_STATE
    {
        IN,
        OUT
    };
    private FADE_STATE mFadeState;
    public float FADE_TIME;
    public float FADE_ALPHA;
    public float FADE_INTERVAL;
    public SpriteRenderer mBackFade;
    public TextMesh mToastText;
    private Color mColor;
    private List<string> mTextList;
    private float mFadeTime;
    private float mIntervalTime;

	void Awake()
	{
        mTextList = new List<string>();
        mColor = mBackFade.color;
        mIntervalTime = 0.0f;
    }
	
	void Update()
	{
        // While this countdown is positive the fade is frozen, which holds the fully faded-in
        // toast on screen for FADE_INTERVAL.
        mIntervalTime -= Time.deltaTime;
        if (mTextList.Count <= 0 || mIntervalTime > 0.0f)
        {
            return;
        }
        mFadeTime += Time.deltaTime;
	    switch(mFadeState)
        {
            // フェードイン
            case FADE_STATE.IN:
                // Alpha ramps linearly to FADE_ALPHA: with FADE_TIME 0.5, after 0.25 s it is half
                // of FADE_ALPHA.
                mColor.a = mFadeTime / FADE_TIME * FADE_ALPHA;
                if (mFadeTime >= FADE_TIME)
                {
                    mFadeTime = 0.0f;
                    mColor.a = FADE_ALPHA;
                    mFadeState = FADE_STATE.OUT;
                    mIntervalTime = FADE_INTERVAL;
                }
                break;

            // フェードアウト
            case FADE_STATE.OUT:
                mColor.a = (1.0f - (mFadeTime / FADE_TIME)) * FADE_ALPHA;
                if (mFadeTime >= FADE_TIME)
                {
                    mFadeTime = 0.0f;
                    mColor.a = 0.0f;
                    // リスト先頭の文字を削除し次は先頭となった文字をフェードインさせる
                    mTextList.RemoveAt(0);
                    if (mTextList.Count > 0)
                    {
                        mFadeState = FADE_STATE.IN;
                        mToastText.text = mTextList[0];
                    }
                }
                break;
        }

        // 色の確定
        mBackFade.color = mColor;
        // With FADE_ALPHA 0.5 and background alpha 0.25 the text gets 0.5, so the text reaches
        // full opacity as the background reaches FADE_ALPHA.
        mColor.a /= FADE_ALPHA;         // 文字列はBackFadeの最終アルファが基準
        mToastText.color = mColor;
    }

    // トースト表示
    public void ShowToast(string _text)
    {
        // リスト内に文字がなく、フェードインしていない時にトースト表示
        if (mTextList.Count <= 0)
        {
            // The text is shown and the fade started only when nothing is queued; otherwise the
            // message waits until earlier ones finish.
            mToastText.text = _text;
            mFadeState = FADE_STATE.IN;
        }

        // リストへ追加
        mTextList.Add(_text);
    }
}
