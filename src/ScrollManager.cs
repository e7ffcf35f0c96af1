/*
 * Moves a target object, on up to three local axes, through a range between its starting local
 * position and an end position, driven by touch drags and optionally by a scroll bar knob. The
 * state chosen through SetState is either StateScrollCheck or StateAutoScroll. StateScrollCheck
 * turns finger deltas into a decaying velocity, clamps the object inside the range plus an
 * overshoot margin, and picks a target once the finger is up and the motion has slowed.
 * StateAutoScroll eases the object to that target and then switches back to StateScrollCheck.
 * Start must run first, because it fixes startPos, endPos and maxScrollLength, and the clamping,
 * percentage and anchor code all measure against them. Snap anchors, when present, replace the
 * plain return-inside-the-range target with the nearest or neighbouring anchor.
 */
using UnityEngine;

public class ScrollManager : StateBaseClass
{
	[System.Serializable]
	public struct ScrollTourchArea
	{
		/// <summary>
		/// Holds edge offsets relative to this object's world position. The touch check and the
		/// gizmo both derive a centre and a size from them, so top must be above bottom and right
		/// must be right of left for a positive size.
		/// </summary>
		public ScrollTourchArea(float _top, float _bottom,float _left, float _right)
		{
			top = _top;
			bottom = _bottom;
			left = _left;
			right = _right;
		}

		public float top;
		public float bottom;
		public float left;
		public float right;
	}

	/// <summary>
	/// Selects which axis GetNowScrollPer and SetScrollPosPer act on. The values are only compared
	/// in switches, never combined.
	/// </summary>
	public enum SCROLL_DIR
	{
		VERTIVAL    = 1 << 1,   //縦
		HORIZONTAL  = 1 << 2,   //横
		BACK        = 1 << 3,   //奥
	}

	/// <summary>
	/// Each value except NONE is a single bit, so IsOutScrollArea can OR several of them into
	/// isOver and IsOverScroll can test one with a mask. For example, RIGHT is 16 and LEFT is 8.
	/// </summary>
	public enum SCROLL_TYPE
	{
		NONE		=          0,
		UP			= 1 << 1,
		DOWN		= 1 << 2,
		LEFT		= 1 << 3,
		RIGHT		= 1 << 4,
		NEAR		= 1 << 5,
		FAR			= 1 << 6,
	}

    /// <summary>
    /// Only UP or DOWN has an effect here. Any other value leaves the y axis fixed. The same holds
    /// for LEFT or RIGHT on x and for FAR or NEAR on z.
    /// </summary>
    public SCROLL_TYPE  scrollTypeVertical = SCROLL_TYPE.NONE;		// 縦のスクロールタイプ
    public SCROLL_TYPE  scrollTypeHorizon  = SCROLL_TYPE.LEFT;		// 横のスクロールタイプ
    public SCROLL_TYPE  scrollTypeDepth = SCROLL_TYPE.NONE;		// 奥のスクロールタイプ

	/// <summary>
	/// スクロールマネージャーを貼り付けしているオブジェクト(上記で指定したスクロールのタイプで指定したオブジェクトを動かします)
	/// </summary>
	public GameObject	scrollObj = null;
	/// <summary>
	/// Cached in Start, so the parent getters return the parent that existed at that time.
	/// </summary>
	private Transform   scrollObjParent;
    Vector3 scrollObjPosBuf;
    /// <summary>
    /// Captured once in Start and never moved afterwards. It is one end of every clamp, percentage
    /// and overshoot test.
    /// </summary>
    private Vector3   startPos = Vector3.zero;	// Local座標
    /// <summary>
    /// In Start this is overwritten by the last anchor when anchors exist, or else by endAnchor.
    /// The inspector value survives only when there are neither.
    /// </summary>
    public Vector3   endPos = Vector3.zero;		// Local座標

	/// <summary>
	/// スクロールの移動を終了させる用アンカー
	/// </summary>
	public GameObject endAnchor  = null;	// Local座標

	/// <summary>
	/// スクロールの最大移動距離
	/// </summary>
    private Vector3 maxScrollLength = Vector3.zero;
	/// <summary>
	/// スクロール終了後の移動ポジションを自動で指定するか
	/// </summary>
    public bool isAutoScrollAnchor = false;

	/// <summary>
	/// 自動スクロール中か
	/// </summary>
	[SerializeField]private bool isAutoScroll;

	/// <summary>
	/// スクロールの移動判定になる座標
	/// </summary>
    public Vector3[] autoScrollAnchor;

	/// <summary>
	/// スクロールの移動判定になる座標
	/// </summary>
    private Vector3[] autoScrollAnchorBuf;

	/// <summary>
	/// スクロールの移動先ポジション
	/// </summary>
    private Vector3 autoScrollPos = Vector3.zero;		
    
	/// <summary>
	/// スクロールがオーバーする移動距離
	/// </summary>
    private Vector3 scrollOverLengthTemp = Vector3.zero;		

	// タッチフラグ
    bool isTouch;

    // スクロールの移動量
    Vector3 accele;

    // 全てのスクロールを無効にするフラグ
    private static bool isAllDisable = false;

	// このスクロールを無効にするフラグ
	private bool isDisable;

    // スクロール中フラグ
    private bool isScroll;


    /// <summary>
    /// スクロールタッチエリアの中心座標
    /// </summary>
    private Vector3 scrollTouchAreaCenterBuf = Vector3.zero;

    /// <summary>
    /// スクロールタッチエリアのサイズ
    /// </summary>
    private Vector3 scrollTouchAreaSizeBuf = Vector3.zero;

    // オーバーしているフラグ
    [SerializeField]
    private int isOver;
    /// <summary>
    /// Recomputed at the top of every Update by CheckNowScrollAnchorNo, so it lags the position
    /// change made later in the same frame by one frame.
    /// </summary>
    int nowAnchorNo = 0;		// スクロールでの現在のアンカー番号
    /// <summary>
    /// Scratch value for CheckNowScrollAnchorNo. It starts at the previous nowAnchorNo, so a frame
    /// with no anchor in range keeps the old number.
    /// </summary>
    int nowAnchorNoTemp;
    /// <summary>
    /// Anchor number recorded when a drag or a knob grab begins. A release that ends nearer a
    /// different anchor snaps to that anchor instead of stepping to a neighbour.
    /// </summary>
    int anchorNoWhenTouch;
    /// <summary>
    /// Running smallest distance while searching for the nearest anchor.
    /// </summary>
    float autoScrollAnchorDistance;

