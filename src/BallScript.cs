/*
 * Empty MonoBehaviour with no fields or per-frame logic of its own.
 */
using UnityEngine;

public class BallScript : MonoBehaviour
{
}
