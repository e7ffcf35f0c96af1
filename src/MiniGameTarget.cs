using UnityEngine;

/// <summary>
/// ミニゲームのターゲット
/// </summary>
public class MiniGameTarget : MonoBehaviour
{
    /// <summary>
    /// 獲得ポイント
    /// </summary>
    private int point = 0;
    public int Point { get { return point; }set { point = value; } }

    /// <summary>
    /// ヒットしたか
    /// </summary>
    public bool IsHit { get; set; }

    /// <summary>
    /// キャラがリングを通ったか
    /// </summary>
    private bool isCharaHit;
    public bool IsCharaHit { get { return isCharaHit; } set { isCharaHit = value; } }

    /// <summary>
    /// リジットボディ
    /// </summary>
    private Rigidbody rigidBody;

    /// <summary>
    /// 定位置
    /// </summary>
    private Vector3 localPosDef;

    /// <summary>
    /// ローカルの回転量定位置
    /// </summary>
    private Vector3 localRotDef;

    /// <summary>
    /// キャラがデスクに当たったか
    /// </summary>
    private bool isDeskHit;

    /// <summary>
    /// ヒットエフェクト
    /// </summary>
    [SerializeField, Header("ヒットエフェクト")]
    private ParticleSystem hitEffect = null;

    // Start is called before the first frame update
    void Start()
    {
        rigidBody = GetComponent<Rigidbody>();

        //　定位置の取得
        localPosDef = transform.localPosition;
        // Stored as Euler angles and rebuilt each frame to pin rotation until hit.
        localRotDef = transform.localRotation.eulerAngles;

        Init();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        IsHit = false;
        isCharaHit = false;
        isDeskHit = false;
        // Non-kinematic so impulses such as the ring's can move it.
        rigidBody.isKinematic = false;
    }

    // Update is called once per frame
    void Update()
    {
        //　眠りに入ったら起床する
        if (rigidBody.IsSleeping())
        {
            // Kept awake so contacts still register after the body settles.
            rigidBody.WakeUp();
        }

        //　キャラクターが触れていないならば定位置の移動
        if (!isCharaHit)
        {
                // Overriding the transform every frame holds the panel in place until the
                // character passes.
                transform.localPosition = localPosDef;
                transform.localRotation = Quaternion.Euler(localRotDef);
        }


        //　ヒットしたフラグが立っていないなら
        if(!IsHit)
        {
            //　定位置から離れたかどうか
            if (CalcManager.Length(localPosDef, transform.localPosition) >= 1.0f)
                IsHit = true;
        }
    }

    private void OnCollisionEnter(Collision _col)
    {
    }

    /// <summary>
    /// ヒットエフェクトを再生する
    /// </summary>
    /// <param name="_pos">再生位置</param>
    public void PlayHitEffect(Vector3 _pos)
    {
        hitEffect.transform.position = _pos;
        hitEffect.Play();

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.MIMIGAME_EFFECT);
    }

    /// <summary>
    /// キネマティクスの設定
    /// </summary>
    /// <param name="_flg">フラグ</param>
    public void SetIsKinematic(bool _flg)
    {
        rigidBody.isKinematic = _flg;
    }

    /// <summary>
    /// リジットの取得
    /// </summary>
    /// <returns></returns>
    public Rigidbody GetRigidBody()
    {
        return rigidBody;
    }


}
