/*
 * Lazy scene singleton. Instance finds an active object of type T and caches it in a static field,
 * one per closed generic type. A duplicate enabled later destroys its own GameObject in OnEnable,
 * and OnDestroy clears the cache so the next access searches again.
 */
using UnityEngine;

public class SingletonCustom<T> : MonoBehaviourExtension where T : MonoBehaviourExtension
{
    protected static T instance;

    public static T Instance
    {
        get
        {
            if( instance == null )
            {
                instance = (T)FindObjectOfType( typeof( T ) );
                if( instance == null ) { Debug.Log(typeof(T) + "is nothing"); }
            }
            return instance;
        }
    }

    protected bool CheckInstance()
    {
        if( this == Instance )
        {
            return true;
        }

        Destroy( gameObject );
        return false;
    }

    public void OnEnable()
    {
        CheckInstance();
        Resume();
    }

    public void OnDestroy()
    {
        if( this == Instance )
        {
            instance = default;
        }
    }
    public virtual void Resume() { }
}
