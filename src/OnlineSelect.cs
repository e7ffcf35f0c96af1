/*
 * Runs the online racket-selection screen. Show slides four UI frames in and marks the scene as
 * being in the select state. It then collects every racket number unlocked in its base color and
 * lays them out twelve per page across the slot buttons. Arrow handlers change the shared page
 * counter, which ChangePage maps to list positions, and a slot click passes that slot's racket
 * number to CreateSelectPen. CreateSelectPen shows a cached 3D model, the name and a row of rarity
 * stars that fade in through callbacks named SetRarityAlpha0 to SetRarityAlpha4. Hide slides the
 * frames back out and turns off the root later.
 */
using UnityEngine;
using System.Collections.Generic;

public class OnlineSelect : MonoBehaviour {
    private enum PLAYER_TYPE
    {
        NONE = -1,
        PLAYER_1,
        PLAYER_2,
        PLAYER_3,
        PLAYER_4
    }

    [SerializeField]
    private GameObject Frame = null;

    [SerializeField]
    private Scene_Online sceneOnline = null;

    //選択リスト
    [SerializeField]
    private OnlineSelectList[] onlineSelectList = null;

    //所持ペンリスト
    public List<int> openPenList = null;

    // ラケット
    private GameObject[] selectPenObj = new GameObject[0];
    private int workPen;

    // ページは１２個単位
    private int page;
    /// <summary>
    /// Highest page index, set by Show as the unlocked count divided by 12 with integer division;
    /// 30 rackets give 2, so pages 0, 1 and 2 exist.
    /// </summary>
    private int pageMax;

    [SerializeField]
    private MeshRenderer selectObjRenderer = null;

    // Frame
    [SerializeField]
    private GameObject textFrame = null;
    [SerializeField]
    private GameObject eraserFrame = null;
    [SerializeField]
    private GameObject selectFrame = null;
    [SerializeField]
    private GameObject buttonFrame = null;



    // ラケットアンカー
    [SerializeField]
    private Transform selectRacketAnchor = null;
    // ラケットをモデリングするマネージャ
    [SerializeField]
    private BatListManager racketListManager;




    [SerializeField]
    [Header("ラケット名テキスト")]
    private TextMesh racketNameText = null;

    [SerializeField]
    [Header("パワー")]
    private TextMesh power = null;
    /// <summary>
    /// Durations in seconds for the power count-up, the control gauge fill and each rarity star,
    /// plus the stagger between successive stars.
    /// </summary>
    private readonly float POWER_ANIM_TIME = 0.2f;

    [SerializeField]
    [Header("コントロールゲージ")]
    private ParamGauge controlGauge = null;
    private readonly float CONTROL_ANIM_TIME = 0.3f;

    [SerializeField]
    [Header("レア度")]
    private GameObject[] rarity = null;
    private readonly float RARITY_ANIM_TIME = 0.3f;
    private readonly float RARITY_ANIM_INTERVAL = 0.08f;
    private int nowAnimRarityNo = 0;
    /// <summary>
    /// Layout positions of the rarity stars, filled lazily by CreateSelectPen; AnimationRarity
    /// resets the stars to these before animating, and the array's size of five bounds how many
    /// stars the rarity array may hold.
    /// </summary>
    private Vector3[] rarityDefaultPos = new Vector3[5];



    // 戻るボタンをおした
    private void ClickReturn()
    {
        // 音
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );

        // The sound plays before this check, so a press during a network access still gives
        // feedback but does not leave the screen.
        if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
            return;

