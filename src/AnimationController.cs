/*
 * Caches the sibling Animator in Awake, so Start can play a configured default state and Play can
 * pass any state name through.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour
{


	#region CASH
	private Animator mAnimator;
	#endregion


	[SerializeField] private bool m_PlayOnStart;
	[SerializeField] private string m_DefaultAnimation;

	private void Awake()
	{
		mAnimator = GetComponent<Animator>();


	}
	// Use this for initialization
	void Start()
	{
		// The default state plays only when m_PlayOnStart is set; otherwise nothing plays until
		// Play is called.
		if( m_PlayOnStart )
		{
			mAnimator.Play( m_DefaultAnimation );
		}
	}

	public void Play( string _motion )
	{
		mAnimator.Play( _motion );
	}
}
