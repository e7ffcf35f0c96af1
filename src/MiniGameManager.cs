/*
 * Runs the water-slide mini game on top of the inherited state machine. Init places up to 30
 * scoring targets by stepping over a grid of X and Z positions and casting rays downward. Resume
 * puts the camera at its start position and enters a start-dialog state that stops the game. Once
 * the scene reports the game has started, UpdateMethod spawns a start effect, waits 2.5 seconds,
 * sends the character off and keeps the camera at a fixed offset from it. Rings report points
 * through AddPoint, and GetTotalPoint hands the score, floored at 50, to the result screen.
 */
using UnityEngine;

/// <summary>
/// ミニゲームマネージャー
/// (継承したステートマシンにミニゲーム開始前のステートの処理を追加）
/// (ミニゲームの挙動も管理）
/// </summary>
public class MiniGameManager : StateBaseClass
{
  
  #region 定数
  public const int CREATE_TARGET_NUM_MAX = 30;    //　生成するターゲットの数の上限
  /// <summary>
  /// Used both as the floor GetTotalPoint applies to the score and as the 0–99 roll threshold for
  /// the outermost band in IsCreateAreaPosX.
  /// </summary>
  private const int MIN_POINT = 50;               //　ポイントの最低値
  /// <summary>
  /// A Unity Plane mesh is 10 units per side at scale 1, so CreateAllTargets multiplies this by the
  /// area's local scale to get its real width and depth.
  /// </summary>
  private const float  PLANE_SIDE_LENGTH = 10;      //　Unity標準のPlaneの一辺の長さ
  #endregion

  /// <summary>
  /// ミニゲームシーン
  /// </summary>
  [SerializeField, Header("ミニゲームシーン")]
  private Scene_MiniGame miniGame = null;

  //--------------
  /// <summary>
  /// 獲得できるポイント
  /// </summary>
  [SerializeField, Header("ポイントパネル")]
  private GameObject pointPanel;
  /// <summary>
  /// Indexed by the point kind 0–4 chosen in IsCreateAreaPosX, as is point below, so both arrays
  /// need at least five entries in matching order.
  /// </summary>
  [SerializeField, Header("ポイントパネルに貼り付けるマテリアル")]
  private Material[] pointPanelMaterial;
  [SerializeField, Header("獲得できるポイント")]
  private int[] point = null;

  //-------------------

  /// <summary>
  /// キャラクター
  /// </summary>
  [SerializeField, Header("キャラクター")]
  private MiniGameCharacter character = null;

  //-------------------

  /// <summary>
  /// ターゲットを生成するアンカー
  /// </summary>
  [SerializeField, Header("ターゲットを生成するアンカー")]
  private GameObject targetAnchor = null;

  //---------------------

  /// <summary>
  /// 獲得ポイントのテキスト
  /// </summary>
  [SerializeField, Header("獲得ポイントUIのオブジェクト")]
  private GameObject getPointsObj = null;
  [SerializeField, Header("獲得したポイントUI")]
  private TMPro.TextMeshPro pointsUI = null;


  //-------------

  /// <summary>
  /// カメラのアンカー
  /// </summary>
  [SerializeField, Header("カメラアンカー")]
  private Transform cameraRoot = null;

  //-------------------
  /// <summary>
  /// ターゲットを生成する範囲
  /// </summary>
  [SerializeField, Header("ターゲットを生成する範囲")]
  private Transform targetCreateArea = null;
  /// <summary>
  /// Only the names and Y positions of skyAreaJudgment and skyArea are read: a spawn ray that lands
  /// on the judgment object places the target lower by their height gap.
  /// </summary>
  [SerializeField, Header("空中にターゲットを生成する時の判定用")]
  private Transform skyAreaJudgment = null;
  [SerializeField, Header("空中にターゲットを生成する範囲")]
  private Transform skyArea = null;

  //-------------

