/*
 * Keeps one looping sound effect alive: Update restarts it whenever sound effects are enabled and
 * it is not playing, and OnDestroy stops it.
 */
using UnityEngine;

/// <summary>
/// 環境音
/// </summary>
public class EnvironmentalSound : MonoBehaviour {
    [Header("効果音")]
    [SerializeField] private AudioManager.SE_INDEX _seType;

    private void Update() {
        //環境音を消さない設定になっていて、再生されていない場合は再生
        if(SingletonCustom<AudioManager>.Instance.IsSeFlg() &&
            !SingletonCustom<AudioManager>.Instance.IsSePlaying( _seType ) ) {

            SingletonCustom<AudioManager>.Instance.SePlay( _seType, true );
        }
    }

    private void OnDestroy() {
        // Stopping is skipped when the AudioManager is already gone, as during teardown.
        if(AudioManager.Instance != null) {
            SingletonCustom<AudioManager>.Instance.SeStop( _seType );
        }
    }
}
