/*
 * Displays a short "safe" banner and lets callers query whether it is still in its visible window.
 * Start runs a fast slide in and out, and Update destroys the object after 2 s. IsViewDisplay and
 * RemainViewDisplayTime both compare the shared effectTime against EFFECT_REAL_TIME, which matches
 * the 0.5 s wait before the slide-out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//--------------------------------------
// セーフ
//--------------------------------------
public class SafeEffect : MonoBehaviour {
    private float effectTime = 0.0f;
    private float EFFECT_TIME = 2.0f;
    /// <summary>
    /// The length of the window reported by IsViewDisplay. It equals the wait before the slide-out
    /// begins.
    /// </summary>
    private float EFFECT_REAL_TIME = 0.5f;

    [SerializeField, Header("文字")]
    private ParticleSystem[] text;

    [SerializeField, Header("文字アンカー")]
    private Transform textAnchor;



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
        float defLocal = textAnchor.localPosition.x;
        iTween.MoveTo(textAnchor.gameObject, iTween.Hash(
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.X, 0,
            iTween.PARAM_LIST.TIME, 0.4f,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack
        ));

        // Measured from the slide-in start. The text arrives at 0.4 s, exits at 0.5 s and is gone
        // by 0.9 s.
        yield return new WaitForSeconds(0.5f);

        iTween.MoveTo(textAnchor.gameObject, iTween.Hash(
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.X, -defLocal,
            iTween.PARAM_LIST.TIME, 0.4f,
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



    //--------------------------------------
    // エフェクト表示中かどうか
    //--------------------------------------
    public bool IsViewDisplay() {
        // True for the first 0.5 s after spawn, while the text has not yet begun to slide out.
        return effectTime < EFFECT_REAL_TIME;
    }



    //--------------------------------------
    // エフェクトの残り表示時間
    //--------------------------------------
    public float RemainViewDisplayTime() {
        // Clamped at zero once the window has passed. At effectTime 0.2 this returns 0.3, and at
        // 0.7 it returns 0.
        return Mathf.Max(EFFECT_REAL_TIME - effectTime, 0);
    }



}