  private int getPoints = 0;            //　獲得したポイント
  private int createdTargetNum = 0;     //　生成したターゲットの数
  private float skyAreaHeightDistance = 0.0f;   //　空中の生成範囲の高さと上の判定用の高さの差
  private bool canPlay = false;                 //　ミニゲームができるかどうか
  private bool isCreateCenter = false;          //　生成の中央にターゲットが生成したかどうか
  private bool isStopGame = false;              //　ゲームが中断しているか
  private bool isResult = false;                //　結果フォームにいるかどうか
  private float elapsedTime = 0.0f;             //　スタートエフェクトから経過した時間
  private Vector3 distanceCameraAndCharacter;   //　カメラとキャラクターの距離

  [SerializeField, Header("スタート時のエフェクトのアンカー")]
  private Transform startEffectAnchor = null;
  private bool isPlayStartEffect = false;

  //-----------------
  //ゲッター

  /// <summary>
  /// ゲームが開始できるかどうか
  /// </summary>
  public bool CanPlay { get { return canPlay; } }
  
  /// <summary>
  /// カメラの位置タイプ
  /// </summary>
  public enum CameraType
  {
    START,          //　最初
    CAMERA_DIRECTION,   // 着地
    RESULT,         //　リザルト

  };


  /// <summary>
  /// この状態に移り変わった時の処理
  /// </summary>
  public override void Resume()
  {
    base.Resume();
    MoveCamera(MiniGameManager.CameraType.START);

    //　スタート前のダイアログ
    SetState(StateStartDialogInit, StateStartDialog);         //　ミニゲームのステート初期化
  }

  /// <summary>
  /// 初期化
  /// </summary>
  public override void Init()
  {
    base.Init();
    getPointsObj.SetActive(false);
    pointsUI.SetText("0");

    // Must be set before CreateAllTargets, which uses it to lower sky targets; e.g. judgment at Y
    // 12 and sky area at Y 8 give 4.
    skyAreaHeightDistance = skyAreaJudgment.position.y - skyArea.position.y;

    //　ターゲットを生成する
    CreateAllTargets();
  }

  public override void UpdateMethod()
  {
    base.UpdateMethod();

    //　ミニゲーム開始中なら
    if(miniGame.IsStart)
    {

      //　スタートエフェクトを一度だけ生成
      if(!isPlayStartEffect)
      {
        GameObject.Instantiate(Resources.Load("StartEffect"), startEffectAnchor.position, Quaternion.identity, startEffectAnchor);
        isPlayStartEffect = true;
      }

      //　スタートエフェクト後の一定時間が経った時なら
      elapsedTime += Time.deltaTime;
      // elapsedTime keeps growing, so this block runs on the first frame past 2.5 seconds, records
      // the camera offset and starts the character.
      if(elapsedTime >= 2.5f && !canPlay)
      {
        canPlay = true;

        distanceCameraAndCharacter = cameraRoot.position - character.transform.position;
        // With X zeroed, the camera's X follows the character's X exactly.
        distanceCameraAndCharacter.x = 0;
        //　遊べるようになった時の処理
        character.MoveToWaterslide();
      }

      //　プレイできないならスキップ
      if (!canPlay) return;

      //　ポイントの表示
      getPointsObj.SetActive(true);

      //　カメラはキャラクター越しに映る
      FollowCharacter();

      return;
    }
    getPointsObj.SetActive(false);
    canPlay = false;
  }

  /// <summary>
  /// カメラはキャラクター越しに映る
  /// </summary>
  private void FollowCharacter()
  {
    // Example: camera at (3, 5, -10) and character at (1, 0, 0) at unlock give offset (0, 5, -10);
    // with the character at (4, 1, 2) the camera goes to (4, 6, -8).
    Vector3 camerapos = character.transform.position + distanceCameraAndCharacter;//　キャラクターの位置がカメラの位置になるので、カメラの位置はキャラクターから+distanceCameraAndCharacter(cameraPos - characterのPos)ずらす。
    cameraRoot.position = camerapos;
  }

  /// <summary>
  /// ミニゲームのステート初期化
  /// </summary>
  private void StateStartDialogInit()
  {
    //ミニゲーム開始前は動かない
    StopGame();
  }
  /// <summary>
  /// ミニゲームのステート
  /// </summary>
  private void StateStartDialog()
  {
  }

