/*
 * Runs the race HUD. Init fills in the school names and picks which UI anchors are visible for
 * single, multi, network or tournament mode. It also shows the rank badge only in single mode.
 * UpdateMethod then animates that badge whenever the rank from CAC.MCM changes. Both rank routines
 * work only while the badge is active, so its state from Init gates them. The remaining methods
 * write the race info, total time and swim distance, and play the screen fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class GameUiManager : SingletonCustom<GameUiManager>
{
    //ポーズボタン
    [SerializeField, Header("ポーズボタン")]
    private Transform pauseBtn;
    //ポーズボタン(トーナメント用)
    [SerializeField, Header("ポーズボタン(トーナメント用)")]
    private Transform pauseBtnTournament;
    //一人用学校名テキスト
    [SerializeField, Header("一人用学校名テキスト")]
    private TextMeshPro singleSchoolNameText;
    //学校名
    private string[] schoolName = new string[2];
    //学校名テキスト
    [SerializeField, Header("学校名テキスト")]
    private TextMeshPro[] schoolNameText = new TextMeshPro[2];
    //学校名テキスト
    [SerializeField, Header("学校名テキスト")]
    private TextMeshPro[] schoolNameTextNetwork = new TextMeshPro[2];
    //レース情報
    [SerializeField, Header("レース情報")]
    private TextMeshPro[] raceData;
    //UIオブジェクト
    [SerializeField, Header("UIオブジェクト")]
    private Transform uiObject;
    //泳いだ情報
    [SerializeField, Header("泳いだ情報")]
    private SwimData[] swimData = new SwimData[2];
    //トータルタイム
    [SerializeField, Header("トータルタイム")]
    private TextMeshPro[] totalTime;
    //一人用UIオブジェクト
    [SerializeField, Header("一人用UIアンカー")]
    private Transform singleUiAnchor;
    //対戦用UIオブジェクト
    [SerializeField, Header("対戦用UIアンカー")]
    private Transform multiUiAnchor;
    //通信対戦用UIオブジェクト
    [SerializeField, Header("通信対戦用UIアンカー")]
    private Transform networkUiAnchor;
    //フェード
    [SerializeField, Header("フェード")]
    private tk2dSpriteController fade;

    //ゴールカメラ境界線
    [SerializeField, Header("ゴールカメラ境界線")]
    private GameObject goalCameraBorderLine;
    public GameObject GoalCameraBorderLine { get { return goalCameraBorderLine; } }

    //操作UIアンカー
    [SerializeField, Header("操作UIアンカー")]
    private Transform[] timingGaugeAnchor;

    //現在順位
    [SerializeField, Header("現在順位")]
    private tk2dSpriteController nowRank;
    /// <summary>
    /// Last rank put on the badge. Starting at 0 means the first nonzero rank from GetNowRank
    /// starts the swap animation.
    /// </summary>
    private int playerNowRank = 0;
    /// <summary>
    /// Running rank-swap coroutine, kept so that a newer rank change can stop it first.
    /// </summary>
    private Coroutine changeNowRank = null;

    //エフェクトアンカー
    [SerializeField, Header("エフェクトアンカー")]
    private Transform effectAnchor;
    public Transform EffectAnchor { get { return effectAnchor; } }

    /**
    * 初期化を行う
    */
    public void Init()
    {
        SetSchoolName();

        // Multi mode swaps the single anchor for the multi one. It also puts gauge 0 at the mirror
        // of gauge 1's local Y, so gauge 1 at -200 places gauge 0 at 200.
        if (CAC.MGM.IsMulti)
        {
            singleUiAnchor.gameObject.SetActive(false);
            multiUiAnchor.gameObject.SetActive(true);

            if (CAC.MGM.IsMulti)
            {
                timingGaugeAnchor[0].SetLocalPositionY(-timingGaugeAnchor[1].localPosition.y);
            }
        }

        // Network and tournament modes show the network anchor. The tournament pause button is
        // visible only in tournament mode. This check runs after the multi one, so both can apply.
        if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK) ||
            GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT))
        {
            singleUiAnchor.gameObject.SetActive(false);
            networkUiAnchor.gameObject.SetActive(true);
            pauseBtnTournament.gameObject.SetActive(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT));
        }

        swimData[0].ChangeLayout(GameSaveData.GetSelectMainGameMode());

        // Its active state is what UpdateNowRank and ShowNowRank test before doing anything.
        nowRank.gameObject.SetActive(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE));
    }

    /**
    * 更新処理
    */
    public void UpdateMethod()
    {
        UpdateNowRank();
    }

    /**
    * 現在順位を更新する
    */
    private void UpdateNowRank()
    {
        if (nowRank.gameObject.activeSelf)
        {
            // This local hides the badge field, which is why the sprite is reached through
            // this.nowRank below.
            int nowRank = CAC.MCM.GetNowRank(0);
            if(playerNowRank != nowRank)
            {
                playerNowRank = nowRank;
                // A change during a running swap stops the coroutine and any scale tween on the
                // badge, so two swaps never animate it at once.
                if (changeNowRank != null)
                {
                    StopCoroutine(changeNowRank);
                    changeNowRank = null;
                    iTween.Stop(this.nowRank.gameObject);
                }
                changeNowRank = StartCoroutine(_ChangeNowRank());
            }
        }
    }

    /// <summary>
    /// Shrinks the badge to zero over 0.15 s, swaps its texture while it is invisible, then grows
    /// it back over 0.15 s. Rank 3 selects "text_rank_3".
    /// </summary>
    private IEnumerator _ChangeNowRank()
    {
        iTween.ScaleTo(this.nowRank.gameObject, iTween.Hash(
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.X, 0,
            iTween.PARAM_LIST.Y, 0,
            iTween.PARAM_LIST.TIME, 0.15f
        ));

        yield return new WaitForSeconds(0.15f);

        this.nowRank.TextureName = "text_rank_" + playerNowRank;

        iTween.ScaleTo(this.nowRank.gameObject, iTween.Hash(
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.X, 1,
            iTween.PARAM_LIST.Y, 1,
            iTween.PARAM_LIST.TIME, 0.15f
        ));
    }

    public void ShowNowRank()
    {
        if (nowRank.gameObject.activeSelf)
        {
            StartCoroutine(_ShowNowRank());
        }
    }

    /// <summary>
    /// Fades the badge alpha from 0 to 1 over about one second, then ends.
    /// </summary>
    private IEnumerator _ShowNowRank()
    {
        float time = 0;
        do{
            // Clamping at 1 makes the last frame set alpha to exactly 1 and ends the loop.
            time = Mathf.Min(time + Time.deltaTime, 1);
            nowRank.ColorA = time;

            yield return null;
        } while (time < 1.0f);
    }

    /**
    * トータルタイムを表示する
    * @params _time 表示する時間(sec)
    */
    public void SetSchoolSwimTime(float _time)
    {
        // Splits seconds into whole minutes and the rest. For 75.5 that gives 1 and 15.5, shown as
        // "1:15:50" because the point in the two-decimal seconds becomes a colon.
        float _min = (int)(_time / 60);
        float _sec = (_time % 60);

        for (int i = 0; i < totalTime.Length; ++i)
        {
            totalTime[i].text = _min.ToString() + ":" + _sec.ToString("00.00").Replace('.', ':') ;
        }
    }

    /**
    * チームの泳いだ距離を表示する
    * @params _teamNo チーム番号
    * @params _distance 泳いだ距離
    */
    public void SetSwimDistance(int _teamNo, float _distance)
    {
        // _teamNo indexes swimData directly, so it must be a valid index.
        swimData[_teamNo].SetSwimDistance(_distance);
    }

    /**
    * チームのトータルのスコアを取得する
    * @params _teamNo チーム番号
    * @return チームのトータルのスコア
    */
    public int GetTotalScore(int _teamNo, bool _real = false)
    {
        return 0;
    }

    /**
    * セットチームの勝ったセット数を取得する
    * @params _teamNo チーム番号
    * @return セットチームの勝ったセット数
    */
    public int GetWinSetCount(int _teamNo, bool _real = false)
    {
        return 0;
    }

    /**
    * セットチームがパーフェクトかどうか
    * @params _setNo セット番号
    * @params _teamNo チーム番号
    * @return セットチームがパーフェクトかどうか
    */
    public bool CheckSetPerfect(int _setNo, int _teamNo, bool _real = false)
    {
        return false;
    }

    /**
    * チームの試合結果がパーフェクトかどうか
    * @params _teamNo チーム番号
    * @return チームの試合結果がパーフェクトかどうか
    */
    public bool CheckResultPerfect(int _teamNo, bool _real = false)
    {
        return false;
    }

    /**
    * 学校名を設定する
    */
    private void SetSchoolName()
    {
        // The two-entry schoolName array sets the loop count, so both text arrays need at least
        // two entries.
        for(int i = 0; i < schoolName.Length; ++i)
        {
            schoolName[i] = SchoolData.GetCommonSchoolName(i);
            schoolNameText[i].text = schoolName[i];
            schoolNameTextNetwork[i].text = schoolName[i];
        }

        singleSchoolNameText.text = schoolName[0];
    }

    /**
    * フェードする
    * @params _time 時間
    * @params _delay 遅延時間
    */
    public void Fade(float _time, float _delay)
    {
        // The current colour is copied so the overlay keeps its RGB and only alpha changes.
        var endColor = fade.Color;

        endColor.a = 1.0f;
        fade.ColorA = 0.0f;

        fade.gameObject.SetActive(true);

        // Two chained tweens: alpha rises to 1 over half of _time after _delay, then falls to 0
        // over the other half. With _time 1 and _delay 0.5 the overlay is opaque at 1.0 s and
        // clear at 1.5 s.
        iTween.ColorTo(fade.gameObject, iTween.Hash(
            iTween.PARAM_LIST.COLOR, endColor,
            iTween.PARAM_LIST.TIME, _time * 0.5f,
            iTween.PARAM_LIST.DELAY, _delay,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic
        ));

        endColor.a = 0.0f;

        iTween.ColorTo(fade.gameObject, iTween.Hash(
            iTween.PARAM_LIST.COLOR, endColor,
            iTween.PARAM_LIST.TIME, _time * 0.5f,
            iTween.PARAM_LIST.DELAY, (_time * 0.5f) + _delay,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic,
            iTween.PARAM_LIST.CALL_END_METHOD,new System.Action(
                () => {
                    // Alpha is set to 0 on completion so the overlay ends fully clear.
                    fade.ColorA = 0.0f;
                    fade.gameObject.SetActive(fade);
                }
            )
        ));
    }

    /**
    * UIオブジェクト取得処理
    */
    public Transform GetUiObject()
    {
        return uiObject;
    }

    /**
    * 日本語以外の言語かどうか
    */
    public bool IsNotJapanese
    {
        get
        {
            return Application.systemLanguage != SystemLanguage.Japanese;
        }
    }

    /**
    * 言語差分を埋めるための値を取得する
    */
    public string LanguageConvertValue
    {
        get
        {
            // Gives an empty suffix on a Japanese system and "_english" for any other system
            // language.
            if (!IsNotJapanese)
            {
                return "";
            }

            return "_english";
        }
    }

    /**
    * 競技の情報を設定する
    * @params _memberNo メンバー数情報(1:個人 それ以外:団体)
    * @params _distance 距離
    * @params _swimType 自由形情報(0:自由形 1:背泳ぎ 2:平泳ぎ 3:バタフライ)
    */
    public void SetRaceData(int _memberNo, int _distance, int _swimType)
    {
        for(int i = 0; i < raceData.Length; ++i)
        {
            // Builds a line such as "個人  100m  " followed by the stroke name, and any _memberNo
            // other than 1 gives "団体". _swimType must be a valid index into
            // GameDataParams.SwimTypeName.
            raceData[i].text
                = (_memberNo == 1 ? "個人" : "団体")
                + "  "
                + _distance
                + "m"
                + "  "
                + GameDataParams.SwimTypeName[_swimType]
                ;
        }
    }

    /**
    * チュートリアル用初期化
    */
    public void TutorialInit()
    {
        // Tutorial mode hides the whole UI root.
        uiObject.gameObject.SetActive(false);
    }

    //チュートリアル用更新
    /**
    * チュートリアル用更新
    */
    public void TutorialUpdate()
    {
    }
}
