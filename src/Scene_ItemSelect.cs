/*
 * Builds a two-row grid of item buttons and lets either one chooser (single play or school edit)
 * or two players (multi) pick an item. Each pick is previewed through the item select manager and
 * written to the save data. Start lays out the grid. OnEnable may reset the selection state
 * through ResetData, and because Unity calls OnEnable before Start, ResetData skips its button
 * work on first open and Start places the selection frame itself. isDecisionPlayer, isSelectItem
 * and nowPlayerNo carry each player's progress between handlers, and itemNoBuf holds the selection
 * that is written back when leaving by back or through an unlock dialog.
 */
using System.Collections.Generic;
using UnityEngine;

//----------------------------------------------------------
//アイテム選択シーン
//----------------------------------------------------------
public class Scene_ItemSelect : MonoBehaviour
{
#region メンバ変数
    //アイテムボタン横隙間
    [SerializeField, Header("アイテムボタン横隙間")]
    private float BUTTON_HORIZONTAL_GAP = 48;
    //アイテムボタン縦隙間
    [SerializeField, Header("アイテムボタン縦隙間")]
    private float BUTTON_VERTICAL_GAP = 48;
    /// <summary>
    /// Scratch holder for the item number at a grid slot, reused by the loops in Start and
    /// ResetData.
    /// </summary>
    int itemNoTemp;
    //アイテムボタン生成アンカー
    [SerializeField, Header("アイテムボタン生成アンカー")]
    private Transform itemBtnCreateAnchor;
    //選択ボタンプレハブ
    [SerializeField, Header("選択ボタンプレハブ")]
    private ItemSelectBtn selectItemBtnPref;
    /// <summary>
    /// Indexed by grid slot, not item number: slot i shows item GetSelectItemOrder()[i], so lookups
    /// by item number search that order. Null until Start runs.
    /// </summary>
    ItemSelectBtn[] selectItemBtn;

    //カミングスーンプレハブ
    [SerializeField, Header("カミングスーンプレハブ")]
    private GameObject comingSoonPref;
    //選択アイテムマネージャー
    [SerializeField, Header("選択アイテムマネージャー")]
    private ItemSelectManager itemSelectManager;
    //プレイヤー番号
    private int nowPlayerNo;

    //プレイヤー番号一時保持
    private int playerNoTemp;
    //プレイヤーごとの決定状態
    bool[] isDecisionPlayer = new bool[2];
    //プレイヤーごとのアイテム選択状態
    bool[] isSelectItem = new bool[2];
    //プレイヤーマーク
    [SerializeField, Header("プレイヤーマーク")]
    private Transform[] playerMark;
    //現在選択したアイテム番号
    int currentChooseNo = -1;
    //プレイヤーボタンアンカー
    [SerializeField, Header("プレイヤーボタンアンカー")]
    private GameObject playerBtnAnchor;
    //アイテム選択フレーム
    [SerializeField, Header("アイテム選択フレーム")]
    private Transform selectItemFrame;
    //選択してください文字
    [SerializeField, Header("選択してください文字")]
    private tk2dSpriteController pleaseChoiceItem;
    //アイテム選択中に遷移した時のバフ（戻る際用）
    int itemNoBuf;
    //決定ボタン
    [SerializeField, Header("決定ボタン")]
    private tk2dButtonController decisionBtn;
    //エリアセレクトボタン
    [SerializeField, Header("エリアセレクトボタン")]
    private tk2dButtonController areaSelectBtn;

    //スタート時にヘルプを開いたかのキー
    string PREF_START_OPEN_HELP = "PREF_START_OPEN_HELP";

    //ヘルプ
    [SerializeField, Header("ヘルプ")]
    private SimpleDialogBase batSelectHelpDialog;

    //スクロール
    [SerializeField, Header("スクロール")]
    private ScrollManager scrollManager;
    /// <summary>
    /// Shown only in single play or school edit, as set in ResetData.
    /// </summary>
    [SerializeField, Header("スクロールバー")]
    private GameObject scrollBar;

    //開放エフェクト
    [SerializeField, Header("開放エフェクト")]
    private ParticleSystem unlockEffect;
#endregion
#region 外部呼び出し
    //オブジェクト表示非表示した時
    void OnDisable()
    {
        // Cancels the PlayTutorial invoke that OnEnable queued if the object is disabled within
        // 0.1 s.
        CancelInvoke();
    }

