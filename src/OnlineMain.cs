/*
 * Runs the online lobby screen. It slides the lobby panels in and out, asks the network singleton
 * for the player's own data on login and for a rival on search, and copies the replies into
 * sceneOnline.myData and rivalData before pushing them to the two OnlineUser views. StateType acts
 * as a small state machine: the click handlers act only in NONE and only while no network access
 * is pending, and Show picks BATTLE_END, WIN_CHECK or NONE before Login runs. A search moves
 * through FindRival to APPEAR_RIVAL. PlayFase1 then plays the versus sequence, writes the battle
 * handoff keys to PlayerPrefs and calls ToBattle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OnlineMain : MonoBehaviour {
	/// <summary>
	/// PlayerPrefs keys that carry battle info across the scene change. Fase1 sets DEFINE_BATTLE to
	/// 1 just before ToBattle, and Show reads it to detect a return from battle. Login reads
	/// DEFINE_BATTLE_RESULT as 0 for a win, 1 for a loss and anything else as a draw.
	/// DEFINE_BATTLE_AI holds the rival's tactics.
	/// </summary>
	public const string DEFINE_BATTLE        = "DEFINE_BATTLE";
	public const string DEFINE_BATTLE_RESULT = "DEFINE_BATTLE_RESULT";
	public const string DEFINE_BATTLE_AI     = "DEFINE_BATTLE_AI";

	/// <summary>
	/// Keys holding the last nonzero total win, loss and draw counts, written in Login. A count of
	/// zero leaves the stored value as it was.
	/// </summary>
	public const string DEFINE_BEFORE_WIN  = "DEFINE_BEFORE_WIN";
	public const string DEFINE_BEFORE_LOSE = "DEFINE_BEFORE_LOSE";
	public const string DEFINE_BEFORE_DRAW = "DEFINE_BEFORE_DRAW";

	/// <summary>
	/// Keys for display strings used in battle: both names, and both achievement titles that Fase1
	/// builds from the two achievement indices and the link entry.
	/// </summary>
	public const string PREF_MY_NAME         = "PREF_MY_NAME"; 
	public const string PREF_RIVAL_NAME      = "PREF_RIVAL_NAME";
	public const string PREF_MY_ACHIEVE      = "PREF_MY_ACHIEVE"; 
	public const string PREF_RIVAL_ACHIEVE   = "PREF_RIVAL_ACHIEVE";
    /// <summary>
    /// Key for the next total-win threshold at which CheckEvery20Win grants a status point. When
    /// the key is unset, the threshold is 20.
    /// </summary>
    public const string PREF_CHECK_EVERY_20_WIN = "PREF_CHECK_EVERY_20_WIN";

    /// <summary>
    /// Daily cap on ranked battles. CheckDayBattle blocks a search once today's count reaches it,
    /// and GetDayBattleNum clamps any stored count down to it.
    /// </summary>
    private int DailyBattleNum = 5;

	/// <summary>
	/// Lobby substates. NONE is idle and is the only state in which the click handlers act.
	/// WIN_CHECK and BATTLE_END mark a Login pending after Show, FIND_RIVAL and APPEAR_RIVAL cover
	/// the search, and the rest mark a move to another screen.
	/// </summary>
	public enum STATE_TYPE{
		NONE,
		WIN_CHECK,
		BATTLE_END,
		POINT_DIALOG,
		FIND_RIVAL,
		APPEAR_RIVAL,
		TITLE,
		RANKING,
		PROFILE,
	};
	
	/// <summary>
	/// IsEndFindRival reads this, and OnApplicationPause checks it for APPEAR_RIVAL.
	/// </summary>
	public STATE_TYPE StateType;
	[SerializeField]	Scene_Online sceneOnline;
	[SerializeField]	OnlineProfile        onlineProfile;
	[SerializeField]	OnlineRanking onlineRanking;
	[SerializeField]	GameObject Frame;
	[SerializeField]	OnlineUser myUser;
	[SerializeField]	OnlineUser rivalUser;
	[SerializeField]	GameObject vs;

	[SerializeField]	OnlineJapan japan;

	[SerializeField]	GameObject japanFrame;
	[SerializeField]	GameObject rivalUserFrame;
	[SerializeField]	GameObject myUserFrame;
	[SerializeField]	GameObject buttonFrame;
	[SerializeField] TextMesh remainingText;
	[SerializeField] GameObject profileBt;
	[SerializeField] GameObject newAchieveIcon;

	[SerializeField] GameObject buttleNum;

	[SerializeField] GameObject helpBt;

	[SerializeField] GameObject rewardBt;

	[SerializeField] OnlineRankingRewardManager onlineRankingRewardManager;
	/// <summary>
	/// Once this is true, CheckAchieve returns right after the 20-win check. Any call with firstFlg
	/// false sets it, so the achievement pass runs once while the flag stays set.
	/// </summary>
	public bool checkAchieveFlg = false;

	/// <summary>
	/// Set in Login when an own team on national expedition differs from the server profile. The
	/// next Login call consumes it and shows the lobby without making another server request.
	/// </summary>
	bool isCheckedTeamDataChange = false;

    /// <summary>
    /// Set to 1 when a week change is detected. From then on, Login keeps taking the week-change
    /// branch until the key is back at 0.
    /// </summary>
    public const string PREF_CHANGE_WEEK_FLG = "PREF_CHANGE_WEEK_FLG";

	/// <summary>
	/// Last week's rank values from the server reward. They are stored only on the first detection
	/// of a week change, so repeat logins keep the first values. 9999 is the default used when
	/// reading them.
	/// </summary>
	private const string PREF_TEMP_RANK_WIN = "PREF_TEMP_RANK_WIN";
	private const string PREF_TEMP_RANK_SCORE = "PREF_TEMP_RANK_SCORE";

    /// <summary>
    /// Hides the versus mark and starts an endless ping-pong pulse on the new-achievement icon,
    /// scaling it to 1.1 and back every 0.35 seconds.
    /// </summary>
    void Start(){
		vs.SetActive(false);
		iTween.ScaleTo(newAchieveIcon,iTween.Hash(
										"x",1.1f,
										"y",1.1f,
										"time",0.35f,
										"islocal",true,
										"looptype", iTween.LoopType.pingPong,
										"easetype",iTween.EaseType.linear
		)); 
	}

	/// <summary>
	/// Starts the online battle BGM only when it is not already playing, so re-enabling this object
	/// does not restart the track. The stop call passes MAX_NUM as its index.
	/// </summary>
	void OnEnable() {
		if(!SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.ONLINE_BATTLE)){
        	SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM,true);
            SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.ONLINE_BATTLE,true,0.0f, 0.75f,1,0.0f);
		}
	}

	/// <summary>
	/// Fires on resume (pauseStatus false) while a rival is shown: the disconnect dialog appears.
	/// Pausing itself does nothing here.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		if(!pauseStatus && StateType == STATE_TYPE.APPEAR_RIVAL ){
			sceneOnline.accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.DISCONNECT);
		}
	}

	/// <summary>
	/// Started by FindRival once the rival data is in. It waits 0.3 seconds, then sets the japan
	/// view to the rival's address.
	/// </summary>
	IEnumerator Fase0(){
		yield return new WaitForSeconds(0.3f);
		japan.SetAddress(sceneOnline.rivalData.address);
	}

	/// <summary>
	/// The coroutine is started by its name string, so renaming Fase1 means changing this string
	/// too.
	/// </summary>
	public void PlayFase1(){
		StartCoroutine("Fase1");
	}

	/// <summary>
	/// Versus sequence before a ranked battle, with waits adding up to 10.8 seconds
	/// (1.0+2.0+1.5+1.0+1.0+0.3+1.5+2.5). It zooms the japan view, runs the target and fade
	/// effects, brings the two users together with the spinning VS mark, then stores the handoff
	/// data and switches to battle.
	/// </summary>
	IEnumerator Fase1() {
		japan.Zoom();
		yield return new WaitForSeconds(1.0f);
		japan.StartTargetEffect();
		yield return new WaitForSeconds(2.0f);
		japan.StartFadeEffect();
		yield return new WaitForSeconds(1.5f);

		// The fade effect is reparented to the scene before the japan object is deactivated, so
		// the effect is not hidden along with it.
		japan.fadeEffect.gameObject.transform.parent = sceneOnline.transform;
		japan.gameObject.SetActive(false);

		yield return new WaitForSeconds(1.0f);
		// Parks myUser at x 800 so that the later MoveTo to x 10 slides it in from the right.
		myUser.transform.localPosition = new Vector3(800,myUser.transform.localPosition.y,myUser.transform.localPosition.z);

		yield return new WaitForSeconds(1.0f);

		japan.fadeEffect.Stop();

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ONLINE_VS,false,0.0f,1.0f, 1.0f, 0.0f);

		myUser.frame.gameObject.SetActive(true);
		myUser.lobbyFrame.SetActive(false);
		// After the lobby frame is hidden, its first child is moved into the battle frame. Local
		// scale is reset to one because assigning transform.parent keeps the world scale, which
		// changes the local scale.
		Transform temp = myUser.lobbyFrame.transform.GetChild(0);
		temp.parent = myUser.frame.transform;
		temp.localScale = Vector3.one;

		// Both users close in to x 10 and x -10 in 0.3 seconds. After the wait below, they drift
		// slowly outward to x -20 and x 20 over ten seconds.
		iTween.MoveTo(myUser.gameObject,iTween.Hash(
												"x",10,
												"time",0.3f,
												"islocal",true,
												"easetype",iTween.EaseType.linear
		));
		iTween.MoveTo(rivalUser.gameObject,iTween.Hash(
												"x",-10,
												"time",0.3f,
												"islocal",true,
												"easetype",iTween.EaseType.linear
		));
			
		myUser.HideTactics();
		rivalUser.HideTactics();

		myUser.SetCharaAnchorPos(-242.0f ,18.0f);
		rivalUser.SetCharaAnchorPos(-242.0f,18.0f);

		yield return new WaitForSeconds(0.3f);
		iTween.MoveTo(myUser.gameObject,iTween.Hash(
												"x",-20,
												"time",10.0f,
												"islocal",true,
												"easetype",iTween.EaseType.easeOutQuad
		));
		iTween.MoveTo(rivalUser.gameObject,iTween.Hash(
												"x",20,
												"time",10.0f,
												"islocal",true,
												"easetype",iTween.EaseType.easeOutQuad
		));

		yield return new WaitForSeconds(1.5f);
		vs.SetActive(true);
		// The VS mark starts at five times its size and shrinks to 1 while turning 720 degrees,
		// all within 0.35 seconds.
		vs.transform.localScale = new Vector3(5.0f,5.0f,vs.transform.localScale.z);
		iTween.ScaleTo(vs,iTween.Hash(
										"x",1,
										"y",1,
										"time",0.35f,
										"islocal",true,
										"easetype",iTween.EaseType.linear
		));
		iTween.RotateAdd(vs,iTween.Hash(
										"z",720,
										"time",0.35f,
										"islocal",true,
										"easetype",iTween.EaseType.linear
		)); 
		yield return new WaitForSeconds(2.5f);

		//ランキング対戦開始
		PlayerPrefs.SetInt(DEFINE_BATTLE,1);
		// The result is reset to 0, which Login reads as a win unless the value is changed before
		// the lobby is shown again.
		PlayerPrefs.SetInt(DEFINE_BATTLE_RESULT,0);
		PlayerPrefs.SetInt(DEFINE_BATTLE_AI,sceneOnline.rivalData.tactics);

		// The day's count is raised here, at battle start, so a battle counts against the daily
		// cap even if it is not finished.
		PlusDayBattleNum();
		sceneOnline.ToBattle();
		PlayerPrefs.SetString(PREF_MY_NAME    ,sceneOnline.myData.name);
		PlayerPrefs.SetString(PREF_RIVAL_NAME ,sceneOnline.rivalData.name);

		// The title is column 0 of AchiveList for achieve1, then the AchiveLinkList entry for
		// achieveLink, then column 0 for achieve2, joined with no separator.
		string myAchieve = OnlineUserData.AchiveList[sceneOnline.myData.achieve1,0] 
						 + OnlineUserData.AchiveLinkList[sceneOnline.myData.achieveLink] 
						 + OnlineUserData.AchiveList[sceneOnline.myData.achieve2,0];

		PlayerPrefs.SetString(PREF_MY_ACHIEVE  ,myAchieve);

		string rivalAchieve = OnlineUserData.AchiveList[sceneOnline.rivalData.achieve1,0] 
							+ OnlineUserData.AchiveLinkList[sceneOnline.rivalData.achieveLink] 
							+ OnlineUserData.AchiveList[sceneOnline.rivalData.achieve2,0];
							
		PlayerPrefs.SetString(PREF_RIVAL_ACHIEVE,rivalAchieve);

		PlayerPrefs.Save();
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, false);


	}

	/// <summary>
	/// Goes back to the title screen. The click sound plays first, but the click is ignored while a
	/// network access is pending or while the state is not NONE.
	/// </summary>
	void ClickReturn(){
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON,false,0.0f,1.0f, 1.0f, 0.0f);
		if(SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg()){
			return;
		}
		if(StateType != STATE_TYPE.NONE){
			return;
		}
		StateType = STATE_TYPE.TITLE;
		sceneOnline.ToTitle();
	}

	/// <summary>
	/// Starts a rival search while today's count is under DailyBattleNum. At the cap it shows the
	/// point dialog instead. It uses the same guards as ClickReturn.
	/// </summary>
	public void ClickFind(){
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON,false,0.0f,1.0f, 1.0f, 0.0f);
		if(SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg()){
			return;
		}
		if(StateType != STATE_TYPE.NONE){
			return;
		}
		if(CheckDayBattle()){
			StateType = STATE_TYPE.FIND_RIVAL;
			FindRival();
		}else{
			StateType = STATE_TYPE.POINT_DIALOG;
			sceneOnline.pointDialog.Show();
		}
		
	}

	/// <summary>
	/// Here the state check comes before the sound, so a click in a busy state makes no sound. A
	/// pending network access still plays the sound and then returns.
	/// </summary>
	void ClickRanking(){
		if(StateType != STATE_TYPE.NONE){
			return;
		}
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON,false,0.0f,1.0f, 1.0f, 0.0f);
		if(SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg()){
			return;
		}
		StateType = STATE_TYPE.RANKING;
		sceneOnline.ToRanking(0.5f);
	}

	/// <summary>
	/// Same guard order as ClickRanking; moves to the profile screen after 0.5.
	/// </summary>
	void ClickProfile(){
		if(StateType != STATE_TYPE.NONE){
			return;
		}
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON,false,0.0f,1.0f, 1.0f, 0.0f);
		if(SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg()){
			return;
		}
		

		StateType = STATE_TYPE.PROFILE;
		sceneOnline.ToProfile(0.5f);
	}

	/// <summary>
	/// Called when the lobby opens. It resets the panels offscreen, records the scene's previous
	/// state and marks the scene MAIN. A return from battle (DEFINE_BATTLE 1) goes to BATTLE_END
	/// and Login. A Show while the scene was already MAIN goes to WIN_CHECK and Login. Otherwise it
	/// shows local data and slides the panels in after 0.5 seconds. DEFINE_BATTLE is cleared
	/// afterwards, so the battle branch fires once per battle.
	/// </summary>
	public void Show(){
		Frame.SetActive(true);
		japan.DefaultPos();
		ShowInit();
		sceneOnline.StateTypeBefore = sceneOnline.StateType;
		sceneOnline.StateType = Scene_Online.STATE_TYPE.MAIN;
		rivalUser.gameObject.SetActive(false);

		// バトルしてきた直後であれば
		if(PlayerPrefs.GetInt(DEFINE_BATTLE,0)==1){
			StateType = STATE_TYPE.BATTLE_END;
			Login();
		}else if(sceneOnline.StateTypeBefore == Scene_Online.STATE_TYPE.MAIN){
			StateType = STATE_TYPE.WIN_CHECK;
			Login();
		}else{
			StateType = STATE_TYPE.NONE;
			SetMyData();
			CheckAchieve(false);
			if(OnlineUserData.CheckNewAchieve()){
				newAchieveIcon.SetActive(true);
			}else{
				newAchieveIcon.SetActive(false);
			}

			Invoke("ShowInvoke",0.5f);

			// The first-time help dialog is shown once. Its flag is written to disk by the Save at
			// the end of Show.
			if(PlayerPrefs.GetInt("DEFINE_FIRST_HELP_MAIN",0)==0){
				sceneOnline.helpDialog.Show(OnlineHelpDialog.DIALOG_TYPE.HELP_MAIN);
				PlayerPrefs.SetInt("DEFINE_FIRST_HELP_MAIN",1);
			}
		}
		PlayerPrefs.SetInt(DEFINE_BATTLE,0);
		PlayerPrefs.Save();
		// The ranking view is reset to the win ranking on every Show.
		onlineRanking.rankingType = NiftyNetwork.RANKING_KIND.WIN;
	}

	/// <summary>
	/// Offscreen start positions. They match the y targets used in Hide (660, 550, -800, -300), and
	/// ShowInvoke moves every frame to 0,0.
	/// </summary>
	void ShowInit(){
		japanFrame.transform.localPosition 		= new Vector3(0,660,japanFrame.transform.localPosition.z);
		rivalUserFrame.transform.localPosition 	= new Vector3(0,550,rivalUserFrame.transform.localPosition.z);
		myUserFrame.transform.localPosition 	= new Vector3(0,-800,myUserFrame.transform.localPosition.z);
		buttonFrame.transform.localPosition 	= new Vector3(0,-300,buttonFrame.transform.localPosition.z);
	}

	/// <summary>
	/// Called by name through Invoke. It slides the four frames to the origin over 0.4 seconds and
	/// puts my character anchor at its lobby position; Fase1 uses a different anchor for the versus
	/// sequence.
	/// </summary>
	void ShowInvoke(){
		iTween.MoveTo(japanFrame,iTween.Hash(
												"x",0,
												"y",0,
												"time",0.4f,
												"islocal",true,
												"easetype",iTween.EaseType.easeOutQuad
		)); 
		iTween.MoveTo(rivalUserFrame,iTween.Hash(
												"x",0,
												"y",0,
												"time",0.4f,
												"islocal",true,
												"easetype",iTween.EaseType.easeOutQuad
		)); 
		iTween.MoveTo(myUserFrame,iTween.Hash(
												"x",0,
												"y",0,
												"time",0.4f,
												"islocal",true,
												"easetype",iTween.EaseType.easeOutQuad
		)); 
		iTween.MoveTo(buttonFrame,iTween.Hash(
												"x",0,
												"y",0,
												"time",0.4f,
												"islocal",true,
												"easetype",iTween.EaseType.easeOutQuad
		));
		myUser.SetCharaAnchorPos(-254.6f ,-40.0f);
	}

	/// <summary>
	/// time delays only the deactivation of Frame. The slide always takes 0.4 seconds, so a time
	/// shorter than that deactivates the frame mid-slide.
	/// </summary>
	public void Hide(float time){
        iTween.MoveTo(japanFrame,iTween.Hash(
												"x",0,
												"y",660,
												"time",0.4f,
												"islocal",true,
												"easetype",iTween.EaseType.easeOutQuad
		)); 
		iTween.MoveTo(rivalUserFrame,iTween.Hash(
												"x",0,
												"y",550,
												"time",0.4f,
												"islocal",true,
												"easetype",iTween.EaseType.easeOutQuad
		)); 
		iTween.MoveTo(myUserFrame,iTween.Hash(
												"x",0,
												"y",-800,
												"time",0.4f,
												"islocal",true,
												"easetype",iTween.EaseType.easeOutQuad
		)); 
		iTween.MoveTo(buttonFrame,iTween.Hash(
												"x",0,
												"y",-300,
												"time",0.4f,
												"islocal",true,
												"easetype",iTween.EaseType.easeOutQuad
		)); 

        Invoke("HideInvoke",time);
	}

	void HideInvoke(){
        Frame.SetActive(false);
	}

	/// <summary>
	/// The key is DEFINE_BATTLE_NUM_ plus the network clock's date in yyyy/MM/dd format, so a new
	/// date on that clock starts a fresh count. The read goes through the clamp: with a cap of 5, a
	/// stored 7 is read as 5 and written back as 6.
	/// </summary>
	void PlusDayBattleNum(){
		int dayBattleNum = GetDayBattleNum();
		dayBattleNum ++;
		PlayerPrefs.SetInt("DEFINE_BATTLE_NUM_" + SingletonCustom<NiftyNetwork>.Instance.GetClock().ToString("yyyy/MM/dd") ,dayBattleNum);
		PlayerPrefs.Save();
	}
	/// <summary>
	/// The reverse of PlusDayBattleNum, also reading through the clamp: a stored 7 becomes 4.
	/// </summary>
	public void MinusDayBattleNum(){
		int dayBattleNum = GetDayBattleNum();
		dayBattleNum --;
		PlayerPrefs.SetInt("DEFINE_BATTLE_NUM_" + SingletonCustom<NiftyNetwork>.Instance.GetClock().ToString("yyyy/MM/dd") ,dayBattleNum);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The count is clamped to DailyBattleNum, so SetBattleNum's remaining count max minus this
	/// value is never negative.
	/// </summary>
	int GetDayBattleNum(){
		int dayBattleNum = PlayerPrefs.GetInt("DEFINE_BATTLE_NUM_" + SingletonCustom<NiftyNetwork>.Instance.GetClock().ToString("yyyy/MM/dd") ,0);
		if(dayBattleNum > DailyBattleNum){
			dayBattleNum = DailyBattleNum;
		}
		return dayBattleNum;
	}

	/// <summary>
	/// Reads the raw count without the clamp. With a cap of 5, a count of 4 returns true and a
	/// count of 5 or more returns false.
	/// </summary>
	bool CheckDayBattle(){
		bool ret = true;
		int dayBattleNum = PlayerPrefs.GetInt("DEFINE_BATTLE_NUM_" + SingletonCustom<NiftyNetwork>.Instance.GetClock().ToString("yyyy/MM/dd") ,0);
		if(dayBattleNum >= DailyBattleNum){
			ret = false;
		}
		return ret;
	}

	/// <summary>
	/// Remaining is DailyBattleNum minus the clamped count; for example, 3 played shows 2. At zero,
	/// a different message is shown at the smaller scale of 22 instead of 27.
	/// </summary>
	void SetBattleNum(){
		System.DateTime tm = SingletonCustom<NiftyNetwork>.Instance.GetClock();
		int max = DailyBattleNum;
		int dayBattleNum = GetDayBattleNum();
		int dayBattleNumShow = max - dayBattleNum;
		
		if(dayBattleNumShow!=0){
			remainingText.text = "今日は、あと<color=#FFFF00FF>" + (dayBattleNumShow).ToString() + "回</color>対戦できます。";
			remainingText.transform.localScale = new Vector3(27,27,27);
		}else{
			remainingText.text = "<color=#FFFF00FF>日付が変わる</color>か、<color=#FFFF00FF>100P</color>を使うと対戦出来ます。";
			remainingText.transform.localScale = new Vector3(22,22,22);
		}
	}

	/// <summary>
	/// Refreshes the remaining-battles text, then passes each field of sceneOnline.myData to
	/// myUser's setters and calls Commit after all of them.
	/// </summary>
	void SetMyData(){
		
		
		Debug.Log("SetMyData" );
		SetBattleNum();
		myUser.SetAchieve		(sceneOnline.myData.achieve1,sceneOnline.myData.achieve2,sceneOnline.myData.achieveLink);
		myUser.SetName			(sceneOnline.myData.name);
		myUser.SetFoundationDay	(sceneOnline.myData.foundationDay);
		myUser.SetAddrress		(sceneOnline.myData.address);
		myUser.SetTotalBattle	(sceneOnline.myData.totalWin,sceneOnline.myData.totalLose,sceneOnline.myData.totalDraw);
		myUser.SetWeeklyBattle	(sceneOnline.myData.weeklyWin,sceneOnline.myData.weeklyLose);
		myUser.SetTactics		(sceneOnline.myData.tactics);
		myUser.SetTeamData		(sceneOnline.myData.teamData);
		myUser.SetUniform		(sceneOnline.myData.uniformNo);
		myUser.SetFormation		(sceneOnline.myData.formationNo);
		myUser.SetGender		(sceneOnline.myData.genderNo);
		myUser.Commit();
	}

	/// <summary>
	/// Same as SetMyData for the rival. A uniform or formation index at or above the count from its
	/// list manager falls back to 0 before it is set.
	/// </summary>
	void SetRivalData(){
		
		Debug.Log("SetRivalData" );
		rivalUser.SetAchieve	(sceneOnline.rivalData.achieve1,sceneOnline.rivalData.achieve2,sceneOnline.rivalData.achieveLink);
		rivalUser.SetName		(sceneOnline.rivalData.name);
		rivalUser.SetFoundationDay	(sceneOnline.rivalData.foundationDay);
		rivalUser.SetAddrress	(sceneOnline.rivalData.address);
		rivalUser.SetTotalBattle(sceneOnline.rivalData.totalWin,sceneOnline.rivalData.totalLose,sceneOnline.rivalData.totalDraw);
		rivalUser.SetWeeklyBattle(sceneOnline.rivalData.weeklyWin,sceneOnline.rivalData.weeklyLose);
		int rivalUniform = sceneOnline.rivalData.uniformNo;
		if(rivalUniform >= SingletonCustom<UniformListManager>.Instance.GetNum()){
			rivalUniform = 0;
		}
		rivalUser.SetUniform(rivalUniform);
		int rivalformation = sceneOnline.rivalData.formationNo;
		if(rivalformation >= SingletonCustom<FormationListManager>.Instance.GetNum()){
			rivalformation = 0;
		}
		rivalUser.SetFormation	(rivalformation);
		rivalUser.SetGender(sceneOnline.rivalData.genderNo);
		rivalUser.SetTeamData	(sceneOnline.rivalData.teamData);
		rivalUser.SetTactics	(sceneOnline.rivalData.tactics);
		rivalUser.Commit();

	}

	/// <summary>
	/// Refreshes own data from the server and decides what the lobby shows next. If a team change
	/// was found on the previous call, it shows the lobby right away. Otherwise, CallLogin's
	/// callback copies the server data and branches on the week-change state.
	/// </summary>
	public void Login() {
		if(SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg()){
			return;
		}
		
		// チーム編成に変更があったかどうかチェック
		if(isCheckedTeamDataChange){
			isCheckedTeamDataChange = false;
			CheckAchieve(false);
			if(OnlineUserData.CheckNewAchieve()){
				newAchieveIcon.SetActive(true);
			}else{
				newAchieveIcon.SetActive(false);
			}
			Invoke("ShowInvoke",0.3f);
			StateType = STATE_TYPE.NONE;
			if(PlayerPrefs.GetInt("DEFINE_FIRST_HELP_MAIN",0)==0){
				sceneOnline.helpDialog.Show(OnlineHelpDialog.DIALOG_TYPE.HELP_MAIN);
				PlayerPrefs.SetInt("DEFINE_FIRST_HELP_MAIN",1);
			}
			return;
		}

		// ユーザーのデータを取得
		Debug.Log("ユーザーデータ取得");
		// isFalse is captured by the callback. The first failure shows the dialog once, and every
		// later callback, success or failure, is then ignored.
		bool isFalse = false;
        SingletonCustom<NiftyNetwork>.Instance.CallLogin((NiftyNetwork.ReturnData _data)=>{
			if(_data.result == NiftyNetwork.RESULT.FALSE){
				if(!isFalse){
					sceneOnline.accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.TITLE);
					isFalse = true;
				}
            	return;
			}else{
				if(isFalse){
					return;
				}
			}
			// Overwrites the local own data with the server copy. The weekly counts come from
			// myWeeklyData, everything else from myData.
			sceneOnline.myData.name           = SingletonCustom<NiftyNetwork>.Instance.myData.schoolName;
			sceneOnline.myData.address        = SingletonCustom<NiftyNetwork>.Instance.myData.address;
			sceneOnline.myData.uniformNo      = SingletonCustom<NiftyNetwork>.Instance.myData.uniformNo;
			sceneOnline.myData.formationNo    = SingletonCustom<NiftyNetwork>.Instance.myData.formationNo;
			sceneOnline.myData.genderNo    = SingletonCustom<NiftyNetwork>.Instance.myData.genderNo;
			sceneOnline.myData.foundationDay  = SingletonCustom<NiftyNetwork>.Instance.myData.foundationDay;
			Debug.Log("1____________ " + SingletonCustom<NiftyNetwork>.Instance.myData.foundationDay);
			sceneOnline.myData.teamData       = SingletonCustom<NiftyNetwork>.Instance.myData.teamData;
			sceneOnline.myData.totalWin       = SingletonCustom<NiftyNetwork>.Instance.myData.totalWin;
			sceneOnline.myData.totalLose      = SingletonCustom<NiftyNetwork>.Instance.myData.totalLose;
			sceneOnline.myData.totalDraw      = SingletonCustom<NiftyNetwork>.Instance.myData.totalDraw;
          	sceneOnline.myData.weeklyWin      = SingletonCustom<NiftyNetwork>.Instance.myWeeklyData.weeklyWin;
            sceneOnline.myData.weeklyLose     = SingletonCustom<NiftyNetwork>.Instance.myWeeklyData.weeklyLose;
			sceneOnline.myData.tactics        = SingletonCustom<NiftyNetwork>.Instance.myData.tactics;
			sceneOnline.myData.achieve1       = SingletonCustom<NiftyNetwork>.Instance.myData.achieve1;
			sceneOnline.myData.achieve2       = SingletonCustom<NiftyNetwork>.Instance.myData.achieve2;
			sceneOnline.myData.achieveLink    = SingletonCustom<NiftyNetwork>.Instance.myData.achieveLink;
			sceneOnline.myData.noBattle       = SingletonCustom<NiftyNetwork>.Instance.myData.noBattle;

			// Cleared again here so that a later Show does not treat the session as a return from
			// battle.
			PlayerPrefs.SetInt(DEFINE_BATTLE,0);

			Debug.Log("週が変わったかどうか " + _data.reward.changeWeekly.ToString());

			Debug.Log("change_week_flg + " + PlayerPrefs.GetInt(PREF_CHANGE_WEEK_FLG, 1));

			//週が変わってない & フラグが立っていないかどうか
			if(!_data.reward.changeWeekly && PlayerPrefs.GetInt(PREF_CHANGE_WEEK_FLG, 0) == 0){

				if(StateType == STATE_TYPE.BATTLE_END){
					sceneOnline.battleDialog.ShowFrame();
					SetMyData();
					StateType = STATE_TYPE.NONE;

					if(PlayerPrefs.GetInt(DEFINE_BATTLE_RESULT,0)==0){ // 勝利
						sceneOnline.battleDialog.Show(OnlineBattleDialog.DIALOG_TYPE.BATTLE_WIN);
					}else if(PlayerPrefs.GetInt(DEFINE_BATTLE_RESULT,0)==1){ // 敗北
						sceneOnline.battleDialog.Show(OnlineBattleDialog.DIALOG_TYPE.BATTLE_LOSE);
					}else{ //引き分け
						sceneOnline.battleDialog.Show(OnlineBattleDialog.DIALOG_TYPE.BATTLE_DRAW);
					}
					if(sceneOnline.myData.totalWin!=0){
						PlayerPrefs.SetInt(DEFINE_BEFORE_WIN ,sceneOnline.myData.totalWin );
					}
					if(sceneOnline.myData.totalLose!=0){
						PlayerPrefs.SetInt(DEFINE_BEFORE_LOSE,sceneOnline.myData.totalLose );
					}
					if(sceneOnline.myData.totalDraw!=0){
						PlayerPrefs.SetInt(DEFINE_BEFORE_DRAW,sceneOnline.myData.totalDraw );
					}
					PlayerPrefs.Save();
				}else if(PlayerPrefs.GetInt("DEFINE_OPEN_RANKING",0)!=1){
					// A user whose two achievement indices are both 0 is given achieve1 1 and link
					// 0 locally before display.
					if(sceneOnline.myData.achieve1==0&&sceneOnline.myData.achieve2==0){
						sceneOnline.myData.achieve1    = 1;
						sceneOnline.myData.achieve2    = 0;
						sceneOnline.myData.achieveLink = 0;
					}
					SetMyData();
					// A noBattle value of 0 shows the BATTLE_LEFT dialog.
					if(sceneOnline.myData.noBattle==0){
						sceneOnline.battleDialog.Show(OnlineBattleDialog.DIALOG_TYPE.BATTLE_LEFT);
					}
					if(sceneOnline.myData.totalWin!=0){
						PlayerPrefs.SetInt(DEFINE_BEFORE_WIN ,sceneOnline.myData.totalWin );
					}
					if(sceneOnline.myData.totalLose!=0){
						PlayerPrefs.SetInt(DEFINE_BEFORE_LOSE,sceneOnline.myData.totalLose );
					}
					if(sceneOnline.myData.totalDraw!=0){
						PlayerPrefs.SetInt(DEFINE_BEFORE_DRAW,sceneOnline.myData.totalDraw );
					}
					PlayerPrefs.Save();

					// 全国遠征中のチームで更新があるかどうかチェック
					SchoolData.RestoreServerDatas(
						0,
						sceneOnline.myData.name,
						sceneOnline.myData.uniformNo,
						sceneOnline.myData.formationNo,
						sceneOnline.myData.genderNo,
						sceneOnline.myData.teamData,
						sceneOnline.myData.foundationDay,
						sceneOnline.myData.address,
						sceneOnline.myData.tactics,
						sceneOnline.myData.totalWin,
						sceneOnline.myData.totalLose,
						sceneOnline.myData.totalDraw,
						SchoolData.DataType.NETWORK_PROFILE);

					// The server profile has just been stored in NETWORK_PROFILE slot 0. This loop
					// scans own slots 0 to 3 and skips those not on national expedition. The first
					// slot that is on expedition decides the outcome. If it equals the profile,
					// nothing changes. If not, its name, uniform, team, formation and gender
					// replace myData, the other fields are reloaded from the server copy, the
					// profile is updated and isCheckedTeamDataChange is set.
					for (int i=0;i<4;i++){
						if(SchoolData.IsUseNationalExpedition(i,SchoolData.DataType.OWN)){
							if(SchoolData.GetSchoolData(0,SchoolData.DataType.NETWORK_PROFILE).EqualsValue(SchoolData.GetSchoolData(i,SchoolData.DataType.OWN),false)){
								break;
							}
							sceneOnline.myData.name           = SchoolData.GetSchoolName(i,SchoolData.SchoolNameType.NORMAL,SchoolData.DataType.OWN);
							sceneOnline.myData.uniformNo      = SchoolData.GetUniformNo(i,SchoolData.DataType.OWN);
							sceneOnline.myData.teamData       = SchoolData.ConvertServerHumanDatas(i,SchoolData.DataType.OWN);
							sceneOnline.myData.formationNo    = SchoolData.GetFormationNo(i,SchoolData.DataType.OWN);
							sceneOnline.myData.genderNo    = SchoolData.GetGenderNo(i,SchoolData.DataType.OWN);
							sceneOnline.myData.address 		  = SingletonCustom<NiftyNetwork>.Instance.myData.address;
							sceneOnline.myData.foundationDay  = SingletonCustom<NiftyNetwork>.Instance.myData.foundationDay;
							Debug.Log("2____________ " + SingletonCustom<NiftyNetwork>.Instance.myData.foundationDay);
							sceneOnline.myData.tactics        = SingletonCustom<NiftyNetwork>.Instance.myData.tactics;
							sceneOnline.myData.achieve1       = SingletonCustom<NiftyNetwork>.Instance.myData.achieve1;
							sceneOnline.myData.achieve2       = SingletonCustom<NiftyNetwork>.Instance.myData.achieve2;
							sceneOnline.myData.achieveLink    = SingletonCustom<NiftyNetwork>.Instance.myData.achieveLink;
							sceneOnline.myData.noBattle       = SingletonCustom<NiftyNetwork>.Instance.myData.noBattle;
							onlineProfile.UpdateData(true);
							isCheckedTeamDataChange = true;
							break;
						}
					}
					
					SetMyData();
				}

				// After a team change, this returns without showing the lobby; a later Login call
				// takes the branch at the top to show it. This check also runs after BATTLE_END.
				if(PlayerPrefs.GetInt("DEFINE_OPEN_RANKING",0)!=1){
					if(isCheckedTeamDataChange){
						return;
					}
					CheckAchieve(false);
					if(OnlineUserData.CheckNewAchieve()){
						newAchieveIcon.SetActive(true);
					}else{
						newAchieveIcon.SetActive(false);
					}
					Invoke("ShowInvoke",0.3f);
					StateType = STATE_TYPE.NONE;
					if(PlayerPrefs.GetInt("DEFINE_FIRST_HELP_MAIN",0)==0){
						sceneOnline.helpDialog.Show(OnlineHelpDialog.DIALOG_TYPE.HELP_MAIN);
						PlayerPrefs.SetInt("DEFINE_FIRST_HELP_MAIN",1);
					}
				}else{
					// With DEFINE_OPEN_RANKING set to 1, it goes to the ranking screen instead of
					// the lobby, including right after the battle result dialog.
					StateType = STATE_TYPE.RANKING;
					sceneOnline.ToRanking(0.5f);
					return;
				}
			} 
			
			//週が変わったか
			else if (_data.reward.changeWeekly || PlayerPrefs.GetInt(PREF_CHANGE_WEEK_FLG, 0) == 1) {
				
				// Week-change branch. The ranks are stored only while the flag is still 0, then
				// the flag is set to 1. It opens a dialog whose callback shows the reward dialog,
				// and moves to the profile screen with interaction turned off. A battle result is
				// not shown in this branch.
				if (PlayerPrefs.GetInt(PREF_CHANGE_WEEK_FLG, 0) == 0) {
					PlayerPrefs.SetInt(PREF_TEMP_RANK_WIN, _data.reward.winNum);
					PlayerPrefs.SetInt(PREF_TEMP_RANK_SCORE, _data.reward.scoreNum);
				}
				Debug.Log("先週勝利数ランク " + PlayerPrefs.GetInt(PREF_TEMP_RANK_WIN, 9999));
				Debug.Log("先週得点率ランク  " + PlayerPrefs.GetInt(PREF_TEMP_RANK_SCORE, 9999));

                PlayerPrefs.SetInt("DEFINE_CHANGE_WEEK_SIGN_UP", 0);
                PlayerPrefs.SetInt(PREF_CHANGE_WEEK_FLG, 1);
                SingletonCustom<DM>.Instance.OpenDialog(
                    DM.PARAM_LIST.DIALOG_TEXT, "全国遠征していたチームが" + System.Environment.NewLine + "帰ってきました！",
                    DM.PARAM_LIST.CALL_BACK, (System.Action)CallBackChangeWeekDialog,
                    DM.PARAM_LIST.SHOW_BACK_FADE, true
                );
                StateType = STATE_TYPE.PROFILE;
				sceneOnline.ToProfile(0.5f);
				onlineProfile.Interactable(false);
			}
		});
        
        
    }

    /// <summary>
    /// Passes the stored ranks to the reward dialog, or 9999 for any rank that was never stored.
    /// </summary>
    private void CallBackChangeWeekDialog() {

		onlineRankingRewardManager.ShowRewardDialog(PlayerPrefs.GetInt(PREF_TEMP_RANK_WIN, 9999),PlayerPrefs.GetInt(PREF_TEMP_RANK_SCORE, 9999));
		
    }

	/// <summary>
	/// Searches for a rival. A second search is blocked while one is shown. The japan animation and
	/// the search BGM start at once, before the reply arrives. On failure, the view and the BGM are
	/// reset and the state returns to NONE. The day count is not raised here, only in Fase1.
	/// </summary>
	public void FindRival() {
		if(SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg()){
			return;
		}
		if(StateType == STATE_TYPE.APPEAR_RIVAL){
			return;
		}
		japan.RandomStart();

		bool isFalse = false;

		SingletonCustom<NiftyNetwork>.Instance.CallFindRival((NiftyNetwork.ReturnData _data)=>{
			if(_data.result == NiftyNetwork.RESULT.FALSE){
				if(!isFalse){
					sceneOnline.accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.NONE);
					japan.DefaultPos();
					SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM,true);
					SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.ONLINE_BATTLE,true,0.0f, 0.75f,1,0.0f);
					StateType = STATE_TYPE.NONE;
					isFalse = true;
				}
				return;
			}else{
				if(isFalse){
					return;
				}
			}
			// Copies the server's rival data; the weekly counts come from rivalWeeklyData.
			sceneOnline.rivalData.name           = SingletonCustom<NiftyNetwork>.Instance.rivalData.schoolName;
			sceneOnline.rivalData.uniformNo      = SingletonCustom<NiftyNetwork>.Instance.rivalData.uniformNo;
			sceneOnline.rivalData.formationNo    = SingletonCustom<NiftyNetwork>.Instance.rivalData.formationNo;
			sceneOnline.rivalData.genderNo    = SingletonCustom<NiftyNetwork>.Instance.rivalData.genderNo;
			sceneOnline.rivalData.address        = SingletonCustom<NiftyNetwork>.Instance.rivalData.address;
			sceneOnline.rivalData.foundationDay        = SingletonCustom<NiftyNetwork>.Instance.rivalData.foundationDay;
			sceneOnline.rivalData.teamData       = SingletonCustom<NiftyNetwork>.Instance.rivalData.teamData;
			sceneOnline.rivalData.totalWin       = SingletonCustom<NiftyNetwork>.Instance.rivalData.totalWin;
			sceneOnline.rivalData.totalLose      = SingletonCustom<NiftyNetwork>.Instance.rivalData.totalLose;
			sceneOnline.rivalData.totalDraw      = SingletonCustom<NiftyNetwork>.Instance.rivalData.totalDraw;
			sceneOnline.rivalData.tactics        = SingletonCustom<NiftyNetwork>.Instance.rivalData.tactics;
          	sceneOnline.rivalData.achieve1       = SingletonCustom<NiftyNetwork>.Instance.rivalData.achieve1;
            sceneOnline.rivalData.achieve2       = SingletonCustom<NiftyNetwork>.Instance.rivalData.achieve2;
			sceneOnline.rivalData.achieveLink    = SingletonCustom<NiftyNetwork>.Instance.rivalData.achieveLink;
			sceneOnline.rivalData.noBattle       = SingletonCustom<NiftyNetwork>.Instance.rivalData.noBattle;
            sceneOnline.rivalData.weeklyWin      = SingletonCustom<NiftyNetwork>.Instance.rivalWeeklyData.weeklyWin;
            sceneOnline.rivalData.weeklyLose     = SingletonCustom<NiftyNetwork>.Instance.rivalWeeklyData.weeklyLose;


			// The rival is placed offscreen at x -900 and stays there until Fase1 slides it to x
			// -10.
			rivalUser.gameObject.SetActive(true);
			rivalUser.transform.localPosition = new Vector3(-900,rivalUser.transform.localPosition.y,rivalUser.transform.localPosition.z);
			
			SetRivalData();

			StartCoroutine("Fase0");

			// Moves the button frame to its hidden position. The profile button, the help button
			// and the battle count shift left and the reward button shifts up. MoveAdd is
			// relative, so each run adds the offset again.
			iTween.MoveTo(buttonFrame,iTween.Hash(
													"x",0,
													"y",-300,
													"time",0.4f,
													"islocal",true,
													"easetype",iTween.EaseType.easeOutQuad
			));

			iTween.MoveAdd(profileBt,iTween.Hash(
													"x",-500,
													"time",0.4f,
													"islocal",true,
													"easetype",iTween.EaseType.easeOutQuad
			));

			iTween.MoveAdd(buttleNum,iTween.Hash(
													"x",-1000,
													"time",0.4f,
													"islocal",true,
													"easetype",iTween.EaseType.easeOutQuad
			));

			iTween.MoveAdd(helpBt,iTween.Hash(
													"x",-500,
													"time",0.4f,
													"islocal",true,
													"easetype",iTween.EaseType.easeOutQuad
			));
			iTween.MoveAdd(rewardBt,iTween.Hash(
													"y",200,
													"time",0.4f,
													"islocal",true,
													"easetype",iTween.EaseType.easeOutQuad
			));

			// The state is set before the rival is stored in slot 0 of BATTLE_OPPONENT. Weekly
			// counts go where the own-profile call passes totals, and the rival's tactics are
			// saved as the CPU tactics.
			StateType = STATE_TYPE.APPEAR_RIVAL;
			SchoolData.RestoreServerDatas(0,
				sceneOnline.rivalData.name,
				sceneOnline.rivalData.uniformNo,
				sceneOnline.rivalData.formationNo,
				sceneOnline.rivalData.genderNo,
				sceneOnline.rivalData.teamData,
				sceneOnline.rivalData.foundationDay,
				sceneOnline.rivalData.address,
				sceneOnline.rivalData.tactics,
				sceneOnline.rivalData.weeklyWin,
				sceneOnline.rivalData.weeklyLose,
				sceneOnline.rivalData.weeklyLose,
				SchoolData.DataType.BATTLE_OPPONENT);
				GameSaveData.SetCpuTacticsType(sceneOnline.rivalData.tactics);
		});
		SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM,true);
		SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.ONLINE_FIND_RIVAL,true,0.0f, 0.75f,1,0.0f);

	}

	/// <summary>
	/// Runs CheckEvery20Win on every call, even when the rest is skipped. firstFlg true neither
	/// sets checkAchieveFlg nor runs the building step, but checkAchieveFlg still blocks the call.
	/// Each ladder below opens every tier whose threshold is met, so 25 unlocked items opens item
	/// indices 3, 2, 1 and 0. Achievements are loaded at the start and saved at the end.
	/// </summary>
	public void CheckAchieve(bool firstFlg = false){
		CheckEvery20Win();

		if(checkAchieveFlg){
			return;
		}else if(!firstFlg){
			checkAchieveFlg = true;
		}

		OnlineUserData.LoadNewAchieve();

		// 強化アイテム取得
		int numKyouka = GameSaveData.GetNumUnlockItem();
		Debug.Log("強化アイテム数 "+ GameSaveData.GetNumUnlockItem());
		// Item thresholds are 20, 15, 10 and 5 for indices 3 to 0. Twelve items opens indices 1
		// and 0.
		if(numKyouka >= 20){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.OPEN_ITEM,3);
		}
		if(numKyouka >= 15){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.OPEN_ITEM,2);
		}
		if(numKyouka >= 10){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.OPEN_ITEM,1);
		}
		if(numKyouka >= 5){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.OPEN_ITEM,0);
		}

		// ユニフォーム数取得
		int numUniform = GameSaveData.GetNumUnlockUniform();
		Debug.Log("ユニフォーム数 "+ GameSaveData.GetNumUnlockUniform());
		// Uniform thresholds are 30, 20, 10 and 5. Twelve uniforms opens indices 1 and 0.
		if(numUniform >= 30){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.OPEN_UNIFORM,3);
		}
		if(numUniform >= 20){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.OPEN_UNIFORM,2);
		}
		if(numUniform >= 10){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.OPEN_UNIFORM,1);
		}
		if(numUniform >= 5){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.OPEN_UNIFORM,0);
		}

		// 勝利数
		int win = sceneOnline.myData.totalWin;
		// Win thresholds run from 10 (index 0) to 5000 (index 10). A total of 650 wins opens
		// indices 5 down to 0.
		if(win >= 5000){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN,10);
		}
		if(win >= 3000){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN,9);
		}
		if(win >= 1500){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN,8);
		}
		if(win >= 1000){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN,7);
		}
		if(win >= 777){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN,6);
		}
		if(win >= 600){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN,5);
		}
		if(win >= 300){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN,4);
		}
		if(win >= 100){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN,3);
		}
		if(win >= 60){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN,2);
		}
		if(win >= 30){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN,1);
		}
		if(win >= 10){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_WIN,0);
		}

		// 敗北数
		int lose = sceneOnline.myData.totalLose;
		// Loss thresholds run from 10 (index 0) to 1000 (index 6). A total of 70 losses opens
		// indices 2, 1 and 0.
		if(lose >= 1000){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_LOSE,6);
		}
		if(lose >= 600){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_LOSE,5);
		}
		if(lose >= 300){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_LOSE,4);
		}
		if(lose >= 100){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_LOSE,3);
		}
		if(lose >= 60){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_LOSE,2);
		}
		if(lose >= 30){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_LOSE,1);
		}
		if(lose >= 10){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_LOSE,0);
		}

		// 対戦回数
		int battle = sceneOnline.myData.totalWin+sceneOnline.myData.totalLose+sceneOnline.myData.totalDraw;
		// The battle count is wins plus losses plus draws. For example, 40+15+5 = 60 passes 50, 20
		// and 10, opening indices 2, 1 and 0.
		if(battle >= 5000){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM,8);
		}
		if(battle >= 3000){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM,7);
		}
		if(battle >= 1000){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM,6);
		}
		if(battle >= 500){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM,5);
		}
		if(battle >= 200){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM,4);
		}
		if(battle >= 100){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM,3);
		}
		if(battle >= 50){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM,2);
		}
		if(battle >= 20){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM,1);
		}
		if(battle >= 10){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_BATTLE_NUM,0);
		}

		// 高校県大会優勝数
		if(GameSaveData.GetTournamentVictoryNum(GameSaveData.TournamentType.PREFECTURAL_COMPE) >= 1){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.TOURNAMENT_PREFECTURES_CHAMPION,0);
		}
		// 高校全国大会優勝数
		int nationalVictoryNum = GameSaveData.GetTournamentVictoryNum(GameSaveData.TournamentType.NATIONAL_COMPE);
		// National wins: 12 passes 10, 5 and 1, opening indices 2, 1 and 0.
		if(nationalVictoryNum >= 50){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.TOURNAMENT_NATIONAL_CHAMPION,5);
		}
		if(nationalVictoryNum >= 20){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.TOURNAMENT_NATIONAL_CHAMPION,4);
		}
		if(nationalVictoryNum >= 15){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.TOURNAMENT_NATIONAL_CHAMPION,3);
		}
		if(nationalVictoryNum >= 10){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.TOURNAMENT_NATIONAL_CHAMPION,2);
		}
		if(nationalVictoryNum >= 5){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.TOURNAMENT_NATIONAL_CHAMPION,1);
		}
		if(nationalVictoryNum >= 1){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.TOURNAMENT_NATIONAL_CHAMPION,0);
		}
		// 高校全国大会連覇数
		int nationalVictoryContinuityNum = GameSaveData.GetTournamentContinuityVictoryBestNum(GameSaveData.TournamentType.NATIONAL_COMPE);
		// This ladder uses the best winning streak, not the current one. A best streak of 3 opens
		// indices 1 and 0.
		if(nationalVictoryContinuityNum >= 5){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.TOURNAMENT_NATIONAL_CHAMPION_CONTINUITY,2);
		}
		if(nationalVictoryContinuityNum >= 3){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.TOURNAMENT_NATIONAL_CHAMPION_CONTINUITY,1);
		}
		if(nationalVictoryContinuityNum >= 2){
			OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.TOURNAMENT_NATIONAL_CHAMPION_CONTINUITY,0);
		}

		// 建物イベント
		if(!firstFlg){
			int startVal = sceneOnline.myData.address;
			int intervalVal = 92;
			for(int i = 0 ; i < OnlineUserData.AddressList.Length ; i++){
				OnlineUserData.OpenAchieve(startVal + (intervalVal),false);
			}
		}
		// Writes out all achievements opened in this pass.
		OnlineUserData.SaveNewAchieve();
	}

	/// <summary>
	/// 勝利数が20の倍数になるごとにステータスポイント付与
	/// </summary>
	private void CheckEvery20Win(){
		// Grants one status point for each 20 wins while the team has fewer than 40 points. Each
		// grant raises the threshold by 20 and recurses, so the recursion ends once the threshold
		// passes the win count. For example, with 65 wins, a threshold of 20 and 10 points, it
		// grants at 20, 40 and 60, leaving the threshold at 80.
		int win = sceneOnline.myData.totalWin;

		if(GameSaveData.GetTeamStatusPoint() < 40 &&
			win >= PlayerPrefs.GetInt(PREF_CHECK_EVERY_20_WIN,20)){

			PlayerPrefs.SetInt(PREF_CHECK_EVERY_20_WIN,PlayerPrefs.GetInt(PREF_CHECK_EVERY_20_WIN,20) + 20);

			GameSaveData.AddTeamStatusPoint(1,false);
			Debug.Log(GameSaveData.GetTeamStatusPoint() + " ステータスポイント**************************");

			PlayerPrefs.Save();
			// 再帰処理
			CheckEvery20Win();
		}
	}

	/// <summary>
	/// Reports Frame's own active flag. After Hide, it stays true until HideInvoke runs.
	/// </summary>
	public bool IsActive(){
		return Frame.activeSelf;
	}

	/// <summary>
	/// 相手が見つかったかどうかを返す
	/// </summary>
	/// <returns></returns>
	public bool IsEndFindRival(){
		// True once FindRival has received a rival and set APPEAR_RIVAL.
		return ( StateType == STATE_TYPE.APPEAR_RIVAL );
	}

}
