using UnityEngine;

// this is just a small hack so we can animate colors from animation clips
// it adds a reference to the sprite and updates it if changed

[ExecuteInEditMode]
public class tk2dAnimationAdapter : MonoBehaviour
{
	public Color textColor = Color.white;
    public Vector3 textScale = Vector3.one;

	tk2dBaseSprite sprite = null;
	tk2dTextMesh textMesh = null;

	Color color = Color.white;
    Vector3 scale = Vector3.one;

	void Start()
	{
		sprite = GetComponent<tk2dBaseSprite>();
		textMesh = GetComponent<tk2dTextMesh>();
		// With a sprite, the sprite's own values are tracked; with a text mesh, the public fields
		// drive the text.
		if (sprite != null)
		{
			color = sprite.color;
			scale = sprite.scale;
		}
		if (textMesh != null)
		{
			textColor = textMesh.color;
			textScale = textMesh.scale;
		}
	}

	void LateUpdate()
	{
		DoUpdate();
	}

	private void DoUpdate()
	{
		if (sprite != null)
		{
			// A rebuild runs only when the color or scale changed, so frames with no change skip
			// it.
			if (sprite.color != color || sprite.scale != scale)
			{
				color = sprite.color;
				scale = sprite.scale;
				sprite.Build();
			}
		}

		if (textMesh != null)
		{
			if (textMesh.color != textColor || textMesh.scale != textScale)
			{
				textMesh.color = textColor;
                textMesh.scale = textScale;
				textMesh.Commit();
			}
		}
	}
}
