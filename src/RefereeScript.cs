using UnityEngine;

/// <summary>
/// レフリー
/// </summary>
public class RefereeScript : MonoBehaviour {
    /*制御部品*/
    [Header( "身体パーツ" )]
    [SerializeField] private Transform[] bodyParts = default;

    /*変数*/
    float neutralInterval;

    //スピード関係
    float neckRotSpeed = 10f;
    float maxRot = 60f;
}
