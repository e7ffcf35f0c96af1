/*
 * Grants and announces a player's weekly ranking rewards, one ranking kind at a time. rankingType
 * acts as a cursor that CheckRankingReward moves from WIN to SCORE_RATE and then to -1.
 * ShowRewardDialog runs the check: it shows a dialog when something was granted, or calls itself
 * again when nothing was. Closing the dialog calls ShowRewardDialog once more through
 * _CloseDialog, so the dialogs follow in sequence. At -1 the sequence ends, the profile is
 * re-enabled and PREF_CHANGE_WEEK_FLG is cleared. Claims are recorded in PlayerPrefs per week,
 * ranking kind and reward kind, and a recorded claim is skipped on later checks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OnlineRankingRewardManager : MonoBehaviour
{
    //シーンオンライン
    [SerializeField]
    private Scene_Online mSceneOnline;
    //オンラインプロフィール
    [SerializeField]
    private OnlineProfile onlineProfile;
    //報酬ダイアログオブジェクト
    [SerializeField]
    private GameObject mRewardDialog;
    //背面ブロック
    [SerializeField]
    private GameObject mBackBlock;


    [SerializeField]
    [Header("ランキング種類テキスト")]
    private TMPro.TextMeshPro rankingTypeText;

    [SerializeField]
    [Header("順位テキスト")]
    private TMPro.TextMeshPro rankText;

    [SerializeField]
    [Header("ポイントアンカー")]
    private Transform pointAnchor;

    [SerializeField]
    [Header("称号アンカー")]
    private Transform achieveAnchor;

    [SerializeField]
    [Header("バットアンカー")]
    private Transform batAnchor;

    [SerializeField]
    [Header("ポイントテキスト")]
    private TMPro.TextMeshPro pointText;

    [SerializeField]
    [Header("称号名テキスト")]
    private TMPro.TextMeshPro achieveNameText;

    [SerializeField]
    [Header("バット名テキスト")]
    private TMPro.TextMeshPro batNameText;

    [SerializeField]
    [Header("バット生成アンカー")]
    private Transform createBatAnchor;

    //ラケットオブジェクト
    private GameObject rewardBatObj;

    //報酬のバットno
    private int getRewardBatNo;

    //ダイアログ拡大縮小時間
    private float DIALOG_SCALE_TIME=0.2f;

    //ランキング種類
    private int rankingType;

    //報酬ポイント
    private int point;

    //称号名
    private string achieveName="";

    //報酬バット名
    private string batName="";

    //順位
    private int rankNum =9999;

    //報酬（勝利ランキング）
    private int rewardRankWin;
    //報酬（得点率ランキング）
    private int rewardRankScore;

    //報酬受取済みキー
    private static string PREF_REWARD_GET = "PREF_REWARD_GET";


    [SerializeField]
    [Header("アイテムパネルオブジェクト")]
    private tk2dSprite itemObj;

    [SerializeField]
    [Header("アイテム画像")]
    private tk2dSprite itemSprite;

    //報酬が無いかチェック(true：いずれか報酬あり)
    public bool CheckRankingReward(int _rankWin,int _rankScore)
    {
        // Turns true when any of the three reward kinds is newly granted in this call. Rewards
        // that were already recorded leave it false.
        bool haveRewardFlg = false;

        //順位
        rankNum = 9999;
        //ポイント(デフォルト０)
        point=0;
        //称号名(デフォルト無し)
        achieveName="";
        //バット名(デフォルト無し)
        batName = "";

        //勝利ランキング
        switch ((NiftyNetwork.RANKING_KIND)rankingType)
        {
            //勝利ランキング
            case NiftyNetwork.RANKING_KIND.WIN:
                // Only the win ranking sets rankNum. Any value other than WIN or SCORE_RATE leaves
                // it at 9999, which meets only thresholds of 9999 or more.
                rankNum = _rankWin;
                rankingTypeText.text = "★勝利数";
                break;
            //得点率ランキング
            case NiftyNetwork.RANKING_KIND.SCORE_RATE:
                // The score-rate ranking grants nothing here. The cursor jumps straight to -1 and
                // false is returned, so ShowRewardDialog's next call ends the sequence.
                rankingType = -1;
                return false;
        }

        {
            //ポイント報酬有無チェック
            int[] rankList = new int[GameDataParams.RANKING_REWARD_POINT_RANK.Count];
            // Thresholds are tried in the order the keys enumerate, and the first one at or above
            // rankNum decides. That is the best tier only when the keys come in ascending order.
            // With keys 1, 3 and 10 and rankNum 2, key 1 fails and key 3 gives its point amount.
            GameDataParams.RANKING_REWARD_POINT_RANK.Keys.CopyTo(rankList, 0);
            for(int i=0;i<rankList.Length;++i)
            {
                if(rankNum<=rankList[i])
                {
                    //未達成なら
                    if (!IsAlreadyGetReward(SingletonCustom<NiftyNetwork>.Instance.weeklyNum, rankingType, 0))
                    {
                        //0:勝利ランキング 1:得点率ランキング

                        //ポイント報酬獲得
                        GameSaveData.AddHavePoint(GameDataParams.RANKING_REWARD_POINT_RANK[rankList[i]]);
                        point = GameDataParams.RANKING_REWARD_POINT_RANK[rankList[i]];
                        Debug.Log("報酬ポイント獲得");
                        haveRewardFlg = true;
                        //獲得フラグを立てる
                        GetRewardFlg(SingletonCustom<NiftyNetwork>.Instance.weeklyNum, rankingType, 0);
                    }
                    else
                    {
                        Debug.Log("ポイント獲得ずみ");
                    }
                    // The break stops at the first matching threshold even when that reward was
                    // already claimed, so a lower tier is never granted in its place.
                    break;
                }
            }
        }
        {
            //称号報酬有無チェック
            int[] rankList = new int[GameDataParams.RANKING_REWARD_ACHIEVE_RANK.Count];
            GameDataParams.RANKING_REWARD_ACHIEVE_RANK.Keys.CopyTo(rankList, 0);
            for (int i = 0; i < rankList.Length; ++i)
            {
                if(rankNum<=rankList[i])
                {
                    //未達成なら
                    if (!IsAlreadyGetReward(SingletonCustom<NiftyNetwork>.Instance.weeklyNum, rankingType, 1))
                    {
                        //称号獲得
                        achieveName=OnlineUserData.AchiveTag4[rankingType*3+ i,0];
                        // The threshold's position i, not its value, picks the title from row
                        // rankingType*3+i of AchiveTag4, column 0. The same i goes to
                        // CheckWeeklyAchieve to unlock it. An empty achieveName later hides the
                        // title row in the dialog.
                        CheckWeeklyAchieve(rankingType, i);
                        Debug.Log("報酬称号獲得");
                        haveRewardFlg = true;
                        //獲得フラグを立てる
                        GetRewardFlg(SingletonCustom<NiftyNetwork>.Instance.weeklyNum, rankingType, 1);
                    }

                    else
                    {
                        Debug.Log("称号獲得ずみ");
                    }
                    break;
                }
            }
        }
        {
            //アイテム報酬有無チェック
            int[] rankList = new int[GameDataParams.RANKING_REWARD_ITEM_RANK.Count];
            GameDataParams.RANKING_REWARD_ITEM_RANK.Keys.CopyTo(rankList, 0);
            for (int i = 0; i < rankList.Length; ++i)
            {
                if(rankNum<=rankList[i])
                {
                    //未達成なら
                    if (!IsAlreadyGetReward(SingletonCustom<NiftyNetwork>.Instance.weeklyNum, rankingType,2))
                    {
                        //報酬アイテムを開放する
                        getRewardBatNo = GameDataParams.RANKING_REWARD_ITEM_RANK[rankList[i]];
                        // The dictionary value is the item number. One unit is added to the
                        // player's stock, its name is read from ItemListManager for the dialog,
                        // and getRewardBatNo later picks the panel sprite.
                        GameSaveData.AddItemHaveNum(GameDataParams.RANKING_REWARD_ITEM_RANK[rankList[i]], 1);
                        //バット名
                        batName = SingletonCustom<ItemListManager>.Instance.GetData(GameDataParams.RANKING_REWARD_ITEM_RANK[rankList[i]]).name;
                        Debug.Log("報酬アイテム獲得");
                        haveRewardFlg = true;
                        //獲得フラグを立てる
                        GetRewardFlg(SingletonCustom<NiftyNetwork>.Instance.weeklyNum, rankingType, 2);
                    }
                    else
                    {
                        Debug.Log("アイテム獲得ずみ");
                    }
                    break;
                }
            }
        }

        //勝利ランキング
        switch ((NiftyNetwork.RANKING_KIND)rankingType)
        {
            //勝利ランキング
            case NiftyNetwork.RANKING_KIND.WIN:
                // Moving the cursor on is what ends ShowRewardDialog's recursion. After WIN, the
                // next check handles SCORE_RATE, which sets -1 at its first switch, and -1 makes
                // ShowRewardDialog stop.
                rankingType = (int)NiftyNetwork.RANKING_KIND.SCORE_RATE;
                break;
            //得点率ランキング
            case NiftyNetwork.RANKING_KIND.SCORE_RATE:
                rankingType = -1;
                break;
        }
        return haveRewardFlg;
    }

    //報酬ダイアログを表示する
    public void ShowRewardDialog(int _rankWin,int _rankScore)
    {
        // The ranks are kept in fields so that _CloseDialog can resume the sequence with the same
        // values after the dialog closes.
        rewardRankWin = _rankWin;
        rewardRankScore = _rankScore;

        //報酬があるかチェック
        if(rankingType==-1)
        {
            //プロフィールを選択可能
            onlineProfile.Interactable(true);
            //報酬チェック終了
            PlayerPrefs.SetInt("PREF_CHANGE_WEEK_FLG", 0);

            // Once rankingType is -1, nothing in this class sets it back. Every later call on this
            // instance takes this exit.
            Debug.Log("報酬受取終了");
            return;
        }

        // Starting from WIN, a run with no grants recurses twice: the WIN check fails, the
        // SCORE_RATE check sets -1, and the third call takes the -1 exit.
        if (CheckRankingReward(rewardRankWin,rewardRankScore))
        {   //ダイアログ表示
            //報酬ダイアログをアクティブ
            mRewardDialog.SetActive(true);
            CalcManager.mCalcVector3.x = CalcManager.mCalcVector3.y = 0.01f;
            CalcManager.mCalcVector3.z = 1f;
            mRewardDialog.transform.localScale = CalcManager.mCalcVector3;
            // The dialog sits at 0.01 on x and y while its texts are filled. It eases out to full
            // size over 0.2 seconds further down.
            iTween.ScaleTo(mRewardDialog, iTween.Hash(iTween.PARAM_LIST.X, 0.01f, iTween.PARAM_LIST.Y, 0.01f, iTween.PARAM_LIST.TIME, 0.00f));
            //現在順位
            rankText.text = rankNum+"位";
            //ポイント
            pointText.text = point + "P"; ;
            //称号名
            achieveNameText.text = achieveName;
            //称号名色
            if (rankNum == 1)
            {
                //黄緑
                achieveNameText.color = new Color(0f, 1f, 0.38f);
            }
            else
            {
                //黄色
                achieveNameText.color = new Color(1f, 1f, 0f);
            }
            //バット名
            batNameText.text = batName;

            //報酬なしの項目があったら
            if (achieveName == "")
            {
                //表示崩れを整える
                achieveAnchor.gameObject.SetActive(false);
                // Without a title, the title row is hidden and the point and item rows move to y
                // -30 and y 43.3 to close the gap. With a title, all three rows go back to y 0.
                pointAnchor.SetLocalPositionY(-30);
                batAnchor.SetLocalPositionY(43.3f);
            }
            else
            {
                //表示崩れを整える
                achieveAnchor.gameObject.SetActive(true);
                pointAnchor.SetLocalPositionY(0);
                achieveAnchor.SetLocalPositionY(0);
                batAnchor.SetLocalPositionY(0);
            }

            //報酬ラケットに合わせて報酬ラケットパネル画像を選択する
            int itemPanel_type = 7;
            // Item numbers 17 to 20 map to panels 7, 8, 6 and 5, with item_6 or item_5 artwork.
            // Any other number keeps panel 7 and leaves itemSprite unchanged.
            switch (getRewardBatNo)
            {
                //木のラケット
                case 17:
                    itemPanel_type = 7;
                    itemSprite.SetSprite("item_6");
                    break;
                //石のラケット
                case 18:
                    itemPanel_type = 8;
                    itemSprite.SetSprite("item_5");
                    break;
                //木のラケット
                case 19:
                    itemPanel_type = 6;
                    itemSprite.SetSprite("item_6");
                    break;
                //石のラケット
                case 20:
                    itemPanel_type = 5;
                    itemSprite.SetSprite("item_5");
                    break;
            }
            //報酬ラケットパネル画像を選択
            itemObj.SetSprite("item_panel_" + itemPanel_type);

            //ダイアログを開く演出
            iTween.ScaleTo(mRewardDialog, iTween.Hash(iTween.PARAM_LIST.X, 1f, iTween.PARAM_LIST.Y, 1f, iTween.PARAM_LIST.TIME, DIALOG_SCALE_TIME, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad));
            //背面ブロック表示
            mBackBlock.SetActive(true);
            //プロフィール編集を不可能にする
            onlineProfile.Interactable(false);
        }
        else
        {
            //もう一度報酬が無いか確認
            ShowRewardDialog(rewardRankWin, rewardRankScore);
        }
    }

    //ダイアログを閉じる
    public void CloseDialog()
    {
        iTween.ScaleTo(mRewardDialog, iTween.Hash(iTween.PARAM_LIST.X, 0.01f, iTween.PARAM_LIST.Y, 0.01f, iTween.PARAM_LIST.TIME, DIALOG_SCALE_TIME, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad));
        //背面ブロック非表示
        mBackBlock.SetActive(false);
        // After the shrink, the coroutine hides the dialog and then resumes the reward sequence
        // with the next ranking kind.
        StartCoroutine(_CloseDialog());
    }

    //コルーチンでダイアログ閉じるを遅延させる
    public IEnumerator _CloseDialog()
    {
        yield return new WaitForSeconds(DIALOG_SCALE_TIME);
        {
            mRewardDialog.SetActive(false);
            //もう一度報酬が無いか確認
            ShowRewardDialog(rewardRankWin, rewardRankScore);
        }
    }

    //デストロイ
    private void OnDestroy()
    {
        // On destruction the dialog is left deactivated at its 0.01 start scale, the same state
        // ShowRewardDialog sets before opening.
        CalcManager.mCalcVector3.x = CalcManager.mCalcVector3.y = 0.01f;
        CalcManager.mCalcVector3.z = 1f;
        mRewardDialog.transform.localScale = CalcManager.mCalcVector3;
        mRewardDialog.SetActive(false);
    }

    //報酬受取済みか確認する
    public static bool IsAlreadyGetReward(int _weekNo, int _rankType, int _rewardType)
    {
        // Keys join the prefix, week, ranking kind and reward kind with underscores: week 12, kind
        // 0 and reward 1 give PREF_REWARD_GET12_0_1. Reward kind 0 is points, 1 is a title and 2
        // is an item. A missing key reads as 0, meaning unclaimed.
        Debug.Log("報酬チェック " + PREF_REWARD_GET + _weekNo + "_" + _rankType + "_" + _rewardType);
        return PlayerPrefs.GetInt(PREF_REWARD_GET + _weekNo + "_" + _rankType + "_" + _rewardType, 0) == 1;
    }
    //報酬を受け取ったフラグを立てる
    private void GetRewardFlg(int _weekNo, int _rankType, int _rewardType)
    {
        // The flag is written and saved at once. The same key for the two previous weeks is then
        // removed: week 12 deletes the week 11 and week 10 keys, and older keys stay in place.
        PlayerPrefs.SetInt(PREF_REWARD_GET + _weekNo + "_" + _rankType + "_" + _rewardType, 1);
        PlayerPrefs.Save();

        //先週末のキーを削除
        DestroyLastWeekKey(PREF_REWARD_GET + (_weekNo - 1) + "_" + _rankType + "_" + _rewardType);
        //先々週末のキーを削除
        DestroyLastWeekKey(PREF_REWARD_GET + (_weekNo - 2) + "_" + _rankType + "_" + _rewardType);
    }
    //前のキー削除
    public static void DestroyLastWeekKey(string _key)
    {
        if (PlayerPrefs.HasKey(_key))
        {
            PlayerPrefs.DeleteKey(_key);
        }
    }

    //称号獲得チェック
    private void CheckWeeklyAchieve(int _rankType, int _rankIndex)
    {
        // _rankIndex is the threshold position from CheckRankingReward, passed unchanged as the
        // achievement index for the matching weekly type. Other ranking kinds open nothing, but
        // SaveNewAchieve still runs.
        switch ((NiftyNetwork.RANKING_KIND)_rankType)
        {
            //勝利ランキング
            case NiftyNetwork.RANKING_KIND.WIN:
                OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_WEEKLY_WIN, _rankIndex);
                break;
            //得点率ランキング
            case NiftyNetwork.RANKING_KIND.SCORE_RATE:
                OnlineUserData.OpenAchieveType(OnlineUserData.ACHIEVE_TYPE.ONLINE_WEEKLY_SCORE, _rankIndex);
                break;
        }
        //新しく獲得した称号は取得していない称号リストに加える
        OnlineUserData.SaveNewAchieve();
    }
}
