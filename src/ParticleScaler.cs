/*
 * Scales the start size of every ParticleSystem on this object and its children.
 */
using UnityEngine;


/// <summary>
/// パーティクルスケールスクリプト
/// </summary>
public class ParticleScaler : MonoBehaviour {

    /// <summary>
    /// 開始サイズ拡縮
    /// </summary>
    /// <param name="_scale"></param>
    public void SetStartSize(float _scale)
    {
        foreach (ParticleSystem _particleSystem in this.gameObject.GetComponentsInChildren<ParticleSystem>())
        {
            // The size is multiplied, so calling with 2 twice quadruples it.
            _particleSystem.startSize *= _scale;
        }
    }


}
