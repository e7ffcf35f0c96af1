/*
 * Draws a highlight over the bracket lines leading from a match's winner, either at once or by
 * growing each segment in turn. SetData copies the position, rotation and size of the winner's
 * first and second bracket lines and of the single third line onto the animationLine overlays,
 * then widens, thickens and colours them. StartLineAnimation tweens the width of the current
 * overlay from zero to its saved length with iTween, and CompAnimation chains each next overlay
 * until none are left. SetData must run before StartLineAnimation, because it fills
 * animationLineLength and animationNo, which the tween callbacks read.
 */
using System;
using UnityEngine;

public class TournamentLine : MonoBehaviour
{
	private static Color32 defColor = new Color32(229, 6, 39, byte.MaxValue);

	private static Color32 ownColor = new Color32(46, 101, 191, byte.MaxValue);

	[SerializeField]
	[Header("１本目の線")]
	private tk2dSlicedController[] firstLine;

	[SerializeField]
	[Header("２本目の線")]
	private tk2dSlicedController[] secondLine;

	[SerializeField]
	[Header("３本目の線")]
	private tk2dSlicedController thirdLine;

	[SerializeField]
	[Header("アニメーション線")]
	private tk2dSlicedController[] animationLine;

	/// <summary>
	/// Full overlay widths saved by SetData before zeroing, so SetValue knows how far each segment
	/// must grow.
	/// </summary>
	private float[] animationLineLength;

	[SerializeField]
	[Header("得点")]
	private TMPro.TextMeshPro[] pointText;

	private float ANIMATION_TIME = 1f;

	private float animationTime;

	private float animationDelayTime;

	private int winPlayer;

	private bool lineAnimation;

	/// <summary>
	/// Index of the overlay currently growing, and past the last one once the chain has finished.
	/// </summary>
	private int animationNo;

	private Color colorTemp;

	public void SetData(int _firstPersonPoint, int _secondPersonPoint, bool _animation, bool _playerWin, float _delay = 0f)
	{
		animationLineLength = new float[this.animationLine.Length];
		animationDelayTime = _delay;
		// Player 0 wins only on a strictly higher score, so a 3–3 tie picks player 1.
		winPlayer = ((_firstPersonPoint > _secondPersonPoint) ? 0 : 1);
		animationNo = 0;
		if (firstLine.Length != 0 && firstLine != null)
		{
			this.animationLine[0].transform.SetPosition(this.firstLine[winPlayer].transform.position.x, this.firstLine[winPlayer].transform.position.y, this.animationLine[0].transform.position.z);
			this.animationLine[0].transform.rotation = this.firstLine[winPlayer].transform.rotation;
			this.animationLine[0].Dimensions = this.firstLine[winPlayer].Dimensions;
			// The overlay is made longer by half the line's thickness and twice as thick, so it
			// covers the line underneath. Example: 100×4 becomes 102×8.
			this.animationLine[0].DimensionsX += this.animationLine[0].DimensionsY / 2f;
			this.animationLine[0].DimensionsY *= 2f;
		}
		else
		{
			// With no first-line set, the chain starts at overlay 1. A missing second line does
			// not move the start on.
			animationNo++;
		}
		if (secondLine.Length != 0 && secondLine != null)
		{
			this.animationLine[1].transform.SetPosition(this.secondLine[winPlayer].transform.position.x, this.secondLine[winPlayer].transform.position.y, this.animationLine[1].transform.position.z);
			this.animationLine[1].transform.rotation = this.secondLine[winPlayer].transform.rotation;
			this.animationLine[1].Dimensions = this.secondLine[winPlayer].Dimensions;
			this.animationLine[1].DimensionsX += this.animationLine[1].DimensionsY / 2f;
			this.animationLine[1].DimensionsY *= 2f;
		}
		if (thirdLine != null)
		{
			this.animationLine[2].transform.SetPosition(this.thirdLine.transform.position.x, this.thirdLine.transform.position.y, this.animationLine[2].transform.position.z);
			this.animationLine[2].transform.rotation = this.thirdLine.transform.rotation;
			this.animationLine[2].Dimensions = this.thirdLine.Dimensions;
			this.animationLine[2].DimensionsX += this.thirdLine.DimensionsY / 2f;
			this.animationLine[2].DimensionsY *= 2f;
		}
		for (int i = 0; i < this.animationLine.Length; i++)
		{
			if (!(this.animationLine[i] != null))
			{
				continue;
			}
			// Without animation the overlays appear at once at full width. With it they stay
			// hidden and at zero width until their tween starts.
			if (!_animation)
			{
				this.animationLine[i].gameObject.SetActive(true);
			}
			else
			{
				this.animationLine[i].gameObject.SetActive(false);
				this.animationLineLength[i] = this.animationLine[i].DimensionsX;
				this.animationLine[i].DimensionsX = 0f;
			}
			if (_playerWin)
			{
				this.animationLine[i].Color = ownColor;
			}
			else
			{
				this.animationLine[i].Color = defColor;
			}
		}
		// This flag gates StartLineAnimation and makes IsComp report done when no animation was
		// requested.
		lineAnimation = _animation;
	}

