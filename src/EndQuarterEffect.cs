/*
 * Shows an end-of-quarter banner that slides in, holds, slides out and then removes itself. Start
 * launches the slide coroutine, and Update counts the lifetime, so the two run independently from
 * the first frame. SetQuarterNo picks which quarter text is shown. It is expected to be called
 * right after spawning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//--------------------------------------
// クォーター終了時
//--------------------------------------
public class EndQuarterEffect : MonoBehaviour {
    [SerializeField, Header("文字")]
    private ParticleSystem[] text;

    [SerializeField, Header("文字アンカー")]
    private Transform textAnchor;

    /// <summary>
    /// Seconds since spawn, compared against EFFECT_TIME by Update.
    /// </summary>
    private float effectTime = 0.0f;
    /// <summary>
    /// The lifetime is longer than the slide sequence, which ends at 2.5 s, so the banner is
    /// already off-screen when the object is destroyed.
    /// </summary>
    private float EFFECT_TIME = 3.0f;



    //--------------------------------------
    // Start
    //--------------------------------------
    private void Start() {
        StartCoroutine(_MoveText());
    }



    //--------------------------------------
    // Q数設定
    //--------------------------------------
    public void SetQuarterNo(int _no) {
        // Only activates the chosen text and does not hide the others. _no must be a valid index
        // into text.
        text[_no].gameObject.SetActive(true);
    }



    //--------------------------------------
    // 文字動かす
    //--------------------------------------
    private IEnumerator _MoveText() {
        // The starting x is captured so the exit can mirror it. For example, an anchor starting at
        // x = 500 goes to 0, then to -500, leaving on the opposite side.
        float defLocal = textAnchor.localPosition.x;
        iTween.MoveTo(textAnchor.gameObject, iTween.Hash(
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.X, 0,
            iTween.PARAM_LIST.TIME, 0.75f,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack
        ));

        // The MoveTo call doesn't block, so this wait is counted from the start of the slide-in.
        // The slide-out therefore begins at 2.0 s, 1.25 s after the 0.75 s entrance has settled.
        yield return new WaitForSeconds(2.0f);

        iTween.MoveTo(textAnchor.gameObject, iTween.Hash(
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.X, -defLocal,
            iTween.PARAM_LIST.TIME, 0.5f,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad
        ));
    }



    //--------------------------------------
    // 更新
    //--------------------------------------
    private void Update() {
        effectTime += Time.deltaTime;
        if (effectTime >= EFFECT_TIME) {
            Destroy(gameObject);
        }
    }
}
