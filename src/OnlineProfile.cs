/*
 * Runs the online profile panel: Show slides three frames in and picks which own school slot (0 to
 * 3) feeds the profile. It copies that slot into the NETWORK_PROFILE slot 0 and fills the scene's
 * shared myData from it, taking address, founding year, achievements and tactics from PREF_TEMP_*
 * prefs or random picks. It then pushes myData to the profileUser view and unlocks or locks the
 * controls. Entry sends myData to the network singleton by sign-up, update or change-week call,
 * chosen by firstSignUpFlg and the DEFINE_CHANGE_WEEK_SIGN_UP pref. Show must run first, since it
 * sets firstSignUpFlg, editOkFlg and selectSchoolNo, which the click handlers and send callbacks
 * read.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class OnlineProfile : MonoBehaviour
{
	public const string DEFINE_PROFILE_EDIT_YEAR = "DEFINE_PROFILE_EDIT_YEAR";
	public const string DEFINE_PROFILE_EDIT_MONTH = "DEFINE_PROFILE_EDIT_MONTH";
	public const string DEFINE_PROFILE_EDIT_DAY = "DEFINE_PROFILE_EDIT_DAY";
	public const string DEFINE_ABSENCE_BATTLE = "DEFINE_ABSENCE_BATTLE";

	[SerializeField]
	private Scene_Online sceneOnline;
	[SerializeField]
	private OnlineMain onlineMain;
	[SerializeField]
	private OnlineProfileUser sceneProfileUser;

	[SerializeField]
	private GameObject Frame;

	[SerializeField]
	private OnlineProfileUser profileUser;

	[SerializeField]
	private GameObject touchBlock;

	/// <summary>
	/// Set by Show to true only when the DEFINE_SIGN_UP pref is 0; while true, Entry signs up,
	/// ClickReturn goes to the title, and CheckEdit allows editing.
	/// </summary>
	private bool firstSignUpFlg;

	[SerializeField]
	private GameObject eraserFrame;
	[SerializeField]
	private GameObject profileFrame;
	[SerializeField]
	private GameObject buttonFrame;

	private bool editNoFlg;
	private int workEraser = 0;
	private int workColor = 0;
	private string workEditData = null;
	/// <summary>
	/// Starts true. CheckEdit recomputes it and SetEditOkFlg overrides it from outside;
	/// Interactable(true) and ChangeBt read it to choose between the editable and the locked
	/// layout.
	/// </summary>
	private bool editOkFlg = true;

	[SerializeField]
	private Button address;
	[SerializeField]
	private InputField schoolFounding;

	[SerializeField]
	private Button tactics;

	[SerializeField]
	private Button achieve1;

	[SerializeField]
	private Button achieve2;

	[SerializeField]
	private Button achieveLink;

	[SerializeField]
	private tk2dSlicedSprite schoolName;

	[SerializeField]
	private tk2dSlicedSprite teamSelect;

	/// <summary>
	/// The first SePlayGender call only sets this, so the button sound plays from the second call
	/// on; nothing in this class resets it.
	/// </summary>
	private bool firstGenderFlg = false;

	[SerializeField]
	private GameObject changeButtonFrame;

	private bool entryFlg;

	/// <summary>
	/// Index of the own school slot (0 to 3) used for the profile; stays 0 when no slot is flagged
	/// for national expedition.
	/// </summary>
	private int selectSchoolNo = 0;


	/// <summary>
	/// Has three outcomes: flg true with editOkFlg enables everything in white and hides
	/// changeButtonFrame; flg true without editOkFlg greys and disables address, founding year and
	/// team select but keeps tactics and achievement buttons usable and shows changeButtonFrame;
	/// flg false disables every control, which callers do while a dialog is open.
	/// </summary>
	public void Interactable(bool flg)
	{
		if (flg)
		{
			if (editOkFlg)
			{
				address.interactable = true;
				address.transform.Find("AddressText").GetComponent<Text>().color = Color.white;
				schoolFounding.interactable = true;
				schoolFounding.transform.Find("SchoolFoundingText").GetComponent<Text>().color = Color.white;

				schoolName.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				schoolName.transform.Find("SchoolNameText").GetComponent<Text>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

				teamSelect.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				teamSelect.transform.Find("Text").GetComponent<TextMeshPro>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

				tactics.interactable = true;
				achieve1.interactable = true;
				achieve2.interactable = true;
				achieveLink.interactable = true;

				changeButtonFrame.SetActive(false);
			}
			else
			{
				// Locked layout; schoolName and its text keep whatever tint they already had,
				// since only the editable branch sets them.
				address.interactable = false;
				address.transform.Find("AddressText").GetComponent<Text>().color = Color.grey;
				schoolFounding.interactable = false;
				schoolFounding.transform.Find("SchoolFoundingText").GetComponent<Text>().color = Color.grey;

				teamSelect.color = new Color(0.588f, 0.588f, 0.588f, 1.0f);
				teamSelect.transform.Find("Text").GetComponent<TextMeshPro>().color = new Color(0.588f, 0.588f, 0.588f, 1.0f);

				tactics.interactable = true;
				achieve1.interactable = true;
				achieve2.interactable = true;
				achieveLink.interactable = true;

				changeButtonFrame.SetActive(true);
			}
		}
		else
		{
			// Text colors of the address and founding fields are left as they were here; the next
			// Interactable(true) sets them again.
			address.interactable = false;
			schoolFounding.interactable = false;

			teamSelect.color = new Color(0.588f, 0.588f, 0.588f, 1.0f);
			teamSelect.transform.Find("Text").GetComponent<TextMeshPro>().color = new Color(0.588f, 0.588f, 0.588f, 1.0f);

			tactics.interactable = false;
			achieve1.interactable = false;
			achieve2.interactable = false;
			achieveLink.interactable = false;
		}
	}

	public void ClickReturn()
	{
		// The sound plays before the access check, so a press during network access still makes a
		// sound but does nothing else.
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
		{
			return;
		}

		// Once signed up, tactics, achievements and noBattle in myData are reset to the network
		// singleton's copy, so unsent edits to those fields are dropped on return.
		if (PlayerPrefs.GetInt("DEFINE_SIGN_UP", 0) == 1)
		{
			sceneOnline.myData.tactics = SingletonCustom<NiftyNetwork>.Instance.myData.tactics;
			sceneOnline.myData.achieve1 = SingletonCustom<NiftyNetwork>.Instance.myData.achieve1;
			sceneOnline.myData.achieve2 = SingletonCustom<NiftyNetwork>.Instance.myData.achieve2;
			sceneOnline.myData.achieveLink = SingletonCustom<NiftyNetwork>.Instance.myData.achieveLink;
			sceneOnline.myData.noBattle = SingletonCustom<NiftyNetwork>.Instance.myData.noBattle;
		}

		if (firstSignUpFlg)
		{
			sceneOnline.ToTitle();
		}
		else
		{
			Debug.Log("登録したかどうか " + PlayerPrefs.GetInt("DEFINE_CHANGE_WEEK_SIGN_UP", 1));
			// The pref defaults to 1 when missing: a registered user returns to main, while a
			// value of 0 sends them to the title instead.
			if (PlayerPrefs.GetInt("DEFINE_CHANGE_WEEK_SIGN_UP", 1) == 1)
			{
				sceneOnline.ToMain(0.5f);
			}
			else
			{
				//生成できてない可能性もある
				sceneOnline.ToTitle();
			}
		}
	}



	/// <summary>
	/// Editing is allowed only before the first sign-up or when DEFINE_CHANGE_WEEK_SIGN_UP is 0.
	/// For example, a registered user whose pref is missing reads the default 1 and gets false, so
	/// Interactable(true) shows the locked layout.
	/// </summary>
	private bool CheckEdit()
	{
		if (firstSignUpFlg || PlayerPrefs.GetInt("DEFINE_CHANGE_WEEK_SIGN_UP", 1) == 0)
		{
			editOkFlg = true;
			return editOkFlg;
		}

		editOkFlg = false;

		return editOkFlg;
	}

	public bool GetEditOkFlg()
	{
		return editOkFlg;
	}

	public void SetEditOkFlg(bool _value)
	{
		editOkFlg = _value;
	}

	/// <summary>
	/// Does nothing while the help dialog is open or while editing is allowed; when locked, it
	/// shows the EDITABLE_EDIT_NO dialog explaining why.
	/// </summary>
	public void ChangeBt()
	{
		if (sceneOnline.helpDialog.showFlg)
		{
			return;
		}



		if (!editOkFlg)
		{
			sceneOnline.editableDialog.Show(OnlineEditableDialog.DIALOG_TYPE.EDITABLE_EDIT_NO);
		}
		
	}


	/// <summary>
	/// Guards run in order: help dialog open, then the sound, then network access, then a text
	/// error, then the first-registration confirmation. Only a registered profile under the normal
	/// pref reaches Entry from here.
	/// </summary>
	private void ClickEntry()
	{

		if (sceneOnline.helpDialog.showFlg)
		{
			return;
		}

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
		{
			return;
		}

		// The error flag is read from sceneProfileUser, a separate serialized reference from
		// profileUser, which receives the data.
		if (sceneProfileUser.textErrorFlg)
		{
			sceneOnline.editableDialog.Show(OnlineEditableDialog.DIALOG_TYPE.EDITABLE_TEXT);
			Interactable(false);
			return;
		}

		if (firstSignUpFlg || PlayerPrefs.GetInt("DEFINE_CHANGE_WEEK_SIGN_UP", 1) == 0)
		{
			// On first sign-up or re-registration, a confirmation dialog is shown with controls
			// disabled and Entry is not called on this path.
			sceneOnline.editableDialog.Show(OnlineEditableDialog.DIALOG_TYPE.EDITABLE_EDIT_FIRST_CHECK);
			Interactable(false);
			return;
		}

		// Cleared just before the test, so the branch below calls Entry without a confirmation
		// dialog.
		editNoFlg = false;

		if (!editNoFlg)
		{
			Entry();
		}
		else
		{
			sceneOnline.editableDialog.Show(OnlineEditableDialog.DIALOG_TYPE.EDITABLE_EDIT_CHECK);
			Interactable(false);
		}
		
	}


	/// <summary>
	/// Runs profileUser.SetMyData and then makes one send: SignUp when firstSignUpFlg is set,
	/// UpdateData when the pref is 1 (also its default), UpdateChangeWeekData when it is 0. The
	/// access check here and inside each send keeps a second request from starting.
	/// </summary>
	public void Entry()
	{
		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
		{
			return;
		}

		profileUser.SetMyData();

		if (firstSignUpFlg)
		{
			SignUp();
		}
		else
		{
			if (PlayerPrefs.GetInt("DEFINE_CHANGE_WEEK_SIGN_UP", 1) == 1)
			{
				UpdateData();
			}
			else
			{
				UpdateChangeWeekData();
			}
		}
	}


	



	private void ClickDelete()
	{
		if (sceneOnline.helpDialog.showFlg)
		{
			return;
		}

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
		{
			return;
		}

		// Shows the delete confirmation and disables the controls underneath it.
		sceneOnline.editableDialog.Show(OnlineEditableDialog.DIALOG_TYPE.EDITABLE_DELETE);
		Interactable(false);
	}

	public void DeleteData()
	{

	}



	/// <summary>
	/// Plays the sound, and if no network access is under way, leaves for the select screen after
	/// 0.5 seconds.
	/// </summary>
	private void ClickSelect()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
		{
			return;
		}

		sceneOnline.ToSelect(0.5f);
	}

	


	public void ClickEditSchoolButton()
	{
		// Stores selectSchoolNo under key 4, which Show reads back with GetSelectSchoolNo(4) when
		// the previous scene is SCHOOL_EDIT.
		SchoolData.SetSelectSchoolNo(selectSchoolNo, 4, true);

		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.SCHOOL_EDIT);

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	public void ClickSelectSchoolButton()
	{
		// On return from this scene, Show takes the slot from GetSelectSchoolNo(4) instead of its
		// own search.
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.SCHOOL_EDIT_SELECT);

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}




	
	public void Show()
	{
		// touchBlock is turned off here because Hide leaves it on.
		Frame.SetActive(true);
		touchBlock.SetActive(false);

		ShowInit();

		// Invoked by method name, so renaming ShowInvoke silently stops the slide-in.
		Invoke("ShowInvoke", 0.5f);

		// The previous state is saved before the new one is set; the condition further down tests
		// StateTypeBefore against MAIN.
		sceneOnline.StateTypeBefore = sceneOnline.StateType;
		sceneOnline.StateType = Scene_Online.STATE_TYPE.PROFILE;

		if (PlayerPrefs.GetInt("DEFINE_SIGN_UP", 0) == 0)
		{
			firstSignUpFlg = true;
			onlineMain.CheckAchieve(true);
		}
		else
		{
			firstSignUpFlg = false;
		}

		
		selectSchoolNo = 0;
		// Takes the first flagged slot. For example, with slots 1 and 3 flagged it picks 1.
		for (int i = 0; i < 4; i++)
		{
			if (SchoolData.IsUseNationalExpedition(i, SchoolData.DataType.OWN))
			{
				selectSchoolNo = i;
				break;
			}
		}

		// Coming back from school edit, or from item, uniform or formation select entered from
		// ONLINE_BATTLE, replaces that pick with the stored number.
		if (SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.SCHOOL_EDIT_SELECT))
		{
			Debug.Log("SCHOOL_EDIT_SELECT");
			selectSchoolNo = (SchoolData.GetSelectSchoolNo(4));
		}
		else if (SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.SCHOOL_EDIT))
		{
			Debug.Log("SCHOOL_EDIT");
			selectSchoolNo = (SchoolData.GetSelectSchoolNo(4));
		}
		else if (SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.ITEM_SELECT) && SingletonCustom<SceneManager>.Instance.CheckBeforePrevScene(SceneManager.SceneType.ONLINE_BATTLE))
		{
			selectSchoolNo = (SchoolData.GetSelectSchoolNo(4));
			Debug.Log("ITEM_SELECT");
		}
		else if (SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.UNIFORM_SELECT) && SingletonCustom<SceneManager>.Instance.CheckBeforePrevScene(SceneManager.SceneType.ONLINE_BATTLE))
		{
			selectSchoolNo = (SchoolData.GetSelectSchoolNo(4));
			Debug.Log("UNIFORM_SELECT");
		}
		else if (SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.FORMATION_SELECT) && SingletonCustom<SceneManager>.Instance.CheckBeforePrevScene(SceneManager.SceneType.ONLINE_BATTLE))
		{
			selectSchoolNo = (SchoolData.GetSelectSchoolNo(4));
			Debug.Log("FORMATION_SELECT");
		}
		else
		{
			Debug.Log("その他");
		}

		// Copies the chosen own slot into NETWORK_PROFILE slot 0; every read below and every
		// write-back in the send callbacks use slot 0.
		SchoolData.SetSchoolData(selectSchoolNo, SchoolData.DataType.OWN, 0, SchoolData.DataType.NETWORK_PROFILE, false);

		sceneOnline.myData.name = SchoolData.GetSchoolName(0, SchoolData.SchoolNameType.NORMAL, SchoolData.DataType.NETWORK_PROFILE);

		sceneOnline.myData.teamData = SchoolData.ConvertServerHumanDatas(0, SchoolData.DataType.NETWORK_PROFILE);
		sceneOnline.myData.uniformNo = SchoolData.GetUniformNo(0, SchoolData.DataType.NETWORK_PROFILE);

		sceneOnline.myData.formationNo = SchoolData.GetFormationNo(0, SchoolData.DataType.NETWORK_PROFILE);

		sceneOnline.myData.genderNo = SchoolData.GetGenderNo(0, SchoolData.DataType.NETWORK_PROFILE);

		// Not signed up yet: each field uses its PREF_TEMP_* value if stored, or else a random
		// one. Unity's int Range excludes its maximum, so foundationDay falls in 1900 to 2000 and
		// address and tactics index their whole lists.
		if (PlayerPrefs.GetInt("DEFINE_SIGN_UP", 0) == 0)
		{
			//新規作成画面のランダム選択用
			sceneOnline.myData.address = PlayerPrefs.GetInt("PREF_TEMP_ADRESS", UnityEngine.Random.Range(0, OnlineUserData.AddressList.Length));
			sceneOnline.myData.foundationDay = PlayerPrefs.GetInt("PREF_TEMP_FOUNDATION_DAY", UnityEngine.Random.Range(1900, 2001));

			// A genderNo of 0 draws the default first achievement from the male list; any other
			// value draws from the female list.
			if (sceneOnline.myData.genderNo == 0)
			{
				sceneOnline.myData.achieve1 = PlayerPrefs.GetInt("PREF_TEMP_ACHIEVE_1", OnlineUserData.InitialAchiveListMale[UnityEngine.Random.Range(0, OnlineUserData.InitialAchiveListMale.Length)]);
			}
			else
			{
				sceneOnline.myData.achieve1 = PlayerPrefs.GetInt("PREF_TEMP_ACHIEVE_1", OnlineUserData.InitialAchiveListFemale[UnityEngine.Random.Range(0, OnlineUserData.InitialAchiveListFemale.Length)]);
			}

			sceneOnline.myData.achieve2 = PlayerPrefs.GetInt("PREF_TEMP_ACHIEVE_2", 0);
			sceneOnline.myData.achieveLink = PlayerPrefs.GetInt("PREF_TEMP_ACHIEVE_LINK", 0);
			sceneOnline.myData.tactics = PlayerPrefs.GetInt("PREF_TEMP_TACTICS", UnityEngine.Random.Range(0, OnlineUserData.TacticsList.Length));
			sceneOnline.myData.noBattle = PlayerPrefs.GetInt("PREF_TEMP_NO_BATTLE", 0);
		}
		else
		{
			// For a registered user, the temp prefs are reloaded only when coming back from the
			// listed screens from a state other than MAIN, or when re-registering. Otherwise
			// myData keeps its current values, and here achieve1 defaults to 1, not a random pick.
			if ((sceneOnline.StateTypeBefore != Scene_Online.STATE_TYPE.MAIN && SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.SCHOOL_EDIT)) ||
				(sceneOnline.StateTypeBefore != Scene_Online.STATE_TYPE.MAIN && SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.SCHOOL_EDIT_SELECT)) ||
				(sceneOnline.StateTypeBefore != Scene_Online.STATE_TYPE.MAIN && SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.ITEM_SELECT) && SingletonCustom<SceneManager>.Instance.CheckBeforePrevScene(SceneManager.SceneType.ONLINE_BATTLE)) ||
				(sceneOnline.StateTypeBefore != Scene_Online.STATE_TYPE.MAIN && SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.UNIFORM_SELECT) && SingletonCustom<SceneManager>.Instance.CheckBeforePrevScene(SceneManager.SceneType.ONLINE_BATTLE)) ||
				PlayerPrefs.GetInt("DEFINE_CHANGE_WEEK_SIGN_UP", 1) == 0)
			{
				//新規作成画面のランダム選択用
				sceneOnline.myData.address = PlayerPrefs.GetInt("PREF_TEMP_ADRESS", UnityEngine.Random.Range(0, OnlineUserData.AddressList.Length));
				sceneOnline.myData.foundationDay = PlayerPrefs.GetInt("PREF_TEMP_FOUNDATION_DAY", UnityEngine.Random.Range(1900, 2001));

				sceneOnline.myData.achieve1 = PlayerPrefs.GetInt("PREF_TEMP_ACHIEVE_1", 1);
				sceneOnline.myData.achieve2 = PlayerPrefs.GetInt("PREF_TEMP_ACHIEVE_2", 0);
				sceneOnline.myData.achieveLink = PlayerPrefs.GetInt("PREF_TEMP_ACHIEVE_LINK", 0);
				sceneOnline.myData.tactics = PlayerPrefs.GetInt("PREF_TEMP_TACTICS", UnityEngine.Random.Range(0, OnlineUserData.TacticsList.Length));
				sceneOnline.myData.noBattle = PlayerPrefs.GetInt("PREF_TEMP_NO_BATTLE", 0);

			}

			// Re-registration takes the first flagged slot, stores it in selectSchoolNo, and
			// clears its flag; UpdateChangeWeekData flags that slot again after a successful send.
			if (PlayerPrefs.GetInt("DEFINE_CHANGE_WEEK_SIGN_UP", 1) == 0)
			{
				
				Debug.Log("再登録画面");

				for (int i = 0; i < 4; i++)
				{
					if (SchoolData.IsUseNationalExpedition(i, SchoolData.DataType.OWN))
					{
						selectSchoolNo = i;
						SchoolData.SetIsUseNationalExpedition(i, false, SchoolData.DataType.OWN, true);
						break;
					}
				}
			}
		}

		

		// Order matters: the view is filled first, then CheckEdit sets editOkFlg, which
		// Interactable(true) reads; swapping the last two would apply a stale flag.
		SetData();
		CheckEdit();
		Interactable(true);

		// The profile help appears only the first time, with controls disabled under it, and the
		// pref makes sure it is not shown again.
		if (PlayerPrefs.GetInt("DEFINE_FIRST_HELP_PROFILE", 0) == 0)
		{
			sceneOnline.helpDialog.Show(OnlineHelpDialog.DIALOG_TYPE.HELP_PROFILE);
			Interactable(false);
			PlayerPrefs.SetInt("DEFINE_FIRST_HELP_PROFILE", 1);
		}

		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM);

	}

	/// <summary>
	/// Puts the frames at the same offscreen offsets (600 up, -1100 and -300 down) that Hide moves
	/// them to, so Show and Hide mirror each other.
	/// </summary>
	void ShowInit()
	{
		eraserFrame.transform.localPosition = new Vector3(0.0f, 600.0f, eraserFrame.transform.localPosition.z);
		profileFrame.transform.localPosition = new Vector3(0.0f, -1100.0f, profileFrame.transform.localPosition.z);
		buttonFrame.transform.localPosition = new Vector3(0.0f, -300.0f, buttonFrame.transform.localPosition.z);
	}

	void ShowInvoke()
	{
		// Each frame slides to its local origin over 0.4 seconds, starting 0.5 seconds after Show.
		iTween.MoveTo(eraserFrame, iTween.Hash("x", 0, "y", 0, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(profileFrame, iTween.Hash("x", 0, "y", 0, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(buttonFrame, iTween.Hash("x", 0, "y", 0, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
	}

	/// <summary>
	/// The slide always takes 0.4 seconds, but Frame is turned off after the time passed in, so a
	/// smaller value cuts the slide short. touchBlock stays on to take input until Show clears it.
	/// </summary>
	public void Hide(float time)
	{
		iTween.MoveTo(eraserFrame, iTween.Hash("x", 0, "y", 600.0f, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(profileFrame, iTween.Hash("x", 0, "y", -1100.0f, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(buttonFrame, iTween.Hash("x", 0, "y", -300.0f, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		Invoke("HideInvoke", time);

		touchBlock.SetActive(true);
	}

	void HideInvoke()
	{
		Frame.SetActive(false);
	}



	void FirstProfile()
	{
	}


	void SetData()
	{
		// Pushes every myData field into the view and then calls Commit once, after all the
		// setters.
		profileUser.SetName(sceneOnline.myData.name);
		profileUser.SetUniformNo(sceneOnline.myData.uniformNo);
		profileUser.SetFormationNo(sceneOnline.myData.formationNo);
		profileUser.SetGenderNo(sceneOnline.myData.genderNo);
		profileUser.SetAddrress(sceneOnline.myData.address);
		profileUser.SetFoundationDay(sceneOnline.myData.foundationDay);

		profileUser.SetTactics(sceneOnline.myData.tactics);
		profileUser.SetAchieve1(sceneOnline.myData.achieve1);
		profileUser.SetAchieve2(sceneOnline.myData.achieve2);
		profileUser.SetAchieveLink(sceneOnline.myData.achieveLink);

		profileUser.SetTeamData(sceneOnline.myData.teamData);

		profileUser.SetNoBattle(sceneOnline.myData.noBattle);

		profileUser.Commit();
	}

	void SetEraser()
	{
		profileUser.CommitEraser();
	}



	public void SignUp()
	{
		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
		{
			return;
		}
		
		bool error = false;

		// touchBlock blocks input until the callback turns it off.
		touchBlock.SetActive(true);
		SingletonCustom<NiftyNetwork>.Instance.CallSignUp(sceneOnline.myData.name, sceneOnline.myData.address, sceneOnline.myData.foundationDay, sceneOnline.myData.teamData, sceneOnline.myData.tactics, sceneOnline.myData.uniformNo, sceneOnline.myData.formationNo, sceneOnline.myData.genderNo, sceneOnline.myData.achieve1, sceneOnline.myData.achieve2, sceneOnline.myData.achieveLink, sceneOnline.myData.noBattle, _data =>
		{
			touchBlock.SetActive(false);

			// The error flag is captured by the callback, so after the first FALSE result only one
			// failure dialog appears and later results, even successes, are ignored.
			if ((_data.result == NiftyNetwork.RESULT.FALSE && !error))
			{
				sceneOnline.accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.NONE);
				error = true;
				return;
			}

			if (error)
			{
				return;
			}
			else
			{
				// On success it moves to main and flags the chosen slot, then copies the first
				// flagged slot (0 to 3) into profile slot 0 with address, founding year and
				// tactics. A lower flagged slot wins: with selectSchoolNo 2 and slot 0 already
				// flagged, slot 0 is copied.
				sceneOnline.ToMain(0.5f);
				SchoolData.SetIsUseNationalExpedition(selectSchoolNo, true, SchoolData.DataType.OWN, true);
				for (int i = 0; i < 4; i++)
				{
					if (SchoolData.IsUseNationalExpedition(i, SchoolData.DataType.OWN))
					{
						SchoolData.SetSchoolData(i, SchoolData.DataType.OWN, 0, SchoolData.DataType.NETWORK_PROFILE, false);

						SchoolData.SetPrefectures(0, sceneOnline.myData.address, SchoolData.DataType.NETWORK_PROFILE, true);
						SchoolData.SetFoundingYear(0, sceneOnline.myData.foundationDay, SchoolData.DataType.NETWORK_PROFILE, true);
						SchoolData.SetTacticsType(0, sceneOnline.myData.tactics, SchoolData.DataType.NETWORK_PROFILE, true);
						break;
					}
				}
			} 
		});
	}


	/// <summary>
	/// Copies myData into the network singleton's myData and sends an update. On success it
	/// rechecks editing, clears onlineMain.checkAchieveFlg and returns to main. Entry uses the
	/// default false, so the school slot write-back runs only when a caller passes true.
	/// </summary>
	public void UpdateData(bool _isChangeSchoolData = false)
	{
		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
		{
			return;
		}
		bool testMode = false;


		SingletonCustom<NiftyNetwork>.Instance.myData.schoolName = sceneOnline.myData.name;
		SingletonCustom<NiftyNetwork>.Instance.myData.uniformNo = sceneOnline.myData.uniformNo;
		SingletonCustom<NiftyNetwork>.Instance.myData.formationNo = sceneOnline.myData.formationNo;
		SingletonCustom<NiftyNetwork>.Instance.myData.genderNo = sceneOnline.myData.genderNo;

		SingletonCustom<NiftyNetwork>.Instance.myData.teamData = sceneOnline.myData.teamData;
		SingletonCustom<NiftyNetwork>.Instance.myData.address = sceneOnline.myData.address;
		SingletonCustom<NiftyNetwork>.Instance.myData.foundationDay = sceneOnline.myData.foundationDay;
		UnityEngine.Debug.Log("3____________ " + sceneOnline.myData.foundationDay);
		SingletonCustom<NiftyNetwork>.Instance.myData.tactics = sceneOnline.myData.tactics;
		SingletonCustom<NiftyNetwork>.Instance.myData.achieve1 = sceneOnline.myData.achieve1;
		SingletonCustom<NiftyNetwork>.Instance.myData.achieve2 = sceneOnline.myData.achieve2;
		SingletonCustom<NiftyNetwork>.Instance.myData.achieveLink = sceneOnline.myData.achieveLink;
		SingletonCustom<NiftyNetwork>.Instance.myData.noBattle = sceneOnline.myData.noBattle;

		bool error = false;

		touchBlock.SetActive(true);
		SingletonCustom<NiftyNetwork>.Instance.CallUpdateUserData(testMode, _data =>
		{
			touchBlock.SetActive(false);

			if ((_data.result == NiftyNetwork.RESULT.FALSE && !error))
			{
				sceneOnline.accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.NONE);
				error = true;
				return;
			}

			if (error)
			{
				return;
			}
			else
			{
				CheckEdit();
				onlineMain.checkAchieveFlg = false;
				sceneOnline.ToMain(0.5f);

				if (_isChangeSchoolData)
				{
					for (int i = 0; i < 4; i++)
					{
						if (SchoolData.IsUseNationalExpedition(i, SchoolData.DataType.OWN))
						{
							SchoolData.SetSchoolData(i, SchoolData.DataType.OWN, 0, SchoolData.DataType.NETWORK_PROFILE, false);

							SchoolData.SetPrefectures(0, sceneOnline.myData.address, SchoolData.DataType.NETWORK_PROFILE, true);

							UnityEngine.Debug.Log("4____________ " + sceneOnline.myData.foundationDay);
							SchoolData.SetFoundingYear(0, sceneOnline.myData.foundationDay, SchoolData.DataType.NETWORK_PROFILE, true);

							SchoolData.SetTacticsType(0, sceneOnline.myData.tactics, SchoolData.DataType.NETWORK_PROFILE, true);
							break;
						}
					}
				}
			}
		});
	}


	/// <summary>
	/// Sends the same fields through CallNewUserData. On success it flags selectSchoolNo again,
	/// syncs profile slot 0, and then reloads myData from the network singleton before returning to
	/// main.
	/// </summary>
	public void UpdateChangeWeekData()
	{
		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
		{
			return;
		}

		SingletonCustom<NiftyNetwork>.Instance.myData.schoolName = sceneOnline.myData.name;
		SingletonCustom<NiftyNetwork>.Instance.myData.uniformNo = sceneOnline.myData.uniformNo;
		SingletonCustom<NiftyNetwork>.Instance.myData.formationNo = sceneOnline.myData.formationNo;
		SingletonCustom<NiftyNetwork>.Instance.myData.genderNo = sceneOnline.myData.genderNo;

		SingletonCustom<NiftyNetwork>.Instance.myData.teamData = sceneOnline.myData.teamData;
		SingletonCustom<NiftyNetwork>.Instance.myData.address = sceneOnline.myData.address;
		SingletonCustom<NiftyNetwork>.Instance.myData.foundationDay = sceneOnline.myData.foundationDay;
		SingletonCustom<NiftyNetwork>.Instance.myData.tactics = sceneOnline.myData.tactics;
		SingletonCustom<NiftyNetwork>.Instance.myData.achieve1 = sceneOnline.myData.achieve1;
		SingletonCustom<NiftyNetwork>.Instance.myData.achieve2 = sceneOnline.myData.achieve2;
		SingletonCustom<NiftyNetwork>.Instance.myData.achieveLink = sceneOnline.myData.achieveLink;
		SingletonCustom<NiftyNetwork>.Instance.myData.noBattle = sceneOnline.myData.noBattle;

		bool error = false;

		touchBlock.SetActive(true);
		SingletonCustom<NiftyNetwork>.Instance.CallNewUserData(_data =>
		{
			touchBlock.SetActive(false);

			if ((_data.result == NiftyNetwork.RESULT.FALSE && !error))
			{
				sceneOnline.accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.NONE);
				error = true;
				return;
			}

			if (error)
			{
				return;
			}
			else
			{
				CheckEdit();
				onlineMain.checkAchieveFlg = false;

				SchoolData.SetIsUseNationalExpedition(selectSchoolNo, true, SchoolData.DataType.OWN, true);
				for (int i = 0; i < 4; i++)
				{
					if (SchoolData.IsUseNationalExpedition(i, SchoolData.DataType.OWN))
					{
						SchoolData.SetSchoolData(i, SchoolData.DataType.OWN, 0, SchoolData.DataType.NETWORK_PROFILE, false);

						SchoolData.SetPrefectures(0, sceneOnline.myData.address, SchoolData.DataType.NETWORK_PROFILE, true);
						SchoolData.SetFoundingYear(0, sceneOnline.myData.foundationDay, SchoolData.DataType.NETWORK_PROFILE, true);
						SchoolData.SetTacticsType(0, sceneOnline.myData.tactics, SchoolData.DataType.NETWORK_PROFILE, true);
						break;
					}
				}

				// Reads the values back from the singleton, including total and weekly win/lose
				// counts, so myData matches the singleton after the call.
				sceneOnline.myData.name = SingletonCustom<NiftyNetwork>.Instance.myData.schoolName;
				sceneOnline.myData.address = SingletonCustom<NiftyNetwork>.Instance.myData.address;
				sceneOnline.myData.uniformNo = SingletonCustom<NiftyNetwork>.Instance.myData.uniformNo;
				sceneOnline.myData.formationNo = SingletonCustom<NiftyNetwork>.Instance.myData.formationNo;
				sceneOnline.myData.genderNo = SingletonCustom<NiftyNetwork>.Instance.myData.genderNo;
				sceneOnline.myData.foundationDay = SingletonCustom<NiftyNetwork>.Instance.myData.foundationDay;
				sceneOnline.myData.teamData = SingletonCustom<NiftyNetwork>.Instance.myData.teamData;
				sceneOnline.myData.totalWin = SingletonCustom<NiftyNetwork>.Instance.myData.totalWin;
				sceneOnline.myData.totalLose = SingletonCustom<NiftyNetwork>.Instance.myData.totalLose;
				sceneOnline.myData.totalDraw = SingletonCustom<NiftyNetwork>.Instance.myData.totalDraw;

				sceneOnline.myData.weeklyWin = SingletonCustom<NiftyNetwork>.Instance.myWeeklyData.weeklyWin;
				sceneOnline.myData.weeklyLose = SingletonCustom<NiftyNetwork>.Instance.myWeeklyData.weeklyLose;
				sceneOnline.myData.tactics = SingletonCustom<NiftyNetwork>.Instance.myData.tactics;
				sceneOnline.myData.achieve1 = SingletonCustom<NiftyNetwork>.Instance.myData.achieve1;
				sceneOnline.myData.achieve2 = SingletonCustom<NiftyNetwork>.Instance.myData.achieve2;
				sceneOnline.myData.achieveLink = SingletonCustom<NiftyNetwork>.Instance.myData.achieveLink;
				sceneOnline.myData.noBattle = SingletonCustom<NiftyNetwork>.Instance.myData.noBattle;

				sceneOnline.ToMain(0.5f);
			}
		});
	}


	//SE、次へボタン
	public void SePlay()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	public void SePlayGender()
	{
		// The first call only marks the flag and plays nothing.
		if (!firstGenderFlg)
		{
			firstGenderFlg = true;
		}
		else
		{
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		}	
	}

	public bool IsActive()
	{
		// Stays true while Hide's slide runs, until HideInvoke turns Frame off.
		return Frame.activeSelf;
	}
}
