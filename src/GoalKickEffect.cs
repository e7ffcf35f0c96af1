/*
 * Displays a goal-kick banner that slides in, holds briefly, slides out and destroys itself. Start
 * begins the slide coroutine, and Update independently counts the lifetime from the first frame.
 */
using System.Collections;
using UnityEngine;

//--------------------------------------
// ゴールキック
//--------------------------------------
public class GoalKickEffect : MonoBehaviour {
    [SerializeField, Header("文字")]
    private ParticleSystem[] text;

    [SerializeField, Header("文字アンカー")]
    private Transform textAnchor;

    /// <summary>
    /// Seconds since spawn. The object is destroyed when this reaches EFFECT_TIME.
    /// </summary>
    private float effectTime = 0.0f;
    private float EFFECT_TIME = 2.0f;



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
        // The exit target is the mirror of this starting x. An anchor at 500 ends at -500.
        float defLocal = textAnchor.localPosition.x;
        iTween.MoveTo(textAnchor.gameObject, iTween.Hash(
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.X, 0,
            iTween.PARAM_LIST.TIME, 0.75f,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack
        ));

        // The slide-in finishes at 0.75 s, so the text rests only 0.25 s before sliding out at 1.0
        // s. It is gone by 1.5 s, leaving 0.5 s before destruction.
        yield return new WaitForSeconds(1.0f);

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
