/*
 * Wraps the tk2dSprite on the same GameObject with helpers for position, scale, color, size,
 * sprite name and collection. Start records the sprite name as the default when none is set yet.
 * When ENGLISH_CHANGE_FLG is on and the language is English, it swaps to the name plus the English
 * suffix, and OnEnable repeats the choice in either direction on later enables. The sliced and
 * clipped controllers inherit these fields and declare their own name and color members over their
 * own sprite types.
 */
using UnityEngine;

// ============================================================
// ScreenよりSpriteを保持する
// ============================================================
public class tk2dSpriteController : MonoBehaviour
{
	//====================================================================
	// メンバ変数
	//====================================================================
	public			bool			ENGLISH_CHANGE_FLG;
	
	/// <summary>
	/// This is the sprite name without the language suffix. It is null until Start runs, and
	/// OnEnable relies on that to skip the switch on the first enable.
	/// </summary>
	protected		string			mDefTextureName;
	protected		tk2dSprite		mThisSprite;
	protected		string			mTextureName;

	void Start()
	{
        // A value already set here is kept, so a name stored before Start is not overwritten by
        // the sprite's current name.
        if (string.IsNullOrEmpty(mDefTextureName))
        {
            mDefTextureName = TextureName;
        }

		if(Define.IsEnglishLanguage() && ENGLISH_CHANGE_FLG)
		{
			TextureName = mDefTextureName + Define.TEXTURE_ENGLISH_NAME;
			Debug.Log("TextureName = " + TextureName);
		}
	}

    void OnEnable() {
        if (ENGLISH_CHANGE_FLG && mDefTextureName != null)
        {
            if (Define.IsEnglishLanguage())
            {
                if (TextureName != mDefTextureName + Define.TEXTURE_ENGLISH_NAME)
                {
                    TextureName = mDefTextureName + Define.TEXTURE_ENGLISH_NAME;
                }
            }
            else {
                if(TextureName != mDefTextureName)
                {
                    TextureName = mDefTextureName;
                }
            }
        }
    }

    // 画像ボックス取得
    public Vector3 GetSize()
    {
        Bounds wk_bounds = Sprite.GetBounds();
        return wk_bounds.size;
    }

    // 位置 X軸操作
    public void SetPositionX(float x)
    {
        // This works in world space on the sprite's transform, changing one axis and keeping the
        // other two.
        Vector3 pos = Sprite.transform.position;
        pos.x = x;
        Sprite.transform.position = pos;
    }

    // 位置 Y軸操作
    public void SetPositionY(float y)
    {
        Vector3 pos = Sprite.transform.position;
        pos.y = y;
        Sprite.transform.position = pos;
    }

    // 位置 Z軸操作
    public void SetPositionZ(float z)
    {
        Vector3 pos = Sprite.transform.position;
        pos.z = z;
        Sprite.transform.position = pos;
    }

    // 大きさ操作
    public void SetScale(float scale)
    {
        Vector3 wScale = Sprite.scale;
        // Sets a uniform x and y scale; z keeps its current value.
        wScale.x = wScale.y = scale;
        Sprite.scale = wScale;
    }

    // 大きさ操作
    public void SetScale(float width, float height)
    {
        Vector3 wScale = Sprite.scale;
        wScale.x = width;
        wScale.y = height;
        Sprite.scale = wScale;
    }

    // 大きさ操作
    public void SetScale(Vector2 scale) {
        // The Vector2 converts implicitly to a Vector3 with z set to 0, whereas the other
        // overloads keep z.
        Sprite.scale = scale;
    }

	// 赤色数値操作処理（基本float）
    public float ColorR
    {
        get
        {
            return Sprite.color.r;
        }
        set
        {
            Color wColor = Sprite.color;
            wColor.r = value;
            Sprite.color = wColor;
        }
    }

    // 緑色数値操作処理（基本float）
    public float ColorG
    {
        get
        {
            return Sprite.color.g;
        }
        set
        {
            Color wColor = Sprite.color;
            wColor.g = value;
            Sprite.color = wColor;
        }
    }

    // 青色数値操作処理（基本float）
    public float ColorB
    {
        get
        {
            return Sprite.color.b;
        }
        set
        {
            Color wColor = Sprite.color;
            wColor.b = value;
            Sprite.color = wColor;
        }
    }

    // 通過色数値操作処理（基本float）
    public float ColorA
    {
        get
        {
            return Sprite.color.a;
        }
        set
        {
            Color wColor = Sprite.color;
            wColor.a = value;
            Sprite.color = wColor;
        }
    }

	// Color操作
    public Color Color
	{
		get
		{
			return Sprite.color;
		}
		set
		{
			Sprite.color = value;
		}
	}

    public Color SpriteColor
    {
        get { return Sprite.color; }
        set { Sprite.color = value; }
    }

    // テクスチャ名操作
    public string TextureName
    {
        get
        {
            // Unlike the sliced and clipped versions, an empty name is also looked up again, so a
            // failed lookup is retried on the next read.
            if (mTextureName == null || mTextureName == "")
            {
                try
                {
                    mTextureName = Sprite.Collection.inst.spriteDefinitions[Sprite.spriteId].name;
                }
                catch (System.NullReferenceException e)
                {
                    e.ToString();
                    mTextureName = "";
                }
            }
            return mTextureName;
        }
        set
        {
            mTextureName = value;
            // Only spriteId is assigned, and the cached name keeps the given value whatever id is
            // found.
            Sprite.spriteId = Sprite.GetSpriteIdByName(value);
        }
    }

    // Scale操作
    public Vector2 Scale
    {
        get
        {
            return Sprite.scale;
        }
        set
        {
            // This goes through SetScale(Vector2), so z is set to 0.
            SetScale(value);
        }
    }

    // X方向Scale操作
    public float ScaleX
    {
        get
        {
            return Sprite.scale.x;
        }
        set
        {
            Vector3 wScale = Sprite.scale;
            wScale.x = value;
            Sprite.scale = wScale;
        }
    }

    // Y方向Scale操作
    public float ScaleY
    {
        get
        {
            return Sprite.scale.y;
        }
        set
        {
            Vector3 wScale = Sprite.scale;
            wScale.y = value;
            Sprite.scale = wScale;
        }
    }

    // Sprite取得処理
    public tk2dSprite Sprite
    {
        get
        {
            if (null == mThisSprite)
            {
                mThisSprite = GetComponent<tk2dSprite>();
            }
            return mThisSprite;
        }
    }

    // サイズ（読み込みのみ）
    public Vector3 Size
    {
        get {
            // Returns the size of the sprite's bounds from GetBounds, the same value as GetSize.
            Bounds wk_bounds = Sprite.GetBounds();
            return wk_bounds.size;
        }
    }

    // CollectionData
    public tk2dSpriteCollectionData CollectionData
    {
        get
        {
            return Sprite.Collection;
        }
    }

    public void SetCollectionData(tk2dSpriteCollectionData newCollection)
    {
        // Switches to the new collection, showing its sprite at id 0.
        Sprite.SetSprite(newCollection, 0);
    }

}
