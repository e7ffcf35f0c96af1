/*
 * Fills one school entry in a selection list with the school's name, a character model in the
 * school's uniform, and markers that show which modes the school takes part in. SetData passes the
 * number to UpdateData for the visuals, then binds the frame to the details callback and the
 * select button to the select callback, each with that number. Each time the entry is enabled, the
 * select label is set to "編成" in school-edit mode and to "選択" otherwise.
 */
using UnityEngine;
using TMPro;

/*---------------------------------------------
 * 学校選択ボタンスクリプト
 -------------------------------------------------- */
public class SchoolSelectBtn : MonoBehaviour
{
    /// <summary>
    /// Receives the number of the school whose entry was pressed.
    /// </summary>
    public delegate void ButtonCallBack(int _no);            // ボタンが押されたときのコールバック

    [SerializeField, Header("フレーム")]
    private tk2dButtonController frame;

    /// <summary>
    /// Set by UpdateData and used as the key for the uniform, gender and name lookups.
    /// </summary>
    private int buttonNo;           // このディアログの対戦相手No

    [SerializeField, Header("学校名")]
    private TextMeshPro schoolName; // 学校名

    [SerializeField, Header("キャラアンカー")]
    private Transform       charaAnchor;            // キャラクター表示位置
    private CharaUniform    charaUniform;           // キャラクター用ユニフォーム
    private Mesh            tempMaleMesh;           // 男子用のメッシュ一時保存

    [SerializeField, Header("参加中表示")]
    private GameObject[] joinObj;                   // 参加中表示

    [SerializeField, Header("選択ボタン")]
    private tk2dButtonController selectBtn;         // 選択ボタン

    [SerializeField, Header("選択ボタン文字")]
    private TextMeshPro selectBtnText;  // 選択ボタンテキスト

    private void OnEnable()
    {
        if (selectBtnText != null)
        {
            // ボタンのテキスト
            if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SCHOOL_EDIT) == true)
            {
                selectBtnText.text = "編成";
            }
            else
            {
                selectBtnText.text = "選択";
            }
        }
    }

    /// <summary>
    /// データを設定
    /// </summary>
    /// <param name="_no">対戦相手No</param>
    /// <param name="_selectBtnCallBack">選択が押されたコールバック</param>
    /// <param name="_detailsBtnBack">選手一覧ボタンが押されたときのコールバック</param>
    /// <param name="_unlock">開放されているか</param>
    public void SetData(int _no, ButtonCallBack _selectBtnCallBack, ButtonCallBack _detailsBtnBack, bool _unlock, bool _isUseNationalExpedition, bool isUseTournament)
    {
        UpdateData(_no, _unlock, _isUseNationalExpedition, isUseTournament);

        if (frame != null)
        {
            // 選手一覧を表示するボタン
            frame.RemoveClickEvent();
            // Existing click events are removed first; the delegates capture _no, so a press
            // reports the number passed to the most recent SetData.
            frame.AddClickEvent(delegate
            {
                // 対戦相手の確認ダイアログ
                _detailsBtnBack(_no);
            });
        }

        if (selectBtn != null)
        {
            // 全国遠征で遊ぶ際に
            // ゲームシーンに遷移するボタン
            selectBtn.RemoveClickEvent();
            selectBtn.AddClickEvent(delegate
            {
                _selectBtnCallBack(_no);
            });
        }
    }
	
    /// <summary>
    /// 更新
    /// </summary>
    /// <param name="_no">対戦相手No</param>
    /// <param name="_unlock">開放されているか</param>
    private void UpdateData(int _no, bool _unlock, bool _isUseNationalExpedition, bool isUseTournament)
    {
        buttonNo = _no;

        // Uniform, gender and name all come from the OWN data for this number, and a FEMALE gender
        // selects the female model.
        ChangeCharaMaterial(SchoolData.GetUniformNo(buttonNo, SchoolData.DataType.OWN), SchoolData.GetGenderType(buttonNo, SchoolData.DataType.OWN) == SchoolData.GenderType.FEMALE);

        schoolName.text = SchoolData.GetSchoolName(buttonNo, SchoolData.SchoolNameType.NORMAL, SchoolData.DataType.OWN);

        // Every marker is hidden first, then at most one is shown.
        for (int i = 0; i < joinObj.Length; i++)
        {
            joinObj[i].SetActive(false);
        }

        // Marker 2 shows when both modes apply, marker 0 for national expedition alone, marker 1
        // for tournament alone, and none when neither applies; joinObj needs at least three
        // entries.
        if(_isUseNationalExpedition == true && isUseTournament == true)
        {
            joinObj[2].SetActive(true);
        }
        else if(_isUseNationalExpedition == true)
        {
            joinObj[0].SetActive(true);
        }
        else if(isUseTournament == true)
        {
            joinObj[1].SetActive(true);
        }
    }

    /// <summary>
    /// キャラクタマテリアル変更
    /// </summary>
    /// <param name="_uniformNo"></param>
    public void ChangeCharaMaterial(int _uniformNo, bool _isFemale)
    {
        if (charaUniform == null)
        {
            // The uniform prefab is created only once, under charaAnchor, and kept, so later calls
            // only change the uniform.
            charaUniform = Instantiate((GameObject)Resources.Load(ResourceName.CHARA_UNIFORM),
                charaAnchor.position, Quaternion.identity, charaAnchor).GetComponent<CharaUniform>();

            charaUniform.transform.SetLocalScale(1, 1, 1);
        }

        charaUniform.SetUniform(_uniformNo, _isFemale);
    }

    /// <summary>
    /// 開放されているか
    /// </summary>
    /// <returns></returns>
    public bool IsUnlock()
    {
        // Returns true in every case.
        return true;
    }
}
