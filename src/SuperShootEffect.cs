/*
 * Manages a shot trail effect. On start it shows one randomly chosen colour variant, and on Stop
 * it winds down in stages before destroying itself. Stop halts the looping particles, disables the
 * trails after 0.2 s, then destroys the object 1.0 s later.
 */
using System.Collections;
using UnityEngine;

public class SuperShootEffect : MonoBehaviour {
    public bool IsPlay {
        get {
            return isPlay;
        }
        set {
            isPlay = value;
        }
    }
    /// <summary>
    /// Defaults to true. It is only read and written through IsPlay.
    /// </summary>
    private bool isPlay = true;
    [SerializeField, Header("カラーオブジェクト")]
    private GameObject[] colorObject;
    [SerializeField, Header("ループパーティクル")]
    private ParticleSystem[] loopParticle;
    [SerializeField, Header("軌跡エフェクト")]
    private TrailRenderer[] afterLine;

    void Start() {
        //色はランダムで決定
        int def = Random.Range(0, colorObject.Length);
        // Int Random.Range excludes the upper bound, so the index is always a valid one. An empty
        // array just skips the loop.
        for (int i = 0; i < colorObject.Length; i++) {
            colorObject[i].SetActive(i == def);
        }
    }

    //停止用
    public void Stop() {
        for (int i = 0; i < loopParticle.Length; i++) {
            loopParticle[i].Stop();
        }
        StartCoroutine(_Destroy());
    }

    private IEnumerator _Destroy() {
        // A short pause lets the stopped particles and trail settle before the trails are hidden.
        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < afterLine.Length; i++) {
            afterLine[i].enabled = false;
        }
        // Destruction comes 1.2 s after Stop in total.
        yield return new WaitForSeconds(1.0f);
        Destroy(gameObject);
    }
}
