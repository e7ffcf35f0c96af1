using UnityEngine;
using System;
public class FieldManager:SingletonCustom<FieldManager>
{
    public enum DirType
    {
        LEFT,
        RIGHT,
        FRONT,
        BACK
    }

    [Serializable]
    public struct FieldData
    {
        [Header("フィールドアンカー")]
        public Transform fieldAnchor;
        [Header("右手前")]
        public Transform frontLeft;
        [Header("左奥")]
        public Transform backRight;
        [Header("水面アンカー")]
        public Transform waterSurfaceAnchor;
        [Header("潜水制限アンカー")]
        public Transform divingLimitAnchor;
        [Header("ターンアンカー")]
        public Transform turnStartAnchor;

        [SerializeField,Header("センターサークル")]
        private Transform centerCircle;
        public Transform CenterCircle { get { return centerCircle; } }

        private Vector3 courtSize;
        public Vector3 CourtSize { get { return courtSize; } }
        public void SetCourtSize(float _x,float _z)
        {
            courtSize.x = _x;
            courtSize.z = _z;
        }

        public Vector3 GetCenterPos()
        {
            return centerCircle.transform.position;
        }

        private float divingLimitDistance;
        public float DivingLimitDistance { set { divingLimitDistance = value; } }
        public bool CheckDicingLimit(float _localposZ, float _laneDistance, bool _return)
        {
            if (_return)
            {
                return _localposZ <= _laneDistance - divingLimitDistance;
            }
            return _localposZ >= divingLimitDistance;
        }

        public StageType stageType;

        private float turnStartDistance;
        public float TurnStartDistance { set { turnStartDistance = value; } }
        public bool CheckTurnStart(float _localposZ, float _laneDistance, bool _return)
        {
            if (_return)
            {
                return _localposZ <= turnStartDistance;
            }
            return _localposZ >= _laneDistance - turnStartDistance;
        }
    }

    [Serializable]
    public struct AnchorList
    {
        [Header("ジャンプ台アンカー")]
        public Transform[] jumpStandAnchor;
        [Header("ルート")]
        public Transform rootAnchor;
    }

    [Serializable]
    public struct CameraData
    {
        public Camera camera;
        public Camera wipeCamera;
        public Transform rotationAnchor;
        public Transform root;

        public Vector3 movePos;
        public Vector3 defPos;
        public Vector3 corrPos;
        public Vector3 viewSize;
        public float fieldOfViewHalf;
        public Vector3 showSize;
    }

    public enum StageType
    {
        NORMAL,
        LONG
    }

    public struct CameraWorkData
    {
        public Vector3 defLocalPos;
        public float moveStopOffset;
        public float multiOffsetY;
        public float[] offsetZCorr;
        public float[] rot;
        public float moveSpeed;
        public float moveSpeedWhenSetPlay;
        public Vector3 showSizeOffset;

        public float[] approachDistance;
        public float[] approachDistanceMulti;
        public float[] approachDistanceOneOnOne;

        public float wipeCameraOffset;

        public CameraWorkData(Vector3 _defLocalPos,
            float _moveStopOffset,
            float _multiOffsetY,
            float[] _offsetZCorr,
            float[] _rot,
            float _moveSpeed,
            float _moveSpeedWhenSetPlay,
            Vector3 _showSizeOffset,
            float[] _approachDistance,
            float[] _approachDistanceMulti,
            float[] _approachDistanceOneOnOne,
            float _wipeCameraOffset)
        {
            this.defLocalPos = _defLocalPos;
            this.moveStopOffset = _moveStopOffset;
            this.multiOffsetY = _multiOffsetY;
            this.offsetZCorr = _offsetZCorr;
            this.rot = _rot;
            this.moveSpeed = _moveSpeed;
            this.moveSpeedWhenSetPlay = _moveSpeedWhenSetPlay;
            this.showSizeOffset = _showSizeOffset;
            this.approachDistance = _approachDistance;
            this.approachDistanceMulti = _approachDistanceMulti;
            this.approachDistanceOneOnOne = _approachDistanceOneOnOne;
            this.wipeCameraOffset = _wipeCameraOffset;
        }
    }

