/*
 * Runs the area-selection screen: a horizontally scrolled row of area buttons, a frame marking the
 * chosen area, page arrows, and decision and return buttons. Unity calls OnEnable before Start on
 * first activation, so OnEnable restores the saved area into befAreaNo, registers LayerEnd and
 * scrolls to that area. Start later relies on befAreaNo to place the selection frame, after it
 * gives each button its index and builds the scroll anchors. Every click handler does nothing
 * unless clickFlg is set and SceneManager's current close callback is this scene's LayerEnd. The
 * choice is saved to GameSaveData, where -1 stands for the index equal to the stage count.
 */
using UnityEngine;


public class Scene_AreaSelect : MonoBehaviour
{
    //================================================
    //=== ***** エリアセレクトシーン ***** ===
    //=== Scene_AreaSelect.cs
    //================================================
    //【機能】
    // ・エリアセレクトシーン
    //================================================
    [SerializeField, Header("ボタンの間隔")]
    private float btnDistance = 188.5f;   // ボタンの間隔

    [SerializeField, Header("エリアセレクトボタンリスト")]
    private AreaSelectButton[]         selectBtnList;  // プレビュー用選択肢ボタン

    [SerializeField, Header("選択フレーム")]
    private Transform               selectFrameAnchor;  // 選択フレーム

    [SerializeField, Header("矢印ボタン")]
    private tk2dButtonController                arrowBtn;  // 矢印ボタン

    [SerializeField, Header("ページ矢印ボタン")]
    private tk2dButtonController[]           pageArrowBtn;  // ページ矢印ボタン

    [SerializeField, Header("スクロールマネージャー")]
    private ScrollManager                   scrollManager;  // スクロールマネージャー

    private const int AREA_NUM_1PAGE = 6;

    private const int BTN_NUM_AUTOSCROLL = 2;

    /// <summary>
    /// Cleared only by the decision button and set again by OnEnable and Start, so input stays
    /// blocked from the decision until the scene is enabled again.
    /// </summary>
    private bool clickFlg = true;

    /// <summary>
    /// Written by GetNextAnchorNo and read by the arrow handlers; it can be -1 after a left search
    /// that finds nothing to the left.
    /// </summary>
    private int nowAnchorNo;    // 現在のアンカー番号
    /// <summary>
    /// The area restored from the save on enable; a saved -1 becomes the stage-count index.
    /// </summary>
    private int befAreaNo;

    private int anchorCount;
    private Vector3[] anchorsPos;

    /// <summary>
    /// A scroll fraction treated as near 0 at the left end and near 1 at the right end, going by
    /// the thresholds used below.
    /// </summary>
    private float scrollPer;

    //===============================================
    /// <summary>
    /// ▼ OnEnable
    /// </summary>
    //===============================================
    void OnEnable()
    {
        //　BGM未再生なら
        if ( !SingletonCustom<AudioManager>.Instance.IsBgmPlaying( AudioManager.BGM_INDEX.MENU))
        {
            //　他のBGM停止
            SingletonCustom<AudioManager>.Instance.BgmStop( AudioManager.BGM_INDEX.MAX_NUM, true);

            //　BGM再生
            SingletonCustom<AudioManager>.Instance.BgmPlay( AudioManager.BGM_INDEX.MENU, true);
        }

        // Must run before ClickAreaBtn below, because that method returns early unless LayerEnd is
        // the current close callback.
        OpenLayer();

        // スクロールマネージャーの設定
        scrollManager.endPos.x = -selectBtnList[selectBtnList.Length - 1].transform.localPosition.x + btnDistance;

        //　そのとき選択したエリア
        befAreaNo = GameSaveData.GetSelectArea( GameSaveData.MainGameMode.MAX);

        // A stored -1 selects the button at the stage-count index, so selectBtnList needs at least
        // stage count plus one entries.
        if( befAreaNo == -1)
        {
            befAreaNo = SingletonCustom<StageListManager>.Instance.GetStageNum();
        }

        //　選択エリア表示
        ClickAreaBtn( befAreaNo, true);

        //　選択エリアへスクロール
        Vector3 pos = selectBtnList[befAreaNo].transform.localPosition;
        // Negating the button's x brings that button to the scroll origin; e.g. a button at x 377
        // moves the content to -377.
        pos = new Vector3( -pos.x, 0, 0);
        scrollManager.MovePos( pos);

        //　広告リロード
        AdManager.Instance.ShowFullScreen( 0);

        AdManager.Instance.ShowBanner( AdManager.BANNER_POS.BOTTOM, true);

        // Re-enabling the scene unblocks clicks that were blocked by an earlier decision.
        clickFlg = true;
    }

