/*
 * Holds the player's online profile values, shows them in the profile screen's texts and saves
 * each edit to PlayerPrefs under the PREF_TEMP keys. Pickers created by ShowList and
 * ShowAchieveList call back into the Set methods, which clamp the index, refresh its text and
 * store it. Commit updates the character model at once and the texts 0.1 seconds later in
 * CommitInvoke, and SetMyData copies everything into sceneOnline.myData. Update keeps
 * workFoundationDay in step with the input field and counts down seInterval, which
 * OnlineProfileList.Hide uses to space out click sounds.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineProfileUser : MonoBehaviour
{
	[SerializeField] private OnlineProfile         onlineProfile;
	[SerializeField] private Text                  textName;
	[SerializeField] private Text                  textAddress;
	[SerializeField] private InputField            textfoundationDay;
	[SerializeField] private Text                  textTactics;
	[SerializeField] private Text                  textAchieve1;
	[SerializeField] private Text                  textAchieve2;
	[SerializeField] private Text                  textAchieveLink;

	private string name;
	public int address = 0;
	public int foundationDay = 0;
	public int tactics = 0;
	public int achieve1 = 0;
	public int achieve2 = 0;
	public int achievelink = 0;
	public int uniformNo = 0;
	public int formationNo = 0;
	public int genderNo = 0;
	public string teamData;
	public int noBattle = 0;
	public string workName;
	/// <summary>
	/// Typed foundation day, parsed from the input field each frame; SetMyData and OnDisable use it
	/// rather than foundationDay.
	/// </summary>
	public int workFoundationDay = 0;

	public const string PREF_TEMP_ACHIEVE_1 = "PREF_TEMP_ACHIEVE_1";
	public const string PREF_TEMP_ACHIEVE_2 = "PREF_TEMP_ACHIEVE_2";
	public const string PREF_TEMP_ACHIEVE_LINK = "PREF_TEMP_ACHIEVE_LINK";
	public const string PREF_TEMP_FOUNDATION_DAY = "PREF_TEMP_FOUNDATION_DAY";
	public const string PREF_TEMP_ADRESS = "PREF_TEMP_ADRESS";
	public const string PREF_TEMP_TACTICS = "PREF_TEMP_TACTICS";
	public const string PREF_TEMP_NO_BATTLE = "PREF_TEMP_NO_BATTLE";

	[SerializeField] private Scene_Online sceneOnline;
	[SerializeField] [Header("キャラアンカー")] private Transform charaAnchor;
	private CharaUniform charaObj;
	private Mesh tempMaleMesh;

	public bool textErrorFlg = false;

	//対戦終了時のエフェクト
	private GameObject onlineRewardEffect;

	//SE再生感覚
	public float seInterval;

	[SerializeField] private OnlineProfileList onlineProfileList;
	[SerializeField] private OnlineProfileList tacticsList;
	/// <summary>
	/// The picker currently open, kept so HideList can close it.
	/// </summary>
	private OnlineProfileList                  profileList;

	[SerializeField] private OnlineAchieveList onlineAchieveList;
	private OnlineAchieveList                  achieveList;

	[SerializeField] private GameObject listParent;

	[SerializeField] [Header("不在対戦切り替えボタン")] private tk2dSlicedSprite noBattleButton;
	[SerializeField] private TMPro.TextMeshPro noBattleTextSentence;
	[SerializeField] private TMPro.TextMeshPro noBattleTextOnOff;
	[SerializeField] private Material noBattleOnMat;
	[SerializeField] private Material noBattleOffMat;

	void Start()
	{
		Init();
	}
	void Update()
	{
		// A field that holds no plain integer, such as a cleared one, reads as 0.
		int.TryParse(textfoundationDay.text, out workFoundationDay);

		// A minus sign is dropped: "-25" parses to -25, becomes 25, and the field is rewritten as
		// "25".
		if (workFoundationDay < 0)
		{
			workFoundationDay = Mathf.Abs( workFoundationDay );
			textfoundationDay.text = workFoundationDay.ToString();
		}

		if (seInterval > 0)
		{
			// The countdown reaches zero or below after 0.2 seconds of frames, which lets the next
			// click sound play.
			seInterval -= Time.deltaTime;
		}
	}

	void OnDisable()
	{
		// Keeps the typed day even when it was never committed through SetFoundationDay.
		PlayerPrefs.SetInt( PREF_TEMP_FOUNDATION_DAY, workFoundationDay );
	}

	void Init()
	{
		textName.text = "";
		textfoundationDay.text = 0 + "";
		textAddress.text = "";
		textTactics.text = "";
		textAchieve1.text = "";
		textAchieve2.text = "";
		textAchieveLink.text = "";

		// Starts in the noBattle == 0 look (underlay65, ON, on material), matching the field's
		// default.
		noBattleButton.SetSprite("underlay65");
		noBattleTextOnOff.text = "ON";
		noBattleTextSentence.fontMaterial = noBattleOnMat;
		noBattleTextOnOff.fontMaterial = noBattleOnMat;
	}

	public void Commit()
	{
		ChangeCharaUniform();

		Invoke("CommitInvoke", 0.1f );
	}

	/// <summary>
	/// Same model update as Commit, but the texts are left as they are.
	/// </summary>
	public void CommitEraser()
	{
		ChangeCharaUniform();
	}

	void CommitInvoke()
	{
		textName.text = name;
		textfoundationDay.text = foundationDay + "";

		// Each index at or past the end of its list is reset to 0 before the lookup, so with 10
		// entries an address of 12 shows entry 0.
		if( OnlineUserData.AddressList.Length <= address )
		{
			address = 0;
		}
		textAddress.text = OnlineUserData.AddressList[address];
		if( OnlineUserData.TacticsList.Length <= tactics )
		{
			tactics = 0;
		}
		textTactics.text = OnlineUserData.TacticsList[tactics];
		// AchiveList is two-dimensional; GetLength(0) counts its rows and column 0 holds the text
		// that is shown.
		if( OnlineUserData.AchiveList.GetLength(0) <= achieve1 )
		{
			achieve1 = 0;
		}
		textAchieve1.text = OnlineUserData.AchiveList[achieve1,0];
		if( OnlineUserData.AchiveList.GetLength(0) <= achieve2 )
		{
			achieve2 = 0;
		}
		textAchieve2.text = OnlineUserData.AchiveList[achieve2,0];
		if( OnlineUserData.AchiveLinkList.Length <= achievelink )
		{
			achievelink = 0;
		}
		textAchieveLink.text = OnlineUserData.AchiveLinkList[achievelink];

		noBattleButton.SetSprite
		(
			noBattle == 0 ? "underlay65" : "underlay66"
		);
		noBattleTextOnOff.text = noBattle == 0 ? "ON" : "OFF";
		noBattleTextSentence.fontMaterial = noBattle == 0 ? noBattleOnMat : noBattleOffMat;
		noBattleTextOnOff.fontMaterial = noBattle == 0 ? noBattleOnMat : noBattleOffMat;
	}

	public void SetMyData()
	{
		name = textName.text;
		sceneOnline.myData.name = name;
		sceneOnline.myData.uniformNo = uniformNo;
		sceneOnline.myData.formationNo = formationNo;
		sceneOnline.myData.genderNo = genderNo;
		sceneOnline.myData.address = address;
		sceneOnline.myData.foundationDay = foundationDay;
		sceneOnline.myData.tactics = tactics;
		sceneOnline.myData.achieve1 = achieve1;
		sceneOnline.myData.achieve2 = achieve2;
		sceneOnline.myData.achieveLink = achievelink;
		sceneOnline.myData.teamData = teamData;
		sceneOnline.myData.noBattle = noBattle;

		// Overwrites the foundationDay copied above, so the value typed in the field is the one
		// that gets stored.
		sceneOnline.myData.foundationDay = workFoundationDay;
	}

	public void NameCheck()
	{
		// Accepts 1 to 7 characters; anything else sets textErrorFlg and leaves the text as it is.
		if( textName.text.Length < 1 || textName.text.Length > 7 )
		{
			textErrorFlg = true;
			return;
		}
		
		bool isOnlySpace = true;
		for ( int k = 0; k < textName.text.Length; k++ )
		{
			if ( !char.IsWhiteSpace( textName.text, k ) )
			{
				isOnlySpace = false;
				break;
			}
		}

		// A name made only of whitespace, such as "   ", is cleared and flagged as an error.
		if( isOnlySpace )
		{
			Debug.Log( "スペース" );
			textName.text = "";
			textErrorFlg = true;
			return;
		}

		textErrorFlg = false;
	}
	public void SetName( string _name )
	{
		name = _name;
		textName.text = name;
	}
	public void SetUniformNo( int _uniformNo )
	{
		// Only stored; the model shows the new uniform when Commit or CommitEraser runs.
		uniformNo = _uniformNo;
	}
	public void SetFormationNo( int _formationNo )
	{
		formationNo = _formationNo;
	}
	public void SetGenderNo( int _genderNo )
	{
		genderNo = _genderNo;
	}
	public void SetTeamData( string _teamData )
	{
		teamData = _teamData;
	}
	public void SetAddrress( int _address )
	{
		address = _address;
		// Same clamp as CommitInvoke, so the value saved to PlayerPrefs is the clamped one.
		if( OnlineUserData.AddressList.Length <= address )
		{
			address = 0;
		}
		textAddress.text = OnlineUserData.AddressList[address];

		PlayerPrefs.SetInt( PREF_TEMP_ADRESS, address );
	}

	public void SetFoundationDay( int _foundationDay)
	{
		foundationDay = _foundationDay;
		textfoundationDay.text = foundationDay + "";

		PlayerPrefs.SetInt( PREF_TEMP_FOUNDATION_DAY, foundationDay );
	}

	public void SetTactics( int _tactics )
	{
		tactics = _tactics;
		if( OnlineUserData.TacticsList.Length <= tactics )
		{
			tactics = 0;
		}
		textTactics.text = OnlineUserData.TacticsList[tactics];

		PlayerPrefs.SetInt( PREF_TEMP_TACTICS, tactics );
	}
	public void SetAchieve1( int _achieve )
	{
		achieve1 = _achieve;
		if( OnlineUserData.AchiveList.GetLength(0) <= achieve1 )
		{
			achieve1 = 0;
		}
		textAchieve1.text = OnlineUserData.AchiveList[achieve1,0];

		PlayerPrefs.SetInt( PREF_TEMP_ACHIEVE_1, achieve1 );
	}
	public void SetAchieve2( int _achieve )
	{
		achieve2 = _achieve;
		if( OnlineUserData.AchiveList.GetLength(0) <= achieve2 )
		{
			achieve2 = 0;
		}
		textAchieve2.text = OnlineUserData.AchiveList[achieve2,0];

		PlayerPrefs.SetInt( PREF_TEMP_ACHIEVE_2, achieve2 );
	}
	public void SetAchieveLink( int _achieve )
	{
		achievelink = _achieve;
		if( OnlineUserData.AchiveLinkList.Length <= achievelink )
		{
			achievelink = 0;
		}
		textAchieveLink.text = OnlineUserData.AchiveLinkList[achievelink];

		PlayerPrefs.SetInt( PREF_TEMP_ACHIEVE_LINK, achievelink );
	}

	public void SetNoBattle( int _noBattle )
	{
		// Zero shows underlay65 and ON with the on material; any other value shows underlay66 and
		// OFF.
		noBattle = _noBattle;
		noBattleButton.SetSprite
		(
			noBattle == 0 ? "underlay65" : "underlay66"
		);
		noBattleTextOnOff.text = noBattle == 0 ? "ON" : "OFF";
		noBattleTextSentence.fontMaterial = noBattle == 0 ? noBattleOnMat : noBattleOffMat;
		noBattleTextOnOff.fontMaterial = noBattle == 0 ? noBattleOnMat : noBattleOffMat;

		PlayerPrefs.SetInt( PREF_TEMP_NO_BATTLE, noBattle );
	}

	void ChangeCharaUniform()
	{
		// genderNo 1 selects the female model; every other value selects the male one.
		var isFemale = genderNo == 1;
		ChangeCharaMaterial( uniformNo, isFemale );
	}
	public void ChangeCharaMaterial( int _uniformNo, bool _isFemale )
	{
		// The character is created under charaAnchor on first use and reused for each later
		// change.
		if( charaObj == null )
		{
			charaObj = Instantiate( Resources.Load<GameObject>( ResourceName.CHARA_UNIFORM ), charaAnchor.position, Quaternion.identity, charaAnchor ).GetComponent<CharaUniform>();
			charaObj.transform.SetLocalScale( 1, 1, 1 );
		}

		charaObj.SetUniform( _uniformNo, _isFemale );
	}

	public void ShowList( int index )
	{
		// Pickers stay closed while the editable dialog is showing.
		if( sceneOnline.editableDialog.IsShow() )
		{
			return;
		}

		// Index 1 is TACTICS and uses its own prefab; other indices share onlineProfileList.
		if( index == 1 )
		{
			profileList = Instantiate( tacticsList, Vector3.zero, new Quaternion() );
		}
		else
		{
			profileList = Instantiate( onlineProfileList, Vector3.zero, new Quaternion() );
		}
		// The picker is parented first and then zeroed locally, so it sits at listParent's origin.
		profileList.transform.parent        = listParent.transform;
		profileList.transform.localPosition = Vector3.zero;
		profileList.sceneOnline             = sceneOnline;
		profileList.onlineProfile           = onlineProfile;
		profileList.onlineProfileUser       = GetComponent<OnlineProfileUser>();
		profileList.Show( index );
	}

	public void HideList()
	{
		profileList.Hide();
	}

	public void ShowAchieveList( int index )
	{
		achieveList = Instantiate( onlineAchieveList, Vector3.zero, new Quaternion() );
		achieveList.transform.parent        = listParent.transform;
		achieveList.transform.localPosition = Vector3.zero;
		achieveList.sceneOnline             = sceneOnline;
		achieveList.onlineProfile           = onlineProfile;
		achieveList.onlineProfileUser       = GetComponent<OnlineProfileUser>();
		achieveList.Show( index );
	}

	public void HideAchieveList()
	{
		achieveList.Hide();
	}

	public void ClickNoBattleButton()
	{
		// Flips between 0 and 1; SetNoBattle then updates the display and PlayerPrefs.
		noBattle = noBattle == 0 ? 1 : 0;
		SetNoBattle( noBattle );
		noBattleButton.SetSprite
		(
			noBattle == 0 ? "underlay65" : "underlay66"
		);
		noBattleTextOnOff.text = noBattle == 0 ? "ON" : "OFF";
		noBattleTextSentence.fontMaterial = noBattle == 0 ? noBattleOnMat : noBattleOffMat;
		noBattleTextOnOff.fontMaterial = noBattle == 0 ? noBattleOnMat : noBattleOffMat;
		// Written straight into myData so the change counts without waiting for SetMyData.
		sceneOnline.myData.noBattle = noBattle;

		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON ); 
	}
}
