/*
 * Holds the tuning and presentation data of one bat prefab: a single power and speed value,
 * rarity, hit sound type, name, description, preview placement, and a per-color table of batting
 * type, trail color, material and hit effect. Color-dependent getters index that table with the
 * color type's numeric value, so the table order must match the color enum. The collider, mesh
 * filter and renderer are fetched on first use and cached, and ChangeColor combines the renderer
 * with the table to recolor the bat.
 */
using UnityEngine;

/// <summary>
/// バット基本データ
/// </summary>
public class BatData : MonoBehaviour
{
    /// <summary>
    /// 基本パラメータ構造体
    /// </summary>
    [System.Serializable]
    public struct BasicParam
    {
        /// <summary>
        /// バッティングタイプ
        /// </summary>
        [SerializeField]
        public GameDataParams.BattingType battingType;
        /// <summary>
        /// ボール軌跡色
        /// </summary>
        [SerializeField]
        public GameDataParams.BatMainColorType ballTrailColor;
        /// <summary>
        /// マテリアル
        /// </summary>
        [SerializeField]
        public Material material;
        /// <summary>
        /// 打った時のエフェクト
        /// </summary>
        [SerializeField]
        public ParticleSystem hitEffect;
        /// <summary>
        /// A struct constructor must assign every field, so all four are set; the default table
        /// passes a null material and effect for the inspector to fill.
        /// </summary>
        public BasicParam(GameDataParams.BattingType _battingType, GameDataParams.BatMainColorType _ballTrailColor, Material _material, ParticleSystem _hitEffect)
        {
            ballTrailColor = _ballTrailColor;
            material = _material;
            hitEffect = _hitEffect;
            battingType = _battingType;
        }
    }

    /// <summary>
    /// バットの合計の威力
    /// </summary>
    public float power = 100f;
    /// <summary>
    /// 速度
    /// </summary>
    public float speed = 100f;
    /// <summary>
    /// バットの名前
    /// </summary>
    public string name;
    /// <summary>
    /// バットの説明
    /// </summary>
    public string batDesc;
    /// <summary>
    /// ヒット音タイプ
    /// </summary>
    [SerializeField]
    public GameDataParams.ReceiveSeType seType;
    /// <summary>
    /// レアリティ
    /// </summary>
    [SerializeField]
    public GameDataParams.Rarity rarity;
    /// <summary>
    /// カラーごとのパラメータ
    /// </summary>
    [SerializeField]
    public BatData.BasicParam[] basicParam = new BatData.BasicParam[]
    {
            new BatData.BasicParam(GameDataParams.BattingType.RIGHT_HANDED, GameDataParams.BatMainColorType.RED,null,null),
            new BatData.BasicParam(GameDataParams.BattingType.LEFT_HANDED,GameDataParams.BatMainColorType.BLUE,null,null),
            new BatData.BasicParam(GameDataParams.BattingType.SWITCH_HITTER,GameDataParams.BatMainColorType.YELLOW,null,null),
    };
    /// <summary>
    /// バットの威力を取得
    /// </summary>
    public float GetPower(GameSaveData.BAT_COLOR_TYPE _colorType)
    {
        // Power is one value per bat; the color argument does not affect the result in either
        // overload.
        return power;
    }
    /// <summary>
    /// バットの威力を取得
    /// </summary>
    public float GetPower(int _colorType)
    {
        return power;
    }
    /// <summary>
    /// バットのスピードを取得
    /// </summary>
    /// <param name="_colorType"></param>
    /// <param name="_percentConvert">％変換を行うか</param>
    public float GetSpeed(int _colorType, bool _percentConvert = false)
    {
        // Example: speed 150 gives (150 - 100) / 200 = 0.25, speed 100 gives 0 and speed 0 gives
        // -0.5; the color argument is not used.
        if (_percentConvert)
        {
            // 100に対して±100まで変動するので200で割って± 0.5まで変換する
            return (speed - 100) / 200;
        }
        return speed;
    }
    /// <summary>
    /// バッティングタイプを取る
    /// </summary>
    public GameDataParams.BattingType GetBattingType(GameSaveData.BAT_COLOR_TYPE _colorType)
    {
        // The enum is cast to int and used directly as the table index, so entry 0 belongs to the
        // first color value; a color beyond the table length throws.
        return basicParam[(int)_colorType].battingType;
    }
    /// <summary>
    /// バッティングタイプを取る
    /// </summary>
    public GameDataParams.BattingType GetBattingType(int _colorType)
    {
        return basicParam[_colorType].battingType;
    }
    /// <summary>
    /// ボール軌跡色を取得
    /// </summary>
    public GameDataParams.BatMainColorType GetBallTrailColor(GameSaveData.BAT_COLOR_TYPE _colorType)
    {
        return basicParam[(int)_colorType].ballTrailColor;
    }
    /// <summary>
    /// ボール軌跡色を取得
    /// </summary>
    public GameDataParams.BatMainColorType GetBallTrailColor(int _colorType)
    {
        return basicParam[_colorType].ballTrailColor;
    }
    /// <summary>
    /// ヒット音タイプを取得
    /// </summary>
    public GameDataParams.ReceiveSeType GetSeType()
    {
        return seType;
    }
    /// <summary>
    /// レアリティを取得
    /// </summary>
    public GameDataParams.Rarity GetRarity()
    {
        return rarity;
    }
    /// <summary> 
    /// バットの名前を取得
    /// </summary>
    public string GetName()
    {
        // Returns the field declared in this class, not the name of the Unity object.
        return name;
    }
    /// <summary>
    /// バットの説明を取得
    /// </summary>
    public string GetBatDesc()
    {
        return batDesc;
    }
    /// <summary>
    /// エフェクトを取得
    /// </summary>
    public ParticleSystem GetHitEffect(GameSaveData.BAT_COLOR_TYPE _colorType)
    {
        return basicParam[(int)_colorType].hitEffect;
    }
    /// <summary>
    /// エフェクトを取得
    /// </summary>
    public ParticleSystem GetHitEffect(int _colorType)
    {
        return basicParam[_colorType].hitEffect;
    }

