/*
 * Wraps a tk2dButton and the object's tk2d sprite behind one interface. ButtonInit runs in Awake
 * and on each Button access; it reuses or adds the tk2dButton and copies the scale and interval
 * settings into it. It also points the button's message at this object's ButtonClick, which relays
 * to the clickEvent UnityEvent. SpriteInit lazily adds a controller for a plain or sliced tk2d
 * sprite and records which kind it found. The texture and color properties dispatch on that kind,
 * falling back to neutral values when neither exists.
 */
using UnityEngine;

/// <summary>
/// tk2dボタンの操作用クラス
/// </summary>
public class tk2dButtonController : MonoBehaviour
{
	/// <summary>
	/// NONE means no sprite has been detected yet; SpriteInit tries detection again on every access
	/// while it stays NONE.
	/// </summary>
	private enum SPRITE_TYPE
    {
		NONE,
		SPRITE,
		SLICED,
    }

	private tk2dButton button = null;
	private tk2dSpriteController sprite = null;
	private tk2dSlicedController slicedSprite = null;

	public tk2dButton Button
	{
		get
		{
			// Setting up here lets other components use Button before this object's Awake has run.
			ButtonInit();
			return button;
		}
	}


	/// <summary>
	/// These values are copied into the tk2dButton only at first setup, so later changes to them do
	/// not reach the button.
	/// </summary>
	[Header( "拡大率" )]
	public float targetScale = 1.1f;
	[Header( "拡大時間" )]
	public float scaleTime = 0.05f;
	[Header( "クリックインターバル" )]
	public float pressedWaitTime = 0.3f;
	[Header( "ボタンテキスト" )]
	public TMPro.TextMeshPro text = null;
	public TMPro.TextMeshPro Text { get => text; }
	[Header( "ボタンテキスト" )]
	public tk2dSprite textSprite = null;
	public tk2dSprite TextSprite { get => textSprite; }
	public tk2dSpriteController Sprite
	{
		get
		{
			SpriteInit();
			return sprite;
		}
	}

	/// <summary>
	/// テクスチャ（ケースタイプによって変更可能）
	/// </summary>
	public string TextureName
	{
		get
		{
			SpriteInit();
			switch( spriteType )
			{
				case SPRITE_TYPE.SPRITE:	return sprite.TextureName;
				case SPRITE_TYPE.SLICED:	return slicedSprite.TextureName;
				// Empty string when neither sprite kind is present; the setter then does nothing.
				default:					return "";
			}
		}
		set
		{
			SpriteInit();
			switch( spriteType )
			{
				case SPRITE_TYPE.SPRITE:
					sprite.TextureName = value;
					break;
				case SPRITE_TYPE.SLICED:
					slicedSprite.TextureName = value;
					break;
			}
		}
	}
	/// <summary>
	/// Each setter refreshes the button's sprite ids so the new name takes effect; ButtonInit
	/// clears all three names at setup.
	/// </summary>
	public string TextureNameDown { set { Button.buttonDownSprite = value; Button.UpdateSpriteIds(); } }

	public string TextureNamePressed { set { Button.buttonPressedSprite = value; Button.UpdateSpriteIds(); } }
	public string TextureNameUp { set { Button.buttonUpSprite = value; Button.UpdateSpriteIds(); } }

	[Header( "クリックイベント" )]
	public UnityEngine.UI.Button.ButtonClickedEvent clickEvent;

	private SPRITE_TYPE spriteType = SPRITE_TYPE.NONE;

    private void Awake()
    {
		ButtonInit();
    }

    private void ButtonInit()
	{
		if( button == null )
		{
			// An existing tk2dButton is reused, but the settings below overwrite its own.
			button = transform.GetComponent<tk2dButton>();
			if(button == null ) { button = gameObject.AddComponent<tk2dButton>(); }
			button.pressedWaitTime = pressedWaitTime;
			button.scaleTime = scaleTime;
			button.targetScale = targetScale;
			button.targetObject = gameObject;
			// ButtonClick is reached through this message name on targetObject. SetTartget or
			// SetMessageName can send it elsewhere, bypassing clickEvent.
			button.messageName = "ButtonClick";
			button.buttonPressedSprite = "";
			button.buttonDownSprite = "";
			button.buttonUpSprite = "";
		}
	}
	private void SpriteInit()
	{
		if( spriteType == SPRITE_TYPE.NONE )
		{
			// If both a tk2dSprite and a tk2dSlicedSprite are found, both controllers are added
			// and SLICED wins, because it is checked last.
			if( sprite == null && GetComponent<tk2dSprite>() != null )
			{
				sprite = gameObject.AddComponent<tk2dSpriteController>();
				spriteType = SPRITE_TYPE.SPRITE;
			}
			if( slicedSprite == null && GetComponent<tk2dSlicedSprite>() != null )
			{
				slicedSprite = gameObject.AddComponent<tk2dSlicedController>();
				spriteType = SPRITE_TYPE.SLICED;
			}
		}
	}

