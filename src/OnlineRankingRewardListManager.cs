/*
 * Shows a paged list of the titles given as ranking rewards. ClickRankingRewardList resets to page
 * 0 and calls ShowPage, which fills the title, the page label and three title names, then scales
 * the dialog up. ClickNextPage either shows the next page or calls CloseDialog. CloseDialog's
 * coroutine deactivates the dialog once the shrink finishes. Each scale is built in the shared
 * CalcManager.mCalcVector3 just before it is assigned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OnlineRankingRewardListManager : MonoBehaviour {

    
    //シーンオンライン
    [SerializeField]
    private Scene_Online sceneOnline;
    //報酬ダイアログオブジェクト
    [SerializeField]
    private GameObject mRewardDialog;
    //背面ブロック
    [SerializeField]
    private GameObject mBackBlock;


    [SerializeField]
    [Header("ページタイトル")]
    private TMPro.TextMeshPro pageTitle;

    [SerializeField]
    [Header("称号名")]
    private TextMesh[] achieveName;

    [SerializeField]
    [Header("ページ番号")]
    private TMPro.TextMeshPro pageNo;

    //現在のページ番号
    private int nowPageNo;

    //総ページ数
    private int PAGE_NUM=1;

    //ページタイトル
    string[] titleName={"勝利数 ランキング報酬","得点率 ランキング報酬"};

    //ダイアログ拡大縮小時間
    private float DIALOG_SCALE_TIME = 0.2f;

    //ランキング報酬ボタンヘルプ
    public void ClickRankingRewardList()
    {
        //ヘルプ中なら処理しない
        if(sceneOnline.helpDialog.showFlg)
        {
            // Opening is refused while the scene's help dialog is showing, so this dialog does not
            // open over it.
            return;
        }
        //閉じる演出中のコルーチンを止める
        StopAllCoroutines();
        // StopAllCoroutines just above cancels a pending _CloseDialog from an earlier close.
        // Without it, that coroutine would deactivate the reopened dialog when its wait ends.
        nowPageNo=0;
        ShowPage();
        //背面ブロック表示
        mBackBlock.SetActive(true);
    }

    //ページを表示する
    private void ShowPage()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        //報酬ダイアログをアクティブ
        mRewardDialog.SetActive(true);

        //ページタイトル表示
        pageTitle.text = titleName[nowPageNo];

        // PAGE_NUM is 1, so the page label is cleared. The other branch writes a fixed total of 2.
        if(PAGE_NUM>1)
        {
            //ページ番号設定
            pageNo.text = (nowPageNo + 1) + " / 2";
        }
        else
        {
            pageNo.text="";
        }

        string color="F6FF00FF";
        // Page p shows rows p*3 to p*3+2 of AchiveTag4, column 0, so page 0 uses rows 0, 1 and 2.
        // Only the first entry gets the 71FF33 colour. achieveName must hold at least three
        // elements.
        for (int i=0;i<3;i++)
        {
            color="F6FF00FF";
            //1位なら黄緑
            if(i==0)
            {
                //黄緑
                color="71FF33FF";
            }
            //称号名
            achieveName[i].text="称号：         <color=#"+color+">"+OnlineUserData.AchiveTag4[nowPageNo*3 + i,0]+"</color>";
        }

       //ダイアログを開く演出
       CalcManager.mCalcVector3.x = CalcManager.mCalcVector3.y = 0.01f;
       CalcManager.mCalcVector3.z = 1f;
       mRewardDialog.transform.localScale = CalcManager.mCalcVector3;
       iTween.ScaleTo(mRewardDialog,iTween.Hash(iTween.PARAM_LIST.X, 0.0f, iTween.PARAM_LIST.Y, 0.0f, iTween.PARAM_LIST.TIME, 0.00f));
       // The dialog starts at 0.01 on x and y with z at 1, then eases out to full size over
       // DIALOG_SCALE_TIME (0.2 seconds).
       iTween.ScaleTo(mRewardDialog, iTween.Hash(iTween.PARAM_LIST.X, 1f, iTween.PARAM_LIST.Y, 1f, iTween.PARAM_LIST.TIME, DIALOG_SCALE_TIME, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad));
    }

    //ダイアログを閉じる
    public void CloseDialog()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        iTween.ScaleTo(mRewardDialog, iTween.Hash(iTween.PARAM_LIST.X, 0.0f, iTween.PARAM_LIST.Y, 0.0f, iTween.PARAM_LIST.TIME, DIALOG_SCALE_TIME, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad));//終了演出後、windowを非表示にする
        //背面ブロック非表示
        mBackBlock.SetActive(false);
        StartCoroutine(_CloseDialog());
    }

    //コルーチンで終了演出が終了したらダイアログ非表示
    public IEnumerator _CloseDialog()
    {
        // Waiting DIALOG_SCALE_TIME lets the shrink finish before the dialog is deactivated.
        yield return new WaitForSeconds(DIALOG_SCALE_TIME);
        {
            mRewardDialog.SetActive(false);
        }
    }

    //デストロイ
    private void OnDestroy()
    {
        CalcManager.mCalcVector3.x = CalcManager.mCalcVector3.y = 0.01f;
        CalcManager.mCalcVector3.z = 1f;
        mRewardDialog.transform.localScale = CalcManager.mCalcVector3;
        mRewardDialog.SetActive(false);
    }

    //報酬ダイアログ表示判定
    public bool IsShowDialog()
    {
        return mRewardDialog.activeSelf;
    }

    //次ページへ
    public void ClickNextPage()
    {
        nowPageNo++;
        // With PAGE_NUM at 1, the first click moves nowPageNo to 1, fails the test and closes the
        // dialog.
        if(nowPageNo<PAGE_NUM)
        {
            ShowPage();
        }
        else
        {
            CloseDialog();
        }
    }
}
