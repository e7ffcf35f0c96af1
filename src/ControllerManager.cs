/*
 * Turns finger data from TouchManager into per-player virtual controls. Each of two players owns
 * two touch slots. A slot dragged on its player's "left" area becomes the movement stick, and one
 * started on the other side counts as a right-side press or a tap. UpdateMethod must run once per
 * frame and works in phases: it renumbers stored finger numbers for inserted fingers, refreshes
 * active slots, claims slots for new touches and settles releases, moves the stick graphics,
 * compacts finger numbers after releases, and sets stick visibility. Game code reads results
 * through the per-player getters and clears one-shot flags with the Reset methods.
 */
using System.Collections.Generic;
using UnityEngine;

public class ControllerManager : SingletonCustom<ControllerManager>
{
    /// <summary>
    /// Optional object limiting where new touches may start; when null every touch is accepted, see
    /// CanTouch.
    /// </summary>
    [SerializeField, Header("タッチエリア")]
    private GameObject touchArea = null;

    [SerializeField, Header("スティック")]
    private StickObj[] stickObj;

    private int nowTouchCnt;

    /// <summary>
    /// Scratch values reused while routing new touches; they carry no meaning between calls.
    /// </summary>
    private int playerNoTemp;

    private Vector3 touchPosTemp;

    private string PREF_IS_SHOW_VIRTUAL_STICK = "PREF_IS_SHOW_VIRTUAL_STICK";
    /// <summary>
    /// The setter stores the choice in PlayerPrefs as 1 or 0 and saves at once; Init reads it back
    /// with shown as the default.
    /// </summary>
    public bool IsShowVirtualStick
    {
        get
        {
            return isShowVirtualStick;
        }
        set
        {
            PlayerPrefs.SetInt(PREF_IS_SHOW_VIRTUAL_STICK, value ? 1 : 0);
            PlayerPrefs.Save();
            isShowVirtualStick = value;
        }
    }
    private bool isShowVirtualStick = true;

    // Touch data.
    [System.Serializable]
    public struct TouchData
    {
        /// <summary>
        /// TouchManager finger number this slot follows, -1 when free; UpdateMethod renumbers it as
        /// other fingers are added or lifted.
        /// </summary>
        public int fingerNo;
        public Vector3 startPos;
        public Vector3 nowPos;
        public Vector3 prevPos;
        public float touchTime;
        /// <summary>
        /// Hold time kept across a release until the slot has been idle for 0.5 seconds.
        /// </summary>
        public float touchTimeBk;
        /// <summary>
        /// Seconds since the slot was released; restarted on release and compared with 0.5 when
        /// idle slots are reset.
        /// </summary>
        public float touchTimeResetTime;
        public bool isTouch;
        /// <summary>
        /// Whether the touch started in its player's left area; fixed at touch-down by
        /// CheckLeftArea and never rechecked while moving.
        /// </summary>
        public bool isTouchLeft;

        public Vector3 temp;
        /// <summary>
        /// Converts the drag from start to current point into a unit direction on the ground plane,
        /// with screen y moved into z. Example: a drag of (30, 40) gives (0.6, 0, 0.8), and no drag
        /// gives a zero vector.
        /// </summary>
        public Vector3 GetDir()
        {
            temp = (nowPos - startPos).normalized;
            temp.z = temp.y;
            temp.y = 0.0f;
            return temp;
        }
        /// <summary>
        /// Drag distance in screen units, capped so any longer drag reads as FINGER_MOVE_MAX.
        /// </summary>
        public float GetLength()
        {
            return Mathf.Min(FINGER_MOVE_MAX, (nowPos - startPos).magnitude);
        }
    }

    /// <summary>
    /// Stick travel and full-deflection finger drag are both 85 units, so the stick follows the
    /// finger one to one up to the cap.
    /// </summary>
    private static readonly float STICK_MOVE_MAX = 85.0f;
    private static readonly float FINGER_MOVE_MAX = 85.0f;