    [SerializeField,Header("オブジェクトアンカー")]
    private Transform objAnchor;
    [SerializeField,Header("背景アンカー")]
    private Transform backgroundAnchor;
    [SerializeField,Header("フィールド情報")]
    private FieldData fieldData;
    [SerializeField,Header("アンカーリスト")]
    private AnchorList[] anchorList;
    [SerializeField,Header("プールオブジェクト")]
    private PoolObj poolObj;

    private float cameraOffsetZ;
    private CameraWorkData cameraWorkData = new CameraWorkData(
        new Vector3(0f, 39f, 0f),
        5.5f,
        6f,
        new float[] { 0.25f, 0.45f, 0f },
        new float[] { 70f, 60f, 90f },
        2f,
        3f,
        new Vector3(10f, 0f, 15f),
        new float[] { 16.5f, 20.5f },
        new float[] { 25f, 29f },
        new float[] { 20f, 24f },
        5.45f);
    [SerializeField, Header("カメラデータ")]
    private CameraData cameraData;


    private int[] formationNo = new int[2];
    public int[] FormationNo { get { return formationNo; } }
    [SerializeField,Header("机")]
    private BoxCollider[] desk;
    [SerializeField,Header("ライト")]
    private Light fieldLight;

    private float jumpStandGap = 1.625f;
    [SerializeField,Header("床")]
    private MeshRenderer floor;

    private StageData fieldObj;

    private float CAMERA_DEFENCE_OFFSET_Y=-12.5f;
    private float CAMERA_DEFENCE_OFFSET_Z=-16;

    private float cameraChangeInterval;

    private bool isReverseField;

    private int areaNo;
    public int AreaNo { get { return areaNo; } }

