/*
 * A gacha capsule object that picks a random color on Awake, reports every trigger and collision
 * contact to hitCallBack until it is marked as pocketed, and plays a floor-hit sound at most once.
 * After SetIsPocketIn(true), Update accumulates pocketInTime, and CheckPocketIn reports true once
 * half a second has passed. Open disables the collider, stores the callback and starts the _Open
 * coroutine. That coroutine lifts the capsule, snaps it enlarged to moveAnchor[0], tweens it to
 * moveAnchor[1], invokes the callback, and finally shakes the capsule and splits its two lids.
 * moveAnchor needs at least two entries, and rareEffect uses index 0 for the aura and index 1 for
 * the shoot effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ガチャのカプセルを管理したクラス
/// </summary>
public class GachaCapsule : MonoBehaviour
{

    /// <summary>
    /// Signature of hitCallBack; it receives the GameObject the capsule touched, from either a
    /// trigger or a collision.
    /// </summary>
    public delegate void Hit(GameObject _tag);

    [SerializeField]
    public int num;                     //保管時に使う番号
    [SerializeField]
    public Rigidbody Rigid;             //リジッドボディ

    [SerializeField]
    private GameObject upperLid;        //蓋
    [SerializeField]
    private GameObject lowerLid;        //蓋

    /// <summary>
    /// Taken from lowerLid in Awake, so SetColor tints only the lower lid's material.
    /// </summary>
    private MeshRenderer capsuleRenderer; //色取得のため
    private int kindCapsule = 0;          //カプセルの種類
    private int ringHitCnt = 0;           // リング接触回数
    /// <summary>
    /// Limits the floor impact sound in OnCollisionEnter to one play per capsule.
    /// </summary>
    private int floorHitCnt = 0;          // 床接触回数

    /// <summary>
    /// _Open reads index 0 as the position to snap to after the lift and index 1 as the target of
    /// the following move tween.
    /// </summary>
    [SerializeField][Header("移動アンカー")]private Transform[] moveAnchor;     // アンカー
    /// <summary>
    /// Index 0 is the rare aura, used by _Open, the delayed aura and StopRareAuraEffect; index 1 is
    /// the rare shoot effect.
    /// </summary>
    [SerializeField][Header("レアエフェクト")]private ParticleSystem[] rareEffect;                // レアエフェクト

    /// <summary>
    /// Applied to all three axes of localScale in _Open, right after the capsule snaps to
    /// moveAnchor[0].
    /// </summary>
    const float EXPAND_SCALE = 400;                      // 拡大率

    private float crashSeTime = 0.0f;                   // 音
    private bool isPocketIn = false;                    // ポケットイン経験があるか
    private bool isRare = false;                        // レアか

	/// <summary>
	/// Grows only while isPocketIn is true and is never reset here, so clearing and then setting
	/// the flag again continues from the earlier total.
	/// </summary>
	private float pocketInTime =0.0f;	//ポケット入りタイム

    /// <summary>
    /// Set by Open and called once partway through _Open, after the move and rotate tweens have
    /// started.
    /// </summary>
    private System.Action OnOpenCapsule;                // 開封時コールバック

    /// <summary>
    /// 判定管理
    /// </summary>
    public Hit hitCallBack;
	/// <summary>
	/// Read-only; use SetIsPocketIn to change the flag.
	/// </summary>
	public bool IsPocketIn
    {

        get => isPocketIn;

    }

	public void SetIsPocketIn(bool _flg)
	{
		isPocketIn = _flg;
	}

    /// <summary>
    /// Write-only; _Open reads it after the lift to decide whether to play the rare aura, so it
    /// must be set before that point.
    /// </summary>
    public bool IsRare
    {
        set => isRare = value;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Awake()
    {

        // lowerLid must be assigned in the inspector, because SetColor below uses this renderer
        // within the same Awake.
        capsuleRenderer = lowerLid.GetComponent<MeshRenderer>();

        Debug.Log("capsuleRenderer " +capsuleRenderer.name);
		isPocketIn = false;
        // The int overload of Random.Range excludes its upper bound, so rand is 0 to 5 and each of
        // the six cases can be chosen.
        int rand = Random.Range(0, 6);
        Color col = ColorPalet.cyan;
        switch (rand)
        {

            case 0: col = ColorPalet.red; break;
            case 1: col = ColorPalet.green; break;
            case 2: col = ColorPalet.blue; break;
            case 3: col = ColorPalet.cyan; break;
            case 4: col = ColorPalet.magenta; break;
            case 5: col = ColorPalet.yellow; break;

        }
        SetColor(col);
    }

    private void Update()
    {

        // ポケットイン時
        if (isPocketIn)
        {

            // At 60 frames per second, about 30 frames bring this to the 0.5 seconds that
            // CheckPocketIn requires.
            pocketInTime += Time.deltaTime;

        }

    }

    private void OnTriggerEnter(Collider _col)
    {

        // Once the capsule is pocketed, trigger contacts stop reaching the callback.
        if (!isPocketIn && hitCallBack != null)
        {

            hitCallBack(_col.gameObject);

        }

    }

    /// <summary>
    /// 何かと触れた時
    /// </summary>
    /// <param name="_col"></param>
    private void OnCollisionEnter(Collision _col)
    {

        // Collision contacts follow the same rule as triggers; the floor sound check below still
        // runs after pocket-in.
        if (!isPocketIn && hitCallBack != null)
        {

            hitCallBack(_col.gameObject);
            
        }

        // 床にぶつかったとき
        if (_col.gameObject.tag == "Field" && floorHitCnt < 1 && 1.0f < _col.relativeVelocity.y)
        {

            floorHitCnt++;
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.COURT_HIT, false, 0.0f, 0.6f);

        }

    }

    /// <summary>
    /// 移動アンカーの取得
    /// </summary>
    /// <param name="_index"></param>
    /// <returns></returns>
    public Transform GetMoveAnchor(int _index)
    {

        // _index must be a valid index into moveAnchor, or an IndexOutOfRangeException is thrown.
        return moveAnchor[_index];

    }

    /// <summary>
    /// キネマティックをオンに切り替え
    /// </summary>
    public void Freeze()
    {

        // A kinematic body is no longer moved by physics; this has the same effect as
        // SetKinematic(true).
        Rigid.isKinematic = true;

    }

    public void SetKinematic(bool _value)
    {

        Rigid.isKinematic = _value;

    }

    /// <summary>
    /// 開封
    /// </summary>
    public void Open(System.Action _OnOpenCapsule, bool _isFive)
    {

        // Disabled first so no trigger or collision callbacks fire while the opening animation
        // moves the capsule.
        GetComponent<Collider>().enabled = false;
        OnOpenCapsule = _OnOpenCapsule;

        StartCoroutine(_Open(_isFive));

    }

    

    /// <summary>
    /// Total run time is 1 + 2 + 0.6 + 1 = 4.6 seconds for a single open, and 0.2 + 0.3 + 0.2 + 0.8
    /// = 1.5 seconds when _isFive is true.
    /// </summary>
    private IEnumerator _Open(bool _isFive)
    {

        float itweenTime = 1f;
        if (_isFive)
        {

            itweenTime = 0.2f;

        }

        // Lifts the capsule 3.5 units in parent space over itweenTime.
        iTween.MoveTo(gameObject, iTween.Hash(iTween.PARAM_LIST.Y, transform.localPosition.y + 3.5f, iTween.PARAM_LIST.TIME, itweenTime, iTween.PARAM_LIST.IS_LOCAL, true));

        // Waits for the full length of the lift, so the snap below happens only after the lift
        // tween has finished.
        yield return new WaitForSeconds(itweenTime);


        // Teleports the capsule to the first anchor and enlarges it, replacing the lifted
        // position.
        transform.position = moveAnchor[0].transform.position;
        transform.localScale = new Vector3(EXPAND_SCALE, EXPAND_SCALE, EXPAND_SCALE);

        if (isRare) {

            rareEffect[0].Play();
            // Runs alongside this coroutine; its waits of 2 or 0.3 seconds match the waits below,
            // so the aura ends when the shake phase begins.
            StartCoroutine(RareEffectAdjustDirection(_isFive));

        }

        // No IS_LOCAL is given here, so the tween targets the anchor's world position, taking the
        // same time as the lift.
        iTween.MoveTo(gameObject, 
                iTween.Hash(
                    iTween.PARAM_LIST.X, moveAnchor[1].transform.position.x,
                    iTween.PARAM_LIST.Y, moveAnchor[1].transform.position.y,
                    iTween.PARAM_LIST.Z, moveAnchor[1].transform.position.z,
                    iTween.PARAM_LIST.TIME, itweenTime, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad
                )
            );
        iTween.RotateTo(gameObject,
                iTween.Hash(
                    iTween.PARAM_LIST.X, 0,
                    iTween.PARAM_LIST.Y, 0,
                    iTween.PARAM_LIST.Z, 45f,
                    iTween.PARAM_LIST.TIME, itweenTime
                )
            );

        // Runs as soon as the tweens start, not when they finish; a null callback passed to Open
        // would throw a NullReferenceException here.
        OnOpenCapsule();

        if (_isFive)
        {

            yield return new WaitForSeconds(0.3f);

        }
        else
        {

            yield return new WaitForSeconds(2f);

        }

        // Stops the aura before the shake and lid split, whether or not it was started.
        StopRareAuraEffect();

		float shakeTime = 0.6f;
		if (_isFive)
        {

            shakeTime = 0.2f;

        }

        // Only single opens shake, but five-capsule opens still wait the shorter 0.2 second
        // shakeTime below.
        if (!_isFive)
        {

            iTween.ShakePosition(gameObject, iTween.Hash(iTween.PARAM_LIST.X, -20f, iTween.PARAM_LIST.Y, -20f, iTween.PARAM_LIST.TIME, shakeTime));

        }

        yield return new WaitForSeconds(shakeTime);

        // The lids move 4 units apart in local space over 3 seconds, while their rotations snap in
        // 0.05 seconds.
        iTween.MoveTo(upperLid, iTween.Hash("position", new Vector3(0.03f, 4, 0), "islocal", true, "time", 3f, "easetype", iTween.EaseType.easeOutExpo));
        iTween.RotateTo(upperLid, iTween.Hash("rotation", new Vector3(12, 359, 0), "islocal", true, "time", 0.05f, "onComplete", "ballrot", "easetype", iTween.EaseType.easeOutExpo));
        iTween.MoveTo(lowerLid, iTween.Hash("position", new Vector3(0, -4, -0.03f), "islocal", true, "time", 3f, "easetype", iTween.EaseType.easeOutExpo));
        iTween.RotateTo(lowerLid, iTween.Hash("rotation", new Vector3(324, 330, 10), "islocal", true, "time", 0.05f, "onComplete", "ballrot", "easetype", iTween.EaseType.easeOutExpo));

        // The coroutine ends while the 3-second lid tweens are still running.
        if (_isFive)
        {

            yield return new WaitForSeconds(0.8f);

        }
        else
        {

            yield return new WaitForSeconds(1f);

        }

    }

    /// <summary>
    /// レアオーラの向き調整
    /// </summary>
    /// <param name="_isFive"></param>
    /// <returns></returns>
    private IEnumerator RareEffectAdjustDirection(bool _isFive)
    {

        // カプセルの親になる
        Transform auraTrans = rareEffect[0].transform.GetChild(0);
        // Moving the aura's first child under the capsule lets it follow the capsule and keeps it
        // out of the SetActive toggle on rareEffect[0] below.
        auraTrans.parent = transform;
        auraTrans.localScale = Vector3.one * 0.5f;

        // 一度非表示にし戻して
        rareEffect[0].gameObject.SetActive(false);
        rareEffect[0].transform.localScale = Vector3.one * 0.5f;

        // Keeps rareEffect[0] inactive for one frame so that reactivating it and calling Play
        // restarts the effect from the beginning.
        yield return null;

        // 再表示して再生
        rareEffect[0].gameObject.SetActive(true);
        rareEffect[0].Play();

        if (_isFive)
        {

            yield return new WaitForSeconds(0.3f);

        }
        else
        {

            yield return new WaitForSeconds(2f);

        }

        // 停止して、発光オーラを非表示
        rareEffect[0].Stop();
        // The aura child no longer sits under rareEffect[0], so it has to be hidden directly.
        auraTrans.gameObject.SetActive(false);

    }

    public bool CheckPocketIn()
    {

        // For example, a capsule pocketed 0.3 seconds ago returns false, and the same capsule
        // returns true once 0.5 seconds have accumulated.
        return isPocketIn && pocketInTime >= 0.5f;

    }

    /// <summary>
    /// カラーを設定
    /// </summary>
    /// <param name="_col"></param>
    public void SetColor(Color _col)
    {

		Debug.Log("capsuleRenderercapsuleRenderer " +capsuleRenderer.name);
		// Writes the shader's "_Color" property on the lower lid's material.
		capsuleRenderer.material.SetColor("_Color", _col);

    }


    /// <summary>
    /// レアオーラの再生
    /// </summary>
    public void PlayRareAuraEffect()
    {

        // Calls DelayRareAuraEffect by name after 0.7 seconds.
        Invoke(nameof(DelayRareAuraEffect), 0.7f);

    }

    /// <summary>
    /// 少し遅らせてレアオーラを再生する
    /// </summary>
    private void DelayRareAuraEffect()
    {

        rareEffect[0].Play();
        // The aura sound starts together with the delayed effect, not when PlayRareAuraEffect is
        // called.
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GACHA_RARE_AURA);

    }

    /// <summary>
    /// レアオーラの停止
    /// </summary>
    public void StopRareAuraEffect()
    {

        // _Open also calls this after its middle wait, so the aura is stopped even if it was never
        // started.
        rareEffect[0].Stop();
        
    }

    /// <summary>
    /// レアシュートのエフェクト再生
    /// </summary>
    public void PlayRareShootEffect()
    {

        rareEffect[1].Play();

    }

}
