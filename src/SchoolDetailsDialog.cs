/*
 * Shows a school's details: its name, the characters on each data plate and the team status
 * gauges. The Instance property finds or creates the single dialog, and OnEnable destroys any
 * second copy that appears. Callers use one of two OpenDialog overloads, one taking a school
 * number and data type and one taking an opponent number. Both set the name, open the dialog
 * through the base class, and then fill the plates and gauges.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/*---------------------------------------------
 * 学校詳細ダイアログ
 -------------------------------------------------- */
public class SchoolDetailsDialog : SimpleDialogBase
{
    /// <summary>
    /// インスタンス
    /// </summary>
    private static SchoolDetailsDialog instance;
    /// <summary>
    /// Lazy lookup: it first searches the scene, then instantiates the prefab from Resources under
    /// the scene manager's transform, and it logs when no object comes back.
    /// </summary>
    public static SchoolDetailsDialog Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<SchoolDetailsDialog>();

                if (instance == null)
                {
                    GameObject origine = (GameObject)GameObject.Instantiate(Resources.Load("Scene_SchoolDetailsDialog"), 
                                                                            SingletonCustom<SceneManager>.Instance.transform);

                    if (origine)
                    {
                        instance = origine.GetComponent<SchoolDetailsDialog>();
                    }
                    else
                    {
                        Debug.Log("Scene_SchoolDetailsDialog is nothing");
                    }
                }
            }

            return instance;
        }
    }

    /// <summary>
    /// インスタンスチェック
    /// 返り値：true:同一 false：別
    /// </summary>
    /// <returns></returns>
    protected bool CheckInstance()
    {
        // A copy that is not the registered instance destroys its own GameObject and returns
        // false.
        if (this == Instance)
        {
            return true;
        }

        Destroy(this.gameObject);

        return false;
    }

    public void OnEnable()
    {
        CheckInstance();
        Resume();
    }

    public void OnDestroy()
    {
        // The static reference is cleared only when the registered instance itself is destroyed,
        // so the next Instance access searches again.
        if (this == Instance)
        {
            instance = null;
        }
    }

    /// <summary>
    /// 復帰
    /// </summary>
    public virtual void Resume()
    {

    }

    [SerializeField, Header("学校名")]
    private TextMeshPro schoolName;

    [SerializeField, Header("ゲージリスト")]
    private TeamStatusParamGauge[] teamStatusParamGauge;

    [SerializeField, Header("選手データ")]
    private CharacterDataPlate[] charaData;

    /// <summary>
    /// ダイアログを開く
    /// </summary>
    /// <param name="_schoolNo">学校No</param>
    /// <param name="_dataType">データの種類</param>
    public void OpenDialog(int _schoolNo, SchoolData.DataType _dataType)
    { 
        // The NORMAL name form is used for the given data type; the name is set before Open is
        // called.
        schoolName.text = SchoolData.GetSchoolName(_schoolNo, SchoolData.SchoolNameType.NORMAL, _dataType);

        Open();
        SettingCharacterData(SchoolData.GetCharacters(_schoolNo, _dataType));
        ShowStatusParamGauge(SchoolData.GetTeamStatusData(_schoolNo, _dataType));
    }

    /// <summary>
    /// ダイアログを開く
    /// </summary>
    /// <param name="_playerNo">対戦相手No</param>
    public void OpenDialog(int _playerNo)
    {
        // Fetches the opponent's combined record with the ALL parameter type and MainGameMode.MAX,
        // then takes the name, characters and status from that one record.
        SchoolData.SchoolTeamData phrase = SchoolData.GetCommonSchoolData(_playerNo, SchoolData.ParamType.ALL, GameSaveData.MainGameMode.MAX);
        schoolName.text = phrase.schoolName;

        Open();

        SettingCharacterData(phrase.characters);
        ShowStatusParamGauge(phrase.teamStatus);
    }

    /// <summary>
    /// キャラクターデータ設定
    /// </summary>
    /// <param name="_charaData"></param>
    private void SettingCharacterData(SchoolData.CharacterData[] _charaData)
    {
        // Loops over the plates, so the source array must have at least as many entries as there
        // are plates; each plate is updated and then has CreateItem called.
        for (int i = 0; i < charaData.Length; i++)
        {
            charaData[i].UpdateCharacterData(_charaData[i].name, _charaData[i].itemNo, _charaData[i].isMedleyChara);
            charaData[i].CreateItem();
        }
    }

    /// <summary>
    /// ステータスゲージを表示
    /// </summary>
    /// <param name="_teamStatusData">ステータス情報</param>
    private void ShowStatusParamGauge(SchoolData.TeamStatusData _teamStatusData)
    {
        for (int i = 0; i < teamStatusParamGauge.Length; i++)
        {
            // Passes null for all three callbacks, so unlike on the team status screen no arrow or
            // scale handler is attached.
            teamStatusParamGauge[i].SetGaugeData(i, _teamStatusData.statusParams[i], null, null, null);
        }
    }

    #region ボタン

    /// <summary>
    /// とじるを押す
    /// </summary>
    public void ClickCloseBtn()
    {
        // A press rejected by the base class's IsBtnActive neither closes the dialog nor plays a
        // sound.
        if (IsBtnActive() == false) { return; }

        Close();

        // 効果音
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    #endregion 
}
