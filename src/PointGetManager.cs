/*
 * Runs the point-earning popup and polls reward points from the ad service. OpenDialog registers
 * LayerEnd as the current scene layer's close callback, shows the touch block and grows the popup
 * over 0.5 s. Only after that delay does mDialogShowFlg enable the buttons, display refreshes and
 * closing. Closing the layer calls DialogContract, which shrinks the popup and, 0.5 s later, hides
 * it and reports CloseComplete. Update polls once per second while the popup is shown and, in four
 * scenes, while it is closed. ResourceName holds prefab and material resource paths as static
 * strings.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class PointGetManager : SingletonRuntime<PointGetManager>
{
    /// <summary>
    /// ポップアップパネル
    /// </summary>
    [SerializeField]
    GameObject mDialogAnchor = default;

    /// <summary>
    /// 現在所持しているポイントを表示するテキスト
    /// </summary>
    [SerializeField]
    HavePointDisplay mHavePointText = default;

    /// <summary>
    /// タッチブロック
    /// </summary>
    [SerializeField]
    GameObject mTouchBlock = default;

    /// <summary>
    /// ポップアップを表示しているかどうか
    /// </summary>
    bool mDialogShowFlg;

    /// <summary>
    /// オファーウォールボタン
    /// </summary>
    [SerializeField]
    GameObject offerWallButton = default;

    /// <summary>
    /// ビデオ広告ボタン
    /// </summary>
    [SerializeField]
    tk2dSprite videoAdButton = default;

    /// <summary>
    /// Seconds until the next reward-point poll; reset to 1 after each poll.
    /// </summary>
    private float mPointCheckInterval;

    /// <summary>
    /// Optional hook passed to OpenDialog, run after points change while the popup is shown.
    /// </summary>
    public System.Action updatePoint;

    /// <summary>
    /// Registered as the layer's close callback, so closing the layer starts the popup's shrink.
    /// </summary>
    void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
        DialogContract();
    }

    void OpenLayer()
    {
        SceneManager.Instance.AddNowLayerCloseCallBack(LayerEnd);
    }

    /// <summary>
    /// True only while the current layer's close callback is LayerEnd, that is, while the popup's
    /// own layer is on top.
    /// </summary>
    bool IsActive()
    {
        return SceneManager.Instance.GetNowLayerCloseCallBack() == LayerEnd;
    }

    /// <summary>
    /// Points are always saved, but the displays refresh only once the open animation has finished.
    /// </summary>
    public void UpdatePoint(int _value)
    {
        GameSaveData.AddHavePoint(_value, true);
        if (mDialogShowFlg)
        {
            mHavePointText.UpdateDisplay();
            if (updatePoint != null)
                updatePoint();           // めっちゃ怪しい方法で持っているポイントを表示させる場所で ポイントの表示更新をしている
        }
    }

    void Update()
    {
        mPointCheckInterval -= Time.deltaTime;
        // At 60 fps the timer drops about 0.0167 per frame, so a poll runs roughly every 60
        // frames.
        if (mPointCheckInterval <= 0.0f)
        {
            // 開いた際に確認していなかった場合の保険の為に、更新処理周期時に確認
            if (mDialogShowFlg)
            {
                AdManager.Instance.GetRewardPoint(UpdatePoint);

                // Full opacity when a video ad can play, alpha 0.6 when it cannot.
                if (AdManager.Instance.IsCanPlayVideoAds(false))
                {
                    videoAdButton.color = new Color(1.0f, 1, 1, 1.0f);
                }
                else
                {
                    videoAdButton.color = new Color(1.0f, 1, 1, 0.6f);
                }
            }

            // While the popup is closed, points are still polled in these four scenes so rewards
            // get saved without it.
            if (!mDialogAnchor.activeSelf)
            {
                if (SceneManager.Instance.CheckNowScene(SceneManager.SceneType.TITLE) ||
                SceneManager.Instance.CheckNowScene(SceneManager.SceneType.MAIN_GAME) ||
                SceneManager.Instance.CheckNowScene(SceneManager.SceneType.AREA_SELECT) ||
                SceneManager.Instance.CheckNowScene(SceneManager.SceneType.GACHA))
                {
                    AdManager.Instance.GetRewardPoint(UpdatePoint);
                }
            }

            mPointCheckInterval = 1.0f;
        }
    }

    /// <summary>
    /// ポップアップを開いているかどうか.
    /// </summary>
    /// <returns><c>true</c>, if open dialog was ised, <c>false</c> otherwise.</returns>
    public bool IsOpenDialog()
    {
        return mDialogAnchor.activeSelf;
    }

    public void OpenDialog(System.Action _updatePoint = null)
    {
        // A second open is ignored, so the close callback is registered only once.
        if (IsOpenDialog())
            return;

        OpenLayer();

        mTouchBlock.SetActive(true);
        mDialogAnchor.SetActive(true);
        // The point text is refreshed at full scale, then the shared scratch vector becomes
        // (0,0,1) to collapse the anchor for the grow.
        CalcManager.mCalcVector3.x = CalcManager.mCalcVector3.y = CalcManager.mCalcVector3.z = 1.0f;
        mDialogAnchor.transform.localScale = CalcManager.mCalcVector3;
        mHavePointText.UpdateDisplay();
        CalcManager.mCalcVector3 = CalcManager.mVector3Zero;
        CalcManager.mCalcVector3.z = 1.0f;

        if (AdManager.Instance.IsCanPlayVideoAds(false))
        {
            videoAdButton.color = new Color(1.0f, 1, 1, 1.0f);
        }
        else
        {
            videoAdButton.color = new Color(1.0f, 1, 1, 0.6f);
        }

        mDialogAnchor.transform.localScale = CalcManager.mCalcVector3;
        // A zero-time tween to zero scale comes before the 0.5 s grow with easeOutBack, which
        // overshoots slightly before settling at 1.
        iTween.ScaleTo(
            mDialogAnchor,
            iTween.Hash(
                iTween.PARAM_LIST.X, 0.0f,
                iTween.PARAM_LIST.Y, 0.0f,
                iTween.PARAM_LIST.TIME, 0.0f));
        iTween.ScaleTo(
            mDialogAnchor,
            iTween.Hash(
                iTween.PARAM_LIST.X, 1.0f,
                iTween.PARAM_LIST.Y, 1.0f,
                iTween.PARAM_LIST.TIME, 0.5f,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack));

        // Replaces any earlier hook; passing nothing clears it.
        updatePoint = _updatePoint;

        // Buttons and display refreshes stay disabled until this finishes, matching the 0.5 s
        // grow.
        StartCoroutine(_OpenDialogFinish());
    }

    public IEnumerator _OpenDialogFinish()
    {
        yield return new WaitForSeconds(0.5f);

        mDialogShowFlg = true;
    }

    /// <summary>
    /// ポップアップを閉じる
    /// </summary>
    public void DialogContract()
    {
        // Ignored unless the popup's layer is current and the open animation has finished;
        // clearing the flag at once also blocks buttons and repeat closes during the shrink.
        if (!IsActive())
            return;

        if (mDialogShowFlg == false)
            return;

        iTween.ScaleTo(
            mDialogAnchor,
            iTween.Hash(
                iTween.PARAM_LIST.X, 0.0f,
                iTween.PARAM_LIST.Y, 0.0f,
                iTween.PARAM_LIST.TIME, 0.5f,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInBack));
        mDialogShowFlg = false;

        StartCoroutine(DialogClose());

        AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// Waits out the 0.5 s shrink before hiding and telling the scene manager the layer has
    /// finished closing.
    /// </summary>
    public IEnumerator DialogClose()
    {
        yield return new WaitForSeconds(0.5f);

        mDialogAnchor.SetActive(false);
        mTouchBlock.SetActive(false);

        SceneManager.Instance.CloseComplete();
    }

    public void ClickRewardButton()
    {
        // Same gating as closing: only the popup's own layer, and only after the open animation.
        if (!IsActive())
            return;

        if (!mDialogShowFlg)
            return;

        Debug.Log("AdManager.Instance.ShowTapjoyOfferWall()");
        AdManager.Instance.ShowTapjoyOfferWall();
        AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    public void ClickMovieAdButton()
    {
        if (!IsActive())
            return;

        if (!mDialogShowFlg)
            return;

        if (AdManager.Instance.IsCanPlayVideoAds(false))
        {
            AdManager.Instance.PlayVideoAds(CompleteVideoAd, false);
            Debug.Log("ClickMovieAdButton");
            AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        }
    }

    /// <summary>
    /// Play is told not to add points; UpdatePoint adds them once and refreshes the displays.
    /// </summary>
    private void CompleteVideoAd(Boolean _success)
    {
        if (_success)
        {
            PointGetProduction.Instance.Play(AdManager.POINT_VIDEO_AD, false);
            UpdatePoint(AdManager.POINT_VIDEO_AD);
        }
    }
}


/// <summary>
/// Prefab/リソースのパス集.
/// </summary>
public class ResourceName
{
    /// <summary>
    /// AudioManagerのPrefabのリソースパス.
    /// </summary>
    public static readonly string AUDIO_MANAGER = "AudioManager";

    /// <summary>
    /// フィールド内で流れる波のPrefabのリソースパス.
    /// </summary>
    public static readonly string EFFECT_WAVE = "Effect/WaveEffect";

    /// <summary>
    /// ひかりのキャラのPrefabのリソースパス.
    /// </summary>
    public static readonly string EFFECT_SUPER_CHARA = "Effect/SuperCharaEffect";

    /// <summary>
    /// ボールを反射させたときに出るPrefabのリソースパス.
    /// </summary>
    public static readonly string EFFECT_SUPER_SHOOT = "Effect/SuperShootEffect";

    /// <summary>
    /// スーパーゲージの最大パーティクル
    /// </summary>
    public static readonly string EFFECT_SUPERGAUGE_MAX = "Effect/GaugeMaxEffect";

    /// <summary>
    /// 加速エフェクトのPrefabのリソースパス.
    /// </summary>
    public static readonly string EFFECT_ACCEL_EFFECT = "Effect/AccelEffect";

    /// <summary>
    /// キャラのユニフォームマテリアルのリソースパス.
    /// </summary>
    public static readonly string CHARA_UNIFORM = "CharaUniform";

    /// <summary>
    /// アウトラインなしのキャラのユニフォームマテリアルのリソースパス.
    /// </summary>
    public static readonly string CHARA_UNIFORM_NO_OUT_LINE = "CharaUniformNoOutLine";

}