    //階層を抜けるときの処理
    void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
        // Closing the layer from outside behaves like the back button: the buffered selection is
        // written back and the scene is left.
        ReturnScene();
    }

    //階層開いた時の処理
    void OpenLayer()
    {
        // Registers LayerEnd as the current layer's close callback, which is what IsActive tests
        // against.
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(new SceneManager.LayerClose(LayerEnd));
    }

    //階層アクティブ化チェック
    bool IsActive()
    {
        // Delegates compare equal when they wrap the same method on the same instance. This is
        // therefore true only while this object's LayerEnd is the current close callback, so input
        // stops while another layer sits on top.
        return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == new SceneManager.LayerClose(LayerEnd);
    }

    //開いた時
    void OnEnable()
    {
        // Music is restarted only when the team edit track is not already playing, so a track
        // carried over from a scene using it keeps going.
        if (!SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.TEAM_EDIT))
        {
            SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
            SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.TEAM_EDIT, true, 0f, 0.75f, 1f, 0f);
        }

        // Registered before the reset and ad calls, so IsActive already holds for handlers reached
        // from here on.
        OpenLayer();

        //プレイヤーの数が変わったらデータをリセット
        if (!GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI) || SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.GAME_SETTING))
        {
            // In multi, selections survive a return from any scene other than game setting. Any
            // other mode, or arriving from game setting, starts over.
            ResetData();
        }

        //広告を表示する
        AdManager.Instance.ShowFullScreen(0);
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
        // PlayTutorial runs after a short delay; OnDisable cancels it if the object goes away
        // first.
        Invoke(nameof(PlayTutorial), 0.1f);
    }
