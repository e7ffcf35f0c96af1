/*
 * Plays a short nice-catch pop-up. The mesh stays hidden until Show plays the sound, places the
 * object at startLocalY and slides it to endLocalY over 0.75 s with an overshooting ease. The mesh
 * is hidden again 1.2 s after the pop-up starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NiceCatchUI : MonoBehaviour
{
    /// <summary>
    /// 表示開始位置Y
    /// </summary>
    [SerializeField, Header("表示開始位置(Y)")]
    private float startLocalY;

    /// <summary>
    /// 表示終了位置Y
    /// </summary>
    [SerializeField, Header("表示後移動終了位置(Y)")]
    private float endLocalY;

    /// <summary>
    /// メッシュレンダラー
    /// </summary>
    private MeshRenderer renderer;

    /// <summary>
    /// 初期化
    /// </summary>
    private void Start()
    {
        renderer = GetComponent<MeshRenderer>();
        if (renderer != null)
        {
            renderer.enabled = false;
        }
    }

    /// <summary>
    /// 非表示切り替え時の処理
    /// </summary>
    private void OnDisable()
    {
        // Disabling the object stops a running _Show, so hiding here keeps the mesh from staying
        // visible when the object is re-enabled.
        if (renderer != null)
        {
            renderer.enabled = false;
        }
    }

    /// <summary>
    /// 表示の演出
    /// </summary>
    public void Show()
    {
        // Unity cannot start a coroutine on an inactive object, so Show does nothing then.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(_Show());
        }
    }

    /// <summary>
    /// 表示の演出コルーチン
    /// </summary>
    /// <returns></returns>
    private IEnumerator _Show()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.NICE_CATCH);

        renderer.enabled = true;
        transform.SetLocalPositionY(startLocalY);
        iTween.MoveTo(gameObject, iTween.Hash(
            iTween.PARAM_LIST.IS_LOCAL, true, 
            iTween.PARAM_LIST.Y, endLocalY, 
            iTween.PARAM_LIST.TIME, 0.75f, 
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack
            ));

        yield return new WaitForSeconds(1.2f);

        renderer.enabled = false;
    }
}
