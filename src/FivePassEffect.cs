/*
 * Plays a text slide-in, hold and slide-out on an anchor, then deletes the object after 2.75
 * seconds. Start runs the slide coroutine; Update keeps the lifetime separately.
 */
using UnityEngine;
using System.Collections;

public class FivePassEffect : MonoBehaviour
{
    private float EFFECT_TIME = 2.75f;
    private float EFFECT_REAL_TIME = 1;
    private float FADE_IN_TIME = 0.75f;
    private float FADE_OUT_TIME = 0.5f;

    // 　出現してからの時間
    private float effectTime = 0;

    // 　文字オブジェクト
    [SerializeField]
    [Header("文字")]
    private ParticleSystem[] text;
    [SerializeField]
    [Header("文字アンカー")]
    private Transform textAnchor;

    void Start()
    {
        StartCoroutine(this._MoveText());
    }

    /// <summary>
    /// 文字動かす
    /// </summary>
    private IEnumerator _MoveText()
    {
        // Captured before any tween so the exit target is the mirror of the start, e.g. 600 in,
        // then out to -600.
        var defLocal = this.textAnchor.localPosition.x;

        iTween.MoveTo(this.textAnchor.gameObject, iTween.Hash(
			iTween.PARAM_LIST.IS_LOCAL, true,
			iTween.PARAM_LIST.X, 0,
			iTween.PARAM_LIST.TIME, FADE_IN_TIME,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack
		));

        // Hold ends 1.75 s after start; the 0.5 s exit finishes at 2.25 s.
        yield return new WaitForSeconds(FADE_IN_TIME + this.EFFECT_REAL_TIME);

        iTween.MoveTo(this.textAnchor.gameObject, iTween.Hash(
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.X, -defLocal,
			iTween.PARAM_LIST.TIME, FADE_OUT_TIME,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad
		));
    }

    private void Update()
    {
        this.effectTime += Time.deltaTime;

        // The lifetime is counted from Update alone, so the object is removed at 2.75 s whether or
        // not the tweens have finished.
        if (this.effectTime >= this.EFFECT_TIME)
        {
            Destroy(this.gameObject);
        }
    }
}
