/*
 * Gives the object a random local rotation between 0 and 360 degrees on each axis at start.
 */
using UnityEngine;

public class ParticleSystemRotation : MonoBehaviour {

	private void Start()
	{
		transform.SetLocalEulerAngles(	Random.Range(0.0f, 360.0f),
										Random.Range(0.0f, 360.0f),
										Random.Range(0.0f, 360.0f)	);
	}
}
