/*
 * Runs a three-stage tutorial for a swimming game: diving, then swimming, then a closing talk,
 * with each tap advancing one line of dialogue. TutorialTextData holds the caption and dialogue
 * strings. TutorialManager keeps the current stage in a delegate and the current line in
 * tutorialIdx. Each stage method shows the character and one line and returns true while lines
 * remain. When a stage returns false, CheckFinishTutorial hides the overlay and either ends the
 * tutorial or switches to hands-on practice. CallNextTutorial then uses the IsWaitDiving and
 * IsWaitSwim flags to pick the next stage. Init must run first, because it records the caption's
 * resting height and arms the first stage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TMPro;
/// <summary>
/// Static text tables for the tutorial. themeDesc entries 0 to 3 feed the caption, and each
/// arrayText array is read by one stage method using tutorialIdx. Because the stage methods key
/// faces, animations and voices to fixed indices, inserting or removing an entry shifts every later
/// cue.
/// </summary>
public class TutorialTextData
{
    //お題
    public static readonly string[] themeDesc = new string[]
    {
        "チュートリアルへようこそ！",
        "潜水してみよう！",
        "泳いでみよう！",
        "お疲れ様でした！",
    }; 

    /// <summary>
    /// Read by Diving. It has 8 entries: Init shows entry 0, and taps show entries 1 to 7.
    /// </summary>
    public static readonly string[] arrayText_0 =
        new string[]
        {
            "チュートリアルへ\nようこそ！",
            "今から\n基本的な遊び方を\n説明するね！",
            "まずは\n潜水してみよう！",
            "潜水は飛び込み後や\nターン後にするよ！",
            "潜水中は\nボタンが出てくるから",
            "連打の文字が出たら\nボタンをタップしよう！",
            "たくさん押すと\nそれだけ早く泳げるから\n頑張っていっぱい\n押そう！",
            "それじゃあ、実際に\n潜水してみよう！",
        };

    /// <summary>
    /// Read by Swim. It has 11 entries, indices 0 to 10, and entry 0 is shown without a tap when
    /// the stage is entered.
    /// </summary>
    public static readonly string[] arrayText_1 =
        new string[]
        {
            "うん、いい感じ！",
            "次は泳ぐ方法を\n説明するね！",
            "ここが\nPerfectゾーンだよ！",
            "バーが動いているから\nPerfectゾーンにきたら\nタイミングよくタップ！",
            "上手くタップできると\nキャラが加速するよ！",
            "バーがPerfectゾーンの\n真ん中に近ければ\n近いほど、より早く\n加速するよ！",
            "次に\nここがGoodゾーンだよ！",
            "ここでタップすると\nスタミナが減るから\n気を付けて！",
            "最後に\nここがBadゾーンだよ！",
            "ここでタップしたり\nタップに失敗すると\nスタミナが大きく減って\n減速もしちゃうから\n気を付けて！",
            "それじゃあ、実際に\n最後まで泳いでみよう！",
        };

    /// <summary>
    /// Read by Complete. It has 4 entries, and running past the last one ends the tutorial.
    /// </summary>
    public static readonly string[] arrayText_2 =
        new string[]
        {
            "ばっちり！",
            "これで基本操作の\n説明は終わりだよ",
            "他の操作やルールは\nヘルプで確認してね！",
            "お疲れ様！\n本番も頑張って！",
        };
}

//====================================================
/// <summary>
/// GARLARIA.チュートリアル用管理クラス
/// </summary>
//====================================================
public class TutorialManager : SingletonCustom<TutorialManager>
{
    /// <summary>
    /// One stage step. It returns true when it has shown a line, and false once the stage's text
    /// array is used up.
    /// </summary>
    private delegate bool TutorialMethod();

    [SerializeField, Header("操作アニメ")]
    private TutorialAnimation animation = null;

    [SerializeField, Header("指カーソル")]
    private tk2dSprite spCursor = null;

    [SerializeField, Header("キャラアンカー")]
    private GameObject charaAnchor = null;

    [SerializeField, Header("チュートリアル用タッチブロック")]
    private GameObject tutorialTouchBlock = null;

    [SerializeField, Header("チュートリアル用フェード")]
    private GameObject tutorialFade = null;

    /// <summary>
    /// Index into the current stage's text array. CheckFinishTutorial increments it after each true
    /// step and resets it to 0 when a stage ends.
    /// </summary>
    private int                 tutorialIdx;
    private Coroutine           resetActionCoroutine;
    /// <summary>
    /// The current stage (Diving, Swim or Complete), invoked by CheckFinishTutorial on every
    /// accepted tap.
    /// </summary>
    private TutorialMethod      tutorialMethod;
    /// <summary>
    /// True while the player is in hands-on practice. CheckActionReset acts only while this is set,
    /// and CallNextTutorial clears it.
    /// </summary>
    private bool                isPractice;
    /// <summary>
    /// Tap cooldown in seconds. Update decreases it every frame, and ClickTutorial ignores taps
    /// while it is above zero.
    /// </summary>
    private float               touchInterval;
    private bool                IsShowVirtualStickBuf;

    /// <summary>
    /// Set when diving practice begins. _CallNextTutorial reads it to move to Swim, and
    /// CheckActionReset reads it to reload the scene.
    /// </summary>
    public bool IsWaitDiving { get; set; }
    public bool IsDivingTouch { get; set; }
    /// <summary>
    /// Set when the Swim text runs out. _CallNextTutorial reads it to move to Complete.
    /// </summary>
    public bool IsWaitSwim { get; set; }
    /// <summary>
    /// True while stage dialogue is playing, and set back to false by InitSwim when swim practice
    /// starts.
    /// </summary>
    public bool IsWaitPlay { get; set; }

    //==========================================
    /// <summary>
    /// 初期化
    /// </summary>
    //==========================================
    public void Init()
    {
        // Fixes both teams and the area before the tutorial game is activated, so the tutorial
        // never depends on the player's earlier choices.
        SchoolData.SetSelectSchoolNo(SchoolData.TeamID.A,
                                     (int)SchoolData.TEAM_A.TOKUDAI,
                                     true);
        SchoolData.SetSelectSchoolNo(SchoolData.TeamID.B,
                                     (int)SchoolData.TEAM_B.HIGASHIOO,
                                     true);
        GameSaveData.SetSelectArea(0, GameSaveData.MainGameMode.MAX, true);
        CAC.MGM.TutorialGameActive();

        // Records the caption's resting local Y for HideThemeDesc to slide back to. This must
        // happen before any ShowThemeDesc moves the caption to Y 0.
        themeLocalYDef = themeDescBack.transform.localPosition.y;
        // タイトルからチュートリアルの場合の挙動
        if (SceneManager.Instance.CheckPrevScene(SceneManager.SceneType.TUTORIAL))
        {
            // Taken when the previous scene was the tutorial itself, as after CheckActionReset
            // reloads it. The intro talk is skipped, the diving caption appears at once with zero
            // delay and zero move time, and diving practice starts straight away.
            ShowThemeDesc(TutorialTextData.themeDesc[1], 0f, 0f);
            InitDiving();
            IsWaitDiving = true;
            isPractice = true;

            // Reset so that the Swim stage, reached through _CallNextTutorial, starts from its
            // first line.
            tutorialIdx = 0;
            return;
        }
        else
        {
            WaitAfterExec(
                        1.0f,
                        () =>
                        {
                            // お題出す
                            ShowThemeDesc(TutorialTextData.themeDesc[0]);
                            tutorialFade.SetActive(true);
                            // キャラ出す
                            CharacterManager.Instance.Show(0,
                                charaAnchor.transform.position,
                                CharacterManager.FaceType.SP_1,
                                1.0f,
                                true,
                                0.5f);
                            CharacterManager.Instance.ShowWord(TutorialTextData.arrayText_0[tutorialIdx],
                            0.5f);
                            tutorialIdx++;
                            tutorialMethod = Diving;
                        }
                        );
        }
    }

    //==========================================
    // 更新
    //==========================================
    public void Update()
    {
        // The value may keep falling below zero. Only whether it is positive matters.
        touchInterval -= Time.deltaTime;
    }

    //==========================================
    /// <summary>
    /// チュートリアルでは学校切り替え無し
    /// </summary>
    //==========================================
    public void ChangeUniform()
    {

    }

    //==========================================
    /// <summary>
    /// タップ時の処理
    /// </summary>
    //==========================================
    public void ClickTutorial()
    {
        // The call that _CallNextTutorial makes runs before that method sets touchInterval to 0.5,
        // so the cooldown blocks only the player's taps that come after it.
        if (touchInterval > 0f)
        {
            return;
        }

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        // Returns true only when the Complete stage runs out of lines. Every other case stays in
        // the tutorial scene.
        if (CheckFinishTutorial())
        {
            // Saves the tutorial as finished before hiding everything and going to the title.
            GameSaveData.SetTutorial(true);
            tutorialTouchBlock.SetActive(false);
            tutorialFade.SetActive(false);
            // キャラ隠す
            CharacterManager.Instance.Hide();
            CharacterManager.Instance.HideWord();
            // シーン切り替え
            SceneManager.Instance.NextScene(SceneManager.SceneType.TITLE,
                                            LoadingManager.FADE_TYPE.OUT);
        }
    }

    //============================================
    /// <summary>
    /// セリフ次へ, 次のメソッド設定
    /// 次のメソッドがnullの時は終了
    /// </summary>
    //============================================
    private bool CheckFinishTutorial()
    {
        // Runs the current stage. A true result means a line was shown, so the index moves on for
        // the next tap. For example, Diving at index 7 shows its last line and returns true, and
        // the index becomes 8. The next tap finds 8 equal to the length 8 and takes the else
        // branch.
        if (tutorialMethod())
        {
            tutorialIdx++;
            return false;
        }
        else
        {
            // Stage finished: the tap block, the fade, the animations and the character are all
            // hidden before practice or the scene change.
            tutorialTouchBlock.SetActive(false);
            tutorialFade.SetActive(false);
            animation.Hide(TutorialAnimation.Type.MAX);
            // キャラ隠す
            CharacterManager.Instance.Hide();
            CharacterManager.Instance.HideWord();

            // 初期化
            tutorialIdx = 0;
            // Only the end of Complete finishes the tutorial. After Diving or Swim the game enters
            // practice, and tutorialMethod still points at the finished stage until
            // _CallNextTutorial replaces it.
            if (tutorialMethod == Complete)
                return true;
            isPractice = true;
        }

        return false;
    }

    //============================================
    /// <summary>
    /// 潜水チュートリアル
    /// </summary>
    //============================================
    private bool Diving()
    {
        // テキスト送り
        if (tutorialIdx < TutorialTextData.arrayText_0.Length)
        {
            switch (tutorialIdx)
            {
                case 6:
                    CharacterManager.Instance.Show(0,
                        charaAnchor.transform.position,
                        CharacterManager.FaceType.SP_0,
                        1.0f,
                        false,
                        0.5f);
                    CharacterManager.Instance.HideEffect();
                    break;
                case 7:
                    CharacterManager.Instance.Show(0,
                        charaAnchor.transform.position,
                        CharacterManager.FaceType.SP_1,
                        1.0f,
                        false,
                        0.5f);
                    break;
                default:
                    CharacterManager.Instance.Show(0,
                        charaAnchor.transform.position,
                        CharacterManager.FaceType.NORMAL,
                        1.0f,
                        false,
                        0.5f);
                    break;
            }

            CharacterManager.Instance.ShowWord(TutorialTextData.arrayText_0[tutorialIdx], 0f);
            switch (tutorialIdx)
            {
                case 4:
                    // 演出
                    animation.Play(TutorialAnimation.Type.SHOW_DIVE_BUTTON);
                    animation.Play(TutorialAnimation.Type.ARROW_MOVE);
                    break;
                case 5:
                    // 演出
                    animation.HideArrow();
                    animation.Play(TutorialAnimation.Type.SHOW_DIVE_TEXT);
                    animation.Play(TutorialAnimation.Type.PUSH_FINGER, 0, 2f);
                    break;
                default:
                    break;
            }

            switch (tutorialIdx)
            {
                case 1:
                    SingletonCustom<AudioManager>.instance.VoiceStop(
                                            AudioManager.VOICE_GIRL_INDEX.MAX_NUM);
                    SingletonCustom<AudioManager>.instance.VoicePlay(
                                AudioManager.VOICE_GIRL_INDEX.TUTORIAL_9);
                    break;

                case 7:
                    SingletonCustom<AudioManager>.instance.VoiceStop(
                                            AudioManager.VOICE_GIRL_INDEX.MAX_NUM);
                    SingletonCustom<AudioManager>.instance.VoicePlay(
                                AudioManager.VOICE_GIRL_INDEX.TUTORIAL_8);
                    break;

                default:
                    break;
            }

            if (tutorialIdx == 2)
            {
                ShowThemeDesc(TutorialTextData.themeDesc[1], HideThemeDesc());
            }
            return true;
        }

        // 終了処理
        InitDiving();
        // Once all lines have been shown, diving practice starts, and this flag tells
        // _CallNextTutorial that Swim comes next.
        IsWaitDiving = true;
        return false;
    }

    //==========================================
    /// <summary>
    /// 潜水初期化
    /// </summary>
    //==========================================
    private void InitDiving(bool _reset = false)
    {
        // Clears the dive tap flag before DiveStart and StartTutorial begin the practice dive.
        IsDivingTouch = false;
        CAC.MGM.DiveStart();
        CAC.MCM.StartTutorial();
    }

    //==========================================
    /// <summary>
    /// 泳ぐチュートリアル
    /// </summary>
    //==========================================
    private bool Swim()
    {
        // テキスト送り
        if (tutorialIdx < TutorialTextData.arrayText_1.Length)
        {
            switch (tutorialIdx)
            {
                case 5:
                    CharacterManager.Instance.Show(0,
                        charaAnchor.transform.position,
                        CharacterManager.FaceType.SP_0,
                        1.0f,
                        false,
                        0.5f);
                    CharacterManager.Instance.HideEffect();
                    break;
                case 0:
                case 10:
                    CharacterManager.Instance.Show(0,
                        charaAnchor.transform.position,
                        CharacterManager.FaceType.SP_1,
                        1.0f,
                        false,
                        0.5f);
                    break;
                default:
                    CharacterManager.Instance.Show(0,
                        charaAnchor.transform.position,
                        CharacterManager.FaceType.NORMAL,
                        1.0f,
                        false,
                        0.5f);
                    break;
            }

            CharacterManager.Instance.ShowWord(TutorialTextData.arrayText_1[tutorialIdx], 0f);
            switch (tutorialIdx)
            {
                case 1:
                    // ゲージ画像表示
                    animation.Play(TutorialAnimation.Type.SHOW_GAUGE);
                    break;
                case 2:
                    // Perfectテキスト表示
                    animation.Play(TutorialAnimation.Type.SHOW_GAUGE_ZONE_ARROW, 0);
                    break;
                case 3:
                    // ゲージ移動
                    animation.Hide(TutorialAnimation.Type.SHOW_GAUGE_ZONE_ARROW);
                    animation.Play(TutorialAnimation.Type.MOVE_BAR);
                    break;

                case 6:
                    // Perfectテキスト表示を隠して、Good表示
                    animation.Hide(TutorialAnimation.Type.MOVE_BAR);
                    animation.Play(TutorialAnimation.Type.SHOW_GAUGE_ZONE_ARROW, 1);
                    break;

                case 8:
                    // Good表示を隠して、Bad表示
                    animation.Hide(TutorialAnimation.Type.SHOW_GAUGE_ZONE_ARROW);
                    animation.Play(TutorialAnimation.Type.SHOW_GAUGE_ZONE_ARROW, 2);
                    break;
                case 10:
                    // Bad表示を隠す
                    animation.Hide(TutorialAnimation.Type.SHOW_GAUGE_ZONE_ARROW);
                    break;
            }

            switch (tutorialIdx)
            {
                case 0:
                    SingletonCustom<AudioManager>.instance.VoiceStop(
                                AudioManager.VOICE_GIRL_INDEX.MAX_NUM);
                    SingletonCustom<AudioManager>.instance.VoicePlay(
                                AudioManager.VOICE_GIRL_INDEX.TUTORIAL_2);
                    break;

                case 1:
                    SingletonCustom<AudioManager>.instance.VoiceStop(
                                AudioManager.VOICE_GIRL_INDEX.MAX_NUM);
                    SingletonCustom<AudioManager>.instance.VoicePlay(
                                AudioManager.VOICE_GIRL_INDEX.TUTORIAL_9);
                    break;

                case 10:
                    SingletonCustom<AudioManager>.instance.VoiceStop(
                                            AudioManager.VOICE_GIRL_INDEX.MAX_NUM);
                    SingletonCustom<AudioManager>.instance.VoicePlay(
                                AudioManager.VOICE_GIRL_INDEX.TUTORIAL_8);
                    break;

                default:
                    break;
            }

            if (tutorialIdx == 1)
            {
                ShowThemeDesc(TutorialTextData.themeDesc[2], HideThemeDesc());
            }
            return true;
        }

        // The flag is set before practice starts, so a later CallNextTutorial moves on to
        // Complete.
        IsWaitSwim = true;
        // 終了処理
        InitSwim();

        return false;
    }

    //==========================================
    /// <summary>
    /// 泳ぐ初期化
    /// </summary>
    //==========================================
    private void InitSwim()
    {
        // ゲーム始める
        CAC.MCM.GetControlChara(0).LimitMinSpeed();
        CAC.MCM.GetControlChara(0).PlayAni.SetCharaPlayAnimSwim(-1);
        // Marks the end of the stage dialogue, now that the character is swimming under player
        // control.
        IsWaitPlay = false;
    }

    //============================================
    /// <summary>
    /// 説明終了
    /// </summary>
    //============================================
    private bool Complete()
    {
        // テキスト送り
        if (tutorialIdx<TutorialTextData.arrayText_2.Length)
        {
            switch (tutorialIdx)
            {
                case 2:
                    CharacterManager.Instance.Show(0,
                        charaAnchor.transform.position,
                        CharacterManager.FaceType.SP_0,
                        1.0f,
                        false,
                        0.5f);
                    CharacterManager.Instance.HideEffect();
                    break;
                case 0:
                case 3:
                    CharacterManager.Instance.Show(0,
                        charaAnchor.transform.position,
                        CharacterManager.FaceType.SP_1,
                        1.0f,
                        false,
                        0.5f);
                    break;
                default:
                    CharacterManager.Instance.Show(0,
                        charaAnchor.transform.position,
                        CharacterManager.FaceType.NORMAL,
                        1.0f,
                        false,
                        0.5f);
                    break;
            }

            CharacterManager.Instance.ShowWord(TutorialTextData.arrayText_2[tutorialIdx], 0f);

            // Voices play on the first and last closing lines only.
            switch (tutorialIdx)
            {
                case 0:
                    SingletonCustom<AudioManager>.instance.VoiceStop(
                                AudioManager.VOICE_GIRL_INDEX.MAX_NUM);
                    SingletonCustom<AudioManager>.instance.VoicePlay(
                                AudioManager.VOICE_GIRL_INDEX.TUTORIAL_3);
                    break;

                case 3:
                    SingletonCustom<AudioManager>.instance.VoiceStop(
                                AudioManager.VOICE_GIRL_INDEX.MAX_NUM);
                    SingletonCustom<AudioManager>.instance.VoicePlay(
                                AudioManager.VOICE_GIRL_INDEX.TUTORIAL_7);
                    break;

                default:
                    break;
            }

            if (tutorialIdx == 1)
            {
                ShowThemeDesc(TutorialTextData.themeDesc[3], HideThemeDesc());
            }
            return true;
        }

        // 終了
        return false;
    }

    //==========================================
    /// <summary>
    ///  次のチュートリアル
    /// </summary>
    //==========================================
    public void CallNextTutorial(float _delay = 0f)
    {
        // Pauses the tutorial game and leaves practice mode at once, so that CheckActionReset does
        // nothing during the delay, and then runs the stage change after _delay seconds.
        CAC.MGM.TutorialGameActive(false);
        isPractice = false;

        StartCoroutine(_CallNextTutorial(_delay));
    }

    //==========================================
    /// <summary>
    ///  次のチュートリアル
    /// </summary>
    //==========================================
    private IEnumerator _CallNextTutorial(float _delay = 0f)
    {
        yield return new WaitForSeconds(_delay);

        // Diving practice is over. The character stops, the streamline pose is set and the fade is
        // shown. ClickTutorial then runs Swim with tutorialIdx 0, so arrayText_1[0] appears
        // without a tap, and the 0.5 s cooldown swallows taps that land straight after.
        if (IsWaitDiving)
        {
            tutorialMethod = Swim;
            IsWaitDiving = false;
            // 暗転
            tutorialFade.SetActive(true);
            CAC.MCM.GetControlChara(0).CharaStop();
            CAC.MCM.GetControlChara(0).PlayAni.SetCharaPlayAnimStreamline(true);
            IsWaitPlay = true;
            tutorialMethod = Swim;
            ClickTutorial();
            touchInterval = 0.5f;
            Debug.Log("IsWaitDiving");
        }
        else if (IsWaitSwim)
        {
            // Swim practice is over. The first timing gauge is hidden, Complete becomes the stage,
            // and its first line is shown at once through ClickTutorial.
            CAC.MCM.GetTimingGauge()[0].gameObject.SetActive(false);
            IsWaitSwim = false;
            IsWaitPlay = true;
            tutorialMethod = Complete;
            tutorialFade.SetActive(true);
            ClickTutorial();
            Debug.Log("IsWaitSwim");
        }
    }

    //============================================
    /// <summary>
    ///  チュートリアル外でのスマホアクション
    /// </summary>
    //============================================
    public void CheckActionReset(float _delay = 0.0f)
    {
        // Does nothing outside practice.
        if (!isPractice)
        {
            return;
        }

        // During diving practice the tutorial scene is reloaded, and Init then takes its
        // previous-scene branch, skipping the talk and returning straight to the dive.
        if (IsWaitDiving)
        {
            SceneManager.Instance.NextScene(SceneManager.SceneType.TUTORIAL,
                            LoadingManager.FADE_TYPE.OUT);
        }
    }

    //============================================
    private IEnumerator _CheckActionReset(float _delay)
    {
        // Waits _delay seconds, pauses the game, calls GameUiManager.Fade(1f, 0.5f) and waits 1 s.
        // It then reloads the tutorial scene if diving practice is still on, and clears
        // resetActionCoroutine.
        yield return new WaitForSeconds(_delay);

        CAC.MGM.TutorialGameActive(false);

        GameUiManager.Instance.Fade(1f, 0.5f);

        yield return new WaitForSeconds(1f);

        // リセット
        if (IsWaitDiving)
        {
            SceneManager.Instance.NextScene(SceneManager.SceneType.TUTORIAL,
                            LoadingManager.FADE_TYPE.OUT);
        }


        resetActionCoroutine = null;
    }

    //==========================================
    /// <summary>
    /// お題表示
    /// </summary>
    //==========================================
    private float themeMoveTime = 1.25f;

    /// <summary>
    /// Caption background. Its width is recalculated from the text each time a caption is shown.
    /// </summary>
    [SerializeField, Header("お題表示下地")]
    tk2dSlicedController themeDescBack;

    [SerializeField, Header("お題説明テキスト")]
    TextMeshPro themeDescText;

    /// <summary>
    /// Resting local Y of the caption, recorded by Init and used as the target by HideThemeDesc.
    /// </summary>
    private float themeLocalYDef;

    //==============================
    /// <summary>
    /// お題表示
    /// </summary>
    /// <param name="_theme">お題</param>
    /// <param name="_delay">遅延</param>
    /// <param name="_time">アニメーション時間</param>
    //==============================
    private void ShowThemeDesc(string _theme,
        float _delay = 0f,
        float _time = -1f)
    {
        // A negative _time selects the default of themeMoveTime, 1.25 s. Init passes 0 to place
        // the caption instantly.
        if (_time < 0f)
        {
            _time = themeMoveTime;
        }
        StartCoroutine(_ShowThemeDesc(_theme, _delay, _time));
    }

    //==============================
    /// <summary>
    /// お題表示処理
    /// </summary>
    /// <param name="_theme">お題</param>
    /// <param name="_delay">遅延</param>
    /// <param name="_time">アニメーション時間</param>
    //==============================
    private IEnumerator _ShowThemeDesc(string _theme,
        float _delay = 0f,
        float _time = -1f)
    {
        // The text is set only after the delay, so the outgoing caption keeps its own text while
        // it slides away.
        yield return new WaitForSeconds(_delay);

        themeDescText.text = _theme;
        Debug.Log("themeDescText.text" + themeDescText.text);
        Debug.Log("themeDescText.preferredWidth" + themeDescText.preferredWidth);
        // Width equals the text's preferred width plus twice the text's local X, which gives an
        // equal margin on both sides. For example, a width of 300 at x = 20 gives 340.
        themeDescBack.DimensionsX =  themeDescText.preferredWidth +
            themeDescText.transform.localPosition.x * 2f;
        // The welcome caption gets a fixed width of 475. The check compares the exact text of
        // themeDesc[0], so editing one string without the other disables this override.
        if (themeDescText.text == "チュートリアルへようこそ！")
        {
            themeDescBack.DimensionsX = 475f;
        }
        // アニメーション
        iTween.MoveTo(
            themeDescBack.gameObject,
            iTween.Hash(
                iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.Y, 0,
                iTween.PARAM_LIST.TIME, _time
                )
            );
    }

    //==============================
    /// <summary>
    /// お題非表示
    /// </summary>
    /// <returns>アニメーション時間</returns>
    //==============================
    private float HideThemeDesc()
    {
        // Slides the caption back to its resting Y linearly, in half the show time. The returned
        // duration is used by the stage methods as the delay before the next caption appears.
        iTween.MoveTo(
            themeDescBack.gameObject,
            iTween.Hash(
                iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.Y, themeLocalYDef,
                iTween.PARAM_LIST.TIME, themeMoveTime * 0.5f,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.linear
                )
            );
        return themeMoveTime * 0.5f;
    }
}
