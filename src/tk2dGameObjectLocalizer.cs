/*
 * Each time this component is enabled, it shows the English object and hides the Japanese one, or
 * the reverse.
 */
using UnityEngine;

public class tk2dGameObjectLocalizer : tk2dLocalizer
{
    [SerializeField]
    private GameObject  m_JapaneseObject;
    [SerializeField]
    private GameObject  m_EnglishObject;

	protected override void Localize(bool isEnglish)
	{
        m_JapaneseObject.SetActive(!isEnglish);
        m_EnglishObject.SetActive(isEnglish);
    }
}
