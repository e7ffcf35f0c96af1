using UnityEngine;
using System.Collections;
using TMPro;

/// <summary>
/// Shows four players placed on a field from the chosen formation and lets the user swap two of
/// them by tapping both. Names, uniform numbers and the working copy of character data are
/// exchanged, with a short animation. OnEnable registers this screen as the top layer and rebuilds
/// everything from saved data. While a swap animates, isCanChangePlayer blocks further taps until
/// the second tween reports completion. The return button saves the working copy and leaves for the
/// school edit or item select scene; the back key leaves without saving.
/// </summary>
public class Scene_PositionTypeCheck : MonoBehaviour
{
    [SerializeField, Header("フィールド左下アンカー")]
    Transform fieldLowerLeftAnchor;
    [SerializeField, Header("フィールド右上アンカー")]
    Transform fieldUpperRightAnchor;
    [SerializeField, Header("リベロ用アンカー")]
    Transform liberoAnchor;
    [SerializeField, Header("選手のオブジェクト")]
    PositionCheckPlayerData[] playerObj;
    [SerializeField, Header("選択枠")]
    GameObject[] selectFrame;
    [SerializeField, Header("名前背景の色")]
    Color[] nameBackColor;


    /// <summary>
    /// -1 means no first player is chosen; otherwise it holds the index of the player waiting for a
    /// partner.
    /// </summary>
    int selectPlayerNo = -1;
    SchoolData.CharacterData[] nowCharaData = new SchoolData.CharacterData[4];
    bool isCanChangePlayer = true;

    const float PLAYER_CHANGE_MOVE_TIME = 0.25f;

    /// <summary>
    /// Cancels the pending PlayTutorial Invoke if the screen is disabled within 0.1 s of being
    /// enabled.
    /// </summary>
    void OnDisable()
    {
        CancelInvoke();
    }

