//================================================
//=== ***** Debugツール ***** ===
//=== Debugツール.cs
//================================================
//【機能】
//・主にDebugに必要な機能をまとめたシングルトン
//================================================
using UnityEngine;

public class DebugTool : SingletonCustom<DebugTool>
{
	//デバッグ用
	public bool mDebugTool;

	//FPS表示用
	private float mOldTime;
	private int mFrame;
	/// <summary>
	/// The FPS label is recalculated once per half second of real time and not every frame.
	/// </summary>
	private const float INTERVAL = 0.5f;

	//FPS用
	public tk2dTextMesh mFPS;
	//デバッグテキスト
	public tk2dTextMesh mDebugText;	
	//===================================
	//===        システム関数        ===
	//===================================
	//===============================================
	/// <summary>
	/// ▼ 初期化
	/// </summary>
	//===============================================
	void Start()
	{
		//デバッグ用      
		base.gameObject.SetActive(mDebugTool);
        // The objects are switched to match mDebugTool only in Start, so a later change to the
        // flag stops the FPS counting in Update but does not show or hide the texts.
        mFPS.gameObject.SetActive(mDebugTool);
        mDebugText.gameObject.SetActive(mDebugTool);

		//FPS用
		mOldTime = Time.realtimeSinceStartup;
	}

	//===============================================
	/// <summary>
	/// ▼ 毎フレーム呼び出される
	/// </summary>
	//===============================================
	void Update()
	{
		if(mDebugTool == false){
			return;
		}
        //========================
        //===== FPS算出処理 ======
        //========================
        mFrame++;
		// realtimeSinceStartup ignores Time.timeScale, so the reading stays correct while the game
		// is paused or slowed.
		float time = Time.realtimeSinceStartup - mOldTime;
		if( time >= INTERVAL )
		{
			// The average over the window is frames divided by elapsed time, e.g. 31 frames in
			// 0.52 s shows about 59.6.
			mFPS.text = "FPS : " + ((float)mFrame/time).ToString();
			mOldTime = Time.realtimeSinceStartup;
			// Starting a new window clears the count, so each reading covers only its own half
			// second.
			mFrame = 0;
		}        
	}
	/// <summary>
	/// ▼ テキスト設定
	/// </summary>
	public void SetDebugText(string _text)
	{
		mDebugText.text = _text;
	}
}
