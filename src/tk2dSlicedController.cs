/*
 * Wraps the tk2dSlicedSprite on the same GameObject and exposes its sprite name, dimensions,
 * borders, color and scale as separate properties. Start records the default sprite name and
 * switches to the English-suffixed name when ENGLISH_CHANGE_FLG is set and the language is
 * English. OnEnable keeps the name in step on later enables. Every property works through the
 * lazily cached Sliced component.
 */
using UnityEngine;

// ============================================================
// ScreenよりSlicedSpriteを保持する
// ============================================================
public class tk2dSlicedController : tk2dSpriteController
{
	//====================================================================
	// メンバ変数
	//====================================================================
	protected		tk2dSlicedSprite	mThisSliced;

	//====================================================================
	// 外部公開メソッド
	//====================================================================

	// Use this for initialization
	void Start()
	{
		// This holds the name the sprite had at Start; later switches add the English suffix to
		// this base name.
		mDefTextureName = TextureName;

		if(Define.IsEnglishLanguage() && ENGLISH_CHANGE_FLG)
		{
			TextureName = mDefTextureName + Define.TEXTURE_ENGLISH_NAME;
		}
	}

    void OnEnable() {
        // This is skipped until Start has set mDefTextureName. After that, each enable sets the
        // English or default name only when the current one differs.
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

	// テクスチャ名設定・取得処理
	public string	TextureName
	{
		get
		{
			if(mTextureName == null)
			{
				try
				{
					// The name is read once from the collection entry at spriteId. A
					// NullReferenceException anywhere in the chain leaves the empty string, which
					// this null check does not retry.
					mTextureName = this.Sliced.Collection.inst.spriteDefinitions[this.Sliced.spriteId].name;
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
				
			// The id is looked up by name in the current collection, stored, and shown with
			// SetSprite.
			this.Sliced.spriteId = this.Sliced.GetSpriteIdByName(value);
			this.Sliced.SetSprite( this.Sliced.spriteId );
		}
	}

	// サイズ操作
	public Vector2	Dimensions
	{
		get
		{
			return this.Sliced.dimensions;
		}
		set
		{
			// CalcManager.mCalcVector2 is a shared static scratch vector. Its value is copied into
			// dimensions, so later writes to it do not affect this sprite.
			CalcManager.mCalcVector2 = value;
			this.Sliced.dimensions = CalcManager.mCalcVector2;
		}
	}

	// X方向サイズ操作
	public float	DimensionsX
	{
		get
		{
			return this.Sliced.dimensions.x;
		}
		set
		{
			 // Only x changes, because y is copied from the current dimensions first. With
			 // dimensions (100, 40) and value 60 the result is (60, 40).
			 CalcManager.mCalcVector2.x= value;
			 CalcManager.mCalcVector2.y = this.Sliced.dimensions.y;
			this.Sliced.dimensions =  CalcManager.mCalcVector2;
		}
	}

	// Y方向サイズ操作
	public float	DimensionsY
	{
		get
		{
			return this.Sliced.dimensions.y;
		}
		set
		{
			CalcManager.mCalcVector2.x = this.Sliced.dimensions.x;
			CalcManager.mCalcVector2.y = value;
			this.Sliced.dimensions =  CalcManager.mCalcVector2;
		}
	}

	// Sliced取得処理
	public tk2dSlicedSprite	Sliced
	{
		get
		{
			if(null == mThisSliced)
			{
				mThisSliced = GetComponent<tk2dSlicedSprite>();
			}
			return mThisSliced;
		}
	}

	// 赤色数値操作処理（基本float）
	public float	ColorR
	{
		get
		{
			return this.Sliced.color.r;
		}
		set
		{
			// Color is a struct, so one channel is changed on a copy and the whole color is
			// assigned back.
			Color	wColor = this.Sliced.color;
			wColor.r = value;
			this.Sliced.color = wColor;
		}
	}

	// 緑色数値操作処理（基本float）
	public float	ColorG
	{
		get
		{
			return this.Sliced.color.g;
		}
		set
		{
			Color	wColor = this.Sliced.color;
			wColor.g = value;
			this.Sliced.color = wColor;
		}
	}

	// 青色数値操作処理（基本float）
	public float	ColorB
	{
		get
		{
			return this.Sliced.color.b;
		}
		set
		{
			Color	wColor = this.Sliced.color;
			wColor.b = value;
			this.Sliced.color = wColor;
		}
	}

	// 通過色数値操作処理（基本float）
	public float	ColorA
	{
		get
		{
			return this.Sliced.color.a;
		}
		set
		{
			Color	wColor = this.Sliced.color;
			wColor.a = value;
			this.Sliced.color = wColor;
		}
	}

	// Color操作
	public Color	Color
	{
		get
		{
			return this.Sliced.color;
		}
		set
		{
			this.Sliced.color = value;
		}
	}

	// Color32操作
	public Color32	Color32
	{
		get
		{
			// Color and Color32 convert implicitly in both directions.
			return this.Sliced.color;
		}
		set
		{
			this.Sliced.color = value;
		}
	}


	// Left操作
	public float	BorderLeft
	{
		get
		{
			return this.Sliced.borderLeft;
		}
		set
		{
			// Border values pass straight to the sprite with no range check.
			this.Sliced.borderLeft = value;
		}
	}

	// Right操作
	public float	BorderRight
	{
		get
		{
			return this.Sliced.borderRight;
		}
		set
		{
			this.Sliced.borderRight = value;
		}
	}

	// Top操作
	public float	BorderTop
	{
		get
		{
			return this.Sliced.borderTop;
		}
		set
		{
			this.Sliced.borderTop = value;
		}
	}

	// Bottom操作
	public float	BorderBottom
	{
		get
		{
			return this.Sliced.borderBottom;
		}
		set
		{
			this.Sliced.borderBottom = value;
		}
	}

	// Scale操作
	public Vector2	Scale
	{
		get
		{
			return this.Sliced.scale;
		}
		set
		{
			// Writes through Sliced, keeping the current z scale.
			this.Sliced.scale = new Vector3(value.x, value.y, this.Sliced.scale.z);
		}
	}

	// X方向Scale操作
	public float	ScaleX
	{
		get
		{
			return this.Sliced.scale.x;
		}
		set
		{
			Vector3	wScale = this.Sliced.scale;
			wScale.x = value;
			this.Sliced.scale = wScale;
		}
	}

	// Y方向Scale操作
	public float	ScaleY
	{
		get
		{
			return this.Sliced.scale.y;
		}
		set
		{
			Vector3	wScale = this.Sliced.scale;
			wScale.y = value;
			this.Sliced.scale = wScale;
		}
	}

}