#endregion
#region シーン内のみの処理
    //初期化
    void Start()
    {
        // One button per item known to the list manager; that count sets the grid size.
        selectItemBtn = new ItemSelectBtn[SingletonCustom<ItemListManager>.Instance.GetNum()];
        //カミングスーン描画フラグ
        bool _isComingSoonDraw = false;
        //アイテム数が奇数の場合
        if (selectItemBtn.Length % 2 != 0)
        {
            // An odd count leaves the lower cell of the last column empty, and a coming-soon
            // placeholder fills it.
            _isComingSoonDraw = true;
        }

        // Buttons fill column by column, two per column. For slot 5 with gaps of 48, x = 5/2*48 =
        // 96 and y = (5%2)*-48 = -48, which is the lower cell of the third column.
        for (int i = 0; i < selectItemBtn.Length; i++)
        {
            // CalcManager.mCalcVector3 is a shared scratch vector, so z is cleared before each
            // use.
            CalcManager.mCalcVector3.z = 0;
            //x座標を計算
            CalcManager.mCalcVector3.x = i / 2 * BUTTON_HORIZONTAL_GAP;

            //Y座標を計算
            CalcManager.mCalcVector3.y = (i % 2) * -BUTTON_VERTICAL_GAP;

            //ボタンゲームオブジェクトを生成
            selectItemBtn[i] = Instantiate(selectItemBtnPref, itemBtnCreateAnchor.position + CalcManager.mCalcVector3, Quaternion.identity) as ItemSelectBtn;
            // Parenting to the anchor makes every button move with it when the grid scrolls.
            selectItemBtn[i].transform.parent = itemBtnCreateAnchor;

            //名前索引
            itemNoTemp = SingletonCustom<ItemListManager>.Instance.GetSelectItemOrder()[i];
            //ボタンデータを設定
            selectItemBtn[i].SetData(i, itemNoTemp, ClickItemSelectBtn, GameSaveData.IsUnlockItem(itemNoTemp));
        }

        //カミングスーンの描画
        if (_isComingSoonDraw)
        {
            //x座標を計算
            CalcManager.mCalcVector3.x = selectItemBtn.Length / 2 * BUTTON_HORIZONTAL_GAP;

            //Y座標を計算
            CalcManager.mCalcVector3.y = (selectItemBtn.Length % 2) * -BUTTON_VERTICAL_GAP;

            // Uses the next slot index, Length. With 7 items, x = 7/2*48 = 144 and y = (7%2)*-48 =
            // -48, which is the empty lower cell of column four.
            GameObject _comingSoonPrefObj = Instantiate(comingSoonPref, itemBtnCreateAnchor.position + CalcManager.mCalcVector3, Quaternion.identity) as GameObject;
            _comingSoonPrefObj.transform.parent = itemBtnCreateAnchor;
        }

        //選択アイテムマーク表示
        for (int i = 0; i < SingletonCustom<ItemListManager>.Instance.GetSelectItemOrder().Length; i++)
        {
            // Moves the frame onto the button showing player 0's saved item. If no slot matches,
            // the frame keeps its current parent.
            if (SingletonCustom<ItemListManager>.Instance.GetSelectItemOrder()[i] == GetSelectItemNo(0))
            {
                selectItemFrame.parent = selectItemBtn[i].Button().transform;
                break;
            }
        }
        // Zero local position and unit scale center the frame on whichever button is now its
        // parent.
        selectItemFrame.SetLocalPosition(0, 0, 0);
        selectItemFrame.SetLocalScale(1, 1, 1);

        // Scroll limit moves left one gap for each column beyond three. With 7 items, (7+1)/2 = 4
        // columns, giving -(4-3)*48 = -48; six or fewer items give 0.
        scrollManager.SetEndAnchorPos(-Mathf.Max(0, (selectItemBtn.Length + 1) / 2 - 3) * BUTTON_HORIZONTAL_GAP, 0, 0);
    }

    //データリセット
    void ResetData()
    {
        // Editing always restarts with player 0.
        nowPlayerNo = 0;
        //1Pのアイテム情報をリセット
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE) || GameSaveData.IsEditSchoolData())
        {
            //決定フラグを決めている
            for (int i = 0; i < 2; i++)
            {
                // With one chooser, both flags are set so IsAllPlayerDecision holds and only the
                // item choice itself matters.
                isDecisionPlayer[i] = true;
                isSelectItem[i] = true;
            }

            decisionBtn.ColorA = 1f;
            // Remembers the stored selection so back, or an exit through an unlock dialog, can
            // restore it after locked items were previewed.
            itemNoBuf = GetSelectItemNo(0);
        }
        else
        {
            //キャラの選択状態
            for (int i = 0; i < 2; i++)
            {
                // In multi, both players' saved items are reset to item 0 and must be chosen
                // again.
                GameSaveData.SetSelectItemNo(0, i, true);
            }
            //決定状態を決まっていないに
            for (int i = 0; i < 2; i++)
            {
                isDecisionPlayer[i] = false;
                isSelectItem[i] = false;
            }

            //選択アイテムマークオフ
            selectItemFrame.gameObject.SetActive(false);
            // Half alpha marks the decision button as unavailable until the current player picks
            // an item.
            decisionBtn.ColorA = 0.5f;
        }


        for (int i = 0; i < playerMark.Length; i++)
        {
            // Player marks stay hidden until each player picks in SelectItem.
            playerMark[i].gameObject.SetActive(false);
        }

        //アイテム生成
        itemSelectManager.CreateItem(GetSelectItemNo(nowPlayerNo), itemNoBuf, true);

        // The choose-an-item prompt appears only in multi.
        pleaseChoiceItem.gameObject.SetActive(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI));
        if (pleaseChoiceItem.gameObject.activeSelf)
        {
            // Replaces the last character of the texture name with the player number, so a name
            // ending in 1 becomes one ending in 0 for player 0. This relies on the name ending in
            // a single digit.
            pleaseChoiceItem.TextureName = pleaseChoiceItem.TextureName.Remove(pleaseChoiceItem.TextureName.Length - 1, 1) + nowPlayerNo.ToString();
        }

        // Player switch buttons are shown only in multi.
        playerBtnAnchor.SetActive(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI));
        //選択アイテムフレーム表示
        if (selectItemBtn != null)
        {
            //キャラ初期化
            for (int i = 0; i < SingletonCustom<ItemListManager>.Instance.GetSelectItemOrder().Length; i++)
            {
                // On a re-enable the grid already exists, so the frame is placed here for the
                // current player instead of by Start.
                if (SingletonCustom<ItemListManager>.Instance.GetSelectItemOrder()[i] == GetSelectItemNo(nowPlayerNo))
                {
                    selectItemFrame.parent = selectItemBtn[i].Button().transform;
                    break;
                }
            }
            selectItemFrame.SetLocalPosition(0, 0, 0);
            selectItemFrame.SetLocalScale(1, 1, 1);
        }

        if (selectItemBtn != null)
        {
            //キャラ開放状態初期化
            for(int i = 0;  i < selectItemBtn.Length; i++)
            {
                itemNoTemp = SingletonCustom<ItemListManager>.Instance.GetSelectItemOrder()[i];
                // Unlock state is re-read on every reset, so items unlocked in other scenes since
                // Start show as unlocked.
                selectItemBtn[i].SetUnlockData(GameSaveData.IsUnlockItem(itemNoTemp));
            }
        }

        //スクロールバー初期化
        scrollBar.gameObject.SetActive(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE) || GameSaveData.IsEditSchoolData());

        //エリア選択ボタン
        areaSelectBtn.gameObject.SetActive(false);
    }

    //チュートリアル再生
    void PlayTutorial()
    {

    }

    //更新
    void Update()
    {
        // Scrolling is frozen whenever another layer is on top.
        scrollManager.SetDisableFlg(!IsActive());
    }

    //アイテム選択ボタン押した時
    public void ClickItemSelectBtn(int _no, int _itemNo)
    {
        // Taps while the list is moving or being dragged are ignored, so a swipe does not also
        // select an item.
        if (!IsActive() || scrollManager.IsScrollMove())
        {
            return;
        }

        //スクロール操作
        if (scrollManager.IsScrollFlg())
        {
            return;
        }

        //全員決まっていなければ
        if (!IsAllPlayerDecision() || GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE) || GameSaveData.IsEditSchoolData())
        {
            // In multi, once both players have decided, taps only play the sound. A locked item
            // opens its unlock dialog only on the second tap. The first tap goes through
            // SelectItem and becomes the previewed item, so GetSelectItemNo matches the tapped
            // number next time.
            if (!selectItemBtn[_no].IsUnlock() && _itemNo == itemSelectManager.GetSelectItemNo())
            {
                // Items with an unlock description are reward items. Every other locked item gets
                // the gacha dialog.
                if (GameDataParams.ITEM_REWORD_UNLOCK_DESC.ContainsKey(_itemNo))
                {
                    // The description text picks the destination. If it contains the keyword
                    // searched here, the second button runs the tournament check; otherwise it
                    // runs the online battle check. The first button's callback is null, so it
                    // only closes.
                    if (GameDataParams.ITEM_REWORD_UNLOCK_DESC[_itemNo].IndexOf("トーナメント") >= 0)
                    {
                        SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, GameDataParams.ITEM_REWORD_UNLOCK_DESC[_itemNo],
                            DM.PARAM_LIST.BUTTON_TEXT, DM.List(new string[] { "閉じる", "大会へ" }),
                            DM.PARAM_LIST.CALL_BACK, DM.List(new System.Action[] { null, MoveSceneTournamentCheck }), DM.PARAM_LIST.IS_LEFAT_BACK_BUTTON, true);
                    }
                    else
                    {
                        SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, GameDataParams.ITEM_REWORD_UNLOCK_DESC[_itemNo],
                            DM.PARAM_LIST.BUTTON_TEXT, DM.List(new string[] { "閉じる", "全国遠征へ" }),
                            DM.PARAM_LIST.CALL_BACK, DM.List(new System.Action[] { null, MoveSceneOnlineBattleCheck }), DM.PARAM_LIST.IS_LEFAT_BACK_BUTTON, true);
                    }
                    
                }
                else
                {
                    SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "ガチャで獲得することで" + System.Environment.NewLine + "解放されます",
                        DM.PARAM_LIST.BUTTON_TEXT, DM.List(new string[] { "閉じる", "ガチャへ" }),
                        DM.PARAM_LIST.CALL_BACK, DM.List(new System.Action[] { null, MoveSceneGachaCheck }), DM.PARAM_LIST.IS_LEFAT_BACK_BUTTON, true);
                }
                
            }
            else
            {
                // Unlocked items and first taps on locked items are both previewed and saved. The
                // decision button later refuses locked ones through CheckUnlockItem.
                SelectItem(_no, _itemNo, selectItemBtn[_no].IsUnlock());
            }
        }

        //SEを再生
        if (SingletonCustom<AudioManager>.Instance != null)
        {
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        }
    }

    void MoveSceneGachaCheck()
    {
        // In school edit, a confirmation dialog comes first, and only its first button proceeds to
        // MoveSceneGacha.
        if (GameSaveData.IsEditSchoolData())
        {
            SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "編集した内容が" + System.Environment.NewLine + "反映されませんが" + System.Environment.NewLine + "よろしいですか？",
            DM.PARAM_LIST.BUTTON_TEXT, DM.List(new string[] { "はい", "いいえ" }),
            DM.PARAM_LIST.CALL_BACK, DM.List(new System.Action[] { MoveSceneGacha, null }));
            return;
        }

        MoveSceneGacha();
    }

    void MoveSceneGacha()
    {
        // Leaving through an unlock dialog drops the locked preview, as the back button does.
        SetSelectItemData(0, itemNoBuf);
        //ガチャシーンに遷移
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.GACHA, LoadingManager.FADE_TYPE.OUT);
        // School edit mode is cleared after the transition is requested.
        GameSaveData.SetEditSchoolData(false);
    }

    void MoveSceneOnlineBattleCheck()
    {
        if (GameSaveData.IsEditSchoolData())
        {
            SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "編集した内容が" + System.Environment.NewLine + "反映されませんが" + System.Environment.NewLine + "よろしいですか？",
            DM.PARAM_LIST.BUTTON_TEXT, DM.List(new string[] { "はい", "いいえ" }),
            DM.PARAM_LIST.CALL_BACK, DM.List(new System.Action[] { MoveSceneOnlineBattle, null }));
            return;
        }

        MoveSceneOnlineBattle();
    }

    public void MoveSceneOnlineBattle()
    {
        // Leaving through an unlock dialog drops the locked preview, as the back button does.
        SetSelectItemData(0, itemNoBuf);
        // The ranking preference is set to 0 and the mode switched to network before online battle
        // loads.
        PlayerPrefs.SetInt("DEFINE_OPEN_RANKING", 0);
        GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.NETWORK);
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ONLINE_BATTLE, LoadingManager.FADE_TYPE.OUT);
        GameSaveData.SetEditSchoolData(false);
    }

    void MoveSceneTournamentCheck()
    {
        if (GameSaveData.IsEditSchoolData())
        {
            SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "編集した内容が" + System.Environment.NewLine + "反映されませんが" + System.Environment.NewLine + "よろしいですか？",
            DM.PARAM_LIST.BUTTON_TEXT, DM.List(new string[] { "はい", "いいえ" }),
            DM.PARAM_LIST.CALL_BACK, DM.List(new System.Action[] { MoveSceneTournament, null }));
            return;
        }

        MoveSceneTournament();
    }

    public void MoveSceneTournament()
    {
        // Leaving through an unlock dialog drops the locked preview, as the back button does.
        SetSelectItemData(0, itemNoBuf);
        // A sign-up preference of 0, or a missing one through the default, leads to event select
        // instead of the tournament.
        if (PlayerPrefs.GetInt("DEFINE_SIGN_UP", 0) == 0)
        {
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.EVENT_SELECT, LoadingManager.FADE_TYPE.OUT);
        }
        else
        {
            GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT);
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TOURNAMENT, LoadingManager.FADE_TYPE.OUT);
        }
        GameSaveData.SetEditSchoolData(false);
    }

    //アイテム選択
    void SelectItem(int _no, int _itemNo, bool _unlock = false)
    {
        if (!_unlock)
        {
            itemSelectManager.CreateItem(_itemNo, itemNoBuf, false);
        }
        else
        {
            itemSelectManager.CreateItem(_itemNo, itemNoBuf, false);
        }

        // Player marks are used only in multi, where two players share the grid.
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
        {
            //選択アイテムマーク移動
            CalcManager.mCalcVector3 = playerMark[nowPlayerNo].transform.localPosition;
            // The mark's local offset is saved and reapplied after reparenting, so it keeps the
            // same spot relative to whichever button it moves to.
            playerMark[nowPlayerNo].transform.parent = selectItemBtn[_no].Button().transform;
            playerMark[nowPlayerNo].transform.localPosition = CalcManager.mCalcVector3;
            playerMark[nowPlayerNo].transform.SetLocalScale(1, 1, 1);
            playerMark[nowPlayerNo].gameObject.SetActive(true);

            decisionBtn.ColorA = 1f;
        }

        //キャラ状態保持
        SetSelectItemData(nowPlayerNo, _itemNo);

        //アイテム状態保持
        isSelectItem[nowPlayerNo] = true;

        //選択アイテムマーク表示
        selectItemFrame.parent = selectItemBtn[_no].Button().transform;
        selectItemFrame.SetLocalPosition(0, 0, 0);
        selectItemFrame.SetLocalScale(1, 1, 1);
        // Shown explicitly because ResetData hides the frame in multi until the first pick.
        selectItemFrame.gameObject.SetActive(true);

        //選択状態を保持
        currentChooseNo = _itemNo;
    }

    //プレイヤーを変更
    void ChangePlayer(int _no)
    {
        //アイテム生成
        itemSelectManager.CreateItem(GetSelectItemNo(_no), itemNoBuf, false);

        //選択済みか
        if (isSelectItem[_no])
        {
            // Switching player previews that player's saved item. The frame moves onto it only if
            // that player has picked since the last reset; otherwise the frame is hidden.
            for (int i = 0; i < SingletonCustom<ItemListManager>.Instance.GetSelectItemOrder().Length; i++)
            {
                if (SingletonCustom<ItemListManager>.Instance.GetSelectItemOrder()[i] == GetSelectItemNo(_no))
                {
                    selectItemFrame.parent = selectItemBtn[i].Button().transform;
                    break;
                }
            }
            selectItemFrame.SetLocalPosition(0, 0, 0);
            selectItemFrame.SetLocalScale(1, 1, 1);
            selectItemFrame.gameObject.SetActive(true);
        }
        else
        {
            //未選択
            selectItemFrame.gameObject.SetActive(false);
        }

        //決定フラグを元に決定ボタンの色変更
        if (isSelectItem[_no])
        {
            decisionBtn.ColorA = 1f;
        }
        else
        {
            decisionBtn.ColorA = 0.5f;
        }

        //プレイヤーマーク表示
        playerMark[_no].gameObject.SetActive(isSelectItem[_no]);

        pleaseChoiceItem.gameObject.SetActive(true);
        if (pleaseChoiceItem.gameObject.activeSelf)
        {
            // Replace swaps every occurrence of the old player's digit in the name for the new
            // one. nowPlayerNo is updated only after this, so the old digit is still known here.
            pleaseChoiceItem.TextureName = pleaseChoiceItem.TextureName.Replace(nowPlayerNo.ToString(), _no.ToString());
        }

        // The area select button is hidden whenever a player's choice is reopened.
        areaSelectBtn.gameObject.SetActive(false);

        //今のプレイヤー番号を変更
        nowPlayerNo = _no;
    }

    //アイテムのデータ取得
    bool CheckUnlockItem(int _itemNo)
    {
        // Returns the unlock state of the button showing the item, or false when no slot shows it.
        for(int i = 0; i < selectItemBtn.Length; i++)
        {
            //対象のアイテムIDであれば
            if(SingletonCustom<ItemListManager>.Instance.GetSelectItemOrder()[i] == _itemNo)
            {
                return selectItemBtn[i].IsUnlock();
            }
        }

        return false;
    }

    //未決定プレイヤー番号のチェック
    int GetNoDecisionPlayerNo()
    {
        // Gives the first undecided player, or 0 when both have decided.
        for(int i = 0; i < 2; i++)
        {
            //未決定のユニットであれば
            if (!isDecisionPlayer[i])
            {
                return i;
            }
        }

        //以外
        return 0;
    }

    //全員決まっているか
    bool IsAllPlayerDecision()
    {
        // Checks exactly two players, matching the fixed size of isDecisionPlayer.
        for (int i = 0; i < 2; i++)
        {
            if (!isDecisionPlayer[i])
            {
                return false;
            }
        }

        return true;
    }