    public void Init()
    {
        areaNo = GameSaveData.GetSelectArea(GameSaveData.MainGameMode.MAX);
        if (areaNo == -1)
        {
            areaNo = UnityEngine.Random.Range(0, SingletonCustom<StageListManager>.Instance.GetStageNum());
        }
        InitStage();
        InitCamera();
    }
    private void InitCamera()
    {
        if (CAC.MGM.IsMulti)
        {
            for (int i = 0; i < cameraWorkData.offsetZCorr.Length; i++)
            {
                cameraWorkData.offsetZCorr[i] = 0f;
            }

            for (int i = 0; i < cameraWorkData.rot.Length; i++)
            {
                cameraWorkData.rot[i] = 90f;
            }
            cameraData.camera.transform.SetLocalEulerAnglesX(90f);
            cameraData.root.transform.SetLocalPosition(cameraWorkData.defLocalPos.x, cameraWorkData.defLocalPos.y + cameraWorkData.multiOffsetY, 0f);
            cameraData.root.transform.SetPositionZ(fieldData.GetCenterPos().z);

            cameraWorkData.defLocalPos = cameraData.root.transform.localPosition;

            for (int i = 0; i < cameraWorkData.approachDistance.Length; i++)
            {
                cameraWorkData.approachDistance[i] = cameraWorkData.approachDistanceMulti[i];
            }
        }
        else
        {
            cameraData.camera.transform.SetLocalEulerAnglesX(cameraWorkData.rot[0]);
            cameraData.root.transform.SetLocalPosition(0f, cameraWorkData.defLocalPos.y, cameraWorkData.defLocalPos.z);

            if (CAC.MGM.IsOneOnOne)
            {
                for (int i = 0; i < cameraWorkData.approachDistance.Length; i++)
                {
                    cameraWorkData.approachDistance[i] = cameraWorkData.approachDistanceOneOnOne[i];
                }
            }
        }

        cameraData.showSize = fieldData.CourtSize + cameraWorkData.showSizeOffset;
        cameraData.fieldOfViewHalf = cameraData.camera.fieldOfView * 0.5f;

        cameraData.defPos = cameraData.camera.transform.localPosition;
        cameraData.viewSize = CalcManager.CalcCameraViewSize(cameraData.camera.fieldOfView, cameraData.camera.aspect, GetCameraHeight());
#if true
        CalcManager.mCalcVector3 = cameraData.defPos;
        cameraOffsetZ = cameraWorkData.offsetZCorr[0];
        CalcManager.mCalcVector3.z -= (cameraData.viewSize.y * cameraOffsetZ);
        cameraData.camera.transform.localPosition = CalcManager.mCalcVector3;
#endif
    }
    private void InitStage()
    {
        floor.material = SingletonCustom<StageListManager>.Instance.GetStageData(areaNo).GetFloorMaterial();
        for (int i = 0; i < desk.Length; ++i)
        {
            desk[i].GetComponent<MeshRenderer>().material = SingletonCustom<StageListManager>.Instance.GetStageData(areaNo).GetDeskMaterial();
        }

        fieldObj=StageListManager.Instance.InstantiateObj<GameObject>(areaNo, fieldData.fieldAnchor.transform.position, Quaternion.identity).GetComponent<StageData>();
        fieldObj.Init();
        fieldObj.transform.parent = fieldData.fieldAnchor.transform;
        
        poolObj.SetPoolMaterial(fieldObj.GetPoolMaterial());

#if true
        if (GameSaveData.GetSelectPoolSize(true,GameSaveData.MainGameMode.MAX) == 1)
        {
            poolObj.ChangeLongPool();
            fieldObj.ChangeLongRope();
            desk[1].gameObject.SetActive(true);
            fieldObj.ShowStageObj(1);

            fieldData.stageType = StageType.LONG;
        }
        else
        {
            fieldObj.ShowStageObj(0);

            fieldData.stageType = StageType.NORMAL;
        }
#endif

        //離れすぎるとカメラが失敗する
        fieldData.SetCourtSize(fieldData.backRight.position.x - fieldData.frontLeft.position.x, poolObj.GetJumpStandBaseObj(1).position.z - poolObj.GetJumpStandBaseObj(0).position.z);

        poolObj.ChangeWaterColor(fieldObj.WaterColor);

        fieldData.DivingLimitDistance = Mathf.Abs(fieldData.divingLimitAnchor.localPosition.z);
        fieldData.TurnStartDistance = Mathf.Abs(fieldData.turnStartAnchor.localPosition.z);

        SettingJumpStand();

        fieldData.CenterCircle.position = poolObj.GetJumpStandBaseObj(0).position + (poolObj.GetJumpStandBaseObj(1).position - poolObj.GetJumpStandBaseObj(0).position) * 0.5f;
        //レーンアンカー設定
        for (int i = 0; i < anchorList.Length; ++i)
        {
            anchorList[i].rootAnchor.position = poolObj.GetJumpStandBaseObj(i).position;
        }
    }

    private void SettingJumpStand()
    {
        for (int i = 0; i < fieldObj.GetJumpStand().Length; ++i)
        {
            fieldObj.GetJumpStand(i).transform.position = poolObj.GetJumpStandBaseObj(i).position;
        }

        Vector3 temp;
        for (int i = 0; i < anchorList.Length; ++i)
        {
            temp = Vector3.zero;

            //２コースが中心にあるための補正
            temp.x += (jumpStandGap * 0.5f);

            for (int j = 0; j < anchorList[i].jumpStandAnchor.Length; j += 2)
            {
                GetJumpStandAnchor(j, i).position = (fieldData.GetCenterPos() + temp);
                GetJumpStandAnchor(j + 1, i).position = (fieldData.GetCenterPos() - temp);

                GetJumpStandAnchor(j, i).SetPosition(GetJumpStandAnchor(j, i).position.x, fieldObj.GetJumpStandTop(i).transform.position.y, fieldObj.GetJumpStandTop(i).transform.position.z);
                GetJumpStandAnchor(j + 1, i).SetPosition(GetJumpStandAnchor(j+1, i).position.x, fieldObj.GetJumpStandTop(i).transform.position.y, fieldObj.GetJumpStandTop(i).transform.position.z);

                temp.x += jumpStandGap;
            }
        }
    }

