/*
 * Sways the object 0.15 units along local X from its start and back, looping with sine easing,
 * where time sets each one-way swing.
 */
using UnityEngine;

/// <summary>
/// 波の横揺れアニメ
/// </summary>
public class SeaWaveSwingAnim : MonoBehaviour {

    [Header("揺れ時間")]
    [SerializeField] private float time = default;

    void Start () {
        iTween.MoveTo( this.gameObject, iTween.Hash(
            "x", transform.localPosition.x + 0.15f,
            "time", time,
            "looptype", iTween.LoopType.pingPong,
            "easetype", iTween.EaseType.easeInOutSine,
            "islocal", true
        ) );
	}
}
