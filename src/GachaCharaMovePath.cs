using UnityEngine;

/// <summary>
/// ガチャシーンにてノーマルチャラクターが振り向く
/// 目印にする物体の移動パスを制御する
/// </summary>
public class GachaCharaMovePath : MonoBehaviour
{
    /// <summary>
    /// パス表示
    /// </summary>
    [SerializeField]
    [Header("パスを表示")]
    private bool pathVisible = false;
    /// <summary>
    /// 移動パス Transform
    /// </summary>
    [SerializeField]
    [Header("パス")]
    private Transform[] path = default;
    /// <summary>
    /// 移動する時間
    /// </summary>
    [SerializeField]
    [Header("移動時間")]
    private float moveTime = default;
    /// <summary>
    /// 物体を移動させる時間
    /// </summary>
    public float MoveTime { get { return moveTime; } }
    /// <summary>
    /// 物体の移動トランスフォームゲッタ
    /// </summary>
    /// <returns></returns>
    public Transform[] GetPath()
    {
        return path;
    }
    /// <summary>
    /// 物体の移動位置ゲッタ
    /// </summary>
    /// <returns></returns>
    public Vector3[] GetPathPos()
    {
        // Positions are read on each call, so they follow any anchors moved since the last call.
        Vector3[] pathPos = new Vector3[path.Length];
        for (int i = 0; i < path.Length; i++)
        {
            pathPos[i] = path[i].position;
        }
        return pathPos;
    }
    /// <summary>
    /// 移動パス表示
    /// </summary>
    void OnDrawGizmos()
    {
        // Nothing is drawn while path is unassigned or display is turned off in the inspector.
        if (path != null && pathVisible)
        {
            iTween.DrawPath(path);
            for (int i = 0; i < path.Length; i++)
            {
                //各路の位置の描画
                Gizmos.DrawWireSphere(path[i].position, 0.2f);
            }
        }
    }
}
