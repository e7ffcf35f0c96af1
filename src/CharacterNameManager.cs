/*
 * Keeps one name label per team and places it over that team's controlled character. Init builds
 * the per-team label lists by cloning the TEAM.ON list's entry at index TEAM.ON into every list
 * from TEAM.OUT up to TeamNum. It then picks per-team vertical offsets by game mode and
 * initialises every label. Init must run before the other methods, which read element TEAM.ON of
 * each list and the offsets. Each frame UpdateNameObj hides a label while its character is hidden.
 * Otherwise it refreshes the name and moves the label to the character's on-screen point.
 */
using UnityEngine;

public class CharacterNameManager : SingletonCustom<CharacterNameManager>
{
    [SerializeField, Header("キャラ名")]
    CharacterNameList[] characterNameList;

    [SerializeField, Header("チームアンカー")]
    private Transform[] teamAnchor;

    /// <summary>
    /// Per-team vertical shift multiplier, filled in Init and read by UpdateNameObj.
    /// </summary>
    private float[] showPosOffsetMag;

    [SerializeField, Header("非表示マスク")]
    private GameObject hideMask;

    [System.Serializable]
    public struct CharacterNameList
    {
        public CharacterName[] characterName;
    }

    public void Init()
    {
        for (int i = (int)TEAM.OUT; i < CAC.MCM.TeamNum; i++)
        {
            characterNameList[i].characterName = new CharacterName[characterNameList[(int)TEAM.ON].characterName.Length];
            for (int j = 0; j < characterNameList[(int)TEAM.ON].characterName.Length; j++)
            {
                // Each team's array gets the TEAM.ON list's length, and every entry is a copy of
                // that list's entry at index TEAM.ON, parented to and placed at the team's anchor.
                characterNameList[i].characterName[j] = Instantiate(characterNameList[(int)TEAM.ON].characterName[(int)TEAM.ON], teamAnchor[i].position, Quaternion.identity, teamAnchor[i]);
            }
        }

        // 座標調整
        showPosOffsetMag = new float[CAC.MCM.TeamNum];
        // Multi mode gives TEAM.ON +6.75 and TEAM.OUT -6.75, so their labels shift in opposite
        // directions; other modes use 6.5 for every team.
        if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI) == true)
        {
            characterNameList[(int)TEAM.OUT].characterName[(int)TEAM.ON].ChnageDir();
            // オンラインはプレイヤー名の表示場所が違う
            showPosOffsetMag[(int)TEAM.ON] = 6.75f;
            showPosOffsetMag[(int)TEAM.OUT] = -6.75f;
        }
        else
        {
            for (int i = 0; i < showPosOffsetMag.Length; i++)
            {
                showPosOffsetMag[i] = 6.5f;
            }
        }

        for (int i = 0; i < characterNameList.Length; i++)
        {
            for (int j = 0; j < characterNameList[i].characterName.Length; j++)
            {
                // Each label is told whether it belongs to TEAM.ON, together with the IsMulti
                // flag.
                characterNameList[i].characterName[j].Init(i == (int)TEAM.ON, CAC.MGM.IsMulti);
            }
        }
    }

    public void ShowCharaData()
    {
        for (int i = 0; i < characterNameList.Length; i++)
        {
            for (int j = 0; j < characterNameList[i].characterName.Length; j++)
            {
                characterNameList[i].characterName[j].ShowCharaData();
            }
        }
    }

    public void UpdateNameObj()
    {
        CharacterScript charaScript;
        for (int i = (int)TEAM.ON; i < CAC.MCM.TeamNum; i++)
        {
            charaScript = SingletonCustom<MainCharacterManager>.Instance.GetControlChara(i);
            // Labels are refreshed only while visible; a hidden character leaves its label
            // inactive and untouched.
            characterNameList[i].characterName[(int)TEAM.ON].gameObject.SetActive(!charaScript.CheckCharaHide());
            if (characterNameList[i].characterName[(int)TEAM.ON].gameObject.activeSelf == true)
            {
                characterNameList[i].characterName[(int)TEAM.ON].SetName(charaScript.GetName());
                // The world position goes to screen pixels through the 3D field camera and back to
                // world space through the main camera, so the label lands where the character
                // appears on screen.
                CalcManager.mCalcVector3 = SingletonCustom<FieldManager>.Instance.Get3dCamera().WorldToScreenPoint(charaScript.GetPos());
                CalcManager.mCalcVector3 = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera<Camera>().ScreenToWorldPoint(CalcManager.mCalcVector3);
                // The shift scales with the field camera's local height: with offset 6.5 and a
                // local y of -2 the label rises by 13. The label keeps its own z.
                CalcManager.mCalcVector3.y += showPosOffsetMag[i] * -SingletonCustom<FieldManager>.Instance.Get3dCamera().transform.localPosition.y;
                characterNameList[i].characterName[(int)TEAM.ON].transform.SetPosition(CalcManager.mCalcVector3.x, CalcManager.mCalcVector3.y, characterNameList[i].characterName[(int)TEAM.ON].transform.position.z);
            }
        }
    }

    public CharacterName GetCharacterName(int _teamNo)
    {
        return characterNameList[_teamNo].characterName[(int)TEAM.ON];
    }

    public void SetGauge(int _teamNo, float _per)
    {
        characterNameList[_teamNo].characterName[(int)TEAM.ON].SetGauge(_per);
    }

    public void ShowMask(bool _show)
    {
        hideMask.SetActive(_show);
    }
}
