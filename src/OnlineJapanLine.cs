/*
 * An edge line follows the marker: UP and BOTTOM lines copy its x, and LEFT and RIGHT lines copy
 * its y. Each line shortens as the marker moves toward that line's side.
 */
using UnityEngine;

public class OnlineJapanLine : MonoBehaviour
{
	public enum STATE_TYPE
	{
		UP = 0,
		BOTTOM = 1,
		LEFT = 2,
		RIGHT = 3
	}

	public STATE_TYPE StateType;

	[SerializeField]
	private GameObject obj;

	[SerializeField]
	private GameObject target;

	private Vector3 pos;

	private Vector3 scale;

	private void Start()
	{
		pos = obj.transform.localPosition;
		scale = obj.transform.localScale;
	}

	private void Update()
	{
		if (StateType == STATE_TYPE.UP)
		{
			// For UP, a marker at y = 122.5 gives 1 − 0.5 = 0.5. A negative y gives a scale above
			// 1. At y ≥ 245 the result is clamped to 0 below, which hides the line.
			scale.x = 1f - target.transform.localPosition.y / 245f;
			pos.x = target.transform.localPosition.x;
		}
		if (StateType == STATE_TYPE.BOTTOM)
		{
			scale.x = 1f - target.transform.localPosition.y / -245f;
			pos.x = target.transform.localPosition.x;
		}
		if (StateType == STATE_TYPE.LEFT)
		{
			// The negative divisor mirrors the RIGHT formula, so a marker at x = −147.5 gives 0.5
			// for LEFT.
			scale.x = 1f - target.transform.localPosition.x / -295f;
			pos.y = target.transform.localPosition.y;
		}
		if (StateType == STATE_TYPE.RIGHT)
		{
			scale.x = 1f - target.transform.localPosition.x / 295f;
			pos.y = target.transform.localPosition.y;
		}
		if (scale.x <= 0f)
		{
			scale.x = 0f;
		}
		// pos and scale were copied from obj in Start, so only the one tracked axis and scale.x
		// change. The other components keep their starting values.
		obj.transform.localPosition = pos;
		obj.transform.localScale = scale;
	}
}