        sceneOnline.ToProfile(0.5f);
    }


    // チェンジボタンをおした
    private void ClickChange()
    {
        // 音
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        // Same guard and same profile transition as the return button.
        if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
            return;

        sceneOnline.ToProfile(0.5f);
    }


    // ボタンが押されたらページを進める
    void ClickArrowRight()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        // Wraps past the last page back to page 0; with pageMax 2, page 2 goes to 0.
        page++;
        if (page > pageMax)
        {
            page = 0;
        }
        ChangePage();
    }
    // ボタンが押されたらページを進める２
    void ClickArrowRight2()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        // The starting page decides whether an overshoot clamps or wraps: with pageMax 3, page 2
        // jumps to 4 and clamps to 3, while page 3 jumps to 5 and wraps to 0.
        int backUp = page;

        page += 2;

        if (page > pageMax)
        {
            if (backUp == pageMax)
            {
                page = 0;
            }
            else
            {
                page = pageMax;
            }
        }
        ChangePage();
    }

    // ボタンが押されたらページを戻す
    void ClickArrowLeft()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        // Wraps below page 0 to the last page.
        page--;
        if (page < 0)
        {
            page = pageMax;
        }
        ChangePage();
    }
    // ボタンが押されたらページを戻す２
    void ClickArrowLeft2()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

        // Mirror of the double forward step: with pageMax 3, page 1 drops to -1 and clamps to 0,
        // while page 0 drops to -2 and wraps to 3.
        int backUp = page;

        page -= 2;

        if (page < 0)
        {
            if (backUp == 0)
            {
                page = pageMax;
            }
            else
            {
                page = 0;
            }
        }

        ChangePage();
    }

    /// <summary>
    /// Refreshes every slot for the current page; the selection marker is hidden because its slot
    /// may now hold another racket, and CreateSelectPen turns it on again after the next slot
    /// click.
    /// </summary>
    void ChangePage()
    {
        selectObjRenderer.enabled = false;
        for (int i = 0; i < onlineSelectList.Length; i++)
        {
            onlineSelectList[i].gameObject.SetActive(false);
            // Slots map to the list twelve per page, so the slot array is expected to hold twelve
            // entries; on page 1, slot 3 reads list position 15.
            int index = i + page * 12;
            // A slot stays hidden once its position runs past either the unlocked list or the
            // eraser table, which leaves the trailing slots of the last page empty; the value
            // handed to the slot is the racket number stored in the list, not the list position.
            if (OnlineEraserSetting.EraserTable.Length > index && openPenList.Count > index)
            {
                onlineSelectList[i].gameObject.SetActive(true);
                onlineSelectList[i].SetRacket(openPenList[index]);
            }
        }
    }


    /// <summary>
    /// Entry point of the screen: the frames are snapped off screen and slid in half a second
    /// later, while the list and the first page are built at once.
    /// </summary>
    public void Show()
    {
        Frame.SetActive(true);

        ShowInit();

        Invoke("ShowInvoke", 0.5f);

        // Saves the current state as the previous one before switching to SELECT; swapping these
        // two lines would record SELECT as the previous state.
        sceneOnline.StateTypeBefore = sceneOnline.StateType;
        sceneOnline.StateType = Scene_Online.STATE_TYPE.SELECT;

        // Rebuilt on every Show, holding only rackets unlocked in their base color, in ascending
        // racket number.
        openPenList = new List<int>();
        for (int i = 0; i < GameDataParams.GetRacketNum(); i++)
        {
            if (GameSaveData.IsUnlockBat(i, GameSaveData.BAT_COLOR_TYPE.COLOR_0))
            {
                openPenList.Add(i);
            }
        }
        pageMax = openPenList.Count / 12;
        ChangePage();
    }

    /// <summary>
    /// Off-screen start positions, which Hide slides back to; each frame keeps its own z value.
    /// </summary>
    private void ShowInit()
    {
        textFrame.transform.localPosition = new Vector3(0, 400, textFrame.transform.localPosition.z);
        eraserFrame.transform.localPosition = new Vector3(0, 640, eraserFrame.transform.localPosition.z);
        selectFrame.transform.localPosition = new Vector3(0, -800, selectFrame.transform.localPosition.z);
        buttonFrame.transform.localPosition = new Vector3(0, -300, buttonFrame.transform.localPosition.z);
    }

    /// <summary>
    /// Slides all four frames to their local origin over 0.4 seconds; it runs through Invoke, so
    /// the name string in Show must match this method.
    /// </summary>
    private void ShowInvoke()
    {
        iTween.MoveTo(textFrame,
            iTween.Hash("x", 0,
                        "y", 0,
                        "time", 0.4f,
                        "islocal", true,
                        "easetype", iTween.EaseType.easeOutQuad));

        iTween.MoveTo(eraserFrame,
            iTween.Hash("x", 0,
                        "y", 0,
                        "time", 0.4f,
                        "islocal", true,
                        "easetype", iTween.EaseType.easeOutQuad));

        iTween.MoveTo(selectFrame,
            iTween.Hash("x", 0,
                        "y", 0,
                        "time", 0.4f,
                        "islocal", true,
                        "easetype", iTween.EaseType.easeOutQuad));

        iTween.MoveTo(buttonFrame,
            iTween.Hash("x", 0,
                        "y", 0,
                        "time", 0.4f,
                        "islocal", true,
                        "easetype", iTween.EaseType.easeOutQuad));
    }



    /// <summary>
    /// The slide-out always takes 0.4 seconds, while the root Frame is turned off after the given
    /// time, independently of that slide.
    /// </summary>
    public void Hide(float time)
    {
        iTween.MoveTo(textFrame,
            iTween.Hash("x", 0,
                        "y", 400,
                        "time", 0.4f,
                        "islocal", true,
                        "easetype", iTween.EaseType.easeOutQuad));

        iTween.MoveTo(eraserFrame,
            iTween.Hash("x", 0,
                        "y", 640,
                        "time", 0.4f,
                        "islocal", true,
                        "easetype", iTween.EaseType.easeOutQuad));

        iTween.MoveTo(selectFrame,
            iTween.Hash("x", 0,
                        "y", -800,
                        "time", 0.4f,
                        "islocal", true,
                        "easetype", iTween.EaseType.easeOutQuad));

        iTween.MoveTo(buttonFrame,
            iTween.Hash("x", 0,
                        "y", -300,
                        "time", 0.4f,
                        "islocal", true,
                        "easetype", iTween.EaseType.easeOutQuad));

        Invoke("HideInvoke", time);
    }

    private void HideInvoke()
    {
        Frame.SetActive(false);
    }


    /// <summary>
    /// Each of the twelve slot handlers follows the same steps for its own slot: sound,
    /// ChangeColor, the model preview for the slot's racket number, and moving the selection marker
    /// onto the slot in x and y while keeping the marker's own depth.
    /// </summary>
    private void ClickList0()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        ChangeColor(onlineSelectList[0].GetIndex());
        CreateSelectPen(onlineSelectList[0].GetIndex());
        selectObjRenderer.transform.position = new Vector3(onlineSelectList[0].transform.position.x, onlineSelectList[0].transform.position.y, selectObjRenderer.transform.position.z);
    }

    private void ClickList1()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        ChangeColor(onlineSelectList[1].GetIndex());
        CreateSelectPen(onlineSelectList[1].GetIndex());
        selectObjRenderer.transform.position = new Vector3(onlineSelectList[1].transform.position.x, onlineSelectList[1].transform.position.y, selectObjRenderer.transform.position.z);
    }

    private void ClickList2()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        ChangeColor(onlineSelectList[2].GetIndex());
        CreateSelectPen(onlineSelectList[2].GetIndex());
        selectObjRenderer.transform.position = new Vector3(onlineSelectList[2].transform.position.x, onlineSelectList[2].transform.position.y, selectObjRenderer.transform.position.z);
    }

    private void ClickList3()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        ChangeColor(onlineSelectList[3].GetIndex());
        CreateSelectPen(onlineSelectList[3].GetIndex());
        selectObjRenderer.transform.position = new Vector3(onlineSelectList[3].transform.position.x, onlineSelectList[3].transform.position.y, selectObjRenderer.transform.position.z);
    }

    private void ClickList4()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        ChangeColor(onlineSelectList[4].GetIndex());
        CreateSelectPen(onlineSelectList[4].GetIndex());
        selectObjRenderer.transform.position = new Vector3(onlineSelectList[4].transform.position.x, onlineSelectList[4].transform.position.y, selectObjRenderer.transform.position.z);
    }

    private void ClickList5()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        ChangeColor(onlineSelectList[5].GetIndex());
        CreateSelectPen(onlineSelectList[5].GetIndex());
        selectObjRenderer.transform.position = new Vector3(onlineSelectList[5].transform.position.x, onlineSelectList[5].transform.position.y, selectObjRenderer.transform.position.z);
    }

    private void ClickList6()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        ChangeColor(onlineSelectList[6].GetIndex());
        CreateSelectPen(onlineSelectList[6].GetIndex());
        selectObjRenderer.transform.position = new Vector3(onlineSelectList[6].transform.position.x, onlineSelectList[6].transform.position.y, selectObjRenderer.transform.position.z);
    }
    private void ClickList7()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        ChangeColor(onlineSelectList[7].GetIndex());
        CreateSelectPen(onlineSelectList[7].GetIndex());
        selectObjRenderer.transform.position = new Vector3(onlineSelectList[7].transform.position.x, onlineSelectList[7].transform.position.y, selectObjRenderer.transform.position.z);
    }
    private void ClickList8()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        ChangeColor(onlineSelectList[8].GetIndex());
        CreateSelectPen(onlineSelectList[8].GetIndex());
        selectObjRenderer.transform.position = new Vector3(onlineSelectList[8].transform.position.x, onlineSelectList[8].transform.position.y, selectObjRenderer.transform.position.z);
    }
    private void ClickList9()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        ChangeColor(onlineSelectList[9].GetIndex());
        CreateSelectPen(onlineSelectList[9].GetIndex());
        selectObjRenderer.transform.position = new Vector3(onlineSelectList[9].transform.position.x, onlineSelectList[9].transform.position.y, selectObjRenderer.transform.position.z);
    }
    private void ClickList10()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        ChangeColor(onlineSelectList[10].GetIndex());
        CreateSelectPen(onlineSelectList[10].GetIndex());
        selectObjRenderer.transform.position = new Vector3(onlineSelectList[10].transform.position.x, onlineSelectList[10].transform.position.y, selectObjRenderer.transform.position.z);
    }
    private void ClickList11()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        ChangeColor(onlineSelectList[11].GetIndex());
        CreateSelectPen(onlineSelectList[11].GetIndex());
        selectObjRenderer.transform.position = new Vector3(onlineSelectList[11].transform.position.x, onlineSelectList[11].transform.position.y, selectObjRenderer.transform.position.z);
    }

    // 色の変更
    void ChangeColor(int index)
    {
    }


    //****************************************************
    //	ラケットを作成
    //****************************************************
    void CreateSelectPen(int _no)
    {
        // The cache is indexed by racket number, not slot, and grows to exactly _no + 1 entries
        // when a higher number is first chosen; models already built survive the resize.
        if (selectPenObj.Length <= _no)
            System.Array.Resize(ref selectPenObj, _no + 1);

        // ラケットを繊維
        if ( selectPenObj[_no] == null )
        {
            // Each racket model is built only once and then reused, parented to the anchor and
            // posed from its racket data: scale is selectScale times 0.6, and the button offset is
            // stretched by 2.2 in x and y with depth set to 0, so an offset of (10, 5, 3) ends at
            // (22, 11, 0).
            selectPenObj[_no] = racketListManager.InstantiateObj<GameObject>(_no, selectRacketAnchor.position, Quaternion.identity);
            selectPenObj[_no].transform.parent = selectRacketAnchor;
            selectPenObj[_no].transform.localScale = GameDataParams.GetRacketData(_no).selectScale * 0.6f;
            selectPenObj[_no].transform.eulerAngles = GameDataParams.GetRacketData(_no).eulerAngles;
            selectPenObj[_no].transform.localPosition = GameDataParams.GetRacketData(_no).buttonOffset;
            selectPenObj[_no].transform.SetLocalPositionX(selectPenObj[_no].transform.localPosition.x * 2.2f);
            selectPenObj[_no].transform.SetLocalPositionY(selectPenObj[_no].transform.localPosition.y * 2.2f);
            selectPenObj[_no].transform.SetLocalPositionZ(0);
        }

        // アクティブを切り替え
        for ( int i = 0; i < selectPenObj.Length; i++ )
        {
            // Only the chosen model stays active; cached models of other rackets are hidden rather
            // than destroyed.
            if ( selectPenObj[i] != null )
                selectPenObj[i].SetActive(i == _no);
        }



        racketNameText.text = GameDataParams.GetRacketData(_no).name;
        // Re-shows the marker that ChangePage hid.
        selectObjRenderer.enabled = true;

        // Star positions are read here, before the first rarity animation moves them; an entry
        // still equal to the zero vector counts as not yet captured and is read again.
        for (int i = 0; i < rarity.Length; i++)
        {
            if (rarityDefaultPos[i] == new Vector3(0, 0, 0))
            {
                rarityDefaultPos[i] = rarity[i].transform.localPosition;
            }
        }

        // The rarity value is used as the index of the highest star to light, so rarity 0 lights
        // one star.
        AnimationRarity((int)GameDataParams.GetRacketData(_no).rarity);
    }


    /// <summary>
    /// Counts the power text up from 0 to the target; any tween already running on the text object
    /// is stopped first so two count-ups never write to it at once.
    /// </summary>
    private void AnimationPower(float _power)
    {
        iTween.Stop(power.gameObject);
        iTween.ValueTo(power.gameObject,
            iTween.Hash(
                "from", 0,
                "to", _power,
                "time", POWER_ANIM_TIME,
                "easetype", iTween.EaseType.linear,
                "onupdate", (System.Action<object>)((value) => {
                // Convert.ToInt32 rounds the tweened value to an integer rather than truncating
                // it.
                power.text = System.Convert.ToInt32(value).ToString();
                })));

    }

    /// <summary>
    /// Fills the control gauge from 0 to the target with an ease-out curve, after stopping any
    /// tween already on the gauge.
    /// </summary>
    private void AnimationControl(float _control)
    {
        iTween.Stop(controlGauge.gameObject);
        iTween.ValueTo(controlGauge.gameObject,
            iTween.Hash(
                "from", 0,
                "to", _control,
                "time", CONTROL_ANIM_TIME,
                "easetype", iTween.EaseType.easeOutQuad,
                "onupdate", (System.Action<object>)((value) => {
                    controlGauge.SetData((float)value);
                })));
    }


    /// <summary>
    /// Every star is reset to transparent and 20 units above its default spot, then stars 0 through
    /// _rarity fade in and drop back, each starting 0.08 seconds after the one before; for rarity
    /// 2, stars start at 0, 0.08 and 0.16 seconds and take 0.3 seconds each, while stars 3 and 4
    /// stay invisible.
    /// </summary>
    void AnimationRarity(int _rarity)
    {
        // The alpha tweens run on this object, so stopping here cancels fades left over from the
        // previous racket before the colors are reset.
        iTween.Stop(this.gameObject);
        for (int i = 0; i < rarity.Length; i++)
        {
            rarity[i].GetComponent<TextMesh>().color = new Color(0.98f, 0.88f, 0.07f, 0.0f);
            rarity[i].transform.localPosition = rarityDefaultPos[i];
            rarity[i].transform.AddLocalPositionY(20);
        }
        nowAnimRarityNo = 0;


        for (int i = 0; i < _rarity + 1; i++)
        {
            // The onupdate callback is given by name, so iTween calls SetRarityAlpha0 to
            // SetRarityAlpha4 on this object; _rarity must therefore stay at 4 or below and within
            // the rarity array.
            iTween.ValueTo(this.gameObject,
                   iTween.Hash(
                       "from", 0,
                       "to", 1.0f,
                       "delay", RARITY_ANIM_INTERVAL * i,
                       "time", RARITY_ANIM_TIME,
                       "easetype", iTween.EaseType.linear,
                       "onupdate", "SetRarityAlpha" + i));

            iTween.MoveTo(rarity[i],
                   iTween.Hash("y", rarityDefaultPos[i].y,
                               "delay", RARITY_ANIM_INTERVAL * i,
                               "time", RARITY_ANIM_TIME,
                               "islocal", true,
                               "easetype", iTween.EaseType.easeOutQuad));

        }
    }

    /// <summary>
    /// One setter per star, because a callback given by name receives only the tweened value; the
    /// yellow matches the reset color, so only alpha changes.
    /// </summary>
    void SetRarityAlpha0(float _value) { rarity[0].GetComponent<TextMesh>().color = new Color(0.98f, 0.88f, 0.07f, _value); }
    void SetRarityAlpha1(float _value) { rarity[1].GetComponent<TextMesh>().color = new Color(0.98f, 0.88f, 0.07f, _value); }
    void SetRarityAlpha2(float _value) { rarity[2].GetComponent<TextMesh>().color = new Color(0.98f, 0.88f, 0.07f, _value); }
    void SetRarityAlpha3(float _value) { rarity[3].GetComponent<TextMesh>().color = new Color(0.98f, 0.88f, 0.07f, _value); }
    void SetRarityAlpha4(float _value) { rarity[4].GetComponent<TextMesh>().color = new Color(0.98f, 0.88f, 0.07f, _value); }



    /// <summary>
    /// Ignored while a scene fade runs; otherwise it only plays the button sound.
    /// </summary>
    public void ClickAbilityHelpButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
            return;

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }



    /// <summary>
    /// Reports visibility through the root Frame, which stays active until Hide's delayed
    /// deactivation runs.
    /// </summary>
    public bool IsActive()
    {
        return Frame.activeSelf;
    }
}
