/*
 * Handles being stomped: the stomper is pushed by KnockbackForce, this object takes
 * DamagePerStomp, and the stomper's jump state is reset.
 */
using UnityEngine;
using MoreMountains.Tools;
using MoreMountains.CorgiEngine;

public class StompableMiS : Stompable
{
	protected override void PerformStomp(CorgiController corgiController)
	{
        // Horizontal knockback is added to the stomper's force, while vertical knockback replaces
        // it.
        corgiController.AddHorizontalForce(KnockbackForce.x);
        corgiController.SetVerticalForce(KnockbackForce.y);
        if (_health != null)
        {
            // InvincibilityDuration is passed as both duration arguments.
            _health.Damage(DamagePerStomp, corgiController.gameObject, InvincibilityDuration, InvincibilityDuration);
        }

        CharacterJump characterJump = corgiController.gameObject.MMGetComponentNoAlloc<CharacterJump>();
        if (characterJump != null)
        {
            characterJump.ResetJumpButtonReleased();
            // The stomper's jump count is restored only when ResetNumberOfJumpsOnStomp is set.
            if (ResetNumberOfJumpsOnStomp)
            {
                characterJump.ResetNumberOfJumps();
            }
        }
    }

    
}
