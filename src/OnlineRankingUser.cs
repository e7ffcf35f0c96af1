/*
 * Shows a popup profile card for one ranked player. Show fills the texts from the user data and
 * the list index, and 0.1 seconds later ShowInvoke scales the card up. ShowInvoke then defers
 * CreateSelectRacket, which dresses the character model and only then allows closing. ClickHide
 * shrinks the card, and HideInvoke deactivates it 0.3 seconds later. showOkFlg blocks a second
 * Show until HideInvoke runs, and deleteOkFlg blocks closing until the model is set.
 */
using UnityEngine;

public class OnlineRankingUser : MonoBehaviour
{
	[SerializeField]
	UnityEngine.TextMesh	textAchieve;
	[SerializeField]
	UnityEngine.TextMesh	textName;
	[SerializeField]
	UnityEngine.TextMesh	textAddress;
	[SerializeField]
	UnityEngine.TextMesh	textSchoolFounding;
	[SerializeField]
	TMPro.TextMeshPro	textWeekBattle;
	[SerializeField]
	TMPro.TextMeshPro	textTotalBattle;
	[SerializeField]
	UnityEngine.TextMesh	textNum;
	private	int				color;
	[SerializeField]
	private Transform		selectPenAnchor;
	[SerializeField]
	private	BatListManager	racketListManager;
	private GameObject[]	selectRacketObj = new GameObject[0];

	[SerializeField]
	private	Scene_Online	sceneOnline;
	
	private	GameObject		onlineRewardEffect;
	
	[SerializeField]
	private GameObject 		dialog;
	private bool			showOkFlg=true;
	[SerializeField]
	private GameObject 		Frame;
	[SerializeField]
	private tk2dSprite	nameFrame;

	[SerializeField]
	private Transform charaAnchor;// ユーザーキャラが表示されるアンカー

	private CharaUniform charaObj;

	private	Mesh			tempMaleMesh;

	//制服番号
	private	int uniformNo;

	//画像番号（性別 0：男 1：女）
	private	int genderNo;

	//フラグを定義
	public bool showFlg = false;
	private bool deleteOkFlg = false;

	private void Start()
	{
		dialog.SetActive(false);
		Frame.SetActive(false);
	}
	
	public	void	Show(NiftyNetwork.UserData user,int index)
	{
		if(showOkFlg==false)
		{
			return;
		}
        Frame.SetActive(true);

		deleteOkFlg=false;
		showOkFlg=false;
		// An out-of-range first title, second title or link index resets all three to title 1,
		// title 0 and link 0. With 50 title rows, an achieve1 of 50 triggers the reset.
		if(OnlineUserData.AchiveList.GetLength(0)<=user.schoolData.achieve1)
		{
			user.schoolData.achieve1=1;
			user.schoolData.achieve2=0;
			user.schoolData.achieveLink=0;
		}
		if(OnlineUserData.AchiveList.GetLength(0)<=user.schoolData.achieve2)
		{
			user.schoolData.achieve1=1;
			user.schoolData.achieve2=0;
			user.schoolData.achieveLink=0;
		}
		if(OnlineUserData.AchiveLinkList.Length<=user.schoolData.achieveLink)
		{
			user.schoolData.achieve1=1;
			user.schoolData.achieve2=0;
			user.schoolData.achieveLink=0;
		}

		// Titles default to yellow FFFF00 and turn 00FF61 when their number appears in
		// rankingRewardDifferentColorNo. The text reads first title, link word, second title.
		string color1="<color=#FFFF00FF>";
		string color2="<color=#FFFF00FF>";

		//変化色の称号リストにあれば色を変える
		for(int i=0;i<OnlineUserData.rankingRewardDifferentColorNo.Length;++i)
		{
			if(user.schoolData.achieve1==OnlineUserData.rankingRewardDifferentColorNo[i])
			{
				color1="<color=#00FF61FF>";
			}
			if(user.schoolData.achieve2==OnlineUserData.rankingRewardDifferentColorNo[i])
			{
				color2="<color=#00FF61FF>";
			}
		}

		textAchieve.text=color1+OnlineUserData.AchiveList[user.schoolData.achieve1,0]+"</color>"
						+OnlineUserData.AchiveLinkList[user.schoolData.achieveLink]
						+color2+OnlineUserData.AchiveList[user.schoolData.achieve2,0]+"</color>";

		textName.text  =user.schoolData.schoolName;

		// An address index past the end of AddressList falls back to entry 0.
		if(OnlineUserData.AddressList.Length<=user.schoolData.address)
		{
			user.schoolData.address=0;
		}

		textAddress.text=OnlineUserData.AddressList[user.schoolData.address];

		textSchoolFounding.text=user.schoolData.foundationDay+"年";
		
		textWeekBattle.text=user.weeklyData.weeklyWin+"勝"+user.weeklyData.weeklyLose+"敗";
		textTotalBattle.text=user.schoolData.totalWin+"勝"+user.schoolData.totalLose+"敗";

		// index is zero-based, so the top row shows 1位.
		textNum.text=(index+1)+"位";

		uniformNo = user.schoolData.uniformNo;
        genderNo = user.schoolData.genderNo;
		// The model settings are kept in fields because CreateSelectRacket runs two Invoke steps
		// later and takes no parameters.
		Invoke("ShowInvoke",0.1f);

	}
	
