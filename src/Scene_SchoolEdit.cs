/*
 * Runs the team-edit screen for one of the player's own schools. On enable it builds the four
 * character plates once. It then loads the school's name, type suffix, uniform, gender, team
 * status and characters into local fields, and on returning from the uniform, status or item
 * sub-scenes it merges back what that sub-scene left in GameSaveData. Edits stay in these fields
 * and plates until the decision button writes everything to SchoolData with a single
 * PlayerPrefs.Save, while the return button compares them with stored data and asks before
 * discarding. Input is gated by the layer check, the scroll state and a counter of running swap
 * tweens.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;

public class Scene_SchoolEdit : MonoBehaviour
{
	public enum EDIT_TIMING
	{
		BEFOR,
		AFTER
	}

	/// <summary>
	/// NONE means idle. POSITION_TYPE marks a first plate picked for a swap. UNIFORM, STATUS and
	/// ITEM record which sub-scene was opened, so SchoolDataSettings knows which result to read
	/// back.
	/// </summary>
	public enum EDIT_TYPE
	{
		NONE,
		POSITION_TYPE,
		UNIFORM,
		ITEM,
		STATUS
	}

	/// <summary>
	/// Reset to NONE at the end of every SchoolDataSettings, after any sub-scene result has been
	/// merged.
	/// </summary>
	private EDIT_TYPE editType;

	/// <summary>
	/// Plate index 0-3 chosen for a position swap or an item change; the ITEM case in
	/// SchoolDataSettings writes the returned item to this plate.
	/// </summary>
	private int editCharacterNo;

	[SerializeField]
	[Header("選択フレーム(前後)")]
	private Transform selectFrame;

	[SerializeField]
	[Header("スクロールマネージャー")]
	private ScrollManager scrollManager;

	/// <summary>
	/// Created on first use in ChangeCharaMaterial and reused afterwards.
	/// </summary>
	private CharaUniform charaUniform;

	[SerializeField]
	[Header("キャラアンカー")]
	private Transform charaAnchor;

	/// <summary>
	/// Captured only on a full reload; CallBackCompleteChange uses it to pick the scene after
	/// saving.
	/// </summary>
	private SceneManager.SceneType prevSceneType;

	private bool isInit;

	[SerializeField]
	[Header("性別マーク画像")]
	private tk2dSprite genderSprite;

	[SerializeField]
	[Header("性別ボタン画像")]
	private tk2dButtonController genderBtnSprite;

	[SerializeField]
	[Header("性別ボタンロック")]
	private GameObject genderLock;

	[SerializeField]
	[Header("メドレー選手選択フェード")]
	private GameObject[] selectMedleyCharafade;

	/// <summary>
	/// Compared against the loop index 0-3 in ClickUniformBtn and ClickItemBtn to substitute this
	/// screen's unsaved values for this school's slot.
	/// </summary>
	private int schoolNo;

	[SerializeField]
	[Header("学校名")]
	private InputFieldCustom schoolName;

	/// <summary>
	/// Name text before keyboard input starts, restored when OnInputComplete rejects the new text.
	/// </summary>
	private string schoolNameBackUp;

	[SerializeField]
	[Header("キャラデータ素")]
	private CharacterDataPlate characterDataPlatePref;

	private int uniformNo;

	[HideInInspector]
	public SchoolData.GenderType genderType;

	/// <summary>
	/// Number of swap tweens still running: set to 2 when a swap starts, and each tween's end
	/// callback lowers it. Buttons and scrolling stay blocked until it is back to 0.
	/// </summary>
	private int isReplaceAnimation;

	[SerializeField]
	[Header("学校名プルダウン")]
	private GameObject[] schoolNamePulldownList;

	[SerializeField]
	[Header("学校名編集不可フェード")]
	private GameObject schoolNameLockFade;

	[SerializeField]
	[Header("学校タイプテキスト")]
	private TextMeshPro schoolTypeText;

	private bool isShowSchoolNamePulldown;

	private bool isAnimationPulldown;

	/// <summary>
	/// Vertical gap between plates; plate 2 sits 2 * 175 = 350 below the prefab's y.
	/// </summary>
	private float BUTTON_SPACE = 175f;

	private CharacterDataPlate[] characterDataPlates = new CharacterDataPlate[4];

	/// <summary>
	/// Working copy of the team status, edited through the TEAM_STATUS scene and written only on
	/// decision.
	/// </summary>
	private int[] statusParams = new int[4];

	/// <summary>
	/// Index 0 is the first pulldown entry's open y, and index 1 is the step between entries; both
	/// are filled in the init block of SchoolDataSettings.
	/// </summary>
	private float[] pulldownSpace = new float[2];

	private float PULLDOWN_ANI_TIME = 0.5f;

	/// <summary>
	/// PlayerPrefs key holding the current name text, written on every enable and after every name
	/// input.
	/// </summary>
	public static string PREF_TEMP_SCHOOL_NAME = "PREF_TEMP_SCHOOL_NAME";

	private void OnDisable()
	{
		CancelInvoke();
	}

	/// <summary>
	/// Registered as the layer-close callback, so closing this layer leaves the scene through
	/// ReturnScene without the discard prompt.
	/// </summary>
	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		ReturnScene();
	}

	private void OpenLayer()
	{
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	/// <summary>
	/// True only while this screen's callback is the current layer-close callback. Any dialog or
	/// help layer opened on top makes this false and blocks input.
	/// </summary>
	private bool IsActive()
	{
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
	}

	/// <summary>
	/// BGM is restarted only if it is not already playing, so coming back from sub-scenes keeps the
	/// music going. Selection frame and medley-choice UI are reset on every enable, and ads are
	/// shown only on entry from edit-select or online battle.
	/// </summary>
	private void OnEnable()
	{
		if (!SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.TEAM_EDIT))
		{
			SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, isFadeOut: true);
			SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.TEAM_EDIT);
		}
		OpenLayer();
		SchoolDataSettings();
		selectFrame.gameObject.SetActive(value: false);
		for (int i = 0; i < characterDataPlates.Length; i++)
		{
			characterDataPlates[i].ShowSetMedleyCharaBtn(isShow: false);
		}
		for (int j = 0; j < selectMedleyCharafade.Length; j++)
		{
			selectMedleyCharafade[j].SetActive(value: false);
		}
		if (SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.SCHOOL_EDIT_SELECT) || SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.ONLINE_BATTLE))
		{
			AdManager.Instance.ShowFullScreen(0);
			AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, isReShow: true);
		}
	}

	public void SchoolDataSettings()
	{
		// One-time setup: creates the plates, measures the pulldown and hooks the name field.
		if (!isInit)
		{
			// The plates start at the scroll object's position plus the prefab's local offset.
			// Each following plate is placed 175 lower and 50 lower in z, then parented under the
			// scroll object.
			CalcManager.mCalcVector3 = scrollManager.GetScrollObj().position;
			CalcManager.mCalcVector3 += characterDataPlatePref.transform.localPosition;
			for (int i = 0; i < 4; i++)
			{
				characterDataPlates[i] = UnityEngine.Object.Instantiate(characterDataPlatePref, CalcManager.mCalcVector3, Quaternion.identity, scrollManager.GetScrollObj());
				CalcManager.mCalcVector3.y -= BUTTON_SPACE;
				CalcManager.mCalcVector3.z -= 50f;
				// Init hands every plate its index i and these handlers, so the plate's buttons
				// call back here with 0-3.
				characterDataPlates[i].Init(i, ClickPositionTypeBtn, ClickItemBtn, ClickIsMedleyChara, StartEditCharacterName, DontEditCharacterName);
			}
			pulldownSpace[0] = schoolNamePulldownList[0].transform.localPosition.y;
			// Step = second entry y minus first entry y. For example, authored y values of -60 and
			// -120 give pulldownSpace = {-60, -60}, so the open entries land at -60, -120, -180
			// and so on.
			pulldownSpace[1] = 0f - (pulldownSpace[0] - schoolNamePulldownList[1].transform.localPosition.y);
			schoolName.OnInputStart = OnInputStart;
			schoolName.OnInputComplete = OnInputComplete;
			schoolName.OnInputOpenCancel = DontEditSchoolName;
			SingletonRuntime<Scene_Help>.Instance.ShowHelp(Scene_Help.HelpType.SCHOOL_EDIT_MODE);
			isInit = true;
		}
		schoolNo = SchoolData.GetSelectSchoolNo();
		// Full reload only on fresh entry from these three scenes. Returning from uniform, status
		// or item selection keeps the unsaved edits in the fields and plates.
		if (SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.SCHOOL_EDIT_SELECT) || SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.GAME_SETTING) || SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.ONLINE_BATTLE))
		{
			for (int j = 0; j < characterDataPlates.Length; j++)
			{
				characterDataPlates[j].SetCharacterData(schoolNo, SchoolData.DataType.OWN);
			}
			uniformNo = SchoolData.GetUniformNo(schoolNo);
			genderType = SchoolData.GetGenderType(schoolNo);
			genderSprite.SetSprite((genderType == SchoolData.GenderType.MALE) ? "tex_male" : "tex_female");
			genderBtnSprite.TextureName = ((genderType == SchoolData.GenderType.FEMALE) ? "underlay84" : "underlay85");
			schoolName.Text = SchoolData.GetSchoolName(schoolNo, SchoolData.SchoolNameType.INPUT_NAME);
			schoolTypeText.text = SchoolData.GetSchoolName(schoolNo, SchoolData.SchoolNameType.SCHOOL_TYPE);
			// CopyTo fills the existing array element by element, so later edits to statusParams
			// do not touch the stored team status.
			SchoolData.GetTeamStatusData(schoolNo, SchoolData.DataType.OWN).statusParams.CopyTo(statusParams, 0);
			prevSceneType = SingletonCustom<SceneManager>.Instance.GetPrevScene();
			// Scroll list goes back to its top on a full reload.
			scrollManager.MovePos(0f, 0f, 0f);
		}
		// A swap tween can be cut off by leaving the scene. Stopping it and restoring the y and
		// the z of -i*50 from the init step puts each plate back into its layout.
		for (int i = 0; i < characterDataPlates.Length; i++)
		{
			iTween.Stop(characterDataPlates[i].gameObject);
			characterDataPlates[i].transform.SetLocalPositionY(characterDataPlatePref.transform.localPosition.y - (float)i * BUTTON_SPACE);
			characterDataPlates[i].transform.SetLocalPositionZ((float)(-i) * 50f);
		}
		// The swap counter is zeroed because any swap tweens were just stopped and will not call
		// back.
		isReplaceAnimation = 0;
		// A sub-scene's result is taken only if the previous scene is the one that was opened;
		// otherwise the pending edit type is simply dropped below.
		switch (editType)
		{
		case EDIT_TYPE.UNIFORM:
			if (SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.UNIFORM_SELECT))
			{
				uniformNo = GameSaveData.GetSchoolEditSelectUniformNo();
			}
			break;
		case EDIT_TYPE.STATUS:
			if (SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.TEAM_STATUS))
			{
				statusParams = GameSaveData.GetSchoolEditTeamStatus();
			}
			break;
		case EDIT_TYPE.ITEM:
			if (SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.ITEM_SELECT))
			{
				characterDataPlates[editCharacterNo].UpdateItemData(GameSaveData.GetSchoolEditSelectItemNo());
				UnityEngine.Debug.Log("更新 : 強化アイテムNo." + characterDataPlates[0].GetCharacterData().itemNo);
			}
			break;
		}
		editType = EDIT_TYPE.NONE;
		editCharacterNo = 0;
		// Rebuilds the preview model with the possibly updated uniform and current gender.
		ChangeCharaMaterial(uniformNo, genderType == SchoolData.GenderType.FEMALE);
		// The pulldown is collapsed instantly to y 0 with both flags cleared, so it never reopens
		// half-animated.
		for (int k = 0; k < schoolNamePulldownList.Length; k++)
		{
			schoolNamePulldownList[k].transform.SetLocalPositionY(0f);
		}
		isShowSchoolNamePulldown = false;
		isAnimationPulldown = false;
		// While the school is entered in a national expedition or tournament, the school name and
		// every player name are locked and the lock overlays are shown. ClickOpenPulldownBtn also
		// reads DisableFlg to refuse the type pulldown.
		if (SchoolData.IsUseNationalExpedition(SchoolData.GetSelectSchoolNo(), SchoolData.DataType.OWN) || SchoolData.IsUseTournament(SchoolData.GetSelectSchoolNo(), SchoolData.DataType.OWN))
		{
			schoolName.DisableFlg = true;
			for (int l = 0; l < 4; l++)
			{
				characterDataPlates[l].LockEditCharacterName(_lock: true);
			}
			schoolNameLockFade.SetActive(value: true);
			genderLock.SetActive(value: true);
		}
		else
		{
			schoolName.DisableFlg = false;
			for (int m = 0; m < 4; m++)
			{
				characterDataPlates[m].LockEditCharacterName(_lock: false);
			}
			schoolNameLockFade.SetActive(value: false);
			genderLock.SetActive(value: false);
		}
		// Marks an edit as in progress; it is cleared again by ClickDecisionBtn and ReturnScene.
		GameSaveData.SetEditSchoolData(value: true);
		PlayerPrefs.SetString(PREF_TEMP_SCHOOL_NAME, schoolName.Text);
	}

	/// <summary>
	/// Each frame, scrolling is disabled while another layer is on top or a swap runs, and the
	/// input fields are also disabled during scrolling. Any touch release that hits no pulldown
	/// entry closes the pulldown.
	/// </summary>
	private void Update()
	{
		scrollManager.SetDisableFlg(!IsActive() || isReplaceAnimation > 0);
		InputFieldCustom.AllDisableFlg = !IsActive() || scrollManager.IsScrollMove() || isReplaceAnimation > 0;
		if (!IsTouchPulldown() && SingletonCustom<TouchManager>.Instance.CheckTouchUp())
		{
			ShowSchoolNamePulldown(_show: false);
		}
	}

	public void OnInputStart()
	{
		schoolNameBackUp = schoolName.Text;
	}

	/// <summary>
	/// Text with unusable characters or only blanks is rejected: the backed-up name is restored and
	/// the dialog's callback reopens the keyboard. Whichever text ends up in the field is stored
	/// under the prefs key.
	/// </summary>
	public void OnInputComplete(string _text)
	{
		if (schoolName.IsCanNotUseCharcterIncude)
		{
			SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "使用できない文字が" + Environment.NewLine + "入力されています" + Environment.NewLine + "(例:絵文字、特殊な記号等)", DM.PARAM_LIST.CALL_BACK, new Action(ReopenNameInput));
			schoolName.Text = schoolNameBackUp;
		}
		else if (schoolName.CheckBlankOnly(_text))
		{
			SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "空白文字以外の文字を" + Environment.NewLine + "入力してください", DM.PARAM_LIST.CALL_BACK, new Action(ReopenNameInput));
			schoolName.Text = schoolNameBackUp;
		}
		PlayerPrefs.SetString(PREF_TEMP_SCHOOL_NAME, schoolName.Text);
	}

	public void ReopenNameInput()
	{
		// The global flag is cleared here because Update sets it every frame while the dialog
		// layer is on top.
		InputFieldCustom.AllDisableFlg = false;
		schoolName.OpenKeyboard();
	}

	/// <summary>
	/// Publishes the uniform used by each of the four schools, with this school's unsaved uniformNo
	/// in its own slot, plus the current choice. It then opens UNIFORM_SELECT and marks the edit
	/// type so the result is read back.
	/// </summary>
	public void ClickUniformBtn()
	{
		if (IsActive() && editType == EDIT_TYPE.NONE)
		{
			GameSaveData.ResetUniformUseNumList();
			for (int i = 0; i < 4; i++)
			{
				if (i == schoolNo)
				{
					GameSaveData.AddUniformUseNumList(i, uniformNo);
				}
				else
				{
					GameSaveData.AddUniformUseNumList(i, SchoolData.GetUniformNo(i));
				}
			}
			GameSaveData.SetSchoolEditSelectUniformNo(uniformNo);
			editType = EDIT_TYPE.UNIFORM;
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.UNIFORM_SELECT);
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		}
	}

	public void ClickStatusBtn()
	{
		if (IsActive() && editType == EDIT_TYPE.NONE)
		{
			// Hands the working status to the TEAM_STATUS scene; SchoolDataSettings reads it back
			// only if that scene was the previous one.
			GameSaveData.SetSchoolEditTeamStatus(statusParams);
			editType = EDIT_TYPE.STATUS;
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TEAM_STATUS);
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		}
	}

	/// <summary>
	/// For a locked school this shows the lock dialog instead of the pulldown.
	/// </summary>
	public void ClickOpenPulldownBtn()
	{
		if (IsActive() && editType == EDIT_TYPE.NONE)
		{
			if (schoolName.DisableFlg)
			{
				DontEditSchoolName();
				return;
			}
			ShowSchoolNamePulldown(_show: true);
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		}
	}

	/// <summary>
	/// The type suffix is taken from schoolNameTypeList only when the close animation actually
	/// starts. A tap while the pulldown is animating or already closed only plays the sound.
	/// </summary>
	public void ClickPulldownBtn(int _no)
	{
		if (IsActive() && editType == EDIT_TYPE.NONE)
		{
			if (ShowSchoolNamePulldown(_show: false))
			{
				UnityEngine.Debug.Log("学校タイプ文字設定");
				schoolTypeText.text = SchoolData.schoolNameTypeList[_no];
			}
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		}
	}

	/// <summary>
	/// Returns true when an open or close animation starts, and false while one is running or when
	/// closing an already closed list. Asking to show while shown falls through to the close
	/// branch, so the open button toggles. Opening moves entry i to pulldownSpace[0] + i *
	/// pulldownSpace[1], and closing moves every entry to y 0.
	/// </summary>
	private bool ShowSchoolNamePulldown(bool _show)
	{
		if (isAnimationPulldown)
		{
			return false;
		}
		if (_show && !isShowSchoolNamePulldown)
		{
			UnityEngine.Debug.Log("学校名プルダウン表示");
			CalcManager.mCalcFloat = 0f;
			for (int i = 0; i < schoolNamePulldownList.Length; i++)
			{
				iTween.Stop(schoolNamePulldownList[i]);
				if (i == 0)
				{
					CalcManager.mCalcFloat += pulldownSpace[0];
				}
				else
				{
					CalcManager.mCalcFloat += pulldownSpace[1];
				}
				iTween.MoveTo(schoolNamePulldownList[i], iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true, iTween.PARAM_LIST.Y, CalcManager.mCalcFloat, iTween.PARAM_LIST.TIME, PULLDOWN_ANI_TIME));
				// One completion coroutine is started per entry; each sets the same two flags.
				StartCoroutine(_ShowCompSchoolNamePulldown(_show: true));
			}
			isAnimationPulldown = true;
			return true;
		}
		if (isShowSchoolNamePulldown)
		{
			UnityEngine.Debug.Log("学校名プルダウン閉じる");
			for (int j = 0; j < schoolNamePulldownList.Length; j++)
			{
				iTween.Stop(schoolNamePulldownList[j]);
				iTween.MoveTo(schoolNamePulldownList[j], iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true, iTween.PARAM_LIST.Y, 0, iTween.PARAM_LIST.TIME, PULLDOWN_ANI_TIME));
				StartCoroutine(_ShowCompSchoolNamePulldown(_show: false));
			}
			isAnimationPulldown = true;
			return true;
		}
		return false;
	}

	/// <summary>
	/// The flags flip at half the tween time (0.25 s), so the pulldown accepts taps again before
	/// the movement ends.
	/// </summary>
	private IEnumerator _ShowCompSchoolNamePulldown(bool _show)
	{
		yield return new WaitForSeconds(PULLDOWN_ANI_TIME * 0.5f);
		isShowSchoolNamePulldown = _show;
		isAnimationPulldown = false;
	}

	/// <summary>
	/// True if the current touch hits any pulldown entry.
	/// </summary>
	private bool IsTouchPulldown()
	{
		for (int i = 0; i < schoolNamePulldownList.Length; i++)
		{
			if (SingletonCustom<TouchManager>.Instance.CheckHitObject(schoolNamePulldownList[i]))
			{
				return true;
			}
		}
		return false;
	}

	public void FinishReplaceAnimation()
	{
		isReplaceAnimation--;
	}

	/// <summary>
	/// A first tap selects a plate and parents the frame to its swim-type anchor. A second tap on
	/// another plate swaps name, item and medley flag between the two plates, while each plate
	/// keeps its own uniform number. A second tap on the same plate only deselects.
	/// </summary>
	public void ClickPositionTypeBtn(int _characterNo)
	{
		if (!IsButtonActive() || (editType != EDIT_TYPE.NONE && editType != EDIT_TYPE.POSITION_TYPE))
		{
			return;
		}
		UnityEngine.Debug.Log(_characterNo + "番のポジションボタンを押したとき");
		if (editType != EDIT_TYPE.POSITION_TYPE)
		{
			editCharacterNo = _characterNo;
			selectFrame.parent = characterDataPlates[editCharacterNo].GetSwimTypeAnchor();
			selectFrame.SetLocalPosition(0f, 0f, 0f);
			selectFrame.gameObject.SetActive(value: true);
			editType = EDIT_TYPE.POSITION_TYPE;
		}
		else
		{
			if (editCharacterNo != _characterNo)
			{
				// Snapshot of the first plate taken before it is overwritten, so the second plate
				// can receive the old values.
				SchoolData.CharacterData characterData = new SchoolData.CharacterData();
				characterData.Copy(characterDataPlates[editCharacterNo].GetCharacterData());
				characterDataPlates[editCharacterNo].UpdateCharacterData(characterDataPlates[_characterNo].GetCharacterData().name, characterDataPlates[_characterNo].GetCharacterData().itemNo, characterDataPlates[_characterNo].GetCharacterData().isMedleyChara);
				characterDataPlates[_characterNo].UpdateCharacterData(characterData.name, characterData.itemNo, characterData.isMedleyChara);
				// The data is already swapped, so MoveFrom animates each plate from the other
				// plate's y back to its own. After a 0.2 s delay and over 0.75 s, the two plates
				// appear to trade places.
				CalcManager.mCalcFloat = characterDataPlates[editCharacterNo].transform.localPosition.y;
				iTween.MoveFrom(characterDataPlates[editCharacterNo].gameObject, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true, iTween.PARAM_LIST.Y, characterDataPlates[_characterNo].transform.localPosition.y, iTween.PARAM_LIST.TIME, 0.75f, iTween.PARAM_LIST.CALL_END_METHOD, (Action)delegate
				{
					FinishReplaceAnimation();
				}, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuart, iTween.PARAM_LIST.DELAY, 0.2f));
				iTween.MoveFrom(characterDataPlates[_characterNo].gameObject, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true, iTween.PARAM_LIST.Y, CalcManager.mCalcFloat, iTween.PARAM_LIST.TIME, 0.75f, iTween.PARAM_LIST.CALL_END_METHOD, (Action)delegate
				{
					FinishReplaceAnimation();
				}, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuart, iTween.PARAM_LIST.DELAY, 0.2f));
				// Set to 2 to match the two end callbacks above, so input stays blocked until both
				// tweens finish.
				isReplaceAnimation = 2;
			}
			selectFrame.gameObject.SetActive(value: false);
			editType = EDIT_TYPE.NONE;
		}
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/// <summary>
	/// Publishes the item of all 4 x 4 characters, with this school's four taken from the plates so
	/// unsaved swaps and changes count, plus the chosen plate's item. It then opens ITEM_SELECT.
	/// </summary>
	public void ClickItemBtn(int _characterNo)
	{
		if (IsButtonActive() && editType == EDIT_TYPE.NONE)
		{
			UnityEngine.Debug.Log(_characterNo + "番の強化アイテムボタンを押したとき");
			editCharacterNo = _characterNo;
			GameSaveData.ResetItemUseNumList();
			for (int i = 0; i < 4; i++)
			{
				for (int j = 0; j < 4; j++)
				{
					if (i == schoolNo)
					{
						GameSaveData.SetItemUseNumList(i, characterDataPlates[j].GetCharacterData().itemNo);
					}
					else
					{
						GameSaveData.SetItemUseNumList(i, SchoolData.GetCharacterItemNo(i, j));
					}
				}
			}
			GameSaveData.SetSchoolEditSelectItemData(characterDataPlates[_characterNo].GetCharacterData().itemNo);
			editType = EDIT_TYPE.ITEM;
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ITEM_SELECT);
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		}
	}

	/// <summary>
	/// Enters medley-choice mode by showing the choose button on every plate and the fade objects.
	/// </summary>
	public void ClickIsMedleyChara()
	{
		if (IsActive() && editType == EDIT_TYPE.NONE)
		{
			for (int i = 0; i < characterDataPlates.Length; i++)
			{
				characterDataPlates[i].ShowSetMedleyCharaBtn(isShow: true);
			}
			for (int j = 0; j < selectMedleyCharafade.Length; j++)
			{
				selectMedleyCharafade[j].SetActive(value: true);
			}
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		}
	}

	/// <summary>
	/// Tapping the plate that is already the medley player leaves the choice unchanged; otherwise
	/// exactly that plate is set and the others cleared. Either way the choice mode closes.
	/// </summary>
	public void ClickIsMedleyChara(int _characterNo)
	{
		if (IsButtonActive())
		{
			UnityEngine.Debug.Log(_characterNo + "番の選手を押した");
			if (!characterDataPlates[_characterNo].GetCharacterData().isMedleyChara)
			{
				for (int i = 0; i < characterDataPlates.Length; i++)
				{
					characterDataPlates[i].SetMedley(i == _characterNo);
				}
			}
			for (int j = 0; j < characterDataPlates.Length; j++)
			{
				characterDataPlates[j].ShowSetMedleyCharaBtn(isShow: false);
			}
			for (int k = 0; k < selectMedleyCharafade.Length; k++)
			{
				selectMedleyCharafade[k].SetActive(value: false);
			}
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		}
	}

	/// <summary>
	/// Starting a name edit cancels any pending position selection and hides its frame.
	/// </summary>
	public void StartEditCharacterName(int _characterNo)
	{
		if (IsButtonActive())
		{
			UnityEngine.Debug.Log(_characterNo + "番の名前を編集");
			editCharacterNo = _characterNo;
			editType = EDIT_TYPE.NONE;
			selectFrame.gameObject.SetActive(value: false);
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		}
	}

	/// <summary>
	/// The lock dialog is skipped while the list scrolls, so dragging across a locked name does not
	/// open it.
	/// </summary>
	public void DontEditCharacterName(int _characterNo)
	{
		if (!scrollManager.IsScrollMove() && (SchoolData.IsUseNationalExpedition(SchoolData.GetSelectSchoolNo(), SchoolData.DataType.OWN) || SchoolData.IsUseTournament(SchoolData.GetSelectSchoolNo(), SchoolData.DataType.OWN)))
		{
			SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "イベント参加中のため" + Environment.NewLine + "選手名を変更できません");
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		}
	}

	public void DontEditSchoolName()
	{
		if (!scrollManager.IsScrollMove() && (SchoolData.IsUseNationalExpedition(SchoolData.GetSelectSchoolNo(), SchoolData.DataType.OWN) || SchoolData.IsUseTournament(SchoolData.GetSelectSchoolNo(), SchoolData.DataType.OWN)))
		{
			SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "イベント参加中のため" + Environment.NewLine + "学校名を変更できません");
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		}
	}

	/// <summary>
	/// Same lock check and dialog as the name handlers, for the gender.
	/// </summary>
	public void DontEditGender()
	{
		if (!scrollManager.IsScrollMove() && (SchoolData.IsUseNationalExpedition(SchoolData.GetSelectSchoolNo(), SchoolData.DataType.OWN) || SchoolData.IsUseTournament(SchoolData.GetSelectSchoolNo(), SchoolData.DataType.OWN)))
		{
			SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "イベント参加中のため" + Environment.NewLine + "性別を変更できません");
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		}
	}

	/// <summary>
	/// Plate buttons need no running swap, this layer on top and a still scroll list.
	/// </summary>
	private bool IsButtonActive()
	{
		return isReplaceAnimation == 0 && IsActive() && !scrollManager.IsScrollMove();
	}

	public void ClickHelpBtn()
	{
		if (IsActive())
		{
			SingletonRuntime<Scene_Help>.Instance.ShowHelp(Scene_Help.HelpType.SCHOOL_EDIT_MODE, null, _firstPlay: false);
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		}
	}

	/// <summary>
	/// Toggles between MALE and FEMALE; any other value is left unchanged, but the sprites and the
	/// preview model are still refreshed.
	/// </summary>
	public void ClickGenderBtn()
	{
		if (IsActive())
		{
			if (genderType == SchoolData.GenderType.MALE)
			{
				genderType = SchoolData.GenderType.FEMALE;
			}
			else if (genderType == SchoolData.GenderType.FEMALE)
			{
				genderType = SchoolData.GenderType.MALE;
			}
			genderSprite.SetSprite((genderType == SchoolData.GenderType.MALE) ? "tex_male" : "tex_female");
			genderBtnSprite.TextureName = ((genderType == SchoolData.GenderType.FEMALE) ? "underlay84" : "underlay85");
			ChangeCharaMaterial(uniformNo, genderType == SchoolData.GenderType.FEMALE);
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		}
	}

	/// <summary>
	/// Blocked while the pulldown animates. If any field differs from stored data, a yes/no dialog
	/// asks first: yes runs ReturnScene and no does nothing.
	/// </summary>
	public void ClickReturnBtn()
	{
		if (IsActive() && !isAnimationPulldown)
		{
			if (CheckEditSchoolData())
			{
				SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "編集した内容が" + Environment.NewLine + "反映されませんが" + Environment.NewLine + "よろしいですか？", DM.PARAM_LIST.BUTTON_TEXT, DM.List("はい", "いいえ"), DM.PARAM_LIST.CALL_BACK, DM.List(new Action(OkReturnScene), new Action(CancelReturnScene)));
			}
			else
			{
				ReturnScene();
			}
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		}
	}

	private void OkReturnScene()
	{
		ReturnScene();
	}

	private void CancelReturnScene()
	{
	}

	/// <summary>
	/// Every field is written with isSave false and PlayerPrefs.Save is called once afterwards. The
	/// stored name is the input name followed by the type suffix.
	/// </summary>
	public void ClickDecisionBtn()
	{
		if (IsActive() && !isAnimationPulldown)
		{
			SchoolData.SetSchoolName(schoolNo, schoolName.Text + schoolTypeText.text, SchoolData.DataType.OWN, isSave: false);
			SchoolData.SetUniformNo(schoolNo, uniformNo, SchoolData.DataType.OWN, isSave: false);
			SchoolData.SetGenderType(schoolNo, genderType, SchoolData.DataType.OWN, isSave: false);
			for (int i = 0; i < characterDataPlates.Length; i++)
			{
				SchoolData.SetCharacterData(schoolNo, i, characterDataPlates[i].GetCharacterData().name, characterDataPlates[i].GetCharacterData().uniformNumber, characterDataPlates[i].GetCharacterData().itemNo, characterDataPlates[i].GetCharacterData().isMedleyChara, SchoolData.DataType.OWN, isSave: false);
			}
			SchoolData.SetTeamStatusParams(schoolNo, statusParams, SchoolData.DataType.OWN, isSave: false);
			// For a school in a tournament, SetSchoolData is also called for the TOURNAMENT_OWN
			// and TOURNAMENT data types, the latter with Scene_Tournament.TournamentPtNo.
			if (SchoolData.IsUseTournament(schoolNo, SchoolData.DataType.OWN))
			{
				SchoolData.SetSchoolData(schoolNo, SchoolData.DataType.OWN, 0, SchoolData.DataType.TOURNAMENT_OWN, isSave: false);
				SchoolData.SetSchoolData(schoolNo, SchoolData.DataType.OWN, Scene_Tournament.TournamentPtNo, SchoolData.DataType.TOURNAMENT, isSave: false);
			}
			PlayerPrefs.Save();
			GameSaveData.SetEditSchoolData(value: false);
			SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "変更が保存されました", DM.PARAM_LIST.CALL_BACK, new Action(CallBackCompleteChange));
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		}
	}

	/// <summary>
	/// Goes back to edit-select or online battle according to prevSceneType. For any other entry,
	/// such as game setting, it shows a native ad and goes to the main game from StartCallBack.
	/// </summary>
	private void CallBackCompleteChange()
	{
		if (prevSceneType == SceneManager.SceneType.SCHOOL_EDIT_SELECT)
		{
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.SCHOOL_EDIT_SELECT);
		}
		else if (prevSceneType == SceneManager.SceneType.ONLINE_BATTLE)
		{
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ONLINE_BATTLE);
		}
		else
		{
			AdManager.Instance.ShowNativeAd(0);
			AdManager.Instance.NativeLoadStart(StartCallBack);
		}
	}

	/// <summary>
	/// Compares name, uniform, gender, each character and each status value in that order, and
	/// returns true at the first difference. The name check compares input name plus suffix with
	/// the stored NORMAL name.
	/// </summary>
	private bool CheckEditSchoolData()
	{
		if (schoolName.Text + schoolTypeText.text != SchoolData.GetSchoolName(schoolNo, SchoolData.SchoolNameType.NORMAL))
		{
			UnityEngine.Debug.Log("学校名編集");
			return true;
		}
		if (uniformNo != SchoolData.GetUniformNo(schoolNo))
		{
			UnityEngine.Debug.Log("ユニフォーム編集");
			return true;
		}
		if (genderType != SchoolData.GetGenderType(schoolNo))
		{
			UnityEngine.Debug.Log("性別編集");
			return true;
		}
		for (int i = 0; i < characterDataPlates.Length; i++)
		{
			if (!SchoolData.GetCharacters(schoolNo)[i].EqualsValue(characterDataPlates[i].GetCharacterData()))
			{
				UnityEngine.Debug.Log("選手データ編集[" + i + "] : ");
				return true;
			}
		}
		for (int j = 0; j < SchoolData.GetTeamStatusData(schoolNo, SchoolData.DataType.OWN).statusParams.Length; j++)
		{
			if (SchoolData.GetTeamStatusData(schoolNo, SchoolData.DataType.OWN).statusParams[j] != statusParams[j])
			{
				UnityEngine.Debug.Log("ステータス編集[" + j + "] : ");
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The destination follows the selected main game mode; in any other mode no scene change
	/// happens, but the edit flag is still cleared.
	/// </summary>
	private void ReturnScene()
	{
		if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SCHOOL_EDIT))
		{
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.SCHOOL_EDIT_SELECT);
		}
		else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK))
		{
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ONLINE_BATTLE);
		}
		GameSaveData.SetEditSchoolData(value: false);
	}

	private void StartCallBack()
	{
		SingletonCustom<SceneManager>.Instance.HideLoadingText();
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME);
	}

	/// <summary>
	/// The model is loaded from Resources and created under the anchor only once, with its local
	/// scale forced to 1, and then reused for every uniform or gender change.
	/// </summary>
	public void ChangeCharaMaterial(int _uniformNo, bool _isFemale)
	{
		if (charaUniform == null)
		{
			charaUniform = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(ResourceName.CHARA_UNIFORM), charaAnchor.position, Quaternion.identity, charaAnchor).GetComponent<CharaUniform>();
			charaUniform.transform.SetLocalScale(1f, 1f, 1f);
		}
		charaUniform.SetUniform(_uniformNo, _isFemale, _loadSkin: false, _isEdit: false);
	}
}
