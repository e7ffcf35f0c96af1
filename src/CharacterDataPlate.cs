/*
 * Drives one character's row on a team edit screen, showing the name field, the swim-type label
 * and its coloured underlay, the equipped item icon and the medley mark. Init must run first,
 * because it stores the row's character number and the callbacks; SetCharacterData then loads that
 * character's values from SchoolData for a school. The Update methods apply edits made elsewhere.
 * The click handlers only forward the character number to the owner's callbacks. While the
 * medley-setting button is visible, the swim-type, item and name-input handlers return early; the
 * medley flag handler does not.
 */
using UnityEngine;

using System;

public class CharacterDataPlate : MonoBehaviour
{
    //--------------------------

    [SerializeField, Header("泳法")]
    tk2dSpriteController swimType;

    [SerializeField, Header("泳法下敷き")]
    tk2dSlicedController swimTypeBack;

    [SerializeField, Header("キャラ名")]
    InputFieldCustom characterName;

    [SerializeField, Header("編集不可フェード")]
    GameObject lockFade;

    [SerializeField, Header("メドレー選手設定ボタン")]
    GameObject setMedleyCharaBtn;

    int characterNo;
    SchoolData.CharacterData characterData = new SchoolData.CharacterData();
    ItemData itemObj;

    Action<int> callBackSwimTypeBtn;
    Action<int> callBackItemBtn;
    Action<int> callBackInputStart;
    Action<int> callBackIsMedleyChara;



    /// <summary>
    /// Uniform scale applied to the item icon's x and y so that the item prefab fits inside the
    /// button underlay.
    /// </summary>
    float ITEM_SIZE_CORR = 0.27f;

    const string PLATE_TEX_BACK = "underlay70";
    const string PLATE_TEX_BREAST = "underlay71";
    const string PLATE_TEX_BUTTERFLY = "underlay72";
    const string PLATE_TEX_FREE = "underlay86";

    [SerializeField,Header("強化アイテムボタン背景")]
    Transform itemBtnUnderlay;

    string characterNameBackUp;

    [SerializeField,Header("メドレーマーク")]
    GameObject medleyMark;

    /// <summary>
    /// Every callback is optional, and null ones are skipped when a click arrives. The name field's
    /// start, complete and open-cancel events are wired here, so SetCharacterData and the input
    /// handlers depend on this having run once.
    /// </summary>
    public void Init(int _characterNo, Action<int> _callBackSwimTypeBtn = null, Action<int> _callBackItemBtn = null, Action<int> _callBackIsMedleyChara = null,Action<int> _callBackInputStart = null,Action<int> _DontEditCharacterName = null)
    {
        characterNo = _characterNo;
        callBackSwimTypeBtn = _callBackSwimTypeBtn;
        callBackItemBtn = _callBackItemBtn;
        callBackIsMedleyChara = _callBackIsMedleyChara;
        characterName.OnInputComplete = OnInputComplete;
        characterName.OnInputStart = OnInputStart;
        callBackInputStart = _callBackInputStart;

        // The lambda captures the _DontEditCharacterName argument itself, so the open-cancel event
        // calls whatever was passed to Init with this row's number.
        characterName.OnInputOpenCancel = () =>
        {
            _DontEditCharacterName(_characterNo);
        };
    }

    public void SetCharacterData(int _schoolNo, SchoolData.DataType _dataType = SchoolData.DataType.OWN)
    {
        //名前取得
        characterData.name = SchoolData.GetCharacterName(_schoolNo, characterNo, _dataType);
        characterName.Text = characterData.name;
        //泳法色指定
        swimType.TextureName = "tex_swim_text_" + characterNo.ToString();

        //泳法背景色指定
        if (characterNo == 0)
        {
            swimTypeBack.TextureName = PLATE_TEX_BACK;
        }
        else if (characterNo == 1)
        {
            swimTypeBack.TextureName = PLATE_TEX_BREAST;
        }
        else if (characterNo == 2)
        {
            swimTypeBack.TextureName = PLATE_TEX_BUTTERFLY;
        }
        else
        {
            swimTypeBack.TextureName = PLATE_TEX_FREE;
        }
        //アイテム取得
        characterData.itemNo = SchoolData.GetCharacterItemNo(_schoolNo, characterNo, _dataType);
        //メドレー選手フラグ取得
        characterData.isMedleyChara = SchoolData.GetCharacterIsMedleyChara(_schoolNo, characterNo, _dataType);
        //メドレー表示
        medleyMark.SetActive(characterData.isMedleyChara);

        // Rebuilds the icon so that it matches the itemNo that was just loaded.
        CreateItem();
    }

