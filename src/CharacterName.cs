/*
 * Shows a character's name label, its backing, gauge bars and an optional player mark, and fades
 * them all in together after a delay. Init stores each element's starting color and sets its alpha
 * to 0. ShowCharaData then starts a coroutine that scales those stored alphas back up, so Init
 * must run first.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CharacterName : MonoBehaviour
{
    private float FADE_TIME = 0.5f;
    private float FADE_DELAY = 0.75f;

    //キャラ名
    [Header("キャラ名")]
    [SerializeField]
    private TextMeshPro charaName = null;
    private Color charaNameColorDef;

    //キャラ名背景
    [Header("キャラ名背景")]
    [SerializeField]
    private tk2dSlicedSprite charaNameBack = null;
    private Color charaNameBackColorDef;
    private float cntAnchorLocalPosXDef;

    //ゲージ
    [Header("ゲージ")]
    [SerializeField]
    private tk2dSlicedController[] gauge = null;
    private Color[] gaugeColorDef;
    private float gaugeLength;

    //プレイヤーマーク
    [Header("プレイヤーマーク")]
    [SerializeField]
    private tk2dSpriteController playerMark = null;

    //中心アンカー
    [Header("中心アンカー")]
    [SerializeField]
    Transform centerAnchor = null;

    //ゲージ色
    [Header("ゲージ色")]
    [SerializeField]
    Color[] gaugeColor;


    //---------------------------------
    private float fadeTime = 0;

    public void Init(bool _onePlayer, bool _isMulti)
    {
        //名前
        charaNameColorDef = charaName.color;
        charaName.color = new Color(charaNameColorDef.r, charaNameColorDef.g, charaNameColorDef.b, 0);

        //名前の背景
        charaNameBackColorDef = charaNameBack.color;
        charaNameBack.color = new Color(charaNameBackColorDef.r, charaNameBackColorDef.g, charaNameBackColorDef.b, 0);

        //ゲージ
        gaugeColorDef = new Color[gauge.Length];
        for (int i = 0; i < gauge.Length; i++)
        {
            // Needs at least two gaugeColor entries: index 0 for the one-player side, index 1
            // otherwise. The chosen color is stored as the fade target before the bar is hidden.
            gauge[i].Color = _onePlayer ? gaugeColor[0] : gaugeColor[1];
            gaugeColorDef[i] = gauge[i].Color;
            gauge[i].ColorA = 0;
        }
        // Only gauge[0]'s width is kept, and SetGauge resizes that bar alone; a width of 200 with
        // _per 0.25 gives 50.
        gaugeLength = gauge[0].DimensionsX;

        //プレイヤーマーク
        if (playerMark != null)
        {
            playerMark.gameObject.SetActive(_isMulti);
            if (playerMark.gameObject.activeSelf)
            {
                if (!_onePlayer)
                {
                    // Replace swaps every "0" in the texture name for "1", not only the first.
                    playerMark.TextureName = playerMark.TextureName.Replace("0", "1");
                }
                playerMark.ColorA = 0;
            }
        }
    }

    public void ShowCharaData()
    {
        StartCoroutine(_ShowCharaData());
    }

    private IEnumerator _ShowCharaData()
    {
        yield return new WaitForSeconds(FADE_DELAY);

        fadeTime = 0;
        float per = 0;
        do
        {
            fadeTime += Time.deltaTime;

            // Clamping makes the last frame pass exactly 1 to the easing, so every element ends at
            // its stored alpha and the loop exits.
            if (fadeTime >= FADE_TIME)
                fadeTime = FADE_TIME;

            per = iTween.easeInOutQuart(0, 1, fadeTime / FADE_TIME);

            //名前
            charaName.color = new Color(charaNameColorDef.r, charaNameColorDef.g, charaNameColorDef.b, (charaNameColorDef.a * per));

            //名前の背景
            charaNameBack.color = new Color(charaNameBackColorDef.r, charaNameBackColorDef.g, charaNameBackColorDef.b, (charaNameBackColorDef.a * per));

            //ゲージ
            for (int i = 0; i < gauge.Length; i++)
            {
                gauge[i].ColorA = gaugeColorDef[i].a * per;
            }

            if (playerMark != null)
            {
                playerMark.ColorA = per;
            }

            // The do-while draws at least one frame and yields once per frame for about 0.5
            // seconds.
            yield return null;

        } while (fadeTime < FADE_TIME);
    }

    public void ChnageDir()
    {
        // Each call flips the anchor by 180 degrees, so two calls restore the original facing.
        centerAnchor.AddLocalEulerAnglesZ(180);
    }

    public void ChangeBackMultiColor()
    {
        // Keeps the current alpha. While the fade runs, though, the coroutine rebuilds the color
        // from the default stored in Init on every frame, which overwrites this color.
        charaNameBack.color = new Color(0.89019608f, 0.99215686f, 0.90980392f, charaNameBack.color.a);
    }

    public void SetName(string _name)
    {
        charaName.text = _name;
    }

    public void SetGauge(float _per)
    {
        gauge[0].DimensionsX = (gaugeLength * _per);
    }
}
