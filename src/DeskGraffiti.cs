/*
 * Randomly dresses a set of table sprites. Start sizes a two-column record of picks, one row per
 * sprite, and then calls SetGraffiti. For each sprite, SetGraffiti chooses a random collection, a
 * random sprite inside it and a random Y rotation. SetGraffiti can be called again later to
 * redraw, but only after Start has allocated the record.
 */
using UnityEngine;

/// <summary>
/// テーブルのイタズラ書き処理
/// </summary>
public class DeskGraffiti : SingletonCustom<DeskGraffiti> {
    [Header( "スプライトコレクション" )]
    [SerializeField] private tk2dSpriteCollectionData[] arrayCollectionData = default;

    //配列
    [Header( "画像配列" )]
    [SerializeField] private tk2dSprite[] arraySprite = default;
    private int[,] selectData;

	void Start () {
        selectData = new int[arraySprite.Length, 2];
        SetGraffiti();
	}

    public void SetGraffiti() {
        for (int i = 0; i < arraySprite.Length; i++) {
            int _getcol = UnityEngine.Random.Range( 0, arrayCollectionData.Length );
            // Integer Random.Range excludes the top, so a collection holding 4 sprites yields an
            // index from 0 to 3. Picks are independent, so two sprites can show the same image.
            int _getidx = UnityEngine.Random.Range( 0, arrayCollectionData[_getcol].Count );

            selectData[i, 0] = _getcol;
            selectData[i, 1] = _getidx;
            arraySprite[i].SetSprite( arrayCollectionData[_getcol], _getidx );
            arraySprite[i].transform.SetEulerAnglesY( UnityEngine.Random.Range( 0f, 360f ) );
        }
    }

    //選ばれているかどうか
    private bool CheckAlreadySelected(int _col, int _idx) {
        for (int i = 0; i < selectData.GetLength( 0 ); i++) {
            if (selectData[i, 0] == _col && selectData[i, 1] == _idx) {
                return true;
            }
        }

        return false;
    }
}
