/*
 * Shows the reward list dialog. On open it scales the dialog in and marks each reward already
 * claimed, using the PlayerPrefs flags kept by OnlineRewardManager. It also builds a model under
 * each anchor that wears the matching unlockable uniform for the own school's gender. Models are
 * created once per slot and re-dressed only when that gender changes. Closing shrinks the dialog
 * and deactivates it once the shrink time has passed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OnlineRewardListManager : MonoBehaviour
{

	#region 変数

	//オンラインシーン
	[SerializeField]
	Scene_Online sceneOnline;

	[SerializeField]
	GameObject mRewardDialog;

	[SerializeField]
	GameObject mBackBlock;

	[SerializeField]
	GameObject[] mSettledMark;

	//報酬
	[SerializeField]
	Transform[] charaAnchors;

	/// <summary>
	/// 表示キャラ
	/// </summary>
	CharaUniform[] charaUniforms;

	Mesh[] tempMaleMesh;

	/// <summary>
	/// Together with befIsFemale, this caches the last applied gender so unchanged data skips
	/// re-dressing every model.
	/// </summary>
	bool onceCharaMaterialSetting;
	bool befIsFemale;

	/// <summary>
	/// Shared by the open tween and the close wait, so the dialog is deactivated exactly when its
	/// shrink ends.
	/// </summary>
	float DIALOG_SCALE_TIME = 0.2f;
	#endregion

	//初期化
	private void Awake()
	{
		// One slot per anchor. ChangeCharaMaterial builds models only when this count equals the
		// number of unlock entries.
		charaUniforms = new CharaUniform[charaAnchors.Length];
	}

	//開始
	private void OnEnable()
	{
		ChangeCharaMaterial();
	}

	/// <summary>
	/// 報酬リストボタンを押した時に実行
	/// </summary>
	public void ClickRewardList()
	{
		//ヘルプダイアログ表示中は押せない
		if (sceneOnline.helpDialog.showFlg)
		{
			return;
		}
		//閉じる演出中のコルーチンを止める
		StopAllCoroutines();

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

		ChangeCharaMaterial();

		//報酬リスト表示
		for (int i = 0; i < GameDataParams.UNIFORM_UNLOCK_NEED_NUM.Count; i++)
		{
			// Index i is the reward's position in the unlock table, matching the PlayerPrefs flag
			// index. mSettledMark needs at least that many entries.
			mSettledMark[i].SetActive(OnlineRewardManager.IsAlreadyGetReward(i));
		}
		mRewardDialog.SetActive(true);
		// The scale is forced to 0.01 and then to 0 instantly before growing to 1 over
		// DIALOG_SCALE_TIME, so every open starts from nothing.
		CalcManager.mCalcVector3.Set(0.01f, 0.01f, 1);
		mRewardDialog.transform.localScale = CalcManager.mCalcVector3;
		iTween.ScaleTo(mRewardDialog, iTween.Hash(iTween.PARAM_LIST.X, 0f, iTween.PARAM_LIST.Y, 0f, iTween.PARAM_LIST.TIME, 0f));
		iTween.ScaleTo(mRewardDialog, iTween.Hash(iTween.PARAM_LIST.X, 1f, iTween.PARAM_LIST.Y, 1f, iTween.PARAM_LIST.TIME, DIALOG_SCALE_TIME, iTween.PARAM_LIST.EASE_TYPE
			, iTween.EaseType.easeOutQuad));
		mBackBlock.SetActive(true);

		CreateSelectRacket();
	}

	//報酬リスト表示から出る
	public void CloseDialog()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

		iTween.ScaleTo(mRewardDialog, iTween.Hash(iTween.PARAM_LIST.X, 0f, iTween.PARAM_LIST.Y, 0f, iTween.PARAM_LIST.TIME, DIALOG_SCALE_TIME, iTween.PARAM_LIST.EASE_TYPE
			, iTween.EaseType.easeOutQuad));
		mBackBlock.SetActive(false);

		// ClickRewardList stops this coroutine, so reopening during the shrink is not hidden by
		// the earlier wait.
		StartCoroutine(_CloseDialog());
	}

	//報酬リスト表示から出る
	public IEnumerator _CloseDialog()
	{
		yield return new WaitForSeconds(DIALOG_SCALE_TIME);
		mRewardDialog.SetActive(false);
	}

	//破棄された際に行う
	void OnDestroy()
	{
		//初期化
		CalcManager.mCalcVector3.Set(0.01f, 0.01f, 1);
		mRewardDialog.transform.localScale = CalcManager.mCalcVector3;
		mRewardDialog.SetActive(false);
	}

	/// <summary>
	/// キャラのマテリアル切り替え
	/// </summary>
	void ChangeCharaMaterial()
	{
		// On a count mismatch nothing is built, but the setting flag below is still set.
		if(charaUniforms.Length == GameDataParams.UNIFORM_UNLOCK_NEED_NUM.Count)
		{
			//テンポラリが作られていない場合
			if(tempMaleMesh == null)
			{
				// 初期化
				tempMaleMesh = new Mesh[charaUniforms.Length];
			}

			//ユニフォームデータ
			int[] uniformNoData = new int[charaUniforms.Length];
			// Uniform numbers follow the order the Keys collection enumerates; entry i is paired
			// with anchor i.
			GameDataParams.UNIFORM_UNLOCK_NEED_NUM.Keys.CopyTo(uniformNoData, 0);

			//国際大会出場校を取得
			int _internationalNo = 0;
			// Picks the first of four own slots using the national expedition. If none does, the
			// method returns before the flag is set, so the next call tries again.
			for(_internationalNo = 0; _internationalNo < 4; _internationalNo++)
			{
				//自身の国際分で比較
				if(SchoolData.IsUseNationalExpedition(_internationalNo, SchoolData.DataType.OWN) == true)
				{
					break;
				}
			}
			//最後まで国際大会出場校が見つからなかった場合
			if(_internationalNo == 4)
			{
				//ここまで来たら変える必要ないので抜ける
				return;
			}

			//性別データ
			bool gender;
			//女性かどうか判定
			gender = (SchoolData.GetGenderType(_internationalNo, SchoolData.DataType.OWN)) == SchoolData.GenderType.FEMALE ? true : false;

			//初期化されていて、かつ、データに変化がない場合は処理をしない
			if(onceCharaMaterialSetting && (befIsFemale == gender))
			{
				//ここまで来たら変える必要ないので抜ける
				return;
			}

			//比較用
			befIsFemale = gender;
			for(int i = 0; i < charaUniforms.Length; i++)
			{
				// Slot i wears uniform uniformNoData[i] in the chosen gender's form.
				ChangeCharaMaterial(i, uniformNoData[i], gender);
			}
		}
		//一回設定を入れたことにしておく
		onceCharaMaterialSetting = true;
	}

	/// <summary>
	/// キャラのマテリアル切り替え
	/// </summary>
	public void ChangeCharaMaterial(int _no, int _uniformNo, bool _isFemale)
	{
		//キャラユニフォームが生成されているか
		if(charaUniforms[_no] == null)
		{
			//キャラユニフォームを生成
			charaUniforms[_no] = Instantiate(Resources.Load<GameObject>(ResourceName.CHARA_UNIFORM), charaAnchors[_no].position, Quaternion.identity, charaAnchors[_no]).GetComponent<CharaUniform>();
			//初期化
			charaUniforms[_no].transform.SetLocalScale(1f, 1f, 1f);

			//深度設定
			charaUniforms[_no].ChangeDepth(1000);
		}

		//ユニフォームを履かせる
		charaUniforms[_no].SetUniform(_uniformNo, _isFemale);
	}

	/// <summary>
	/// ラケットの記述
	/// </summary>
	void CreateSelectRacket()
	{
	}
}
