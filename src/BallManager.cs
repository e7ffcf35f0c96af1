/*
 * Declares a singleton component that adds no members of its own.
 */
using UnityEngine;

public class BallManager : SingletonCustom<BallManager>
{
}
