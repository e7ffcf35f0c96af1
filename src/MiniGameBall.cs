/*
 * Declares a BallScript subclass that adds and overrides nothing.
 */
using UnityEngine;

public class MiniGameBall : BallScript
{
}