    /// <summary>
    /// Rotation and position offset applied when this bat is shown in a preview; read through the
    /// two getters below.
    /// </summary>
    public Vector3 previewEulerAngles;
    public Vector3 previewPosOffset;

    /// <summary>
    /// プレビューでバットをどう回転させるかを返す
    /// </summary>
    public Vector3 GetPreviewEulerAngles()
    {
        return previewEulerAngles;
    }
    /// <summary>
    /// プレビューでバットをどう移動させるかを返す
    /// </summary>
    public Vector3 GetPreviewPosOffset()
    {
        return previewPosOffset;
    }
    /// <summary>
    /// バットの長さを取得
    /// </summary>
    public float GetBatLength()
    {
        // Length is the capsule collider's height, so the prefab must carry a CapsuleCollider for
        // this to work.
        return GetCollider().height;
    }

    private CapsuleCollider collider;
    /// <summary>
    /// コライダー
    /// </summary>
    public CapsuleCollider GetCollider()
    {
        // Looked up on the first call and kept; if the component is missing, the lookup is
        // repeated on each call.
        if (collider == null)
        {
            collider = this.GetComponent<CapsuleCollider>();
        }
        return collider;
    }

    /// <summary>
    /// マテリアル
    /// </summary>
    public Material GetMaterial(GameSaveData.BAT_COLOR_TYPE _colorType)
    {
        return basicParam[(int)_colorType].material;
    }
    /// <summary>
    /// マテリアル
    /// </summary>
    public Material GetMaterial(int _colorType)
    {
        return basicParam[_colorType].material;
    }
    /// <summary>
    /// Same lazy caching as the collider above; the renderer cache below works the same way.
    /// </summary>
    private MeshFilter meshFilter;
    /// <summary>
    /// メッシュフィルター
    /// </summary>
    /// <returns></returns>
    public MeshFilter GetMeshFilter()
    {
        if (meshFilter == null)
        {
            meshFilter = this.GetComponent<MeshFilter>();
        }
        return meshFilter;
    }
    private MeshRenderer meshRenderer;
    /// <summary>
    /// メッシュレンダラー
    /// </summary>
    /// <returns></returns>
    public MeshRenderer GetMeshRenderer()
    {
        if (meshRenderer == null)
        {
            meshRenderer = this.GetComponent<MeshRenderer>();
        }
        return meshRenderer;
    }
    /// <summary>
    /// カラーを変更する
    /// </summary>
    /// <param name="_colorType"></param>
    public void ChangeColor(GameSaveData.BAT_COLOR_TYPE _colorType)
    {
        // Swaps the renderer's material for the one stored under this color in the table.
        GetMeshRenderer().material = GetMaterial(_colorType);
    }
    /// <summary>
    /// カラーを変更する
    /// </summary>
    /// <param name="_colorType"></param>
    public void ChangeColor(int _colorType)
    {
        // Casts the int to the color enum and uses the enum overload, so both ChangeColor
        // overloads resolve to the same table index.
        GetMeshRenderer().material = GetMaterial((GameSaveData.BAT_COLOR_TYPE)_colorType);
    }
}
