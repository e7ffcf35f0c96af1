/*
 * Adds nothing to the base class; enabling it calls the empty Localize.
 */
using UnityEngine;
public class tk2dSpriteLocalizer : tk2dLocalizer
{
}
