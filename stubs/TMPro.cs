// Stand-in for TextMesh Pro (namespace TMPro): TMP_Text and the 3D TextMeshPro component.
// Plain: it keeps the text, colour, size, material and outline width the game sets and draws nothing.
// preferredWidth is an estimate from the text (rich-text tags left out) and fontSize.
using System.Text.RegularExpressions;
using UnityEngine;

namespace TMPro
{
	/// <summary>Base of the TextMesh Pro text components: the values the game sets and reads.</summary>
	public class TMP_Text : MonoBehaviour
	{
		private static readonly Regex TAG = new Regex("<[^>]*>");

		[SerializeField] private string m_text = "";
		[SerializeField] private Color m_color = Color.white;
		[SerializeField] private float m_fontSize = 36f;
		[SerializeField] private float m_outlineWidth = 0f;
		[SerializeField] private Material m_fontMaterial;

		/// <summary>The text shown (rich-text tags included, as the game wrote it).</summary>
		public string text
		{
			get { return m_text; }
			set { m_text = value ?? ""; }
		}

		/// <summary>Same as setting text.</summary>
		public void SetText(string _text)
		{
			text = _text;
		}

		/// <summary>Rebuilds the text mesh now. Nothing to do: the stand-in keeps no mesh.</summary>
		public void ForceMeshUpdate()
		{
		}

		/// <summary>Vertex colour of the text.</summary>
		public Color color
		{
			get { return m_color; }
			set { m_color = value; }
		}

		/// <summary>Point size of the text.</summary>
		public float fontSize
		{
			get { return m_fontSize; }
			set { m_fontSize = value; }
		}

		/// <summary>Outline thickness (0..1) of the font material.</summary>
		public float outlineWidth
		{
			get { return m_outlineWidth; }
			set { m_outlineWidth = value; }
		}

		/// <summary>The material the text is drawn with (kept as set).</summary>
		public Material fontMaterial
		{
			get { return m_fontMaterial; }
			set { m_fontMaterial = value; }
		}

		/// <summary>
		/// Width the text would need on one line: the widest line, counting a full-width character
		/// (kana, kanji) as one em and any other as 0.55 em, an em being fontSize. Tags count nothing.
		/// </summary>
		public float preferredWidth
		{
			get
			{
				string plain = TAG.Replace(m_text ?? "", "");
				float widest = 0f;
				foreach (string line in plain.Split('\n'))
				{
					float ems = 0f;
					foreach (char c in line)
					{
						if (c == '\r') continue;
						ems += c > 0xFF ? 1f : 0.55f;
					}
					if (ems > widest) widest = ems;
				}
				return widest * m_fontSize;
			}
		}
	}

	/// <summary>The 3D (mesh renderer) TextMesh Pro text component.</summary>
	public class TextMeshPro : TMP_Text
	{
	}
}