    //===============================================
    /// <summary>
    /// ▼ LayerClose
    /// </summary>
    //===============================================
    private void LayerEnd( SceneManager.LayerCloseType _closeType)
    {
        // A close request is ignored while native ad 0 is showing, so the scene does not leave
        // under the ad.
        if( AdManager.Instance.IsShowNativeAd( 0) == false)
        {
            ReturnScene();
        }
    }

    //===============================================
    /// <summary>
    /// ▼ Layerを開く
    /// </summary>
    //===============================================
    private void OpenLayer()
    {
        // Registering this callback is also what makes IsActive return true, since every handler
        // compares against it.
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack( LayerEnd);
    }

    //===============================================
    /// <summary>
    /// ▼ IsActiveの場合はtrueを返す
    /// </summary>
    //===============================================
    private bool IsActive()
    {
        // Delegate equality compares target and method, so this holds only while this instance's
        // LayerEnd is the current callback; another layer registering its own callback makes all
        // handlers here ignore input.
        return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
    }

    //===============================================
    /// <summary>
    /// ▼ Start
    /// </summary>
    //===============================================
    void Start()
    {
        // Button i reports area i through ClickAreaBtn, so button order in the list must match
        // area numbering.
        for( int i = 0; i < selectBtnList.Length; i++)
        {
            selectBtnList[i].SetData( i, ClickAreaBtn, true);

            //　ボタン画像変更
            selectBtnList[i].ChangeButtonSprite( i);
        }

        SetButtonAnchors();

        //　情報セット
        DataSetting();

        //　矢印ボタンの表示整理
        ShowHideArrows();

        // Reset here as well as in OnEnable, so clicks are accepted once setup has finished.
        clickFlg = true;
    }

    //===============================================
    /// <summary>
    /// ▼ アンカーセット
    /// </summary>
    //===============================================
    private void SetButtonAnchors()
    {
        // 残っているボタン数から、アンカーの総数を決める
        anchorCount = selectBtnList.Length / 2 - 2;
        // Two buttons fewer than half the list, e.g. 12 buttons give 4 anchors at x 0, -188.5,
        // -377 and -565.5; fewer than 6 buttons leave no last anchor for the line below.
        anchorsPos = new Vector3[anchorCount];

        // アンカーの位置を指定
        for( int i = 0; i < anchorCount; i++)
        {
            anchorsPos[i] = new Vector3( -btnDistance * i, 0, 0);
        }

        // The last anchor is the furthest the content can scroll, and GetNextAnchorNo scales it by
        // the scroll fraction.
        scrollManager.SetEndAnchorPos( anchorsPos[anchorCount - 1]);
    }

    //===============================================
    /// <summary>
    /// ▼ 自動スクロール用アンカーセット
    /// </summary>
    //===============================================
    private void SetAutoAnchors()
    {
        // 残っているボタン数から、アンカーの総数を決める
        anchorCount = selectBtnList.Length / 2 - 2;
        anchorsPos = new Vector3[anchorCount];

        // アンカーの位置を指定
        for( int i = 0; i < anchorCount; i++)
        {
            anchorsPos[i] = new Vector3( -btnDistance * i, 0, 0);
        }

        scrollManager.SetAutoScrollAnchor( anchorsPos, anchorCount);
    }

    //===============================================
    /// <summary>
    /// ▼ Update
    /// </summary>
    //===============================================
    void Update()
    {
        //　矢印ボタンの表示整理
        ShowHideArrows();
    }

