/*
 * Base class for language switchers: each enable calls Localize with the current language, and
 * subclasses override it.
 */
using UnityEngine;

public class tk2dLocalizer : MonoBehaviour {

    private static bool  m_IsDebug;
    public static bool  isDebug {
        get { return tk2dLocalizer.m_IsDebug; }
    }

    protected virtual void Localize(bool isEnglish)
	{

	}

    void OnEnable()
    {
		Localize(Define.IsEnglishLanguage());
    }
}
