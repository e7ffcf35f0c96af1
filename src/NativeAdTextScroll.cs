/*
 * Scrolls a Text to the left like a marquee, after a start delay, when its preferred width reaches
 * or exceeds its rect width. Changing the text or re-enabling the object resets the delay and
 * returns the text to the x position recorded in Awake. Once the text has moved its full preferred
 * width past that point, it jumps right to an x equal to the rect width and keeps scrolling.
 */
using UnityEngine;
using UnityEngine.UI;

public class NativeAdTextScroll : MonoBehaviour
{
    [SerializeField, Header("タイトルテキスト")]
    private Text mText;

    /// <summary> スクロールの速度 </summary>
    [SerializeField, Header("スクロール速度")]
    private float SCROLL_SPEED;
    /// <summary> 初期遅延時間</summary>
    [SerializeField, Header("初期遅延時間")]
    private float START_INTERVAL;

    /// <summary>テキストの情報</summary>
    private float mTextLength;
    /// <summary>テキストのX情報</summary>
    private float mPosXDef;
    /// <summary>テキストの初期処理</summary>
    private float mStartInterval;
    /// <summary>表示中のテキスト</summary>
    private string mShowText;

    void Awake()
    {
        mPosXDef = mText.rectTransform.localPosition.x;

    }

    private void OnEnable()
    {
        mStartInterval = START_INTERVAL;
        mShowText = mText.text;
        // 初期位置
        mText.rectTransform.localPosition = new Vector3(mPosXDef, 0, mText.rectTransform.localPosition.z);
    }

    // Update is called once per frame
    void Update()
    {
        // Comparing against the last seen string catches text changes made by other code, without
        // needing any callback.
        if (mShowText != mText.text)
        {
            mStartInterval = START_INTERVAL;
            mShowText = mText.text;
            mText.rectTransform.localPosition = new Vector3(mPosXDef, 0, mText.rectTransform.localPosition.z);
        }
        else if (mText.preferredWidth >= mText.rectTransform.rect.width)
        {
            // Texts narrower than the rect never scroll. Example: with a START_INTERVAL of 2, a
            // long title holds still for about 2 seconds and then moves SCROLL_SPEED units per
            // second.
            if (mStartInterval >= 0)
            {
                mStartInterval -= Time.deltaTime;
            }
            else
            {
                // 流れる
                mText.rectTransform.Translate(-SCROLL_SPEED * Time.deltaTime, 0, 0);

                // Textの右側が矩形右端の座標がマイナスまで行った時
                if (mText.rectTransform.localPosition.x - mPosXDef <= -mText.preferredWidth)
                {
                    // 位置を戻す
                    mText.rectTransform.localPosition = new Vector3(mText.rectTransform.rect.width, 0, mText.rectTransform.localPosition.z);
                }
            }
        }
    }
}
