/*
 * Displays the perfect-set banner and can be delayed through SetDelay. The same delay shifts both
 * the slide coroutine and the destroy timer. The coroutine waits one frame before reading
 * delayTime, so a SetDelay call made in the spawning frame is honoured.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//--------------------------------------
// パーフェクトセット
//--------------------------------------
public class PerfectSetEffect : MonoBehaviour {
    /// <summary>
    /// This goes negative after SetDelay, so Update's countdown includes the delay.
    /// </summary>
    private float effectTime = 0.0f;
    private float EFFECT_TIME = 3.0f;
    private float delayTime = 0.0f;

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
        // Defers reading delayTime by one frame so SetDelay can still be applied after Start.
        yield return null;

        yield return new WaitForSeconds(delayTime);

        float defLocal = textAnchor.localPosition.x;
        iTween.MoveTo(textAnchor.gameObject, iTween.Hash(
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.X, 0,
            iTween.PARAM_LIST.TIME, 0.75f,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack
        ));

        // Measured from the slide-in start. The text exits at 2.0 s after the delay and is off by
        // 2.5 s, before the 3.0 s destroy.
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



    //--------------------------------------
    // 遅延設定
    //--------------------------------------
    public void SetDelay(float _delayTime) {
        delayTime = _delayTime;
        // Starting the timer at minus the delay extends the lifetime by that amount. A 1.0 s delay
        // destroys the object 4.0 s after this call. Any time already accumulated is discarded.
        effectTime = -_delayTime;
    }



}
