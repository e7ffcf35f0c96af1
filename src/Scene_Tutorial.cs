/*
 * Sets up and runs the tutorial. Resume registers this scene's layer-close callback, shows the
 * bottom banner, switches the saved mode to TUTORIAL and starts the main-game BGM if needed. It
 * then presets the ball and area choices, initialises the managers reached through CAC and enters
 * the main state, whose method drives their tutorial updates. ClickTutorialSkip acts only while
 * this scene's callback is current; it marks the tutorial as done and loads the title scene.
 */
using UnityEngine;

public class Scene_Tutorial : StateBaseClass
{
	PauseManager pauseManager;

	[SerializeField,Header("UIアンカー")]
	Transform uiAnchor;

	/// <summary>
	/// 画面が見えてきた時の処理(戻ってきた時の処理)
	/// </summary>
	public override void Resume()
	{
		base.Resume();
		OpenLayer();

		// The banner choice reads the mode saved before this call, because TUTORIAL is written
		// into it just below.
		switch( GameSaveData.GetSelectMainGameMode() )
		{
			case GameSaveData.MainGameMode.MULTI:
				AdManager.Instance.ShowBanner( AdManager.BANNER_POS.BOTTOM , false );
				break;
			default:
				AdManager.Instance.ShowBanner( AdManager.BANNER_POS.BOTTOM , true );
				break;
		}

		//BGMのセットアップ
		GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.TUTORIAL);
		// Music restarts only when main-game BGM isn't already playing, so resuming the scene
		// keeps the track going.
		if (!SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.MAIN_GAME))
		{
			SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
			SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MAIN_GAME, true, 0.0f, 0.75f, 1.0f, 0.0f);
		}

		//タマ選択が未セットだったらタマ選択(チュートリアルでは)
		GameSaveData.SetSelectBallNo(0, 3, true);

		//Map選択が未セットだったらエリア選択(チュートリアルでは)
		GameSaveData.SetSelectArea(0, GameSaveData.MainGameMode.TUTORIAL, true);

		//Managerクラス初期化
		CAC.TM.Init();
		// The callback given here moves the scene into the game-end state pair whenever it is
		// invoked.
		CAC.MGM.TutorialInit(
			() =>
				{
					SetState(StateGameEndInit, StateGameEnd, 0);
				} 
		);

		CAC.FM.Init();
		CAC.FM.TutorialInit();

		CAC.MCM.TutorialInit();
		CAC.CNM.Init();
		CAC.GUM.TutorialInit();

		//ゲームのメインステートを開始
		SetState(StateMainInit, StateMain, 0);
	}

	void LayerEnd( SceneManager.LayerCloseType _closeType )
	{
		ReturnScene();
	}

	void OpenLayer()
	{
		SingletonCustom< SceneManager >.Instance.AddNowLayerCloseCallBack( LayerEnd );
	}

	bool IsActive()
	{
		if( SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() != LayerEnd )
			return false;
			return true;
	}

	void StateMainInit()
	{
		CAC.MGM.TutorialStart();
	}

	void StateMain()
	{
		CAC.MCM.TutorialUpdate();
		CAC.MGM.TutorialUpdateMethod();
		

		CAC.FM.TutorialUpdate();
		CAC.GUM.UpdateMethod();
	}
	void StateGameEndInit()
	{

	}

	void StateGameEnd()
	{
	}

	void ReturnScene()
	{
	}

	public void ClickTutorialSkip()
	{
		if( !IsActive() )
			return;

		SingletonCustom< AudioManager >.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON, false );
		GameSaveData.SetTutorial( true );
		SingletonCustom< SceneManager >.Instance.NextScene( SceneManager.SceneType.TITLE , LoadingManager.FADE_TYPE.OUT , false );

	}
}
