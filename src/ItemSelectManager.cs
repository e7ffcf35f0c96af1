/*
 * Shows one selectable item as a rotatable 3D preview with its name, description, rarity marks and
 * owned and usable counts. CreateItem builds or reuses a front and back instance of the chosen
 * item under a shared rotation root, then refreshes the labels and starts the rarity animation.
 * Update turns that root by touch drag, or spins it slowly after a one-second wait until the
 * player first touches it. GetSelectItemNo and NotRestOfNum read the state that the last
 * CreateItem call left behind.
 */
using UnityEngine;
using TMPro;

public class ItemSelectManager : MonoBehaviour
{
    //=========================================
    // アイテム本体関連
    //=========================================
    [SerializeField]
    [Header("回転速度")]
    float ROT_SPEED = 0.5f;

    [SerializeField]
    [Header("アイテム回転操作ルート")]
    Transform rootItemOperation;

    /// <summary>
    /// Cache of created front instances, indexed by item number and sized to the item list count on
    /// first use; a slot stays null until that item is first shown.
    /// </summary>
    ItemData[]  itemObj;
    /// <summary>
    /// Back-side partners of itemObj, kept at the same index so the two are always created, shown
    /// and hidden together.
    /// </summary>
    ItemData[]  backItemObj;

    [SerializeField]
    [Header("アイテム生成アンカー")]
    Transform itemCreateAnchor;

    [SerializeField]
    [Header("アイテム所持数アンカー")]
    GameObject itemHaveNumAnchor;

    [SerializeField]
    [Header("アイテム使用可能数アンカー")]
    GameObject itemCanUseNumAnchor;

    [SerializeField]
    [Header("レア度アンカー")]
    GameObject rarityAnchor;

    int     selectItemNo;