	public void SetTartget( GameObject _target ){ Button.targetObject = _target; }
	public void SetMessageName( string _name ){ Button.messageName = _name; }
	/// <summary>
	/// With no argument, RemoveAllListeners clears runtime listeners only; listeners assigned in
	/// the inspector stay.
	/// </summary>
	public void RemoveClickEvent( UnityEngine.Events.UnityAction _callBack = null )
	{
		if( _callBack != null )
		{
			clickEvent.RemoveListener( _callBack );
		}
		else
		{
			clickEvent.RemoveAllListeners();
		}
	}
	public void AddClickEvent( UnityEngine.Events.UnityAction _callBack ) { clickEvent.AddListener( _callBack ); }

	/// <summary>
	/// Reached through the messageName set in ButtonInit, so renaming it needs a matching change
	/// there.
	/// </summary>
	private void ButtonClick() { clickEvent.Invoke(); }

	public float ColorR
	{
		get
		{
			SpriteInit();
			switch( spriteType )
			{
				case SPRITE_TYPE.SPRITE:	return sprite.ColorR;
				case SPRITE_TYPE.SLICED:	return slicedSprite.ColorR;
				// The channel getters return 0 when no sprite is found, while Color returns white.
				default:					return 0;
			}
		}
		set
		{
			SpriteInit();
			switch( spriteType )
			{
				case SPRITE_TYPE.SPRITE: sprite.ColorR = value; break;
				case SPRITE_TYPE.SLICED: slicedSprite.ColorR = value; break;
			}
		}
	}
	public float ColorG
	{
		get
		{
			SpriteInit();
			switch( spriteType )
			{
				case SPRITE_TYPE.SPRITE: return sprite.ColorG;
				case SPRITE_TYPE.SLICED: return slicedSprite.ColorG;
				default: return 0;
			}
		}
		set
		{
			SpriteInit();
			switch( spriteType )
			{
				case SPRITE_TYPE.SPRITE: sprite.ColorG = value; break;
				case SPRITE_TYPE.SLICED: slicedSprite.ColorG = value; break;
			}
		}
	}
	public float ColorB
	{
		get
		{
			SpriteInit();
			switch( spriteType )
			{
				case SPRITE_TYPE.SPRITE: return sprite.ColorB;
				case SPRITE_TYPE.SLICED: return slicedSprite.ColorB;
				default: return 0;
			}
		}
		set
		{
			SpriteInit();
			switch( spriteType )
			{
				case SPRITE_TYPE.SPRITE: sprite.ColorB = value; break;
				case SPRITE_TYPE.SLICED: slicedSprite.ColorB = value; break;
			}
		}
	}
	public float ColorA
	{
		get
		{
			SpriteInit();
			switch( spriteType )
			{
				case SPRITE_TYPE.SPRITE: return sprite.ColorA;
				case SPRITE_TYPE.SLICED: return slicedSprite.ColorA;
				default: return 0;
			}
		}
		set
		{
			SpriteInit();
			switch( spriteType )
			{
				case SPRITE_TYPE.SPRITE: sprite.ColorA = value; break;
				case SPRITE_TYPE.SLICED: slicedSprite.ColorA = value; break;
			}
			// Only alpha reaches the text parts; ColorR, ColorG, ColorB and Color change the
			// sprite alone.
			if( Text != null )
			{
				// Color is a struct, so the alpha is changed on a scratch copy and written back;
				// assigning .a on the property result would not compile.
				colorTemp = Text.color;
				colorTemp.a = value;
				Text.color = colorTemp;
			}
			if( TextSprite != null )
			{
				colorTemp = TextSprite.color;
				colorTemp.a = value;
				TextSprite.color = colorTemp;
			}
		}
	}
	private Color colorTemp;
	public Color Color
	{
		get
		{
			SpriteInit();
			switch( spriteType )
			{
				case SPRITE_TYPE.SPRITE: return sprite.Color;
				case SPRITE_TYPE.SLICED: return slicedSprite.Color;
				default: return Color.white;
			}
		}
		set
		{
			SpriteInit();
			switch( spriteType )
			{
				case SPRITE_TYPE.SPRITE: sprite.Color = value; break;
				case SPRITE_TYPE.SLICED: slicedSprite.Color = value; break;
			}
		}
	}

}
