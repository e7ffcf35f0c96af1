/*
 * Drives the marker attached to a character: a pulsing circle, a direction arrow and a shoot gauge
 * drawn through its material's alpha cutoff. SetCharacter parents it onto a character and clears
 * the gauge. The owner must call UpdateMethod every frame, because Unity does not call that name
 * itself; it keeps the marker upright and pulses the circle.
 */
using UnityEngine;

public class CharacterCursor : MonoBehaviour
{
    //シュートゲージ
    [Header("シュートゲージ")]
    [SerializeField]
    private Renderer shootGauge = null;

    //矢印
    [Header("矢印")]
    [SerializeField]
    private tk2dSprite arrow = null;
    //矢印アンカー
    [Header("矢印アンカー")]
    [SerializeField]
    private Transform arrowAnchor = null;

    //カーソル
    [Header("カーソル")]
    [SerializeField]
    private tk2dSprite cursorCircle = null;

    private float scaleAniTime = 0;

    public static float SCALE_ANI_SPEED = 6.0f;

    //キャラ
    [Header("キャラ")]
    [SerializeField]
    private CharacterScript chara = null;

    //シュートゲージ
    private float gaugeValue = 0;

    //ベースサイズ
    [Header("ベースサイズ")]
    [SerializeField]
    private Vector3 baseScale;

    // Update is called once per frame
    public void UpdateMethod()
    {
        //Yオイラー角初期化
        Vector3 eulerAngles = transform.rotation.eulerAngles;

        // Keeps only the yaw, so pitch or roll inherited from the parent character never tilts the
        // marker.
        transform.SetEulerAngles(0f, transform.rotation.eulerAngles.y, 0f);

        scaleAniTime += Time.deltaTime * SCALE_ANI_SPEED;
        // The multiplier swings between 1.0 and 1.24 of baseScale, and scaleAniTime grows by 6 per
        // second, so one pulse takes about 1.05 seconds.
        cursorCircle.scale = baseScale * (1.12f + (Mathf.Sin(scaleAniTime) * 0.12f));
    }

    public void SetGauge(float _per)
    {
        gaugeValue = _per;
        // Values above 0.5 are raised to at least 0.55. For example, 0.52 writes a cutoff of 0.45,
        // while 0.3 writes 0.7.
        shootGauge.material.SetFloat("_Cutoff", 1 - (_per > 0.5f ? Mathf.Max(_per, 0.55f) : _per));
    }

    public void ResetGauge()
    {
        gaugeValue = 0;
        if (shootGauge != null)
            shootGauge.material.SetFloat("_Cutoff", 1);
    }

    public void SetCharacter(CharacterScript _chara)
    {
        chara = _chara;
        if (_chara != null)
        {
            // Parenting and zeroing the local pose make the marker follow the character from its
            // origin; a null character only clears the stored reference.
            transform.SetParent(_chara.transform);
            transform.SetLocalPosition(0f, 0f, 0f);
            transform.SetLocalEulerAngles(0f, 0f, 0f);
            ResetGauge();
        }
    }

    public void Show(bool _show)
    {
        gameObject.SetActive(_show);
    }

    public void SetArrowPos(bool _haveBall)
    {
        if (_haveBall)
            arrow.transform.SetLocalPositionZ(1.5f);
        else
            arrow.transform.SetLocalPositionZ(1.3f);
    }

    public void SetCursorDir(Vector3 _dirVec)
    {
        _dirVec.y = 0;
        arrowAnchor.LookAt(arrowAnchor.position + _dirVec);
    }

    public void ShowArrow(bool _show)
    {
        arrow.gameObject.SetActive(_show);
    }

    public void ShowCircle(bool _show)
    {
        cursorCircle.gameObject.SetActive(_show);
    }

    public void ShowCircleAlpha(bool _haveBall)
    {
        cursorCircle.color = new Color(cursorCircle.color.r, cursorCircle.color.g, cursorCircle.color.b, _haveBall ? 1f : 0.5f);
    }
    //------------------------------------
    public CharacterScript GetChara()
    {
        return chara;
    }

    public float GetGaugeValue()
    {
        return gaugeValue;
    }
}