    // スクロールの移動未定義時の最低移動距離
    // X軸を移動するスクロールの場合Xが
    // Y軸を移動するスクロールの場合はYが
    // スクロールの検知にかける
    public Vector2 effectiveNeedLength = new Vector2(10.0f, 0.0f);

	// 自動移動の移動スピード
    public float autoScrollSpeed = 10.0f;
	// 自動移動になる距離
    public float autoScrollNeedLength = 10.0f;	
	// 自動移動に入る時の速度
    private readonly float startAutoScrollSpeed = 30.0f;	
	// 自動移動を止める距離
    private readonly float stopAutoScrollLength = 1.0f;		
	/// <summary>
	/// 一番初めのタッチダウン地点のオブジェクトのポジション
	/// </summary>
    Vector3 touchDownObjPos;	
    // スクロールがオーバーする移動距離
    public Vector3 scrollOverLength = new Vector3(10.0f, 0.0f, 0.0f);		
	// 指したガイドの色
    Color gizmosColor = new Color(0.45f, 0.75f, 0.45f, 0.25f);	
	// ワイヤーガイドの色
    Color gizmosWireColor = new Color(0.55f, 0.95f, 0.55f, 1.0f);	

	/// <summary>
	/// Turns on the filled and wire boxes that OnDrawGizmos draws for scrollTourchArea.
	/// </summary>
	public bool isShowTouchArea = true;	


	/// <summary>
	/// Turns on the sphere that OnDrawGizmos draws at the end position.
	/// </summary>
	public bool isShowScrollEndPos = true;	

	// スクロールタッチエリア
    public ScrollTourchArea scrollTourchArea = new ScrollTourchArea(50.0f, -50.0f, -50.0f, 50.0f);		

    // スクロールタッチエリアを編集するか
    public bool isScrollTouchAreaEdit;

    // スクロールバーを取得するか
    public bool isScrollBar = false;

    // スクロールバーマネージャ
    public ScrollBarManager scrollBarManager;

    // スクロール中にスクロールバー触ったか
    private bool isTouchScrollBarKnob = false;

    // 移動が終わった時に呼ばれるコールバック
    private System.Action scrollCompleteCallBack;    


	/// <summary>
	/// 初期化
	/// </summary>
    public void Start()
    {
        if (scrollObj == null)
        {
			scrollObj = gameObject;
        }
        // Taken from scrollObj, which may be this object itself, so the parent getters describe
        // the moved object's parent.
        scrollObjParent = scrollObj.transform.parent;
		// The same local position seeds startPos and touchDownObjPos, so GetScrollLength reads 0
		// until the first touch.
		touchDownObjPos = startPos = scrollObj.transform.localPosition;

		// オートスクロールでのアンカーが存在した時
        if (autoScrollAnchor.Length > 0)
        {
			// When anchors exist, the last anchor defines the far end of the range, so the anchors
			// should run from start to end in order.
			endPos = autoScrollAnchor[autoScrollAnchor.Length - 1];
        }
        else if (endAnchor != null)
        {
			endPos = endAnchor.transform.localPosition;
        }

        // Each axis gets its own absolute span. For example, startPos (0,0,0) and endPos
        // (-400,0,0) give (400,0,0). Percentages divide by these spans, and the anchor search
        // starts from their magnitude.
        maxScrollLength.x = Mathf.Abs(endPos.x - startPos.x);
        maxScrollLength.y = Mathf.Abs(endPos.y - startPos.y);
        maxScrollLength.z = Mathf.Abs(endPos.z - startPos.z);
		isTouch = false;
		isAutoScroll = false;
		isDisable = false;
        isScroll = false;
        // Sized to match the anchor array because CheckNowScrollAnchorNo writes one entry per
        // anchor. The SetAutoScrollAnchor overloads resize it in the same way.
        autoScrollAnchorBuf = new Vector3[autoScrollAnchor.Length];
        isOver = 0;
        nowAnchorNo = 0;

        // スクロールバーを設定する
        if (isScrollBar)
        {
            scrollBarManager.SetKnobValue(0.0f);
        }

		// Touch handling only runs while StateScrollCheck is the active state. StateAutoScroll
		// switches back to it when a snap finishes.
		SetState(StateScrollCheck);
	}

    // Update is called once per frame
    void Update()
    {
        // Runs the state machinery of the base class before the anchor number and knob are
        // refreshed.
        base.Update();

        // 現在のアンカー番号を更新
        nowAnchorNo = CheckNowScrollAnchorNo();

	 // スクロールバーを動かしていない場合
	 if (isScrollBar && !isTouchScrollBarKnob)
		{
			// 縦のスクロール
			if (scrollTypeVertical == SCROLL_TYPE.UP
			|| scrollTypeVertical == SCROLL_TYPE.DOWN)
			{
				scrollBarManager.SetKnobValue(GetNowScrollPer(SCROLL_DIR.VERTIVAL, scrollTypeVertical));
			}

			// 横のスクロール
			if (scrollTypeHorizon == SCROLL_TYPE.LEFT ||
			scrollTypeHorizon == SCROLL_TYPE.RIGHT)
			{
				scrollBarManager.SetKnobValue(GetNowScrollPer(SCROLL_DIR.HORIZONTAL, scrollTypeHorizon));
			}


			if (scrollTypeDepth == SCROLL_TYPE.FAR ||
			scrollTypeDepth == SCROLL_TYPE.NEAR)
			{
				scrollBarManager.SetKnobValue(GetNowScrollPer(SCROLL_DIR.BACK, scrollTypeDepth));
			}
        }
    }


	/// <summary>
	/// スクロール判定
	/// </summary>
	public void StateScrollCheck()
	{
		// Either this manager's flag or the static flag shared by every ScrollManager freezes all
		// touch and knob handling. An auto scroll that is already running is not stopped by this,
		// because it lives in a different state.
		if (isDisable ||
		isAllDisable)
		{
			return;
		}

        // スクロールバーの更新
        ScrollBarOperation();

		// スクロールの更新
		ScrollOperation();
	}

