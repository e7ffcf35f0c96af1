/*
 * Drives one on-screen character made of tk2d sprites: a body, a face, hand sprites, two optional
 * SpriteRenderer variants, a few effect objects and a speech bubble. Show picks the character
 * number, places and scales the body, and either sets full alpha and starts effects at once or
 * fades in with an iTween value tween. That tween calls SetFadeAlpha by name on each update and
 * CompleteFadeIn at the end. Hide and SetVisible undo this, either at once or through a fade that
 * calls FadeOutStart, SetFadeAlpha and CompleteFadeOut by name. Face sprites are looked up by
 * names built from the zero-padded character number, and a coroutine started by name cycles the
 * eyes for the normal face.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterManager : SingletonCustom<CharacterManager>
{
	/// <summary>
	/// Serializable so Unity can store and edit each element of charaClothesSprite in the
	/// inspector.
	/// </summary>
	[System.Serializable]
	public struct CharaClothes
	{
		public tk2dSprite[] sprite;
	}

	/// <summary>
	/// SP_0 to SP_3 are cast to int and padded to two digits in face sprite names, so SP_2 selects
	/// a sprite ending "_face_sp_02". NORMAL uses the blinking face sprites instead.
	/// </summary>
	public enum FaceType
	{
		SP_0 = 0,
		SP_1 = 1,
		SP_2 = 2,
		SP_3 = 3,
		NORMAL = 4,
		MAX = 5
	}

	/// <summary>
	/// 表示するキャラの種類（Showの_charaType：0＝女の子）
	/// </summary>
	public enum UnityCharacterType
	{
		COACH = 0
	}

	/// <summary>
	/// キャラID（Showの_charaType）
	/// </summary>
	public enum ID
	{
		SASACOLE = 0
	}

	/// <summary>
	/// Eye states of one blink, visited by RandomChangeBlink in the order Open, Close, HalfClose,
	/// Open.
	/// </summary>
	private enum Status
	{
		Close = 0,
		HalfClose = 1,
		Open = 2
	}

	[SerializeField]
	private tk2dSprite charaSprite;

	[SerializeField]
	private CharaClothes[] charaClothesSprite;

	[SerializeField]
	private tk2dSprite faceSprite;

	[SerializeField]
	private tk2dSprite[] girlHandSprite;

	[SerializeField]
	private tk2dSprite boyHandSprite;

	[SerializeField]
	private GameObject shineEffect;

	[SerializeField]
	private GameObject exclamationEffect;

	[SerializeField]
	private GameObject[] exclamationSprite;

	[SerializeField]
	private GameObject foggyEffect;

	[SerializeField]
	private tk2dSlicedSprite wordObj;

	[SerializeField]
	private TMPro.TextMeshPro wordText;

	[SerializeField]
	private Transform wordBackStartBorder;

	/// <summary>
	/// Upper bound for the bubble's second dimension, which ShowWord sets to the text's preferred
	/// width plus 60. A preferred width of 250 gives 310, and one of 400 is capped at 380.
	/// </summary>
	[SerializeField]
	private float wordBackMaxWidth = 380f;

	/// <summary>
	/// Cap on the text width that ShowWord uses when centring the text in the bubble.
	/// </summary>
	[SerializeField]
	private float wordTextWidth = 300f;

	/// <summary>
	/// Character number used in sprite names and to choose the face offset, hands and bubble
	/// position. Only 0 and 1 get their own handling, and Show replaces 2 with randomChara.
	/// </summary>
	private int charaType;

	/// <summary>
	/// Set to 0 or 1 by SetRandomChara, and stays 0 until that is called.
	/// </summary>
	private int randomChara;

	/// <summary>
	/// Set by Show and SetEffectVisible(true) and cleared by HideEffect. ShowEffect does nothing
	/// while it is false.
	/// </summary>
	private bool isPlayEffect;

	private List<float[]> charaClothesSpriteAlpha = new List<float[]>();

	private FaceType faceType = FaceType.NORMAL;

	/// <summary>
	/// Kept in 1 to 3 by SetExclamationNum, and reset to 1 by Hide, FadeOutStart and ShowEffect.
	/// </summary>
	private int exclamationNum = 1;

	/// <summary>
	/// Scale from the last Show, passed to the foggy effect's ParticleScaler.
	/// </summary>
	private float scale = 1f;

	[SerializeField]
	private SpriteRenderer chara_boy;

	[SerializeField]
	private SpriteRenderer chara_girl;

	private Status eyeStatus = Status.Open;

	private bool isBlink;

	/// <summary>
	/// Random offset in seconds, rolled once per blink, that is added to timeBlink.
	/// </summary>
	private float fluctTime;

	/// <summary>
	/// Blink timing. A blink lasts timeBlink plus fluctTime seconds, and halfOpenRate of that time
	/// is spent half closed. Each check that does not start a blink waits interval seconds, and a
	/// blink starts when a roll in 0 to 1 exceeds threshold, so on about 70% of checks.
	/// </summary>
	private float timeBlink = 0.15f;

	private float halfOpenRate = 0.05f;

	private float fluctuation = 0.05f;

	private float threshold = 0.3f;

	private float interval = 2f;

	private Color colorTemp;

	private Color[,] ColorPattern = new Color[29, 4]
	{
		{
			new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue),
			new Color32(12, 106, 105, byte.MaxValue),
			new Color32(252, 214, 60, byte.MaxValue),
			new Color32(252, 214, 60, byte.MaxValue)
		},
		{
			new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue),
			new Color32(119, 72, 165, byte.MaxValue),
			new Color32(252, 214, 60, byte.MaxValue),
			new Color32(252, 214, 60, byte.MaxValue)
		},
		{
			new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue),
			new Color32(191, 27, 39, byte.MaxValue),
			new Color32(byte.MaxValue, 116, 165, byte.MaxValue),
			new Color32(byte.MaxValue, 116, 165, byte.MaxValue)
		},
		{
			new Color32(115, 194, 249, byte.MaxValue),
			new Color32(41, 81, 174, byte.MaxValue),
			new Color32(252, 214, 60, byte.MaxValue),
			new Color32(252, 214, 60, byte.MaxValue)
		},
		{
			new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue),
			new Color32(byte.MaxValue, 115, 13, byte.MaxValue),
			new Color32(byte.MaxValue, 66, 66, byte.MaxValue),
			new Color32(byte.MaxValue, 115, 13, byte.MaxValue)
		},
		{
			new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue),
			new Color32(39, 126, 45, byte.MaxValue),
			new Color32(95, 231, 104, byte.MaxValue),
			new Color32(39, 126, 45, byte.MaxValue)
		},
		{
			new Color32(212, 41, 41, byte.MaxValue),
			new Color32(42, 60, 98, byte.MaxValue),
			new Color32(byte.MaxValue, 57, 49, byte.MaxValue),
			new Color32(212, 41, 41, byte.MaxValue)
		},
		{
			new Color32(byte.MaxValue, 188, 235, byte.MaxValue),
			new Color32(130, 26, 92, byte.MaxValue),
			new Color32(231, 90, 179, byte.MaxValue),
			new Color32(231, 90, 179, byte.MaxValue)
		},
		{
			new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue),
			new Color32(47, 47, 47, byte.MaxValue),
			new Color32(252, 214, 60, byte.MaxValue),
			new Color32(252, 214, 60, byte.MaxValue)
		},
		{
			new Color32(249, 248, 141, byte.MaxValue),
			new Color32(149, 59, 19, byte.MaxValue),
			new Color32(233, 121, 22, byte.MaxValue),
			new Color32(233, 121, 22, byte.MaxValue)
		},
		{
			new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue),
			new Color32(byte.MaxValue, 103, 0, byte.MaxValue),
			new Color32(252, 214, 60, byte.MaxValue),
			new Color32(byte.MaxValue, 103, 0, byte.MaxValue)
		},
		{
			new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue),
			new Color32(236, 17, 17, byte.MaxValue),
			new Color32(66, 112, byte.MaxValue, byte.MaxValue),
			new Color32(190, 23, 23, byte.MaxValue)
		},
		{
			new Color32(147, 70, 191, byte.MaxValue),
			new Color32(70, 40, 103, byte.MaxValue),
			new Color32(252, 214, 60, byte.MaxValue),
			new Color32(252, 214, 60, byte.MaxValue)
		},
		{
			new Color32(53, 205, byte.MaxValue, byte.MaxValue),
			new Color32(38, 92, 221, byte.MaxValue),
			new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue),
			new Color32(63, 89, 225, byte.MaxValue)
		},
		{
			new Color32(38, 107, 69, byte.MaxValue),
			new Color32(23, 68, 52, byte.MaxValue),
			new Color32(byte.MaxValue, 24, 24, byte.MaxValue),
			new Color32(212, 37, 37, byte.MaxValue)
		},
		{
			new Color32(148, 148, 148, byte.MaxValue),
			new Color32(38, 35, 35, byte.MaxValue),
			new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue),
			new Color32(38, 35, 35, byte.MaxValue)
		},
		{
			new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue),
			new Color32(0, 75, 212, byte.MaxValue),
			new Color32(18, 98, 244, byte.MaxValue),
			new Color32(18, 98, 244, byte.MaxValue)
		},
		{
			new Color32(204, 60, 73, byte.MaxValue),
			new Color32(113, 36, 43, byte.MaxValue),
			new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue),
			new Color32(223, 33, 49, byte.MaxValue)
		},
		{
			new Color32(14, 55, 112, byte.MaxValue),
			new Color32(35, 45, 71, byte.MaxValue),
			new Color32(74, 210, byte.MaxValue, byte.MaxValue),
			new Color32(74, 210, byte.MaxValue, byte.MaxValue)
		},
		{
			new Color32(byte.MaxValue, 56, 162, byte.MaxValue),
			new Color32(225, 36, 76, byte.MaxValue),
			new Color32(byte.MaxValue, 171, byte.MaxValue, byte.MaxValue),
			new Color32(byte.MaxValue, 120, 240, byte.MaxValue)
		},
		{
			new Color32(byte.MaxValue, 225, 56, byte.MaxValue),
			new Color32(38, 38, 38, byte.MaxValue),
			new Color32(byte.MaxValue, 101, 0, byte.MaxValue),
			new Color32(248, 124, 43, byte.MaxValue)
		},
		{
			new Color32(153, 213, 25, byte.MaxValue),
			new Color32(7, 33, 87, byte.MaxValue),
			new Color32(252, 214, 60, byte.MaxValue),
			new Color32(252, 214, 60, byte.MaxValue)
		},
		{
			new Color32(byte.MaxValue, 142, 0, byte.MaxValue),
			new Color32(65, 81, 184, byte.MaxValue),
			new Color32(byte.MaxValue, 211, 34, byte.MaxValue),
			new Color32(byte.MaxValue, 211, 34, byte.MaxValue)
		},
		{
			new Color32(51, 51, 51, byte.MaxValue),
			new Color32(35, 35, 35, byte.MaxValue),
			new Color32(167, 167, 167, byte.MaxValue),
			new Color32(167, 167, 167, byte.MaxValue)
		},
		{
			new Color32(46, 45, 45, byte.MaxValue),
			new Color32(24, 135, 144, byte.MaxValue),
			new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue),
			new Color32(167, 167, 167, byte.MaxValue)
		},
		{
			new Color32(250, 209, 65, byte.MaxValue),
			new Color32(225, 52, 105, byte.MaxValue),
			new Color32(46, 132, 251, byte.MaxValue),
			new Color32(167, 167, 167, byte.MaxValue)
		},
		{
			new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue),
			new Color32(27, 51, 113, byte.MaxValue),
			new Color32(byte.MaxValue, 213, 60, byte.MaxValue),
			new Color32(167, 167, 167, byte.MaxValue)
		},
		{
			new Color32(32, 32, 32, byte.MaxValue),
			new Color32(56, 55, 55, byte.MaxValue),
			new Color32(byte.MaxValue, 234, 6, byte.MaxValue),
			new Color32(167, 167, 167, byte.MaxValue)
		},
		{
			new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue),
			new Color32(49, 21, 191, byte.MaxValue),
			new Color32(248, 16, 16, byte.MaxValue),
			new Color32(167, 167, 167, byte.MaxValue)
		}
	};

	/// <summary>
	/// The body stays hidden until Show or SetVisible turns it on.
	/// </summary>
	private void Start()
	{
		charaSprite.gameObject.SetActive(false);
	}

	/// <summary>
	/// A _charaType of 2 picks randomChara, and _rot defaults to zero Euler angles. All sprites are
	/// set before the body is turned on at the end.
	/// </summary>
	public void Show(int _charaType, Vector3 _pos, FaceType _faceType = FaceType.NORMAL, float _scale = 1f, bool _isFade = false, float _fadeTime = 0.5f, int _colorNo = 0, Vector3? _rot = null)
	{
		_colorNo = 0;
		Vector3 vector = _rot ?? Vector3.zero;
		faceType = _faceType;
		scale = _scale;
		charaType = _charaType;
		if (charaType == 2)
		{
			charaType = randomChara;
		}
		// The two SpriteRenderers may be left unassigned. When assigned, only the one matching the
		// character number is turned on.
		if (chara_boy != null)
		{
			chara_boy.gameObject.SetActive(charaType == 1);
		}
		if (chara_girl != null)
		{
			chara_girl.gameObject.SetActive(charaType == 0);
		}
		// Set before ShowEffect or CompleteFadeIn runs, because ShowEffect does nothing while this
		// flag is false.
		isPlayEffect = true;
		if (_isFade)
		{
			charaSprite.color = new Color(1f, 1f, 1f, 0f);
			faceSprite.color = new Color(1f, 1f, 1f, 0f);
			for (int i = 0; i < girlHandSprite.Length; i++)
			{
				girlHandSprite[i].color = new Color(1f, 1f, 1f, 0f);
			}
			boyHandSprite.color = new Color(1f, 1f, 1f, 0f);
			if (chara_boy != null)
			{
				chara_boy.color = new Color(1f, 1f, 1f, 0f);
			}
			if (chara_girl != null)
			{
				chara_girl.color = new Color(1f, 1f, 1f, 0f);
			}
			// Cancels any running tween on this object, such as a fade-out whose CompleteFadeOut
			// would otherwise turn the body off after this Show.
			iTween.Stop(base.gameObject);
			iTween.ValueTo(base.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", _fadeTime, "easetype", iTween.EaseType.linear, "onupdate", "SetFadeAlpha", "oncomplete", "CompleteFadeIn"));
		}
		else
		{
			charaSprite.color = new Color(1f, 1f, 1f, 1f);
			faceSprite.color = new Color(1f, 1f, 1f, 1f);
			for (int j = 0; j < girlHandSprite.Length; j++)
			{
				girlHandSprite[j].color = new Color(1f, 1f, 1f, 1f);
			}
			boyHandSprite.color = new Color(1f, 1f, 1f, 1f);
			// Without a fade, effects start at once. With a fade, CompleteFadeIn starts them when
			// the tween ends.
			ShowEffect(_faceType);
			if (chara_boy != null)
			{
				chara_boy.color = ColorPalet.white;
			}
			if (chara_girl != null)
			{
				chara_girl.color = ColorPalet.white;
			}
		}
		// Builds names such as "chara01_body" for character 1. PadLeft adds a zero only to
		// single-digit numbers.
		charaSprite.SetSprite("chara" + charaType.ToString().PadLeft(2, '0') + "_body");
		charaSprite.transform.position = _pos;
		charaSprite.transform.localEulerAngles = vector;
		// Only characters 0 and 1 have face offsets. Any other number keeps the face's previous
		// local position.
		if (charaType == 0)
		{
			faceSprite.transform.SetLocalPosition(-16.3f, 16.5f, -0.1f);
		}
		else if (charaType == 1)
		{
			faceSprite.transform.SetLocalPosition(-26.5f, 25.5f, -0.1f);
		}
		// Only the normal face blinks. A special face stops the blink coroutine so it cannot
		// overwrite the fixed sprite, for example "chara00_face_sp_03" for SP_3 on character 0.
		if (_faceType == FaceType.NORMAL)
		{
			StartBlink();
		}
		else
		{
			StopCoroutine("RandomChangeBlink");
			faceSprite.SetSprite("chara" + charaType.ToString().PadLeft(2, '0') + "_face_sp_" + ((int)_faceType).ToString().PadLeft(2, '0'));
		}
		SetHand(charaType, _faceType);
		// Only X and Y are scaled, so the body's Z scale is left as it was.
		charaSprite.transform.SetLocalScaleX(_scale);
		charaSprite.transform.SetLocalScaleY(_scale);
		charaSprite.gameObject.SetActive(true);
	}

	public void ChangeTitleVer()
	{
	}

	/// <summary>
	/// With a fade, the method returns early. FadeOutStart then resets alpha and effects when the
	/// tween starts, after _delay, and CompleteFadeOut turns the body off at the end. Without a
	/// fade, _delay is not used.
	/// </summary>
	public void Hide(float _delay = 0f, bool _isFade = false, float _fadeTime = 0.5f)
	{
		// Blinking stops on both paths.
		StopCoroutine("RandomChangeBlink");
		if (_isFade)
		{
			iTween.ValueTo(base.gameObject, iTween.Hash("from", 1f, "to", 0f, "time", _fadeTime, "delay", _delay, "easetype", iTween.EaseType.linear, "onstart", "FadeOutStart", "onupdate", "SetFadeAlpha", "oncomplete", "CompleteFadeOut"));
			return;
		}
		iTween.Stop(base.gameObject);
		// The body has its own tween target for MoveTo, so it is stopped here as well as this
		// object.
		iTween.Stop(charaSprite.gameObject);
		charaSprite.gameObject.SetActive(false);
		charaSprite.color = new Color(1f, 1f, 1f, 1f);
		faceSprite.color = new Color(1f, 1f, 1f, 1f);
		for (int i = 0; i < girlHandSprite.Length; i++)
		{
			girlHandSprite[i].color = new Color(1f, 1f, 1f, 1f);
		}
		boyHandSprite.color = new Color(1f, 1f, 1f, 1f);
		HideEffect();
		exclamationNum = 1;
	}

	/// <summary>
	/// Position and fade run on different objects. The body moves, while the fade tween runs on
	/// this object and has no completion callback, so fading to 0 here neither turns off the body
	/// nor restarts effects.
	/// </summary>
	public void MoveTo(Vector3 _pos, float _time, float _delay = 0f, iTween.EaseType _easeType = iTween.EaseType.linear, bool _isFade = false, float _fadeFrom = 0f, float _fadeTo = 1f, float _fadeTime = 0.5f)
	{
		iTween.MoveTo(charaSprite.gameObject, iTween.Hash("position", _pos, "time", _time, "delay", _delay, "easetype", _easeType));
		if (_isFade)
		{
			iTween.ValueTo(base.gameObject, iTween.Hash("from", _fadeFrom, "to", _fadeTo, "time", _fadeTime, "delay", _delay, "onupdate", "SetFadeAlpha"));
		}
	}

	public void SetPosition(Vector3 _pos)
	{
		charaSprite.transform.position = _pos;
	}

	public void SetExclamationNum(int _num)
	{
		// Values outside 1 to 3 fall back to 1, so both 0 and 4 give 1.
		if (_num >= 1 && _num <= 3)
		{
			exclamationNum = _num;
		}
		else
		{
			exclamationNum = 1;
		}
	}

	public void SetRandomChara()
	{
		// The integer overload of Random.Range excludes its upper bound, so the result is 0 or 1.
		randomChara = Random.Range(0, 2);
	}

	/// <summary>
	/// Stopping before starting keeps a single blink coroutine running. Stopping by name only
	/// affects coroutines that were also started by name, which is why both calls use the string
	/// form.
	/// </summary>
	private void StartBlink()
	{
		ResetBlink();
		StopCoroutine("RandomChangeBlink");
		StartCoroutine("RandomChangeBlink");
	}

	/// <summary>
	/// Clearing isBlink makes a restarted coroutine begin with a roll instead of partway through a
	/// blink.
	/// </summary>
	private void ResetBlink()
	{
		SetOpenEyes();
		isBlink = false;
		faceSprite.SetSprite("chara" + charaType.ToString().PadLeft(2, '0') + "_face_00");
	}

	/// <summary>
	/// Eye sprites use suffix 00 for open, 01 for half closed and 02 for closed.
	/// </summary>
	private void SetCloseEyes()
	{
		eyeStatus = Status.Close;
		faceSprite.SetSprite("chara" + charaType.ToString().PadLeft(2, '0') + "_face_02");
	}

	private void SetHalfCloseEyes()
	{
		eyeStatus = Status.HalfClose;
		faceSprite.SetSprite("chara" + charaType.ToString().PadLeft(2, '0') + "_face_01");
	}

	private void SetOpenEyes()
	{
		eyeStatus = Status.Open;
		faceSprite.SetSprite("chara" + charaType.ToString().PadLeft(2, '0') + "_face_00");
	}

	/// <summary>
	/// Runs without end until it is stopped by name. Each blink goes closed, then half closed, then
	/// open, after which the loop returns to rolling every interval seconds.
	/// </summary>
	private IEnumerator RandomChangeBlink()
	{
		while (true)
		{
			if (isBlink)
			{
				switch (eyeStatus)
				{
				case Status.Open:
					SetCloseEyes();
					// With fluctTime 0.02, eyes stay closed for 0.17 × 0.95 = 0.1615 seconds.
					yield return new WaitForSeconds((timeBlink + fluctTime) * (1f - halfOpenRate));
					continue;
				case Status.Close:
					SetHalfCloseEyes();
					// With the same roll, eyes stay half closed for 0.17 × 0.05 = 0.0085 seconds.
					yield return new WaitForSeconds((timeBlink + fluctTime) * halfOpenRate);
					continue;
				case Status.HalfClose:
					SetOpenEyes();
					isBlink = false;
					// Waits one frame before the next roll.
					yield return null;
					continue;
				default:
					continue;
				}
			}
			// A blink chosen here starts only after the interval wait below, so two seconds after
			// this roll.
			if (Random.Range(0f, 1f) > threshold)
			{
				isBlink = true;
				fluctTime = Random.Range(0f - fluctuation, fluctuation);
			}
			yield return new WaitForSeconds(interval);
		}
	}

	/// <summary>
	/// Called by iTween through onupdate with the tweened value. A white tint is set, so any
	/// earlier tint is replaced and only the alpha varies.
	/// </summary>
	private void SetFadeAlpha(float _value)
	{
		charaSprite.color = new Color(1f, 1f, 1f, _value);
		faceSprite.color = new Color(1f, 1f, 1f, _value);
		for (int i = 0; i < girlHandSprite.Length; i++)
		{
			girlHandSprite[i].color = new Color(1f, 1f, 1f, _value);
		}
		boyHandSprite.color = new Color(1f, 1f, 1f, _value);
		if (chara_boy != null)
		{
			chara_boy.color = new Color(1f, 1f, 1f, _value);
		}
		if (chara_girl != null)
		{
			chara_girl.color = new Color(1f, 1f, 1f, _value);
		}
	}

	private void CompleteFadeIn()
	{
		ShowEffect(faceType);
	}

	/// <summary>
	/// Called through onstart once the delay has passed. It turns the body back on at full alpha so
	/// the fade starts from visible, and clears effects and the exclamation count.
	/// </summary>
	private void FadeOutStart()
	{
		charaSprite.gameObject.SetActive(true);
		charaSprite.color = new Color(1f, 1f, 1f, 1f);
		faceSprite.color = new Color(1f, 1f, 1f, 1f);
		for (int i = 0; i < girlHandSprite.Length; i++)
		{
			girlHandSprite[i].color = new Color(1f, 1f, 1f, 1f);
		}
		boyHandSprite.color = new Color(1f, 1f, 1f, 1f);
		HideEffect();
		exclamationNum = 1;
		if (chara_boy != null)
		{
			chara_boy.color = new Color(1f, 1f, 1f, 1f);
		}
		if (chara_girl != null)
		{
			chara_girl.color = new Color(1f, 1f, 1f, 1f);
		}
	}

	/// <summary>
	/// Called at the end of a fade-out, leaving every part at alpha 0 and the body turned off.
	/// </summary>
	private void CompleteFadeOut()
	{
		charaSprite.gameObject.SetActive(false);
	}

	/// <summary>
	/// HideEffect clears isPlayEffect, so the flag is set back at once. SP_0 shows the shine and
	/// SP_3 shows the foggy particles, which need a child named "Foggy". Every other face shows no
	/// effect, and the exclamation effect is never turned on here.
	/// </summary>
	private void ShowEffect(FaceType _faceType)
	{
		if (isPlayEffect)
		{
			HideEffect();
			isPlayEffect = true;
			if (_faceType == FaceType.SP_0)
			{
				shineEffect.SetActive(true);
			}
			if (_faceType == FaceType.SP_3)
			{
				// Sets a base size of 90, then lets ParticleScaler apply the scale from Show.
				foggyEffect.transform.Find("Foggy").GetComponent<ParticleSystem>().startSize = 90f;
				foggyEffect.transform.Find("Foggy").GetComponent<ParticleScaler>().SetStartSize(scale);
				foggyEffect.SetActive(true);
			}
			exclamationNum = 1;
		}
	}

	/// <summary>
	/// Also clears isPlayEffect, so later ShowEffect calls do nothing until Show or
	/// SetEffectVisible(true) sets the flag again.
	/// </summary>
	public void HideEffect()
	{
		isPlayEffect = false;
		shineEffect.SetActive(false);
		exclamationEffect.SetActive(false);
		foggyEffect.SetActive(false);
	}

	/// <summary>
	/// Character 0 hides every hand. Character 1 shows the boy hand except with SP_2 and SP_3, and
	/// always hides the girl hands. Any other number leaves the hands as they were.
	/// </summary>
	private void SetHand(int _charaNo, FaceType _faceType)
	{
		if (_charaNo == 0)
		{
			for (int i = 0; i < girlHandSprite.Length; i++)
			{
				girlHandSprite[i].gameObject.SetActive(false);
			}
			boyHandSprite.gameObject.SetActive(false);
			return;
		}
		if (_charaNo == 1)
		{
			bool active2;
			switch (_faceType)
			{
			case FaceType.NORMAL:
				active2 = true;
				break;
			case FaceType.SP_0:
				active2 = true;
				break;
			case FaceType.SP_1:
				active2 = true;
				break;
			case FaceType.SP_2:
				active2 = false;
				break;
			case FaceType.SP_3:
				active2 = false;
				break;
			default:
				active2 = true;
				break;
			}
			boyHandSprite.gameObject.SetActive(active2);
			for (int j = 0; j < girlHandSprite.Length; j++)
			{
				girlHandSprite[j].gameObject.SetActive(false);
			}
		}
	}

	public void ShowWord(string _wordText, float _delay = 0f)
	{
		// Cancels a pending AnimationWord from an earlier call, together with any other pending
		// Invoke on this component.
		CancelInvoke();
		iTween.Stop(wordObj.gameObject);
		wordObj.gameObject.SetActive(false);
		wordText.text = _wordText;
		string[] lines = wordText.text.Split('\n');
		// Starts flat. AnimationWord later swaps this for a zero X scale and grows X back to 1.
		wordObj.transform.SetLocalScale(1f, 0f, 1f);
		// The first dimension comes from the line count: lines × 40 + 35, capped at 236.51, so 2
		// lines give 115 and 6 lines give 275, which is capped. The second comes from the text
		// width plus 60, capped at wordBackMaxWidth.
		wordObj.dimensions = new Vector2((lines.Length * 40f + 35f > 236.51f) ? 236.51f : (lines.Length * 40f + 35f), (wordText.preferredWidth + 60f <= wordBackMaxWidth) ? (wordText.preferredWidth + 60f) : wordBackMaxWidth);
		// Space in the bubble beyond the start border. The text block is capped at wordTextWidth,
		// and centreOffset is half of what is left over, which centres the text in that space. For
		// example, bubbleSpace 320 and a text width of 300 give an offset of 10.
		float bubbleSpace = wordObj.dimensions.y - wordBackStartBorder.localPosition.y;
		float textWidth = Mathf.Min(wordText.preferredWidth, wordTextWidth);
		float centreOffset = (bubbleSpace - textWidth) * 0.5f;
		// X sits at half of the first dimension. With a border at 20 and a second dimension of
		// 340, bubbleSpace is 320, the offset is 10 and Y is 20 − 150 + 320 − 10 = 180.
		wordText.transform.SetLocalPosition(wordObj.dimensions.x / 2f, wordBackStartBorder.localPosition.y - wordTextWidth * 0.5f + bubbleSpace - centreOffset, -0.1f);
		Invoke("AnimationWord", _delay);
	}

	/// <summary>
	/// Character 1 uses a fixed local position. Other characters place the bubble relative to the
	/// body's world position. The bubble then opens horizontally over 0.3 seconds.
	/// </summary>
	private void AnimationWord()
	{
		if (charaType == 1)
		{
			wordObj.transform.SetLocalPositionX(-180f);
			wordObj.transform.SetLocalPositionY(-57f);
		}
		else
		{
			wordObj.transform.SetPositionX(charaSprite.transform.position.x - 160f);
			wordObj.transform.SetPositionY(charaSprite.transform.position.y - 120f);
		}
		wordObj.gameObject.SetActive(true);
		wordObj.transform.SetLocalScale(0f, 1f, 1f);
		iTween.ScaleTo(wordObj.gameObject, iTween.Hash("x", 1f, "time", 0.3f, "easetype", iTween.EaseType.easeOutQuad));
	}

	/// <summary>
	/// Also cancels a pending AnimationWord and any running scale tween, so a delayed ShowWord
	/// cannot reopen the bubble.
	/// </summary>
	public void HideWord()
	{
		wordObj.gameObject.SetActive(false);
		CancelInvoke();
		iTween.Stop(wordObj.gameObject);
	}

	/// <summary>
	/// Shows or hides the character as it is, without changing sprites, position or face. Making it
	/// visible does not restart the blink coroutine, so the eyes keep their last sprite until Show
	/// runs again.
	/// </summary>
	public void SetVisible(bool _isVisible, bool _isFade = false, float _fadeTime = 0.5f)
	{
		if (_isVisible)
		{
			if (_isFade)
			{
				charaSprite.gameObject.SetActive(true);
				charaSprite.color = new Color(1f, 1f, 1f, 0f);
				faceSprite.color = new Color(1f, 1f, 1f, 0f);
				for (int i = 0; i < girlHandSprite.Length; i++)
				{
					girlHandSprite[i].color = new Color(1f, 1f, 1f, 0f);
				}
				boyHandSprite.color = new Color(1f, 1f, 1f, 0f);
				iTween.Stop(base.gameObject);
				iTween.ValueTo(base.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", _fadeTime, "easetype", iTween.EaseType.linear, "onupdate", "SetFadeAlpha", "oncomplete", "CompleteFadeIn"));
			}
			else
			{
				charaSprite.color = new Color(1f, 1f, 1f, 1f);
				faceSprite.color = new Color(1f, 1f, 1f, 1f);
				for (int j = 0; j < girlHandSprite.Length; j++)
				{
					girlHandSprite[j].color = new Color(1f, 1f, 1f, 1f);
				}
				boyHandSprite.color = new Color(1f, 1f, 1f, 1f);
				// Effects are restored only if they were not turned off by HideEffect or
				// SetEffectVisible(false).
				if (isPlayEffect)
				{
					ShowEffect(faceType);
				}
				if (chara_boy != null)
				{
					chara_boy.color = new Color(1f, 1f, 1f, 1f);
				}
				if (chara_girl != null)
				{
					chara_girl.color = new Color(1f, 1f, 1f, 1f);
				}
				charaSprite.gameObject.SetActive(true);
			}
		}
		else
		{
			StopCoroutine("RandomChangeBlink");
			if (_isFade)
			{
				iTween.ValueTo(base.gameObject, iTween.Hash("from", 1f, "to", 0f, "time", _fadeTime, "easetype", iTween.EaseType.linear, "onstart", "FadeOutStart", "onupdate", "SetFadeAlpha", "oncomplete", "CompleteFadeOut"));
			}
			else
			{
				iTween.Stop(base.gameObject);
				iTween.Stop(charaSprite.gameObject);
				charaSprite.gameObject.SetActive(false);
				charaSprite.color = new Color(1f, 1f, 1f, 1f);
				faceSprite.color = new Color(1f, 1f, 1f, 1f);
				for (int k = 0; k < girlHandSprite.Length; k++)
				{
					girlHandSprite[k].color = new Color(1f, 1f, 1f, 1f);
				}
				boyHandSprite.color = new Color(1f, 1f, 1f, 1f);
				HideEffect();
			}
		}
	}

	/// <summary>
	/// Showing uses the face type stored by the last Show.
	/// </summary>
	public void SetEffectVisible(bool _value)
	{
		if (_value)
		{
			isPlayEffect = true;
			ShowEffect(faceType);
		}
		else
		{
			isPlayEffect = false;
			HideEffect();
		}
	}

	/// <summary>
	/// Reads the body's own active flag, which stays true during a fade-out until CompleteFadeOut
	/// runs.
	/// </summary>
	public bool IsActiveChara()
	{
		return charaSprite.gameObject.activeSelf;
	}

	public bool IsActiveEffect()
	{
		return isPlayEffect;
	}
}