    /// <summary>
    /// アイテム生成
    /// </summary>
    public void CreateItem(int _no , int _nowUerItemNo, bool _init = false)
    {
        //---------------------------------------------
        // 使用コの選択(通常とバック)
        selectItemNo = _no;

        //---------------------------------------------
        // アイテム作成
        if (itemObj == null)
        {
            itemObj = new ItemData[SingletonCustom<ItemListManager>.Instance.GetNum()];
            backItemObj = new ItemData[SingletonCustom<ItemListManager>.Instance.GetNum()];
        }

        //---------------------------------------------
        // 回転リセット
        rootItemOperation.SetEulerAngles(0, 0, 0);

        // Instances are created once per item number and then reused, so showing an item again
        // only toggles visibility.
        if (itemObj[selectItemNo] == null)
        {
            // アイテムオブジェクト
            itemObj[selectItemNo] = SingletonCustom<ItemListManager>.Instance.InstantiateObj(selectItemNo, itemCreateAnchor.position, Quaternion.identity, null);
            backItemObj[selectItemNo] = SingletonCustom<ItemListManager>.Instance.InstantiateObj(selectItemNo, itemCreateAnchor.position, Quaternion.identity, null);

            // ルートに設定
            itemObj[selectItemNo].transform.parent = rootItemOperation;
            backItemObj[selectItemNo].transform.parent = rootItemOperation;

            // 表と裏を適切な位置に
            itemObj[selectItemNo].transform.SetLocalPositionZ(-OFFSET_ITEM_POS);
            backItemObj[selectItemNo].transform.SetLocalPositionZ(OFFSET_ITEM_POS);
            backItemObj[selectItemNo].transform.SetLocalEulerAnglesY(180);

            // サイズ調整
            itemObj[selectItemNo].transform.SetLocalScale(ITEM_SIZE_CORR, ITEM_SIZE_CORR, 1);
            backItemObj[selectItemNo].transform.SetLocalScale(ITEM_SIZE_CORR, ITEM_SIZE_CORR, 1);
        }

        //------------------------------
        // パネル色
        itemPlate.material.color = itemObj[selectItemNo].panelColor;

        //------------------------------
        // スプライト優先度
        itemObj[selectItemNo].transform.Find("Panel").GetComponent<tk2dSprite>().SortingOrder = -1;
        backItemObj[selectItemNo].transform.Find("Panel").GetComponent<tk2dSprite>().SortingOrder = -1;

        //------------------------------
        // 表示ON/OFF
        for (int i = 0; i < itemObj.Length; i++)
        {
            // Only items that have been created are toggled, and exactly the selected pair stays
            // active, which is what GetSelectItemNo relies on.
            if (itemObj[i] != null)
            {
                itemObj[i].gameObject.SetActive(i == selectItemNo);
                backItemObj[i].gameObject.SetActive(i == selectItemNo);
            }
        }

        //---------------------------------------------
        // 状態リセット
        rotIntervalTime = 1.0f;
        isAutoRot = true;

        //---------------------------------------------
        // アイテム名
        itemNameText.text = "";
        itemNameText.text = itemObj[selectItemNo].name;
        tk2dSlicedSprite nameSp = itemNameText.transform.parent.GetComponent<tk2dSlicedSprite>();
        // The plate is sized to the text width plus 73 of padding; for example a 200-wide name
        // gives a 273-wide plate, and a width of zero or less falls back to 116.01.
        float width_name = itemNameText.preferredWidth;
        if (width_name <= 0)
        {
            width_name = 116.01f;
        }
        nameSp.dimensions = new Vector2(width_name + 73.0f, 63);

        //---------------------------------------------
        // アイテム説明
        itemInfoText.text = "";
        itemInfoText.text = itemObj[selectItemNo].info;
        tk2dSlicedSprite infoSp = itemInfoText.transform.parent.GetComponent<tk2dSlicedSprite>();
        float width_info = itemInfoText.preferredWidth;
        if (width_info <= 0)
        {
            width_info = 180.29f;
        }
        infoSp.dimensions = new Vector2(width_info + 75, 63);

        //------------------------------
        // 説明文位置調整
        infoSp.transform.SetPositionX(nameSp.transform.position.x + nameSp.dimensions.x + 10.0f);

        //------------------------------
        // レア度
        switch (itemObj[selectItemNo].rarity)
        {
            // Each rarity case lays out one, two or three marks centred around the plate and hides
            // the rest; a rarity value matching no case leaves the marks as they were.
            case GameDataParams.Rarity.NORMAL:
                rarity[0].transform.SetLocalPositionX(-53.6f);
                rarity[0].SetActive(true);
                rarity[1].SetActive(false);
                rarity[2].SetActive(false);
                break;

            case GameDataParams.Rarity.RARE:
                rarity[0].transform.SetLocalPositionX(-82.0f);
                rarity[1].transform.SetLocalPositionX(-26.2f);
                rarity[0].SetActive(true);
                rarity[1].SetActive(true);
                rarity[2].SetActive(false);
                break;

            case GameDataParams.Rarity.SUPER_RARE:
                rarity[0].transform.SetLocalPositionX(-110.0f);
                rarity[1].transform.SetLocalPositionX(-53.6f);
                rarity[2].transform.SetLocalPositionX(2.3f);
                rarity[0].SetActive(true);
                rarity[1].SetActive(true);
                rarity[2].SetActive(true);
                break;
        }

        // 見えないようにする
        for (int i = 0; i < rarity.Length; i++)
        {
            iTween.Stop(rarity[i]);
            // Every mark is moved to Y -53 and that spot is stored as its resting position, which
            // AnimationRarity returns to after starting each mark above it.
            rarity[i].transform.SetLocalPositionY(-53);
            rarityDefaultPos[i] = rarity[i].transform.localPosition;
        }

        // The rarity value cast to int decides how many marks AnimationRarity fades in, namely
        // that value plus one.
        AnimationRarity((int)itemObj[selectItemNo].rarity);

        //------------------------------
        // 編集モード表示
        itemHaveNumAnchor.SetActive(GameSaveData.IsEditSchoolData());

        // なしのときは非表示
        if (selectItemNo == 0)
        {
            itemHaveNumAnchor.SetActive(false);
            itemCanUseNumAnchor.SetActive(false);
            rarityAnchor.SetActive(false);
            itemInfoText.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            itemHaveNumAnchor.SetActive(true);
            itemCanUseNumAnchor.SetActive(true);
            rarityAnchor.SetActive(true);
            itemInfoText.transform.parent.gameObject.SetActive(true);
        }

        //------------------------------
        // 所持数
        itemUseNum = GameSaveData.GetItemUseNum(selectItemNo);

        // When the shown item is the one currently in use, one use is dropped from the count so
        // that item still counts as available; for example owned 3, used 2 and already equipped
        // gives used 1 and a usable count of 2.
        if (_nowUerItemNo == selectItemNo)
        {
            itemUseNum -= 1;
        }

        itemHaveNum = GameSaveData.GetItemHaveNum( selectItemNo );
        itemHaveNumText.text = itemHaveNum.ToString();
        itemCanUseNumText.text = (itemHaveNum - itemUseNum).ToString();
    }