    /// <summary>
    /// レイヤー終了
    /// </summary>
    void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
        ReturnScene();
    }

    /// <summary>
    /// レイヤー開く
    /// </summary>
    private void OpenLayer()
    {
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
    }

    /// <summary>
    /// 入力受けてるかどうか
    /// </summary>
    /// <returns></returns>
    private bool IsActive()
    {
        return (SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd);
    }

    /// <summary>
    /// The BGM is restarted only when TEAM_EDIT is not already playing, so music carries on from
    /// the other edit screens. The layer is registered before data is reset.
    /// </summary>
    void OnEnable()
    {
        if (!SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.TEAM_EDIT))
        {
            SingletonCustom<AudioManager>.Instance.BgmStop();
            SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.TEAM_EDIT, true, 0, 0.75f, 1, 0);
        }

        OpenLayer();
        ResetData();
        AdManager.Instance.ShowFullScreen();
        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM);
        Invoke(nameof(PlayTutorial), 0.1f);

    }

    /// <summary>
    /// データの初期化
    /// </summary>
    void ResetData()
    {
        ShowField();
        // Works on a deep copy so that swaps do not touch the saved data until ClickReturnBtn
        // writes it back.
        nowCharaData = DeepCopyHelper.DeepCopy(GameSaveData.GetSchoolEditSelectCharaData());
        for (int i = 0; i < selectFrame.Length; i++)
        {
            selectFrame[i].SetActive(false);
        }
        selectPlayerNo = -1;
        // Also clears any lock left when the scene changed mid-swap, since LoadScene calls
        // iTween.Stop and the completion callback never runs.
        isCanChangePlayer = true;
    }

    /// <summary>
    /// チュートリアル
    /// </summary>
    void PlayTutorial()
    {
    }

    /// <summary>
    /// Expects four entries in playerObj, in the formation data and in the saved character data.
    /// Sprite and name colour are chosen by each player's swimType.
    /// </summary>
    void ShowField()
    {
        PlayerData[] nowPlayerData = SingletonCustom<FormationListManager>.Instance.GetPlayerData(GameSaveData.GetSchoolEditSelectFormationNo());
        for (int i = 0; i < 4; i++)
        {
            playerObj[i].playerTex.SetSprite(GameDataParams.PositionTypeTexName[(int)nowPlayerData[i].swimType, 0]);
            playerObj[i].nameText.transform.parent.GetComponent<tk2dSprite>().color = nameBackColor[(int)nowPlayerData[i].swimType];
            // The formation's normalised x is mapped between the two anchors: with anchors at x -4
            // and 4, pos.x 0.25 gives 8 * 0.25 - 4 = -2.
            playerObj[i].transform.SetPositionX((fieldUpperRightAnchor.position.x - fieldLowerLeftAnchor.position.x) * nowPlayerData[i].pos.x + fieldLowerLeftAnchor.position.x);
            // y is doubled, so pos.y 0.5 already reaches the upper anchor: anchors at y -3 and 3
            // with pos.y 0.25 give 6 * 0.25 * 2 - 3 = 0.
            playerObj[i].transform.SetPositionY((fieldUpperRightAnchor.position.y - fieldLowerLeftAnchor.position.y) * nowPlayerData[i].pos.y * 2.0f + fieldLowerLeftAnchor.position.y);
            playerObj[i].nameText.text = GameSaveData.GetSchoolEditSelectCharaData()[i].name;
            playerObj[i].uniformNumberText.text = GameSaveData.GetSchoolEditSelectCharaData()[i].uniformNumber.ToString();
        }
    }

    public void ClickPlayer(int _no)
    {
        if (selectPlayerNo == -1)
        {
            //選択していない状態なら

            if (isCanChangePlayer)
            {
                //選択可能状態なら

                selectPlayerNo = _no;
                //フレーム表示
                selectFrame[0].SetActive(true);
                selectFrame[0].transform.parent = playerObj[_no].transform;
                selectFrame[0].transform.SetLocalPosition(0, 0, 2.0f);
                Debug.Log(_no + "をタッチ");
            }
        }
        else
        {
            if (isCanChangePlayer)
            {
                if (selectPlayerNo != _no)
                {
                    //同じ番号以外が押されたら
                    //まずはバックアップ
                    SchoolData.CharacterData[] backUpPlayerData = new SchoolData.CharacterData[nowCharaData.Length];
                    Debug.Log(_no + "をタッチ");
                    Debug.Log(selectPlayerNo + "と" + _no + "を入れ替え");
                    backUpPlayerData = DeepCopyHelper.DeepCopy(nowCharaData);
                    nowCharaData[selectPlayerNo] = nowCharaData[_no];
                    nowCharaData[_no] = backUpPlayerData[selectPlayerNo];
                    //位置の入れ替え
                    Vector3 backUpPos = playerObj[selectPlayerNo].transform.localPosition;
                    playerObj[selectPlayerNo].transform.localPosition = playerObj[_no].transform.localPosition;
                    playerObj[_no].transform.localPosition = backUpPos;
                    //画像を入れ替える
                    int backUpSpriteNo = playerObj[selectPlayerNo].playerTex.spriteId;
                    playerObj[selectPlayerNo].playerTex.SetSprite(playerObj[_no].playerTex.spriteId);
                    playerObj[_no].playerTex.SetSprite(backUpSpriteNo);

                    //ディレイ用の関数
                    StartCoroutine(DelayChangeSprite(selectPlayerNo, _no));

                    //荷物の入れ替え
                    playerObj[selectPlayerNo].nameText.text = backUpPlayerData[_no].name;
                    playerObj[_no].nameText.text = backUpPlayerData[selectPlayerNo].name;

                    //ディレイ用の関数
                    StartCoroutine(DelayChangeName(selectPlayerNo, _no, backUpPlayerData[selectPlayerNo].name, backUpPlayerData[_no].name));

                    //背番号の入れ替え
                    playerObj[selectPlayerNo].uniformNumberText.text = backUpPlayerData[_no].uniformNumber.ToString();
                    playerObj[_no].uniformNumberText.text = backUpPlayerData[selectPlayerNo].uniformNumber.ToString();

                    //ディレイ用の関数
                    StartCoroutine(DelayChangeUniformNumber(selectPlayerNo, _no, backUpPlayerData[selectPlayerNo].uniformNumber, backUpPlayerData[_no].uniformNumber));

                    //移動アニメーション
                    iTween.MoveTo(playerObj[selectPlayerNo].gameObject, iTween.Hash("time", PLAYER_CHANGE_MOVE_TIME, "position", playerObj[_no].transform.localPosition, "islocal", true));
                    // Only this second tween calls OnCompleteMovePlayer, which unlocks input; both
                    // tweens share PLAYER_CHANGE_MOVE_TIME.
                    iTween.MoveTo(playerObj[_no].gameObject, iTween.Hash("time", PLAYER_CHANGE_MOVE_TIME, "position", playerObj[selectPlayerNo].transform.localPosition, "islocal", true,"oncomplete",nameof(OnCompleteMovePlayer),"oncompletetarget",gameObject));

                    // The second frame marks the tapped target during the animation;
                    // OnCompleteMovePlayer hides both frames.
                    selectFrame[1].SetActive(true);
                    selectFrame[1].transform.parent = playerObj[_no].transform;
                    selectFrame[1].transform.SetLocalPosition(0, 0, 2.0f);

                    selectPlayerNo = -1;

                    // Blocks every tap, including cancel, until the move finishes.
                    isCanChangePlayer = false;

                    SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
                }
                else if (selectPlayerNo == _no)
                {
                    //キャンセル
                    selectPlayerNo = -1;
                    selectFrame[0].SetActive(false);
                    Debug.Log("選択取り消し");
                }
            }
        }
    }

    /// <summary>
    /// Runs once after 1/24 s, roughly one frame at 24 fps, and exchanges the two sprites again.
    /// </summary>
    IEnumerator DelayChangeSprite(int _no1, int _no2)
    {
        yield return new WaitForSeconds(1.0f / 24.0f);

        int backUpSpriteNo = playerObj[_no1].playerTex.spriteId;
        playerObj[_no1].playerTex.SetSprite(playerObj[_no2].playerTex.spriteId);
        playerObj[_no2].playerTex.SetSprite(backUpSpriteNo);
    }

    /// <summary>
    /// Writes the same swapped names as ClickPlayer already set, one frame later.
    /// </summary>
    IEnumerator DelayChangeName(int _no1, int _no2, string _name1, string _name2)
    {
        yield return new WaitForSeconds(1.0f / 24.0f);
        playerObj[_no1].nameText.text = _name2;
        playerObj[_no2].nameText.text = _name1;
    }

    IEnumerator DelayChangeUniformNumber(int _no1, int _no2, int _number1, int _number2)
    {
        yield return new WaitForSeconds(1.0f / 24.0f);
        playerObj[_no1].uniformNumberText.text = _number2.ToString();
        playerObj[_no2].uniformNumberText.text = _number1.ToString();
    }

    void OnCompleteMovePlayer()
    {
        isCanChangePlayer = true;
        for (int i = 0; i < selectFrame.Length; i++)
        {
            selectFrame[i].SetActive(false);
        }
    }

    /// <summary>
    /// Only this path saves the reordered data; the back key goes through LayerEnd and drops the
    /// swaps.
    /// </summary>
    public void ClickReturnBtn()
    {
        //入力受けない状態なら返す
        if (!IsActive())
            return;

        GameSaveData.SetSchoolEditSelectCharaData(nowCharaData);

        ReturnScene();
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    void ReturnScene()
    {
        // Returns to SCHOOL_EDIT when school data is being edited, and to ITEM_SELECT otherwise.
        if (GameSaveData.IsEditSchoolData())
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.SCHOOL_EDIT, LoadingManager.FADE_TYPE.OUT);
        else
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ITEM_SELECT, LoadingManager.FADE_TYPE.OUT);
    }

    void StartCallBack()
    {
        SingletonCustom<SceneManager>.Instance.HideLoadingText();
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT);
    }


    /// <summary>
    /// Adds one to the held count of every formation, writes PlayerPrefs once after the loop, and
    /// then reloads the current scene so that the new counts are read.
    /// </summary>
    public void ClickAllUnlockFormationBtn()
    {
        for (int i = 0; i < SingletonCustom<FormationListManager>.Instance.GetNum(); i++)
        {
            GameSaveData.AddFormationHaveNum(i, 1, false);
        }
        PlayerPrefs.Save();
        SingletonCustom<SceneManager>.Instance.NextScene(SingletonCustom<SceneManager>.Instance.GetNowScene(), LoadingManager.FADE_TYPE.OUT);
    }
}