    /// <summary>
    /// Per-player state: isMove, isTap and isTouchRightStart each hold the index of the slot in
    /// that role, or -1 when none.
    /// </summary>
    [System.Serializable]
    public struct ControllerData
    {
        // 2指で操作する
        public TouchData[] touchData;
        // 移動しているか
        public int isMove;
        // タップしたか
        public int isTap;
        // 右側を押したか
        public int isTouchRightStart;

        /// <summary>
        /// Times of right-side touch-downs, oldest first, kept to the newest ten.
        /// </summary>
        public List<float> touchDownTimeList;

        public ControllerData(int _touchCnt)
        {
            touchData = new TouchData[_touchCnt];
            isMove = -1;
            isTap = -1;
            isTouchRightStart = -1;
            touchDownTimeList = new List<float>();
            // 未タッチ時の初期値
            touchDownTimeList.Add(-1);
        }

        public Vector3 GetMoveDir()
        {
            if (IsMove() == true)
            {
                return touchData[isMove].GetDir();
            }
            return Vector3.zero;
        }

        public float GetMoveLength()
        {
            if (IsMove() == true)
            {
                // Normalised deflection from 0 to 1: a drag of 42.5 gives 0.5. GetLength is
                // already capped, so the ratio never exceeds 1 in practice.
                return Mathf.Min(1.0f, touchData[isMove].GetLength() / FINGER_MOVE_MAX);
            }
            return 0.0f;
        }

        /// <summary>
        /// Frees a slot and drops any role index pointing at it. touchTimeBk is kept unless
        /// _bkReset is true, which lets a hold time outlive a short release.
        /// </summary>
        public void ResetTouchData(int _no, bool _bkReset)
        {
            touchData[_no].isTouch = false;
            touchData[_no].touchTime = 0.0f;
            if (_bkReset == true)
            {
                touchData[_no].touchTimeBk = 0.0f;
            }
            touchData[_no].fingerNo = -1;
            if (isMove == _no)
            {
                isMove = -1;
            }
            if (isTap == _no)
            {
                isTap = -1;
            }
            if (isTouchRightStart == _no)
            {
                isTouchRightStart = -1;
            }
        }

        public bool IsMove()
        {
            return isMove != -1;
        }

        public bool IsTap()
        {
            return isTap != -1;
        }

        /// <summary>
        /// Fully resets the tapped slot and every right-side slot, leaving left-side movement slots
        /// running.
        /// </summary>
        public void ResetTapData()
        {
            for (int i = 0; i < touchData.Length; i++)
            {
                if (isTap == i || touchData[i].isTouchLeft == false)
                {
                    ResetTouchData(i, true);
                }
            }
        }

        public bool IsTouchRightStart()
        {
            return isTouchRightStart != -1;
        }

        /// <summary>
        /// Clears the right-start marker whenever it points at a valid slot index.
        /// </summary>
        public void ResetTouchRightStart()
        {
            for (int i = 0; i < touchData.Length; i++)
            {
                if (isTouchRightStart == i)
                {
                    isTouchRightStart = -1;
                }
            }
        }

        /// <summary>
        /// Dropping the oldest entries keeps ten, so the -1 seed falls out after ten touch-downs.
        /// </summary>
        public void AddTouchDownTime()
        {
            touchDownTimeList.Add(Time.time);
            while(10 < touchDownTimeList.Count)
            {
                touchDownTimeList.RemoveAt(0);
            }
        }

        public float GetLastTouchDownTime()
        {
            // The list is never empty because of the -1 seed, so a player who has not touched yet
            // gets -1.
            return touchDownTimeList[touchDownTimeList.Count - 1];
        }

        /// <summary>
        /// Counts touch-downs newer than _justBeforeTime seconds ago: at Time.time 5 with a window
        /// of 0.3, entries after 4.7 count. Only the ten kept entries can be counted.
        /// </summary>
        public int GetJustBeforeTouchCount(float _justBeforeTime)
        {
            int touchDownNum = 0;
            for (int i = 0; i < touchDownTimeList.Count; i++)
            {
                if (Time.time - _justBeforeTime < touchDownTimeList[i])
                {
                    touchDownNum++;
                }
            }
            return touchDownNum;
        }
    }

    /// <summary>
    /// Two players with two touch slots each.
    /// </summary>
    private ControllerData[] controllerData = new ControllerData[2] { new ControllerData(2), new ControllerData(2) };

