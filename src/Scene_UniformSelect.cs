/*
 * Runs the uniform-picking screen. Start builds one button per uniform from UniformListManager in
 * a two-row grid. Each OnEnable registers the screen as the top layer, snapshots the saved choice
 * into uniformNoBuf, and refreshes the preview and buttons through ResetData. Button taps reach
 * ClickUniformSelectBtn, which either writes the tapped uniform to save data at once or, on a
 * second tap of a locked one, offers the scene where it is earned. All reads and writes of the
 * choice go through SelectUniformNo and SetSelectUniformNo. Leaving by back or by a dialog
 * restores uniformNoBuf, while the decision button keeps the written choice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ユニフォーム選択シーンクラス定義
/// </summary>
public class Scene_UniformSelect : MonoBehaviour
{
	//ユニフォーム選択ボタン横隙間
	[SerializeField, Header("ユニフォームボタン横隙間")]
	private float BUTTON_HORIZONTAL_GAP = 48;
	//ユニフォーム選択ボタン縦隙間
	[SerializeField, Header("ユニフォームボタン縦隙間")]
	private float BUTTON_VERTICAL_GAP = 48;
	//ナビゲーターの大きさ
	[SerializeField, Header("ナビゲーターサイズ")]
	private float NAVIGATOR_SCALE = 0.8f;

	/// <summary>
	/// Scratch holder for the uniform id looked up inside loops; every use overwrites it first, so
	/// it carries no state between calls.
	/// </summary>
	private int uniformNoTemp;
	//ユニフォーム選択ボタン生成アンカー
	[SerializeField, Header("ユニフォームボタン生成アンカー")]
	private Transform uniformBtnCreateAnchor;
	//ユニフォーム選択ボタンプレハブ
	[SerializeField, Header("選択ボタンプレハブ")]
	private UniformSelectBtn selectUniformBtnPref;
	//ユニフォーム選択ボタン
	private UniformSelectBtn[] selectUniformBtn;
	//カミングスーンプレハブ
	[SerializeField, Header("カミングスーンプレハブ")]
	private GameObject comingSoonPref;
	//性別フラグ
	private bool isFemale = false;
	//ユニフォーム選択マネージャー
	[SerializeField, Header("選択ユニフォームマネージャー")]
	private UniformSelectManager uniformSelectManager;
	//ユニフォーム選択フレーム
	[SerializeField, Header("ユニフォーム選択フレーム")]
	private Transform selectUniformFrame;
	//選択バックアップ
	private int uniformNoBuf;
	//決定ボタン
	[SerializeField, Header("決定ボタン")]
	tk2dButtonController decisionBtn;
	//エリアセレクトボタン
	[SerializeField, Header("エリアセレクトボタン")]
	tk2dButtonController areaSelectBtn;
	//性別ボタン画像
	[SerializeField, Header("性別ボタン画像")]
	private tk2dSprite genderSprite;
	//スクロール
	[SerializeField, Header("スクロール")]
	ScrollManager scrollManager;
	//スクロールバー
	[SerializeField, Header("スクロールバー")]
	GameObject scrollBar;
	//ナビゲーターアンカー
	[SerializeField, Header("ナビゲーターアンカー")]
	Transform navigatorAnchor;
	//コラボアンカーリスト
	[SerializeField, Header("コラボアンカーリスト")]
	GameObject[] collaboAnchorList;
	//各ユニフォームのコラボ先
	int[] collaboNoData = { 38, 39, 40, 41, 42 };

	/// <summary>
	/// Cancels the PlayTutorial invoke scheduled in OnEnable, so a screen hidden within 0.1 s does
	/// not run it later.
	/// </summary>
	void OnDisable()
    {
		CancelInvoke();
    }

	/// <summary>
	/// SceneManager calls this when the layer is closed; the close type is ignored and it behaves
	/// like the back button, restoring the snapshot.
	/// </summary>
	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		ReturnScene();
	}

	// 自分のレイヤー状態にする
	private void OpenLayer()
	{
		// IsActive compares against this same delegate, so this registration must happen before
		// any tap handler can pass its guard.
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	// 自分のレイヤーが一番上かどうか
	private bool IsActive()
	{
		// This is true only while LayerEnd is the newest registered close callback, so a layer
		// registered on top makes every tap handler here return early.
		return (SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd);
	}

	/// <summary>
	/// Runs on every reopen; on the first show it runs before Start.
	/// </summary>
	void OnEnable()
	{
		// The team-edit music starts only if it is not already playing, so arriving from a screen
		// that plays it keeps it going without a restart.
		if (!SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.TEAM_EDIT))
		{
			SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
			SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.TEAM_EDIT, true, 0.0f, 0.75f);
		}

		OpenLayer();
		// Gender comes from the school-edit scene object under SceneManager when it exists;
		// otherwise isFemale keeps its previous value, which is false on first show.
		Transform schoolEditTf = SingletonCustom<SceneManager>.Instance.transform.Find("Scene_SchoolEdit(Clone)");
		if (schoolEditTf != null)
		{
			Scene_SchoolEdit schoolEdit = schoolEditTf.GetComponent<Scene_SchoolEdit>();
			if (schoolEdit != null)
			{
				isFemale = schoolEdit.genderType == SchoolData.GenderType.FEMALE;
				genderSprite.SetSprite(isFemale ? "tex_female" : "tex_male");
			}
		}
		// On the first enable selectUniformBtn is still null because Start has not run, so
		// ResetData only updates the preview and Start places the frame.
		ResetData();
		AdManager.Instance.ShowFullScreen();
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
		Invoke(nameof(PlayTutorial), 0.1f);
	}

	private void Start()
	{
		// 選択中の装備ボタン生成
		selectUniformBtn = new UniformSelectBtn[SingletonCustom<UniformListManager>.Instance.GetNum()];
		// With an odd count the last column has an empty lower slot, which is filled below with
		// the coming-soon object.
		bool isComingSoon = false;
		if (selectUniformBtn.Length % 2 != 0)
        {
			isComingSoon = true;
        }
		CalcManager.mCalcVector3.z = 0;
		for (int i = 0; i < selectUniformBtn.Length; i++)
		{
			// Buttons fill each column top then bottom: index 5 with gaps of 48 gives column 2 and
			// row 1, so x = 96 and y = -48.
			CalcManager.mCalcVector3.x = (i / 2) * BUTTON_HORIZONTAL_GAP;
			CalcManager.mCalcVector3.y = (i % 2) * -BUTTON_VERTICAL_GAP;

			selectUniformBtn[i] = Instantiate(selectUniformBtnPref, uniformBtnCreateAnchor.position + CalcManager.mCalcVector3, Quaternion.identity);
			// Parenting to the anchor lets scrolling the anchor move the whole grid.
			selectUniformBtn[i].transform.parent = uniformBtnCreateAnchor;

			// Button index i maps to a uniform id through the display order, so the two differ;
			// the tap callback receives both.
			uniformNoTemp = SingletonCustom<UniformListManager>.Instance.GetSelectuniformOrder()[i];
			selectUniformBtn[i].SetData(i, uniformNoTemp, isFemale, ClickUniformSelectBtn, GameSaveData.IsUnlockUniform(uniformNoTemp));
			selectUniformBtn[i].ChangeCharaMaterial(uniformNoTemp, isFemale);
		}

		// 空き枠にカミングスーン表示
		if (isComingSoon)
		{
			// Uses the next free index: for 7 buttons, x = 3 * 48 = 144 and y = -48, the empty
			// lower slot of the last column.
			CalcManager.mCalcVector3.x = (selectUniformBtn.Length / 2) * BUTTON_HORIZONTAL_GAP;
			CalcManager.mCalcVector3.y = (selectUniformBtn.Length % 2) * -BUTTON_VERTICAL_GAP;
			Instantiate(comingSoonPref, uniformBtnCreateAnchor.position + CalcManager.mCalcVector3, Quaternion.identity).transform.parent = uniformBtnCreateAnchor;
		}

		// 選ばれているギア表示設定
		for (int i = 0; i < SingletonCustom<UniformListManager>.Instance.GetSelectuniformOrder().Length; i++)
		{
			// Moves the selection frame onto the button showing the saved uniform; if no button
			// matches, the frame keeps its parent but is still reset to local origin below.
			if (SingletonCustom<UniformListManager>.Instance.GetSelectuniformOrder()[i] == SelectUniformNo())
			{
				selectUniformFrame.parent = selectUniformBtn[i].Button().transform;
				break;
			}
		}
		selectUniformFrame.SetLocalPosition(0, 0, 0);
		selectUniformFrame.SetLocalScale(1, 1, 1);

		// Scroll limit: there are (count + 1) / 2 columns and three fit without scrolling. For 10
		// buttons, 5 columns give -(5 - 3) * 48 = -96; six or fewer buttons give 0.
		scrollManager.SetEndAnchorPos(-Mathf.Max(0, (selectUniformBtn.Length + 1) / 2 - 3) * BUTTON_HORIZONTAL_GAP, 0, 0);
	}

	// データータリセット
	private void ResetData()
	{
		// Takes the snapshot on every enable; the back button and the leaving dialogs write it
		// back, which discards choices tapped since.
		uniformNoBuf = SelectUniformNo();
		uniformSelectManager.SetUniformNo(SelectUniformNo(), uniformNoBuf, isFemale);
		uniformSelectManager.ChangeCharaMaterial(SelectUniformNo(), isFemale);
		// Shows only the collaboration anchor whose collaboNoData entry equals the selected
		// uniform; collaboAnchorList needs at least as many entries as collaboNoData.
		for (int i = 0; i < collaboNoData.Length; i++)
		{
			collaboAnchorList[i].SetActive(collaboNoData[i] == SelectUniformNo());
		}
		if (selectUniformBtn != null)
		{
			// 選ばれているギア表示設定
			for (int i = 0; i < SingletonCustom<UniformListManager>.Instance.GetSelectuniformOrder().Length; i++)
			{
				if (SingletonCustom<UniformListManager>.Instance.GetSelectuniformOrder()[i] == SelectUniformNo())
				{
					selectUniformFrame.parent = selectUniformBtn[i].Button().transform;
					break;
				}
			}
			selectUniformFrame.SetLocalPosition(0, 0, 0);
			selectUniformFrame.SetLocalScale(1, 1, 1);
			// Unlock state and gender are re-read from save data and isFemale on each enable, not
			// only when the buttons are built.
			for (int i = 0; i < selectUniformBtn.Length; i++)
			{
				uniformNoTemp = SingletonCustom<UniformListManager>.Instance.GetSelectuniformOrder()[i];
				selectUniformBtn[i].SetUnlockData(GameSaveData.IsUnlockUniform(uniformNoTemp));
				selectUniformBtn[i].ChangeCharaMaterial(uniformNoTemp, isFemale);
			}

		}
		// The scroll bar shows only in single mode or while school data is being edited.
		scrollBar.gameObject.SetActive(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE) || GameSaveData.IsEditSchoolData());
	}

	private void PlayTutorial()
    {

	}

    private void Update()
    {
		// Scrolling is switched off on each frame while another layer is on top.
		scrollManager.SetDisableFlg(!IsActive());
	}

    // ユニフォーム選択ボタンタップ
    public void ClickUniformSelectBtn(int _no, int _uniformNo)
    {
        // Taps during a scroll motion are dropped, so dragging the grid does not also select.
        if (!IsActive() || scrollManager.IsScrollMove())
        {
            return;
        }
		if (scrollManager.IsScrollFlg())
        {
			return;
        }

        // A locked uniform is selected on the first tap like any other. Only tapping it again
        // while it is the shown one opens a dialog. The three tables are tried in order, and the
        // gacha text covers ids found in none of them.
        if (!selectUniformBtn[_no].IsUnlock() && _uniformNo == uniformSelectManager.GetSelectUniformNo())
		{
			if (GameDataParams.UNIFORM_UNLOCK_DESC.ContainsKey(_uniformNo))
			{
				SingletonCustom<DM>.Instance.OpenDialog(new object[]{
					DM.PARAM_LIST.DIALOG_TEXT, GameDataParams.UNIFORM_UNLOCK_DESC[_uniformNo],
					DM.PARAM_LIST.BUTTON_TEXT, DM.List("閉じる", "全国遠征へ"),
					DM.PARAM_LIST.CALL_BACK, DM.List(null, MoveSceneOnlineBattleCheck),
					DM.PARAM_LIST.IS_LEFAT_BACK_BUTTON, true
				});
			}
			else if (GameDataParams.UNIFORM_1VS1_UNLOCK_DESC.ContainsKey(_uniformNo))
			{
				SingletonCustom<DM>.Instance.OpenDialog(new object[]{
					DM.PARAM_LIST.DIALOG_TEXT, GameDataParams.UNIFORM_1VS1_UNLOCK_DESC[_uniformNo],
					DM.PARAM_LIST.BUTTON_TEXT, DM.List("閉じる", "1VS1対戦へ"),
					DM.PARAM_LIST.CALL_BACK, DM.List(null, MoveSceneRandomMatchCheck),
					DM.PARAM_LIST.IS_LEFAT_BACK_BUTTON, true
				});
			}
			else if (GameDataParams.UNIFORM_TOURNAMENT_UNLOCK_DESC.ContainsKey(_uniformNo))
			{
				SingletonCustom<DM>.Instance.OpenDialog(new object[]{
					DM.PARAM_LIST.DIALOG_TEXT, GameDataParams.UNIFORM_TOURNAMENT_UNLOCK_DESC[_uniformNo],
					DM.PARAM_LIST.BUTTON_TEXT, DM.List("閉じる", "トーナメント"),
					DM.PARAM_LIST.CALL_BACK, DM.List(null, MoveSceneTournamentCheck),
					DM.PARAM_LIST.IS_LEFAT_BACK_BUTTON, true
				});
			}
			else
			{
				SingletonCustom<DM>.Instance.OpenDialog(new object[]{
					DM.PARAM_LIST.DIALOG_TEXT, "ガチャで獲得することで" + Environment.NewLine + "解放されます",
					DM.PARAM_LIST.BUTTON_TEXT, DM.List("閉じる", "ガチャへ"),
					DM.PARAM_LIST.CALL_BACK, DM.List(null, MoveSceneGachaCheck),
					DM.PARAM_LIST.IS_LEFAT_BACK_BUTTON, true
				});
			}
		}
		else
		{
			// Writes the choice to save data at once, even when locked; ClickDecisionBtn later
			// rejects a locked one.
			SelectUniform(_no, _uniformNo, selectUniformBtn[_no].IsUnlock());
		}
		// Runs in both branches, so the collaboration anchor follows the tapped uniform even when
		// only a dialog opened.
		for (int i = 0; i < collaboNoData.Length; i++)
		{
			collaboAnchorList[i].SetActive(collaboNoData[i] == _uniformNo);
		}
		if (SingletonCustom<AudioManager>.Instance != null)
		{
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		}
	}

    // ガチャへ移動
    private void MoveSceneGachaCheck()
    {
        // While school data is being edited, moving away needs a yes in a confirm dialog; no
        // closes the dialog and stays here.
        if (GameSaveData.IsEditSchoolData())
        {
			SingletonCustom<DM>.Instance.OpenDialog(new object[]{
				DM.PARAM_LIST.DIALOG_TEXT, "編集した内容が" + Environment.NewLine + "反映されませんが" + Environment.NewLine + "よろしいですか？",
				DM.PARAM_LIST.BUTTON_TEXT, DM.List("はい", "いいえ"),
				DM.PARAM_LIST.CALL_BACK, DM.List(MoveSceneGacha, null)
			});
		}
        else
        {
			MoveSceneGacha();
		}
	}
    private void MoveSceneGacha()
    {
		// Leaving through an unlock dialog drops the locked preview, as the back button does.
		SetSelectUniformNo(uniformNoBuf);
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.GACHA);
		// The edit flag is cleared only when leaving this way, so unsaved school edits are
		// dropped.
		GameSaveData.SetEditSchoolData(false);
	}

	//オンライン対戦へ移動
	private void MoveSceneOnlineBattleCheck()
	{
		if (GameSaveData.IsEditSchoolData())
		{
			SingletonCustom<DM>.Instance.OpenDialog(new object[]{
				DM.PARAM_LIST.DIALOG_TEXT, "編集した内容が" + Environment.NewLine + "反映されませんが" + Environment.NewLine + "よろしいですか？",
				DM.PARAM_LIST.BUTTON_TEXT, DM.List("はい", "いいえ"),
				DM.PARAM_LIST.CALL_BACK, DM.List(MoveSceneOnlineBattle, null)
			});
		}
		else
		{
			MoveSceneOnlineBattle();
		}
	}
	//オンライン対戦へ移動
	public void MoveSceneOnlineBattle()
	{
		// Leaving through an unlock dialog drops the locked preview, as the back button does.
		SetSelectUniformNo(uniformNoBuf);
		PlayerPrefs.SetInt("DEFINE_OPEN_RANKING", 0);
		// The mode is set before the scene change, so the next scene sees network mode.
		GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.NETWORK);
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ONLINE_BATTLE);
		GameSaveData.SetEditSchoolData(false);
	}

	//1VS1対戦へ移動
	private void MoveSceneRandomMatchCheck()
	{
		if (GameSaveData.IsEditSchoolData())
		{
			SingletonCustom<DM>.Instance.OpenDialog(new object[]{
				DM.PARAM_LIST.DIALOG_TEXT, "編集した内容が" + Environment.NewLine + "反映されませんが" + Environment.NewLine + "よろしいですか？",
				DM.PARAM_LIST.BUTTON_TEXT, DM.List("はい", "いいえ"),
				DM.PARAM_LIST.CALL_BACK, DM.List(MoveSceneRandomMatch, null)
			});
		}
		else
		{
			MoveSceneRandomMatch();
		}
	}
	//1VS1対戦へ移動
	public void MoveSceneRandomMatch()
	{
		// Leaving through an unlock dialog drops the locked preview, as the back button does.
		SetSelectUniformNo(uniformNoBuf);
		// A missing "DEFINE_SIGN_UP" key counts as 0, which sends the player to event select
		// without changing the game mode.
		if (PlayerPrefs.GetInt("DEFINE_SIGN_UP",0) == 0)
		{
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.EVENT_SELECT);
		}
		else
		{
			GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.RANDOM_MATCH);
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.RANDOM_MATCH);
		}
		GameSaveData.SetEditSchoolData(false);
	}

	//トーナメント中断部屋へ移動
	private void MoveSceneTournamentCheck()
	{
		if (GameSaveData.IsEditSchoolData())
		{
			SingletonCustom<DM>.Instance.OpenDialog(new object[]{
				DM.PARAM_LIST.DIALOG_TEXT, "編集した内容が" + Environment.NewLine + "反映されませんが" + Environment.NewLine + "よろしいですか？",
				DM.PARAM_LIST.BUTTON_TEXT, DM.List("はい", "いいえ"),
				DM.PARAM_LIST.CALL_BACK, DM.List(MoveSceneTournament, null)
			});
		}
		else
		{
			MoveSceneTournament();
		}
	}
	//トーナメント中断部屋へ移動
	public void MoveSceneTournament()
	{
		// Leaving through an unlock dialog drops the locked preview, as the back button does.
		SetSelectUniformNo(uniformNoBuf);
		// Same sign-up gate as MoveSceneRandomMatch; only a nonzero value sets tournament mode and
		// opens the tournament scene.
		if (PlayerPrefs.GetInt("DEFINE_SIGN_UP", 0) == 0)
		{
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.EVENT_SELECT);
		}
		else
		{
			GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT);
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TOURNAMENT);
		}
		GameSaveData.SetEditSchoolData(false);
	}

	// ユニフォーム選択
	private void SelectUniform(int _no, int _uniformNo, bool _unlock = false)
	{
		uniformSelectManager.SetUniformNo(_uniformNo, uniformNoBuf, isFemale);
		uniformSelectManager.ChangeCharaMaterial(_uniformNo, isFemale);
		// Save data follows every tap, which is why every leaving path except the decision button
		// restores uniformNoBuf.
		SetSelectUniformNo(_uniformNo);
		selectUniformFrame.parent = selectUniformBtn[_no].Button().transform;
		selectUniformFrame.SetLocalPosition(0,0,0);
		selectUniformFrame.SetLocalScale(1, 1, 1);
		selectUniformFrame.gameObject.SetActive(true);
	}

	// ユニフォームがアンロックされているかチェック
	private bool CheckUnlockRacket(int _racketNo)
	{
		// Maps a uniform id back to its button through the display order; an id with no button
		// counts as locked.
		for (int i = 0; i < selectUniformBtn.Length; i++)
		{
			if (SingletonCustom<UniformListManager>.Instance.GetSelectuniformOrder()[i] == _racketNo)
			{
				return selectUniformBtn[i].IsUnlock();
			}
		}
		return false;
	}

	// ユニフォーム未解放使用時エラー
	private void OpenDialogSeleCanNotUseRacket()
	{
		SingletonCustom<DM>.Instance.OpenDialog(new object[]{ DM.PARAM_LIST.DIALOG_TEXT, "解放されていない" + Environment.NewLine + "ユニフォームが" + Environment.NewLine + "選択されています"});
	}

	// ユニフォームが残りがない
	private void OpenDialogSeleNotRestOfNumUniform()
	{
		SingletonCustom<DM>.Instance.OpenDialog(new object[]{ DM.PARAM_LIST.DIALOG_TEXT, "他のチームがすべて使用してい" + Environment.NewLine + "るため使用できません"});
	}

	// ユニフォーム選択データ登録
	private void SetSelectUniformNo(int _no)
	{
		// The three branches pick the storage slot: the school-edit slot, the single-mode slot
		// keyed by -1, or the slot of the player from GetUniformSelectPlayrNo. SelectUniformNo
		// must branch the same way to read back what is written here.
		if (GameSaveData.IsEditSchoolData())
		{
			GameSaveData.SetSchoolEditSelectUniformNo(_no);
		}
		else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE))
		{
			GameSaveData.SetSelectUniformNo(_no, -1, true);
		}
		else
		{
			GameSaveData.SetSelectUniformNo(_no, PlayerNo(), true);
		}
	}

	// ユニフォーム選択データ取得
	private int SelectUniformNo()
	{
		if (GameSaveData.IsEditSchoolData())
		{
			return GameSaveData.GetSchoolEditSelectUniformNo();
		}
		else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE))
		{
			return GameSaveData.GetSelectUniformNo(-1);
		}
		return GameSaveData.GetSelectUniformNo(PlayerNo());
	}

	// プレイヤー番号データ取得
	private int PlayerNo()
	{
		return GameSaveData.GetUniformSelectPlayrNo();
	}

	// 戻るボタンタップ
	public void ClickReturnBtn()
	{
		// Ignored while another layer is on top.
		if (!IsActive())
		{
			return;
		}
		ReturnScene();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	private void ReturnScene()
	{
		// Restores the snapshot before leaving, undoing choices tapped on this screen.
		SetSelectUniformNo(uniformNoBuf);
		// Back goes to school edit while editing, and to item select otherwise.
		if (GameSaveData.IsEditSchoolData())
		{
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.SCHOOL_EDIT);
		}
		else
		{
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ITEM_SELECT);
		}
	}

	// 決定ボタンタップ
	public void ClickDecisionBtn()
	{
		if (!IsActive())
		{
			return;
		}

		// Stops a locked uniform that was selected by a tap from being confirmed.
		if (!CheckUnlockRacket(SelectUniformNo()))
		{
			OpenDialogSeleCanNotUseRacket();
			return;
		}

		// The remaining-count check applies only while school data is being edited.
		if (uniformSelectManager.NotRestOfNum() && GameSaveData.IsEditSchoolData())
		{
			OpenDialogSeleNotRestOfNumUniform();
			return;
		}

		if (GameSaveData.IsEditSchoolData())
		{
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.SCHOOL_EDIT);
		}
		else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE))
		{
			// In single mode a native ad is shown, and the main game starts only when
			// StartCallBack runs after loading.
			AdManager.Instance.ShowNativeAd(0, true);
			AdManager.Instance.NativeLoadStart(StartCallBack);
		}
		else
		{
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ITEM_SELECT);
		}
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	// 性別ボタンタップ
	public void ClickGenderBtn()
	{
		if (!IsActive())
		{
			return;
		}

		// Gender flips only on screen; nothing here saves it, and OnEnable re-reads it from the
		// school-edit scene when that scene exists.
		isFemale = !isFemale;
		uniformSelectManager.ChangeCharaMaterial(uniformSelectManager.GetSelectUniformNo(), isFemale);
		for (int i = 0; i < selectUniformBtn.Length; i++)
		{
			uniformNoTemp = SingletonCustom<UniformListManager>.Instance.GetSelectuniformOrder()[i];
			selectUniformBtn[i].ChangeCharaMaterial(uniformNoTemp, isFemale);
		}
		genderSprite.SetSprite(isFemale ? "tex_female" : "tex_male");
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}
	private void StartCallBack()
    {
		SingletonCustom<SceneManager>.Instance.HideLoadingText();
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME);
	}

	// ユニフォーム全解放仮ボタンタップ
	public void ClickAllUnlockUniformBtn()
	{
		// Adds one owned copy of each uniform index from 0 to GetNum() - 1 without saving each
		// one, then saves PlayerPrefs once.
		for (int i = 0; i < SingletonCustom<UniformListManager>.Instance.GetNum(); i++)
		{
			GameSaveData.AddUniformHaveNum(i, 1, false);
		}
		PlayerPrefs.Save();
		// Reloading the current scene rebuilds every button, so the new unlock state shows.
		SingletonCustom<SceneManager>.Instance.NextScene(SingletonCustom<SceneManager>.Instance.GetNowScene());
	}

	//キャラ表示ボタン
	public void ClickShowChara()
    {
		
	}

	// コラボボタンタップ
	public void ClickCollaboButton(int _app)
	{
		if (!IsActive())
		{
			return;
		}

		// The int argument is cast to a HouseAdType value, and the URL to open comes from
		// HouseAdManager.
		Application.OpenURL(SingletonCustom<HouseAdManager>.Instance.GetAppUrl((HouseAdManager.HouseAdType)_app));
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}
}
