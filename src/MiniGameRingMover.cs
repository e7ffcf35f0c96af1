using UnityEngine;

/// <summary>
/// リングを左右に動かすクラス
/// </summary>
public class MiniGameRingMover : MonoBehaviour
{
    /// <summary>
    /// 移動方向
    /// </summary>
    [SerializeField, Header("移動方向")]
    Vector3 moveDir = Vector3.right;
    /// <summary>
    /// 移動速度
    /// </summary>
    [SerializeField, Header("移動速度")]
    float moveSpeed = 1.0f;
    /// <summary>
    /// 移動制限
    /// </summary>
    [SerializeField, Header("移動制限")]
    float moveLimit = 1.0f;
    /// <summary>
    /// リング同士の間隔
    /// </summary>
    [SerializeField, Header("リング同士の間隔")]
    float timeInterval = 0.4f;

    /// <summary>
    /// Accumulates speed times time so moveSpeed acts as a phase rate rather than a distance.
    /// </summary>
    private float moveTime = 0.0f;

    /// <summary>
    /// 各リングの定位置
    /// </summary>
    private Vector3[] defPositions;

    void Start()
    {
        defPositions = new Vector3[transform.childCount];
        for (int i = 0; i < defPositions.Length; i++)
        {
            defPositions[i] = transform.GetChild(i).localPosition;
        }
    }

    // Update is called once per frame
    void Update()
    {
        moveTime += moveSpeed * Time.deltaTime;
        for (int i = 0; i < defPositions.Length && i < transform.childCount; i++)
        {
            transform.GetChild(i).localPosition = ConvertLocalPos(defPositions[i], moveTime, i);
        }
    }

    /// <summary>
    /// リングの場所を変換する
    /// </summary>
    /// <param name="defPos">定位置</param>
    /// <param name="_moveTime">時間計算用値</param>
    /// <param name="_no">番号</param>
    /// <returns></returns>
    private Vector3 ConvertLocalPos(Vector3 defPos, float _moveTime, int _no)
    {
        // Each ring lags by _no * timeInterval radians, making a wave. Offset stays within
        // ±moveLimit along moveDir.
        return defPos + moveDir * Mathf.Sin(_moveTime - _no * timeInterval) * moveLimit;
    }
}
