/*
 * Serialized holder of the swimmer's SatMotion clips, exposed as public fields: four strokes, a
 * head-up kick, underwater moves, dive and backstroke starts, and two kinds of turn.
 */
using UnityEngine;

/// <summary>
/// スイムプレイヤーのアニメーションデータ
/// </summary>
public class SwimAnimationData : MonoBehaviour
{
    [SerializeField, Header("クロール")]
    public SatMotion motionSwimFree;
    [SerializeField, Header("平泳ぎ")]
    public SatMotion motionSwimBreast;
    [SerializeField, Header("バタフライ")]
    public SatMotion motionSwimButterfly;
    [SerializeField, Header("背泳ぎ")]
    public SatMotion motionSwimBack;
    [SerializeField, Header("バタ足（顔上げ）")]
    public SatMotion motionSwimKick;


    /// <summary>
    /// Space attributes only add gaps between the groups in the Inspector.
    /// </summary>
    [Space(20)]
    [SerializeField, Header("ドルフィンキック")]
    public SatMotion motionDolpinKick;
    [SerializeField, Header("平泳ぎ水中動作（ひとかきひとけり）")]
    public SatMotion motionBreastOperation;

    [Space(20)]
    [Header("飛び込み")]
    [SerializeField, Header("待機モーション")]
    public SatMotion motionDive_Wait;
    [SerializeField, Header("ジャンプ直前")]
    public SatMotion motionDive_Reserve;
    [SerializeField, Header("ジャンプ")]
    public SatMotion motionDive_Jump;
    /// <summary>
    /// The backstroke start has its own wait, pre-kick and kick-off clips, separate from the dive
    /// set above.
    /// </summary>
    [Header("バックスタート（背泳ぎ専用）")]
    [SerializeField, Header("待機モーション")]
    public SatMotion motionBackStart_Wait;
    [SerializeField, Header("壁を蹴る直前")]
    public SatMotion motionBackStart_Reserve;
    [SerializeField, Header("壁を蹴る")]
    public SatMotion motionBackStart_Jump;


    [Space(20)]
    [SerializeField, Header("クイックターン")]
    public SatMotion motionQuickTurn;
    [SerializeField, Header("タッチターン")]
    public SatMotion motionTouchTurn;
}
