/*
 * Lets the character animations be tested from the inspector. Most checkboxes are one-shot
 * triggers: each frame Update finds the ticked ones, calls the matching CharacterPlayAnimation
 * method and clears the box, so each tick fires once. If several boxes are ticked in the same
 * frame, all of their calls run in the order written. Start initializes the animator and takes the
 * rigidbody out of physics. Every Update then passes on the sound setting and advances the
 * animation.
 */
using UnityEngine;


public class DebugPlayAnimation : MonoBehaviour
{
    /// <summary>画像</summary>
    [SerializeField]
    private Transform obj;
    /// <summary>剛体</summary>
    [SerializeField]
    private Rigidbody rigid;
    // キャラクター制御クラス
    [SerializeField]
    private CharacterScript charaScript;
    // アニメーション再生クラス
    [SerializeField]
    private CharacterPlayAnimation charaAnim;
    // スイム種類
    [SerializeField]
    private GameDataParams.SwimType swimType;

    /* サウンド再生 */
    [SerializeField, Header( "サウンド再生" )]
    private bool isPlaySound = false;
    /* ---- */

    /* 泳ぎなどのループ回数 */
    [SpaceAttribute( 20f ), SerializeField, Header( "泳ぎなどのループ回数" )]
    private int numLoop;
    /* ---- */

    /* リセット */
    [SpaceAttribute( 20f )]
    [SerializeField, Header("リセット")]
    private bool isResetSwimType = false;
    /* ---- */

    /* 泳ぎモーション */
    [SerializeField, Header( "泳ぎモーション" )]
    private bool isSwim = false;
    /* ---- */

    /* 潜水動作 */
    [SerializeField, Header( "潜水動作" )]
    private bool isDiving = false;
    /* ---- */

    /* 潜水動作 */
    [SerializeField, Header( "潜水動作" )]
    private bool isDivingBreast = false;
    /* ---- */

    /* 飛び込みモーション */
    [SerializeField, Header( "飛び込みモーション" )]
    private bool isDive = false;
    /* ---- */

    /* リレー飛び込み */
    [SerializeField, Header( "リレー飛び込み" )]
    private bool isRelayDive = false;
    /* ---- */

    /* ターン */
    [SerializeField, Header( "ターン" )]
    private bool isTurn = false;
    /* ---- */

    /* リレー判定 */
    [SerializeField, Header( "リレー判定" )]
    private bool isRelay = false;
    /* ---- */

    /* タイミングゲージ状態 */
    [SerializeField]
    private TimingGauge.GaugeState gaugeState;
    /* ---- */
    [SerializeField]
    private bool isChangeState = false;

    /// <summary>
    /// Used only by the goal trigger, together with isRelay.
    /// </summary>
    [SerializeField]
    private CharacterPlayAnimation.GoalState goalState;

    /* ゴール */
    [SerializeField, Header( "ゴール" )]
    private bool isGoal = false;
    /* ---- */

    /* ゴール */
    [SerializeField, Header( "ゴール" )]
    private bool isGetUp = false;
    /* ---- */

    /* 登る */
    [SerializeField, Header( "登る" )]
    private bool isClimb = false;
    /* ---- */

    /* 歩く */
    [SerializeField, Header( "歩く" )]
    private bool isWalk = false;
    /* ---- */

    /* ジョギング */
    [SerializeField, Header( "ジョギング" )]
    private bool isJogging = false;
    /* ---- */

    /* ジャンプ */
    [SerializeField, Header( "ジャンプ" )]
    private bool isJump = false;
    /* ---- */

    // Use this for initialization
    void Start()
    {
        // The animator has to be initialized here before Update calls any of its methods. The swim
        // type given here is the starting value, and isResetSwimType can apply it again later.
        charaAnim.InitMethod( obj, charaScript, swimType, true, false );
        rigid.useGravity = false;
        // With the rigidbody kinematic and gravity off, physics does not move the character, so
        // only the animation moves it.
        rigid.isKinematic = true;
    }

    void Update()
    {
        if( isResetSwimType )
        {
            // Applies the swimType currently set in the inspector, so a changed value takes effect
            // without restarting.
            charaAnim.SetCharaPlayAnim( swimType );
            isResetSwimType = false;
        }
        if( isSwim )
        {
            // numLoop is passed to both the swim and underwater animations, so one inspector value
            // sets the repeat count for both.
            charaAnim.SetCharaPlayAnimSwim( numLoop );
            isSwim = false;
        }
        if( isDiving )
        {

            charaAnim.SetCharaPlayAnimUnderWater( numLoop );
            isDiving = false;
        }
        if( isDive )
        {
            charaAnim.SetCharaPlayAnimDive( false );
            isDive = false;
        }
        if( isDivingBreast )
        {

            charaAnim.SetCharaPlayAnimUnderWaterBreast();
            isDivingBreast = false;
        }
        if( isRelayDive )
        {
            charaAnim.SetCharaPlayAnimDive( true );
            isRelayDive = false;
        }
        if( isTurn )
        {
            // isRelay is never cleared here, so it is a lasting setting read by both the turn and
            // goal triggers.
            charaAnim.SetCharaPlayAnimTurn( isRelay );
            isTurn = false;
        }
        if( isChangeState )
        {

            // Changing gaugeState in the inspector has no effect until isChangeState is ticked.
            charaAnim.GaugeState = gaugeState;
            isChangeState = false;
        }
        if( isClimb )
        {
            charaAnim.SetCharaPlayAnimClimb();
            isClimb = false;
        }
        if( isWalk )
        {
            charaAnim.SetCharaPlayAnimWalk();
            isWalk = false;
        }
        if( isJogging )
        {
            charaAnim.SetCharaPlayAnimJogging();
            isJogging = false;
        }
        if( isJump )
        {
            charaAnim.SetCharaPlayAnimJump();
            isJump = false;
        }
        if( isGoal )
        {
            charaAnim.SetCharaPlayAnimGoal( goalState, isRelay );
            isGoal = false;
        }
        if( isGetUp )
        {
            charaAnim.SetCharaPlayAnimGetUp();
            isGetUp = false;
        }
        // Copied every frame rather than fired once, so unticking isPlaySound stops sound from the
        // next frame.
        charaAnim.IsPlaySound = isPlaySound;

        // Runs every frame whether or not a trigger fired, with the 1.0f argument passed as is.
        charaAnim.UpdateMethod( 1.0f );
    }
}
