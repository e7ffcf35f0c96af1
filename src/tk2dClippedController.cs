/*
 * Wraps the tk2dClippedSprite on the same GameObject and exposes its sprite name, clip rectangle,
 * color and scale as separate properties. Start records the sprite name as the default, and Start
 * and OnEnable switch between that name and the name with the English suffix when
 * ENGLISH_CHANGE_FLG is set. Each property reads or writes through the lazily cached Clipped
 * component. Struct values such as the clip Rect, Color and scale are copied, changed and assigned
 * back.
 */
using UnityEngine;

// ============================================================
// ScreenよりClippedSpriteを保持する
// ============================================================
public class tk2dClippedController : tk2dSpriteController
{
	//====================================================================
	// メンバ変数
	//====================================================================
	protected		tk2dClippedSprite	mThisSliced;
	/// <summary>
	/// The four region setters share this scratch copy of the clip rectangle.
	/// </summary>
	private			Rect				region;

	//====================================================================
	// 外部公開メソッド
	//====================================================================

	// Use this for initialization
	void Start()
	{
		mDefTextureName = TextureName;

		if(Define.IsEnglishLanguage() && ENGLISH_CHANGE_FLG)
		{
			TextureName = mDefTextureName + Define.TEXTURE_ENGLISH_NAME;
		}
	}

    void OnEnable() {
        // mDefTextureName stays null until Start has run, and OnEnable comes before Start on the
        // first enable. So the first switch happens in Start, and later enables rename only when
        // the current name differs.
        if(ENGLISH_CHANGE_FLG && mDefTextureName != null) {
            if(Define.IsEnglishLanguage()) {
                if(TextureName != mDefTextureName + Define.TEXTURE_ENGLISH_NAME) {
                    TextureName = mDefTextureName + Define.TEXTURE_ENGLISH_NAME;
                }
            }
            else {
                if(TextureName != mDefTextureName) {
                    TextureName = mDefTextureName;
                }
            }
        }
    }

	// テクスチャ名設定・取得処理
	public string	TextureName
	{
		get
		{
			// The name is read lazily from the sprite's collection by its spriteId. If any link in
			// that chain is null the name becomes the empty string, which is not null, so the
			// lookup is not retried.
			if(mTextureName == null)
			{
				try
				{
					mTextureName = this.Clipped.Collection.inst.spriteDefinitions[this.Clipped.spriteId].name;
				}
				catch(System.NullReferenceException e)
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
				
			// The setter resolves the name to an id in the current collection and applies it.
			// mTextureName keeps the given name whatever id is found.
			this.Clipped.spriteId = this.Clipped.GetSpriteIdByName(value);
			this.Clipped.SetSprite( this.Clipped.spriteId );
		}
	}

	// Clipped取得処理
	public tk2dClippedSprite	Clipped
	{
		get
		{
			if(null == mThisSliced)
			{
				// The component is cached on first use; while it is missing the null check repeats
				// the lookup.
				mThisSliced = GetComponent<tk2dClippedSprite>();
			}
			return mThisSliced;
		}
	}

	// Region 左位置操作処理
	public float	RegionX
	{
		get
		{
			return this.Clipped.ClipRect.x;
		}
		set
		{
			// ClipRect is a Rect value, so the field is changed on a copy and the whole rectangle
			// is assigned back. Changing only the copy would not move the clip.
			region = this.Clipped.ClipRect;
			region.x = value;
			this.Clipped.ClipRect = region;
		}
	}

	// Region 上位置操作処理
	public float	RegionY
	{
		get
		{
			return this.Clipped.ClipRect.y;
		}
		set
		{
			region = this.Clipped.ClipRect;
			region.y = value;
			this.Clipped.ClipRect = region;
		}
	}


	// Region サイズ横操作処理
	public float	RegionW
	{
		get
		{
			return this.Clipped.ClipRect.width;
		}
		set
		{
			region = this.Clipped.ClipRect;
			region.width = value;
			this.Clipped.ClipRect = region;
		}
	}

	// Region サイズ縦操作処理
	public float	RegionH
	{
		get
		{
			return this.Clipped.ClipRect.height;
		}
		set
		{
			region = this.Clipped.ClipRect;
			region.height = value;
			this.Clipped.ClipRect = region;
		}
	}


	// 赤色数値操作処理（基本float）
	public float	ColorR
	{
		get
		{
			return this.Clipped.color.r;
		}
		set
		{
			Color	wColor = this.Clipped.color;
			wColor.r = value;
			this.Clipped.color = wColor;
		}
	}

	// 緑色数値操作処理（基本float）
	public float	ColorG
	{
		get
		{
			return this.Clipped.color.g;
		}
		set
		{
			Color	wColor = this.Clipped.color;
			wColor.g = value;
			this.Clipped.color = wColor;
		}
	}

	// 青色数値操作処理（基本float）
	public float	ColorB
	{
		get
		{
			return this.Clipped.color.b;
		}
		set
		{
			Color	wColor = this.Clipped.color;
			wColor.b = value;
			this.Clipped.color = wColor;
		}
	}

	// 通過色数値操作処理（基本float）
	public float	ColorA
	{
		get
		{
			return this.Clipped.color.a;
		}
		set
		{
			Color	wColor = this.Clipped.color;
			wColor.a = value;
			this.Clipped.color = wColor;
		}
	}

	// Color操作
	public Color	Color
	{
		get
		{
			return this.Clipped.color;
		}
		set
		{
			this.Clipped.color = value;
		}
	}

	// Color32操作
	public Color32	Color32
	{
		get
		{
			// Color converts implicitly to and from Color32, mapping the 0 to 255 channels to the
			// 0 to 1 float color.
			return this.Clipped.color;
		}
		set
		{
			this.Clipped.color = value;
		}
	}

	// Scale操作
	public Vector2	Scale
	{
		get
		{
			return this.Clipped.scale;
		}
		set
		{
			// Writes to Clipped. Only x and y change; z keeps its current scale.
			Vector3	wScale = this.Clipped.scale;
			wScale.x = value.x;
			wScale.y = value.y;
			this.Clipped.scale = wScale;
		}
	}

	// X方向Scale操作
	public float	ScaleX
	{
		get
		{
			return this.Clipped.scale.x;
		}
		set
		{
			Vector3	wScale = this.Clipped.scale;
			wScale.x = value;
			this.Clipped.scale = wScale;
		}
	}

	// Y方向Scale操作
	public float	ScaleY
	{
		get
		{
			return this.Clipped.scale.y;
		}
		set
		{
			Vector3	wScale = this.Clipped.scale;
			wScale.y = value;
			this.Clipped.scale = wScale;
		}
	}

}
