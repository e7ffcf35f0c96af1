/*
 * Fills one selection button with a racket: it records the racket number, replaces the button's
 * preview model and shows a mark when extra colors of that racket are unlocked.
 */
using UnityEngine;

public class OnlineSelectList : MonoBehaviour {
    public int index;

    // 消しゴムの画像
    GameObject selectRacketObj;

    //ラケットを表示するマネージャ
    [SerializeField]
    private BatListManager racketListManager;

    // 色違いくんアイコン
    [SerializeField]
    private GameObject colorIcon;

    public void SetRacket(int _index)
    {
        // The number is stored before the range check, so GetIndex returns it even when an
        // out-of-range number leaves the model and icon unchanged.
        index = _index;

        // インデックスがリストより大きければ返す
        if (GameDataParams.GetRacketNum() <= _index)
            return;

        // ボタンにラケット画像をはっつける
        CreateSelectRacket(index);


        // どれくらいアンロック状態かを調べる
        int otherColorNum = GameSaveData.GetUnlockBatOtherColorNum(_index);
        // One extra color shows other_color_mark and two show other_color_mark_2; a higher count
        // keeps whatever sprite the icon already had but still shows it.
        if (otherColorNum >= 1)
        {
            if (otherColorNum == 1)
            {
                colorIcon.GetComponent<tk2dSprite>().SetSprite("other_color_mark");
            }
            else if (otherColorNum == 2)
            {
                colorIcon.GetComponent<tk2dSprite>().SetSprite("other_color_mark_2");
            }
            colorIcon.SetActive(true);
        }
        else
        {
            colorIcon.SetActive(false);
        }


    }

    public int GetIndex()
    {
        return index;
    }



    //****************************************************
    //	ラケットを作成
    //****************************************************
    void CreateSelectRacket(int _no)
    {
        // 前のオブジェクト
        if (selectRacketObj != null)
            Destroy(selectRacketObj);


        // ラケットを繊維
        selectRacketObj = racketListManager.InstantiateObj<GameObject>( _no, this.gameObject.transform.position, Quaternion.identity );
        // The previous preview is destroyed first, so a button holds one model; its scale and
        // offset are the button values times 0.8, with depth pushed to -50.
        selectRacketObj.transform.parent = this.gameObject.transform;
        selectRacketObj.transform.localScale = GameDataParams.GetRacketData(_no).buttonSize * 0.8f;
        selectRacketObj.transform.localPosition = GameDataParams.GetRacketData(_no).buttonOffset * 0.8f;
        selectRacketObj.transform.SetLocalPositionZ(-50.0f);
        selectRacketObj.transform.eulerAngles = GameDataParams.GetRacketData(_no).eulerAngles;
    }
}