    //===============================================
    /// <summary>
    /// ▼ 矢印ボタン表示管理
    /// </summary>
    //===============================================
    private void ShowHideArrows()
    {
        // 現在のスクロールの割合
        scrollPer = scrollManager.GetNowScrollPer( ScrollManager.SCROLL_DIR.HORIZONTAL, ScrollManager.SCROLL_TYPE.LEFT);

        // スクロール位置が左側
        if( scrollPer < 0.1)
        {
            // 左矢印非表示
            pageArrowBtn[0].gameObject.SetActive( false);
            
            // スクロール中なら
            if( scrollManager.IsScrollFlg())
            {
                // 右矢印非表示
                pageArrowBtn[1].gameObject.SetActive( false);
            }
            else
            {
                // 右矢印表示
                pageArrowBtn[1].gameObject.SetActive( true);
            }
        }
        // スクロール位置が右側
        else if( scrollPer > 0.9)
        {
            // スクロール中でなければ
            if( !scrollManager.IsScrollFlg())
            {
                // 左矢印表示
                pageArrowBtn[0].gameObject.SetActive( true);
            }
            else
            {
                // 左矢印非表示
                pageArrowBtn[0].gameObject.SetActive( false);
            }
            
            // 右矢印非表示
            pageArrowBtn[1].gameObject.SetActive( false);
        }
        // スクロール位置が中間
        else
        {
            // スクロール中でなければ
            if( !scrollManager.IsScrollFlg())
            {
                // 左右矢印表示
                pageArrowBtn[0].gameObject.SetActive( true);
                // Both arrows show only while the list is at rest in the middle range, so neither
                // is visible during a scroll.
                pageArrowBtn[1].gameObject.SetActive( true);
            }
            else
            {
                // 左右矢印非表示
                pageArrowBtn[0].gameObject.SetActive( false);
                // Both are hidden while the scroll moves, as in the end cases.
                pageArrowBtn[1].gameObject.SetActive( false);
            }
        }
    }

    //===============================================
    /// <summary>
    /// ▼ 情報セット
    /// </summary>
    //===============================================
    private void DataSetting()
    {
        // Selection is saved as the area shown on start, before the frame is placed on that button.
        GameSaveData.SetSelectArea( befAreaNo == SingletonCustom<StageListManager>.Instance.GetStageNum() ? -1 : befAreaNo, GameSaveData.MainGameMode.MAX);

        // Parenting the frame under the button lets it scroll with the row; zeroing local position
        // and scale afterwards centres it and removes any offset left from the previous parent.
        selectFrameAnchor.parent = selectBtnList[befAreaNo].Button().transform;
        selectFrameAnchor.transform.SetLocalPosition( 0.0f, 0.0f, 0.0f);
        selectFrameAnchor.transform.SetLocalScale( 1.0f, 1.0f, 1.0f);
    }

    //===============================================
    /// <summary>
    /// ▼ 該当エリアの所属ページを指定
    /// </summary>
    //===============================================
    private int GetPageNoOfArea( int _areaNo)
    {
        return _areaNo / AREA_NUM_1PAGE;
    }

