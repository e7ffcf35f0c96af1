/*
 * Lays out a string as a row of tk2d sprites, one child sprite per character, each showing the
 * texture named by that character. SetNumber sizes or reuses the sprite array, picks a starting x
 * from the anchor, then places sprites left to right, advancing by each sprite's width plus the
 * spacing; DigitsCorrection can then shrink the row to fit a digit limit. SetWidthScale,
 * GetCenterPos and DigitsCorrection rely on mDigitsNum, mFontScale and the sprite positions left
 * by the last SetNumber, so SetNumber must run first.
 */
using UnityEngine;

public class NumberSpriteManager : MonoBehaviour 
{
	public FONT_TYPE mFontType;
	/// <summary>
	/// Indexed by (int)mFontType, so it needs an entry for every FONT_TYPE except MAX, which
	/// SetNumber treats as "keep the current font".
	/// </summary>
	public tk2dSpriteCollectionData[] mFont;
	public tk2dSpriteController mSpritePref;
	[SerializeField]
	private tk2dSpriteController[] mSprite;
	/// <summary>
	/// Scratch position shared by the layout methods; each one resets it from a transform before
	/// use.
	/// </summary>
	private Vector3 mCalcVector3;
	public ANCHOR_TYPE mAnchorType;
	public float SIZE;
	[SerializeField]
	private float STR_SPACE;
	/// <summary>
	/// Spacing actually in use, which DigitsCorrection scales down along with the font.
	/// </summary>
	private float mStrSpace;
	public string NUM;
    [SerializeField]
    private int DIGITS_NUM = -1;
	public bool CREATE_FLG;
    /// <summary>
    /// Character count of the last SetNumber; it stays zero until then, and SetWidthScale treats
    /// zero as "use the whole pool".
    /// </summary>
    private int mDigitsNum;
    private float mFontScale;
    [SerializeField]
    private Color FONT_COLOR = Color.white;

    public enum ANCHOR_TYPE
	{
		LEFT,
		RIGHT,
		CENTER
	};
	public enum FONT_TYPE
	{
		NORMAL,
		MAX
	};

	void Awake()
	{
        if (CREATE_FLG)
		{
            // 数字表示できるものを作る
            SetNumber();
		}
	}

