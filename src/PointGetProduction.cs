/*
 * Plays the point-gain show: Play sets the text to the amount plus "P", slides the anchor in to x
 * = 0, fires a particle effect and sound, optionally saves the points, and slides the anchor back
 * out after a hold. ResetProduction cancels a running show so a new Play starts from the default
 * position.
 */
using UnityEngine;
using TMPro;

public class PointGetProduction : SingletonRuntime<PointGetProduction>
{
    [SerializeField, Header("ポイントアンカー")]  
    private Transform pointAnchor = default;

    [SerializeField, Header("獲得ポイント")]
    private TextMeshPro getPoint = default;

    [SerializeField, Header("テキストアンカー")]
    private Transform textAnchor = default;
    private Renderer textRenderer = default;

    [SerializeField, Header("アニメーション時間")]
    private float ANI_TIME = 1f;

    [SerializeField, Header("獲得エフェクト")]
    private ParticleSystem getEffect = default;

    private float wSizeDef = default;
    private Vector3 posDef = default;
    private System.Action finishCallBack = default;

    void Awake()
    {
        textRenderer = getPoint.GetComponent<Renderer>();

        // Width of the text as laid out in the scene, the reference for centering longer amounts.
        wSizeDef = textRenderer.bounds.size.x;
        posDef = pointAnchor.localPosition;
    }

    public void Play(int _getPoint, bool _addPoint = false, System.Action _action = null, float _posY = 0, bool _isPlaySe = true)
    {
        getPoint.text = _getPoint.ToString() + "P";
        // Rebuilds the mesh now so the bounds below reflect the new text.
        getPoint.ForceMeshUpdate();
        // Shift by half the extra width; for example, default width 2 and new width 3 give x =
        // 0.5.
        textAnchor.transform.SetLocalPositionX((textRenderer.bounds.size.x - wSizeDef) * 0.5f);

        ResetProduction();
        pointAnchor.SetLocalPositionY(posDef.y + _posY);
        // Slide in over ANI_TIME; iTween calls CallBackAnim by name on this object when it ends.
        iTween.MoveTo(pointAnchor.gameObject, iTween.Hash
            (
                iTween.PARAM_LIST.X, 0,
                iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.TIME, ANI_TIME,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack,
                iTween.PARAM_LIST.CALL_END_METHOD, "CallBackAnim",
                iTween.PARAM_LIST.CALL_END_METHOD_TARGET, gameObject
            )
        );
        // Starts after 2 × ANI_TIME, so the number rests for one ANI_TIME before sliding to
        // -posDef.x.
        iTween.MoveTo(pointAnchor.gameObject, iTween.Hash
            (
                iTween.PARAM_LIST.X, -posDef.x,
                iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.TIME, ANI_TIME,
                iTween.PARAM_LIST.DELAY, ANI_TIME * 2
            )
        );

        getEffect.Play();

        if (_addPoint)
            GameSaveData.AddHavePoint(_getPoint, true);

        if (_isPlaySe)
            AudioManager.Instance.SePlay(AudioManager.SE_INDEX.POINT_GET);

        finishCallBack = _action;
    }

    private void CallBackAnim()
    {
        if (finishCallBack != null)
            finishCallBack();
    }

    public void ResetProduction()
    {
        // Stops every tween on the anchor, including a pending slide-out, before snapping back to
        // the start x.
        iTween.Stop(pointAnchor.gameObject);
        pointAnchor.SetLocalPositionX(posDef.x);
        getEffect.Stop();
        getEffect.Clear();
    }

    private void AniFinish()
    {
        Debug.Log("ポイント獲得演出");
    }
}