    public void UpdateMethod()
    {
        fieldObj.UpdateMethod();
        float approachDistance = 0;

        cameraChangeInterval -= Time.deltaTime;

        switch (CAC.MGM.GetGameState())
        {
            case MainGameManager.GameState.GAME_START_STANDBY:
                if (cameraChangeInterval > 0)
                    break;

                approachDistance = cameraWorkData.approachDistance[0];
                if (CAC.MCM.SettingSwimTypeList[0] == GameDataParams.SwimType.BUTTERFLY)
                {
                    MoveCamera( cameraData.defPos, cameraWorkData.moveSpeedWhenSetPlay, 0, false, approachDistance);
                }
                else
                    MoveCamera(  cameraData.defPos, cameraWorkData.moveSpeedWhenSetPlay, 0, false, approachDistance);

                break;
            case MainGameManager.GameState.NONE:
                break;
            default:
                cameraChangeInterval = 1;
                approachDistance = cameraWorkData.approachDistance[0];

                Vector3 targetPos = CAC.MCM.GetControlChara(0).GetPos();
                if (CAC.MGM.IsMulti)
                {
                    targetPos += CAC.MCM.GetControlChara(1).GetPos() ;
                    targetPos *= 0.5f;
                    approachDistance -= CalcManager.Length(CAC.MCM.GetControlChara(0).GetPos(), CAC.MCM.GetControlChara(1).GetPos());
                }
                else
                {
                    if (CAC.MGM.IsOneOnOne)
                    {
                        targetPos.x += (CAC.MCM.GetControlChara(1).GetPos().x);
                        targetPos.x *= 0.5f;
                    }

                    if (CAC.MCM.GetControlChara(0).IsTurn)
                    {
                        approachDistance = cameraWorkData.approachDistance[1];
                    }
                }

                if (CAC.MGM.CheckGameState(MainGameManager.GameState.GET_SET))
                {
                    if (CAC.MCM.SettingSwimTypeList[0] == GameDataParams.SwimType.BUTTERFLY)
                    {
                        MoveCamera(cameraData.root.InverseTransformPoint( targetPos), cameraWorkData.moveSpeed, 2, true, approachDistance);
                    }
                    else
                    {
                        MoveCamera(cameraData.root.InverseTransformPoint( targetPos), cameraWorkData.moveSpeed, 1, true, approachDistance);
                    }
                }
                else
                {
                    MoveCamera(cameraData.root.InverseTransformPoint( targetPos), cameraWorkData.moveSpeed, 1, true, approachDistance);
                }
                break;
        }
    }

