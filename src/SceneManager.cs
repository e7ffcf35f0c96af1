/*
 * Keeps one live root object per scene type under this singleton and moves between scenes in two
 * steps. NextScene records the target and starts a loading fade. LoadScene then resets shared
 * systems, shifts the scene history and shows or builds the target scene from a Resources prefab;
 * DestroyScene disposes of the scene being left. Scene objects are cached by SceneType index, so
 * revisiting a light scene reactivates it, while heavy game scenes are destroyed and rebuilt. A
 * stack of layer-close callbacks is also kept; the Escape key always calls the top entry, and
 * LoadScene empties the stack on every scene change.
 */
using UnityEngine;

using System;
using System.Collections.Generic;


public class SceneManager : SingletonCustom<SceneManager>
{
	[SerializeField,Header("開始シーン")]private SceneType START_SCENE = SceneType.TITLE;

	public enum LayerCloseType
    {
        NORMAL,
        CHANGE_SCENE,
        BACK_KEY,
    }
    public delegate void LayerClose(LayerCloseType _closeType);

    //#---ローディング
    public LoadingManager mLoadingManager;

	// Use this for initialization
	void Awake ()
    {
    }

    /// <summary>
    /// The arrays are sized by SceneType.MAX and START_SCENE is forced back to TITLE, so the game
    /// starts on the title scene whatever value is serialized. All four history fields start equal.
    /// </summary>
    void Start()
    {
        mLoadingManager.gameObject.SetActive(true);

        mSceneObject = new GameObject[(int)SceneType.MAX];
        mSceneObjectPref = new GameObject[(int)SceneType.MAX];

        START_SCENE = SceneType.TITLE;
        mBeforLastScene = mPrevScene = mNowScene = mNextScene = START_SCENE;
        NextScene(mNextScene, LoadingManager.FADE_TYPE.IN_INIT, false, 0.0f);
        QualitySettings.vSyncCount = 0;
        Input.gyro.enabled = false;
        Input.compass.enabled = false;
    }

