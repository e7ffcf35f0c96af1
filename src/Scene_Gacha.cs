/*
 * Runs the capsule-draw screen as a chain of states: after the entrance the player pays points for
 * one or five draws, the prizes are rolled at once, and five swimmers dive and race before the
 * capsules open to show what was won. For a single draw the player picks a swimmer, who is given
 * rank 1; for a five-draw all swimmers dive together and each capsule is opened in turn. Each
 * state is an Init/update method pair passed to SetState, and most transitions are made by
 * coroutines that wait on timers, on every swimmer finishing its get-set pose, or on the current
 * state. The drawn prizes, the rare flags per capsule, the chosen swimmer and the capsule being
 * opened are fields shared by these states and read by the result display through the public
 * getters. ResetScene must run before any draw, because it builds the swimmers and the name table
 * that the later steps index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Scene_Gacha : StateBaseClass
{
    #region enum
    /// <summary>
    /// Kind of prize a draw gives; DecisionGachaItem only ever picks ITEM or UNIFORM, so FORMATION
    /// and MAX are never assigned in this class.
    /// </summary>
    public enum GetItemType
    {
        ITEM,
        UNIFORM,
        FORMATION,
        MAX
    }
    #endregion

    #region class
    /// <summary>
    /// One prize of a five-draw, kept per capsule slot so each capsule can report its own type,
    /// number and rare flag after all five rolls are done.
    /// </summary>
    public class GachaItem {
        public GetItemType itemType;
        public int itemNo;
        public bool isRare;

        public GachaItem(GetItemType _itemType, int _itemNo, bool _isRare) {
            itemType = _itemType;
            itemNo = _itemNo;
            isRare = _isRare;
        }
    }
    #endregion

    /* プライベート変数 */
    #region SerializeField
    [SerializeField, Header("リザルト")]
    private GachaResult result;
    [SerializeField, Header("カプセルオブジェクト")]
    private GachaCapsule[] capsuleObj = new GachaCapsule[5];
    #endregion

    #region private
    //ガチャで取得する対象の要素
    private GetItemType getItemType = GetItemType.ITEM;
    /// <summary>
    /// Filled slot by slot in Start5TimeGacha and read only through the five-draw getters; its
    /// entries are null until the first five-draw fills them.
    /// </summary>
    private GachaItem[] getItemFive = new GachaItem[FIVE];

    //取得したキャラの学校名とキャラNo
    private int[,] charaNameTable = new int[5, 2];

    //レア抽選中かどうか
    private bool isRareDecision = false;
    /// <summary>
    /// Rare flag per capsule index, read by StateCapsuleExpandInit when that capsule opens; a
    /// single draw copies its one flag into every slot because the chosen capsule is not known at
    /// draw time.
    /// </summary>
    private bool[] isRareDecisionList = new bool[FIVE] { false, false, false, false, false };
    /// <summary>
    /// True while a five-draw runs; it selects the camera path, the swim speed formula, the ranking
    /// and the result display throughout.
    /// </summary>
    private bool isFive;
    //ゴールしたかどうか
    private List<bool> isFinishedSwim = new List<bool> { false, false, false, false, false };
    #endregion

    /* パブリック変数 */
    public int getItemNo;
    /// <summary>
    /// Uniform number from the latest uniform draw, already added to the save data by
    /// SelectGetUniformData.
    /// </summary>
    public int getUniformNo;
    public int getFormationNo;
    /// <summary>
    /// Item number of the capsule being opened now in a five-draw; fiveCapsuleNo must be 0..4 when
    /// this is read.
    /// </summary>
    public int get5ItemNo
    {
        get
        {
            return getItemFive[fiveCapsuleNo].itemNo;
        }
    }
    public int Get5ItemNo(int _no) => getItemFive[_no].itemNo;

    public int getFiveCapsuleNo
    {
        get
        {
            return fiveCapsuleNo;
        }
    }
    public const int FIVE = 5;
    /// <summary>
    /// Cost in points of one draw; five draws cost PLAY_POINT_FIVE, 2200 instead of 5 × 500 = 2500.
    /// </summary>
    public const int PLAY_POINT = 500;
    public const int PLAY_POINT_FIVE = 2200;
    /// <summary>
    /// When true, both draw paths skip the point check and the deduction.
    /// </summary>
    public bool PLAY_FREE = false;

    //ガチャで取得する対象のレアリティ
    private GameDataParams.Rarity rarity;

    /* プライベート変数（シリアライズ）*/
    [SerializeField, Header("カメラルート")]
    private Transform stageCameraRoot;
    [SerializeField, Header("カメラ")]
    private Camera stageCamera;
    #region プライベート変数
    //スタート
    private float[] CameraMoveTime = new float[] {0.5f,  2.5f};
    /// <summary>
    /// Slide time for the buttons and logo; the black fade tweens use half of it, 1 s.
    /// </summary>
    private float FADE_TIME = 2.0f;

    /// <summary>
    /// The five swimmers, rebuilt by ResetScene; index i matches charaAnchor i, name text i, row i
    /// of charaNameTable and, for the chosen swimmer, capsule i.
    /// </summary>
    private GachaCharacter[] swimCharaObj;
    [SerializeField, Header("全ての着水エフェクトを集めたアンカー")]
    private Transform allDiveEffectAnchor;

    /* プライベート変数（シリアライズ）*/
    [SerializeField, Header("開始後のカメラ移動アンカー")]
    private Transform[] cameraMoveStartAnchor = new Transform[2];
    [SerializeField, Header("5連開始後のカメラ移動アンカー")]
    private Transform[] cameraMoveFiveStartAnchor = new Transform[2];

    [SerializeField, Header("所持ポイント")]
    private HavePointDisplay havePointDisplay;

    //下のボタン群アンカー
    [SerializeField, Header("下のボタン群アンカー")]
    private GameObject[] underButtonAcnhor;
    //スキップボタン
    [SerializeField, Header("スキップボタン")]
    private GameObject skipButton;
    #endregion

    /// <summary>
    /// Capsule being opened in a five-draw; it doubles as the loop counter of the opening
    /// coroutines, and the item getters and StateCapsuleExpandInit read it.
    /// </summary>
    private int fiveCapsuleNo;

    /// <summary>
    /// Callbacks kept by OpenNotEnoughPointDialog and GetPoint so the dialog buttons, which take no
    /// arguments, can pass them on later.
    /// </summary>
    AdManager.CompleteVideoAdCallBack completeVideoAd;
    System.Action updateHavePoint;

    [SerializeField, Header("ポイント獲得ボタン")]
    private tk2dButtonController getPointBtn;
    private float getPointBtnUpdateTime = 0.0f;

    /// <summary>
    /// Swimmer the player picked in a single draw; it fixes that swimmer's rank, which capsule is
    /// pocketed and the camera target.
    /// </summary>
    private int selectCharaNo;
    [SerializeField, Header("選手名テキスト")]
    private TMPro.TextMeshPro[] targetCharaNameText;
    [SerializeField, Header("キャラアンカー")]
    private GameObject[] charaAnchor;
    [SerializeField, Header("キャラ選択ボタン")]
    private GameObject[] charaSelectBtn;
    [SerializeField, Header("キャラを選択できなくするボタン")]
    private GameObject dontSelectCharaBtn;
    [SerializeField, Header("キャラ選択説明")]
    private GameObject charaSelectDesc;
    /// <summary>
    /// Latch so only the first click on a swimmer is taken.
    /// </summary>
    private bool isClickChara;

    /// <summary>
    /// Static, so a value set through RetryNo before this scene opens is seen by the new instance;
    /// 1 or FIVE starts that draw at the end of ResetScene, and the value is then cleared.
    /// </summary>
    private static int retryNo = 0;

    const float CAMERA_ZOOM_TIME = 1.0f;

    /// <summary>
    /// Amplitude in world units of the title logo's bobbing while waiting for input.
    /// </summary>
    const float TITLE_MOVEMENT_AMOUNT = 10.0f;
    private Vector3 titleBasePos;
    /// <summary>
    /// Phase of the bobbing sine, advanced at 2 per second.
    /// </summary>
    private float movementFrameCount;
    [SerializeField, Header("タイトルロゴ")]
    private GameObject titleLogo;
    #region properties
    public static int RetryNo
    {
        set
        {
            retryNo = value;
        }
    }
    #endregion

    [SerializeField, Header("カメラ移動アンカー")]
    private Transform[] cameraMoveAnchor;
    [SerializeField, Header("フェード")]
    private tk2dSpriteController startFade;

    /* レアパート */
    [SerializeField, Header("レアカットイン")]
    private GameObject rareCutin;
    [SerializeField, Header("レアカットインのマスク")]
    private GameObject[] rareCutinMask;
    /// <summary>
    /// Resting local Y of the two cut-in masks, saved by RareCutinInit before they are parked at
    /// ±240, and used as the open position during the rare cut-in.
    /// </summary>
    private float[] cutinMaskMovePosY = new float[2];
    /// <summary>
    /// Cut-in character model, created on first use by ChangeCharaMaterial and reused after that.
    /// </summary>
    private CharaUniform charaUniform;
    [SerializeField, Header("カットイン用キャラアンカー")]
    private Transform cutInCharaAnchor;
    /// <summary>
    /// Start position of the cut-in anchor, recorded in Start and restored before each cut-in
    /// because the cut-in tweens leave it at local X -800.
    /// </summary>
    Vector3 cutinCharaStartPos;

    /// <summary>
    /// When on, each five-draw slot is flagged rare and the cut-in is forced for both kinds of
    /// draw.
    /// </summary>
    [SerializeField, Header("レア演出確定デバッグ")]
    private bool forceRareEffectDebug = false;


    #region method
    /// <summary>
	/// 初回実行
	/// </summary>
	public override void Resume()
    {
        // Registers LayerEnd as the close callback of the current layer; IsActive compares against
        // it to tell whether this scene's layer is the current one.
        OpenLayer();

        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM);

        // Starts the draw-screen track only when it is not already playing, so re-entering keeps
        // it going instead of restarting it.
        if (!SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.GACHA))
        {
            SingletonCustom<AudioManager>.Instance.BgmStop();
            SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.GACHA);
        }

        havePointDisplay.UpdateDisplay();

        // When the previous scene was also the capsule scene, the entrance voice is skipped and
        // input is accepted at once, unless ResetScene below starts a retry's draw.
        if (!SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.GACHA))
        {
            SetState(StateAppearGachaInit, StateAppearGacha);
        }
        else
        {
            SetState(StatePushWaitInit, StatePushWait);
        }

        ResetScene();
    }

    /// <summary>
    /// Layer close callback; closing the layer leaves the scene only under the same PushWait rule
    /// as the return button.
    /// </summary>
    private void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
        ReturnScene();
    }

    private void OpenLayer()
    {
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
    }
    /// <summary>
    /// Delegate equality compares target and method, so this is true only when this instance's
    /// LayerEnd is the close callback now on top.
    /// </summary>
    public bool IsActive()
    {
        return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
    }
    /// <summary>
    /// Goes back to the title only while waiting for input; during a draw the request is ignored.
    /// </summary>
    private void ReturnScene()
    {
        if (IsState(StatePushWait))
        {
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT, false);
        }
    }
    #region unity method
    // Use this for initialization
    void Start()
    {
        getPointBtn.TextureName = "btn_pointget";

        // Saved before any tween moves the anchor, so every cut-in starts from the same place.
        cutinCharaStartPos = cutInCharaAnchor.position;
    }
    // Update is called once per frame
    void Update()
    {
        base.Update();
    }
    /// <summary>
    /// 制御
    /// </summary>
    public override void UpdateMethod()
    {
        base.UpdateMethod();

        // Keeps each name/selection anchor over its swimmer: the swimmer's world position goes to
        // screen space through the stage camera and back into world space through the main camera,
        // then is raised 225 units. charaAnchor needs at least as many entries as there are
        // swimmers.
        for (int i = 0; i < swimCharaObj.Length; i++)
        {
            CalcManager.mCalcVector3 = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera().ScreenToWorldPoint(stageCamera.WorldToScreenPoint(swimCharaObj[i].transform.position));
            charaAnchor[i].transform.SetPosition(CalcManager.mCalcVector3.x, CalcManager.mCalcVector3.y + 225.0f, charaAnchor[i].transform.position.z);
        }

        for (int i = 0; i < swimCharaObj.Length; i++)
        {
            swimCharaObj[i].UpdateMethod();
        }

        // While waiting for input the logo bobs around titleBasePos at y = base + sin(2t) × 10,
        // one cycle every π seconds.
        if (IsState(StatePushWait))
        {
            movementFrameCount += Time.deltaTime * 2.0f;
            Vector3 movement = titleBasePos;
            movement.y += Mathf.Sin(movementFrameCount) * TITLE_MOVEMENT_AMOUNT;
            titleLogo.transform.position = movement;
        }
    }
    #endregion

    /// <summary>
    /// リセット
    /// </summary>
    void ResetScene()
    {
        GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.GACHA);

        // Bobbing center for UpdateMethod, taken here before StateCharaMoveInit slides the logo
        // away.
        titleBasePos = titleLogo.transform.position;

        //戻るボタン表示
        for (int i = 0; i < underButtonAcnhor.Length; i++)
        {
            // Puts the bottom buttons back at local Y 0, undoing the slide to -850 in
            // StateCharaMoveInit.
            underButtonAcnhor[i].transform.SetLocalPositionY(0.0f);
        }
        skipButton.SetActive(false);

        //レアカットインの位置を初期化
        RareCutinInit();

        //キャラリスト再構成
        {
            // Marks every row as not yet rolled before the reroll loop fills them.
            for (int i = 0; i < charaNameTable.GetLength(0); i++)
            {
                charaNameTable[i, 0] = -1;
                charaNameTable[i, 1] = -1;
            }

            // A row is rerolled until CheckCharaAlreadySelected accepts it, so roopCnt advances
            // only on a unique pick. Schools and characters are 0..3, so rows 0–3 take the four
            // schools once each and row 4 may reuse a school but not a pair; with 16 pairs for 5
            // rows, free pairs always remain.
            int roopCnt = 0;
            while (roopCnt < charaNameTable.GetLength(0))
            {
                //キャラリストに登録
                charaNameTable[roopCnt, 0] = UnityEngine.Random.Range(0, 4);
                charaNameTable[roopCnt, 1] = UnityEngine.Random.Range(0, 4);
                //ダブっていないか確認
                if (CheckCharaAlreadySelected(roopCnt, charaNameTable[roopCnt, 0], charaNameTable[roopCnt, 1])) continue;

                roopCnt++;
            }
        }

        //キャラオブジェクトの作成

        swimCharaObj = new GachaCharacter[5];
        for (int i = 0; i < swimCharaObj.Length; i++)
        {
            // A fresh swimmer from the GachaCharacter resource on each reset, placed on jump stand
            // i and dressed in the uniform of its row's school; the name text shows that row's
            // character.
            GameObject charaObj = Instantiate(Resources.Load("GachaCharacter")) as GameObject;

            swimCharaObj[i] = charaObj.GetComponent<GachaCharacter>();
            swimCharaObj[i].transform.parent = CAC.FM.GetRootAnchor(0).transform;

            swimCharaObj[i].transform.position = CAC.FM.GetJumpStandPos(0, i);
            swimCharaObj[i].Init();

            swimCharaObj[i].SetDiveEffect(allDiveEffectAnchor, i);
            swimCharaObj[i].GetComponent<CharaUniform>().SetUniform(SchoolData.GetUniformNo(charaNameTable[i, 0], SchoolData.DataType.OWN), SchoolData.GetGenderType(charaNameTable[i, 0], SchoolData.DataType.OWN) == SchoolData.GenderType.FEMALE);

            targetCharaNameText[i].text = SchoolData.GetCharacterName(charaNameTable[i, 0], charaNameTable[i, 1], SchoolData.DataType.OWN);
        }

        // Only 1 and FIVE start a draw; any other nonzero value is just cleared.
        if (retryNo != 0)
        {
            if (retryNo == 1)
            {
                Start1TimeGacha();
            }
            else if (retryNo == FIVE)
            {
                Start5TimeGacha();
            }
            retryNo = 0;
        }
    }

    /// <summary>
    /// True if row _index clashes with an earlier row: rows 0–3 must each have a different school,
    /// and every row must differ from the earlier ones in its school and character pair. Example:
    /// rows 0..3 hold schools 2,0,3,1; row 4 rolls (0, c) and is refused only if row 1 already
    /// holds character c.
    /// </summary>
    bool CheckCharaAlreadySelected(int _index, int _teamNo, int _charaNo)
    {
        for (int i = 0; i < _index; i++)
        {
            if (_index < 4 && charaNameTable[i, 0] == charaNameTable[_index, 0])
            {
                return true;
            }

            if (charaNameTable[i, 0] == _teamNo && charaNameTable[i, 1] == _charaNo)
            {
                return true;
            }
        }
        return false;
    }
    #region 入場
    public void StateAppearGachaInit()
    {
        StartCoroutine(_AppearGacha());
    }
    public void StateAppearGacha()
    {

    }

    /// <summary>
    /// Entrance: after 1 s the title call voice plays and the screen starts waiting for input.
    /// </summary>
    IEnumerator _AppearGacha()
    {
        yield return new WaitForSeconds(1.0f);

        SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.GACHA_TITLE_CALL);

        SetState(StatePushWaitInit, StatePushWait);
    }
    #endregion

    #region プッシュ待機
    public void StatePushWaitInit()
    {
    }
    public void StatePushWait()
    {
    }
    #endregion

    /// <summary>
    /// 画面キャプチャダイアログを閉じる
    /// </summary>
    public void CloseScreenShotDialog()
    {
        SetPauseFlg(PAUSE_LEVEL.NONE);
    }

    /// <summary>
    /// アイテムガチャのデータ確定
    /// </summary>
    public void SelectGetItemData()
    {
        // Rolls the rarity first, then picks uniformly among items of that rarity that are not in
        // ITEM_REWORD_UNLOCK_DESC. At least one such item must exist, because Random.Range(0, 0)
        // returns 0 and indexing an empty list throws.
        int rarity_random = UnityEngine.Random.Range(0, 100);
        DecideItemRarity(rarity_random);

        List<int> rarityCreator_item = new List<int>();

        for(int i = 0; i < SingletonCustom<ItemListManager>.Instance.GetNum(); i++)
        {
            //存在しないデータは除外
            if (SingletonCustom<ItemListManager>.Instance.GetData(i).rarity == rarity)
            {
                //特定条件でしか出ないものは除外
                if (GameDataParams.ITEM_REWORD_UNLOCK_DESC.ContainsKey(i))
                {
                    continue;
                }
                rarityCreator_item.Add(i);
            }
        }

        getItemNo = rarityCreator_item[UnityEngine.Random.Range(0, rarityCreator_item.Count)];
        // Added to the save data at draw time, so the prize is kept even if the animation is
        // skipped.
        GameSaveData.AddItemHaveNum(getItemNo);
    }

    /// <summary>
    /// レア抽選
    /// </summary>
    /// <param name="rarity"></param>
    void DecideItemRarity(int rarity_random)
    {
        // Random.Range(0, 100) gives 0..99, so values 0..10 (11 %) force a super rare and set the
        // rare flag for the cut-in. Otherwise a second roll gives super rare 10 %, rare 20 % and
        // normal 70 % without touching the flag; overall super rare is 11 % + 89 % × 10 % ≈ 19.9
        // %.
        if (rarity_random <= 10)
        {
            isRareDecision = true;
            rarity = GameDataParams.Rarity.SUPER_RARE;
        }
        else
        {
            rarity_random = UnityEngine.Random.Range(0, 100);
            if (rarity_random < 10)
            {
                rarity = GameDataParams.Rarity.SUPER_RARE;
            }
            else if (rarity_random < 30)
            {
                rarity = GameDataParams.Rarity.RARE;
            }
            else
            {
                rarity = GameDataParams.Rarity.NORMAL;
            }
        }
        Debug.Log("rarity = " + rarity);
    }

    /// <summary>
    /// ユニフォームガチャのデータ確定
    /// </summary>
    public void SelectGetUniformData()
    {
        //約30%の確率でレア抽選
        if (UnityEngine.Random.Range(0, 100) <= 30)
        {
            // Values 0..30 of 0..99 make this 31 %; uniforms have no rarity of their own, so only
            // this flag is set and rarity keeps its value from the last item draw.
            isRareDecision = true;
        }

        List<int> uniformCreator = new List<int>();

        // Indices 0–3 and any uniform listed in the four unlock tables are left out and the rest
        // are equally likely; the list must not end up empty.
        for (int i = 0; i < SingletonCustom<UniformListManager>.Instance.GetNum(); i++)
        {
            //初期ユニフォーム4つを除く
            if (i < 4) continue;

            //プレゼントゲットユニフォーム以外だったら追加
            //リストで指定
            if (!GameDataParams.UNIFORM_UNLOCK_DESC.ContainsKey(i)            &&
                !GameDataParams.UNIFORM_1VS1_UNLOCK_DESC.ContainsKey(i)       &&
                !GameDataParams.UNIFORM_TOURNAMENT_UNLOCK_DESC.ContainsKey(i) &&
                !GameDataParams.UNIFORM_UNLOCK_PRESENT_LIST.ContainsKey(i))
            {
                uniformCreator.Add(i);
            }
        }

        getUniformNo = uniformCreator[UnityEngine.Random.Range(0, uniformCreator.Count)];
        GameSaveData.AddUniformHaveNum(getUniformNo);

        // Sets the Y of capsule 0's move anchor 1 to the uniform display anchor of the result; for
        // a five-draw, StateCapsuleExpandInit uses the formation object's parent instead.
        capsuleObj[0].GetMoveAnchor(1).SetPositionY(result.GetUniformObjAnchor().position.y);
    }

    /// <summary>
    /// 取得した対象の判定
    /// </summary>
    /// <param name="_type"></param>
    /// <returns></returns>
    public bool CheckGetItemType(GetItemType _type)
    {
        if(getItemType == _type)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 取得した対象を返す
    /// </summary>
    /// <returns></returns>
    public GetItemType GetGetItemType()
    {
        return getItemType;
    }

    /// <summary>
    /// 五連取得した対象の判定
    /// </summary>
    /// <param name="_type"></param>
    /// <returns></returns>
    public bool CheckGet5ItemType(GetItemType _type)
    {
        // Reads the slot of the capsule being opened now; the overloads below take the slot
        // explicitly.
        if (getItemFive[fiveCapsuleNo].itemType == _type)
        {
            return true;
        }
        return false;
    }
    public bool CheckGet5ItemType(GetItemType _type, int _no)
    {
        if (getItemFive[_no].itemType == _type)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 取得した対象を返す
    /// </summary>
    /// <returns></returns>
    public GetItemType GetGet5ItemType()
    {
        return getItemFive[fiveCapsuleNo].itemType;
    }
    public GetItemType GetGet5ItemType(int _no)
    {
        return getItemFive[_no].itemType;
    }
    /// <summary>
    /// ガチャタイプ1でキャラを選んだ時の処理
    /// </summary>
    /// <param name="_no"></param>
    public void ClickCharaBtn(int _no)
    {
        // A layer mismatch is only logged; the state and latch checks below decide whether the
        // click counts.
        if (!IsActive())
        {
            Debug.Log("レイヤー違い");
        }

        if (!IsState(StateSelectCharaWait)) return;
        if (isClickChara) return;
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        /* ボタン消去 */
        dontSelectCharaBtn.SetActive(true);
        // Set before the fades start, so repeated taps during the 0.5 s fade do nothing.
        isClickChara = true;

        Debug.Log("ClickCharaBtn : " + _no);

        /* 選択したキャラNoを入れる */
        selectCharaNo = _no;

        /* エフェクト広げ */
        /* 泳ぐ */
        Color HideColor = ColorPalet.white;
        // White at zero alpha; ColorTo tweens the description and the name anchors toward it over
        // 0.5 s to hide them.
        HideColor.a = 0.0f;

        iTween.ColorTo(charaSelectDesc, iTween.Hash(
            iTween.PARAM_LIST.COLOR, HideColor,
            iTween.PARAM_LIST.TIME, 0.5f
            ));

        for (int i = 0; i < charaAnchor.Length; i++)
        {
            iTween.ColorTo(charaAnchor[i], iTween.Hash(
                iTween.PARAM_LIST.COLOR, HideColor,
                iTween.PARAM_LIST.TIME, 0.5f
                ));
        }

        // Starts the race for the chosen swimmer; the prize itself was already rolled in
        // Start1TimeGacha.
        StartCoroutine(MoveCameraAndStartSwim());
    }
    /// <summary>
    /// ガチャタイプ1
    /// </summary>
    public void ClickGacha1Btn()
    {
        if (!IsActive())
        {
            Debug.Log("レイヤー違い");
        }
        if (!IsBtnActive())return;
        if (!IsState(StatePushWait)) return;
        // The draw happens before the button sound; if points are short, a dialog opens instead
        // and the state stays PushWait.
        Start1TimeGacha();
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }
    private void Start1TimeGacha()
    {
        // Affordable when the held points are at least 500: 500 held is enough, 499 opens the
        // shortage dialog.
        if (PLAY_POINT <= GameSaveData.GetHavePoint() || PLAY_FREE)
        {
            if(!PLAY_FREE) GameSaveData.ReduceHavePoint(PLAY_POINT);
            isFive = false;

            //カプセル開封までに選ばれたキャラは？
            //取得内容（アイテム、ユニフォーム、文房具）とアイテムNoを設定し、演出を開始する
            //Reset
            DecisionGachaItem();
            iTween.Stop(titleLogo);
            //SelectCharaがカプセル開封ボタンを押して演出が始まる
            for(int i = 0; i < isRareDecisionList.Length; i++) isRareDecisionList[i] = isRareDecision;

            havePointDisplay.UpdateDisplay();
            SetState(StateCharaMoveInit, StateCharaMove);
        }
        else
        {
            OpenNotEnoughPointDialog(CompleteVideoAd, UpdateHavePoint);
        }
    }
    /// <summary>
    /// 5連ガチャ
    /// </summary>
    public void ClickGacha5Btn()
    {
        if (!IsActive())
        {
            Debug.Log("レイヤー違い");
        }
        if (!IsBtnActive()) return;
        if (!IsState(StatePushWait)) return;
        Start5TimeGacha();
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }
    private void Start5TimeGacha()
    {
        // Same check as a single draw, with 2200 points.
        if (PLAY_POINT_FIVE <= GameSaveData.GetHavePoint() || PLAY_FREE)
        {
            if (!PLAY_FREE) GameSaveData.ReduceHavePoint(PLAY_POINT_FIVE);
            isFive = true;

            //カプセル開封までに選ばれたキャラは？
            //取得内容（アイテム、ユニフォーム、文房具）とアイテムNoを設定し、演出を開始する
            //Reset
            bool isRare = false;
            iTween.Stop(titleLogo);
            // Each of the five slots is rolled on its own; the flag is cleared first because the
            // item and uniform draws only ever set it to true.
            for (int i = 0; i < FIVE; i++)
            {
                isRareDecision = false;
                DecisionGachaItem();
                if(forceRareEffectDebug == true)
                {
                    isRareDecision = true;
                }
                isRareDecisionList[i] = isRareDecision;
                if (isRareDecision) isRare = true;
                // DecisionGachaItem yields only ITEM or UNIFORM, so one of these two cases always
                // fills the slot.
                switch (getItemType)
                {
                    case GetItemType.ITEM:
                        getItemFive[i] = new GachaItem(getItemType, getItemNo, isRareDecision);
                        break;
                    case GetItemType.UNIFORM:
                        getItemFive[i] = new GachaItem(getItemType, getUniformNo, isRareDecision);
                        break;
                    default:
                        break;
                }
            }
            // The cut-in flag for the whole five-draw is set when any slot is rare.
            isRareDecision = isRare;

            // Unless forced, a rare five-draw keeps its cut-in only on a roll of 0..25 of 0..99,
            // 26 %; the per-capsule flags are unchanged. Example: slot 3 rare and a roll of 40
            // gives no cut-in, but capsule 3 still opens as rare.
            if ((!forceRareEffectDebug) && isFive && isRareDecision && UnityEngine.Random.Range(0, 100) > 25)
            {
                isRareDecision = false;
            }

            //SelectCharaがカプセル開封ボタンを押して演出が始まる
            havePointDisplay.UpdateDisplay();
            SetState(StateCharaMoveInit, StateCharaMove);
        }
        else
        {
            OpenNotEnoughPointDialog(CompleteVideoAd, UpdateHavePoint);
        }
    }

    /// <summary>
    /// Called by name when the fade to black from ClickSkipBtn ends. Stopping every coroutine
    /// cancels the camera, dive and cut-in sequences midway before the skip state places everything
    /// at the end, while the screen fades back in over 1 s.
    /// </summary>
    void FadeOut()
    {
        StopAllCoroutines();

        SetState(StateSkipInit, StateSkip);

        iTween.ColorTo(startFade.gameObject, iTween.Hash(
            iTween.PARAM_LIST.COLOR, new Color(0.0f, 0.0f, 0.0f, 0.0f),
            iTween.PARAM_LIST.TIME, FADE_TIME * 0.5f
            ));
    }

    /// <summary>
    /// Jumps the race to its end: the chosen capsule is marked pocketed, every swimmer is placed at
    /// the far wall at local Y -1.66 without gravity and stopped, and the camera snaps to its last
    /// anchor. Goal actions then play, and a five-draw opens its capsules with the same timing as
    /// ShowFiveCapsules.
    /// </summary>
    IEnumerator SkippingGacha()
    {
        StopCoroutine(_RareGachaProduction(isFive));

        rareCutin.SetActive(false);

        capsuleObj[selectCharaNo].SetIsPocketIn(true);
        for (int i = 0; i < swimCharaObj.Length; i++)
        {
            Vector3 pos = swimCharaObj[i].transform.position;
            pos.z = CAC.FM.GetFieldData().backRight.position.z - swimCharaObj[i].GetCharaHeight();
            swimCharaObj[i].transform.position = pos;
            swimCharaObj[i].transform.SetLocalPositionY(-1.66f);
            swimCharaObj[i].Rigid.useGravity = false;
            swimCharaObj[i].StateStop();
        }

        //カメラ移動
        iTween.Stop(stageCameraRoot.gameObject);
        if (isFive)
        {
            stageCameraRoot.transform.position = cameraMoveFiveStartAnchor[1].position;
            stageCamera.transform.SetLocalEulerAnglesX(cameraMoveFiveStartAnchor[1].rotation.eulerAngles.x);
            StopCoroutine(FiveMoveCameraAndStartSwim());
        }
        else
        {
            // Single draw: x is the chosen swimmer's zoom center and y, z come from the final
            // anchor, which is where the 9 s move in MoveCameraAndStartSwim would end.
            Vector3 pos = cameraMoveStartAnchor[0].localPosition;
            pos.x = CalcCameraCenterXAtZoom();
            pos.y = cameraMoveStartAnchor[1].localPosition.y;
            pos.z = cameraMoveStartAnchor[1].localPosition.z;
            stageCameraRoot.transform.localPosition = pos;
            stageCamera.transform.SetLocalEulerAnglesX(cameraMoveStartAnchor[1].rotation.eulerAngles.x);
            StopCoroutine(MoveCameraAndStartSwim());
        }

        //順位に変換
        int[] charaRankTable = { 1, 2, 3, 4, 5 };
        for (int i = 0; i < charaRankTable.Length; i++)
        {
            if (charaRankTable[i] < charaRankTable[selectCharaNo]) charaRankTable[i]++;
        }
        charaRankTable[selectCharaNo] = 1;

        for (int i = 0; i < swimCharaObj.Length; i++)
        {
            // In a five-draw every swimmer gets rank 1.
            if (isFive)
            {
                swimCharaObj[i].TakeGoalAction(1);
            }
            else
            {
                swimCharaObj[i].TakeGoalAction(charaRankTable[i]);
            }
        }

        if (isFive)
        {
            yield return new WaitForSeconds(1.5f);

            for (fiveCapsuleNo = 0; fiveCapsuleNo < FIVE; fiveCapsuleNo++)
            {
                SetState(StateCapsuleExpandInit, StateCapsuleExpand, 0.5f);
                yield return new WaitForSeconds(0.6f);
                result.Show5Item(fiveCapsuleNo);
                yield return new WaitForSeconds(1.0f);
            }
        }
        else
        {
            yield return new WaitForSeconds(1.5f);
            SetState(StateCapsuleExpandInit, StateCapsuleExpand, 0.5f);
            yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// Hides the skip button at once, then fades to black over 1 s; iTween calls FadeOut on this
    /// object when that fade ends.
    /// </summary>
    public void ClickSkipBtn()
    {
        skipButton.SetActive(false);
        iTween.ColorTo(startFade.gameObject, iTween.Hash(
            iTween.PARAM_LIST.COLOR, new Color(0.0f, 0.0f, 0.0f, 1.0f),
            iTween.PARAM_LIST.TIME, FADE_TIME * 0.5f,
            iTween.PARAM_LIST.CALL_END_METHOD, "FadeOut",
            iTween.PARAM_LIST.CALL_END_METHOD_TARGET, gameObject
            ));
        SetState(null, 0.0f, false);
    }
    /// <summary>
    /// スキップ初期化
    /// </summary>
    public void StateSkipInit()
    {

    }
    /// <summary>
    /// スキップ中
    /// </summary>
    public void StateSkip()
    {
        SetState(null, 0.0f, false);
        StartCoroutine(SkippingGacha());
    }

    //ガチャアイテム振り分け
    private void DecisionGachaItem()
    {
        //64%でアイテム
        if (UnityEngine.Random.Range(0, 100) < 64)
        {
            // Values 0..63 of 0..99 give an item 64 % of the time, otherwise a uniform, 36 %.
            getItemType = GetItemType.ITEM;
        }
        else
        {
            getItemType = GetItemType.UNIFORM;
        }

        switch (getItemType)
        {
            case GetItemType.ITEM:
                SelectGetItemData();
                break;
            case GetItemType.UNIFORM:
                SelectGetUniformData();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Keeps both callbacks for the button handlers. On Android, yes opens the point-get dialog;
    /// elsewhere yes plays a video ad when one can play, or else the dialog only reports the
    /// shortage with no choice. No has a null callback.
    /// </summary>
    public void OpenNotEnoughPointDialog(AdManager.CompleteVideoAdCallBack _completeVideoAd, System.Action _updateHavePoint)
    {
        completeVideoAd = _completeVideoAd;
        updateHavePoint = _updateHavePoint;

        if (AdManager.Instance.IsAndroid())
        {
            SingletonCustom<DM>.Instance.OpenDialog(new object[] {
                DM.PARAM_LIST.DIALOG_TEXT, "ポイントが足りません" + System.Environment.NewLine + "無料でポイントを" + System.Environment.NewLine + "獲得しますか？",
                DM.PARAM_LIST.BUTTON_TEXT, DM.List(new string[] {"はい", "いいえ" }),
                DM.PARAM_LIST.CALL_BACK , DM.List(new System.Action[] { OnNotEnoughPointDialogYes, null })}
            );
        }
        else
        {
            if (AdManager.Instance.IsCanPlayVideoAds())
            {
                SingletonCustom<DM>.Instance.OpenDialog(new object[] {
                    DM.PARAM_LIST.DIALOG_TEXT, "ポイントが足りません" + System.Environment.NewLine + "動画を見てポイントを" + System.Environment.NewLine + "獲得しますか？",
                    DM.PARAM_LIST.BUTTON_TEXT, DM.List(new string[] {"はい", "いいえ" }),
                    DM.PARAM_LIST.CALL_BACK , DM.List(new System.Action[] { PlayVideoAd, null })}
                );
            }
            else
            {
                SingletonCustom<DM>.Instance.OpenDialog(new object[] {
                    DM.PARAM_LIST.DIALOG_TEXT, "ポイントが足りません"}
                );
            }
        }
    }

    public void OnNotEnoughPointDialogYes()
    {
        GetPoint(completeVideoAd, updateHavePoint);
    }

    /// <summary>
    /// Uses the stored callback, so one of the dialogs must have stored it first.
    /// </summary>
    void PlayVideoAd()
    {
        AdManager.Instance.PlayVideoAds(completeVideoAd);
    }

    /// <summary>
    /// On success adds the video reward and refreshes the shown points; the draw-screen music is
    /// played again in both cases.
    /// </summary>
    void CompleteVideoAd(bool _success)
    {
        if (_success)
        {
            GameSaveData.AddHavePoint(AdManager.POINT_VIDEO_AD);
            havePointDisplay.UpdateDisplay();
            PointGetProduction.Instance.Play(AdManager.POINT_VIDEO_AD, false, null);
            Debug.Log("視聴成功");
        }
        else
        {
            Debug.Log("視聴失敗");
        }
        SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.GACHA);
    }

    public void ClickReturnBtn()
    {
        if (!IsBtnActive()) return;
        ReturnScene();

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }
    public void ClickGetPointBtn()
    {
        if (!IsBtnActive()) return;
        GetPoint(CompleteVideoAd, UpdateHavePoint);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }
    /// <summary>
    /// Stores the callbacks for a later video ad and opens the point-get dialog, handing it
    /// _updateHavePoint.
    /// </summary>
    public void GetPoint(AdManager.CompleteVideoAdCallBack _completeVideoAd, System.Action _updateHavePoint)
    {
        completeVideoAd = _completeVideoAd;
        updateHavePoint = _updateHavePoint;
        PointGetManager.Instance.OpenDialog(_updateHavePoint);
    }
    public void UpdateHavePoint()
    {
        havePointDisplay.UpdateDisplay();
    }
    /// <summary>
    /// Buttons respond only when this scene's layer is current and the state is PushWait.
    /// </summary>
    private bool IsBtnActive()
    {
        return IsActive() && IsState(StatePushWait);
    }
    #region レアパート
    /// <summary>
    /// Rarity of the last item draw; uniform draws leave it unchanged.
    /// </summary>
    public GameDataParams.Rarity GetRarity()
    {
        return rarity;
    }
    //カットインマスクの初期化
    void RareCutinInit()
    {
        // Must run while the masks are still at their authored places, because their current local
        // Y is saved as the open position; ±240 is the closed position the cut-in returns them to.
        rareCutin.SetActive(false);
        cutinMaskMovePosY[0] = rareCutinMask[0].transform.localPosition.y;
        cutinMaskMovePosY[1] = rareCutinMask[1].transform.localPosition.y;
        rareCutinMask[0].transform.SetLocalPositionY(240.0f);
        rareCutinMask[1].transform.SetLocalPositionY(-240.0f);
    }
    //カメラ移動
    public void StateCharaMoveInit()
    {
        //戻るボタン隠す
        for (int i = 0; i < underButtonAcnhor.Length; i++)
        {
            // Slides the bottom buttons and the title logo off screen over 2 s and fades the black
            // cover out over 1 s while the camera starts moving.
            iTween.MoveTo(underButtonAcnhor[i].gameObject, iTween.Hash(
                iTween.PARAM_LIST.Y, -850.0f,
                iTween.PARAM_LIST.IS_LOCAL, true,
                iTween.PARAM_LIST.TIME, FADE_TIME
                ));
        }

        iTween.MoveTo(titleLogo, iTween.Hash(
            iTween.PARAM_LIST.Y, 850.0f,
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.TIME, FADE_TIME
            ));

        iTween.ColorTo(startFade.gameObject, iTween.Hash(
            iTween.PARAM_LIST.COLOR, new Color(0.0f, 0.0f, 0.0f, 0.0f),
            iTween.PARAM_LIST.TIME, FADE_TIME * 0.5f
            ));

        StartCoroutine(_CameraMove());
    }

    IEnumerator _CameraMove()
    {
        // One step per camera anchor, with CameraMoveTime[i] as both tween time and wait, 0.5 s
        // then 2.5 s; CameraMoveTime has two entries, so cameraMoveAnchor must not have more. A
        // five-draw waits the same 3 s without moving.
        for (int i = 0; i < cameraMoveAnchor.Length; i++)
        {
            if (!isFive)
            {
                MoveAndRotateCamera(CameraMoveTime[i], cameraMoveAnchor[i].localPosition, cameraMoveAnchor[i].rotation.eulerAngles.x);
            }
            yield return new WaitForSeconds(CameraMoveTime[i]);
        }
        if (forceRareEffectDebug == true)
        {
            isRareDecision = true;
        }
        // After the move, a five-draw goes straight to the race and a single draw waits for the
        // player to pick a swimmer.
        if (isFive)
        {
            SetState(StateSwimFiveInit, StateSwimFive);
        }
        else
        {
            SetState(StateSelectCharaWaitInit, StateSelectCharaWait);
        }
    }

    /// <summary>
    /// カメラ動かす
    /// </summary>
    /// <param name="time"></param>
    /// <param name="pos"></param>
    /// <param name="rotateX"></param>
    /// <param name="isLocal"></param>
    /// <param name="easeType"></param>
    void MoveAndRotateCamera(float time, Vector3 pos, float rotateX, bool isLocal = true, iTween.EaseType easeType = iTween.EaseType.easeOutQuad)
    {
        // The root moves and the camera child turns with the same time and ease, so both finish
        // together.
        iTween.MoveTo(stageCameraRoot.gameObject, iTween.Hash(
            iTween.PARAM_LIST.TIME, time,
            iTween.PARAM_LIST.POSITION, pos,
            iTween.PARAM_LIST.IS_LOCAL, isLocal,
            iTween.PARAM_LIST.EASE_TYPE, easeType
            ));
        iTween.RotateTo(stageCamera.gameObject, iTween.Hash(
            iTween.PARAM_LIST.TIME, time,
            iTween.PARAM_LIST.X, rotateX,
            iTween.PARAM_LIST.IS_LOCAL, isLocal,
            iTween.PARAM_LIST.EASE_TYPE, easeType
            ));
    }

    public void StateCharaMove()
    {

    }

    public void StateSelectCharaWaitInit()
    {
        // Fades the description and selection buttons in to opaque white over 0.5 s; ClickCharaBtn
        // later hides the description and the name anchors.
        iTween.ColorTo(charaSelectDesc, iTween.Hash(
            iTween.PARAM_LIST.COLOR, Color.white,
            iTween.PARAM_LIST.TIME, 0.5f
            ));

        for (int i = 0; i < charaSelectBtn.Length; i++)
        {
            iTween.ColorTo(charaSelectBtn[i], iTween.Hash(
                iTween.PARAM_LIST.COLOR, Color.white,
                iTween.PARAM_LIST.TIME, 0.5f
                ));
        }
    }
    public void StateSelectCharaWait()
    {

    }

    float CalcCameraCenterXAtZoom()
    {
        // A five-draw centers at 0. For a single draw the target is selectCharaNo - 2, falling
        // back to selectCharaNo when that is 0 or less: 0→0, 1→1, 2→2, 3→1, 4→2; the camera takes
        // that swimmer's local X.
        if (isFive) return 0.0f;
        int rank = selectCharaNo - 2;
        if (rank <= 0) rank = selectCharaNo;
        return swimCharaObj[rank].transform.localPosition.x;
    }

    IEnumerator ZoomCamera(Vector3 zoomLocalPos, float zoomRotX)
    {
        // The move takes 1 s but the wait is 1.5 s, so callers resume 0.5 s after the camera
        // settles.
        MoveAndRotateCamera(CAMERA_ZOOM_TIME, zoomLocalPos, zoomRotX);
        yield return new WaitForSeconds(1.5f);
    }

    IEnumerator MoveCameraAndStartSwim()
    {
        // Skip becomes available from the start of the race sequence.
        skipButton.SetActive(true);

        //遷移

        if (isRareDecision)
        {
            // Rare path: after 0.3 s the cut-in state takes over and sets StateSwim itself when
            // done; otherwise swimming starts after 0.8 s.
            yield return new WaitForSeconds(0.3f);
            SetState(StateRareGachaProductionInit, StateRareGachaProduction);
        }
        else
        {
            yield return new WaitForSeconds(0.8f);
            SetState(StateSwimInit, StateSwim);
        }

        // Waits out the cut-in, which lasts a few seconds, then until every swimmer has finished
        // its get-set pose.
        yield return new WaitWhile(() => IsState(StateSwim) == false);

        yield return new WaitWhile(() => IsAllDoneGetSet() == false);

        Vector3 movePos = cameraMoveStartAnchor[0].localPosition;
        movePos.x = CalcCameraCenterXAtZoom();

        // The cut-in already zoomed in before starting the swim, so the rare path only pauses 1.2
        // s instead of zooming again.
        if (isRareDecision)
        {
            yield return new WaitForSeconds(1.2f);
        }
        else
        {
            yield return StartCoroutine(ZoomCamera(movePos, cameraMoveStartAnchor[0].rotation.eulerAngles.x));
        }

        movePos.y = cameraMoveStartAnchor[1].localPosition.y;
        movePos.z = cameraMoveStartAnchor[1].localPosition.z;
        // Follows the race for 9 s toward the final anchor's height and depth, keeping the zoom's
        // x.
        MoveAndRotateCamera(9.0f, movePos, cameraMoveStartAnchor[1].rotation.eulerAngles.x);
    }

    IEnumerator FiveMoveCameraAndStartSwim()
    {
        skipButton.SetActive(true);

        // The five-draw cut-in runs inline, with no state change and no zoom, before anyone dives.
        if (isRareDecision)
        {
            yield return StartCoroutine(_RareGachaProduction(true));
        }
        else
        {
            yield return new WaitForSeconds(0.8f);
        }

        for (int i = 0; i < swimCharaObj.Length; i++)
        {
            // All five dive with rank 1, so they jump together after the same 0.15 s delay.
            StartCoroutine(DiveChara(i, 1));
        }

        yield return new WaitWhile(() => IsAllDoneGetSet() == false);

        yield return StartCoroutine(ZoomCamera(cameraMoveFiveStartAnchor[0].localPosition, cameraMoveFiveStartAnchor[0].rotation.eulerAngles.x));

        // Then a 7.5 s move to the final five-draw anchor.
        MoveAndRotateCamera(7.5f, cameraMoveFiveStartAnchor[1].localPosition, cameraMoveFiveStartAnchor[1].rotation.eulerAngles.x);
    }

    #region レア演出
    public void StateRareGachaProductionInit()
    {
        StartCoroutine(_RareGachaProduction());
    }

    /// <summary>
    /// Dresses the cut-in model in the chosen swimmer's school uniform, swimmer 0 in a five-draw.
    /// The masks open in 0.3 s; the model slides to local X 50 in 0.25 s, drifts to -50 over 1 s
    /// and leaves to -800 in 0.25 s, ending at 1.5 s, which the wait below matches; the masks then
    /// close in 0.2 s.
    /// </summary>
    IEnumerator _RareGachaProduction(bool _fiveGacha = false)
    {
        int charaIndex = -1;
        if (_fiveGacha)
        {
            charaIndex = 0;
        }
        else
        {
            charaIndex = selectCharaNo;
        }
        //キャラ差し替える
        ChangeCharaMaterial(SchoolData.GetUniformNo(charaNameTable[charaIndex, 0], SchoolData.DataType.OWN), SchoolData.GetGenderType(charaNameTable[charaIndex, 0], SchoolData.DataType.OWN) == SchoolData.GenderType.FEMALE);


        cutInCharaAnchor.transform.position = cutinCharaStartPos;
        rareCutin.SetActive(true);

        //マジ確定っていう雰囲気を出したい
        if (!_fiveGacha)
        {
            yield return new WaitForSeconds(0.5f);
        }

        iTween.MoveTo(rareCutinMask[0], iTween.Hash(
            iTween.PARAM_LIST.TIME, 0.3f,
            iTween.PARAM_LIST.Y, cutinMaskMovePosY[0],
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.linear
            ));

        iTween.MoveTo(rareCutinMask[1], iTween.Hash(
            iTween.PARAM_LIST.TIME, 0.3f,
            iTween.PARAM_LIST.Y, cutinMaskMovePosY[1],
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.linear
            ));

        iTween.MoveTo(cutInCharaAnchor.gameObject, iTween.Hash(
            iTween.PARAM_LIST.TIME, 0.25f,
            iTween.PARAM_LIST.X, 50.0f,
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.linear
            ));

        iTween.MoveTo(cutInCharaAnchor.gameObject, iTween.Hash(
            iTween.PARAM_LIST.DELAY, 0.25f,
            iTween.PARAM_LIST.TIME, 1.0f,
            iTween.PARAM_LIST.X, -50.0f,
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.linear
            ));

        iTween.MoveTo(cutInCharaAnchor.gameObject, iTween.Hash(
            iTween.PARAM_LIST.DELAY, 1.25f,
            iTween.PARAM_LIST.TIME, 0.25f,
            iTween.PARAM_LIST.X, -800.0f,
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.linear
            ));

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GACHA_CUTIN);
        yield return new WaitForSeconds(1.5f);

        iTween.MoveTo(rareCutinMask[0], iTween.Hash(
            iTween.PARAM_LIST.TIME, 0.2f,
            iTween.PARAM_LIST.Y, 240.0f,
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad
            ));
        
        iTween.MoveTo(rareCutinMask[1], iTween.Hash(
            iTween.PARAM_LIST.TIME, 0.2f,
            iTween.PARAM_LIST.Y, -240.0f,
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad
            ));



        // A single draw then zooms on the chosen swimmer and starts the swim, which releases the
        // wait on StateSwim in MoveCameraAndStartSwim; a five-draw returns to
        // FiveMoveCameraAndStartSwim.
        yield return new WaitForSeconds(0.5f);
        if (!isFive)
        {
            Vector3 movePos = cameraMoveStartAnchor[0].localPosition;
            movePos.x = CalcCameraCenterXAtZoom();
            yield return StartCoroutine(ZoomCamera(movePos, cameraMoveStartAnchor[0].rotation.eulerAngles.x));

            SetState(StateSwimInit, StateSwim);
        }
    }
    public void StateRareGachaProduction()
    {

    }
    #endregion
    /// <summary>
    /// The cut-in model is created once under cutInCharaAnchor at unit scale and only re-dressed
    /// after that.
    /// </summary>
    public void ChangeCharaMaterial(int _uniformNo, bool _isFemale)
    {
        //作成
        if (charaUniform == null)
        {
            charaUniform = Instantiate((GameObject)Resources.Load(ResourceName.CHARA_UNIFORM), cutInCharaAnchor.position, Quaternion.identity, cutInCharaAnchor).GetComponent<CharaUniform>();
            charaUniform.transform.SetLocalScale(1, 1, 1);
        }

        charaUniform.SetUniform(_uniformNo, _isFemale);
    }
    #endregion

    /// <summary>
    /// True once every swimmer reports its get-set pose done; used to start the dives and the
    /// camera moves together.
    /// </summary>
    bool IsAllDoneGetSet()
    {
        for (int i = 0; i < swimCharaObj.Length; i++)
        {
            if (swimCharaObj[i].IsDoneGetSet() == false)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Per-swimmer dive. Each swimmer waits until all five are set, so the jumps are in step; rank
    /// then staggers the jump by rank × 0.15 s, so rank 1 jumps after 0.15 s and rank 5 after 0.75
    /// s.
    /// </summary>
    IEnumerator DiveChara(int index, int rank)
    {
        swimCharaObj[index].GetSetAction();//入水開始

        yield return new WaitWhile(() => IsAllDoneGetSet() == false);

        swimCharaObj[index].JumpStandby();//入水開始

        yield return null;
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.WHISTLE_SHORT);
        yield return new WaitForSeconds(0.01f);
        //バラバラに飛び込む
        yield return new WaitForSeconds(rank * 0.15f);
        swimCharaObj[index].JumpInAction(false);

        // The splash plays on the first frame the swimmer is below the water surface anchor.
        yield return new WaitWhile(() => swimCharaObj[index].transform.position.y >= CAC.FM.GetWaterSurfaceAnchor().transform.position.y);

        swimCharaObj[index].PlayDiveEffect();

        yield return new WaitWhile(() => swimCharaObj[index].CheckActionState(CharacterScript.ActionState.STANDARD) == false);

        // Distance to the far wall, measured from swimmer 0 for every swimmer once it is back in
        // STANDARD state; a five-draw uses the five-draw speed formula and a single draw also
        // passes the rank.
        float length = Mathf.Abs(CAC.FM.GetFieldData().backRight.transform.position.z - swimCharaObj[0].transform.position.z);

        if (isFive)
        {
            swimCharaObj[index].CalcFiveSwimSpeed(length);
        }
        else
        {
            swimCharaObj[index].CalcSwimSpeed(length, rank);
        }
    }

    public void StateSwimInit()
    {
        //順位に変換
        int[] charaRankTable = { 1, 2, 3, 4, 5 };
        for (int i = 0; i < charaRankTable.Length; i++)
        {
            if (charaRankTable[i] < charaRankTable[selectCharaNo]) charaRankTable[i]++;
        }
        charaRankTable[selectCharaNo] = 1;

        for (int i = 0; i < swimCharaObj.Length; i++)
        {
            StartCoroutine(DiveChara(i, charaRankTable[i]));
        }

        // Marks the chosen swimmer's capsule so StateCapsuleExpandInit opens it.
        capsuleObj[selectCharaNo].SetIsPocketIn(true);
    }
    public void StateSwim()
    {
        // Each frame, swimmers not yet finished either update their speed or, on reaching GOAL,
        // are marked and given their finish place, the count of finished flags. Ties in one frame
        // go by index: if swimmers 1 and 3 arrive together, 1 gets place 1 and 3 gets place 2.
        // When all are finished the skip button hides and the capsule opens.
        bool isAllFinished = true;
        for (int i = 0; i < swimCharaObj.Length; i++)
        {
            if (!isFinishedSwim[i])
            {
                if (swimCharaObj[i].CheckActionState(CharacterScript.ActionState.GOAL))
                {
                    isFinishedSwim[i] = true;
                    List<bool> goalList = isFinishedSwim.FindAll((bool isFinish) => isFinish == true);
                    swimCharaObj[i].TakeGoalAction(goalList.Count);
                }
                else
                {
                    swimCharaObj[i].UpdateSwimSpeed();
                    isAllFinished = false;
                }
            }
        }
        if (isAllFinished)
        {
            skipButton.SetActive(false);
            SetState(StateCapsuleExpandInit, StateCapsuleExpand, 0.5f);
        }
    }

    /// <summary>
    /// Half-second pause after the name anchors begin fading, then the five-draw camera and dive
    /// sequence.
    /// </summary>
    IEnumerator ShootFiveDirection()
    {
        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(FiveMoveCameraAndStartSwim());
    }
    /// <summary>
    /// A five-draw has no selection step: the name anchors fade out and the sequence starts on its
    /// own.
    /// </summary>
    public void StateSwimFiveInit()
    {
        Color HideColor = Color.white;
        HideColor.a = 0.0f;
        for (int i = 0; i < charaAnchor.Length; i++)
        {
            iTween.ColorTo(charaAnchor[i], iTween.Hash(
                iTween.PARAM_LIST.COLOR, HideColor,
                iTween.PARAM_LIST.TIME, 0.5f
                ));
        }

        StartCoroutine(ShootFiveDirection());
    }

    /// <summary>
    /// Five capsules open one at a time: 1.5 s, then per capsule the expand state, 0.6 s, its
    /// result and 1 s, so 1.5 + 5 × 1.6 = 9.5 s in all. fiveCapsuleNo is the field that
    /// StateCapsuleExpandInit reads.
    /// </summary>
    IEnumerator ShowFiveCapsules()
    {
        yield return new WaitForSeconds(1.5f);

        for (fiveCapsuleNo = 0; fiveCapsuleNo < FIVE; fiveCapsuleNo++)
        {
            SetState(StateCapsuleExpandInit, StateCapsuleExpand, 0.5f);
            yield return new WaitForSeconds(0.6f);
            result.Show5Item(fiveCapsuleNo);
            yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// Runs until swimmer 0 is at GOAL. The loop stops at the first finished entry, so once entry 0
    /// is marked, the next frame's loop ends at once with isAllFinished still true and the capsules
    /// begin one frame after swimmer 0 finishes; entry 0 is then cleared and swimmer 0 set to wait.
    /// </summary>
    public void StateSwimFive()
    {
        bool isAllFinished = true;
        for (int i = 0; i < swimCharaObj.Length; i++)
        {
            if (isFinishedSwim[i])
            {
                break;
            }
            if (swimCharaObj[i].CheckActionState(CharacterScript.ActionState.GOAL))
            {
                isFinishedSwim[i] = true;
                swimCharaObj[i].TakeGoalAction(1);
            }
            else
            {
                swimCharaObj[i].UpdateSwimSpeed();
                isAllFinished = false;
            }
        }
        if (swimCharaObj[0].CheckActionState(CharacterScript.ActionState.GOAL) == false)
        {
            return;
        }

        if (isAllFinished)
        {
            skipButton.SetActive(false);
            StartCoroutine(ShowFiveCapsules());
            isFinishedSwim[0] = false;
            swimCharaObj[0].SettingWait();
        }
    }
    #region カプセル開封
    public void StateCapsuleExpandInit()
    {
        // Before the first five-draw capsule, the result's item anchors are reset and capsule 0's
        // move anchor 1 takes the height of the formation object's parent.
        if (isFive && fiveCapsuleNo == 0)
        {
            result.ItemsAnchorPos0Y();

            float posY = result.GetFormationObj().transform.parent.position.y;
            capsuleObj[0].GetMoveAnchor(1).SetPositionY(posY);
        }

        // A five-draw opens capsule fiveCapsuleNo; a single draw opens the first capsule marked
        // pocketed, or capsule 0 if none is.
        int derectionNo = 0;
        if (isFive)
        {
            derectionNo = fiveCapsuleNo;
        }
        else
        {
            for (int i = 0; i < capsuleObj.Length; i++)
            {
                if (capsuleObj[i].CheckPocketIn())
                {
                    derectionNo = i;
                    break;
                }
            }
        }
        // Made kinematic so physics no longer moves it while it opens; its rare flag comes from
        // the per-capsule list, and OpenCapsule is passed as its callback.
        capsuleObj[derectionNo].Rigid.isKinematic = true;
        capsuleObj[derectionNo].IsRare = isRareDecisionList[derectionNo];
        capsuleObj[derectionNo].Open(OpenCapsule, isFive);
    }
    public void StateCapsuleExpand()
    {

    }
    public void OpenCapsule()
    {
        SetState(StateOpenCapsuleInit, StateOpenCapsule);
    }
    public void StateOpenCapsuleInit()
    {
        // Only a single draw shows the full result here; a five-draw shows each item through
        // Show5Item instead.
        if (!isFive)
        {
            result.Show();
        }
    }
    public void StateOpenCapsule()
    {

    }
    #endregion
    #endregion
}