  /// <summary>
  /// ターゲットを生成する
  /// </summary>
  /// <param name="createKind">ターゲットの生成ポイント種類</param>
  /// <param name="createPos">生成位置</param>
  private void CreateTarget(int createKind, Vector3 createPos)
  {
    //　生成の上限値なら終了
    if (createdTargetNum >= CREATE_TARGET_NUM_MAX) return;

    // Past the cap nothing is spawned; otherwise the panel is cloned under targetAnchor at 0.7
    // scale and raised one unit above the requested point.
    GameObject createdPointPanel = Instantiate(pointPanel);         //　ポイントパネルの生成
    createdPointPanel.transform.parent = targetAnchor.transform;    //　アンカーの子にする
    createdPointPanel.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);     //　大きさを通常より小さくする


    //　生成位置を上に
    createPos.y++;      //　座標が丁度真ん中より下みたいなので上に位置調整

    createdPointPanel.transform.position = createPos;    //　生成位置の設定

    //　獲得ポイントを取得するのとマテリアルの取得
    Transform createdTarget = createdPointPanel.transform.GetChild(0);
    // The panel's first child must carry a MeshRenderer and a MiniGameTarget; createKind picks
    // both its material and its score.
    createdTarget.GetComponent<MeshRenderer>().material = pointPanelMaterial[createKind];
    createdTarget.GetComponent<MiniGameTarget>().Point = point[createKind];

    //　下方向にヒットするなら
    RaycastHit hit;
    if (Physics.Raycast(createdPointPanel.transform.position, Vector3.down, out hit))
    {
      //　ターゲットのコライダーにヒットしたのならば
      if(hit.collider.GetComponent<MeshCollider>())
      {
        //　ヒットしている場所の法線の通りに角度を調整する
        Vector3 hitNormal = hit.normal;
        // With X dropped and Vector3.Angle unsigned, the panel tilts only about X and by a
        // positive angle; a normal of (0, 0.866, 0.5) gives 30 degrees.
        hitNormal.x = 0;
        float hitangle = Vector3.Angle(Vector3.up, hitNormal);
        createdPointPanel.transform.rotation = Quaternion.Euler(Vector3.right * hitangle);
      }

    }

