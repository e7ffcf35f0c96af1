/*
 * In Awake, the object is active only while debug is on; when hidden, it is also moved to local Y
 * 2000. DebugManager.Instance must already exist.
 */
using UnityEngine;

public class DebugObject : MonoBehaviour
{
    void Awake()
    {
        //デバッグ時のみ表示し、非表示時は画面外へ移動する
        this.gameObject.SetActive( DebugManager.Instance.IsDebug( DebugManager.DEBUG_TYPE.MAX ) );
        if( !this.gameObject.activeSelf )
        {
            this.transform.SetLocalPositionY( 2000f );
        }

    }
}
