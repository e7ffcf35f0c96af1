/*
 * Sets the TextMesh on this object to the English or Japanese text each time the component is
 * enabled.
 */
using UnityEngine;

public class tk2dTextLocalizer : tk2dLocalizer
{
	[SerializeField]
	private string	m_JapaneseText;
	[SerializeField]
	private string	m_EnglishText;

	protected override void Localize(bool isEnglish)
	{
		TextMesh anchor = GetComponent<TextMesh>();
		if(isEnglish)
		{
			anchor.text = m_EnglishText;
		}
		else
		{
			anchor.text = m_JapaneseText;
		}
	}

}
