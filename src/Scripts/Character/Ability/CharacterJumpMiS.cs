/*
 * Subclasses CharacterJump with no members, so jumping behaves exactly like the base ability.
 */
using UnityEngine;
using MoreMountains.Tools;
using MoreMountains.CorgiEngine;


public class CharacterJumpMiS : CharacterJump
{
} 
