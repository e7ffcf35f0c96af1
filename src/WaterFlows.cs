/*
 * Scrolls the _GradationTex texture on this object's material by flowSpeed UV units per second so
 * the surface appears to flow.
 */
using UnityEngine;
using UnityEngine.UI;

//ミニゲーム画面
public class WaterFlows : MonoBehaviour
{

    // テクスチャを流す速度
    [SerializeField]
    [Header("流れる速度")]
    private float flowSpeed = 0.75f;

    private MeshRenderer meshRenderer;
    private Vector2 offset;

    void Awake()
    {
        meshRenderer = gameObject.GetComponent<MeshRenderer>();
        offset = Vector2.zero;
        meshRenderer.material.SetTextureOffset("_GradationTex", offset);
    }

    void Update()
    {
        // At the default 0.75, offset.y drops by 0.75 each second; reading .material gives this
        // renderer its own material instance, so other objects sharing the material are not
        // scrolled.
        offset.y -= Time.deltaTime * flowSpeed;
        meshRenderer.material.SetTextureOffset("_GradationTex", offset);
    }
}
