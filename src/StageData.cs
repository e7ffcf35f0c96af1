/*
 * Holds a stage prefab's scene references (materials, bench positions, jump stands, lane ropes and
 * per-level stage objects) and makes the ropes bob. Init must run before UpdateMethod, because it
 * creates the per-rope time array that FloatRoop advances on each call. ChangeLongRope swaps the
 * rope meshes for the longer versions, and ShowStageObj activates a level-specific object. The
 * remaining getters return serialized values unchanged.
 */
using UnityEngine;
using System;


public class StageData : MonoBehaviour
{
    public Material fieldMaterial;
    public Material floorMaterial;
    [SerializeField, Header("プールマテリアル")]
    private Material poolMaterial;
    [SerializeField, Header("ベンチの位置")]
    private Vector3[] benchPosition= new Vector3[2];
    public Material deskMaterial;
    [Header("表示/非表示を切り替えるオブジェクト"), SerializeField, Header("ジャンプ台")]
    private Transform[] jumpStand = null;
    [SerializeField, Header("ジャンプ台上")]
    private Transform[] jumpStandTop = null;
    [SerializeField, Header("ロープ")]
    private MeshFilter[] ropeObjs = null;
    [Header("５０ｍ用ロープメッシュ")]
    public Mesh[] longRopeMesh = null;
    [SerializeField, Header("水色")]
    private Color waterColor;
    public Color WaterColor { get { return waterColor; } }

    //浮き輪揺らめきアニメーション
    private float[] ropeFloatTime = null;
    //アニメーションの速さ
    private float ropeFloatSpeed = 1.0f;
    //アニメーションの振り幅
    private float ropeFloatSwing = 0.05f;
    //大会Lvでステージに存在するオブジェクト
    [SerializeField, Header("ステージオブジェクト(０：２５ｍ、１：５０ｍ)")]
    private GameObject[] stageObj = null;

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        //大会ロープアニメーション初期化
        if (ropeObjs.Length != 0)
        {
            // The array is created only when ropes exist; with no ropes, FloatRoop's loop never
            // touches the null array.
            ropeFloatTime = new float[ropeObjs.Length];
            // Random start offsets keep the ropes out of sync; the value goes into Sin as radians,
            // so the 0 to 360 range spans many cycles.
            for (int i = 0; i < ropeFloatTime.Length; i++)
            {
                //アニメーションの開始時間をランダムに
                ropeFloatTime[i] = UnityEngine.Random.Range(0.0f, 360.0f);
            }
        }
    }

    /// <summary>
    /// 更新
    /// </summary>
    public void UpdateMethod()
    {
        //大会アニメーション関連
        FloatRoop();
    }

    /// <summary>
    /// ロープメッシュを50ｍロープへ変更
    /// </summary>
    public void ChangeLongRope()
    {
        // longRopeMesh is matched to ropeObjs by index and needs at least as many entries.
        for (int i = 0; i < ropeObjs.Length; i++)
        {
            //メッシュ差し替え
            ropeObjs[i].mesh = longRopeMesh[i];
        }
    }

    /// <summary>
    /// ロープ揺らめきアニメーション
    /// </summary>
    private void FloatRoop()
    {
        for (int i = 0; i < ropeObjs.Length; i++)
        {
            // Time.deltaTime builds up per rope; with speed 1 and swing 0.05, the value passed to
            // SetLocalPositionY swings between -0.05 and 0.05 with a period of about 6.28 seconds.
            ropeFloatTime[i] += Time.deltaTime;
            //ロープを移動
            ropeObjs[i].transform.SetLocalPositionY(Mathf.Sin(ropeFloatTime[i] * ropeFloatSpeed) * ropeFloatSwing);
        }
    }

    #region 大会Lvで使用する関数
    /// <summary>
    /// 大会Lvで使用するステージオブジェクトを表示
    /// </summary>
    public void ShowStageObj(int _no)
    {
        // An index past the end or an empty slot is ignored; this method only activates objects
        // and never hides them.
        if(_no < stageObj.Length && stageObj[_no] != null)
        {
            stageObj[_no].SetActive(true);
        }
    }
    #endregion


    /// <summary>
    /// プールマテリアルを取得
    /// </summary>
    public Material GetFieldMaterial()
    {
        // Returns fieldMaterial; the pool material comes from GetPoolMaterial.
        return fieldMaterial;
    }
    /// <summary>
    /// プールの底（白メッシュ）のマテリアルを取得。
    /// </summary>
    public Material GetFloorMaterial()
    {
        return floorMaterial;
    }
    public Material GetPoolMaterial()
    {
        return poolMaterial;
    }
    /// <summary>
    /// ベンチの位置取得
    /// </summary>
    public Vector3 GetBenchPosition(int _playerNo)
    {
        return benchPosition[_playerNo];
    }

    public Material GetDeskMaterial()
    {
        return deskMaterial;
    }

    /// <summary>
    /// ジャンプ台Transform配列を取得
    /// </summary>
    public Transform[] GetJumpStand()
    {
        return jumpStand;
    }
    /// <summary>
    /// ジャンプ台を取得
    /// </summary>
    public Transform GetJumpStand(int _no)
    {
        return jumpStand[_no];
    }
    /// <summary>
    /// ジャンプ台上Transform配列を取得
    /// </summary>
    public Transform[] GetJumpStandTop()
    {
        return jumpStandTop;
    }
    /// <summary>
    /// ジャンプ台上を取得
    /// </summary>
    public Transform GetJumpStandTop(int _no)
    {
        return jumpStandTop[_no];
    }
}
