/*
 * Runs a background train back and forth along local Z. It waits a random interval, then crosses
 * at a fixed speed from one end at plus or minus 30 to the other while iTween shakes the train
 * model. On arrival it jumps to a randomly chosen start end and waits again. Each departure also
 * picks a normal or rare material and schedules the train sound two seconds later.
 */
using UnityEngine;

/// <summary>
/// 電車
/// </summary>
public class TrainScript : MonoBehaviour {
    const float TRAIN_SPEED = 5f;

    private Vector3 trainPos = Vector3.zero;

    [Header( "電車のオブジェクト" )]
    [SerializeField] private GameObject trainObj = default;
    [Header( "電車メッシュ" )]
    [SerializeField] private MeshRenderer[] trainMesh = default;
    [Header( "電車マテリアル" )]

    [SerializeField] private Material[] trainMaterial = default; //0が通常、1がレア

    /// <summary>
    /// Index 0 holds the -30 end and index 1 the +30 end. A Dir value doubles as this index, so
    /// LEFT starts at -30 and moves up, while RIGHT starts at +30 and moves down.
    /// </summary>
    private float[] initPos = new float[2];
    private bool isMoveTrain;
    private float intervalCount;
    private int intervalTime;

    private enum Dir {
        LEFT,
        RIGHT,
    }

    Dir dirType;

    private bool isChangeColor;

    void Start () {
        initPos[0] = -30;
        initPos[1] = 30;

        int _randPos = UnityEngine.Random.Range( 0, 2 );
        transform.SetLocalPositionZ( initPos[_randPos] );
        trainPos = transform.localPosition;

        // Integer Random.Range excludes the top, so the first wait is 5 to 10 seconds and later
        // waits are 10 to 20.
        intervalTime = UnityEngine.Random.Range( 5, 11 );

        dirType = (Dir)_randPos;
	}
	
	void Update () {
        if (isMoveTrain) {
            trainPos = transform.localPosition;
            if (dirType == Dir.LEFT) {
                // At 5 units per second, the 60-unit crossing takes about 12 seconds.
                trainPos.z += TRAIN_SPEED * Time.deltaTime;
            } else if (dirType == Dir.RIGHT) {
                trainPos.z -= TRAIN_SPEED * Time.deltaTime;
            }
            transform.localPosition = trainPos;

            //初期位置に達したら止める
            if (transform.localPosition.z >= initPos[1] && dirType == Dir.LEFT ||
                transform.localPosition.z <= initPos[0] && dirType == Dir.RIGHT) {

                dirType = (Dir)UnityEngine.Random.Range( 0, 2 );
                isMoveTrain = false;
                transform.SetLocalPositionZ( initPos[(int)dirType] );

                intervalTime = UnityEngine.Random.Range( 10, 21 );

                // The shake tweens are stopped and the model's local X and Y are reset to zero, so
                // the next run starts unshaken.
                iTween.Stop( trainObj );

                trainObj.transform.SetLocalPositionY( 0 );
                trainObj.transform.SetLocalPositionX( 0 );
            }

        } else {
            intervalCount += Time.deltaTime;
            if (intervalCount >= intervalTime) {
                isMoveTrain = true;

                intervalCount = 0;

                //ディレイSEを再生
                Invoke( "DelaySE", 2f );

                //振動
                iTween.MoveTo( trainObj,
                    iTween.Hash( "y", 0.04f,
                    "time", 0.1f,
                    "islocal", true,
                    "looptype", iTween.LoopType.pingPong,
                    "easetype", iTween.EaseType.linear ) );
                iTween.MoveAdd( trainObj, iTween.Hash( "x", 0.06f,
                    "time", 0.12f,
                    "islocal", true,
                    "looptype", iTween.LoopType.pingPong,
                    "easetype", iTween.EaseType.linear ) );

                // Values 0 to 9 out of 0 to 99 pick the rare material, about one departure in ten.
                // The check below turns a rare pick into normal when the previous run was rare.
                int _randType = UnityEngine.Random.Range( 0, 100 ) >= 10 ? 0 : 1;

                //連続でレアの色にならないように
                if (isChangeColor == true && _randType == 1) {
                    _randType = 0;
                }

                for (int i = 0; i < trainMesh.Length; i++) {
                    trainMesh[i].material = trainMaterial[_randType];
                }

                isChangeColor = _randType == 0 ? false : true;
            }
        }
	}

    private void DelaySE() {
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.TRAIN );
    }
}
