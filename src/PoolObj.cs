/*
 * Holds the pool's anchors and renderers and lets callers recolor the water, swap the pool
 * material and switch to the 50 m layout. ChangeLongPool reshapes the water anchor, the pool mesh
 * and the back jump stand base together. It is not idempotent: every call doubles the water
 * anchor's Z scale again.
 */
using UnityEngine;

/// <summary>
/// プールのオブジェクト関連
/// </summary>
public class PoolObj : MonoBehaviour {
    [Header( "水面アンカー" )]
    [SerializeField] private Transform waterSurfaceAnchor;

    [Header( "ジャンプ台土台" )]
    [SerializeField] private Transform[] jumpStandBaseObj = default;

    //50mプールプレハブ
    [Header( "プール" )]
    [SerializeField] private MeshFilter poolObj = default;

    [Header( "プールレンダラー" )]
    [SerializeField] private MeshRenderer[] poolRenderer = default;

    //水
    [Header( "水" )]
    [SerializeField] private MeshRenderer water = default;

    //50m用プールデータ
    [Header( "５０M用プールデータ" )]
    [SerializeField] private LongPoolData longPoolData = default;
    [System.Serializable] public struct LongPoolData {
        [Header( "プールメッシュ" )] public Mesh poolBaseMesh;
    }

    //ジャンプ台ベース奥アンカー
    [Header( "ジャンプ台ベース奥アンカー" )]
    [SerializeField] private Transform backJumpStandBaseAnchor = default;

    /// <summary>
    /// 水色の変更
    /// </summary>
    public void ChangeWaterColor(Color _color) {
        // Sets _TintColor on the water renderer's own material instance.
        water.material.SetColor( "_TintColor", _color );
    }

    public void SetPoolMaterial(Material _mat) {
        for (int i = 0; i < poolRenderer.Length; i++) {
            poolRenderer[i].material = _mat;
        }
    }

    /// <summary>
    /// 50M用に変更
    /// </summary>
    public void ChangeLongPool() {
        waterSurfaceAnchor.SetLocalScaleZ( waterSurfaceAnchor.localScale.z * 2f );
        // The back stand base's local Z is read here, before the base is moved below, so the
        // anchor lines up with the old position. A Z scale of 1 becomes 2.
        waterSurfaceAnchor.SetLocalPositionZ( jumpStandBaseObj[1].localPosition.z );

        poolObj.mesh = longPoolData.poolBaseMesh;

        jumpStandBaseObj[1].position = backJumpStandBaseAnchor.position;
    }

    /// <summary>
    /// 水面アンカー取得
    /// </summary>
    public Transform GetWaterSurfaceAnchor() {
        return waterSurfaceAnchor;
    }

    /// <summary>
    /// ジャンプ台土台取得
    /// </summary>
    public Transform GetJumpStandBaseObj(int _no) {
        return jumpStandBaseObj[_no];
    }
}