#endregion

#region ダイアログ
    #region アイテム未開放ダイアログ
    //アイテム未開放ダイアログを開く
    void OpenDialogLockedItem()
    {
        //オプションダイアログを描画
        SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "解放されていない" + System.Environment.NewLine + "アイテムのため" + System.Environment.NewLine + "選択できません");
    }
    #endregion
    #region アイテム未解放ダイアログ
    //アイテム未開放ダイアログを開く
    void OpenDialogSeleNotRestOfNumItem()
    {
        //オプションダイアログを描画
        SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "他の選手がすべて使用してい" + System.Environment.NewLine + "るため使用できません");
    }
    #endregion
#endregion

#region 保存処理
    //キャラ情報全取得
    //アイテムデータをセット
    void SetSelectItemData(int _playerNo, int _itemNo)
    {
        // School edit has its own slot and takes priority over the mode checks.
        if (GameSaveData.IsEditSchoolData())
        {
            GameSaveData.SetSchoolEditSelectItemData(_itemNo);
            return;
        }

        //シングルの場合
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE))
        {
            // Single play stores under player index -1, ignoring _playerNo.
            GameSaveData.SetSelectItemNo(_itemNo, -1, true);
            return;
        }

        //プレイヤー番号ごとの保持
        GameSaveData.SetSelectItemNo(_itemNo, _playerNo, true);
    }

    //キャラ情報全取得
    //選択キャラ番号の取得
    int GetSelectItemNo(int _playerNo)
    {
        // Reads mirror the three slots of SetSelectItemData, so a value written in a mode is read
        // back from the same slot.
        if (GameSaveData.IsEditSchoolData())
        {
            return GameSaveData.GetSchoolEditSelectItemNo();
        }

        //シングルの場合
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE))
        {
            return GameSaveData.GetSelectItemNo(-1);
        }

        //プレイヤー番号ごとの取得
        return GameSaveData.GetSelectItemNo(_playerNo);
    }
