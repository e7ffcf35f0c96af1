/*
 * Displays the five-second-keep banner with a slide-in, hold and slide-out timed by the named
 * constants. Start runs the slide coroutine, and Update destroys the object after EFFECT_TIME.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//--------------------------------------
// 5秒キープエフェクト
//--------------------------------------
public class KeepForFiveEffect : MonoBehaviour {
    [SerializeField, Header("文字")]
    private ParticleSystem[] text;

    [SerializeField, Header("文字アンカー")]
    private Transform textAnchor;

    private float effectTime = 0.0f;
    /// <summary>
    /// Set to the sum of the three phases (0.75 + 1.0 + 0.5 = 2.25) plus 0.5 s of slack. Lowering
    /// it below that sum destroys the object mid-exit.
    /// </summary>
    private float EFFECT_TIME = 2.75f;
    /// <summary>
    /// How long the text rests centred between the end of the fade-in and the start of the
    /// fade-out.
    /// </summary>
    private float EFFECT_REAL_TIME = 1.0f;
    private float FADE_IN_TIME = 0.75f;
    private float FADE_OUT_TIME = 0.5f;



    //--------------------------------------
    // Start
    //--------------------------------------
    private void Start() {
        StartCoroutine(_MoveText());
    }



    //--------------------------------------
    // 文字動かす
    //--------------------------------------
    private IEnumerator _MoveText() {
        // The starting x is saved so the exit mirrors it to -defLocal.
        float defLocal = textAnchor.localPosition.x;
        iTween.MoveTo(textAnchor.gameObject, iTween.Hash(
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.X, 0,
            iTween.PARAM_LIST.TIME, FADE_IN_TIME,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack
        ));

        // MoveTo returns immediately, so the wait must include the fade-in duration. That makes
        // the rest last exactly EFFECT_REAL_TIME.
        yield return new WaitForSeconds(FADE_IN_TIME + EFFECT_REAL_TIME);

        iTween.MoveTo(textAnchor.gameObject, iTween.Hash(
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.X, -defLocal,
            iTween.PARAM_LIST.TIME, FADE_OUT_TIME,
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
