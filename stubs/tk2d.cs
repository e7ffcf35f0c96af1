// Stand-in for 2D Toolkit (tk2d): sprites, sliced/clipped/tiled sprites, text mesh, sprite
// collections and tk2dButton. Plain: the components keep the values the game sets and draw nothing.
// A sprite name is looked up in the sprite's Collection (its spriteDefinitions' names).
// tk2dSpriteController, tk2dButtonController, tk2dSlicedController, tk2dClippedController,
// tk2dAnimationAdapter and the tk2d*Localizer classes are the game's own (src/).
using UnityEngine;

/// <summary>One sprite of a collection: only its name is kept.</summary>
[System.Serializable]
public class tk2dSpriteDefinition
{
	public string name = "";
}

/// <summary>A sprite collection: the list of sprite definitions the sprites index by id.</summary>
public class tk2dSpriteCollectionData : MonoBehaviour
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];

	/// <summary>The collection in use (there is one platform here: itself).</summary>
	public tk2dSpriteCollectionData inst
	{
		get { return this; }
	}

	/// <summary>Number of sprite definitions.</summary>
	public int Count
	{
		get { return spriteDefinitions == null ? 0 : spriteDefinitions.Length; }
	}

	/// <summary>Id of the first definition with this name, or -1.</summary>
	internal int FindSpriteId(string _name)
	{
		if (spriteDefinitions == null) return -1;
		for (int i = 0; i < spriteDefinitions.Length; i++)
		{
			if (spriteDefinitions[i] != null && spriteDefinitions[i].name == _name) return i;
		}
		return -1;
	}
}

/// <summary>Base of the tk2d sprites: colour, scale, sprite id in a collection, sorting order.</summary>
public class tk2dBaseSprite : MonoBehaviour
{
	[SerializeField] private tk2dSpriteCollectionData collection;
	[SerializeField] private int _spriteId = 0;
	[SerializeField] private Color _color = Color.white;
	[SerializeField] private Vector3 _scale = Vector3.one;
	[SerializeField] private int _sortingOrder = 0;

	/// <summary>The sprite collection this sprite draws from.</summary>
	public tk2dSpriteCollectionData Collection
	{
		get { return collection; }
		set { collection = value; }
	}

	/// <summary>Index of the sprite in Collection.spriteDefinitions.</summary>
	public int spriteId
	{
		get { return _spriteId; }
		set { _spriteId = value; }
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public Vector3 scale
	{
		get { return _scale; }
		set { _scale = value; }
	}

	public int SortingOrder
	{
		get { return _sortingOrder; }
		set { _sortingOrder = value; }
	}

	/// <summary>Id of the named sprite in Collection; 0 when the name (or the collection) is missing.</summary>
	public int GetSpriteIdByName(string name)
	{
		int id = collection == null ? -1 : collection.FindSpriteId(name);
		return id < 0 ? 0 : id;
	}

	/// <summary>Switches to the named sprite of Collection; false (sprite unchanged) when it is not there.</summary>
	public bool SetSprite(string spriteName)
	{
		int id = collection == null ? -1 : collection.FindSpriteId(spriteName);
		if (id < 0)
		{
			return false;
		}
		_spriteId = id;
		return true;
	}

	public void SetSprite(int newSpriteId)
	{
		_spriteId = newSpriteId;
	}

	public void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
	{
		collection = newCollection;
		_spriteId = newSpriteId;
	}

	/// <summary>Local bounds of the sprite mesh: a unit quad centred on the pivot, times scale.</summary>
	public Bounds GetBounds()
	{
		return new Bounds(Vector3.zero, new Vector3(System.Math.Abs(_scale.x), System.Math.Abs(_scale.y), 0f));
	}

	/// <summary>Rebuilds the mesh from the current values: nothing to do here.</summary>
	public void Build()
	{
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

/// <summary>A nine-sliced sprite: size in pixels and border widths.</summary>
public class tk2dSlicedSprite : tk2dBaseSprite
{
	[SerializeField] private Vector2 _dimensions = Vector2.zero;

	public float borderLeft = 0f;
	public float borderRight = 0f;
	public float borderTop = 0f;
	public float borderBottom = 0f;

	public Vector2 dimensions
	{
		get { return _dimensions; }
		set { _dimensions = value; }
	}
}

/// <summary>A sprite drawn only inside ClipRect (0..1 of the sprite).</summary>
public class tk2dClippedSprite : tk2dBaseSprite
{
	[SerializeField] private Rect _clipRect = new Rect(0f, 0f, 1f, 1f);

	public Rect ClipRect
	{
		get { return _clipRect; }
		set { _clipRect = value; }
	}
}

public class tk2dTiledSprite : tk2dBaseSprite
{
}

/// <summary>A bitmap-font text: text, colour and scale.</summary>
public class tk2dTextMesh : MonoBehaviour
{
	[SerializeField] private string _text = "";
	[SerializeField] private Color _color = Color.white;
	[SerializeField] private Vector3 _scale = Vector3.one;

	public string text
	{
		get { return _text; }
		set { _text = value; }
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public Vector3 scale
	{
		get { return _scale; }
		set { _scale = value; }
	}

	/// <summary>Applies the changes to the mesh: nothing to do here.</summary>
	public void Commit()
	{
	}
}

/// <summary>
/// tk2d's button: its sprite names, the target and message of a click, and the press animation
/// settings. Plain: no input comes here, so it never presses or sends its message.
/// </summary>
public class tk2dButton : MonoBehaviour
{
	public string buttonDownSprite = "";
	public string buttonUpSprite = "";
	public string buttonPressedSprite = "";
	public GameObject targetObject = null;
	public string messageName = "";
	public float pressedWaitTime = 0.3f;
	public float scaleTime = 0.05f;
	public float targetScale = 1.1f;

	private int buttonDownSpriteId = -1;
	private int buttonUpSpriteId = -1;
	private int buttonPressedSpriteId = -1;

	/// <summary>Looks the three sprite names up in the collection of the sprite beside the button.</summary>
	public void UpdateSpriteIds()
	{
		tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
		tk2dSpriteCollectionData data = sprite == null ? null : sprite.Collection;
		buttonDownSpriteId = data == null ? -1 : data.FindSpriteId(buttonDownSprite);
		buttonUpSpriteId = data == null ? -1 : data.FindSpriteId(buttonUpSprite);
		buttonPressedSpriteId = data == null ? -1 : data.FindSpriteId(buttonPressedSprite);
	}
}