    // Stick data.
    [System.Serializable]
    public struct StickObj
    {
        public Transform back;
        public Transform stick;
        public Transform button;
        public TMPro.TextMeshPro btnText;
    }

    private int playerNum = 1;

    public void Init()
    {
        isShowVirtualStick = PlayerPrefs.GetInt(PREF_IS_SHOW_VIRTUAL_STICK, 1) == 1;
    }

    /// <summary>
    /// Phase order matters: releases are matched using finger numbers from before the final
    /// compaction. A slot claimed this frame starts accumulating time on the next call.
    /// </summary>
    public void UpdateMethod()
    {
        // 指が追加されたら、それ以降の指番号をずらす
        for (int i = 0; i < TouchManager.TOUCH_MAX; i++)
        {
            // Stored numbers shift only when a new down lands on a finger number an active slot
            // already holds; a down on an unused number needs no renumbering.
            if (SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.DOWN, i) == true)
            {
                bool alli = false;
                for (int m = 0; m < controllerData.Length; m++)
                {
                    for (int n = 0; n < controllerData[m].touchData.Length; n++)
                    {
                        if (controllerData[m].touchData[n].fingerNo == i &&
                            controllerData[m].touchData[n].isTouch == true)
                        {
                            alli = true;
                            break;
                        }
                    }
                }

                if (alli == true)
                {
                    for (int m = 0; m < controllerData.Length; m++)
                    {
                        for (int n = 0; n < controllerData[m].touchData.Length; n++)
                        {
                            if (controllerData[m].touchData[n].fingerNo >= i &&
                                controllerData[m].touchData[n].isTouch == true)
                            {
                                controllerData[m].touchData[n].fingerNo++;
                            }
                        }
                    }
                }
            }
        }

