/*
 * Shows one online user's profile card: achievement title, name, address, founding year, weekly
 * and total records, tactics, and a uniformed character model. The Set methods store values, most
 * also write their text right away, and out-of-range list indices fall back to a default entry.
 * Commit rewrites every label from the stored values 0.1 s later and dresses the character in the
 * stored uniform and gender. Start clears all text and, if one of the four own schools is flagged
 * for the national expedition, dresses the character in that school's uniform.
 */
using System;
using UnityEngine;
using TMPro;

public class OnlineUser : MonoBehaviour
{
	private GameObject[] selectRacketObj = new GameObject[0];

	[SerializeField]
	private bool myFlg = true;	

	[SerializeField]
	private TextMesh textAchieve;

	[SerializeField]
	private TextMesh textName;

	[SerializeField]
	private TextMesh textAddress;

	[SerializeField]
	private TextMesh textFoundationDay;

	[SerializeField]
	private TextMeshPro textWeekBattle;

	[SerializeField]
	private TextMeshPro textTotalBattle;

	[SerializeField]
	private TextMesh textTactics;

	private CharaUniform charaObj;
	private Mesh tempMaleMesh;

	// データ --------
	private string achieve;

	private string name;

	private int address;

	private int foundationDay;

	private int totalWin;

	private int totalLose;

	private int totalDraw;

	private int weeklyWin;

	private int weeklyLose;

	private int tactics;

	// キャラ表示用
	private int uniformNo;
	
	private int formationNo;

	private int genderNo;

	private string teamData;

	private GameObject eraserObject;

	[SerializeField]
	private Scene_Online sceneOnline;
	
	[SerializeField]
	private Transform charaAnchor;

	public GameObject frame;
	
	public GameObject lobbyFrame;

	GameObject onlineRewardEffect;

	void Start ()
	{
		this.Init();
	}

	/// <summary>
	/// Each enable moves only the first child of frame, if there is one, into lobbyFrame after
	/// shrinking it to 95%.
	/// </summary>
	void OnEnable() 
	{
		if(frame.transform.childCount != 0)
	    {
            Transform second = frame.transform.GetChild(0);

            // 親が消えたら座標関係での警告が出るためローカルものを格納
			second.localScale = new Vector3(0.95f, 0.95f, 1);

            second.parent = lobbyFrame.transform;
        }
	}

	private void Init()
	{
		this.textAchieve.text = "";
		this.textName.text = "";
		this.textAddress.text = "";
		this.textFoundationDay.text = "";
		this.textWeekBattle.text = "";
		this.textTotalBattle.text = "";
		if(this.textTactics != null){
			this.textTactics.text = "";	
		}

		SchoolData.DataType _dataType = SchoolData.DataType.OWN;
		int schoolNo = 0;
		// Stops at the first flagged school; if none is flagged, schoolNo ends at 4 and no
		// character is spawned here.
		for (schoolNo = 0; schoolNo < 4; schoolNo++) 
		{
			if (SchoolData.IsUseNationalExpedition(schoolNo, _dataType) == true) 
			{
				break;
			}
		}
		if (schoolNo != 4) 
		{
			ChangeCharaMaterial(
				SchoolData.GetUniformNo(schoolNo, _dataType), 
				SchoolData.GetGenderType(schoolNo, _dataType) == SchoolData.GenderType.FEMALE
			);
		}
	}

	/// <summary>
	/// Invoke looks the method up by name, so this string must match CommitInvoke.
	/// </summary>
	public void Commit()
	{
		base.Invoke("CommitInvoke", 0.1f);
	}

	/// <summary>
	/// Here the total record has no draw line, unlike the one SetTotalBattle writes, and genderNo 1
	/// counts as female.
	/// </summary>
	private void CommitInvoke()
	{
		this.textAchieve.text = this.achieve;
		this.textName.text = this.name;
		this.textAddress.text = OnlineUserData.AddressList[this.address];
		this.textFoundationDay.text = this.foundationDay + "年";
		this.textWeekBattle.text = this.weeklyWin + "勝" + this.weeklyLose + "敗";
		this.textTotalBattle.text = this.totalWin + "勝" + this.totalLose + "敗";
		if(this.textTactics != null){
			this.textTactics.text = OnlineUserData.TacticsList[this.tactics];
		}

		this.ChangeCharaMaterial(this.uniformNo, this.genderNo == 1);
	}