	/// <summary>
	/// Each argument's sentinel (the literal text "null", a negative value, or MAX) falls back to
	/// the inspector field, so a bare call redraws NUM at SIZE and STR_SPACE with the current font.
	/// </summary>
	public void SetNumber( string _num = "null", float _scale = -1.0f, float _strSpace = -1.0f, FONT_TYPE _fontType = FONT_TYPE.MAX )//数字をセット
	{
        if (_fontType != FONT_TYPE.MAX)
		{
			mFontType = _fontType;
		}

        if (_scale < 0.0f)
		{
			_scale = SIZE;
		}

        if (_num == "null")
		{
			_num = NUM;
		}

        if (_strSpace < 0.0f)
		{
			_strSpace = STR_SPACE;
		}

        mStrSpace = _strSpace;

		mCalcVector3 = transform.position;

		// スプライト配列を作成（既にスプライトが作ってあり、配列の要素数が足りない場合には再生成する）
		if (mSprite == null)
		{
			mSprite = new tk2dSpriteController[_num.Length];
		}
		else
		{
			// A too-short pool is destroyed and rebuilt at the new length; a long-enough one is
			// kept and every slot hidden, so only the first _num.Length are reshown below.
			if (mSprite.Length < _num.Length)
			{
				for (int i = 0; i < mSprite.Length; i++)
				{
					if (mSprite[i] != null)
					{
						GameObject.Destroy(mSprite[i].gameObject);
					}
				}
				mSprite = new tk2dSpriteController[_num.Length];
			}
			else
			{
				for (int i = 0; i < mSprite.Length; i++)
				{
                    if (mSprite[i] != null)
					{
						mSprite[i].gameObject.SetActive(false);
                        // Resetting to the prefab's scale keeps the multiply further down from
                        // compounding over repeated calls.
                        mSprite[i].Scale = mSpritePref.Scale;
					}
				}
			}
		}

        // アンカータイプによる初期位置を決定
		switch( mAnchorType )
		{
			// 左
		case ANCHOR_TYPE.LEFT:
                // LEFT puts the first sprite's centre half a glyph width right of this transform,
                // so the row's left edge sits on it.
                mCalcVector3.x += mSpritePref.GetSize().x * _scale * 0.5f;
			break;

			// 右
		case ANCHOR_TYPE.RIGHT:
                // Moves back by n glyph steps minus half a glyph: with step 1, no spacing and 3
                // digits, x drops by 2.5, giving centres -2.5, -1.5, -0.5.
                mCalcVector3.x -= ( ( mSpritePref.GetSize().x * _scale ) + mStrSpace ) * _num.Length - ( mSpritePref.GetSize().x * _scale * 0.5f );
			break;

			// 中央
		case ANCHOR_TYPE.CENTER:
			{
				// 偶数
				if( ( _num.Length % 2 ) == 0 )
				{
                    // Even counts centre the gap between the middle pair: 4 digits with step 1
                    // subtract 2 - 0.5 = 1.5, giving centres -1.5, -0.5, 0.5, 1.5.
                    mCalcVector3.x -= ( ( mSpritePref.GetSize().x * _scale ) + mStrSpace ) * ( _num.Length / 2 ) - ( ( mSpritePref.GetSize().x * _scale ) + mStrSpace ) * 0.5f;
				}
				// 奇数
				else
				{
                    // Odd counts centre the middle glyph: 3 digits with step 1 subtract 1 (integer
                    // 3/2), giving -1, 0, 1.
                    mCalcVector3.x -= ( ( mSpritePref.GetSize().x * _scale ) + mStrSpace ) * ( _num.Length / 2 );
				}
			}

			break;
		}

		// 各スプライトの初期化（既に配列に生成済みのスプライトがあるなら、それを利用する。無ければPrefabから作る）
		for (int i = 0; i < _num.Length; i++)
		{
            if (mSprite[i] != null)
			{
                mSprite[i].transform.position = mCalcVector3;
				mSprite[i].gameObject.SetActive(true);
                mSprite[i].SetCollectionData(mFont[(int)mFontType]);
			}
			else
			{
                // The font is set on the prefab before cloning so the clone starts with the
                // selected collection; colour is applied only to fresh clones, while reused
                // sprites keep theirs.
                mSpritePref.SetCollectionData(mFont[(int)mFontType]);
				mSprite[i] = Instantiate( 
					mSpritePref,
					mCalcVector3,
					Quaternion.identity) as tk2dSpriteController;
                mSprite[i].SpriteColor = FONT_COLOR;
			}
            mSprite[i].transform.parent = transform;
            // Each character becomes a texture name, so the collection needs a sprite named after
            // every character that can appear.
            mSprite[i].TextureName = _num[i].ToString();
            mSprite[i].Scale *= _scale;
            // Advances by the sprite's own scaled size, not the prefab-based width used for the
            // anchor offset.
            mCalcVector3.x += mSprite[i].Size.x + mStrSpace;
		}

        mDigitsNum = _num.Length;
        mFontScale = _scale;
        if (DIGITS_NUM > 0)
        {
            DigitsCorrection(DIGITS_NUM);
        }
	}