        for (int i = 0; i < controllerData.Length; i++)
        {
            for (int j = 0; j < controllerData[i].touchData.Length; j++)
            {
                if (controllerData[i].touchData[j].isTouch == true)
                {
                    // A slot stays active only while TouchManager reports a down, move or up on
                    // its finger. Holding or releasing Space also keeps finger number 1 active.
                    if (controllerData[i].touchData[j].fingerNo >= 0 &&
                        (SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.DOWN, controllerData[i].touchData[j].fingerNo) == true ||
                        SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.MOVE, controllerData[i].touchData[j].fingerNo) == true ||
                        SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.UP, controllerData[i].touchData[j].fingerNo) == true ||
                        (((Input.GetKey(KeyCode.Space) || Input.GetKeyUp(KeyCode.Space)) && controllerData[i].touchData[j].fingerNo == 1))))
                    {
                        // Both hold timers grow by frame time, and prevPos keeps last frame's
                        // point before nowPos is refreshed.
                        controllerData[i].touchData[j].touchTime += Time.deltaTime;
                        controllerData[i].touchData[j].touchTimeBk += Time.deltaTime;
                        controllerData[i].touchData[j].prevPos = controllerData[i].touchData[j].nowPos;
                        controllerData[i].touchData[j].nowPos = GetTouchPos(TouchManager.TOUCH_TYPE.MAX, controllerData[i].touchData[j].fingerNo);

                        // ムーブチェック中ですはい
                        if (controllerData[i].IsMove() == false && controllerData[i].touchData[j].GetLength() >= 10.0f && controllerData[i].touchData[j].isTouchLeft == true)
                        {
                            controllerData[i].isMove = j;
                            if (isShowVirtualStick == true)
                            {
                                stickObj[i].stick.SetLocalPosition(0.0f, 0, stickObj[i].stick.localPosition.z);
                            }
                        }

                        // 追加でタップしてよければ無効化しています
                        if (controllerData[i].isMove != j && controllerData[i].touchData[j].GetLength() >= 75.0f && controllerData[i].touchData[j].isTouchLeft == false)
                        {
                            controllerData[i].touchData[j].isTouch = false;
                        }
                    }
                    else
                    {
                        // No reported activity on its finger ends the slot.
                        controllerData[i].touchData[j].isTouch = false;
                    }
                }
                else
                {
                    // Idle slots are reset every frame, but touchTimeBk is zeroed only after 0.5
                    // idle seconds counted from the release. This reset also clears any isTap
                    // pointing at the slot, so a tap is visible only until the next UpdateMethod
                    // call.
                    controllerData[i].ResetTouchData(j, controllerData[i].touchData[j].touchTimeResetTime >= 0.5f);
                    controllerData[i].touchData[j].touchTimeResetTime += Time.deltaTime;
                }
            }
        }

        for (int i = 0; i < TouchManager.TOUCH_MAX; i++)
        {
            // New touches must pass CanTouch, go to the player chosen by CheckPlayerNo and fill
            // that player's first free slot. With both slots busy the touch is ignored.
            if (SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.DOWN, i) == true && CanTouch(i))
            {
                touchPosTemp = GetTouchPos(TouchManager.TOUCH_TYPE.DOWN, i);
                playerNoTemp = CheckPlayerNo(touchPosTemp);
                for (int j = 0; j < controllerData[playerNoTemp].touchData.Length; j++)
                {
                    if (controllerData[playerNoTemp].touchData[j].isTouch == false)
                    {
                        controllerData[playerNoTemp].touchData[j].isTouch = true;
                        controllerData[playerNoTemp].touchData[j].fingerNo = i;
                        controllerData[playerNoTemp].touchData[j].touchTime = 0.0f;
                        controllerData[playerNoTemp].touchData[j].touchTimeBk = 0.0f;
                        controllerData[playerNoTemp].touchData[j].startPos = controllerData[playerNoTemp].touchData[j].prevPos = controllerData[playerNoTemp].touchData[j].nowPos = touchPosTemp;
                        controllerData[playerNoTemp].touchData[j].isTouchLeft = CheckLeftArea(playerNoTemp, controllerData[playerNoTemp].touchData[j].startPos);
                        // 左側限定
                        if (controllerData[playerNoTemp].touchData[j].isTouchLeft == true)
                        {
                            // A left-side touch only claims the slot; a right-side one also marks
                            // right start and logs its time.
                            break;
                        }

                        // 右がタッチされました
                        controllerData[playerNoTemp].isTouchRightStart = j;
                        // タッチされた時間を追加します
                        controllerData[playerNoTemp].AddTouchDownTime();
                        break;
                    }
                }
            }
            else if (SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.UP, i) == true ||
                (Input.GetKeyUp(KeyCode.Space) == true && i == 1))
            {
                // 離れた指が使われていた場合
                for (int j = 0; j < controllerData.Length; j++)
                {
                    for (int n = 0; n < controllerData[j].touchData.Length; n++)
                    {
                        // Releasing a right-side slot that is not the movement slot records a tap,
                        // and releasing the movement slot ends movement. The idle timer restarts
                        // here for the 0.5-second check above.
                        if (controllerData[j].touchData[n].isTouch == true &&
                            i == controllerData[j].touchData[n].fingerNo)
                        {
                            // 移動させていないスクリーンがタップされたときのみタップしたことにする
                            if (controllerData[j].isMove != n && controllerData[j].touchData[n].isTouchLeft == false)
                            {
                                controllerData[j].isTap = n;
                            }
                            controllerData[j].touchData[n].touchTimeResetTime = 0.0f;
                            controllerData[j].touchData[n].isTouch = false;
                            controllerData[j].touchData[n].fingerNo = -1;
                            if (controllerData[j].isMove == n)
                            {
                                controllerData[j].isMove = -1;
                            }
                        }
                    }
                }
            }
        }

        // バーチャルスティックをタッチに合わせる
        for (int i = 0; i < controllerData.Length; i++)
        {
            // Stick offset is direction times normalised length times 85. A drag of 42.5 straight
            // right puts the stick at x 42.5, and upward screen drags move it along local y.
            if (stickObj[i].back.gameObject.activeSelf == true)
            {
                stickObj[i].stick.SetLocalPosition(
                    controllerData[i].GetMoveDir().x * controllerData[i].GetMoveLength() * STICK_MOVE_MAX,
                    controllerData[i].GetMoveDir().z * controllerData[i].GetMoveLength() * STICK_MOVE_MAX,
                    0.0f);
            }
        }

        // 離れた指に合わせてデータの指番を詰める
        for (int i = 0; i < TouchManager.TOUCH_MAX; i++)
        {
            // 指が離れた場合、それより後の指番号を一つ減らす
            if (SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.UP, i) == true)
            {
                // With fingers 0, 1 and 2 held and finger 1 lifted, the slot on finger 2 becomes
                // finger 1; released slots already hold -1 and are untouched.
                for (int m = 0; m < controllerData.Length; m++)
                {
                    for (int n = 0; n < controllerData[m].touchData.Length; n++)
                    {
                        if (controllerData[m].touchData[n].fingerNo > i)
                        {
                            controllerData[m].touchData[n].fingerNo--;
                        }
                    }
                }
            }
        }

        // ゲーム画面に応じてスティックを変更する
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MINI_GAME) == true ||
            GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.GACHA) == true)
        {
            // Mini game and gacha modes show only P1's stick; other modes show each stick whose
            // index is player-controlled. All sticks hide when the preference is off.
            for (int i = 0; i < stickObj.Length; i++)
            {
                stickObj[i].back.gameObject.SetActive(isShowVirtualStick && i == (int)PLAYER.P1);
            }
        }
        else
        {
            for (int i = 0; i < stickObj.Length; i++)
            {
                stickObj[i].back.gameObject.SetActive(isShowVirtualStick && SingletonCustom<MainCharacterManager>.Instance.IsPlayer(i));
            }
        }
    }

    Vector3 GetTouchPos(TouchManager.TOUCH_TYPE _type, int _finger)
    {
        return SingletonCustom<TouchManager>.Instance.GetTouchPos(_type, _finger);
    }

    Vector3 GetTouchPosPrev(TouchManager.TOUCH_TYPE _type, int _finger)
    {
        return SingletonCustom<TouchManager>.Instance.GetTouchPosPrev(_type, _finger);
    }

    /// <summary>
    /// Mini game and gacha send every touch to P1. Otherwise a touch at screen y 667 or higher goes
    /// to TEAM.OUT when TEAM.OUT is player-controlled, and all others go to TEAM.ON. The result
    /// indexes controllerData.
    /// </summary>
    int CheckPlayerNo(Vector3 _pos)
    {
        // ミニゲームは画面のどこを操作しても影響が行くように
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MINI_GAME) == true ||
            GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.GACHA) == true)
        {
            return (int)PLAYER.P1;
        }

        // MAINキャラクター以外の場合は、例外なので画面から決めるとか
        if (SingletonCustom<MainCharacterManager>.Instance.IsPlayer((int)TEAM.OUT) == true && _pos.y >= 667.0f)
        {
            return (int)TEAM.OUT;
        }
        return (int)TEAM.ON;
    }

    /// <summary>
    /// Looks for pairs of active slots holding the same finger number and deactivates one. The
    /// choice compares the outer player index with CheckPlayerNo of a position looked up using that
    /// index.
    /// </summary>
    private void BanTouchOverlapInsurance()
    {
        for (int i = 0; i < controllerData.Length; i++)
        {
            for (int j = 0; j < controllerData[i].touchData.Length; j++)
            {
                if (controllerData[i].touchData[j].isTouch == true)
                {
                    for (int m = 0; m < controllerData.Length; m++)
                    {
                        for (int n = 0; n < controllerData[m].touchData.Length; n++)
                        {
                            if (controllerData[m].touchData[n].isTouch == true)
                            {
                                if (i != m || j != n)
                                {
                                    if (controllerData[i].touchData[j].fingerNo == controllerData[m].touchData[n].fingerNo)
                                    {
                                        playerNoTemp = CheckPlayerNo(GetTouchPos(TouchManager.TOUCH_TYPE.MAX, i));
                                        if (i != playerNoTemp)
                                        {
                                            controllerData[i].touchData[j].isTouch = false;
                                            break;
                                        }
                                        else
                                        {
                                            controllerData[m].touchData[n].isTouch = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns a copy of the struct. Its touchData array and time list are shared references, so
    /// element changes reach the manager, but assigning fields such as isMove on the copy does not.
    /// </summary>
    public ControllerData GetTouchData(int _no)
    {
        return controllerData[_no];
    }

    public bool IsMove(int _no)
    {
        return controllerData[_no].IsMove();
    }

    public bool IsTap(int _no)
    {
        return controllerData[_no].IsTap();
    }

    public void ResetTapData(int _no)
    {
        controllerData[_no].ResetTapData();
    }

    public void ResetTouchData(int _no, bool _bkReset)
    {
        // Resets both slots of player _no, using the PLAYER values as slot indices.
        controllerData[_no].ResetTouchData((int)PLAYER.P1, _bkReset);
        controllerData[_no].ResetTouchData((int)PLAYER.P2, _bkReset);
    }

    public Vector3 GetMoveDir(int _no)
    {
        return controllerData[_no].GetMoveDir();
    }

    public float GetMoveLength(int _no)
    {
        return controllerData[_no].GetMoveLength();
    }

    /// <summary>
    /// Returns the hold time of the first right-side slot that is not the movement slot, or 0 when
    /// there is none.
    /// </summary>
    public float GetTapTime(int _no)
    {
        for (int i = 0; i < controllerData[_no].touchData.Length; i++)
        {
            // 右側だけ
            if (i != controllerData[_no].isMove && controllerData[_no].touchData[i].isTouchLeft == false)
            {
                return controllerData[_no].touchData[i].touchTime;
            }
        }
        return 0.0f;
    }

    public bool IsTouchRightStart(int _no)
    {
        return controllerData[_no].IsTouchRightStart();
    }

    public void ResetTouchRightStart(int _no)
    {
        controllerData[_no].ResetTouchRightStart();
    }

    public float GetLastTouchDownTime(int _no)
    {
        return controllerData[_no].GetLastTouchDownTime();
    }

    public int GetJustBeforeTouchCount(int _no, float _justBeforeTime)
    {
        return controllerData[_no].GetJustBeforeTouchCount(_justBeforeTime);
    }

    /// <summary>
    /// True when the two points lie within 100 units of each other.
    /// </summary>
    private bool CheckSameTouchPos(Vector3 _checkPos, Vector3 _touchPos)
    {
        return (CalcManager.Length(_checkPos, _touchPos) <= 100.0f);
    }

    /// <summary>
    /// P1's left area is x at or below half the native width. Any other player uses the mirrored
    /// test, x at or above half. With a width of 1000, x 400 is left for P1 but not for P2.
    /// </summary>
    public bool CheckLeftArea(int _playerNo, Vector3 _pos)
    {
        if (_playerNo == (int)PLAYER.P1)
        {
            if (_pos.x <= SingletonCustom<GlobalCameraManager>.Instance.GetNativeWidth() * 0.5f)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        if (_pos.x >= SingletonCustom<GlobalCameraManager>.Instance.GetNativeWidth() * 0.5f)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Without a touchArea every touch qualifies; with one, TouchManager must report the touch
    /// hitting that object.
    /// </summary>
    private bool CanTouch(int _touchNo)
    {
        if (touchArea == null)
        {
            return true;
        }
        else if (SingletonCustom<TouchManager>.Instance.CheckHitObject(touchArea, _touchNo) == true)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Defaults to the action label; passing false shows the shoot label.
    /// </summary>
    public void SetBtnText(int _no, bool _action = true)
    {
        stickObj[_no].btnText.text = _action ? "ACTION" : "SHOOT";
    }


    /// <summary>
    /// Draws a gray circle at each slot's start point and a black one at its current point, radius
    /// 30, for every slot whether active or not.
    /// </summary>
    void OnDrawGizmos()
    {
        for (int i = 0; i < controllerData.Length; i++)
        {
            for (int j = 0; j < controllerData[i].touchData.Length; j++)
            {
                Gizmos.color = ColorPalet.gray;
                Gizmos.DrawWireSphere(controllerData[i].touchData[j].startPos, 30.0f);
                Gizmos.color = ColorPalet.black;
                Gizmos.DrawWireSphere(controllerData[i].touchData[j].nowPos, 30.0f);
            }
        }
    }
}
