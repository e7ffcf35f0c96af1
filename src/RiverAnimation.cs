/*
 * Scrolls the main texture of every listed river renderer sideways each frame, using one shared
 * offset that grows with time and wraps back to zero.
 */
using UnityEngine;

/// <summary>
/// ミニゲームにある川のアニメーション
/// </summary>
public class RiverAnimation : MonoBehaviour
{
    /// <summary>
    /// 川のパーツ
    /// </summary>
    [SerializeField, Header("川")]
    private MeshRenderer[] river = null;

    /// <summary>
    /// 流れる速度
    /// </summary>
    [SerializeField, Header("流れる速度")]
    private float FLOWING_SPEED = 20.0f;

    /// <summary>
    /// 流れの経過時間
    /// </summary>
    private float flowingtime = 0f;


    void Update()
    {
        //　時間計測
        flowingtime += Time.deltaTime * FLOWING_SPEED;
        // At speed 20 and 60 fps the offset grows about 0.33 per frame, so it wraps every three or
        // four frames.
        if (flowingtime > 1) flowingtime = 0f;

        //　同じMaterialを持つやつにないるのでfor文で処理する
        for (int i = 0; i < river.Length; i++)
        {
            //　経過時間を開始値として
            river[i].material.SetTextureOffset("_MainTex", new Vector2(flowingtime, 0));
        }
    }
}
