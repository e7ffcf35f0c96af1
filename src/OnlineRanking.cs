#if UNITY_5_5_OR_NEWER
using UnityEngine.Profiling;
#endif
using UnityEngine;
using UnityEngine.UI;

public class OnlineRanking : MonoBehaviour 
{
	public Color[] RankingColor;

	[SerializeField] private Scene_Online sceneOnline;
	[SerializeField] private GameObject Frame;
	[SerializeField] private GameObject buttonFrame;

	//週間ランキング
	[SerializeField] private OnlineDailyRanking weeklyRanking;
	private OnlineDailyRanking onlineWeeklyRanking;
	private bool dailyAccess = false;
	//親
	[SerializeField] private GameObject                 dailyParent;

	[SerializeField] private OnlineRankingRewardListManager onlineRankingRewardListManager;

	public NiftyNetwork.RANKING_KIND	rankingType;
	public System.DateTime		thisWeekStartData	= new System.DateTime();	//本週の開催開始日
	float updateInterval = 1.0f;												//アクセス後の処理待機時間
	public bool thisWeekFlg = true;													//当週のデータかどうか

	void ClickSetRanking()
	{
	}

	void ClickGetRanking()
	{
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );

		if ( SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg() )
		{
			return;
		}
		GetRanking();
	}

	public void ClickGetDairyRanking()
	{
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );

		thisWeekFlg = true;
		GetDairyRanking();
	}

	/// <summary>
	/// 週間ランキングを取得
	/// </summary>
	public void GetDairyRanking()
	{
		if ( SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg() )
		{
			return;
		}

		//最初に生成されていた場合、破棄
		if ( onlineWeeklyRanking != null )
		{
			onlineWeeklyRanking.Hide();
		}

		Debug.Log( "GetDairyRanking=================" );
		bool falseFlg = false;
		SingletonCustom<NiftyNetwork>.Instance.CallGetWeeklyRanking( rankingType, thisWeekFlg, delegate(NiftyNetwork.ReturnData _weeklyRankData)
		{
			//falseの場合の処理
			if ( _weeklyRankData.result == NiftyNetwork.RESULT.FALSE && !falseFlg )
			{
				sceneOnline.accessFailedDialog.Show( OnlineAccessFailedDialog.FAILED_TYPE.TITLE );
				Debug.Log( "***通信失敗***" );
				falseFlg = true;
				return;
			}
			if ( falseFlg )
			{
				return;
			}

			//ランキングの開始日取得
			thisWeekStartData	= _weeklyRankData.dailyRanking.startDate;

			//関数が終わるまで処理をしない
			dailyAccess		= true;
			Debug.Log( "ランキング生成" );
			onlineWeeklyRanking = Instantiate( weeklyRanking, Vector3.zero, new Quaternion() );
			onlineWeeklyRanking.transform.parent        = dailyParent.transform;
			onlineWeeklyRanking.transform.localPosition = Vector3.zero;
			onlineWeeklyRanking.onlineRanking            = GetComponent<OnlineRanking>();
			onlineWeeklyRanking.SetMyRankData( _weeklyRankData.dailyRanking.myRank, _weeklyRankData.dailyRanking.myScore ); //****この処理後に下記を呼ぶ
			onlineWeeklyRanking.Show( thisWeekFlg, _weeklyRankData.dailyRanking.rankArray );
			if ( PlayerPrefs.GetInt( "DEFINE_FIRST_HELP_RANKING", 0 ) == 0)
			{
				sceneOnline.helpDialog.Show( OnlineHelpDialog.DIALOG_TYPE.HELP_RANKING );
				PlayerPrefs.SetInt( "DEFINE_FIRST_HELP_RANKING", 1 );
			}
		}
		);
	}

	void GetRanking()
	{
		//「GetProfileRanking」を呼び出す
		if ( SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg() )
		{
			return;
		}

		SingletonCustom<NiftyNetwork>.Instance.CallGetProfileRanking( delegate(NiftyNetwork.ReturnData _data)
		{
			//falseの場合の処理
			if ( _data.result == NiftyNetwork.RESULT.FALSE )
			{
				sceneOnline.accessFailedDialog.Show( OnlineAccessFailedDialog.FAILED_TYPE.NONE );
				sceneOnline.ToMain( 0.5f );
				return;
			}

			//前回取得してからの経過時間を初期化
			updateInterval = 1.5f;
			if ( PlayerPrefs.GetInt( "DEFINE_FIRST_HELP_RANKING", 0 ) == 0)
			{
				sceneOnline.helpDialog.Show( OnlineHelpDialog.DIALOG_TYPE.HELP_RANKING );
				PlayerPrefs.SetInt( "DEFINE_FIRST_HELP_RANKING", 1 );
			}
		}
		);
	}
	
	public void ClickReturn()
	{
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
		if ( SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg() )
		{
			return;
		}

		if ( PlayerPrefs.GetInt( "DEFINE_OPEN_RANKING", 0) == 0)
		{
			sceneOnline.ToMain( 0.5f );
		}
		else
		{
			sceneOnline.ToTitle();
		}
	}

	/// <summary>
	/// ランキングを生成
	/// </summary>
	public void Show()
	{
		Frame.SetActive( true );

		//今週のデータで初期化
		thisWeekFlg	= true;
		GetDairyRanking();
		sceneOnline.StateTypeBefore = sceneOnline.StateType;
		sceneOnline.StateType = Scene_Online.STATE_TYPE.RANKING;
	}
	void ShowInit()
	{
		buttonFrame.transform.localPosition = new Vector3( 0, -300, buttonFrame.transform.localPosition.z );
	}
	void ShowInvoke()
	{
		iTween.MoveTo( buttonFrame, iTween.Hash( "x", 0, "y", 0, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad ) );

		GetRanking();
	}
	public void Hide(float time)
	{
		iTween.MoveTo( buttonFrame, iTween.Hash( "x", 0, "y", -300f, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad ) );
		Invoke("HideInvoke", time );
	}

	void HideInvoke()
	{
		Frame.SetActive( false );
	}

	public bool IsActive()
	{
		return Frame.activeSelf;
	}

	public bool IsActiveDailyRanking()
	{
		if ( dailyParent.transform.childCount == 0 )
		{
			return false;
		}
		return true;

	}
	public void CloseDailyRanking()
	{
		if ( onlineWeeklyRanking != null )
		{
			onlineWeeklyRanking.Hide();
		}
	}

	public void ToMain()
	{
		sceneOnline.ToMain( 0.5f );
	}
	public void ToTitle()
	{
		sceneOnline.ToTitle();
	}

	public void ClickHelp()
	{
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
		sceneOnline.helpDialog.Show( OnlineHelpDialog.DIALOG_TYPE.HELP_RANKING );
	}

	/// <summary>
	/// 報酬一覧ボタンを押した時の処理
	/// </summary>
	public void ClickReward()
	{
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
		onlineRankingRewardListManager.ClickRankingRewardList();
	}

	/// <summary>
	/// ヘルプダイアログが表示中かどうかを判定する
	/// </summary>
	/// <returns><c>true</c>, if show help was ised, <c>false</c> otherwise.</returns>
	public bool IsShowHelp()
	{
		return sceneOnline.helpDialog.showFlg;
	}

	public bool IsShowRankingRewardList()
	{
		return onlineRankingRewardListManager.IsShowDialog();
	}
}
