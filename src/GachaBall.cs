/*
 * Declares a BallScript subclass with no members, so all of its behavior comes from BallScript.
 */
using UnityEngine;

public class GachaBall : BallScript
{

}