	public	void	ShowInvoke()
	{
        showFlg = true;
		
        // x and y start at 0 with z kept, then ease out to 1 over 0.2 seconds.
        dialog.transform.localScale=new Vector3(0,0,dialog.transform.localScale.z);

        iTween.ScaleTo(dialog, iTween.Hash("x", 1, "y", 1, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));


		dialog.SetActive(true);

        Invoke("CreateSelectRacket", 0.0f);
    }
	
	public	void	ClickHide()
	{
		// Closing is ignored until CreateSelectRacket has set deleteOkFlg, so the card cannot be
		// dismissed before its model is dressed.
		if(deleteOkFlg==false)
		{
			return;
		}
        showFlg = false;
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		Hide();
	}
	
	public	void	Hide()
	{
		Frame.SetActive(false);
		iTween.ScaleTo(dialog,iTween.Hash("x",0,"y",0,"time",0.2f,"islocal",true,"easetype",iTween.EaseType.easeOutQuad));
		// The 0.3 second delay outlasts the 0.2 second shrink. HideInvoke then lifts the showOkFlg
		// block so a new Show is accepted.
		Invoke("HideInvoke",0.3f);
	}
	public void HideInvoke()
	{
		dialog.SetActive(false);
		showOkFlg=true;
	}
    
    private void CreateSelectRacket()
    {
        //見たい人の設定が女だったら
        bool isFemale = genderNo == 1;
       
        // genderNo 1 selects the female model; any other value, including 0, selects the male one.
        ChangeCharaMaterial(uniformNo, isFemale);

        //削除OKにする
        deleteOkFlg = true;
    }
    /// <summary>
    /// 見たい人の制服、性別にモデル変える処理
    /// </summary>
    /// <param name="_uniformNo"></param>
    /// <param name="_isFemale"></param>
    public void ChangeCharaMaterial(int _uniformNo, bool _isFemale)
    {
        // The character is loaded from Resources and parented to charaAnchor only on the first
        // call, at local scale 1 and position 0. Later calls reuse it and change only the uniform.
        if (charaObj == null)
        {
            GameObject obj = (GameObject)Instantiate(Resources.Load(ResourceName.CHARA_UNIFORM),charaAnchor.position, Quaternion.identity, charaAnchor);
            charaObj = obj.GetComponent<CharaUniform>();
            charaObj.transform.SetLocalScale(1f,1f,1f);
            charaObj.transform.SetLocalPosition(0f,0f,0f);
        }
        charaObj.SetUniform(_uniformNo, _isFemale, false, false);
    }

	private	void	HideSelectPen()
	{
		for(int i=0;i<selectRacketObj.Length;++i)
		{

			//キャラウインドウのラケットを非表示
			if(selectRacketObj[i]!=null)
			{
				selectRacketObj[i].SetActive(false);
			}
		}
	}
    //ダイアログを表示中かチェック
    public bool IsShowDialog()
    {
        return dialog.activeSelf;
    }
    
}