	// Update is called once per frame
	void Update ()
    {
        //バックキー
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
            // The top callback is invoked but not removed; popping is left to CloseComplete, which
            // the layer calls when it finishes closing.
            if (mLayerCloseList.Count > 0)
                mLayerCloseList[mLayerCloseList.Count - 1](LayerCloseType.BACK_KEY);
        }
    }

    public void HideLoadingText()
    {
        mLoadingManager.HideLoadingText();
    }


    /// <summary>
    /// Requests made during a fade are dropped, so only the first of two quick calls takes effect.
    /// A target that is already cached, or one flagged _NonLoadingScene, gets a loading time of 0
    /// instead of 0.5.
    /// </summary>
    public void NextScene(SceneType _scene, LoadingManager.FADE_TYPE _type = LoadingManager.FADE_TYPE.OUT, bool _NonLoadingScene = false, float _loadingDelay = 0.0f)
    {
        //フェードしてる場合はリターン
        if (mLoadingManager.GetFadeFlg())
            return;

        //シーン更新
        mNextScene = _scene;

        // Game, gacha, title and tutorial scenes run at 60 fps; every other scene type runs at 30.
        if (mNextScene == SceneType.MAIN_GAME || mNextScene == SceneType.MINI_GAME || mNextScene == SceneType.GACHA || mNextScene == SceneType.TITLE || mNextScene == SceneType.TUTORIAL)
            Application.targetFrameRate = 60;
        else
            Application.targetFrameRate = 30;

        //ロード後のオブジェクトがあったらローディングの時間短く
        if (mSceneObject[(int)_scene] || _NonLoadingScene)
        {
            //ローディング画面へ
            mLoadingManager.STATE_FADE(_type, true, 0.0f, _loadingDelay);
        }
        else
        //なかったら通常時間
        {
            //ローディング画面へ
            mLoadingManager.STATE_FADE(_type, true, 0.5f, _loadingDelay);
        }

        StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME);
    }
    //前のシーンの破棄
    public void DestroyScene(SceneType _scene = SceneType.MAX)
    {
        if (mSceneObject[(int)mNowScene] != null)
        {
            if(mNowScene == SceneType.ONLINE_BATTLE || mNowScene == SceneType.MAIN_GAME || mNowScene == SceneType.MINI_GAME || mNowScene == SceneType.GACHA || mNowScene == SceneType.TUTORIAL)
            {
                Destroy(mSceneObject[(int)mNowScene]);
                mSceneObject[(int)mNowScene] = null;
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
            }
            else
            {
                mSceneObject[(int)mNowScene].SetActive(false);
            }
        }
    }
    //次のシーンの読み込み
    public void LoadScene(SceneType _scene = SceneType.MAX)
    {
        if (_scene == SceneType.MAX)
        {
            _scene = mNextScene;
        }

        //シーンの生成

        if (SingletonRuntime<Scene_Help>.HasInstance())
            SingletonRuntime<Scene_Help>.Instance.CloseComplete();
        SingletonCustom<DM>.Instance.DialogClose(LayerCloseType.CHANGE_SCENE);
        if (SingletonRuntime<PointGetProduction>.HasInstance())
            SingletonRuntime<PointGetProduction>.Instance.ResetProduction();

        // Each scene has to register its own close callback again after this, for example through
        // AddNowLayerCloseCallBack from its OnEnable.
        mLayerCloseList.Clear();

        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.TOP, false);
        AdManager.Instance.RequestNativeAd(0);
        AdManager.Instance.ShowNativeAd(0, false);
        AdManager.Instance.ShowNativeAd(1, false);


        SingletonCustom<CharacterManager>.Instance.Hide();
        SingletonCustom<CharacterManager>.Instance.HideWord();


        SingletonCustom<AudioManager>.Instance.SeStop();
        SingletonCustom<AudioManager>.Instance.VoiceStop(AudioManager.VOICE_BOY_INDEX.MAX_NUM, false);
        SingletonCustom<AudioManager>.Instance.VoiceStop(AudioManager.VOICE_GIRL_INDEX.MAX_NUM, false);
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        CancelInvoke();
        iTween.Stop();

        Physics.gravity = GameDataParams.DEF_GRAVITY;

        // History shifts by one step. Going TITLE to AREA_SELECT to SCHOOL_EDIT leaves
        // mBeforLastScene TITLE, mPrevScene AREA_SELECT and mNowScene SCHOOL_EDIT. The shift uses
        // mNextScene even when a different _scene is passed.
        mBeforLastScene = mPrevScene;
        mPrevScene = mNowScene;
        mNowScene = mNextScene;


        // Reactivating a cached scene fires its OnEnable again, which is where scenes reset their
        // state.
        if (mSceneObject[(int)_scene] != null)
        {
            //表示状態に切り替える

            mSceneObject[(int)_scene].SetActive(true);
        }
        else
        {
            if (mSceneObjectPref[(int)_scene] == null)
            {
                // The prefab is looked up by the SceneType index in LOAD_SCENE_NAME, so that array
                // must keep the enum order: 21 names for the 21 values before MAX.
                mSceneObjectPref[(int)_scene] = (GameObject)Resources.Load(LOAD_SCENE_NAME[(int)_scene]);
            }

            //作成する
            mSceneObject[(int)_scene] = Instantiate(mSceneObjectPref[(int)_scene],transform.position,Quaternion.identity,this.transform);
            // For light scenes the prefab reference is dropped after instantiation and unused
            // assets are unloaded. Heavy scenes keep the prefab so that rebuilding them skips
            // Resources.Load.
            if(mNowScene != SceneType.ONLINE_BATTLE && mNowScene != SceneType.MAIN_GAME && mNowScene != SceneType.MINI_GAME && mNowScene != SceneType.GACHA && mNowScene != SceneType.TUTORIAL)
            {
                if(mSceneObjectPref[(int)_scene] != null)
                {
                    mSceneObjectPref[(int)_scene] = null;
                    Resources.UnloadUnusedAssets();
                    System.GC.Collect();
                }
            }
        }
    }

    //ローディング
    public bool GetFadeFlg()
    {
        return mLoadingManager.GetFadeFlg();
    }

    //判定
    public bool CheckNowScene(SceneType _scene)
    {
        return mNowScene == _scene;
    }

    //判定
    public bool CheckPrevScene(SceneType _scene)
    {
        return mPrevScene == _scene;
    }

    //判定
    public bool CheckNextScene(SceneType _scene)
    {
        return mNextScene == _scene;
    }

    //判定
    public bool CheckBeforePrevScene(SceneType _scene)
    {
        return mBeforLastScene == _scene;
    }


    //情報取得
    public SceneType GetNowScene()
    {
        return mNowScene;
    }

    //情報取得
    public SceneType GetPrevScene()
    {
        return mPrevScene;
    }

    //情報取得
    public SceneType GetNextScene()
    {
        return mNextScene;
    }

    //情報取得
    public SceneType GetBeforePrevScene()
    {
        return mBeforLastScene;
    }

    /// <summary>
    /// Pops the top callback; there must be at least one, because RemoveAt(-1) on an empty list
    /// throws.
    /// </summary>
    public void CloseComplete()
    {
        mLayerCloseList.RemoveAt(mLayerCloseList.Count - 1);
    }

    public void AddNowLayerCloseCallBack(LayerClose _callBack)
    {
        mLayerCloseList.Add(_callBack);
    }

    //現在のレイヤー閉じる処理を取得
    public LayerClose GetNowLayerCloseCallBack()
    {
        if (mLayerCloseList.Count == 0)
            return null;
        return mLayerCloseList[mLayerCloseList.Count - 1];
    }

	public enum SceneType

	{
		TITLE,
        AREA_SELECT,
		SCHOOL_EDIT,
		MAIN_GAME,
        ONLINE_BATTLE,
        GACHA,
        TUTORIAL,
        SCHOOL_SERIES,
        MINI_GAME,
        GAME_SETTING,
        UNIFORM_SELECT,
        SCHOOL_EDIT_SELECT,
        TOURNAMENT,
        EVENT_SELECT,
        FORMATION_SELECT,
        TEAM_STATUS,
        ITEM_SELECT,
		POSITION_TYPE_CHECK,
        BALL_SELECT,
        ROOM_MATCH,
		RANDOM_MATCH,
		


        /// <summary>
        /// MAX sizes the cache arrays and acts as the "use mNextScene" default in DestroyScene and
        /// LoadScene.
        /// </summary>
        MAX,
    };


    string[] LOAD_SCENE_NAME =
    {
        "Scene_Title",
        "Scene_AreaSelect",
		"Scene_SchoolEdit",
		"Scene_MainGame",
        "Scene_OnlineBattle",
        "Scene_Gacha",
        "Scene_Tutorial",
        "Scene_SchoolSeries",
        "Scene_MiniGame",
        "Scene_GameSetting",
        "Scene_UniformSelect",
        "Scene_SchoolEditSelect",
        "Scene_Tournament",
        "Scene_EventSelect",
        "Scene_FormationSelect",
        "Scene_TeamStatus",
        "Scene_ItemSelect",
		"Scene_PositionTypeCheck",
		"Scene_BallSelect",
		"Scene_RoomMatch",
		"Scene_RandomMatch",
		
    };


    //レイヤーを閉じる処理のリスト
    private List<LayerClose> mLayerCloseList = new List<LayerClose>();
    //シーンタイプ
    private SceneType   mPrevScene;
    private SceneType   mNowScene;
    private SceneType   mNextScene;

    private SceneType   mBeforLastScene;

    //シーンのオブジェクト
    GameObject[]   mSceneObject;
    GameObject[] mSceneObjectPref;
}
