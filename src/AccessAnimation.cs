/*
 * Plays a looping waiting animation: a character sprite slides back and forth between two anchors
 * while its frames cycle and a splash object flips around its Y axis. StartAnimation launches one
 * driver coroutine. The driver starts the frame and splash coroutines, then starts a fresh move
 * coroutine for each leg. The startFlg/playFlg pair and the four stored coroutine handles are
 * shared state. EndAnimation uses them to stop everything and clear the flags, after which
 * StartAnimation can run again.
 */
using UnityEngine;
using System.Collections;

public class AccessAnimation : MonoBehaviour
{
    /// <summary>コマを切り替える間隔</summary>
    [SerializeField]
    [Header("コマを切り替える間隔")]
    private float charaAniInterval = 0.5f;

    /// <summary>次のアニメーションを開始するまでの待ち時間</summary>
    const float INTERVAL_TIME = 5f;
    /// <summary>次のアニメーションを開始するまでの待ち時間</summary>
    float intervalTime = INTERVAL_TIME;

    /// <summary>キャラの移動時間</summary>
    float MOVE_TIME = 7f;
    /// <summary>水しぶきが大きくなるスケール</summary>
    float BALL_EXPAND_SCALE = 2f;
    /// <summary>アーカイブのポイント</summary>
    const int GOAL_PERCENT = 50;

    /// <summary>キャラ</summary>
    [SerializeField]
    [Header("キャラ")]
    private SpriteRenderer chara;
    /// <summary>キャラ画像</summary>
    [SerializeField]
    [Header("キャラ画像リスト")]
    private Sprite[] charaSpriteList;
    /// <summary>キャラ移動アンカー</summary>
    [SerializeField]
    [Header("キャラ移動アンカー")]
    private Transform[] charaMoveAnchor;

    /// <summary>アクセスアニメーションのコルーチン</summary>
    private Coroutine accessAnimation = null;

    /// <summary>キャラ移動のコルーチン</summary>
    private Coroutine moveChara = null;
    /// <summary>キャラアニメのコルーチン</summary>
    private Coroutine charaAni = null;
    /// <summary>水しぶきアニメのコルーチン</summary>
    private Coroutine splashAni = null;
    /// <summary>水しぶきアンカー</summary>
    [SerializeField]
    [Header("水しぶきアンカー")]
    private Transform splashAnchor = null;

    /// <summary>スタートしているか</summary>
    bool startFlg = false;
    /// <summary>再生しているか</summary>
    bool playFlg = false;

    /// <summary>アニメーションのカウントタイム</summary>
    float animeTime = 0;
    /// <summary>移動方向</summary>
    int moveDir = 0;

    /// <summary>初期化</summary>
    public void Init()
    {
        // Only resets the wait while no animation is running; once StartAnimation has set it to
        // zero, it is left alone.
        if (startFlg)
        {
            return;
        }
        intervalTime = INTERVAL_TIME;
    }

    /// <summary>アニメーションを開始する</summary>
    public void StartAnimation()
    {
        // Ignored while already started, so a second driver coroutine is never launched; an
        // inactive object is also skipped because StartCoroutine needs it active.
        if(startFlg || !gameObject.activeInHierarchy)
        {
            return;
        }
        intervalTime = 0f;
        startFlg = true;
        animeTime = 0;
        moveDir = 0;
        // The handle is kept so EndAnimation can stop the driver partway through a leg.
        accessAnimation = StartCoroutine(_PlayAnimation());
    }

    /// <summary>アニメーションのコルーチン</summary>
    IEnumerator _PlayAnimation()
    {
        playFlg = true;
        var waitCharaMove = new WaitForSeconds(MOVE_TIME);

        // Both helper loops run until stopped; their handles are kept so the driver or
        // EndAnimation can stop them.
        charaAni = StartCoroutine(_CharaAni());
        splashAni = StartCoroutine(_SplashAni());
        do
        {
            // Legs alternate: moveDir 0 goes from anchor 0 to anchor 1, then 1 - 0 = 1 sends it
            // from anchor 1 back to 0, so charaMoveAnchor needs at least two entries.
            moveChara = StartCoroutine(_MoveChara(charaMoveAnchor[moveDir], charaMoveAnchor[1 - moveDir], MOVE_TIME));
            yield return waitCharaMove;       //移動が終わるまで待つ

            // The wait and the move both last MOVE_TIME, so the move may still be on its last
            // frame; stopping it here keeps two move coroutines from writing the position at once.
            if (moveChara != null)
            {
                StopCoroutine(moveChara);
                moveChara = null;
            }
            moveDir = 1 - moveDir;
        } while (playFlg);


        StopCoroutine(charaAni);
        StopCoroutine(splashAni);
        splashAni = null;
    }

    /// <summary>キャラを移動</summary>
    IEnumerator _MoveChara(Transform start, Transform end, float _time)
    {
        var t = 0f;
        do
        {
            yield return null;
            // Clamping t makes the final step land exactly on the end anchor; with a 7 s move, t =
            // 3.5 gives 0.5, the midpoint. Anchor positions are read every frame, so anchors that
            // move are followed.
            t = Mathf.Min(t + Time.deltaTime, _time);
            MoveChara(start.localPosition, end.localPosition, t / _time);
        } while (t < _time);
    }

    void MoveChara(Vector3 _startLocalPos, Vector3 _endLocalPos, float _time)
    {
        chara.transform.localPosition = Vector3.Lerp(_startLocalPos, _endLocalPos, _time);
    }

    /// <summary>キャラアニメのコルーチン</summary>
    IEnumerator _CharaAni()
    {
        var wait = new WaitForSeconds(charaAniInterval);

        int aniNo = 0;
        while (true)
        {
            chara.sprite = charaSpriteList[aniNo];

            yield return wait;
            aniNo++;
            // Wraps to the first sprite, so three sprites show 0, 1, 2, 0, ... each for
            // charaAniInterval seconds.
            if(aniNo >= charaSpriteList.Length)
            {
                aniNo = 0;
            }
        }
    }

    /// <summary>水しぶきアニメのコルーチン</summary>
    IEnumerator _SplashAni()
    {
        var wait = new WaitForSeconds(charaAniInterval);

        var rotFront = true;
        while (true)
        {
            // The first flip comes one interval after start; the Y angle then alternates between 0
            // and 180 degrees, mirroring the splash.
            yield return wait;
            splashAnchor.SetLocalEulerAnglesY(rotFront ? 0 : 180);
            rotFront = !rotFront;
        }
    }

    /// <summary>アニメーションを終了された時</summary>
    public void EndAnimation()
    {
        // Flags are cleared first so a later StartAnimation is accepted; each coroutine is stopped
        // only if its handle is set, and the handle is then nulled.
        startFlg = false;
        playFlg = false;

        if (accessAnimation != null)
        {
            StopCoroutine(accessAnimation);
            accessAnimation = null;
        }
        if (moveChara != null)
        {
            StopCoroutine(moveChara);
            moveChara = null;
        }
        if (charaAni != null)
        {
            StopCoroutine(charaAni);
            charaAni = null;
        }
        if (splashAni != null)
        {
            StopCoroutine(splashAni);
            splashAni = null;
        }
    }

    //ゲームオブジェクト非表示の時
    void OnDisable()
    {
        // Cancels any Invoke calls pending on this component.
        CancelInvoke();
    }
}