	// アチーブ
	public void SetAchieve(int _achieve1, int _achieve2, int _achieveLink)
	{
			// Any index past its list, or both titles being 0, falls back to title 1 with title 2
			// and link 0.
			if (OnlineUserData.AchiveList.GetLength(0) <= _achieve1)
			{
				_achieve1 = 1;
				_achieve2 = 0;
				_achieveLink = 0;
			}

			if (OnlineUserData.AchiveList.GetLength(0) <= _achieve2)
			{
				_achieve1 = 1;
				_achieve2 = 0;
				_achieveLink = 0;
			}

			if (OnlineUserData.AchiveLinkList.Length <= _achieveLink)
			{
				_achieve1 = 1;
				_achieve2 = 0;
				_achieveLink = 0;
			}

			if (_achieve1 == 0)
			{
				if (_achieve2 == 0)
				{
					_achieve1 = 1;
					_achieve2 = 0;
					_achieveLink = 0;
				}
			}

		// Titles start yellow and turn green when their index is in rankingRewardDifferentColorNo;
		// the text is coloured title 1, then link, then coloured title 2.
		string achieveColorCode1 = "<color=#FFFF00FF>";
		string achieveColorCode2 = "<color=#FFFF00FF>";
		for (int i = 0;i < OnlineUserData.rankingRewardDifferentColorNo.Length;i++)
		{
			if (_achieve1 == OnlineUserData.rankingRewardDifferentColorNo[i])
			{
				achieveColorCode1 = "<color=#00FF61FF>";
			}

			if (_achieve2 == OnlineUserData.rankingRewardDifferentColorNo[i])
			{
				achieveColorCode2 = "<color=#00FF61FF>";
			}
		}
		this.achieve = achieveColorCode1 + OnlineUserData.AchiveList[_achieve1, 0] + "</color>" + OnlineUserData.AchiveLinkList[_achieveLink] + achieveColorCode2 + OnlineUserData.AchiveList[_achieve2, 0] + "</color>";
		this.textAchieve.text = this.achieve;
	}
	
	// 名前
	public void SetName(string _name)
	{
		this.name = _name;
		this.textName.text = this.name;
	}

	// ユニフォーム
	public void SetUniform(int _uniformNo)
	{
		// Stored only; it reaches the character on the next Commit.
		this.uniformNo = _uniformNo;
	}

	// フォーメーション
	public void SetFormation(int _formationNo)
	{
		this.formationNo = _formationNo;
	}

	// 性別
	public void SetGender(int _genderNo)
	{
		this.genderNo = _genderNo;
	}

	// リザルト用保存データ
	public void SetTeamData (string _teamData)
	{
		this.teamData = _teamData;
	}

	// 創部年
	public void SetFoundationDay(int _foundationDay)
	{
		this.foundationDay = _foundationDay;
		this.textFoundationDay.text = this.foundationDay + "年";
	}

	// 住所
	public void SetAddrress(int _address)
	{
		this.address = _address;
		// Out-of-range addresses fall back to entry 0, the same clamp SetTactics uses.
		if (OnlineUserData.AddressList.Length <= this.address)
		{
			this.address = 0;
		}
		this.textAddress.text = OnlineUserData.AddressList[this.address];
	}

	// 週間戦績
	public void SetWeeklyBattle (int _win, int _lose)
	{
		this.weeklyWin = _win;
		this.weeklyLose = _lose;
		// E.g. 3 wins and 2 losses read 3勝2敗.
		this.textWeekBattle.text = this.weeklyWin + "勝" + this.weeklyLose + "敗";
	}
	
	// 累計戦績
	public void SetTotalBattle (int _win, int _lose, int _draw)
	{
		this.totalWin = _win;
		this.totalLose = _lose;
		this.totalDraw = _draw;
		// A second line holds the draw count followed by 引き分け.
		this.textTotalBattle.text = this.totalWin + "勝" + this.totalLose + "敗" + Environment.NewLine + this.totalDraw + "引き分け";
	}

	// 作戦
	public void SetTactics(int _tactics)
	{
		this.tactics = _tactics;
		if (OnlineUserData.TacticsList.Length <= this.tactics)
		{
			this.tactics = 0;
		}
		if(this.textTactics != null){
			this.textTactics.text = OnlineUserData.TacticsList[this.tactics];
		}
	}

	public void SetCharaAnchorPos(float _x, float _y)
	{
		this.charaAnchor.SetLocalPositionX(_x);
		this.charaAnchor.SetLocalPositionY(_y);
	}

	public void ChangeCharaMaterial(int _uniformNo, bool _isFemale)
	{
		// The prefab is instantiated once under charaAnchor and reused, so later calls only change
		// the uniform.
		if (this.charaObj == null)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate((GameObject)Resources.Load(ResourceName.CHARA_UNIFORM), this.charaAnchor.position, Quaternion.identity, this.charaAnchor);
			this.charaObj = gameObject.GetComponent<CharaUniform>();

			this.charaObj.transform.SetLocalScale(1f,1f,1f);
		}
		this.charaObj.SetUniform(_uniformNo, _isFemale, false, false, 0);
	}

	public void HideTactics()
	{
		// Needs textTactics assigned, and hides its whole parent object.
		this.textTactics.transform.parent.gameObject.SetActive(false);
	}
}
