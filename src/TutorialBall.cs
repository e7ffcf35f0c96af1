/*
 * Tutorial ball type that adds no members to its BallScript base.
 */
using UnityEngine;
using System.Runtime.Remoting;

public class TutorialBall : BallScript {
	
}