    //とりあえずなんでもこの関数を呼ぶ。
    private void MoveCamera(Vector3 _targetPos, float _moveSpeed, int _offsetNo, bool _changeY, float _approachDistance,bool _lerp=true)
    {
        //カメラの角度
        CalcManager.mCalcVector3 = cameraData.camera.transform.localEulerAngles;
        CalcManager.mCalcVector3.x = cameraWorkData.rot[_offsetNo];
        if (_lerp)
        {
            cameraData.camera.transform.localEulerAngles = Vector3.Lerp(cameraData.camera.transform.localEulerAngles, CalcManager.mCalcVector3, _moveSpeed * Time.deltaTime);
        }
        else
        {
            cameraData.camera.transform.localEulerAngles = CalcManager.mCalcVector3;

        }

        cameraData.viewSize = CalcManager.CalcCameraViewSize(cameraData.camera.fieldOfView, cameraData.camera.aspect, GetCameraHeight());

        //最終の位置（これで最後と前の誤差は取れてるかと）
        CalcManager.mCalcVector3 = _targetPos;

        if (_lerp)
        {
            cameraOffsetZ = Mathf.Lerp(cameraOffsetZ, cameraWorkData.offsetZCorr[_offsetNo], _moveSpeed * Time.deltaTime);
        }
        else
        {
            cameraOffsetZ = cameraWorkData.offsetZCorr[_offsetNo];
        }

        //高さと距離の補正
        if (_changeY)
        {
            CalcManager.mCalcVector3.y = -_approachDistance;
        }
        float plusZ = (cameraData.viewSize.y * cameraOffsetZ);
        CalcManager.mCalcVector3.z -= plusZ;

        //カメラが移動できる限界値との当たり判定
        if (CheckCameraMoveLimitAreaPos(CalcManager.mCalcVector3, cameraData.viewSize))
        {
            CalcManager.mCalcVector3 = cameraData.corrPos;
        }
        if (_lerp)
        {
            cameraData.camera.transform.localPosition = Vector3.Lerp(cameraData.camera.transform.localPosition, CalcManager.mCalcVector3, _moveSpeed * Time.deltaTime);
        }
        else
        {
            cameraData.camera.transform.localPosition = CalcManager.mCalcVector3;
        }
        
    }


    private bool CheckCameraMoveLimitAreaPos(Vector2 _viewSize)
    {
        return CheckCameraMoveLimitAreaPos(cameraData.camera.transform.localPosition, _viewSize);
    }

    //カメラが移動できる限界値との当たり判定（グローバル座標の計算を割り出して、プラスマイナスを見て、コース奥行より少ければ、はみ出してると判断して、補正する。）
    private bool CheckCameraMoveLimitAreaPos(Vector3 _localPos, Vector2 _viewSize)
    {
        bool isCorr = false;
        cameraData.corrPos = cameraData.root.transform.position + _localPos;

        if (cameraData.viewSize.y < cameraData.showSize.z)
        {
            float oneSideCameraViewColumSize = cameraData.showSize.z * 0.5f;
            float limitArea = fieldData.GetCenterPos().z - oneSideCameraViewColumSize;
            if (cameraData.corrPos.z < limitArea)
            {
                cameraData.corrPos.z = limitArea;
                isCorr = true;
            }

            limitArea = fieldData.GetCenterPos().z + oneSideCameraViewColumSize;
            if (cameraData.corrPos.z > limitArea)
            {
                cameraData.corrPos.z = limitArea;
                isCorr = true;
            }
        }

        cameraData.corrPos -= (cameraData.root.transform.position);
        return isCorr;
    }

    public bool CheckOnDesk(Vector3 _pos, float _objRadius = 0)
    {
        return false;
    }
    //子レーンからコース情報を取得するためのローカライズ

    public Vector3 ConvertLocalPos(Vector3 _pos, int _posNo)
    {
        return anchorList[_posNo].rootAnchor.InverseTransformPoint(_pos);
    }

    public Vector3 ConvertWorldPos(Vector3 _localPos, int _posNo)
    {
        return anchorList[_posNo].rootAnchor.TransformPoint(_localPos);
    }

    public Vector3 ConvertLocalPosPer(Vector3 _pos, int _posNo)
    {
        Vector3 pos = anchorList[_posNo].rootAnchor.InverseTransformPoint(_pos);
        Vector3 rate;

        rate.x = pos.x / fieldData.CourtSize.x;
        rate.z = pos.z / fieldData.CourtSize.z;
        rate.y = 0;
        return rate;
    }

    public Vector3 ConvertPosPerToWorld(Vector3 _posPer, int _posNo)
    {
        _posPer.x = _posPer.x * fieldData.CourtSize.x;
        _posPer.z = _posPer.z * fieldData.CourtSize.z;
        _posPer.y = 0;

        return anchorList[_posNo].rootAnchor.TransformPoint(_posPer);
    }

