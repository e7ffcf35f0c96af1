using UnityEngine;

using System.IO;
using System.Runtime.Serialization;

/// <summary>
/// シリアライザ
/// </summary>
	
public class Serializable {
	static System.IO.MemoryStream mMemoryStream = new System.IO.MemoryStream();
	private static string        mString;
	
	/// <summary>
	/// セーブ
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="_saveKey">キー</param>
	/// <param name="_saveData">データ</param>
	public static void SaveData<T>(string _saveKey, T _saveData) {
		mMemoryStream = new System.IO.MemoryStream();
		// PlayerPrefs stores only strings, so the serialized bytes are kept as Base64 text.
		new DataContractSerializer( typeof(T) ).WriteObject( mMemoryStream, _saveData );
		mString = System.Convert.ToBase64String( mMemoryStream.ToArray() );
		// The value is held in memory until SaveComplete calls PlayerPrefs.Save.
		PlayerPrefs.SetString( _saveKey, mString );
	}
	
	/// <summary>
	/// ロード
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="_saveKey">キー</param>
	/// <param name="_saveData">データ</param>
	public static void Loaddata<T>(string _saveKey, ref T _saveData ) {
		mMemoryStream = new System.IO.MemoryStream( System.Convert.FromBase64String( PlayerPrefs.GetString(_saveKey) ) );
		// Type T must match the type used when saving under the same key.
		_saveData = (T) new DataContractSerializer( typeof(T) ).ReadObject( mMemoryStream );
	}
	
	/// <summary>
	/// セーブ完了
	/// </summary>
	public static void SaveComplete(	) {
		PlayerPrefs.Save();
	}
}
