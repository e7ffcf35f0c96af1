/*
 * Drives the game-settings screen, where the player picks swimmer count, event, pool size, swim
 * distance and, in single-player mode only, CPU strength. OnEnable starts the menu music,
 * registers this screen's layer-close callback, then runs each Init step; each Select step writes
 * its choice to GameSaveData and may force a later setting to a different choice. InitLayout runs
 * last, so the highlighted sprites match the final saved indices after any forced moves. Every
 * click handler first checks IsActive, which compares the current layer-close callback with
 * LayerEnd. CPU strength is staged in newNo and saved to PlayerPrefs only when the decide button
 * is pressed.
 */
using System;
using UnityEngine;
using TMPro;

/// <summary>
/// ゲーム設定シーン
/// </summary>
public class Scene_GameSetting : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs key for the CPU strength. InitEnemyPowerButton reads it with a default of 1, and
    /// ClickEnemyPowerDecideBtn writes it only when the value has changed.
    /// </summary>
    const string PREF_SINGLE_ENEMY_STRENGTH = "PREF_SINGLE_ENEMY_STRENGTH";


    /// <summary>選択された項目名</summary>
    enum SELECTED_ITEM_NAME : int
    {
        /// <summary>
        /// Each value is also an index into ITEM_SELECTED_SPRITE and itemSelectedOutline, so the
        /// order of the values and the order of the array entries must match one to one.
        /// </summary>
        NOT_SELECTED,       //! 未選択時

        SWIMMER_NUM,        //! 水泳選手の人数設定時
        EVENT,              //! 種目設定選択時

        POOL_SIZE,          //! プールの大きさ設定選択時
        SWIMMING_DISTANCE,  //! 水泳距離設定時
    }

    /// <summary>選択された項目の画像</summary>
    readonly string[] ITEM_SELECTED_SPRITE = new string[]
    {
        "underlay75",
        "underlay76",
        "underlay77",
        "underlay78",
        "underlay79",
    };

    [SerializeField, Header("見出し")] Transform headLine = null;       //! 見出し
    [SerializeField, Header("背景ダイアログ")] tk2dSlicedController backDialog = null;      //! 背景ダイアログ
    /// <summary>
    /// Full dialog height, used as is in single-player mode; in other modes the height of
    /// layoutOffset is taken off it.
    /// </summary>
    [SerializeField, Header("ダイアログサイズ")] float backDialogSize = 915f;

    [SerializeField, Header("水泳選手の人数設定")] Transform swimmersNumSetting = null;      //! 水泳選手の人数設定
    [SerializeField, Header("種目設定")] Transform eventSetting = null;                                 //! 種目設定
    [SerializeField, Header("CPUの強さ設定")] Transform cpuStrengthSetting = null;                      //! CPUの強さ設定
    [SerializeField, Header("プールの大きさ設定")] Transform poolSizeSetting = null;                    //! プールの大きさ設定
    [SerializeField, Header("水泳距離設定")] Transform swimmingDistanceSetting = null;                  //! 水泳距離設定

    /// <summary>
    /// Only the Y of its size is read, as the height of the CPU strength row that is hidden outside
    /// single-player mode.
    /// </summary>
    [SerializeField, Header("レイアウトオフセット")] BoxCollider layoutOffset = null;   //! レイアウトオフセット

    //============================ 水泳選手の人数設定 ============================

    [SerializeField, Header("水泳選手の人数ボタンリスト")] tk2dButtonController[] swimmersNumBtnList = null;    //! 水泳選手の人数ボタンリスト
    /// <summary>
    /// Reparented under whichever swimmer-count button is selected and snapped to its local X/Y
    /// origin, so it follows the selection.
    /// </summary>
    [SerializeField, Header("水泳選手の人数ボタンフレーム")] Transform swimmersNumBtnFrame = null;             //! 水泳選手の人数ボタンフレーム

    //============================ 種目設定 ============================

    [SerializeField, Header("種目ボタンリスト")] tk2dButtonController[] eventBtnList = null;                    //! 種目ボタンリスト
    [SerializeField, Header("種目ボタンフレーム")] Transform eventBtnFrame = null;                              //! 種目ボタンフレーム
    /// <summary>
    /// Blocking overlay for the event row. CannnotPressEvent shows it whenever the swimmer count is
    /// not the first option.
    /// </summary>
    [SerializeField, Header("種目の背泳ぎを押せなくするボタン")] GameObject DontPushButtonBack = null;          //! 種目の背泳ぎを押せなくするボタン


    //============================ CPUの強さ設定 ============================

    [SerializeField, Header("敵の強さダイアログ")] GameObject enemyPowerDialog = null;            //! 敵の強さダイアログ
    /// <summary>
    /// Shows the saved strength in words; set when the dialog opens and again after a changed value
    /// is decided.
    /// </summary>
    [SerializeField, Header("現在設定テキスト")] TextMeshPro settingText = null;                 //! 現在設定テキスト
    /// <summary>
    /// Button sprite that shows the saved strength; InitEnemyPowerButton picks one of five sprites,
    /// one for each strength 0 to 4.
    /// </summary>
    [SerializeField, Header("強さボタンスプライト")] tk2dSlicedSprite enemyPowerBtnSprite = null;   //! 強さボタンスプライト
    /// <summary>
    /// Selection frame in the strength dialog; it is reparented under powerButton[strength] each
    /// time it moves.
    /// </summary>
    [SerializeField, Header("強さセレクト枠")] GameObject powerSelectFrame = null;                 //! 強さセレクト枠
    /// <summary>
    /// Indexed directly by the strength value, so it needs one entry for each strength from 0 to 4.
    /// </summary>
    [SerializeField, Header("強さボタン")] GameObject[] powerButton = null;                       //! 強さボタン

    /// <summary>
    /// Strength that was loaded or saved last. ClickEnemyPowerDecideBtn compares it with newNo to
    /// decide whether to write anything.
    /// </summary>
    int oldNo = 0;
    /// <summary>
    /// Strength staged by ClickEnemyPowerSettingBtn; it is not saved until the decide button is
    /// pressed.
    /// </summary>
    int newNo = 0;
    //============================ プールの大きさ設定 ============================

    [SerializeField, Header("プールの大きさボタンリスト")] tk2dButtonController[] poolSizeBtnList = null;      //! プールのサイズボタンリスト
    [SerializeField, Header("プールの大きさボタンフレーム")] Transform poolSizeBtnFrame = null;                //! プールのサイズボタンフレーム

    //============================ 水泳距離設定 ============================

    [SerializeField, Header("水泳距離ボタンリスト")] tk2dButtonController[] swimmingDistanceBtnList = null;        //! 水泳距離ボタンリスト
    [SerializeField, Header("水泳距離ボタンフレーム")] Transform swimmingDistanceBtnFrame = null;                  //! 水泳距離ボタンフレーム
    /// <summary>
    /// Blocking overlay for the 50m choice, shown by CannnotPressSwimmingDistance unless the
    /// swimmer count is the first option and event 4 is not selected.
    /// </summary>
    [SerializeField, Header("水泳距離の50mを押せなくするボタン")] GameObject DontPushButton50 = null;           //! 水泳距離の50mを押せなくするボタン
    /// <summary>
    /// Blocking overlay for the 100m choice, shown only when the 50m overlay is shown and the pool
    /// size equals option 1.
    /// </summary>
    [SerializeField, Header("水泳距離の100mを押せなくするボタン")] GameObject DontPushButton100 = null;         //! 水泳距離の100mを押せなくするボタン

    /// <summary>
    /// Text colour of the selected button in every row; the Select methods set all other buttons in
    /// that row to ColorPalet.white first.
    /// </summary>
    private readonly Color selectColor = new Color32(255, 255, 0, 255);

    [SerializeField, Header("各項目の未選択時(0)と選択時(1 ~ 4)のアウトライン")] Material[] itemSelectedOutline = new Material[5];  //! 各項目の未選択時(0)と選択時(1 ~ 4)のアウトライン
    /// <summary>
    /// One text object per strength; InitEnemyPowerButton hides all of them and shows only the one
    /// at the saved strength index.
    /// </summary>
    [SerializeField, Header("強さボタンTextMeshPro")] TextMeshPro[] enemyPowerBtnTextMeshPro = new TextMeshPro[5];     //! 強さボタンTextMeshPro


    /// <summary>
    /// Runs on every enable. The init calls share saved state, so the later rows must be set up
    /// after swimmer count and event, because those two can force distance and event changes.
    /// </summary>
    private void OnEnable()
    {
        // The track is restarted only when the menu BGM is not already playing, so a menu track
        // that is already running carries on without a break.
        if (!SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.MENU))
        {
            // BGMの再生
            SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
            SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MENU, true, 0f, 0.75f, 1f, 0f);
        }
        // This must be registered before any click is handled, since IsActive only passes while
        // LayerEnd is the current close callback.
        OpenLayer();
        // フルスクリーン広告を表示する
        AdManager.Instance.ShowFullScreen(0);

        // 下部固定バナーの表示
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
        //---------------- 水泳選手の人数設定

        InitSwimmersNumSetting();

        //---------------- 種目設定

        InitEventSetting();

        //---------------- CPUの強さ設定

        InitEnemyPowerButton();

        //---------------- プールサイズ設定

        InitPoolSizeSetting();

        //---------------- 水泳距離設定

        InitSwimmingDistanceSetting();

        //---------------- レイアウト初期化
        InitLayout();


    }

    /// <summary>
    /// 返った時の挙動
    /// </summary>
    /// <param name="_closeType">閉じ方</param>
    void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
        // The close type is ignored, so every way of closing this layer leads back to the title
        // scene.
        ReturnScene();
    }

    /// <summary>
    /// タイトルシーンに遷移する
    /// </summary>
    void ReturnScene()
    {
        // Title scene is loaded with a fade out and the last two arguments left as false and 0.
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT, false, 0f);
    }

    /// <summary>
    /// レイヤーを開く
    /// </summary>
    void OpenLayer()
    {
        // Makes LayerEnd the callback that runs when this layer is closed; IsActive checks for
        // this same delegate.
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
    }

    /// <summary>
    /// 選択可能状態か
    /// </summary>
    /// <returns></returns>
    private bool IsActive()
    {
        // A newly built delegate is equal to the stored one when both the target and the method
        // match. So this is true only while this instance's LayerEnd is the current callback;
        // otherwise every click handler returns without doing anything.
        return (SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == new SceneManager.LayerClose(LayerEnd));
    }


    /// <summary>
    /// レイアウト初期化
    /// </summary>
    void InitLayout()
    {
        // Outside single-player the CPU row is hidden and the dialog is shortened. For example,
        // with backDialogSize 915 and a layoutOffset height of 100, the dialog becomes 815 and
        // each remaining row moves to local Y -50, half the height removed.
        if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE))
        {
            backDialog.DimensionsY = backDialogSize;
            headLine.SetLocalPositionY(0f);
            swimmersNumSetting.SetLocalPositionY(0f);
            eventSetting.SetLocalPositionY(0f);
            cpuStrengthSetting.SetLocalPositionY(0f);
            cpuStrengthSetting.gameObject.SetActive(true);
            poolSizeSetting.SetLocalPositionY(0f);
            swimmingDistanceSetting.SetLocalPositionY(0f);
        }else
        {
            backDialog.DimensionsY = backDialogSize - layoutOffset.size.y;
            headLine.SetLocalPositionY(-layoutOffset.size.y * 0.5f);
            swimmersNumSetting.SetLocalPositionY(-layoutOffset.size.y * 0.5f);
            eventSetting.SetLocalPositionY(-layoutOffset.size.y * 0.5f);
            cpuStrengthSetting.gameObject.SetActive(false);
            poolSizeSetting.SetLocalPositionY(-layoutOffset.size.y * 0.5f);
            swimmingDistanceSetting.SetLocalPositionY(-layoutOffset.size.y * 0.5f);
        }

        // Each row is first reset to the unselected sprite and outline, and then only the saved
        // choice is painted with that row's selected sprite.
        ChangeItemSpriteToNoColor(swimmersNumBtnList);
        // ボタンの選択状況更新
        int selectNum = GameSaveData.GetSelectSwimmersNum(true);
        // The true form of the getter is used as an index into the button list, so the saved index
        // must be within the list.
        tk2dButtonController btnSprite = swimmersNumBtnList[selectNum];
        ChangeSpriteOfSelectedItem(SELECTED_ITEM_NAME.SWIMMER_NUM, btnSprite);

        ChangeItemSpriteToNoColor(eventBtnList);
        // ボタンの選択状況更新
        selectNum = GameSaveData.GetSelectEvent();
        btnSprite = eventBtnList[selectNum];
        ChangeSpriteOfSelectedItem(SELECTED_ITEM_NAME.EVENT, btnSprite);


        ChangeItemSpriteToNoColor(poolSizeBtnList);
        // ボタンの選択状況更新
        selectNum = GameSaveData.GetSelectPoolSize(true);
        btnSprite = poolSizeBtnList[selectNum];
        ChangeSpriteOfSelectedItem(SELECTED_ITEM_NAME.POOL_SIZE, btnSprite);

        ChangeItemSpriteToNoColor(swimmingDistanceBtnList);
        // ボタンの選択状況更新
        selectNum = GameSaveData.GetSelectSwimmingDistance(true);
        btnSprite = swimmingDistanceBtnList[selectNum];
        ChangeSpriteOfSelectedItem(SELECTED_ITEM_NAME.SWIMMING_DISTANCE, btnSprite);



    }

    /// <summary>
    /// 未選択時の画像に変更
    /// </summary>
    /// <param name="btnSprites">未選択状態にしたいボタン群</param>
    void ChangeItemSpriteToNoColor(tk2dButtonController[] btnSprites)
    {
        // 初期化
        for (int i = 0; i < btnSprites.Length; i++)
        {
            // ボタンの画像を変更する    
            btnSprites[i].GetComponent<tk2dSlicedSprite>().SetSprite(ITEM_SELECTED_SPRITE[((int)SELECTED_ITEM_NAME.NOT_SELECTED)]);
            // The outline material at index 0 (NOT_SELECTED) is the unselected look; indices 1 to
            // 4 give each row its own selected look.
            btnSprites[i].text.fontMaterial = itemSelectedOutline[((int)SELECTED_ITEM_NAME.NOT_SELECTED)];
        }
    }

    /// <summary>
    /// 選択されている項目のスプライト画像を変更
    /// </summary>
    /// <param name="itemNum">変更したい項目</param>
    /// <param name="btnSprite">画像を変更するボタン</param>
    void ChangeSpriteOfSelectedItem(SELECTED_ITEM_NAME itemNum,tk2dButtonController btnSprite)
    {
        // ボタンの画像を変更 
        btnSprite.GetComponent<tk2dSlicedSprite>().SetSprite(ITEM_SELECTED_SPRITE[((int)itemNum)]);
        // Indices 1 to 4 give the row's own colour; passing NOT_SELECTED (0) turns the button back
        // to the unselected look.
        btnSprite.text.fontMaterial = itemSelectedOutline[((int)itemNum)];
    }



    /// <summary>
    /// 現在選択されている項目か
    /// </summary>
    /// <param name="itemName"></param>
    /// <param name="no"></param>
    /// <returns></returns>
    bool IsSelectedItem(SELECTED_ITEM_NAME itemName,int no)
    {
        // For NOT_SELECTED the switch falls to default and keeps 0, so asking about NOT_SELECTED
        // with 0 returns true.
        int selectNum = 0;
        switch(itemName)
        {
            case SELECTED_ITEM_NAME.SWIMMER_NUM:
                // These rows use the index form (true), the same form that the click handlers
                // compare with the button number.
                selectNum = GameSaveData.GetSelectSwimmersNum(true);
                break;
            case SELECTED_ITEM_NAME.EVENT:
                selectNum = GameSaveData.GetSelectEvent();
                break;
            case SELECTED_ITEM_NAME.POOL_SIZE:
                selectNum = GameSaveData.GetSelectPoolSize(true);
                break;
            case SELECTED_ITEM_NAME.SWIMMING_DISTANCE:
                selectNum = GameSaveData.GetSelectSwimmingDistance(true);
                break;
            default:
                break;

        }
        if (selectNum == no)
            return true;

        return false;

    }

    /// <summary>
    /// (UI/ボタン)水泳選手の人数設定
    /// </summary>
    /// <param name="_no"></param>
    public void ClickSetSwimmersNumBtn(int _no)
    {
        if (!IsActive())
            return;

        // Clicking the choice that is already selected changes nothing, but the sound effect below
        // still plays.
        if (!IsSelectedItem(SELECTED_ITEM_NAME.SWIMMER_NUM, _no))
        {

            // ボタンの画像を変更 
            tk2dButtonController btnSprite = swimmersNumBtnList[_no];
            // The clicked button is painted first and the old one reset after it. This is safe
            // because the check above proved that they are different buttons; the saved index
            // still points at the old button until SelectSwimmersNum runs.
            ChangeSpriteOfSelectedItem(SELECTED_ITEM_NAME.SWIMMER_NUM, btnSprite);
            // ボタンの選択状況更新
            int selectNum = GameSaveData.GetSelectSwimmersNum(true);
            btnSprite = swimmersNumBtnList[selectNum];
            ChangeSpriteOfSelectedItem(SELECTED_ITEM_NAME.NOT_SELECTED, btnSprite);

            // This saves the new count, and may then move the event away from index 0 and change
            // the distance through CannnotPressEvent and CannnotPressSwimmingDistance.
            SelectSwimmersNum(_no);

        }

        // ボタン効果音再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f, false);
    }


    /// <summary>
    /// (UI/ボタン)種目設定
    /// </summary>
    /// <param name="_no"></param>
    public void ClickSetEventBtn(int _no)
    {
        if (!IsActive())
            return;

        // Same pattern as the swimmer-count handler: paint the new button, reset the old one using
        // the still-saved index, then save.
        if (!IsSelectedItem(SELECTED_ITEM_NAME.EVENT, _no))
        {
            // ボタンの画像を変更 
            tk2dButtonController btnSprite = eventBtnList[_no];
            ChangeSpriteOfSelectedItem(SELECTED_ITEM_NAME.EVENT, btnSprite);
            // ボタンの選択状況更新
            int selectNum = GameSaveData.GetSelectEvent();
            btnSprite = eventBtnList[selectNum];
            ChangeSpriteOfSelectedItem(SELECTED_ITEM_NAME.NOT_SELECTED, btnSprite);

            // SelectEvent also runs the distance check again, because event 4 blocks 50m.
            SelectEvent(_no);

        }
        // ボタン効果音再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f, false);
    }


    /// <summary>
    /// (UI/ボタン)強さ設定ボタン
    /// </summary>
    public void ClickEnemyPowerBtn()
    {
        if (!IsActive())
            return;
        // Only values 0 to 4 have text; any other value leaves settingText as it was.
        switch (GameSaveData.GetCpuStrength())
        {
            case 0:
                settingText.text = "現在は「<color=#FFFF00>とても弱い</color>」に" + System.Environment.NewLine + "設定されています";
                break;

            case 1:
                settingText.text = "現在は「<color=#FFFF00>弱い</color>」に" + System.Environment.NewLine + "設定されています";
                break;

            case 2:
                settingText.text = "現在は「<color=#FFFF00>普通</color>」に" + System.Environment.NewLine + "設定されています";
                break;

            case 3:
                settingText.text = "現在は「<color=#FFFF00>強い</color>」に" + System.Environment.NewLine + "設定されています";
                break;

            case 4:
                settingText.text = "現在は「<color=#FFFF00>とても強い</color>」に" + System.Environment.NewLine + "設定されています";
                break;
        }
        // The frame is moved back to the saved strength, so a choice that was staged but not
        // decided is no longer shown when the dialog opens.
        powerSelectFrame.transform.parent = powerButton[GameSaveData.GetCpuStrength()].transform;
        powerSelectFrame.transform.SetLocalPositionY(0f);
        powerSelectFrame.transform.localScale = Vector3.one;

        // Acts as a toggle: if the dialog is already open, InitEnemyPowerButton reloads the saved
        // strength and hides it; otherwise it is opened.
        if (enemyPowerDialog.activeSelf)
            InitEnemyPowerButton();
        else
            enemyPowerDialog.SetActive(true);

        // ボタン効果音再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f, false);
    }


    /// <summary>
    ///  (UI/ボタン)スキン選択へ遷移するボタン
    /// </summary>
    public void ClickBallSelectBtn()
    {
        // Moves to the ball-select scene; the button sound is played after the transition has been
        // requested.
        if (!IsActive())
            return;

        // シーンを遷移する
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.BALL_SELECT, LoadingManager.FADE_TYPE.OUT, false, 0f);

        // ボタン効果音再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f, false);

    }


    /// <summary>
    /// (UI/ボタン)プールのサイズ設定
    /// </summary>
    /// <param name="_no"></param>
    public void ClickSetPoolSizeBtn(int _no)
    {
        if (!IsActive())
            return;

        // Paints the new button, resets the old one from the still-saved index, then saves the new
        // index; the distance check may then force a new distance.
        if (!IsSelectedItem(SELECTED_ITEM_NAME.POOL_SIZE, _no))
        {

            // ボタンの画像を変更 
            tk2dButtonController btnSprite = poolSizeBtnList[_no];
            ChangeSpriteOfSelectedItem(SELECTED_ITEM_NAME.POOL_SIZE, btnSprite);
            // ボタンの選択状況更新
            int selectNum = GameSaveData.GetSelectPoolSize(true);
            btnSprite = poolSizeBtnList[selectNum];
            ChangeSpriteOfSelectedItem(SELECTED_ITEM_NAME.NOT_SELECTED, btnSprite);

            // SelectPoolSize runs CannnotPressSwimmingDistance, because the pool size can block
            // 100m.
            SelectPoolSize(_no);

        }

        // ボタン効果音再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f, false);

    }

    /// <summary>
    /// (UI/ボタン)水泳距離設定
    /// </summary>
    /// <param name="_no"></param>
    public void ClickSetSwimmingDistanceBtn(int _no)
    {
        if (!IsActive())
            return;

        // Same three steps as the other rows; no further rules run, because SelectSwimmingDistance
        // does not call any of the blocking checks.
        if (!IsSelectedItem(SELECTED_ITEM_NAME.SWIMMING_DISTANCE, _no))
        {

            // ボタンの画像を変更 
            tk2dButtonController btnSprite = swimmingDistanceBtnList[_no];
            ChangeSpriteOfSelectedItem(SELECTED_ITEM_NAME.SWIMMING_DISTANCE, btnSprite);
            // ボタンの選択状況更新
            int selectNum = GameSaveData.GetSelectSwimmingDistance(true);
            btnSprite = swimmingDistanceBtnList[selectNum];
            ChangeSpriteOfSelectedItem(SELECTED_ITEM_NAME.NOT_SELECTED, btnSprite);

            SelectSwimmingDistance(_no);

        }
        // ボタン効果音再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f, false);
    }


    /// <summary>
    /// (UI/ボタン)タイトルに戻る
    /// </summary>
    public void ClickTitleBtn()
    {
        if (!IsActive())
            return;

        // タイトルシーンに遷移する
        ReturnScene();

        // ボタン効果音再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f, false);
    }


    /// <summary>
    /// (UI/ボタン)チーム選択ボタン
    /// </summary>
    public void ClickTeamSelectBtn()
    {
        // Moves to the team-select scene; the sound effect plays even though the transition has
        // already been requested.
        if (!IsActive())
            return;

        // シーンを遷移する
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.SCHOOL_EDIT_SELECT, LoadingManager.FADE_TYPE.OUT, false, 0f);
        // ボタン効果音再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f, false);

    }

    #region 水泳選手の人数設定

    /// <summary>
    /// 水泳選手の人数設定初期化
    /// </summary>
    private void InitSwimmersNumSetting()
    {

        //****************** UIを更新
        SelectSwimmersNum(GameSaveData.GetSelectSwimmersNum(true));
    }


    /// <summary>
    /// 指定した水泳選手の人数選択状況に変更する
    /// </summary>
    /// <param name="_no"></param>
    void SelectSwimmersNum(int _no)
    {
        //******* 選択状況更新
        GameSaveData.SetSelectSwimmersNumIndex(_no);

        //******* テキストカラー及びフレーム更新

        // ボタンのテキストカラーを白色に
        for (int i = 0; i < swimmersNumBtnList.Length; i++)
        {
            // Every button is whitened first, so only the selected one ends up yellow whatever was
            // highlighted before.
            swimmersNumBtnList[i].text.color = ColorPalet.white;
        }

        // フレームイメージの親をクリックしたボタンの子に設定
        swimmersNumBtnFrame.parent = swimmersNumBtnList[_no].transform;
        // ローカル座標初期化
        swimmersNumBtnFrame.SetLocalPosition(0f, 0f, swimmersNumBtnFrame.localPosition.z);
        // ボタンのテキストカラーを黄色に
        swimmersNumBtnList[_no].text.color = selectColor;

        // 最初の人数以外を設定した時は背泳ぎは選択不可にする
        CannnotPressEvent();

        // 押せない水泳距離ボタンを更新する
        CannnotPressSwimmingDistance();
    }
    #endregion

    #region 種目設定

    /// <summary>
    /// 種目初期化
    /// </summary>
    private void InitEventSetting()
    {

        //****************** UIを更新
        SelectEvent(GameSaveData.GetSelectEvent());


    }

    /// <summary>
    /// 種目を選択する
    /// </summary>
    /// <param name="_no">イベント番号</param>
    void SelectEvent(int _no)
    {
        //******* 選択状況更新
        GameSaveData.SetSelectEventIndex(_no);

        //******* テキストカラー及びフレーム更新

        // ボタンのテキストカラーを白色に
        for (int i = 0; i < eventBtnList.Length; i++)
        {
            // Same reset-then-highlight order as the other rows.
            eventBtnList[i].text.color = ColorPalet.white;
        }

        // フレームイメージの親をクリックしたボタンの子に設定
        eventBtnFrame.parent = eventBtnList[_no].transform;
        // ローカル座標初期化
        eventBtnFrame.SetLocalPosition(0f, 0f, eventBtnFrame.localPosition.z);
        // ボタンのテキストカラーを黄色に
        eventBtnList[_no].text.color = selectColor;

        // 押せない水泳距離ボタンを更新する
        CannnotPressSwimmingDistance();
    }


    /// <summary>
    /// 押せないボタンが押されていないか調べる
    /// </summary>
    private void CannnotPressEvent()
    {
        // The value form (false) of the swimmer count is compared with GameDataParams' first
        // option value, not with index 0.
        if (GameSaveData.GetSelectSwimmersNum(false) == GameDataParams.GetPlaySwimmersNum(0))
        {
            // With the first swimmer count the overlay is hidden and the event is left as it is.
            DontPushButtonBack.SetActive(false);
            return;
        }
        DontPushButtonBack.SetActive(true);

        // Event index 0 is not allowed here, so selection is forced to index 1: paint index 1,
        // reset the saved index 0, then save 1 through SelectEvent.
        if (GameSaveData.GetSelectEvent() == 0)
        {
            int selectNum = 1;
            tk2dButtonController btnSprite = eventBtnList[selectNum];
            ChangeSpriteOfSelectedItem(SELECTED_ITEM_NAME.EVENT, btnSprite);
            // ボタンの選択状況更新
            selectNum = GameSaveData.GetSelectEvent();
            btnSprite = eventBtnList[selectNum];
            ChangeSpriteOfSelectedItem(SELECTED_ITEM_NAME.NOT_SELECTED, btnSprite);

            // SelectEvent goes on to run the distance check as well, so an event change made here
            // can also move the distance.
            SelectEvent(1);
        }

    }


    #endregion

    #region CPUの強さ設定

    /// <summary>
    /// CPUの強さ設定の初期設定
    /// </summary>
    private void InitEnemyPowerButton()
    {
        // Outside single-player the CPU row is hidden, so nothing is loaded and GameSaveData's CPU
        // strength is left unchanged.
        if (!GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE))
            return;

        //******** PlayerPrefsからデータ読み込み
        int power = PlayerPrefs.GetInt(PREF_SINGLE_ENEMY_STRENGTH, 1);
        // The saved preference is copied into GameSaveData each time this runs, so the stored
        // PlayerPrefs value is the source of truth.
        GameSaveData.SetCpuStrength(power,true);
        // Both are reset together, so a later decide with no new choice writes nothing.
        oldNo = newNo = power;

        //***********　最初に表示する画像を決める
        switch (power)
        {
            case 0:
                enemyPowerBtnSprite.SetSprite("underlay65");
                break;

            case 1:
                enemyPowerBtnSprite.SetSprite("underlay78");
                break;

            case 2:
                enemyPowerBtnSprite.SetSprite("underlay80");
                break;

            case 3:
                enemyPowerBtnSprite.SetSprite("underlay81");
                break;

            case 4:
                enemyPowerBtnSprite.SetSprite("underlay82");
                break;
        }

        //******* 最初に表示するテキストを決める
        for (int i = 0; i < enemyPowerBtnTextMeshPro.Length; i++)
        {
            enemyPowerBtnTextMeshPro[i].gameObject.SetActive(false);
        }
        // The saved strength is used directly as an index, so it must be within the bounds of
        // enemyPowerBtnTextMeshPro.
        enemyPowerBtnTextMeshPro[power].gameObject.SetActive(true);

        //******** もう一度ダイアログが開かれた時の為に消しておく
        enemyPowerDialog.SetActive(false);

    }

    /// <summary>
    /// 敵の強さダイアログを閉じる際に呼ばれるコールバック
    /// </summary>
    void CallBackCloseEnemyPowerDialog()
    {
        // Only hides the dialog; the staged newNo and PlayerPrefs are left as they are.
        enemyPowerDialog.SetActive(false);
    }

    /// <summary>
    /// 強さの設定
    /// </summary>
    public void ClickEnemyPowerSettingBtn(int _no)
    {
        if (!IsActive())
            return;

        // The choice is only staged here and the frame moved; nothing is saved until
        // ClickEnemyPowerDecideBtn.
        newNo = _no;
        powerSelectFrame.transform.parent = powerButton[_no].transform;
        powerSelectFrame.transform.SetLocalPositionY(0f);
        powerSelectFrame.transform.localScale = Vector3.one;

        // ボタン効果音再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f, false);
    }

    /// <summary>
    /// (UI/ボタン)決定ボタン
    /// </summary>
    public void ClickEnemyPowerDecideBtn()
    {
        if (!IsActive())
            return;

        //******** 変化があるときのみ
        if (newNo != oldNo)
        {
            // Written both to GameSaveData and to PlayerPrefs, so InitEnemyPowerButton below reads
            // back the same value.
            GameSaveData.SetCpuStrength(newNo,true);
            PlayerPrefs.SetInt(PREF_SINGLE_ENEMY_STRENGTH, newNo);

            switch (GameSaveData.GetCpuStrength())
            {
                case 0:
                    settingText.text = "現在は「<color=#FFFF00>とても弱い</color>」に" + System.Environment.NewLine + "設定されています";
                    break;

                case 1:
                    settingText.text = "現在は「<color=#FFFF00>弱い</color>」に" + System.Environment.NewLine + "設定されています";
                    break;

                case 2:
                    settingText.text = "現在は「<color=#FFFF00>普通</color>」に" + System.Environment.NewLine + "設定されています";
                    break;

                case 3:
                    settingText.text = "現在は「<color=#FFFF00>強い</color>」に" + System.Environment.NewLine + "設定されています";
                    break;

                case 4:
                    settingText.text = "現在は「<color=#FFFF00>とても強い</color>」に" + System.Environment.NewLine + "設定されています";
                    break;
            }
        }

        // Done whether or not anything changed, so the frame always ends on the saved strength.
        powerSelectFrame.transform.parent = powerButton[GameSaveData.GetCpuStrength()].transform;
        powerSelectFrame.transform.SetLocalPositionY(0f);
        powerSelectFrame.transform.localScale = Vector3.one;
        // Reloads from PlayerPrefs, resets oldNo and newNo, updates the button sprite and text,
        // and closes the dialog.
        InitEnemyPowerButton();

        // ボタン効果音再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0f, 1f, 1f, 0f, false);

    }
    #endregion



    #region プールの大きさ設定

    /// <summary>
    /// プールの大きさ設定初期化
    /// </summary>
    private void InitPoolSizeSetting()
    {

        //****************** UI更新
        SelectPoolSize(GameSaveData.GetSelectPoolSize(true));


    }

    /// <summary>
    /// 指定したプールのサイズ選択状況に変更する
    /// </summary>
    /// <param name="_no"></param>
    void SelectPoolSize(int _no)
    {
        //******* 選択状況更新
        GameSaveData.SetSelectPoolSizeIndex(_no);

        //******* テキストカラー及びフレーム更新

        // ボタンのテキストカラーを白色に
        for (int i = 0; i < poolSizeBtnList.Length; i++)
        {
            // All buttons are whitened and then only the chosen one is made yellow.
            poolSizeBtnList[i].text.color = ColorPalet.white;
        }

        // フレームイメージの親をクリックしたボタンの子に設定
        poolSizeBtnFrame.parent = poolSizeBtnList[_no].transform;
        // ローカル座標初期化
        poolSizeBtnFrame.SetLocalPosition(0f, 0f, poolSizeBtnFrame.localPosition.z);
        // ボタンのテキストカラーを黄色に
        poolSizeBtnList[_no].text.color = selectColor;

        // 押せない水泳距離ボタンを更新する
        CannnotPressSwimmingDistance();

    }
    #endregion


    #region 水泳距離設定

    /// <summary>
    /// 水泳距離設定初期化
    /// </summary>
    private void InitSwimmingDistanceSetting()
    {
        //****************** UI更新
        SelectSwimmingDistance(GameSaveData.GetSelectSwimmingDistance(true));

    }

    /// <summary>
    /// 指定した水泳距離の選択状況に変更する
    /// </summary>
    /// <param name="_no"></param>
    void SelectSwimmingDistance(int _no)
    {
        //******* 選択状況更新
        GameSaveData.SetSelectSwimmingDistanceIndex(_no);

        //******* テキストカラー及びフレーム更新

        // ボタンのテキストカラーを白色に
        for (int i = 0; i < swimmingDistanceBtnList.Length; i++)
        {
            // Unlike the other rows, this one runs no blocking checks after saving, so changing
            // the distance cannot cascade.
            swimmingDistanceBtnList[i].text.color = ColorPalet.white;
        }

        // フレームイメージの親をクリックしたボタンの子に設定
        swimmingDistanceBtnFrame.parent = swimmingDistanceBtnList[_no].transform;
        // ローカル座標初期化
        swimmingDistanceBtnFrame.SetLocalPosition(0f, 0f, swimmingDistanceBtnFrame.localPosition.z);
        // ボタンのテキストカラーを黄色に
        swimmingDistanceBtnList[_no].text.color = selectColor;
    }


    /// <summary>
    /// 押せないボタンが押されていないか調べる
    /// </summary>
    private void CannnotPressSwimmingDistance()
    {
        // 水泳選手が最初の人数でないときは50mは設定できない
        // また、種目の4番目が選択されている時も50mは選択できない
        if (GameSaveData.GetSelectSwimmersNum(false) == GameDataParams.GetPlaySwimmersNum(0) &&
            GameSaveData.GetSelectEvent()!= 4)
        {
            // When both conditions allow it, both overlays are hidden and no distance is forced,
            // whatever the pool size is.
            DontPushButton50.SetActive(false);
            DontPushButton100.SetActive(false);
            return;
        }
        DontPushButton50.SetActive(true);

        // The saved distance is compared as a value with the first option; if it is still 50m,
        // selection is forced to index 1 by painting, resetting and saving in that order.
        if (GameSaveData.GetSelectSwimmingDistance(false) == GameDataParams.GetPlaySwimmingDistance(0))
        {
            int selectNum = 1;
            tk2dButtonController btnSprite = swimmingDistanceBtnList[selectNum];
            ChangeSpriteOfSelectedItem(SELECTED_ITEM_NAME.SWIMMING_DISTANCE, btnSprite);
            // ボタンの選択状況更新
            selectNum = GameSaveData.GetSelectSwimmingDistance(true);
            btnSprite = swimmingDistanceBtnList[selectNum];
            ChangeSpriteOfSelectedItem(SELECTED_ITEM_NAME.NOT_SELECTED, btnSprite);

            SelectSwimmingDistance(1);
        }

        // プールの大きさが2番目の設定の時は100mも設定できない
        if (GameSaveData.GetSelectPoolSize(false) == GameDataParams.GetPlayPoolSize(1))
        {
            DontPushButton100.SetActive(true);
            // Example: with the second swimmer count, distance index 0 and the pool at option 1,
            // the step above moves the distance to 1, and this check then moves it again to 2.
            if (GameSaveData.GetSelectSwimmingDistance(false) == GameDataParams.GetPlaySwimmingDistance(1))
            {
                int selectNum = 2;
                tk2dButtonController btnSprite = swimmingDistanceBtnList[selectNum];
                ChangeSpriteOfSelectedItem(SELECTED_ITEM_NAME.SWIMMING_DISTANCE, btnSprite);
                // ボタンの選択状況更新
                selectNum = GameSaveData.GetSelectSwimmingDistance(true);
                btnSprite = swimmingDistanceBtnList[selectNum];
                ChangeSpriteOfSelectedItem(SELECTED_ITEM_NAME.NOT_SELECTED, btnSprite);

                SelectSwimmingDistance(2);
            }
        }else
        {
            // With any other pool size, 100m can be chosen again even while 50m stays blocked.
            DontPushButton100.SetActive(false);
        }
    }

    #endregion
}
