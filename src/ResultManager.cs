/*
 * Drives the race result screen: Open reads the finished race from the game managers and fills in
 * the race description, the player time and the best time. It then branches on the selected main
 * game mode to set the placing sprite, the visible buttons and the win, lose or draw result. Open
 * registers LayerEnd as the current layer-close callback first, and every click handler checks
 * IsActive and a short countdown kept by Update before it acts. Effects and voices come from
 * ShowResultProduction, which is called directly for single and tournament play and from the
 * network callback in online play. Multi play plays its own effect and voices inline.
 */
using UnityEngine;
using TMPro;

public class ResultManager : MonoBehaviour
{
	#region Method (Parent)

	private void OnDisable(){
		// Cancels any Invoke calls still scheduled on this component, so none of them fire while
		// it is disabled.
		CancelInvoke();
	}

	//レイヤー終了時、復活シーン終了時に戻るボタンが押されたときのコールバック
	void LayerEnd(SceneManager.LayerCloseType _closeType){
		// The close type is ignored, so every way of closing the layer leads to the same
		// mode-based scene change.
		ReturnScene();
	}

	//レイヤーのオープン時のみ自身を呼んであげる
	void OpenLayer(){
		// This registration is what makes IsActive true, so it must run before any button can
		// respond.
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(new SceneManager.LayerClose(LayerEnd));
	}


