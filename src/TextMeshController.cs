/*
 * Localizes a TextMesh. The first access to Instance caches the component and records its authored
 * text and size as defaults. OnEnable applies either the English text and size or those defaults,
 * on every enable.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class TextMeshController : MonoBehaviour
{
	private TextMesh textMesh = null;

	public TextMesh Instance
	{
		get
		{
			if( textMesh == null )
			{
				textMesh = this.gameObject.GetComponent<TextMesh>();
				textDef = textMesh.text;

				sizeDef = textMesh.characterSize;

				// A negative ENGLISH_SIZE, as in the default -1, means English keeps the authored
				// size.
				if( ENGLISH_SIZE < 0)
				{
					ENGLISH_SIZE = sizeDef;
				}
			}
			return textMesh;
		}
	}

	public string Text
	{
		get { return Instance.text; }
		set { Instance.text = value; }
	}

	[SerializeField]
	[Header( "英語変換" )]
	private bool IS_ENGLISH_CHANGE = false;
	[SerializeField]
	[Header( "英語時文字" )]
	private string ENGLISH_TEXT;
	[SerializeField]
	[Header( "英語時サイズ" )]
	private float ENGLISH_SIZE = -1;

	private string textDef;
	private float sizeDef = 0;

	private void OnEnable()
	{
		// Reaching Instance first captures the defaults, before either branch overwrites the text.
		if( Define.IsEnglishLanguage() )
		{
			this.Instance.text = ENGLISH_TEXT;
			this.Instance.characterSize = ENGLISH_SIZE;
		}
		else
		{
			this.Instance.text = textDef;
			this.Instance.characterSize = sizeDef;
		}
	}
}
