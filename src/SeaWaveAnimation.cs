/*
 * Animates a sliced wave sprite's height from 168 to 110 and back forever, keeping its width at
 * 1024.
 */
using UnityEngine;

/// <summary>
/// 波のアニメーション
/// </summary>
public class SeaWaveAnimation : MonoBehaviour {

    [Header("波スプライト")]
    [SerializeField] private tk2dSlicedSprite waveSprite = default;

    [Header("アニメーション時間")]
    [SerializeField] private float animTime = default;

	void Start () {
        iTween.ValueTo( this.gameObject, iTween.Hash(
            "from", 168f,
            "to", 110f,
            "time", animTime,
            "looptype", iTween.LoopType.pingPong,
            "easetype", iTween.EaseType.easeInOutSine,
            "onupdate", "OnUpdateAnim",
            "onupdatetarget", this.gameObject
        ) );
	}

    /// <summary>
    /// iTween calls this by name at each step with the tweened value; halfway through a swing it is
    /// about 139.
    /// </summary>
    void OnUpdateAnim(float _value) {
        waveSprite.dimensions = new Vector2( 1024f, _value );
    }
}
