/*
 * Fills in and shows the result panel after the mini game. ShowResult reads the floored score from
 * MiniGameManager, writes it to the score text, passes it to GameSaveData.AddHavePoint and shows
 * GameSaveData.GetHavePoint. It then picks a face, a spoken line and a voice clip by score band,
 * playing the win effect from 700 up, shows the character at the anchor and activates the panel.
 * Enabling the object hides the panel, and disabling it hides the character's word.
 */
using UnityEngine;

/// <summary>
/// ミニゲーム結果表示
/// </summary>
public class MiniGameResult : MonoBehaviour
{
    #region result
    /// <summary>
    /// 結果画面
    /// </summary>
    [SerializeField, Header("リザルトオブジェクト")]
    private GameObject resultObj = null;
    /// <summary>
    /// スコアテキスト
    /// </summary>
    [SerializeField, Header("スコアテキスト")]
    private TMPro.TextMeshPro scoreText = null;
    /// <summary>
    /// キャラクターアンカー
    /// </summary>
    [SerializeField, Header("キャラアンカー")]
    private Transform charaAnchor = null;
    /// <summary>
    /// 所持ポイント
    /// </summary>
    [SerializeField, Header("所持ポイントテキスト")]
    private TMPro.TextMeshPro pointText = null;
    /// <summary>
    /// ミニゲームマネージャー
    /// </summary>
    [SerializeField, Header("MiniGameManager")]
    private MiniGameManager miniGameManager = null;

    //----紙吹雪とクラッカー
    /// <summary>
    /// 紙吹雪
    /// </summary>
    [SerializeField, Header("紙吹雪エフェクト")]
    private ParticleSystem confettiEffect = null;
    /// <summary>
    /// クラッカー
    /// </summary>
    [SerializeField, Header("クラッカーエフェクト")]
    private ParticleSystem crackerEffect = null;

    #endregion



    /// <summary>
    /// 勝った時の発言
    /// </summary>
    string[] wordList_0 = { "上手くいったぜ！", "絶好調！", "余裕だな！", "よっしゃあ！", "すごいな！",  "こんなもんかな", "よし！", "いい感じ" };
    /// <summary>
    /// 負けた時の発言
    /// </summary>
    string[] wordList_1 = { "ドンマイ！", "意外と難しいな", "悔しい…", "ミスったな…", "次頑張ろう" };


    /// <summary>
    /// 初期化
    /// </summary>
    void Start()
    {
        // Unity calls OnEnable before Start, so on first activation the panel is hidden twice, and
        // each later re-enable hides it again.
        HideResult();
    }

    /// <summary>
    /// 結果の表示
    /// </summary>
    public void ShowResult()
    {
        //　獲得ポイントの表示 
        scoreText.text = "<color=#FFE648>" + miniGameManager.GetTotalPoint() + "<size=750>P</color> 獲得!";

        //　ポイントの取得
        GameSaveData.AddHavePoint(miniGameManager.GetTotalPoint(), true);

        //　ポイントの取得の表示
        pointText.text = GameSaveData.GetHavePoint() + " P";


        // Serves both as the index into a word list and as the selector of each switch, which
        // plays the clip with the same suffix, so each list's order must match its voice clips.
        int number = 0;     //　表情の時の発言を抜き取りで使うのに使う値
        // NORMAL is the default; the chain below replaces it by band on the floored score: up to
        // 249, 250–399, 400–599, 600–699, 700–899, then 900 or more. Each branch calls
        // GetTotalPoint again and gets the same value, since the floor is already stored.
        CharacterManager.FaceType faceType = CharacterManager.FaceType.NORMAL;
        //　スコアによるキャラクターの表現
        //データの構造上ifにしかなりませんでした
        if (miniGameManager.GetTotalPoint() <= 249)
        {
            faceType = CharacterManager.FaceType.SP_3;
            // Random.Range with ints excludes the upper bound, so this picks index 1 to 4 of the
            // five losing lines.
            number = Random.Range(1, wordList_1.Length);
            SingletonCustom<CharacterManager>.Instance.ShowWord(wordList_1[number]);

            switch (number)
            {
                case 1:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.BAD_1);
                    break;

                case 2:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.BAD_2);
                    break;

                case 3:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.BAD_3);
                    break;

