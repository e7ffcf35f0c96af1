/*
 * Displays a banner showing the current set number. Start runs the slide coroutine and Update
 * destroys the object after EFFECT_TIME. SetSetNo chooses which text object is visible and is
 * meant to be called after spawning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//--------------------------------------
// スタートセット(キーパーで何セット目かを表示する)
//--------------------------------------
public class StartSetEffect : MonoBehaviour {
    [SerializeField, Header("文字")]
    private ParticleSystem[] text;

    [SerializeField, Header("文字アンカー")]
    private Transform textAnchor;

    private float effectTime = 0.0f;
    /// <summary>
    /// Equals the phases 0.75 + 1.0 + 0.5 = 2.25 plus 0.5 s of slack. It must stay at least that
    /// sum for the exit to finish.
    /// </summary>
    private float EFFECT_TIME = 2.75f;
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
        // The exit target mirrors this starting x.
        float defLocal = textAnchor.localPosition.x;
        iTween.MoveTo(textAnchor.gameObject, iTween.Hash(
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.X, 0,
            iTween.PARAM_LIST.TIME, FADE_IN_TIME,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack
        ));

        // The fade-in time is included because MoveTo doesn't block. Otherwise the rest would be
        // shortened by the slide-in.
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



    //--------------------------------------
    // セット数設定
    //--------------------------------------
    public void SetSetNo(int _setNo) {
        // Exactly one text is left active when _setNo is in range. With three texts and _setNo 1,
        // only text[1] shows. An out-of-range value hides them all.
        for (int i = 0; i < text.Length; i++) {
            text[i].gameObject.SetActive(i == _setNo);
        }
    }



}