	bool IsActive(){
		// Delegate equality compares the target and the method, so a freshly built delegate bound
		// to this instance's LayerEnd matches the one registered in OpenLayer. If a different
		// callback is current, clicks are ignored.
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == new SceneManager.LayerClose(LayerEnd);
	}
    /// <summary>
    /// 花火表示
    /// </summary>
    public void Open() {
		//UIを徐々に開く演出のためのレイヤー
		OpenLayer();
        resultData = CAC.MGM.GetResultData();
        // The string is built from the pool length, the swim distance and the stroke name indexed
        // by the selected event.
        var settings = CAC.FM.GetPoolDistance() + "m " + CAC.MCM.SwimDistance + "m " + GameDataParams.SwimTypeName[GameSaveData.GetSelectEvent(GameSaveData.MainGameMode.MAX)];
        // A member count of exactly one gives the individual label; any other count gives the team
        // label.
        raceDataText.text = $"{(CAC.MCM.MemberNum == 1 ? "個人" : "団体")} {settings}";

		for(int _i = 0;_i < 2;_i++){
			TextMeshPro _text = dataText[_i];
			// Shrinks the outline of the first two info texts to 65 percent of its current width,
			// so dataText needs at least two entries.
			_text.outlineWidth *= 0.65f;
		}

		//選手であればプレイヤーのデータをだす
		if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI)) {
			// In multi play the shown time belongs to whichever team finished first, GoalChara[0],
			// and rankNum is left unchanged.
			SetSwimTime(timeText[1], CAC.MCM.GetTotalTime(CAC.MCM.GoalChara[0].TeamNo));
		}
		else {
			// The GoalChara index of team 0 is its placing, with 0 as first. If team 0 is not
			// found, the time shows as dashes and the placing is the last.
			for (int _i = 0; _i < CAC.MCM.GoalChara.Length; _i++) {
				if (CAC.MCM.GoalChara[_i] != null && CAC.MCM.GoalChara[_i].TeamNo == 0) {
					// The GoalChara slot index is the placing, so finding team 0 at index 2 gives
					// rankNum 2, which is third place.
					rankNum = _i;
					SetSwimTime(timeText[1], CAC.MCM.GetTotalTime(0));
					break;
				}
				else if (_i == CAC.MCM.GoalChara.Length - 1) {
					rankNum = _i;
					SetSwimTime(timeText[1], 0);
				}
			}
		}

		//ベストタイムを出す
		SetSwimTime(bestTimeText, CAC.MCM.RecordTotalTime);
		// The new-record mark is shown only when the race set a new best time.
		bestTimeMark.gameObject.SetActive(CAC.MCM.IsNewRecord);

		if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE)) {
            for (int _i = 0; _i < CAC.MCM.GoalChara.Length; _i++) {
                if (CAC.MCM.GoalChara[_i] != null && CAC.MCM.GoalChara[_i].TeamNo == 0) {
                    // Every "0" in the current texture name is replaced by the placing index, so a
                    // name with a single 0 picks the sprite for that placing. When team 0 finished
                    // first, the index is 0 and the name stays the same.
                    rank.TextureName = rank.TextureName.Replace("0",_i.ToString());
                    break;
                }
                else if (_i == CAC.MCM.GoalChara.Length - 1) {
                    rank.TextureName = rank.TextureName.Replace("0",_i.ToString());
                }
            }
            rank.gameObject.SetActive(true);
            // The rank sprite grows from zero scale to its set scale over half a second, with an
            // overshooting ease.
            iTween.ScaleFrom(rank.gameObject, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true, iTween.PARAM_LIST.X,0f,iTween.PARAM_LIST.Y,0f, iTween.PARAM_LIST.TIME, 0.5f, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack));
            btnAnchor[0].gameObject.SetActive(true);
        }
        else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT)) {
            int _win;
            if (resultData == ResultData.WIN) {
                _win = 1;
            }
            else {
                _win = 0;
            }
            // Only a win passes 1 and 0; a loss or a draw both pass 0 and 1.
            GameSaveData.SetTournamentBattleResult(_win, (resultData == ResultData.WIN) ? 0 : 1);

            titleButton.SetActive(false);
            if (resultData == ResultData.DRAW) {
                // On a draw the rematch button is added and the retry button keeps its state.
                // Otherwise retry is hidden and the second anchor moves to x 113 to fill the gap.
                reMatchButton.SetActive(true);
            }
            else {
                retryButton.SetActive(false);
                btnAnchor[1].SetLocalPositionX(113);
            }
            btnAnchor[1].gameObject.SetActive(true);
        }
        else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK)) {
            // The result enum is stored as its int value (WIN 0, LOSE 1, DRAW 2) before the server
            // call starts.
            PlayerPrefs.SetInt("DEFINE_BATTLE_RESULT", (int)resultData);
            retryButton.SetActive(false);
            btnAnchor[1].SetLocalPositionX(113);
            btnAnchor[1].gameObject.SetActive(true);
            // The network result has no effect or voice here; they come from the callback once the
            // server answers.
            StartOnlineResultNetwork();
        } else {
            btnAnchor[0].gameObject.SetActive(true);
        }

        switch (GameSaveData.GetSelectMainGameMode()) {
            case GameSaveData.MainGameMode.MULTI:
                if(resultData == ResultData.DRAW){
                    Object.Instantiate(Resources.Load(resultEffectName[2]), effectAnchor.position, Quaternion.identity,effectAnchor);
                    VoicePlayDraw();
                }else{
                    playerMarkBig.gameObject.SetActive(true);
					// The result's int value goes into the sprite name, so WIN selects the 0
					// variant and LOSE the 1 variant.
					playerMarkBig.TextureName = playerMarkBig.TextureName.Replace("0",((int)resultData).ToString());
                    // The effect is moved 142 units right and narrowed to 85 percent width.
                    effectAnchor.AddLocalPositionX(142);
                    var _effect = Object.Instantiate(Resources.Load(resultEffectName[0]), effectAnchor.position, Quaternion.identity,effectAnchor) as GameObject;
                    _effect.transform.SetLocalScale(0.85f,1,1);
                    VoicePlayWinMulti(resultData == ResultData.WIN);
                }

                //ResultManager.Open (only multi)
                SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.MULTI_RESULT);
                break;
            case GameSaveData.MainGameMode.TOURNAMENT:
                ShowResultProduction();
                break;
            case GameSaveData.MainGameMode.SINGLE:
                // The placing maps to a result: first place is a win, second and third count as a
                // draw, and fourth or lower is a loss.
                if(rankNum == 0){
                    resultData = ResultData.WIN;
                }else if(rankNum < 3){
                    resultData = ResultData.DRAW;
                }else{
                    resultData = ResultData.LOSE;
                }
                ShowResultProduction();
                if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE)) {
                    if (resultData == ResultData.WIN) {
                        ReviewDialog.Show();
                    }
                    // Stop(false) stops the effect's own particle system without passing the stop
                    // to child systems.
                    resultEffect.Stop(false);
                }
                break;
            default:
                break;
        }

        SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAIN_GAME, true);
    }

    /// <summary>
    /// Writes the time as minutes, seconds and hundredths. A time of zero or below is shown as
    /// dashes, which is how the unfound-team case reads.
    /// </summary>
    public void SetSwimTime(TextMeshPro _text, float _time) {
        if (_time <= 0) {
            _text.text = "-- : -- : --";
            return;
        }

        //ここで秒から分と秒とミリ秒に直して表示
        float _minute = (int)(_time / 60);
        // For 75.5 seconds the minute is 1 and the seconds 15.5, which format as "15.50" and then
        // as "15:50", so the text reads "1:15:50".
        float _seconds = _time % 60;
        _text.text = _minute + ":" + _seconds.ToString("00.00").Replace('.', ':');
    }
    /// <summary>
    /// Counts down from half a second in Update; every click handler ignores input while it is
    /// above zero. It is set only here and never reset by Open.
    /// </summary>
    float btnClickInterval = 0.5f;

    void Update(){
		btnClickInterval -= Time.deltaTime;
    }

	#endregion


	#region ResultManager

	public enum ResultData{
		WIN,
		LOSE,
		DRAW
	}

	/// <summary>
	/// Index 0 holds the buttons shown after single play and other non-listed modes; index 1 holds
	/// the tournament and network buttons.
	/// </summary>
	[SerializeField,Header("ボタンアンカー")]private Transform[] btnAnchor = default;
	[SerializeField,Header("戻るボタン")] GameObject rtnButton = default;
	[SerializeField,Header("再試合")] GameObject reMatchButton = default;
	[SerializeField,Header("タイトル")] GameObject titleButton = default;
	[SerializeField,Header("リトライ")] GameObject retryButton = default;
	//結果テキスト
	[SerializeField,Header("レース情報テキスト")]private TextMeshPro raceDataText = default;
	//ベストタイム
	[SerializeField,Header("ベストタイム")]private TextMeshPro bestTimeText = default;
    //スイムタイム
    [SerializeField, Header("タイム")]private TextMeshPro[] timeText = default;
	[SerializeField,Header("ベストタイムマーク")]private TextMeshPro bestTimeMark = default;

    //情報テキスト
    [SerializeField,Header("情報テキスト")]private TextMeshPro[] dataText = default;
	//順位テキスト
	[SerializeField,Header("順位")]private tk2dSpriteController rank = default;
	//エフェクトアンカー
	[SerializeField,Header("エフェクトアンカー")]private Transform effectAnchor = default;
	[SerializeField,Header("プレイヤーマーク大")]private tk2dSpriteController playerMarkBig = default;
	//リザルトエフェクト
	ParticleSystem resultEffect;

	int rankNum;
	/// <summary>
	/// Indexed by outcome: 0 win, 1 lose, 2 draw and 3 tournament rematch.
	/// </summary>
	string[] resultEffectName = { "WinEffect","LoseEffect","DrawEffect", "ReMatchEffect", "PerfectResultEffect" };
	/// <summary>
	/// Starts as DRAW and is replaced by Open with the value from GetResultData, then again from
	/// the placing in single play.
	/// </summary>
	ResultData resultData = ResultData.DRAW;

	#endregion

	#region 花火演出

	//ここから先はプロダクションごとのコードを書いていく
	public void ShowResultProduction() {

        //引き分けのときはもう一回勝負したほうがいいね
        if (resultData == ResultData.DRAW) {
            // A tournament draw uses the rematch effect and adds the voice prompting a rematch,
            // but only in one-on-one play.
            if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT)) {
                resultEffect = ((GameObject)Instantiate(Resources.Load(resultEffectName[3]), effectAnchor.position, Quaternion.identity, effectAnchor)).GetComponent<ParticleSystem>();
                if (CAC.MGM.IsOneOnOne) {
                    VoicePlayDraw(true);
                }
            }
            else {
                resultEffect = ((GameObject)Instantiate(Resources.Load(resultEffectName[2]), effectAnchor.position, Quaternion.identity, effectAnchor)).GetComponent<ParticleSystem>();
                if (CAC.MGM.IsOneOnOne) {
                    VoicePlayDraw();
                }
            }
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.DRAW);
            // Returning here keeps the draw from also playing the win or lose sound below.
            return;
        }
        if (resultData == ResultData.WIN) {
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.WIN);
            // The win voice plays in every mode that reaches this point, while the lose and draw
            // voices need one-on-one play.
            VoicePlayWin();

			int _index = 0;

			resultEffect = ((GameObject)Instantiate(Resources.Load(resultEffectName[_index]), effectAnchor.position, Quaternion.identity, effectAnchor)).GetComponent<ParticleSystem>();
		}
		else {
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.LOSE);
            if (CAC.MGM.IsOneOnOne) {
                VoicePlayLose();
            }
			resultEffect = ((GameObject)Instantiate(Resources.Load(resultEffectName[1]), effectAnchor.position, Quaternion.identity, effectAnchor)).GetComponent<ParticleSystem>();
		}
    }

	#endregion


	#region メソッド

	void StartOnlineResultNetwork() {
        // The flag is local to this call, so after the first failure every later answer for this
        // request is ignored. Choosing retry starts a new call with a fresh flag.
        bool isFalse = false;
		// Sends the outcome and both teams' total scores, then shows the effect and voice only
		// once a non-failing answer arrives.
		SingletonCustom<NiftyNetwork>.Instance.CallBattleResult(resultData == ResultData.DRAW ? NiftyNetwork.BATTLE_RESULT.DRAW : resultData == ResultData.WIN ? NiftyNetwork.BATTLE_RESULT.WIN : NiftyNetwork.BATTLE_RESULT.LOSE, SingletonCustom<GameUiManager>.Instance.GetTotalScore(0), SingletonCustom<GameUiManager>.Instance.GetTotalScore(1), data => {
			if (data.result == NiftyNetwork.RESULT.FALSE && !isFalse) {
				// The dialog offers two choices: going to the title scene or sending the result
				// again.
				SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "通信に失敗しました" + System.Environment.NewLine + "通信環境のよい場所" + System.Environment.NewLine + "でお試しください", DM.PARAM_LIST.BUTTON_TEXT, DM.List("タイトル", "リトライ"), DM.PARAM_LIST.CALL_BACK, DM.List(() => {
					SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT, false, 0f);
				}, () => {
					StartOnlineResultNetwork();
				}), DM.PARAM_LIST.SHOW_BACK_FADE, true);
				isFalse = true;
				return;
			}

			if (isFalse) return;
			ShowResultProduction();

		});
    }
    /// <summary>
    /// 一人
    /// </summary>
    void VoicePlayWin() {
        SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.RESULT_WIN, false, 0f, 1f, 1f, 2.5f);
    }

    void VoicePlayWinMulti(bool _is1PWin) {
        if (_is1PWin) {
            SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.ONE_PLAYER, false, 0f, 1f, 1f, 3.4f);
            // Both branches end with the same win clip; only the lead-in clip naming the first or
            // second player differs.
            SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.RESULT_WIN, false, 0f, 1f, 1f, 4f);
        }
        else {
            SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.TWO_PLAYER, false, 0f, 1f, 1f, 3.4f);
            SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.RESULT_WIN, false, 0f, 1f, 1f, 4f);
        }
    }
    //もうちょいがんばろー
    void VoicePlayLose() {
        SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.RESULT_LOSE, false, 0f, 1f, 1f, 3.5f);
    }
    /// <summary>
    /// 引き分けのときの声の送出
    /// </summary>
    /// <param name="_isTournament">true=トーナメント引き分けイベントのときのみ再試合を促す言葉が送出される</param>
    void VoicePlayDraw(bool _isTournament = false) {
        // The draw clip always plays; the rematch prompt is added only when the flag is true.
        SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.RESULT_DRAW, false, 0f, 1f, 1f, 3.2f);
        if (_isTournament) {
            SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.RESULT_RESTART, false, 0f, 1f, 1f, 4f);
        }
    }

    public void ClickTitleButton() {
		if(!IsActive()) return;
		// The click is ignored until the half-second countdown has run out.
		if(btnClickInterval > 0) return;
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.SCHOOL_CHIME);
    }

	public void ClickRetryButton() {
		if(!IsActive()) return;
		if(btnClickInterval > 0) return;
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.SCHOOL_CHIME);
    }


	public void ClickRtnButton() {
		if(!IsActive()) return;
		if(btnClickInterval > 0) return;
		// Unlike LayerEnd, this path also plays the button sound, and it only runs after the
		// activity and countdown checks.
		ReturnScene();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

	public void ClickStageSelectButton() {
		if(!IsActive()) return;
		if(btnClickInterval > 0) return;
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.AREA_SELECT, LoadingManager.FADE_TYPE.OUT);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

	public void ClickGameSettingButton() {
		if(!IsActive()) return;
		if(btnClickInterval > 0) return;
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.GAME_SETTING, LoadingManager.FADE_TYPE.OUT);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    private void ReturnScene() {
        // Network play returns to the online battle scene and tournament play to the tournament
        // scene; every other mode goes to the title.
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK)) {
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ONLINE_BATTLE, LoadingManager.FADE_TYPE.OUT);
        }
        else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT)) {
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TOURNAMENT, LoadingManager.FADE_TYPE.OUT);
        }
        else {
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);
        }
        SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.SCHOOL_CHIME);
    }

	public void ClickLineButton() {
		if(!IsActive()) return;
		if(btnClickInterval > 0) return;
		// Sharing is also gated by the layer and countdown checks, like the other buttons.
		PostShare.ToLINE();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	public void ClickTwitterButton() {
		if(!IsActive()) return;
		if(btnClickInterval > 0) return;
		PostShare.ToTwitter();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}


	#endregion
}