    //----------------------------------
    // アニメーション
    const float POWER_ANIM_TIME = 0.2f;
    const float CONTROL_ANIM_TIME = 0.3f;
    const float RARITY_ANIM_TIME = 0.3f;
    const float RARITY_ANIM_INTERVAL = 0.08f;
    int nowAnimRarityNo = 0;

        //----------------------------------
        // プレートサイズ度
    [SerializeField]
    [Header("アイテムプレート")]
    MeshRenderer itemPlate;

    /// <summary>
    /// アニメーション
    /// </summary>
    void AnimationRarity( int _rarity )
    {
        // Stops the alpha tweens still running on this object from a previous call so they cannot
        // overwrite the new fade.
        iTween.Stop(gameObject);

        // 初期化
        for( int i = 0; i < rarity.Length; i++ )
        {
            rarity[i].GetComponent<tk2dSprite>().color = new Color(1.0f, 1.0f, 1.0f, 0);
            rarity[i].transform.localPosition = rarityDefaultPos[i];
            // With zero time this moves each mark instantly 20 units above its resting spot, and
            // the marks start fully transparent, so the later tweens fade and drop them into
            // place.
            iTween.MoveTo(rarity[i], iTween.Hash("y", rarity[i].transform.localPosition.y + 20.0f, "delay", 0, "time", 0, "islocal", true, "easetype", iTween.EaseType.linear));
        }


        nowAnimRarityNo = 0;
        // Marks are staggered by 0.08 seconds; for example mark 2 starts fading at 0.16 seconds
        // and starts dropping at 0.26, finishing at 0.56.
        for ( int i = 0; i < _rarity + 1; i++ )
        {
            // 透明度アニメーション
            iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1.0f, "delay", RARITY_ANIM_INTERVAL * i, "time", RARITY_ANIM_TIME, "easetype", iTween.EaseType.linear, "onupdate", "SetRarityAlpha" + i));

            // 移動アニメーション
            iTween.MoveTo(rarity[i], iTween.Hash("y", rarityDefaultPos[i].y, "delay", RARITY_ANIM_INTERVAL * i + 0.1f, "time", RARITY_ANIM_TIME, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        }
    }

    /// <summary>
    /// 透明度補間
    /// </summary>
    void SetRarityAlpha0( float _value ){    rarity[0].GetComponent<tk2dSprite>().color = new Color(1.0f, 1.0f, 1.0f, _value);}
    /// <summary>
    /// Each callback sets one mark to white with the tweened alpha, from 0 to 1.
    /// </summary>
    void SetRarityAlpha1( float _value ){    rarity[1].GetComponent<tk2dSprite>().color = new Color(1.0f, 1.0f, 1.0f, _value);}
    void SetRarityAlpha2( float _value ){    rarity[2].GetComponent<tk2dSprite>().color = new Color(1.0f, 1.0f, 1.0f, _value);}
    void SetRarityAlpha3( float _value ){    rarity[3].GetComponent<tk2dSprite>().color = new Color(1.0f, 1.0f, 1.0f, _value);}
    void SetRarityAlpha4( float _value ){    rarity[4].GetComponent<tk2dSprite>().color = new Color(1.0f, 1.0f, 1.0f, _value );}

