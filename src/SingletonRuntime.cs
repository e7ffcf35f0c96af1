/*
 * Creates a missing singleton on demand: when no T is in the scene, a prefab named after the type
 * is loaded from Resources and instantiated under the SceneManager singleton.
 */
using UnityEngine;

public class SingletonRuntime<T> : SingletonCustom<T> where T : MonoBehaviourExtension
{
	public new static T Instance
	{
		get
		{
			if( instance == null )
			{
				instance = (T)FindObjectOfType( typeof( T ) );
				if( instance == null )
				{
					instance = TryInstantiate();
				}
			}
			return instance;
		}
	}

	/// <summary>
	/// ゲームオブジェクトを持っているか？
	/// </summary>
	/// <returns></returns>
	public static bool HasInstance()
    {
		// Reads only the cached field and never searches or instantiates.
		return instance ? true : false;
    }

	private static T TryInstantiate()
	{
		try
		{
			Debug.Log( "Try Instantiating" + typeof( T ) );
			// Resources.Load returns null for a missing prefab, so Instantiate throws; the catch
			// then logs a warning and leaves instance null.
			instance = Instantiate( Resources.Load( "" + typeof( T ) ) as GameObject , SingletonCustom<SceneManager>.Instance.transform ).GetComponent<T>();
		}
		catch( System.Exception )
		{
			Debug.LogWarningFormat( "Resources/{0}に{1}のプレハブがありませんでした" , typeof( T ) , typeof( T ) );
			instance = null;
		}

		return instance;
	}
}