    public void DigitsCorrection(int _digits)
    {
        if (mDigitsNum <= _digits)
        {
            return;
        }

        // Shrinks scale and spacing by limit over count: 5 digits with a limit of 4 gives a factor
        // of 0.8.
        mFontScale *= ((float)_digits / mDigitsNum);
        mStrSpace *= ((float)_digits / mDigitsNum);

        mCalcVector3 = transform.position;
        switch (mAnchorType)
        {
            // 左
            case ANCHOR_TYPE.LEFT:
                mCalcVector3.x += mSpritePref.GetSize().x * mFontScale * 0.5f;
                break;

            // 右
            case ANCHOR_TYPE.RIGHT:
                mCalcVector3.x -= ((mSpritePref.GetSize().x * mFontScale) + mStrSpace) * mDigitsNum - (mSpritePref.GetSize().x * mFontScale * 0.5f);
                break;

            // 中央
            case ANCHOR_TYPE.CENTER:
                {
                    // 偶数
                    if ((mDigitsNum % 2) == 0)
                    {
                        mCalcVector3.x -= ((mSpritePref.GetSize().x * mFontScale) + mStrSpace) * (mDigitsNum / 2) - ((mSpritePref.GetSize().x * mFontScale) + mStrSpace) * 0.5f;
                    }
                    // 奇数
                    else
                    {
                        mCalcVector3.x -= ((mSpritePref.GetSize().x * mFontScale) + mStrSpace) * (mDigitsNum / 2);
                    }
                }

                break;
        }

        for (int i = 0; i < mDigitsNum; i++)
        {
            mSprite[i].transform.position = mCalcVector3;
            // Dividing by Scale.x sets x to 1 while keeping the y and z ratios, so after the
            // multiply x equals mFontScale instead of compounding the earlier scale.
            mSprite[i].Scale /= mSprite[i].Scale.x;
            mSprite[i].Scale *= mFontScale;
            mCalcVector3.x += mSprite[i].Size.x + mStrSpace;
        }
    }

	/// <summary>
	/// Updates every pooled sprite, hidden ones included, so they already carry the font if
	/// reshown.
	/// </summary>
	public void SetFont( FONT_TYPE _font )
	{
		if( mSprite != null )
		{
			for( int i = 0; i < mSprite.Length; i++ )
			{
				if( mSprite[i] != null )
				{
					mSprite[i].SetCollectionData( mFont[(int)_font] );
				}
			}
		}
		mFontType = _font;
	}

	public void SetAlpha( float _alpha )
	{
		// Walks the whole pool, so hidden surplus sprites change too.
		for( int i = 0; i < mSprite.Length; i++ )
		{
			mSprite[i].ColorA = _alpha;
		}
	}
    public void SetColor(Color _color)
    {
        for (int i = 0; i < mSprite.Length; i++)
        {
            mSprite[i].SpriteColor = _color;
        }
    }

	/// <summary>
	/// -1, or an index whose sprite is missing or hidden, returns this object's own transform.
	/// </summary>
	public Transform GetTransform( int _no = -1 )
	{
		if( mSprite != null && _no != -1 && _no < mSprite.Length )
		{
			if( mSprite[_no] != null && mSprite[_no].gameObject.activeSelf )
			{
				return mSprite[_no].transform;
			}
		}

		return transform;
	}

	public int GetNumber( int _no = -1 )
	{
		if( mSprite != null && _no != -1 && _no < mSprite.Length )
		{
			if( mSprite[_no] != null && mSprite[_no].gameObject.activeSelf )
			{
				// TextureName holds the single character written by SetNumber, so this parses that
				// digit.
				return int.Parse( mSprite[_no].TextureName );
			}
		}

		return 0;
	}

    // 最初を0番目要素として、その中央位置を決める。
    // 注意：文字がnullなどが入ると結果がおかしくなる
	public Vector3 GetCenterPos( int _no = -1 )
	{
		if( mSprite != null )
		{
			// A valid index whose sprite is missing or hidden skips this branch and falls through
			// to this object's position.
			if( _no != -1 && _no < mSprite.Length )
			{
				if( mSprite[_no] != null && mSprite[_no].gameObject.activeSelf )
				{
					return mSprite[_no].transform.position;
				}
			}
			else
			{
				// 非アクティブがあった時点で、その要素以前から中央を計算して返す
				for( int i = 0; i < mSprite.Length; i++ )
				{
					if( mSprite[i] == null || !mSprite[i].gameObject.activeSelf )
					{
						if( i == 0 )
						{
							return transform.position;
						}
						return mSprite[0].transform.position - ( ( mSprite[0].transform.position - mSprite[i-1].transform.position ) / 2 );
					}
					else if( i == mSprite.Length - 1 )
					{
						return mSprite[0].transform.position - ( ( mSprite[0].transform.position - mSprite[mSprite.Length-1].transform.position ) / 2 );
					}
				}
			}
		}
		return transform.position;
	}