    //===============================================
    /// <summary>
    /// ▼ エリアボタンクリック
    /// </summary>
    //===============================================
    public void ClickAreaBtn( int _areaNo, bool _start)
    {
        //　クリック可能じゃない
        if( !clickFlg)
        {
            return;
        }

        //　現在のシーンじゃない
        if( !IsActive())
        {
            return;
        }

        //　スクロール中
        if( scrollManager.IsScrollMove())
        {
            // Selection is refused while the list is still moving, so the frame is never
            // reparented in the middle of a scroll.
            return;
        }

        // Example with 10 stages: area 10 saves -1, area 4 saves 4, and any area above 10 is
        // clamped to 9 by the Min below.
        if( _areaNo == SingletonCustom<StageListManager>.Instance.GetStageNum())
        {
            GameSaveData.SetSelectArea( -1, GameSaveData.MainGameMode.MAX);
        }
        else
        {
            GameSaveData.SetSelectArea( Mathf.Min( _areaNo, SingletonCustom<StageListManager>.Instance.GetStageNum() - 1), GameSaveData.MainGameMode.MAX);
        }

        // 選択エリアのフレームセット
        selectFrameAnchor.parent = selectBtnList[_areaNo].Button().transform;
        selectFrameAnchor.transform.SetLocalPosition( 0.0f, 0.0f, 0.0f);
        selectFrameAnchor.transform.SetLocalScale( 1.0f, 1.0f, 1.0f);

        // 開始時以外
        if( !_start)
        {
            // SE再生
            SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON);
        }
    }
    //===============================================
    /// <summary>
    /// ▼ 未解禁エリアボタンクリック
    /// </summary>
    //===============================================
    public void ClickLockBtn( int _no)
    {
        //　クリック可能じゃない
        if( !clickFlg)
        {
            // A locked area only gives sound feedback; nothing is selected or saved.
            return;
        }

        //　現在のシーンじゃない
        if( !IsActive())
        {
            return;
        }

        // SE再生
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    //===============================================
    /// <summary>
    /// ▼ シーンを戻る
    /// </summary>
    //===============================================
    private void ReturnScene()
    {
        // Returning leaves for the school edit select scene with a fade out.
        SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.SCHOOL_EDIT_SELECT, LoadingManager.FADE_TYPE.OUT, false);
    }

    //===============================================
    /// <summary>
    /// ▼ 次に移動するアンカーを取得
    /// </summary>
    /// <param name="isRight">右方向か</param>
    //===============================================
    private int GetNextAnchorNo( bool isRight)
    {
        // 現在のスクロールの割合
        scrollPer = scrollManager.GetNowScrollPer( ScrollManager.SCROLL_DIR.HORIZONTAL, ScrollManager.SCROLL_TYPE.LEFT);

        // The current offset is estimated as scrollPer times the end anchor's x; e.g. with an end
        // anchor at -565.5 and scrollPer 0.5 that gives -282.75, anchors at x 0, -188.5, -377 and
        // -565.5 make a right step pick index 2 (-377), and a left step picks 2 - 1 = 1 (-188.5).
        for( int i = 0; i < anchorsPos.Length; i++)
        {
            // 右ならば
            if( isRight)
            {
                // 今の位置より右にあるアンカーを指定
                if( anchorsPos[i].x < scrollPer * scrollManager.GetEndAnchorLocalPos().x)
                {
                    // The right step takes the first anchor strictly past the current offset, so
                    // an anchor sitting exactly at the offset is skipped.
                    return nowAnchorNo = i;
                }
            }
            else
            {
                // 今の位置より左にあるアンカーを指定
                if( anchorsPos[i].x <= scrollPer * scrollManager.GetEndAnchorLocalPos().x)
                {
                    // At the left end the first anchor already matches, giving -1, which
                    // ClickLeftArrowBtn takes to mean no move.
                    return nowAnchorNo = i - 1;
                }
            }
        }

        // When no anchor matches, nowAnchorNo keeps its previous value, and the arrow handlers
        // move to that anchor.
        return 0;
    }

    //===============================================
    /// <summary>
    /// ▼ ページ移動 左ボタンクリック
    /// </summary>
    //===============================================
    public void ClickLeftArrowBtn()
    {
        //　クリック可能じゃない
        if( !clickFlg)
        {
            return;
        }

        //　現在のシーンじゃない
        if( !IsActive())
        {
            return;
        }

        // 左側のアンカー番号取得
        GetNextAnchorNo( false); // 左側

        // 移動先にアンカーが存在したら
        if( nowAnchorNo > -1)
        {
            //　移動
            scrollManager.MovePos(anchorsPos[nowAnchorNo]);
        }

        // SE再生
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    //===============================================
    /// <summary>
    /// ▼ ページ移動 右ボタンクリック
    /// </summary>
    //===============================================
    public void ClickRightArrowBtn()
    {
        //　クリック可能じゃない
        if( !clickFlg)
        {
            return;
        }

        //　現在のシーンじゃない
        if( !IsActive())
        {
            return;
        }

        // 右側のアンカー番号取得
        GetNextAnchorNo( true); // 右側

        // 移動先にアンカーが存在したら
        if( nowAnchorNo < anchorsPos.Length)
        {
            //　移動
            scrollManager.MovePos( anchorsPos[nowAnchorNo]);
        }

        // SE再生
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    //===============================================
    /// <summary>
    /// ▼ 決定ボタンクリック
    /// </summary>
    //===============================================
    public void ClickDecisionBtn()
    {
        //　クリック可能じゃない
        if( !clickFlg)
        {
            return;
        }

        //　現在のシーンじゃない
        if( !IsActive())
        {
            return;
        }

        // Shows native ad 0, then starts loading with StartCallBack, which changes the scene when
        // the load is done.
        AdManager.Instance.ShowNativeAd( 0, true);

        AdManager.Instance.NativeLoadStart( StartCallBack);

        // SE再生
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON);

        // Blocking further clicks stops a second decision or a return while the ad load is
        // pending.
        clickFlg = false;
    }

    //===============================================
    /// <summary>
    /// ▼ 戻るボタンクリック
    /// </summary>
    //===============================================
    public void ClickReturnBtn()
    {
        //　クリック可能じゃない
        if( !clickFlg)
        {
            return;
        }

        //　現在のシーンじゃない
        if( !IsActive())
        {
            return;
        }

        // The scene change starts before the sound is played for the same click.
        ReturnScene();

        // SE再生
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    //===============================================
    /// <summary>
    /// ▼ スタートのコールバック
    /// </summary>
    //===============================================
    private void StartCallBack()
    {
        // The loading text is hidden before the fade to the main game starts.
        SingletonCustom<SceneManager>.Instance.HideLoadingText();

        SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT);
    }
}