    /// <summary>
    /// アイテムの生成
    /// </summary>
    public void CreateItem()
    {
        // Any earlier icon is destroyed before a new one is made, so repeated calls leave one icon
        // under the underlay.
        if (itemObj != null)
        {
            Destroy(itemObj.gameObject);
        }

        // The icon is parented to itemBtnUnderlay and then placed at local z -1, which puts it in
        // front of the underlay while it moves with the button.
        itemObj = SingletonCustom<ItemListManager>.Instance.InstantiateObj(characterData.itemNo, itemBtnUnderlay.position - Vector3.forward, Quaternion.identity, itemBtnUnderlay.transform);
        itemObj.transform.SetLocalPosition(0, 0, -1.0f);
        itemObj.transform.SetLocalScale(ITEM_SIZE_CORR, ITEM_SIZE_CORR, 1.0f);
    }

    /// <summary>
    /// 強化アイテムデータの更新
    /// </summary>
    /// <param name="_itemNo"></param>
    public void UpdateItemData(int _itemNo)
    {
        characterData.itemNo = _itemNo;
        CreateItem();
    }

    /// <summary>
    /// キャラクターデータの更新
    /// </summary>
    /// <param name="_name"></param>
    /// <param name="_itemNo"></param>
    public void UpdateCharacterData(string _name, int _itemNo,bool _isMedleyChara)
    {
        characterData.name = _name;
        characterName.Text = characterData.name;
        SetMedley(_isMedleyChara);
        UpdateItemData(_itemNo);
    }

    //------------------------------
    public void SetMedley(bool _isMedleyChara)
    {
        characterData.isMedleyChara = _isMedleyChara;
        medleyMark.SetActive(characterData.isMedleyChara);
    }

    /// <summary>
    /// Saves the current name so that OnInputComplete can restore the field if the entry is
    /// rejected.
    /// </summary>
    public void OnInputStart()
    {
        if (setMedleyCharaBtn.gameObject.activeSelf)
            return;

        if (callBackInputStart != null)
            callBackInputStart(characterNo);

        characterNameBackUp = characterData.name;

    }
    /// <summary>
    /// A rejected entry, either with unusable characters or made only of blanks, restores the field
    /// from characterNameBackUp and leaves characterData.name unchanged. Only accepted text is
    /// stored.
    /// </summary>
    public void OnInputComplete(string _text)
    {
        //使用できない文字が含まれていた場合
        if (characterName.IsCanNotUseCharcterIncude)
        {
            // ReopenNameInput is passed as the dialog callback, so closing the message sends the
            // user straight back to the keyboard.
            SingletonCustom<DM>.Instance.OpenDialog(
                DM.PARAM_LIST.DIALOG_TEXT, "使用できない文字が" + System.Environment.NewLine + "入力されています" + System.Environment.NewLine + "(例:絵文字、特殊な記号等)",
                DM.PARAM_LIST.CALL_BACK, (Action)ReopenNameInput);

            characterName.Text = characterNameBackUp;
            return;

        }
        //空白の場合
        if (characterName.CheckBlankOnly(_text))
        {
            SingletonCustom<DM>.Instance.OpenDialog(
                DM.PARAM_LIST.DIALOG_TEXT, "空白文字以外の文字を" + System.Environment.NewLine + "入力してください",
                DM.PARAM_LIST.CALL_BACK, (Action)ReopenNameInput);

            characterName.Text = characterNameBackUp;
            return;
        }

        characterData.name = _text;


    }

    /// <summary>
    /// Clears the static InputFieldCustom.AllDisableFlg before opening the keyboard, so the name
    /// field takes input again after the dialog.
    /// </summary>
    public void ReopenNameInput()
    {
        InputFieldCustom.AllDisableFlg = false;
        characterName.OpenKeyboard();
    }
    public void ClickSwimTypeBtn()
    {

        //メドレーフラグ設定中は押せない
        if (setMedleyCharaBtn.gameObject.activeSelf)
            return;

        Debug.Log("泳法ボタンを押したとき");

        if (callBackSwimTypeBtn != null)
        {
            callBackSwimTypeBtn(characterNo);
        }
    }

    public void ClickItemBtn()
    {
        //メドレーフラグ設定中は押せない
        if (setMedleyCharaBtn.gameObject.activeSelf)
            return;

        Debug.Log("強化アイテムボタン");

        if (callBackItemBtn != null)
        {
            callBackItemBtn(characterNo);
        }
    }

    //-----------------------------------------

    public void ClickIsMedleyChara()
    {
        Debug.Log("メドレー選手フラグボタン");

        if(callBackIsMedleyChara != null)
        {
            callBackIsMedleyChara(characterNo);
        }
    }

    public void ShowSetMedleyCharaBtn(bool isShow)
    {
        setMedleyCharaBtn.SetActive(isShow);
    }

    //データ取得
    public SchoolData.CharacterData GetCharacterData()
    {
        return characterData;
    }

    public Transform GetSwimTypeAnchor()
    {
        return swimType.transform;
    }

    //名前入力不可切り替え
    public void LockEditCharacterName(bool _lock)
    {
        characterName.DisableFlg = _lock;
        lockFade.SetActive(_lock);
    }
}