    createdTargetNum++;       //　生成数の増加
  }

  /// <summary>
  /// 全ターゲットを生成する
  /// </summary>
  private void CreateAllTargets()
  {
    //　平面の隅が原点になっているため降下と上昇か同じでその位置を中心になるようにオフセットも考慮して計算している
      
    //　生成範囲
    float minX = targetCreateArea.position.x - PLANE_SIDE_LENGTH * targetCreateArea.localScale.x / 2;
    // Each bound is the plane's center plus or minus half its scaled side; e.g. center X 0 and
    // scale X 2 give minX -10 and maxX 10.
    float maxX = targetCreateArea.position.x + PLANE_SIDE_LENGTH * targetCreateArea.localScale.x / 2;
    float minZ = targetCreateArea.position.z - PLANE_SIDE_LENGTH * targetCreateArea.localScale.z / 2;
    float maxZ = targetCreateArea.position.z + PLANE_SIDE_LENGTH * targetCreateArea.localScale.z / 2;

    CreateTargetsAtInterval(minX, maxX, minZ, maxZ); //　上限値まで空いてる空きをなくすように生成
  }

  /// <summary>
  /// 区間ごとに生成
  /// </summary>
  private void CreateTargetsAtInterval(float minX, float maxX, float minZ, float maxZ)
  {
      //　区間
      for (float currentZ = minZ; createdTargetNum < CREATE_TARGET_NUM_MAX && currentZ <= maxZ; currentZ++)
      {
          CreateTargetsAreaPosX(minX, maxX, ref currentZ); //　同じ区間移動
      }
  }

  /// <summary>
  /// 同じ区間のを生成
  /// </summary>
  private void CreateTargetsAreaPosX(float minX, float maxX, ref float currentZ)
  {
      // Scans one row from minX, or from the center when the last success fell left of it, one
      // unit per step, and stops after four successful attempts; each success also moved currentX
      // on by 2 and currentZ by 3.
      int createAreaNum = 0;
      float centerCreatePosX = (minX + maxX) / 2;
      float currentX;

      //　生成中央から生成するなら
      if (isCreateCenter)
      {
          currentX = centerCreatePosX;
      }
      else
      {
          currentX = minX;
      }

      //　Xのループ
      for (; currentX <= maxX; currentX++)
      {
          //　もし生成に成功したなら
          if (IsCreateAreaPosX(ref currentX, ref currentZ, minX, maxX))
          {
              createAreaNum++;    //　生成回数+いくつの区間に生成したか
              
              //　中央より手前で生成したなら中央から生成し、そうでなければ次は端から生成する
              if (currentX < centerCreatePosX)
              {
                  // A success left of center skips the rest of the left half; e.g. minX -10, maxX
                  // 10: success at -10 leaves currentX at -8, it jumps to 0, and the loop step
                  // makes the next try at 1.
                  isCreateCenter = true;
                  currentX = centerCreatePosX;
              }
              else
              {
                  isCreateCenter = false;
              }
          }

          //　4区間以上に生成するとき終了
          if (createAreaNum == 4) return;
      }
  }

  /// <summary>
  /// そのAreaにターゲットを生成できるか判定
  /// </summary>
  /// <returns>生成したかどうか</returns>
  private bool IsCreateAreaPosX(ref float currentX, ref float currentZ, float minX, float maxX)
  {

        //　乱数でどれくらいの確率で生成するか判定
        if(Random.Range(0, 100) > 40) return false;

    //　ターゲット生成の時に上方向に飛ばす
    Vector3 createpos = new Vector3(currentX, targetCreateArea.position.y, currentZ);      

    // A spot is tried only when Random.Range(0, 100) returns 0 to 40, 41 of 100 values; the ray
    // drops from the area's height, and a hit on anything not named like targetAnchor or
    // skyAreaJudgment rejects the spot.
    RaycastHit hit;

    //　生成場所をテスト的に生成して下方向にヒットするなら
    if (Physics.Raycast(createpos, Vector3.down, out hit))
    {
      //　下方向のRayが上方向に飛ばさない時か空中用の判定用の当たり判定にヒットしたなら生成をキャンセルする
      if(hit.transform.name != targetAnchor.name && hit.transform.name != skyAreaJudgment.name)
      {
                return false;
      }

            //　生成のY座標
            float createHeight = hit.point.y;

      //　空中用の判定に当たっているならスコアオブジェクトとは離れた空中に生成する
      if(hit.transform.name == skyAreaJudgment.name)
      {
                // Lowering by skyAreaHeightDistance puts the target at the sky area's level when
                // the hit lies at the judgment object's Y.
                createHeight = hit.point.y - skyAreaHeightDistance;
      }

      //　生成位置を下方向にヒットしている場所に、上方向Yの位置にして生成する
      createpos = new Vector3(createpos.x, createHeight, createpos.z);

      //　獲得ポイントの種類
      float halfWidthWaterslide = (maxX - minX) / 2;            //　ウォータースライダーの半分
      // The next three lines give how far createpos.x is from the center as a share of half the
      // width: 0 at the center, 1 at either edge; e.g. minX -10, maxX 10, x -7 give half 10,
      // offset 3, |10 - 3| = 7, rate 0.7.
      float distanceFromCenter = createpos.x - minX;                  //　ウォータースライダーの中央からの距離
      float distanceToOpposedSide = Mathf.Abs(halfWidthWaterslide - distanceFromCenter);     //　ウォータースライダーの反対側の距離
      float judgeRate = distanceToOpposedSide / halfWidthWaterslide;      //　ウォータースライダーの反対側の距離÷ウォータースライダーの半分　反対側になるか中央に行くほど1に近づく
      // Kinds by rate: up to 0.4 gives 0 on 91 of 100 rolls else 1; up to 0.7 gives 1 on 76 else
      // 2; up to 0.85 gives 2 on 91 else 3; beyond that 3 on 51 else 4.
      int point;

      //　ポイントの射出判定
      if (judgeRate <= 0.4f)
      {
        //　90の確率で
            if (Random.Range(0, 100) <= 90)
            {
                point = 0;
            }
        //　そのほかは一つ下
        else
        {
                point = 1;
            }
      }
      else if(judgeRate <= 0.7f)
      {
                //　75%の確立で
                if (Random.Range(0, 100) <= 75)
                {
                    point = 1;
                }
        //　そのほかは二つ下
        else
        {
                    point = 2;
        }
      }
      else if(judgeRate <= 0.85f)
      {
                //　90%の確率で
                if (Random.Range(0, 100) <= 90)
                {
                    point = 2;
                }
        //　そのほかは3つ下
        else
        {
                    point = 3;
        }
      }
      //　端だったら
      else
      {
                //　50%の確立で端から1つマイナス
                if (Random.Range(0, 100) <= MIN_POINT)
                {
                    point = 3;
        }
        //　そのほかは者さい値(50)
        else
        {
                    point = 4;
        }
      }


      //　ターゲットの生成
      CreateTarget(point, createpos);
    }

    // These steps also run when the ray missed or the cap was reached, so true means the roll
    // passed, not that a target exists.
    currentX += 2.0f;
    currentZ += 3;

    return true;
  }

  #region ポイントに関すること
  /// <summary>
  /// 獲得したポイントの加算
  /// </summary>
  /// <param name="point">加算するポイント</param>
  public void AddPoint(int point)
  {
    getPoints += point;

    //　で、ポイントのテキストの変更
    pointsUI.SetText(getPoints.ToString());
  }

  /// <summary>
  /// 獲得できたポイントの取得
  /// </summary>
  /// <returns></returns>
  public int GetTotalPoint()
  {
    // A total below 50 is raised to 50 and stored, so later calls and any later AddPoint start
    // from 50; e.g. 30 becomes 50.
    if (getPoints < MIN_POINT) getPoints = MIN_POINT;

    return getPoints;
    }

    #endregion

    #region ゲーム挙動処理に関すること
    /// <summary>
    /// ゲームを中断にする
    /// </summary>
    public void StopGame()
    {
        isStopGame = true;
    }
    /// <summary>
    /// ゲームを再開する
    /// </summary>
    public void ResumeGame()
    {
        isStopGame = false;
    }
    /// <summary>
    /// ゲームが中断しているかどうか
    /// </summary>
    /// <returns></returns>
    public bool IsStopGame()
    {
        return isStopGame;
    }

    #endregion

    #region 結果にいるかどうか
    /// <summary>
    /// 結果かどうかの設定
    /// </summary>
    /// <param name="_flg">結果にいるかどうか</param>
    public void SetResultFlg(bool _flg)
    {
        isResult = _flg;
    }
    /// <summary>
    /// 結果にいるかどうかの取得
    /// </summary>
    /// <returns></returns>
    public bool IsResult()
    {
        return isResult;
    }

    #endregion

    #region ボタンの処理の関する
    /// <summary>
    /// タイトルに戻るボタンを押した時の処理
    /// </summary>
    public void ClickTitleButton()
    {
        // Does nothing while a fade is in progress; otherwise asks for the title scene with a
        // fade-out and plays the common button sound.
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg()) return;

        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT, false);

        //　SE
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// ポーズボタンを押した時の処理
    /// </summary>
    public void ClickPauseButton()
    {
        //　シーン遷移
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg()) return;

        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT, false);

        //　SE
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    #endregion



    #region カメラ制御に関すること

    /// <summary>
    /// カメラの移動
    /// </summary>
    /// <param name="_type">カメラの位置タイプ</param>
    /// <param name="_delayTime">遅延時間</param>
    /// <param name="_moveTime">移動時間</param>
    /// <param name="_easeType">easeType</param>
    public void MoveCamera(CameraType _type, float _delayTime = 0f, float _moveTime = 0f, 
        iTween.EaseType _easeType = iTween.EaseType.linear)
	{
        Vector3 pos = Vector3.zero;
        Vector3 rot = Vector3.zero;

        switch (_type)
        {
            case CameraType.START:
                pos = new Vector3(0f, 28.94f, -0.33f);
                rot = new Vector3(5f, 0.0f, 0.0f);
                break;
        
            case CameraType.CAMERA_DIRECTION:

                pos = new Vector3(0f, 1f, -1f);
                rot = new Vector3(45.0f, 0.0f, 0.0f);
                break;
        }

        
    }

    #endregion

}
