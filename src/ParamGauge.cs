/*
 * Sets a sliced sprite's width from a parameter, where 1 means full length. Example: with
 * gaugeMaxLength 200, 0.02 gives 4, raised to 10; 1.5 gives 300, cut to 200.
 */
using UnityEngine;

/// <summary>
/// パラメータゲージ
/// </summary>
public class ParamGauge : MonoBehaviour
{
    [SerializeField]
    [Header("ゲージの最大の長さ")]
    private float gaugeMaxLength;  // ゲージの最大の長さ

    [SerializeField]
    [Header("ゲージ")]
    private tk2dSlicedSprite gauge;          // ゲージ

    private const float MIN_GAUGE_SIZE = 10f;   // 最小ゲージ量

    public void SetData(float _param)
    {
        gauge.dimensions = new Vector2(_param * gaugeMaxLength, gauge.dimensions.y);

        if (gauge.dimensions.x < MIN_GAUGE_SIZE)
            gauge.dimensions = new Vector2(MIN_GAUGE_SIZE, gauge.dimensions.y);

        if (gauge.dimensions.x > gaugeMaxLength)
            gauge.dimensions = new Vector2(gaugeMaxLength, gauge.dimensions.y);
    }
}