	/// <summary>
	/// Hides the score texts and overlays and clears the flag, so StartLineAnimation does nothing
	/// until SetData runs again.
	/// </summary>
	public void Reset()
	{
		for (int i = 0; i < this.pointText.Length; i++)
		{
			this.pointText[i].gameObject.SetActive(false);
		}
		for (int i = 0; i < this.animationLine.Length; i++)
		{
			if (this.animationLine[i] != null)
			{
				this.animationLine[i].gameObject.SetActive(false);
			}
		}
		lineAnimation = false;
	}

	public void StartLineAnimation()
	{
		if (lineAnimation)
		{
			this.animationLine[animationNo].gameObject.SetActive(true);
			// Only this first segment waits for animationDelayTime. The segments chained in
			// CompAnimation start as soon as the previous one ends.
			iTween.ValueTo(base.gameObject, iTween.Hash(iTween.PARAM_LIST.FROM, 0f, iTween.PARAM_LIST.TO, 1f, iTween.PARAM_LIST.TIME, ANIMATION_TIME, iTween.PARAM_LIST.CALL_UPDATE_METHOD, (Action<object>)delegate(object value)
			{
				SetValue((float)value);
			}, iTween.PARAM_LIST.CALL_END_METHOD, (Action)delegate
			{
				CompAnimation();
			}, iTween.PARAM_LIST.DELAY, animationDelayTime));
		}
	}

	public void SetValue(float _time)
	{
		// The tween value runs from 0 to 1 and is scaled by the saved length. Example: 0.5 × 102
		// gives a width of 51.
		this.animationLine[animationNo].DimensionsX = _time / ANIMATION_TIME * animationLineLength[animationNo];
	}

	public void CompAnimation()
	{
		// Moves to the next overlay. Once the index reaches the array length, no more tweens are
		// started.
		animationNo++;
		if (animationNo < animationLine.Length)
		{
			this.animationLine[animationNo].gameObject.SetActive(true);
			iTween.ValueTo(base.gameObject, iTween.Hash(iTween.PARAM_LIST.FROM, 0f, iTween.PARAM_LIST.TO, 1f, iTween.PARAM_LIST.TIME, ANIMATION_TIME, iTween.PARAM_LIST.CALL_UPDATE_METHOD, (Action<object>)delegate(object value)
			{
				SetValue((float)value);
			}, iTween.PARAM_LIST.CALL_END_METHOD, (Action)delegate
			{
				CompAnimation();
			}));
		}
	}

	public bool IsComp()
	{
		// Done when every segment has run, or when SetData asked for no animation.
		if (animationNo >= animationLine.Length || !lineAnimation)
		{
			return true;
		}
		return false;
	}
}
