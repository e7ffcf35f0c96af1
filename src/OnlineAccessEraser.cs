/*
 * Slides this object's local x leftward by 5 units per physics step through a loop of three
 * states. RIGHT moves from 600 to 0 and becomes CENTER. CENTER waits on the instance held in
 * oppornent. LEFT moves past -600 and wraps to 600 as RIGHT. Start places the object from num: 0
 * starts at centre, and any other value starts at 600 in RIGHT.
 */
using UnityEngine;

public class OnlineAccessEraser : MonoBehaviour
{
    //消しゴム移動運動時間
    private float speed = 5.0f;

    public STATE_TYPE StateType;
    public enum STATE_TYPE
    {
        RIGHT,      //右状態
        CENTER,     //中央状態
        LEFT,       //左状態
    }

    [SerializeField]
    private float num; //0 or 1.しかなし

    //通信で使っていない方が消しゴム
    //0通信認証で使っていない方が操作不能
    [SerializeField]
    private OnlineAccessEraser oppornent;

    public Vector3 pos;

    // Start is called before the first frame update
    void Start()
    {
        pos = transform.localPosition;
        if (num == 0)
        {
            pos.x = 0;
            StateType = STATE_TYPE.CENTER;
        }
        else
        {
            pos.x = 600;
            StateType = STATE_TYPE.RIGHT;
        }

        transform.localPosition = pos;
    }

    void FixedUpdate()
    {
        //右状態
        if (StateType == STATE_TYPE.RIGHT)
        {
            pos.x -= speed;
            // Starting from 600, 120 steps reach exactly 0. The 121st step gives -5, which trips
            // this check and snaps x back to 0.
            if (pos.x < 0)
            {
                StateType = STATE_TYPE.CENTER;
                pos.x = 0;
            }
        }

        //左状態
        if (StateType == STATE_TYPE.LEFT)
        {
            pos.x -= speed;
            if (pos.x < -600)
            {
                StateType = STATE_TYPE.RIGHT;
                pos.x = 600;
            }
        }


        //中央状態になったとき
        if (StateType == STATE_TYPE.CENTER)
        {
            //相手が操作不能のとき
            if (oppornent.pos.x < 230 && oppornent.StateType == STATE_TYPE.RIGHT)
            {
                // Leaves centre only once the opponent is sliding in from the right and has passed
                // x 230.
                StateType = STATE_TYPE.LEFT;
            }
        }

        transform.localPosition = pos;
    }
}