    //=========================================
    // ボタン
    //=========================================
    bool                isTouch;
    bool                isAutoRot;
    /// <summary>
    /// Holds the resting positions recorded in CreateItem, one per rarity mark, for up to five
    /// marks.
    /// </summary>
    Vector3[]           rarityDefaultPos = new Vector3[5];

    [SerializeField]
    [Header("タッチ範囲")]
    GameObject hitCheckArea;
    [SerializeField]
    [Header("アイテム名テキスト")]
    TextMeshPro itemNameText;
    [SerializeField]
    [Header("アイテム情報テキスト")]
    TextMeshPro itemInfoText;
    [SerializeField]
    [Header("レア度")]
    GameObject[] rarity;
    [SerializeField]
    [Header("アイテムサイズ補正")]
    float ITEM_SIZE_CORR = 1.0f;
    [SerializeField]
    [Header("アイテム所持数")]
    TextMeshPro itemHaveNumText;
    [SerializeField]
    [Header("アイテム使用可能数")]
    TextMeshPro itemCanUseNumText;

    // タッチして回転させている時間
    float rotIntervalTime;

    // 使用数、所持数
    int     itemUseNum;
    int     itemHaveNum;

    /// <summary>
    /// Half the distance between the front and back instances along the root's local Z.
    /// </summary>
    const float OFFSET_ITEM_POS = 15.0f;

    void Update()
    {

        //---------------------------
        // タッチチェック
        if( SingletonCustom<TouchManager>.Instance.TouchFlg() )
        {
            // A touch counts only if it hits the touch area, but once started the drag continues
            // until the touch ends, even if the finger leaves the area.
            if( SingletonCustom<TouchManager>.Instance.CheckHitObject( hitCheckArea ) )
            {
                isTouch = true;
                // Auto rotation stays off after the first touch until the next CreateItem call
                // turns it back on.
                isAutoRot = false;
            }
        }
        else
        {
            isTouch = false;
        }

        //------------------------
        // タッチしていたら
        if ( isTouch )
        {
            // Vertical drag turns the root about X and horizontal drag turns it about Y in the
            // opposite direction, using the raw delta as degrees for this frame.
            CalcManager.mCalcVector3.x = SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().y;
            CalcManager.mCalcVector3.y = -SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().x;
            CalcManager.mCalcVector3.z = 0;
            rootItemOperation.Rotate(CalcManager.mCalcVector3);
        }

        //------------------------
        // 通常時は回転する
        if( isAutoRot )
        {
            // まだ回せないなら終了
            if( rotIntervalTime >= 0 )
            {
                rotIntervalTime -= Time.deltaTime;
                return;
            }

            // ROT_SPEED is in degrees per second around the root's Y axis, so the default 0.5
            // turns once in about 720 seconds.
            rootItemOperation.Rotate(0, ROT_SPEED * Time.deltaTime, 0);
        }
    }

    // 選択アイテム番号を返す
    public int GetSelectItemNo()
    {
        // Returns the first created item whose front instance is active, which after CreateItem is
        // the selected item, or 0 if none is active; it needs CreateItem to have created the array
        // first.
        for( int i = 0; i < itemObj.Length; i++ )
        {
            if( itemObj[i] != null )
            {
                if( itemObj[i].gameObject.activeSelf )
                {
                    return i;
                }
            }
        }

        return 0;
    }

    public bool NotRestOfNum()
    {
       // True when nothing is left to use, comparing the use count as adjusted in CreateItem for
       // the equipped item against the owned count.
       return  itemUseNum >= itemHaveNum;
    }
}