    /// <summary>
    /// スクロールバーの更新
    /// </summary>
    private void ScrollBarOperation()
    {
        if (isScrollBar == false)
        {
            return;
        }

        // スクロールバーを自由に動かしたとしても
        // オートスクロールはアンカーで止めます

        // スクロールバーを触っている時
        if (isTouchScrollBarKnob)
        {
			// 縦のスクロール
			if (scrollTypeVertical == SCROLL_TYPE.UP
			|| scrollTypeVertical == SCROLL_TYPE.DOWN)
			{
				// The knob value is treated as a 0 to 1 fraction of maxScrollLength along the
				// configured direction, through SetScrollPosPer.
				SetScrollPosPer(SCROLL_DIR.VERTIVAL, scrollBarManager.GetScrollValue());
			}

			// 横のスクロール
			if (scrollTypeHorizon == SCROLL_TYPE.LEFT ||
			scrollTypeHorizon == SCROLL_TYPE.RIGHT)
			{
				SetScrollPosPer(SCROLL_DIR.HORIZONTAL, scrollBarManager.GetScrollValue());
			}

			if (scrollTypeDepth == SCROLL_TYPE.FAR ||
			scrollTypeDepth == SCROLL_TYPE.NEAR)
			{
				SetScrollPosPer(SCROLL_DIR.BACK, scrollBarManager.GetScrollValue());
			}

            // フリックを離した時
            if (SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.UP))
            {
                // On release the object snaps to an anchor, so a knob can be dragged freely but
                // always comes to rest on an anchor when any exist.
                scrollObjPosBuf = this.scrollObj.transform.localPosition;

                // オートスクロールポジションが存在するとき
                if (autoScrollAnchor.Length > 0)
                {
                    // 自動スクロールピクセルを上回っていたら数字的に近いに位置へスクロール
                    // 下回っていたら離れていくアンカー位置へスクロール
                    if (Mathf.Abs(this.scrollObj.transform.localPosition.x - autoScrollAnchor[nowAnchorNo].x) <= autoScrollNeedLength)
                    {
                        ForcingMove(nowAnchorNo);
                    }
                    else if (this.scrollObj.transform.localPosition.x < autoScrollAnchor[nowAnchorNo].x)
                    {
                        // Clamped so the next index never passes the last anchor. On the last
                        // anchor it stays put.
                        ForcingMove(Mathf.Max(0, Mathf.Min(nowAnchorNo + 1, autoScrollAnchor.Length - 1)));
                    }
                    else
                    {
                        ForcingMove(Mathf.Min(autoScrollAnchor.Length - 1, Mathf.Max(nowAnchorNo - 1, 0)));
                    }
                }
                else
                {
                    // オートスクロールポジションが存在しない時はオーバーしていたら
                    // 内部の枠へ戻す
                    autoScrollPos = CheckScrollArea(false);
                    SetState(StateAutoScroll);
                }
            }
            // スクロールバーを移動中
            else if (SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.MOVE))
            {
                scrollObjPosBuf = scrollObj.transform.localPosition;
            }

        }

        // Detects the frame on which the knob goes from not held to held, so the anchor at grab
        // time is recorded only once per grab.
        if (isTouchScrollBarKnob != scrollBarManager.GetIsKnobTouch()
        && scrollBarManager.GetIsKnobTouch())
        {
            anchorNoWhenTouch = nowAnchorNo;
        }

        isTouchScrollBarKnob = scrollBarManager.GetIsKnobTouch();
    }

	/// <summary>
	/// スクロールの更新
	/// </summary>
	private void ScrollOperation()
	{
		// タッチした時
		if (SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.DOWN))
		{
			// Recorded on every touch down, even outside the touch area. IsScrollMove and
			// GetScrollLength measure from here.
			touchDownObjPos = scrollObj.transform.localPosition;
            anchorNoWhenTouch = nowAnchorNo;

            // The touch box is rebuilt only when no drag is active. For example, a transform at x
            // 0 with left -20 and right 80 gives centre x 80 - 50 = 30 and width 100.
            if (isTouch == false)
            {
                scrollTouchAreaCenterBuf.x = this.transform.position.x + scrollTourchArea.right - ((scrollTourchArea.right - scrollTourchArea.left) * 0.5f);
                scrollTouchAreaCenterBuf.y = this.transform.position.y + scrollTourchArea.top - ((scrollTourchArea.top - scrollTourchArea.bottom) * 0.5f);
                scrollTouchAreaCenterBuf.z = this.transform.position.z;

                scrollTouchAreaSizeBuf.x = scrollTourchArea.right - scrollTourchArea.left;
                scrollTouchAreaSizeBuf.y = scrollTourchArea.top - scrollTourchArea.bottom;
                scrollTouchAreaSizeBuf.z = 0.0f;
            }

			// A drag begins only if the press lands inside the box. Touches that start elsewhere
			// leave isTouch false and move nothing.
			if (isTouch == false 
            && SingletonCustom<TouchManager>.Instance.CheckTouchInArea(scrollTouchAreaCenterBuf, scrollTouchAreaSizeBuf))
			{
				isTouch = true;
			}
		}

		// フリックして離した時
		if (SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.UP))
		{
			isTouch = false;
		}
		// フリック中の時
		else if (SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.MOVE)
		&& isTouch
		&& isScroll == false
		&& SingletonCustom<TouchManager>.Instance.MoveVec2Length().x >= effectiveNeedLength.x
		&& SingletonCustom<TouchManager>.Instance.MoveVec2Length().y >= effectiveNeedLength.y)
		{
			isScroll = true;
			scrollObjPosBuf = scrollObj.transform.localPosition;
		}

		// フリックして離した時
		if (SingletonCustom<TouchManager>.Instance.CheckTouchUp() && autoScrollAnchor.Length > 0)
		{
			isAutoScroll = true;

			accele *= 0.0f;
		}

        if (isTouch && isScroll)
		{
			// The delta is taken as the velocity this frame. UP and FAR use the delta as it is,
			// while DOWN, RIGHT and NEAR negate it. Depth follows the vertical finger delta.
			if (scrollTypeVertical == SCROLL_TYPE.UP)
			{
				accele.y = SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().y;
			}
			else if (scrollTypeVertical == SCROLL_TYPE.DOWN)
			{
				accele.y = -(SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().y);
			}


			if (scrollTypeHorizon == SCROLL_TYPE.LEFT)
			{
				accele.x = SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().x;
			}
			else if (scrollTypeHorizon == SCROLL_TYPE.RIGHT)
			{
				accele.x = -(SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().x);
			}


			if (scrollTypeDepth == SCROLL_TYPE.FAR)
			{
				accele.z = SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().y;
			}
			else if (scrollTypeDepth == SCROLL_TYPE.NEAR)
			{
				accele.z = -(SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().y);
			}
		}

		// スクロール時の滑りをよくする
		accele *= 0.9f;

		// Translate moves in the object's own space by default. The clamp that follows then
		// corrects the local position.
		scrollObj.transform.Translate(accele);

		// 移動可能エリア内に位置を補正する
		scrollObj.transform.localPosition = CheckScrollArea(true);

		// オーバースクロール中の時
		if (IsOutScrollArea())
			accele *= 0.0f;

		// スクロール終了したら
		if (isTouch == false 
		&& isScroll == true)
		{
			if (isAutoScroll)
			{
				// スクロール終了中の移動速度が停止するスクロールのスピードより遅くなった時
				if (CalcManager.Length(Vector3.zero, accele) <= startAutoScrollSpeed)
				{
					// 一番近いアンカーの距離が自動スクロールの距離より小さかったら
                    // ドラック開始時とは違うアンカーにスクロールした時
					if (Mathf.Abs(scrollObj.transform.localPosition.x - autoScrollAnchor[nowAnchorNo].x) <= autoScrollNeedLength 
                    || nowAnchorNo != anchorNoWhenTouch)
					{
						ForcingMove(nowAnchorNo);	
					}
					else
					{
						if (scrollObj.transform.localPosition.x < autoScrollAnchor[nowAnchorNo].x)
						{
							ForcingMove(Mathf.Max(0, Mathf.Min(nowAnchorNo + 1, autoScrollAnchor.Length - 1)));
						}
						else
						{
							ForcingMove(Mathf.Min(autoScrollAnchor.Length - 1, Mathf.Max(nowAnchorNo - 1, 0)));
						}
					}
				}
			}
			else
			{
				// スクロールの移動速度が一定以下になったら
                if (CalcManager.Length(Vector3.zero, accele) <= startAutoScrollSpeed * 0.1f)
                {
                    autoScrollPos = CheckScrollArea(false);

                    SetState(StateAutoScroll);
                }
			}
		}
	}


	/// <summary>
	/// 自動スクロール
	/// </summary>
	public void StateAutoScroll()
	{
        // Only the scrolled axis keeps its target value. For a vertical scroll, x and z are
        // replaced by the current position, so the ease runs along y.
        if (scrollTypeVertical == SCROLL_TYPE.UP
        || scrollTypeVertical == SCROLL_TYPE.DOWN)
        {
            autoScrollPos.x = scrollObj.transform.localPosition.x;
            autoScrollPos.z = scrollObj.transform.localPosition.z;
        }

        if (scrollTypeHorizon == SCROLL_TYPE.LEFT 
        || scrollTypeHorizon == SCROLL_TYPE.RIGHT)
        {
            autoScrollPos.y = scrollObj.transform.localPosition.y;
            autoScrollPos.z = scrollObj.transform.localPosition.z;
        }

        if (scrollTypeDepth == SCROLL_TYPE.FAR
        || scrollTypeDepth == SCROLL_TYPE.NEAR)
        {
            autoScrollPos.x = scrollObj.transform.localPosition.x;
            autoScrollPos.y = scrollObj.transform.localPosition.y;
        }

		// Each frame the object covers autoScrollSpeed × DELTA_TIME of the remaining gap. If that
		// factor were 0.2, a gap of 100 would shrink to 80 and then to 64.
		scrollObj.transform.localPosition = scrollObj.transform.localPosition + 
				(autoScrollPos - scrollObj.transform.localPosition) * autoScrollSpeed * DELTA_TIME;

		// ある程度近づいて来たら
		if (CalcManager.Length(scrollObj.transform.localPosition, autoScrollPos) <= stopAutoScrollLength)
		{
			// Once within stopAutoScrollLength (1.0), the object is placed exactly on the target,
			// flags and velocity are reset, and touch handling resumes.
			scrollObj.transform.localPosition = autoScrollPos;

			// 自動スクロール終了
			isAutoScroll = false;

			// スクロールチェック
            SetState(StateScrollCheck);

			isScroll = false;
			accele *= 0.0f;
		}
	}

	// 今の座標がフレーム外に出ているかを判定
	private bool IsOutScrollArea()
	{
		// Rebuilt from zero on every call, so IsOverScroll and IsOverScrollFlg describe the last
		// frame in which StateScrollCheck ran.
		isOver = 0;

		CalcManager.mCalcVector3 = scrollObj.transform.localPosition;

		if (scrollTypeVertical == SCROLL_TYPE.UP)
			{
			// Past the end sets the bit of the opposite direction, and at or before the start sets
			// the scroll direction's own bit. For LEFT, x at or below -400 sets RIGHT (16) and x
			// at or above 0 sets LEFT (8).
			if (scrollObj.transform.localPosition.y >= GetEndAnchorLocalPos().y) 
			{
				isOver |= (int)SCROLL_TYPE.DOWN;
			}
			else if (scrollObj.transform.localPosition.y <= startPos.y) 
			{
				isOver |= (int)SCROLL_TYPE.UP;
			}
		}
		else if (scrollTypeVertical == SCROLL_TYPE.DOWN)
		{
			if (scrollObj.transform.localPosition.y <= GetEndAnchorLocalPos().y) 
			{
				isOver |= (int)SCROLL_TYPE.UP;
			}
			else if (scrollObj.transform.localPosition.y >= startPos.y) 
			{
				isOver |= (int)SCROLL_TYPE.DOWN;
			}
		}

		if (scrollTypeHorizon == SCROLL_TYPE.LEFT)
			{
			if (scrollObj.transform.localPosition.x <= GetEndAnchorLocalPos().x) 
			{
				isOver |= (int)SCROLL_TYPE.RIGHT;
			}
			else if (scrollObj.transform.localPosition.x >= startPos.x) 
			{
				isOver |= (int)SCROLL_TYPE.LEFT;
			}
		}
		else if (scrollTypeHorizon == SCROLL_TYPE.RIGHT)
		{
			if (scrollObj.transform.localPosition.x >= GetEndAnchorLocalPos().x) 
			{
				isOver |= (int)SCROLL_TYPE.LEFT;
			}
			else if (scrollObj.transform.localPosition.x <= startPos.x) 
			{
				isOver |= (int)SCROLL_TYPE.RIGHT;
			}
		}


		if (scrollTypeDepth == SCROLL_TYPE.FAR)
			{
			if (scrollObj.transform.localPosition.z >= GetEndAnchorLocalPos().z) 
			{
				isOver |= (int)SCROLL_TYPE.NEAR;
			}
			else if (scrollObj.transform.localPosition.z <= startPos.z) 
			{
				isOver |= (int)SCROLL_TYPE.FAR;
			}
		}
		else if (scrollTypeDepth == SCROLL_TYPE.NEAR)
		{
			if (scrollObj.transform.localPosition.z <= GetEndAnchorLocalPos().z) 
			{
				isOver |= (int)SCROLL_TYPE.FAR;
			}
			else if (scrollObj.transform.localPosition.z >= startPos.z) 
			{
				isOver |= (int)SCROLL_TYPE.NEAR;
			}
		}

		return isOver != 0;
	}

	// オーバーしている座標を補正する
	private Vector3 CheckScrollArea(bool _overFlg=false)
	{
		// Clamps the object's current local position. The result is a value and is not applied
		// here.
		return CheckScrollArea(scrollObj.transform.localPosition, _overFlg);
	}

	// オーバーしている座標を補正する
	private Vector3 CheckScrollArea(Vector3 _pos, bool _overFlg=false)
	{
		// スクロールがオーバースクロールをするとき
		if (_overFlg)
			scrollOverLengthTemp = scrollOverLength;
		else
		{
			scrollOverLengthTemp.x = 0.0f;
			scrollOverLengthTemp.y = 0.0f;
			scrollOverLengthTemp.z = 0.0f;
		}
		// Works on CalcManager's shared static scratch vector. Vector3 is a struct, so the value
		// returned is a copy of it.
		CalcManager.mCalcVector3 = _pos;
		
		if (scrollTypeVertical == SCROLL_TYPE.UP)
		{
			// Only one bound is applied per axis per call. Axes whose type is NONE pass through
			// unchanged.
			if (CalcManager.mCalcVector3.y > GetEndAnchorLocalPos().y + scrollOverLengthTemp.y)
			{
				CalcManager.mCalcVector3.y = GetEndAnchorLocalPos().y + scrollOverLengthTemp.y;
			}
			else if (CalcManager.mCalcVector3.y < startPos.y - scrollOverLengthTemp.y)
			{
				CalcManager.mCalcVector3.y = startPos.y - scrollOverLengthTemp.y;
			}
		}
		else if (scrollTypeVertical == SCROLL_TYPE.DOWN)
		{
			if (CalcManager.mCalcVector3.y < GetEndAnchorLocalPos().y - scrollOverLengthTemp.y)
			{
				CalcManager.mCalcVector3.y = GetEndAnchorLocalPos().y - scrollOverLengthTemp.y;
			}
			else if (CalcManager.mCalcVector3.y > startPos.y + scrollOverLengthTemp.y)
			{
				CalcManager.mCalcVector3.y = startPos.y + scrollOverLengthTemp.y;
			}
		}

		if (scrollTypeHorizon == SCROLL_TYPE.LEFT)
		{
			if (CalcManager.mCalcVector3.x < GetEndAnchorLocalPos().x - scrollOverLengthTemp.x)
			{
				CalcManager.mCalcVector3.x = GetEndAnchorLocalPos().x - scrollOverLengthTemp.x;
			}
			else if (CalcManager.mCalcVector3.x > startPos.x + scrollOverLengthTemp.x)
			{
				CalcManager.mCalcVector3.x = startPos.x + scrollOverLengthTemp.x;
			}
		}
		else if (scrollTypeHorizon == SCROLL_TYPE.RIGHT)
		{
			if (CalcManager.mCalcVector3.x > GetEndAnchorLocalPos().x + scrollOverLengthTemp.x)
			{
				CalcManager.mCalcVector3.x = GetEndAnchorLocalPos().x + scrollOverLengthTemp.x;
			}
			else if (CalcManager.mCalcVector3.x < startPos.x - scrollOverLengthTemp.x)
			{
				CalcManager.mCalcVector3.x = startPos.x - scrollOverLengthTemp.x;
			}
		}

		if (scrollTypeDepth == SCROLL_TYPE.FAR)
		{
			if (CalcManager.mCalcVector3.z > GetEndAnchorLocalPos().z + scrollOverLengthTemp.z)
			{
				CalcManager.mCalcVector3.z = GetEndAnchorLocalPos().z + scrollOverLengthTemp.z;
			}
			else if (CalcManager.mCalcVector3.z < startPos.z - scrollOverLengthTemp.z)
			{
				CalcManager.mCalcVector3.z = startPos.z - scrollOverLengthTemp.z;
			}
		}
		else if (scrollTypeDepth == SCROLL_TYPE.NEAR)
		{
			if (CalcManager.mCalcVector3.z < GetEndAnchorLocalPos().z - scrollOverLengthTemp.z)
			{
				CalcManager.mCalcVector3.z = GetEndAnchorLocalPos().z - scrollOverLengthTemp.z;
			}
			else if (CalcManager.mCalcVector3.z > startPos.z + scrollOverLengthTemp.z)
			{
				CalcManager.mCalcVector3.z = startPos.z + scrollOverLengthTemp.z;
			}
		}
		return CalcManager.mCalcVector3;
	}

	/// <summary>
	/// オートスクロールになるポジションをセットする
	/// </summary>
	/// <param name="_checkObj"></param>
	public void SetAutoScrollAnchor(Transform[] _checkObj)
	{
		// Both arrays are reallocated to the new count, keeping the buffer that
		// CheckNowScrollAnchorNo writes in step with the anchors. endPos and maxScrollLength are
		// not recomputed here.
		autoScrollAnchor = new Vector3[_checkObj.Length];
		autoScrollAnchorBuf = new Vector3[autoScrollAnchor.Length];
		for (int index = 0; index < autoScrollAnchor.Length; index++)
		{
			autoScrollAnchor[index] = _checkObj[index].transform.localPosition;
		}
	}

	/// <summary>
	/// オートスクロールになるポジションをセットする
	/// </summary>
	/// <param name="_checkPos"></param>
	public void SetAutoScrollAnchor(Vector3[] _checkPos)
	{
		autoScrollAnchor = new Vector3[_checkPos.Length];
		autoScrollAnchorBuf = new Vector3[autoScrollAnchor.Length];
		for (int index = 0; index < autoScrollAnchor.Length; index++)
		{
			autoScrollAnchor[index] = _checkPos[index];
		}
	}

	/// <summary>
	/// オートスクロールになるポジションをセットする
	/// </summary>
	/// <param name="_checkPos"></param>
	public void SetAutoScrollAnchor(Vector3[] _checkPos, int _num)
	{
		// Copies only the first _num positions. _num must not exceed _checkPos.Length.
		autoScrollAnchor = new Vector3[_num];
		autoScrollAnchorBuf = new Vector3[autoScrollAnchor.Length];
		for (int index = 0; index < autoScrollAnchor.Length; index++)
		{
			autoScrollAnchor[index] = _checkPos[index];
		}
	}

	/// <summary>
	/// 現在のスクロール番号を確認
	/// </summary>
	/// <returns></returns>
	private int CheckNowScrollAnchorNo()
	{
		// ローカルだけの為、指定したスクロール方向の
		// 現在の座標を元に判定を行います
        for (int index = 0; index < autoScrollAnchor.Length; index++)
        {
			// Anchors are local positions, the same ones used as snap targets. Axes that do
			// not scroll take the object's current coordinate, so only the scrolled axes count
			// towards the distance.
			autoScrollAnchorBuf[index] = autoScrollAnchor[index];
			if (scrollTypeVertical == SCROLL_TYPE.NONE)
			{
				autoScrollAnchorBuf[index].y = scrollObj.transform.localPosition.y;
			}

			if (scrollTypeHorizon == SCROLL_TYPE.NONE)
			{
				autoScrollAnchorBuf[index].x = scrollObj.transform.localPosition.x;
			}

			if (scrollTypeDepth == SCROLL_TYPE.NONE)
			{
				autoScrollAnchorBuf[index].z = scrollObj.transform.localPosition.z;
			}
        }

        // The search starts at the previous anchor and at a distance equal to the whole range. If
        // no anchor lies within that distance, the old number is returned, and with no anchors the
        // loop does not run.
        nowAnchorNoTemp = nowAnchorNo;
        autoScrollAnchorDistance = maxScrollLength.magnitude;
        for (int index = 0; index < autoScrollAnchor.Length; index++)
        {
            // The comparison uses less-than-or-equal, so of two anchors at the same distance the
            // later index wins. For example, at x -100 between anchors at 0 and -200, index 1 is
            // chosen.
            if ((autoScrollAnchorBuf[index] - scrollObj.transform.localPosition).magnitude <= autoScrollAnchorDistance)
            {
				autoScrollAnchorDistance = (autoScrollAnchorBuf[index] - scrollObj.transform.localPosition).magnitude;
                nowAnchorNoTemp = index;
            }
        }
        return nowAnchorNoTemp;
	}

	/// <summary>
	/// 現在のスクロールの位置を0から1で取得
	/// </summary>
	/// <returns>The now scroll per.</returns>
	public float GetNowScrollPer(SCROLL_DIR _dir, SCROLL_TYPE _type)
	{
		// _typeには左右上下奥手前を指定してください
		// ※右と奥はマイナスの値になります 

		float returnValue = 0.0f;

		switch (_dir)
		{
			// 横
			case SCROLL_DIR.HORIZONTAL:
			{
				if (_type == SCROLL_TYPE.LEFT)
				{
					// LEFT measures movement toward negative x. With start 0 and span 400, x -100
					// gives (0 - -100) / 400 = 0.25. A zero span divides by 1, so the result is
					// the raw offset.
					returnValue = (startPos.x - scrollObj.transform.localPosition.x) / (maxScrollLength.x == 0.0f ? 1.0f : maxScrollLength.x);
				}
				else
				{
					returnValue = (scrollObj.transform.localPosition.x - startPos.x) / (maxScrollLength.x == 0.0f ? 1.0f : maxScrollLength.x);

				}
				break;
			}

			// 縦
			case SCROLL_DIR.VERTIVAL:
			{
				if (_type == SCROLL_TYPE.UP)
				{
					returnValue = (scrollObj.transform.localPosition.y - startPos.y) / (maxScrollLength.y == 0.0f ? 1.0f : maxScrollLength.y);
				}
				else
				{
					returnValue = (startPos.y - scrollObj.transform.localPosition.y) / (maxScrollLength.y == 0.0f ? 1.0f : maxScrollLength.y);
				}
				break;
			}

			// 奥
			case SCROLL_DIR.BACK:
			{
				if (_type == SCROLL_TYPE.FAR)
				{
					returnValue = (scrollObj.transform.localPosition.z - startPos.z) / (maxScrollLength.z == 0.0f ? 1.0f : maxScrollLength.z);
				}
				else
				{
					returnValue = (startPos.z - scrollObj.transform.localPosition.z) / (maxScrollLength.z == 0.0f ? 1.0f : maxScrollLength.z);
				}
				break;
			}
		}

		return returnValue;
	}

	/// <summary>
	/// スクロールの位置をSCROLL_TYPE.NONEの位置からSCROLL_TYPEの位置まで移動スクロールを終えた
	/// </summary>
	/// <param name="_percent">Percent.</param>
	public void SetScrollPosPer(SCROLL_DIR _dir, float _percent)
	{
		// _typeには左右上下奥手前を指定してください
		// ※スクロールマネージャのDIRに設定されている方向に適用されます

		switch (_dir)
		{
			// 横
			case SCROLL_DIR.HORIZONTAL:
			{
				if (scrollTypeHorizon == SCROLL_TYPE.LEFT)
				{
					// The inverse of GetNowScrollPer for LEFT: 0.25 × 400 from x 0 gives -100. The
					// value is not clamped, so percentages outside 0 to 1 move the object past
					// either end.
					scrollObj.transform.SetLocalPositionX(startPos.x - maxScrollLength.x * _percent);
				}
				else if (scrollTypeHorizon == SCROLL_TYPE.RIGHT)
				{
					scrollObj.transform.SetLocalPositionX(startPos.x + maxScrollLength.x * _percent);
				}
				break;
			}

			// 縦
			case SCROLL_DIR.VERTIVAL:
			{
				if (scrollTypeVertical == SCROLL_TYPE.UP)
				{
					scrollObj.transform.SetLocalPositionY(startPos.y + maxScrollLength.y * _percent);
				}
				else if (scrollTypeVertical == SCROLL_TYPE.DOWN)
				{
					scrollObj.transform.SetLocalPositionY(startPos.y - maxScrollLength.y * _percent);
				}
				break;
			}

			// 奥
			case SCROLL_DIR.BACK:
			{
				if (scrollTypeDepth == SCROLL_TYPE.FAR)
				{
					scrollObj.transform.SetLocalPositionZ(startPos.z + maxScrollLength.z * _percent);
				}
				else if (scrollTypeDepth == SCROLL_TYPE.NEAR)
				{
					scrollObj.transform.SetLocalPositionZ(startPos.z - maxScrollLength.z * _percent);
				}
				break;
			}
		}
	}

	/// <summary>
	/// 強制的にポジションまで移動させます
	/// </summary>
	/// <param name="_pos">Position.</param>
	public void ForcingMove(Vector3 _pos)
	{
		// The target is used as given, without clamping. StateAutoScroll still replaces the
		// non-scrolled axes with the current position.
		autoScrollPos = _pos;
		SetState(StateAutoScroll);
	}

	/// <summary>
	/// 強制的にポジションまで移動させます
	/// </summary>
	/// <param name="_x">The x coordinate.</param>
	/// <param name="_y">The y coordinate.</param>
	/// <param name="_z">The z coordinate.</param>
	public void ForcingMove(float _x, float _y, float _z)
	{
		autoScrollPos.x = _x;
		autoScrollPos.y = _y;
		autoScrollPos.z = _z;
		SetState(StateAutoScroll);
	}

	/// <summary>
	/// 強制的にアンカーの番号のポジションまで移動させます
	/// </summary>
	/// <param name="_anchorNo">AnchorNo.</param>
	public void ForcingMove(int _anchorNo)
	{
		// アンカー番号が存在しない事を判断
		if (_anchorNo < 0 ||
		_anchorNo >= autoScrollAnchor.Length)
		{
			// An out-of-range number is only logged. The clamp that follows picks the nearest
			// valid anchor, so 5 with three anchors moves to anchor 2.
			Debug.Log("アンカーがありません");
		}

		// 添え字逸脱対策
		_anchorNo = Mathf.Min(Mathf.Max(_anchorNo, 0), autoScrollAnchor.Length - 1);

		autoScrollPos = autoScrollAnchor[_anchorNo];
		SetState(StateAutoScroll);
	}

	/// <summary>
	/// 強制的に移動可能エリア内に補正したポジションまで移動させます
	/// </summary>
	/// <param name="_pos">Position.</param>
	public void MovePos(Vector3 _pos)
	{
		autoScrollPos = _pos;
		// Clamps to the strict range, without the overshoot margin, before easing. Unlike the
		// float overload, this version animates rather than jumping.
		autoScrollPos = CheckScrollArea(autoScrollPos);
		SetState(StateAutoScroll);
	}

	/// <summary>
	/// 強制的にポジションまで瞬時に移動させます
	/// </summary>
	/// <param name="_x">The x coordinate.</param>
	/// <param name="_y">The y coordinate.</param>
	/// <param name="_z">The z member.</param>
	public void MovePos(float _x, float _y, float _z)
	{
		autoScrollPos.x = _x;
		autoScrollPos.y = _y;
		autoScrollPos.z = _z;
		autoScrollPos = CheckScrollArea(autoScrollPos);
		// Placed immediately without changing state. Any auto scroll that is already running keeps
		// easing toward the new autoScrollPos.
		scrollObj.transform.localPosition = autoScrollPos;
	}

	/// <summary>
	/// 強制的にアンカーの番号のポジションまで瞬時に移動させます
	/// </summary>
	/// <param name="_anchorNo">AnchorNo.</param>
	public void MovePos(int _anchorNo)
	{
		// アンカー番号が存在しない事を判断
		if (_anchorNo < 0 ||
		_anchorNo >= autoScrollAnchor.Length)
		{
			Debug.Log("アンカーがありません");
		}

		// 添え字逸脱対策
		_anchorNo = Mathf.Min(Mathf.Max(_anchorNo, 0), autoScrollAnchor.Length - 1);

		autoScrollPos = autoScrollAnchor[_anchorNo];
		// Jumps straight to the anchor's position, with out-of-range numbers clamped as in
		// ForcingMove.
		scrollObj.transform.localPosition = autoScrollPos;
	}

	/// <summary>
	/// 無効化するか
	/// </summary>
	/// <param name="_flg">If set to <c>true</c> flag.</param>
	public void SetDisableFlg(bool _flg)
	{
		isDisable = _flg;
	}

	/// <summary>
	/// 全てを無効化するか
	/// </summary>
	/// <param name="_flg">If set to <c>true</c> flag.</param>
	public static void SetAllDisableFlg(bool _flg)
	{
		// The flag is static, so it is shared by every ScrollManager and persists across instances
		// until it is reset.
		isAllDisable = _flg;
	}

	/// <summary>
	/// スクロールフラグを取得
	/// </summary>
	/// <returns><c>true</c>, if scroll flg was ised, <c>false</c> otherwise.</returns>
	public bool IsScrollFlg()
	{
		return isScroll;
	}

	/// <summary>
	/// スクロールバー取っ手を掴んでいるか
	/// </summary>
	/// <returns>The touch scroll bar knob.</returns>
	public bool IsTouchScrollBarKnob()
	{
		return isTouchScrollBarKnob;
	}

	/// <summary>
	/// スクロールが最低移動距離あるか
	/// touchDownObjPos(最初に画面に触れた位置)と
	/// scrollObj.transform.localPosition(スクロールでの現在位置)が一定の場チェック
	/// </summary>
	/// <returns><c>true</c>, if scroll move was ised, <c>false</c> otherwise.</returns>
	public bool IsScrollMove()
	{
		// True once the object has moved at least 50 local units since the last touch down,
		// whatever the direction.
		if (CalcManager.Length(touchDownObjPos, scrollObj.transform.localPosition) >= 50.0f)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 指定したスクロールタイプでオーバーしているか
	/// </summary>
	/// <returns><c>true</c>, if over scroll was ised, <c>false</c> otherwise.</returns>
	public bool IsOverScroll(SCROLL_TYPE _flg)
	{
		// Masks one bit out of the last IsOutScrollArea result. With isOver 16, asking for RIGHT
		// (16) gives true and asking for LEFT (8) gives false.
		return (isOver & (int)_flg) != 0;
	}


	/// <summary>
	/// スクロールがオーバーしているかを取得するフラグ
	/// オーバーしていたら他のスクリプトでオーバーしているようの
	/// UI出したりすればわかりやすいかなと
	/// </summary>
	/// <returns>The over scroll flag.</returns>
	public int IsOverScrollFlg()
	{
		return isOver;
	}

	/// <summary>
	/// 現在近いスクロールのアンカー番号を取得 
	/// </summary>
	/// <returns>The now anchor no.</returns>
	public int GetNowAnchorNo()
	{
		return nowAnchorNo;
	}

	/// <summary>
	/// スクロールの長さ取得(スクロール画面にどれだけ触れて動かしたかの判定に使用)
	/// </summary>
	/// <returns>The length of the scroll.</returns>
	public float GetScrollLength()
	{
		return CalcManager.Length(touchDownObjPos, scrollObj.transform.localPosition);
	}

	/// <summary>
	/// スクロールを終了させる位置
	/// _localPosはRootのTransformの位置を考慮する必要があります
	/// </summary>
	/// <param name="_localPos">Position.</param>
	public void SetEndAnchorPos(Vector3 _localPos)
	{
		SetEndAnchorPos(_localPos.x, _localPos.y, _localPos.z);
	}

	/// <summary>
	/// スクロールを終了させる位置
	/// _localPosはRootのTransformの位置を考慮する必要があります
	/// </summary>
	/// <param name="_localPos">Position.</param>
	public void SetEndAnchorPos(float _localx, float _localy, float _localz)
	{
		// With an endAnchor object, that object is moved and endPos is read back from it.
		// Otherwise endPos is set directly.
		if (endAnchor != null)
		{
			endAnchor.transform.SetLocalPosition(_localx, _localy, _localz);
			endPos = endAnchor.transform.localPosition;
		}
		else
		{
			endPos.x = _localx;
			endPos.y = _localy;
			endPos.z = _localz;
		}

		// The spans are recomputed because percentages and the anchor search depend on them. The
		// knob is reset to 0 whatever the object's current position.
		maxScrollLength.x = Mathf.Abs(endPos.x - startPos.x);
		maxScrollLength.y = Mathf.Abs(endPos.y - startPos.y);
		maxScrollLength.z = Mathf.Abs(endPos.z - startPos.z);

        // スクロールバー更新
        if (isScrollBar)
        {
            scrollBarManager.SetKnobValue(0.0f);
        }

    }

	/// <summary>
	/// 終点となるアンカーのローカルポジションを返す
	/// </summary>
	/// <returns>The end anchor local position.</returns>
	public Vector3 GetEndAnchorLocalPos()
	{
		return endPos;
	}

	/// <summary>
	/// スクロールオブジェクトのトランスフォーム取得
	/// </summary>
	/// <returns>The scroll object.</returns>
	public Transform GetScrollObj()
	{
		return scrollObj.transform;
	}

	/// <summary>
	/// スクロールオブジェクトの親のトランスフォーム取得
	/// </summary>
	/// <returns>The scroll object.</returns>
	public Transform GetScrollObjParent()
	{
		return scrollObjParent;
	}

	/// <summary>
	/// スクロールオブジェクトの親のワールド座標取得
	/// </summary>
	/// <returns>The scroll object.</returns>
	public Vector3 GetScrollObjRootPos()
	{
		return scrollObjParent.position;
	}

    /// <summary>
    ///  場所設定 
    /// </summary>
    private void SettingsScrollPos()
    {
    }

    /// <summary>
    /// スケールを無視したデルタタイムを使うかの設定
    /// </summary>
    /// <param name="_isUnscale">Is unscale.</param>
    public void SetIsUnscaledDeltaTime(bool _isUnscale)
    {
        // This is a field of the base class, which presumably decides how DELTA_TIME is produced
        // for the ease in StateAutoScroll.
        mIsUnscaledDeltaTime = _isUnscale;
    }

	/// <summary>
	/// スクロールを止めた時に呼ばれるコールバックの設定
	/// </summary>
	/// <param name="_callBack">Call back.</param>
	public void SetScrollCompleteCallBack(System.Action _callBack)
	{
	}

    /// <summary>
    /// インスペクタ表示用
    /// </summary>
    void OnDrawGizmos()
    {
        if (isShowTouchArea)
        {
            // The same centre and size formula as the touch test, so the drawn box matches the
            // area in which touches are accepted.
            scrollTouchAreaCenterBuf.x = this.transform.position.x + scrollTourchArea.right - ((scrollTourchArea.right - scrollTourchArea.left) * 0.5f);
            scrollTouchAreaCenterBuf.y = this.transform.position.y + scrollTourchArea.top - ((scrollTourchArea.top - scrollTourchArea.bottom) * 0.5f);
            scrollTouchAreaCenterBuf.z = this.transform.position.z;

            scrollTouchAreaSizeBuf.x = scrollTourchArea.right - scrollTourchArea.left;
            scrollTouchAreaSizeBuf.y = scrollTourchArea.top - scrollTourchArea.bottom;
            scrollTouchAreaSizeBuf.z = 0.0f;

            Gizmos.color = gizmosColor;
            Gizmos.DrawCube(scrollTouchAreaCenterBuf, scrollTouchAreaSizeBuf);
            Gizmos.color = gizmosWireColor;
            Gizmos.DrawWireCube(scrollTouchAreaCenterBuf, scrollTouchAreaSizeBuf);
        }

        if (isShowScrollEndPos)
        {
			if (endAnchor != null)
			{
				Gizmos.DrawSphere(endAnchor.transform.position, 10.0f);
			}
			else if (scrollObj != null)
			{
				// endPos is a local value added to a world position here, so the sphere matches
				// the end exactly only when the parent has no rotation or scale.
				Gizmos.DrawSphere(scrollObj.transform.position + endPos, 10.0f);
			}
			else
			{
				Gizmos.DrawSphere(this.transform.position + endPos, 10.0f);
			}
        }
    }
}
