/*
 * Shows per-team help text with a bobbing arrow. Init hides every anchor and, after 0.5 s, fades
 * in the teams for which CAC.MCM.IsPlayer is true. Each fade-in schedules a fade-out 2.5 s later,
 * and the fade-out deactivates the anchor once its tween has run. Update bobs each arrow between
 * its resting height and MOVE_DISTANCE below it. The per-team arrays hold two entries, so
 * helpAnchor must not be longer.
 */
using UnityEngine;
using System.Collections;

public class JumpBallHelpManager : MonoBehaviour
{
    [SerializeField, Header("ヘルプアンカー")]
    private GameObject[] helpAnchor = null;

    [SerializeField, Header("文字")]
    private tk2dSpriteController[] helpText = null;

    [SerializeField, Header("矢印")]
    private tk2dSpriteController[] helpArrow = null;

    private float nowLocalPos;

    /// <summary>
    /// Fade length, then time at full alpha before the auto fade-out, then arrow bob range in local
    /// units.
    /// </summary>
    private readonly float FADE_TIME = 0.5f;
    private readonly float SHOW_TIME = 2.0f;
    private readonly float MOVE_DISTANCE = 20.0f;

    /// <summary>
    /// Per-team progress of the current bob phase, from 0 to 1.
    /// </summary>
    private float[] moveAniTime = new float[2];
    /// <summary>
    /// Per-team pause before the next upward move.
    /// </summary>
    private float[] moveAniInterval = new float[2];
    private enum AnimationState
    {
        UP,
        DOWN,
        NONE,
    }

    /// <summary>
    /// Per-team bob phase. It holds the default UP until FadeIn sets DOWN.
    /// </summary>
    private AnimationState[] animationState = new AnimationState[2];
    private float[] arrowDefLocalPos = new float[2];

    /// <summary>
    /// Per-team guard so the fade-out runs once, whether called directly or by _AutoFadeOut. Only
    /// Init clears it.
    /// </summary>
    private bool[] isFadeOut = new bool[2];

    /**
    * 初期化を行う
    */
    public void Init()
    {
        for (int i = 0; i < helpAnchor.Length; ++i)
        {
            helpAnchor[i].SetActive(false);
            // The arrow is raised by MOVE_DISTANCE and that height recorded as its rest. Bobbing
            // down by MOVE_DISTANCE therefore returns it to its scene position.
            helpArrow[i].transform.AddLocalPositionY(MOVE_DISTANCE);
            arrowDefLocalPos[i] = helpArrow[i].transform.localPosition.y;
            // Text and arrow start transparent so FadeIn's tweens go from clear to white.
            helpText[i].ColorA = 0.0f;
            helpArrow[i].ColorA = 0.0f;
            moveAniTime[i] = 0.0f;

            if(CAC.MCM.IsPlayer(i))
            {
                FadeIn(i, 0.5f);
            }

            isFadeOut[i] = false;
        }
    }

    /* 更新処理 */
    private void Update()
    {
        MoveAnimation();
    }

    /**
    * 移動アニメーション
    */
    private void MoveAnimation()
    {
        for(int i = 0; i < animationState.Length; ++i)
        {
            if(moveAniInterval[i] > 0.0f)
            {
                moveAniInterval[i] -= Time.deltaTime;
                return;
            }

            switch (animationState[i])
            {
                case AnimationState.UP:
                    // Eases up from MOVE_DISTANCE below rest back to rest, an offset of 20 at t 0
                    // and 0 at t 1. t grows by deltaTime/0.5, so the rise takes about 0.5 s.
                    helpArrow[i].transform.SetLocalPositionY(arrowDefLocalPos[i] - (MOVE_DISTANCE * (1.0f - iTween.easeOutExpo(0.0f, 1.0f, moveAniTime[i]))));
                    if (moveAniTime[i] >= 1.0f)
                    {
                        moveAniTime[i] = 0.0f;
                        helpArrow[i].transform.SetLocalPositionY(arrowDefLocalPos[i]);
                        animationState[i] = AnimationState.DOWN;
                    }

                    moveAniTime[i] += Time.deltaTime / 0.5f;

                    break;

                case AnimationState.DOWN:
                    // Moves linearly down from rest. At the bottom it switches to UP and waits 0.2
                    // s.
                    helpArrow[i].transform.SetLocalPositionY(arrowDefLocalPos[i] - (MOVE_DISTANCE * moveAniTime[i]));
                    if(moveAniTime[i] >= 1.0f)
                    {
                        moveAniTime[i] = 0.0f;
                        helpArrow[i].transform.SetLocalPositionY(arrowDefLocalPos[i] - MOVE_DISTANCE);
                        animationState[i] = AnimationState.UP;
                        moveAniInterval[i] = 0.2f;
                    }

                    moveAniTime[i] += Time.deltaTime / 0.5f;

                    moveAniTime[i] += Time.deltaTime / 1.0f;

                    break;
            }
        }
    }

    public void FadeIn(int _teamNo, float _delay = 0.0f)
    {
        StartCoroutine(_FadeIn(_teamNo, _delay));
    }

    public IEnumerator _FadeIn(int _teamNo, float _delay)
    {
        yield return new WaitForSeconds(_delay);

        // The anchor is activated before the tweens so that they animate a visible object.
        helpAnchor[_teamNo].SetActive(true);

        iTween.ColorTo(helpText[_teamNo].gameObject, iTween.Hash(
            iTween.PARAM_LIST.COLOR, ColorPalet.white,
            iTween.PARAM_LIST.TIME, FADE_TIME
            ));
        iTween.ColorTo(helpArrow[_teamNo].gameObject, iTween.Hash(
            iTween.PARAM_LIST.COLOR, ColorPalet.white,
            iTween.PARAM_LIST.TIME, FADE_TIME
            ));

        // Bobbing begins with a downward move from rest.
        animationState[_teamNo] = AnimationState.DOWN;

        // Fade plus show time, 0.5 + 2.0 = 2.5 s after this fade-in starts.
        StartCoroutine(_AutoFadeOut(_teamNo, FADE_TIME + SHOW_TIME));
    }

    private IEnumerator _AutoFadeOut(int _teamNo, float _delay)
    {
        yield return new WaitForSeconds(_delay);

        FadeOut(_teamNo);
    }

    public void FadeOut(int _teamNo)
    {
        if(isFadeOut[_teamNo])
        {
            return;
        }

        isFadeOut[_teamNo] = true;

        var col = ColorPalet.white;
        col.a = 0.0f;
        iTween.ColorTo(helpText[_teamNo].gameObject, iTween.Hash(
            iTween.PARAM_LIST.COLOR, col,
            iTween.PARAM_LIST.TIME, FADE_TIME
            ));
        iTween.ColorTo(helpArrow[_teamNo].gameObject, iTween.Hash(
            iTween.PARAM_LIST.COLOR, col,
            iTween.PARAM_LIST.TIME, FADE_TIME
            ));

        // Deactivates the anchor once the 0.5 s fade-out tween has had time to finish.
        StartCoroutine(_Hide(_teamNo, FADE_TIME));
    }

    private IEnumerator _Hide(int _teamNo, float _delay)
    {
        yield return new WaitForSeconds(_delay);

        helpAnchor[_teamNo].SetActive(false);
    }
}
