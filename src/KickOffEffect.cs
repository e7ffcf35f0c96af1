/*
 * Displays the kick-off banner, with its timings exposed in the Inspector so designers can tune
 * them without code changes. Start runs the slide coroutine, and Update destroys the object after
 * EFFECT_TIME.
 */
using System.Collections;
using UnityEngine;

//--------------------------------------
// キックオフ
//--------------------------------------
public class KickOffEffect : MonoBehaviour {
    [SerializeField, Header("文字")]
    private ParticleSystem[] text;

    [SerializeField, Header("文字アンカー")]
    private Transform textAnchor;

    /// <summary>
    /// Inspector values override these defaults. Keep this at least FADE_IN_TIME + EFFECT_REAL_TIME
    /// + FADE_OUT_TIME, or the object is destroyed before the slide-out finishes. With the defaults
    /// that sum is 2.25 against 2.75.
    /// </summary>
    [SerializeField, Header("エフェクト時間(下記合計+α)")]
    private float EFFECT_TIME = 2.75f;
    [SerializeField, Header("エフェクト実表示時間")]
    private float EFFECT_REAL_TIME = 1.0f;
    [SerializeField, Header("フェードイン時間")]
    private float FADE_IN_TIME = 0.75f;
    [SerializeField, Header("フェードアウト時間")]
    private float FADE_OUT_TIME = 0.5f;

    private float effectTime = 0.0f;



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
        // Captures the spawn x so the slide-out can leave on the mirrored side.
        float defLocal = textAnchor.localPosition.x;
        iTween.MoveTo(textAnchor.gameObject, iTween.Hash(
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.X, 0,
            iTween.PARAM_LIST.TIME, FADE_IN_TIME,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack
        ));

        // Counted from the start of the fade-in, so the fade-in time is included for the text to
        // rest EFFECT_REAL_TIME after arriving.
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
        // The timer runs from the first frame, in parallel with the coroutine.
        effectTime += Time.deltaTime;
        if (effectTime >= EFFECT_TIME) {
            Destroy(gameObject);
        }

    }
}
