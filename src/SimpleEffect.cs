/*
 * Removes its GameObject once lifeTime seconds have been handed to WaitAfterExec in Start.
 */
using UnityEngine;

//--------------------------------------
// エフェクト
//--------------------------------------
public class SimpleEffect : MonoBehaviourExtension {
    /// <summary>
    /// Set in the Inspector. It defaults to 0 when not assigned.
    /// </summary>
    [SerializeField, Header("削除までの時間")]
    private float lifeTime;



    //--------------------------------------
    // Start
    //--------------------------------------
    private void Start() {
        // 一定時間後に削除
        WaitAfterExec(lifeTime, () => {
            Destroy(gameObject);
        });
    }



}
