/*
 * Shows the selected ball as a rotatable 3D preview. SetNo loads the mesh, material, display
 * rotation and speed label for a ball number from BallListManager and resets the rotation root.
 * Update lets a touch that begins inside the hit area drag-rotate that root. Otherwise the root
 * spins slowly about world Y after a one-second pause. The first touch in the area stops the
 * automatic spin until SetNo is called again.
 */
using UnityEngine;


public class BallSelectManager : MonoBehaviour
{
    [SerializeField, Header("回転速度")]
    private float ROT_SPEED = 0.5f;

    [SerializeField, Header( "ボールアウトライン幅")]
    private float             ballOutLineWidth = 2800.0f;		// ボールのアウトライン幅

    [SerializeField, Header( "バット回転操作ルート")]
    private Transform             rootBatOperation;

    [SerializeField, Header( "プレイヤーオブジェクト")]
    private MeshRenderer                      obj;

    private int                          selectNo;

    private float rotIntervalTime;

    [SerializeField, Header( "タッチ範囲")]
    private GameObject               hitCheckArea;

    [SerializeField, Header( "スピード")]
    private TMPro.TextMeshPro speedText;

    private bool isTouch;
    private bool isAutoRot;

    public void SetNo( int _no, int _nowUerNo)
    {
        // 番号セット
        selectNo = _no;

        // Gives one second of stillness after a new ball is set; Update counts it down before the
        // automatic spin begins.
        rotIntervalTime = 1.0f;

        // 回転軸位置
        rootBatOperation.SetEulerAngles( 0, 0, 0);

        // マテリアル設定
        obj.material = SingletonCustom<BallListManager>.Instance.GetMaterial( selectNo);

        // メッシュ設定
        obj.GetComponentInChildren<MeshFilter>().mesh = SingletonCustom<BallListManager>.Instance.GetBallMesh( selectNo);

        // ボールのアウトライン設定
        obj.material.SetFloat( "_Outline", ballOutLineWidth);

        // 表示時の回転角度
        obj.transform.rotation = Quaternion.Euler( SingletonCustom<BallListManager>.Instance.GetShowRot( selectNo));

        // スピードテキストの変更
        speedText.text = GameDataParams.BALL_SPEED_TYPE_NAME[SingletonCustom<BallListManager>.Instance.GetSpeed( selectNo)];
        // The speed value indexes both the name table and the color table, so both need an entry
        // for every speed the ball list can return.
        speedText.color = GameDataParams.BALL_SPEED_TYPE_COLOR[SingletonCustom<BallListManager>.Instance.GetSpeed( selectNo)];

        // 自動回転をやめるフラグ
        isAutoRot = true;
    }

    //===============================================
    /// <summary>
    /// ▼ Update
    /// </summary>
    //===============================================
    void Update()
    {
        // タッチ
        if( SingletonCustom<TouchManager>.Instance.TouchFlg( 0))
        {
            // フレーム内タッチ
            if( SingletonCustom<TouchManager>.Instance.CheckHitObject( hitCheckArea, 0))
            {
                // This flag is set only when the touch hits the area, but it is cleared only when
                // the touch ends, so a drag that leaves the area keeps rotating the ball.
                isTouch = true;
                isAutoRot = false; // 自動回転を止める
            }
        }
        else
        {
            isTouch = false;
        }

        // タッチ中
        if( isTouch)
        {
            // A vertical drag turns the ball about world X and a horizontal drag about world Y
            // with the sign flipped, one unit per unit of delta; e.g. a delta of (10, 0) gives a
            // rotation of (0, -10, 0).
            CalcManager.mCalcVector3.x = SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().y;
            CalcManager.mCalcVector3.y = -SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().x;
            CalcManager.mCalcVector3.z = 0.0f;

            // ボール回転
            rootBatOperation.Rotate( CalcManager.mCalcVector3, Space.World);
        }

        // Spins at ROT_SPEED units per second, 0.5 by default, and only until the first touch
        // inside the area.
        if( isAutoRot)
        {
            // The timer is decremented until it drops below zero, after which every frame rotates
            // instead.
            if( rotIntervalTime >= 0.0f)
            {
                rotIntervalTime -= Time.deltaTime;
            }
            else
            {
                // ボール回転
                rootBatOperation.Rotate( 0.0f,  ROT_SPEED * Time.deltaTime, 0.0f, Space.World);
            }
        }
    }

    //===============================================
    /// <summary>
    /// ▼ 現在選択しているボール番号を取得
    /// </summary>
    //===============================================
    public int GetSelectNo()
    {
        return selectNo;
    }
}
