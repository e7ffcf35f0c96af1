/*
 * Grants win-count rewards. CheckReward walks the unlock table and stops at the first entry that
 * is unclaimed and whose win requirement myData.totalWin meets. For that entry it adds the
 * uniform, saves a claimed flag keyed by the entry's index and sets the heading. ShowRewardDialog
 * opens the dialog with a model wearing that uniform only when CheckReward granted something.
 * After the close tween, _CloseDialog calls ShowRewardDialog again, so rewards earned together
 * appear one after another until none remain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OnlineRewardManager : MonoBehaviour
{

  #region 変数

  //オンラインシーン
  [SerializeField]
  Scene_Online mSceneOnline;

  bool mGetRewardFlg;

  /// <summary>
  /// Holds the uniform number, which is the table key, not the entry's index.
  /// </summary>
  int mGetRewardEraserNo;

  [SerializeField]
  GameObject mRewardDialog;

  [SerializeField]
  Transform mEraserCreateAnchor;

  [SerializeField]
  TextMesh mHeadingText;

  GameObject mRewardEraserObj;

  GameObject mEraserEffect;

  [SerializeField]
  GameObject mBackBlock;

  float DIALOG_SCALE_TIME = 0.2f;

  /// <summary>
  /// 各報酬を獲得したフラグのPrefs名
  /// </summary>
  static string PREF_REWARD_GET = "PREF_REWARD_GET";

  CharaUniform charaObj;

  Mesh tempMaleMesh;
  #endregion

  /// <summary>
  /// 報酬チェック
  /// </summary>
  public bool CheckReward()
  {
    mGetRewardFlg = false;

    //ユニフォームデータ
    int[] uniformNoData = new int[GameDataParams.UNIFORM_UNLOCK_NEED_NUM.Count];
    GameDataParams.UNIFORM_UNLOCK_NEED_NUM.Keys.CopyTo(uniformNoData, 0);

    for (int i = 0; i < uniformNoData.Length; i++)
    {
      //まだ受け取っておらず、条件を満たしていたら
      if (!IsAlreadyGetReward(i) && mSceneOnline.myData.totalWin >= GameDataParams.UNIFORM_UNLOCK_NEED_NUM[uniformNoData[i]])
      {
        mGetRewardFlg = true;

        //獲得したユニフォームNoを記憶
        mGetRewardEraserNo = uniformNoData[i];

        // For example, an entry needing 10 wins gives the heading "10勝報酬!!".
        mHeadingText.text = GameDataParams.UNIFORM_UNLOCK_NEED_NUM[uniformNoData[i]].ToString() + "勝報酬!!";

        //ユニフォームを付与
        GameSaveData.AddUniformHaveNum(uniformNoData[i], 1, true);

        //報酬獲得フラグを記憶
        GetRewardFlg(i);

        Debug.Log("報酬獲得");

        // Returns after the first grant, so each call gives at most one reward.
        return true;
      }
    }
    return false;
  }

  /// <summary>
  /// 報酬獲得フラグを取得
  /// </summary>
  public bool IsGetRewardFlg()
  {
    return mGetRewardFlg;
  }

  /// <summary>
  /// 報酬獲得ダイアログ表示
  /// </summary>
  public void ShowRewardDialog()
  {
    if (CheckReward())
    {
      //報酬リスト表示
      mRewardDialog.SetActive(true);
      CalcManager.mCalcVector3.Set(0.01f, 0.01f, 1);
      mRewardDialog.transform.localScale = CalcManager.mCalcVector3;
      // Snaps the tween state to 0.01 instantly before the model is set up and the dialog grows.
      iTween.ScaleTo(mRewardDialog, iTween.Hash(iTween.PARAM_LIST.X, 0.01f, iTween.PARAM_LIST.Y, 0.01f, iTween.PARAM_LIST.TIME, 0f));

      //国際大会出場校を取得
      int _internationalNo = 0;
      // If no slot matches, the first slot is used for the gender lookup.
      for (_internationalNo = 0; _internationalNo < 4; _internationalNo++)
      {
        //自身の国際分で比較
        if (SchoolData.IsUseNationalExpedition(_internationalNo, SchoolData.DataType.OWN) == true)
        {
          break;
        }
      }
      if (_internationalNo >= 4)
      {
        _internationalNo = 0;
      }

      //ユニフォームデータをセットしてFX変更
      ChangeCharaMaterial(mGetRewardEraserNo, SchoolData.GetGenderType(_internationalNo, SchoolData.DataType.OWN) == SchoolData.GenderType.FEMALE);

      // Grows to full size over DIALOG_SCALE_TIME.
      iTween.ScaleTo(mRewardDialog, iTween.Hash(iTween.PARAM_LIST.X, 1f, iTween.PARAM_LIST.Y, 1f, iTween.PARAM_LIST.TIME, DIALOG_SCALE_TIME, iTween.PARAM_LIST.EASE_TYPE,
        iTween.EaseType.easeOutQuad));
      mBackBlock.SetActive(true);
    }
  }

  /// <summary>
  /// キャラのマテリアル切り替え
  /// </summary>
  public void ChangeCharaMaterial(int _uniformNo, bool _isFemale)
  {
    // The model is created once under the anchor and reused; later rewards only swap its uniform.
    if (charaObj == null)
    {
      //キャラユニフォームを生成
      charaObj = Instantiate(Resources.Load<GameObject>(ResourceName.CHARA_UNIFORM), mEraserCreateAnchor.position, Quaternion.identity, mEraserCreateAnchor).GetComponent<CharaUniform>();
      //初期化
      charaObj.transform.SetLocalScale(1f, 1f, 1f);
    }

    charaObj.SetUniform(_uniformNo, _isFemale);
  }

  /// <summary>
  /// 報酬リスト表示から出る
  /// </summary>
  public void CloseDialog()
  {
    iTween.ScaleTo(mRewardDialog, iTween.Hash(iTween.PARAM_LIST.X, 0.01f, iTween.PARAM_LIST.Y, 0.01f, iTween.PARAM_LIST.TIME, DIALOG_SCALE_TIME, iTween.PARAM_LIST.EASE_TYPE,
      iTween.EaseType.easeOutQuad));
    mBackBlock.SetActive(false);

    //表示中のエフェクトを消す
    if (mEraserEffect != null)
    {
      mEraserEffect.SetActive(false);
    }

    StartCoroutine(_CloseDialog());
  }

  /// <summary>
  /// 報酬リスト表示から出る
  /// </summary>
  public IEnumerator _CloseDialog()
  {
    yield return new WaitForSeconds(DIALOG_SCALE_TIME);
    // Chaining back here shows the next pending reward. It stops when CheckReward finds none left.
    mRewardDialog.SetActive(false);

    //報酬獲得ダイアログ表示
    ShowRewardDialog();
  }

  /// <summary>
  /// 破棄された際に行う
  /// </summary>
  void OnDestroy()
  {
    //初期化
    CalcManager.mCalcVector3.Set(0.01f, 0.01f, 1);
    mRewardDialog.transform.localScale = CalcManager.mCalcVector3;

    mRewardDialog.SetActive(false);
  }

  #region 報酬取得フラグ

  /// <summary>
  /// 報酬を受け取っているか
  /// </summary>
  public static bool IsAlreadyGetReward(int _no)
  {
    // The key is "PREF_REWARD_GET" plus the index, for example "PREF_REWARD_GET2". A missing key
    // reads as GetInt's default of 0.
    return PlayerPrefs.GetInt(PREF_REWARD_GET + _no) == (int)OnOffType.ON;
  }

  /// <summary>
  /// 報酬を表示するフラグ
  /// </summary>
  void GetRewardFlg(int _no)
  {
    //報酬獲得フラグをON
    PlayerPrefs.SetInt(PREF_REWARD_GET + _no, (int)OnOffType.ON);

    // Writes preferences to storage now, so the claim persists even if the app ends before a
    // normal quit.
    PlayerPrefs.Save();
  }
  #endregion

  /// <summary>
  /// リセット（デバッグ用）
  /// </summary>
  public static void DataReset()
  {
  }
}
