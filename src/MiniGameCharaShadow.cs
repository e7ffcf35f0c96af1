/*
 * Each frame, moves this object's height to the ground point straight below the character, keeping
 * its x and z.
 */
using UnityEngine;

/// <summary>
/// MiniGame中の影座標を地面にキープ
/// </summary>
public class MiniGameCharaShadow : MonoBehaviour
{
    [SerializeField]
    [Header("キャラクター")]
    private Transform chara;

    // Update is called once per frame
    void Update()
    {
        RaycastHit hit;
        if (Physics.Raycast(chara.position, Vector3.down, out hit))
        {
            // Ground without a MeshCollider, like a missed ray, leaves the height unchanged.
            if (!hit.collider.GetComponent<MeshCollider>()) return;

            var pos = transform.position;
            pos.y = hit.point.y;
            transform.position = pos;
        }
    }
}
