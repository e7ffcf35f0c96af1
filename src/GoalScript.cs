/*
 * Wraps a goal's renderers for other code. Init puts one material on every part and on the net,
 * and SetAlpha can then fade the parts. Accessors hand out the target anchor, single parts and the
 * backboard collider. PartsType values are used directly as indices into parts, so the serialized
 * order must be pole, backboard, ring.
 */
using UnityEngine;

/// <summary>
/// ゴールのオブジェクト関連
/// </summary>
public class GoalScript : MonoBehaviour {
    [Header( "ゴール目標アンカー" )]
    [SerializeField] private Transform targetAnchor;
    public Transform TargetAnchor { get { return targetAnchor; } }

    [Header( "パーツ" )]
    [SerializeField] private MeshRenderer[] parts;

    [Header( "ネット" )]
    [SerializeField] private SkinnedMeshRenderer net;

    [Header( "ネットアニメーション" )]
    [SerializeField] private Animation netAnimation;

    [Header( "バックボードコライダー" )]
    [SerializeField] private BoxCollider backboardCollider;

    public void Init(Material _mat) {
        for (int i = 0; i < parts.Length; i++) {
            parts[i].material = _mat;
        }
        net.material = _mat;
    }

    /// <summary>
    /// 可視状態変更
    /// </summary>
    public void SetAlpha(float _value) {
        // Each part keeps its RGB and takes the new alpha. Reading Renderer.material gives that
        // renderer its own material instance, so the fade stays local to this goal. Only parts 0
        // to 2 are written.
        parts[0].material.SetColor( "_Color", new Color( 
            parts[0].material.color.r, 
            parts[0].material.color.g, 
            parts[0].material.color.b, _value ) );
        parts[1].material.SetColor( "_Color", new Color(
            parts[1].material.color.r,
            parts[1].material.color.g,
            parts[1].material.color.b, _value ) );
        parts[2].material.SetColor( "_Color", new Color(
            parts[2].material.color.r,
            parts[2].material.color.g,
            parts[2].material.color.b, _value ) );
    }

    /// <summary>
    /// パーツ取得
    /// </summary>
    public Transform GetParts(PartsType _type) {
        return parts[(int)_type].transform;
    }

    /// <summary>
    /// ネットアニメーション再生
    /// </summary>
    public void PlayNetAnimation() {
        // The check keeps repeated calls from restarting the shake while it is still playing.
        if (netAnimation.isPlaying == false) {
            netAnimation.Play( "Net_Shakes" );
        }
    }

    /// <summary>
    /// バックボードコライダー取得
    /// </summary>
    public BoxCollider GetBackboardCollider() {
        return backboardCollider;
    }

    //パーツ種
    public enum PartsType {
        POLE,
        BACKBOARD,
        RING,
    }
}