#endregion
#region ボタン関連
    //プレイヤーボタンを押した時
    public void ClickPlayerBtn(int _no)
    {
        if (!IsActive())
        {
            return;
        }

        // Player buttons respond only after both players have decided. Pressing one reopens that
        // player's choice.
        if (!IsAllPlayerDecision())
        {
            return;
        }

        //決定フラグをオフ
        isDecisionPlayer[_no] = false;
        decisionBtn.ColorA = 0.5f;

        ChangePlayer(_no);

        //SEを再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    //戻るボタンを押した時
    public void ClickReturnBtn()
    {
        if (!IsActive())
        {
            return;
        }

        ReturnScene();

        //SEを再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    //戻る時の処理
    void ReturnScene()
    {
        // Writes itemNoBuf back as player 0's selection, undoing previews made here. In single
        // play it lands in slot -1 through SetSelectItemData.
        SetSelectItemData(0, itemNoBuf);

        if (GameSaveData.IsEditSchoolData())
        {
            //呼び出し元のシーンに遷移
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.SCHOOL_EDIT, LoadingManager.FADE_TYPE.OUT);
            return;
        }
        //呼び出し元のシーンに遷移
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.GAME_SETTING, LoadingManager.FADE_TYPE.OUT);
    }

    //決定ボタンを押した時
    public void ClickDecisionBtn()
    {
        if (!IsActive())
        {
            return;
        }

        //アイテムを選択していない
        if (!isSelectItem[nowPlayerNo])
        {
            // The current player has not picked anything yet.
            return;
        }

        // Locked items can be previewed but not confirmed.
        if (!CheckUnlockItem(GetSelectItemNo(nowPlayerNo)))
        {
            //アイテム未開放ダイアログを開く
            OpenDialogLockedItem();
            return;
        }

        // The remaining-count check applies only in school edit.
        if(itemSelectManager.NotRestOfNum() && GameSaveData.IsEditSchoolData())
        {
            //アイテム未解放ダイアログを開く
            OpenDialogSeleNotRestOfNumItem();
            return;
        }

        //決定状態設定
        isDecisionPlayer[nowPlayerNo] = true;

        //未決定ユニットがあれば
        if (!IsAllPlayerDecision())
        {
            //プレイヤー番号を変更
            playerNoTemp = GetNoDecisionPlayerNo();

            //フレンド対戦の場合
            if (playerNoTemp == GameSaveData.GetPlayerNum())
            {
                // Reached when the first undecided index equals the human count, meaning every
                // human has chosen and the rest are CPUs. CPU picks fill the last GetCpuNum slots:
                // with one CPU, slot 1 gets temp[1-1] = temp[0]; with two, slots 0 and 1 get
                // temp[0] and temp[1].
                int[] temp = GameDataParams.GetRandomCpuItem(GameSaveData.GetCpuNum(), GameSaveData.GetCpuStrength());
                for(int i = 0; i < 2; i++)
                {
                    if(i >= (2-GameSaveData.GetCpuNum()))
                    {
                        GameSaveData.SetSelectItemNo(temp[i- (2 - GameSaveData.GetCpuNum())], i, true);
                    }
                }

                // Every slot from the human count up is marked decided and chosen, which makes
                // IsAllPlayerDecision true.
                for (int i = GameSaveData.GetPlayerNum(); i < 2; i++)
                {
                    isDecisionPlayer[i] = true;
                    isSelectItem[i] = true;
                    //選択アイテムマーク移動
                    CalcManager.mCalcVector3 = playerMark[i].transform.localPosition;
                    // The button is found by the item's place in the select order.
                    playerMark[i].transform.parent = selectItemBtn[System.Array.IndexOf(SingletonCustom<ItemListManager>.Instance.GetSelectItemOrder(), GetSelectItemNo(i))].Button().transform;
                    // Restores the saved offset, as in SelectItem.
                    playerMark[i].transform.localPosition = CalcManager.mCalcVector3;
                    playerMark[i].transform.SetLocalScale(1, 1, 1);
                    playerMark[i].gameObject.SetActive(true);
                }

                pleaseChoiceItem.gameObject.SetActive(false);
            }
            else
            {
                // Hands the grid to the next undecided human player.
                ChangePlayer(playerNoTemp);
            }
        }
        else
        {
            //エディットスクールの場合
            if (GameSaveData.IsEditSchoolData())
            {
                //呼び出し元のシーンに遷移
                SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.SCHOOL_EDIT, LoadingManager.FADE_TYPE.OUT);
            }
            //シングルプレイの場合
            else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE))
            {
                //ローディング文表示
                AdManager.Instance.ShowNativeAd(0, true);
                // StartCallBack hides the loading text and then loads the main game.
                AdManager.Instance.NativeLoadStart(StartCallBack);
            }
            //マルチ
            else
            {
                // In multi with both decided, the area select button appears, and the player
                // buttons stay so either player can reopen a choice.
                areaSelectBtn.gameObject.SetActive(true);
                pleaseChoiceItem.gameObject.SetActive(false);
                playerBtnAnchor.SetActive(true);
            }
        }

        // Cleared after every accepted decision.
        currentChooseNo = -1;

        //SEを再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    //エリアセレクトボタンを押した時
    public void ClickAreaSelectBtn()
    {
        if (!IsActive())
        {
            return;
        }

        //エリアセレクトシーンに遷移
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.AREA_SELECT, LoadingManager.FADE_TYPE.OUT);

        //SEを再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    //ヘルプボタンを押した時
    public void ClickHelpBtn()
    {
        if (!IsActive())
        {
            return;
        }

        //SEを再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    //読み込みデータ
    void StartCallBack()
    {
        //ローディング文非表示
        SingletonCustom<SceneManager>.Instance.HideLoadingText();

        //移動
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT);
    }
#endregion
    #region デバッグ機能
    //キャラクター全開放
    public void ClickDebugAllItemUnlock()
    {
        // Adds one of each item index from 0 to GetNum()-1 and saves. It then reloads this scene
        // so Start rebuilds the buttons with the new unlock state.
        for (int i = 0; i < SingletonCustom<ItemListManager>.Instance.GetNum(); i++)
        {
            GameSaveData.AddItemHaveNum(i, 1, false);
        }

        PlayerPrefs.Save();
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ITEM_SELECT, LoadingManager.FADE_TYPE.OUT);
    }
    #endregion
    //ダウンロードボタンを押した時
    public void ClickDLEraserParty()
    {
        if (!IsActive())
        {
            return;
        }

        // Opens a store page, with English or Japanese as the language parameter depending on the
        // game's language setting.
        if (Define.IsEnglishLanguage())
        {
            Application.OpenURL("market://details?id=com.example.eraserparty&hl=en");
        }
        else
        {
            Application.OpenURL("market://details?id=com.example.eraserparty&hl=jp");
        }
    }
}
