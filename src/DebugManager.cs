/*
 * Keeps a single persistent debug controller with one master switch that ReverseDebugFlg flips and
 * DebugOff clears. Each frame it shows or hides a child named "DebugText" to match that switch.
 * IsDebug returns the master switch alone for MAX, and otherwise also requires a per-type flag
 * from a list indexed by the enum value. Other scripts reach it through Instance, so its Awake
 * must run before they read it.
 */
using System.Collections.Generic;
using UnityEngine;

public class DebugManager : MonoBehaviour
{
    public enum DEBUG_TYPE
    {
        //いない場合はMAXで絶対にデバッグが起動するようになる
        MAX = 0
    }

    /// <summary>
    /// Stays null until the first Awake runs, so any caller that reads Instance earlier gets null.
    /// </summary>
    private static DebugManager instance = null;
    public static DebugManager Instance
    {
        get
        {
            return instance;
        }
    }

    private List<string> DEBUG_NAME = new List<string>();

    private List<bool> mDebugFlg = new List<bool>();
    private List<bool> gsDebugFlg
    {
        get
        {
            return mDebugFlg;
        }

        set
        {
            mDebugFlg = value;
        }
    }

    private List<string> mDebugValue = new List<string>();
    private List<string> gsDebugValue
    {
        get
        {
            return mDebugValue;
        }

        set
        {
            mDebugValue = value;
        }
    }

    private void Awake()
    {
        //自動的にインスタンスを保持
        if ( null == instance )
        {
            instance = this;
            DontDestroyOnLoad( this.gameObject );
        }
        else
        {
            // A later copy, for example from reloading a scene that contains one, destroys itself
            // so the first instance stays the only one.
            Destroy( this.gameObject );
        }
    }

    // Use this for initialization
    void Start ()
    {
        if( mDebugText == null )
        {
            // Transform.Find with a plain name searches only direct children.
            mDebugText = this.transform.Find( "DebugText" );
            mDebugText.gameObject.SetActive( true );//大丈夫か
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        //表示
        ShowDebugText();
    }

    void ShowDebugText()
    {
        if( mDebugText == null )
        {
            return;
        }

        // This runs every frame, so a change made by ReverseDebugFlg or DebugOff shows on screen
        // at the next Update.
        mDebugText.gameObject.SetActive( DEBUG );

    }

    public bool IsDebug( DEBUG_TYPE _type = DEBUG_TYPE.MAX )
    {
        if( _type == DEBUG_TYPE.MAX )
        {
            return DEBUG;
        }

        // The enum value is used as the list index, so each enum entry needs a matching position
        // in mDebugFlg.
        return DEBUG && mDebugFlg[ ( int )_type ];
    }

    public void DebugOff( DEBUG_TYPE _type = DEBUG_TYPE.MAX )
    {
        // The _type argument is ignored, so this turns off the master switch for every type.
        DEBUG = false;
    }

    public bool IsShowLog()
    {
        // Logging needs both the master switch and DEBUG_LOG to be on.
        return DEBUG && DEBUG_LOG;
    }

    public void ReverseDebugFlg()
    {
        DEBUG = !DEBUG;
    }

    /// <summary>
    /// Starts false, so debug stays off until ReverseDebugFlg is called.
    /// </summary>
    bool DEBUG;
    bool DEBUG_LOG;
    Transform mDebugText = null;
}
