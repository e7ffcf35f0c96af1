/*
 * Keeps the stage list as name and thumbnail pairs, and loads each stage prefab from Resources the
 * first time it is requested, caching it by index. Awake sizes the cache to the thumbnail list.
 * GetStagePref fills an entry by loading Stage/ plus that entry's name the first time its index is
 * requested. InstantiateObj and GetStageData both read through that cache.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StageListManager : SingletonCustom<StageListManager> {

    [System.Serializable]
    public class StageThumbnail
    {
        [SerializeField]
        public string objName;
        [SerializeField]
        public Sprite thumbnail;
    }
    public List<StageThumbnail> thumbnails;

    [SerializeField, Header("ステージプレハブリスト")]
    public StageData[] objListPref = default;

    void Awake()
    {
        // Replaces whatever objListPref held from serialization with an empty array as long as
        // thumbnails, so every prefab is loaded on demand.
        objListPref = new StageData[thumbnails.Count];
    }

    //------------------------------------------------//
    // 
    //  オブジェクト生成
    // 
    //------------------------------------------------//
    public T InstantiateObj<T>(int _no, Vector3 _pos, Quaternion _rot)
    {
        GameObject instance = Instantiate(GetStagePref(_no).gameObject, _pos, _rot);
        
        // The clone is created for any T, but it is returned only when GameObject is requested;
        // other types get default(T).
        if (typeof(T) == typeof(GameObject))
        {
            return (T)Convert.ChangeType(instance, typeof(T));
        }

        return default(T);
    }

    //------------------------------------------------//
    // 
    //  ステージのプレハブを取得
    // 
    //------------------------------------------------//
    private StageData GetStagePref(int _no)
    {
        //参照されている配列を取得 取得したい番号
        if (objListPref[_no] == null)
        {
            // There is no range check here, unlike GetThumbnailSprite; each index is loaded once
            // and then reused.
            objListPref[_no] =
                (Resources.Load("Stage/" + thumbnails[_no].objName) as GameObject).GetComponent<StageData>();
        }
        return objListPref[_no];
    }

    //------------------------------------------------//
    // 
    //  ステージデータを取得
    // 
    //------------------------------------------------//
    public StageData GetStageData(int _no)
    {
        return GetStagePref(_no);
    }

    //------------------------------------------------//
    // 
    //  サムネイルスプライトを取得
    // 
    //------------------------------------------------//
    public Sprite GetThumbnailSprite(int _no)
    {
        // Out-of-range indexes, negatives included, give null.
        if (_no > thumbnails.Count - 1 || _no < 0)
        {
            return null;
        }
        return thumbnails[_no].thumbnail;
    }

    //------------------------------------------------//
    // 
    //  ステージ数を取得
    // 
    //------------------------------------------------//
    public int GetStageNum()
    {
        return thumbnails.Count;
    }
}