	public void SetWidthScale( float _scale )
	{
		// Falls back to the pool length when SetNumber has not recorded a count.
		int count = mDigitsNum > 0 ? mDigitsNum : mSprite.Length;
		for( int i = 0; i < count; i++ )
		{
			mCalcVector3 = mSprite[i].transform.position;
			switch( mAnchorType )
			{
			case ANCHOR_TYPE.LEFT:
				// Each sprite loses d = Size.x * (1 - _scale) of width; LEFT pulls sprite i left
				// by i*d so sprite 0 stays put and the gaps close toward the left edge.
				mCalcVector3.x -= ( i * ( mSprite[i].Size.x - ( mSprite[i].Size.x * _scale ) ) );
				break;

			case ANCHOR_TYPE.CENTER:
				if( count % 2 == 0 )
				{
					// 中心指定, かつ左右対称になるように
					if( i <= ( count / 2 ) - 1 )
					{
						// With 4 sprites the shifts are +1.5d, +0.5d, -0.5d, -1.5d, closing the
						// gaps symmetrically about the centre.
						mCalcVector3.x += ( ( count / 2 ) - 1 - i + 0.5f ) * ( mSprite[i].Size.x - ( mSprite[i].Size.x * _scale ) );
					}
					else
					{
						mCalcVector3.x -= ( i - ( count / 2 ) + 0.5f ) * ( mSprite[i].Size.x - ( mSprite[i].Size.x * _scale ) );
					}
				}
				else
				{
					// 中心指定, かつ左右対称になるように
					if( i < ( count / 2 ) )
					{
						// With 3 sprites the outer ones move d toward the centre and the middle
						// one stays.
						mCalcVector3.x += ( ( count / 2 ) - i ) * ( mSprite[i].Size.x - ( mSprite[i].Size.x * _scale ) );
					}
					else if( i > ( count / 2 ) )
					{
						mCalcVector3.x -= ( i - ( count / 2 ) ) * ( mSprite[i].Size.x - ( mSprite[i].Size.x * _scale ) );
					}
				}
				break;

			case ANCHOR_TYPE.RIGHT:
				// RIGHT keeps the last sprite fixed and moves sprite i right by (count - 1 - i) *
				// d.
				mCalcVector3.x += ( ( count - 1 - i ) * ( mSprite[i].Size.x - ( mSprite[i].Size.x * _scale ) ) );
				break;
			}
			
			mSprite[i].transform.position = mCalcVector3;
			// Multiplies the current x scale, so repeated calls compound.
			mSprite[i].ScaleX *= _scale;
		}
	}

    public void SetHeightScale(float _scale, int _no = -1)
    {
	    // -1 scales every pooled sprite; otherwise only the given index, and an index at or past
	    // the pool length does nothing.
	    if( _no == -1 )
        {
            for (int i = 0; i < mSprite.Length; i++)
            {
                mSprite[i].ScaleY *= _scale;
            }
            return;
        }
        if (_no < mSprite.Length)
        {
            mSprite[_no].ScaleY *= _scale;
        }
    }

    // アンカーが王が変わった場合に呼ぶ
	public void SetAnchorType( ANCHOR_TYPE _type )
	{
		// Only stores the anchor; placed sprites are not moved until the next SetNumber,
		// DigitsCorrection or SetWidthScale.
		mAnchorType = _type;
	}
}
