/*
 * Wires one area-selection button by storing its index, replacing the frame's click handler with
 * one that reports that index, and optionally showing a stage thumbnail on the frame.
 */
using UnityEngine;
using UnityEngine.Events;

public class AreaSelectButton : MonoBehaviour
{
    //================================================
    //=== ***** エリア選択ボタン ***** ===
    //=== AreaSelectButton.cs
    //================================================
    //【機能】
    //・エリア選択ボタンに関する機能
    //================================================
    [SerializeField, Header( "フレーム")]
    private tk2dButtonController frame;

    private int buttonNo;

    /// <summary>
    /// Receivers get the area index and a flag that separates the initial selection from a real
    /// click.
    /// </summary>
    public delegate void ButtonCallBack( int _no, bool _start); // コールバック

    /// <summary>
    /// ▼ 情報をセットする
    /// </summary>
    public void SetData( int _no, ButtonCallBack _buttonCallBack, bool _unlock)
    {
        buttonNo = _no;

        // Clearing first keeps repeated SetData calls from stacking handlers that would each fire
        // on one click.
        frame.RemoveClickEvent();
        frame.AddClickEvent( () => 
        {
            // Clicks always pass false, so the receiver treats them as user input and not as the
            // start-up selection.
            _buttonCallBack( buttonNo, false);
        });
    }

    /// <summary>
    /// ▼ ボタン画像変更
    /// </summary>
    public void ChangeButtonSprite( int _no)
    {
        Sprite tmpSprite = SingletonCustom<StageListManager>.Instance.GetThumbnailSprite( _no);

        // Unity's bool conversion is false for null, so the frame keeps its current sprite when no
        // thumbnail is returned.
        if( tmpSprite)
        {
            frame.GetComponent<SpriteRenderer>().sprite = tmpSprite;
        }

    }

    /// <summary>
    /// ▼ ボタンを取得
    /// </summary>
    public tk2dButtonController Button()
    {
        return frame;
    }
}