    public Vector3 ConvertPosPerToLocal(Vector3 _posPer)
    {
        _posPer.x = _posPer.x * fieldData.CourtSize.x;
        _posPer.z = _posPer.z * fieldData.CourtSize.z;
        _posPer.y = 0;

        return _posPer;
    }

    public void ReverseField(int _setNo)
    {
        isReverseField = !isReverseField;
    }

    //交代操作時
    public void StartCameraReverseAnimation(float _time)
    {
        iTween.RotateTo(cameraData.rotationAnchor.gameObject, iTween.Hash(
                    iTween.PARAM_LIST.IS_LOCAL, true,
                    iTween.PARAM_LIST.Y, 0,
                    iTween.PARAM_LIST.TIME, _time,
                    iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutCubic,
                    iTween.PARAM_LIST.CALL_END_METHOD, (System.Action)(() =>
                    {
                        cameraData.rotationAnchor.SetEulerAnglesY(0);
                    })
                    ));
    }

    public void ShowWipeCamera(CharacterScript _chara)
    {
        float dirZ = -Mathf.Sign(_chara.transform.position.z - GetFieldData().GetCenterPos().z);

        cameraData.wipeCamera.transform.SetPositionZ(_chara.transform.position.z + dirZ * cameraWorkData.wipeCameraOffset);
        if (dirZ < 0)
        {
            cameraData.wipeCamera.transform.SetEulerAnglesY(0);
        }
        else
        {
            cameraData.wipeCamera.transform.SetEulerAnglesY(180);
        }

        cameraData.wipeCamera.gameObject.SetActive(true);
    }

    //なんかあったときのために先に作っておく
    public bool CheckPosWhichTeamArea(Vector3 _pos, int _posNo)
    {
        if (_pos.z < fieldData.CenterCircle.position.z)
        {
            return _posNo == 0;
        }
        return _posNo == 1;
    }

    public bool CheckDivingLimit(float _localPosZ, bool _return = false)
    {
        return fieldData.CheckDicingLimit(_localPosZ, fieldData.CourtSize.z, _return);
    }
    public bool CheckTurnStart(float _localPosZ, bool _return = false)
    {
        return fieldData.CheckTurnStart(_localPosZ, fieldData.CourtSize.z, _return);
    }

    #region 取得系
    public Transform GetRootAnchor(int _posNo)
    {
        return anchorList[_posNo].rootAnchor;
    }

    public Transform GetWaterSurfaceAnchor()
    {
        return poolObj.GetWaterSurfaceAnchor();
    }
    public Transform GetObjAnchor()
    {
        return objAnchor;
    }
    public Transform GetBackgroundAnchor()
    {
        return backgroundAnchor;
    }

    public Transform GetJumpStandAnchor(int _posNo, int _no)
    {
        return anchorList[_no].jumpStandAnchor[_posNo];
    }

    public Vector3 GetJumpStandPos(int _posNo, int _no)
    {
        return anchorList[_posNo].jumpStandAnchor[_no].position;
    }

    public FieldData GetFieldData() { return fieldData; }

    public float GetCameraHeight() {
        //水面からのカメラの高さ
        return cameraData.camera.transform.position.y - objAnchor.transform.position.y;
    }

    public Camera Get3dCamera() { return cameraData.camera; }
    public Camera GetWipeCamera() { return cameraData.wipeCamera; }
    #endregion

    public float GetPoolDistance()
    {
        return GameDataParams.GetPlayPoolSize((int)GetFieldData().stageType);
    }

    #region チュートリアル用	
    public void TutorialInit()
    {
        TutorialCameraInit();
    }

    public void TutorialCameraInit()
    {
    }

    public void TutorialCameraPosReset()
    {
        cameraData.camera.transform.localPosition = new Vector3(0, CAMERA_DEFENCE_OFFSET_Y, CAMERA_DEFENCE_OFFSET_Z);
        cameraOffsetZ = 0.9f;
    }

    public void TutorialUpdate()
    {
        UpdateMethod();
    }

    #endregion
}
