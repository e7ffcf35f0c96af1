/*
 * Bridges to an Android Java plugin that checks a storage permission. Awake creates the plugin
 * object and fetches the current activity. CheckPermissionContacts sets a wait flag and hands the
 * activity, this object's name and the permission name to the plugin. The answer arrives as a
 * string in OnRequestPermissions, which stores the result and clears the flag. Callers poll
 * IsCheckWait until it is false, then read IsPermit.
 */
using UnityEngine;


/// <summary>
/// ユーザーの使用の状態の許否(Android)
/// </summary>
/// <remarks>
/// PermissionsCheck側（Kotlin,Javaソース)に投げて許否確認をする
/// </remarks>
public class PermissionsCheck : SingletonCustom<PermissionsCheck>
{
	AndroidJavaObject	m_plugin;
	GameObject			m_instance;

	AndroidJavaClass	unityPlayer;
	AndroidJavaObject	activity;

	// 許可結果
	bool				mResult;
	bool				mCheckWait;

	#region ▷unityメッセージ

	public void Awake()
	{
		m_instance		= gameObject;
		m_plugin		= new AndroidJavaObject( "lib.permissionscheck.PermissionsCheck" );

		// 現在のActivity取得
		unityPlayer		= new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		activity		= unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

		mCheckWait		= false;
	}

	#endregion

	/// <summary>
	/// 許可状態確認
	/// </summary>
	public void CheckPermissionContacts()
	{
		// Raised before the plugin call so pollers see a pending check until the reply clears it.
		mCheckWait = true;

		if ( null != m_plugin )
		{
			m_plugin.Call( "CheckPermission",
							activity,
							gameObject.name,
							"WRITE_EXTERNAL_STORAGE"  );
		}
		else
		{
			Debug.Log("プラグインがない" );
		}
	}

	/// <summary>
	/// 許可確認結果の受け取り関数
	/// </summary>
	/// <param name="_result">文字列:true許可／false不許可</param>
	public void OnRequestPermissions( string _result )
	{
		if ( "true" == _result || "false" == _result )
		{
			mResult = (_result == "true");
		}
		else
		{
			// Any reply other than "true" or "false" counts as permitted.
			mResult = true;
		}

		Debug.Log("結果:" + mResult.ToString() );

		// Cleared only after mResult is stored, so IsPermit is current once waiting ends.
		mCheckWait = false;
	}

	/// <summary>
	///  許可状態
	/// </summary>
	/// <returns>True許可、False不許可</returns>
	public bool IsPermit()
	{
		return mResult;
	}

	/// <summary>
	/// 待機状態
	/// </summary>
	/// <returns></returns>
	public bool IsCheckWait()
	{
		return mCheckWait;
	}
}
