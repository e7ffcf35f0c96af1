/*
 * Lets a knob be dragged or tapped along a bar between two anchor transforms and converts its
 * place to and from a 0–1 scroll value. Update reads TouchManager each frame. A press on the knob
 * or the background starts a touch, and a press on the background also jumps the knob to the touch
 * point. Moves while touching make the knob follow. GetScrollValue divides by the barLength cached
 * in Start, so UpdateBarLength must run again if the anchors move.
 */
using UnityEngine;

public class ScrollBarManager : MonoBehaviour
{
    [SerializeField, Header("スクロール開始アンカー")]
    private Transform scrollStartAnchor;
    [SerializeField, Header("スクロール終了アンカー")]
    private Transform scrollEndAnchor;
    [SerializeField, Header("つまみ")]
    private Transform knob;
    [SerializeField, Header("スクロール背景")]
    private Transform background;

    private float knobSize;

    private bool isKnobTouch;
    /// <summary>
    /// True only on frames in which the held touch moved.
    /// </summary>
    private bool isKnobSlide;

    private float barLength = 0f;

    private void Awake()
    {
        isKnobTouch = false;
    }

    private void Start()
    {
        UpdateBarLength();
    }

    private void Update()
    {
        if (SingletonCustom<TouchManager>.Instance.CheckTouchDown(0) == true)
        {
            if (SingletonCustom<TouchManager>.Instance.CheckHitObject(knob.gameObject, 0) == true)
            {
                isKnobTouch = true;
            }
            else if (SingletonCustom<TouchManager>.Instance.CheckHitObject(background.gameObject, 0) == true)
            {
                isKnobTouch = true;
                // Clamps x between start and end and y between end and start, so the bar must run
                // left to right or top to bottom. On a horizontal bar from (0,0) to (100,0), a
                // touch at (130,20) puts the knob at (100,0).
                knob.transform.SetPositionX(Mathf.Min(scrollEndAnchor.transform.position.x, Mathf.Max(scrollStartAnchor.transform.position.x, SingletonCustom<TouchManager>.Instance.GetTouchPos().x)));
                knob.transform.SetPositionY(Mathf.Min(scrollStartAnchor.transform.position.y, Mathf.Max(scrollEndAnchor.transform.position.y, SingletonCustom<TouchManager>.Instance.GetTouchPos().y)));
            }
        }

        // Checked after the press, so a press and a release in the same frame leave both flags
        // false.
        if(SingletonCustom<TouchManager>.Instance.CheckTouchUp(0) == true)
        {
            isKnobTouch = false;
            isKnobSlide = false;
        }

        if (isKnobTouch == true)
        {
            if(SingletonCustom<TouchManager>.Instance.CheckTouchMove(0) == true)
            {
                knob.transform.SetPositionX(Mathf.Min(scrollEndAnchor.transform.position.x, Mathf.Max(scrollStartAnchor.transform.position.x, SingletonCustom<TouchManager>.Instance.GetTouchPos().x)));
                knob.transform.SetPositionY(Mathf.Min(scrollStartAnchor.transform.position.y, Mathf.Max(scrollEndAnchor.transform.position.y, SingletonCustom<TouchManager>.Instance.GetTouchPos().y)));
                isKnobSlide = true;
            }
            else
            {
                isKnobSlide = false;
            }
        }

    }

    /// <summary>
    /// 現在のスクロール座標を取得し%で表示
    /// </summary>
    /// <returns></returns>
    public float GetScrollValue()
    {
        // A zero bar length is replaced by 1 to avoid dividing by zero.
        return (CalcManager.Length(scrollStartAnchor.transform.position, knob.transform.position) / (barLength==0 ? 1 : barLength));
    }

    /// <summary>
    /// スクロールの値でノブを設置する
    /// </summary>
    /// <param name="_value"></param>
    public void SetKnobValue(float _value)
    {
        if(_value > 1f)
        {
            _value = 1f;
        }
        else if(_value < 0f)
        {
            _value = 0f;
        }


        // With start (0,0,0) and end (100,0,0), a value of 0.25 places the knob at (25,0,0); 1.5
        // is clamped to 1 and lands on the end anchor.
        knob.transform.position = scrollStartAnchor.transform.position + ((scrollEndAnchor.transform.position-scrollStartAnchor.transform.position) * _value);

    }

    public bool GetIsKnobSlide()
    {
        return isKnobSlide;
    }

    public bool GetIsKnobTouch()
    {
        return isKnobTouch;
    }

    public void UpdateBarLength()
    {
        barLength = CalcManager.Length(scrollEndAnchor.transform.position, scrollStartAnchor.transform.position);
    }
}