                case 4:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.BAD_4);
                    break;
            }

        }
        else if (miniGameManager.GetTotalPoint() <= 399)
        {
            faceType = CharacterManager.FaceType.SP_2;
            // Here any of the five losing lines, 0 to 4, can be picked.
            number = Random.Range(0, wordList_1.Length);
            SingletonCustom<CharacterManager>.Instance.ShowWord(wordList_1[number]);

            switch (number)
            {
                case 0:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.BAD_0);
                    break;

                case 1:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.BAD_1);
                    break;

                case 2:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.BAD_2);
                    break;

                case 3:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.BAD_3);
                    break;

                case 4:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.BAD_4);
                    break;
            }


        }
        else if (miniGameManager.GetTotalPoint() <= 599)
        {
            // This band uses one fixed line and the NORMAL_0 clip, with no roll.
            faceType = CharacterManager.FaceType.NORMAL;
            SingletonCustom<CharacterManager>.Instance.ShowWord("まぁまぁだな");

            SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.NORMAL_0);

        }
        else if (miniGameManager.GetTotalPoint() <= 699)
        {
            faceType = CharacterManager.FaceType.SP_0;
            // Picks index 3 to 7 of the eight winning lines.
            number = Random.Range(3, wordList_0.Length);
            SingletonCustom<CharacterManager>.Instance.ShowWord(wordList_0[number]);

            switch (number)
            {
                case 3:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_3);
                    break;

                case 4:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_4);
                    break;

                case 5:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_5);
                    break;

                case 6:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_6);
                    break;

                case 7:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_7);
                    break;

            }
        }
        else if (miniGameManager.GetTotalPoint() <= 899)
        {
            faceType = CharacterManager.FaceType.SP_1;
            // Picks index 2 to 7; this band and the top one also play the win effect.
            number = Random.Range(2, wordList_0.Length);
            SingletonCustom<CharacterManager>.Instance.ShowWord(wordList_0[number]);

            switch (number)
            {
                case 2:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_2);
                    break;

                case 3:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_3);
                    break;

                case 4:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_4);
                    break;

                case 5:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_5);
                    break;

                case 6:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_6);
                    break;

                case 7:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_7);
                    break;

            }

            PlayWinEffect();
        }
        else
        {
            faceType = CharacterManager.FaceType.SP_1;
            // Only the first three winning lines, 0 to 2, for scores of 900 and above.
            number = Random.Range(0, 3);
            SingletonCustom<CharacterManager>.Instance.ShowWord(wordList_0[number]);

            switch (number)
            {
                case 0:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_0);
                    break;

                case 1:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_1);
                    break;

                case 2:
                    SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_BOY_INDEX.GOOD_2);
                    break;
            }

            PlayWinEffect();
        }


        //　キャラクターの表示
        SingletonCustom<CharacterManager>.Instance.Show(1, charaAnchor.position, faceType, 1.1f);

        //　結果の表示
        resultObj.SetActive(true);
    }

    /// <summary>
    /// 勝った時のエフェクト
    /// </summary>
    public void PlayWinEffect()
    {
        confettiEffect.Play();
        crackerEffect.Play();

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CRACKER);
        // Plays the cracker sound a second time, this call with extra arguments to SePlay.
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CRACKER, false, 0f, 1f, 1f, 0.425f);

    }

    /// <summary>
    /// 停止
    /// </summary>
    public void StopWinEffect()
    {
        confettiEffect.Stop();
        crackerEffect.Stop();
    }

    /// <summary>
    /// 結果の非表示
    /// </summary>
    public void HideResult()
    {
        resultObj.SetActive(false);
    }


    /// <summary>
    /// タイトルボタンによる遷移
    /// </summary>
    public void ClickTitleButton()
    {
        // Does nothing while a fade is in progress; otherwise asks for the title scene with a
        // fade-out and plays the button sound.
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg()) return;

        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT, false);

        //　SE
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    //-----------
    private void OnEnable()
    {
        Start();
    }

    /// <summary>
    /// 発言の非表示
    /// </summary>
    private void OnDisable()
    {

        // Hides the word that ShowResult displayed through CharacterManager.
        SingletonCustom<CharacterManager>.Instance.HideWord();
    }
}
