/*
 * Declares a game element type with no members beyond GameElementTraits.
 */
using UnityEngine;

public class Prop : GameElementTraits
{
}
