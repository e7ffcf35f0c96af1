using UnityEngine;

/// <summary>
/// ミニゲームのリング処理
/// </summary>
public class MiniGameRing : MonoBehaviour
{
    /// <summary>
    /// リングの保持パネル
    /// </summary>
    [SerializeField, Header("パネル")]
    private MiniGameTarget panel = null;

    /// <summary>
    /// リジットボディ
    /// </summary>
    private Rigidbody rigid;
    public Rigidbody Rigid { get { return rigid; } }

    /// <summary>
    /// リングの定位置
    /// </summary>
    private Vector3 defPos;
    public Vector3 DefPos { get { return defPos; } }


    // Start is called before the first frame update
    void Start()
    {
        rigid = GetComponent<Rigidbody>();

        defPos = transform.position;
    }

    /// <summary>
    /// リング当たり判定
    /// </summary>
    /// <param name="_col"></param>
    private void OnTriggerEnter(Collider _col)
    {
        // Needs a parent on the entering collider. IsCharaHit makes a panel score once only.
        if (_col.transform.parent.tag == "Character" && !panel.IsCharaHit)
        {
            // Once IsCharaHit is set, MiniGameTarget stops snapping the panel back, so this
            // impulse can move it.
            panel.GetRigidBody().AddForce(Vector3.forward * 0.1f, ForceMode.Impulse);
            panel.IsCharaHit = true;

            //　MiniGameManagerのget
            GameObject.Find("MiniGameManager").GetComponent<MiniGameManager>().AddPoint(panel.Point);

            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.COIN_GET);

            //　子オブジェクトの削除
            foreach(Transform child in this.gameObject.transform)
            {
                // Children are destroyed at frame end, so enumerating them here is unaffected.
                Destroy(child.gameObject);
            }
        }
    }
}
