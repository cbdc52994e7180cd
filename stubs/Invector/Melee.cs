// Stand-in for the Invector melee system: weapons with damage, stamina cost and melee type, and a
// manager whose landed hit damages the target, costs the attacker stamina and tells the weapon.
using System;
using Invector;
using Invector.CharacterController;
using UnityEngine;

public enum vMeleeType { OnlyDefense, OnlyAttack, AttackAndDefense }

public class vMeleeAttackObject : MonoBehaviour
{
    public vDamage damage;
}

public class vMeleeWeapon : vMeleeAttackObject
{
    public vMeleeType meleeType = vMeleeType.OnlyAttack;
    public float staminaCost = 10f;
    public Action ApplyDamageAction;
}

public class vMeleeManager : MonoBehaviour
{
    public vMeleeWeapon rightWeapon;
    public vMeleeWeapon leftWeapon;
    public vDamage defaultDamage;
    public float defaultStaminaCost = 10f;

    public void SetRightWeapon(vMeleeWeapon weapon) { rightWeapon = weapon; }

    public void SetLeftWeapon(vMeleeWeapon weapon) { leftWeapon = weapon; }

    public float GetAttackStaminaCost() { return rightWeapon != null ? rightWeapon.staminaCost : defaultStaminaCost; }

    /// <summary>A landed hit of the hand weapon (or the bare hands) on the target.</summary>
    public void Hit(GameObject target)
    {
        vCharacter self = GetComponent<vCharacter>();
        if (self != null && self.isDead) return;
        vMeleeWeapon weapon = rightWeapon != null ? rightWeapon : leftWeapon;
        target.SendMessage("TakeDamage", new vDamage(weapon != null ? weapon.damage.damageValue : defaultDamage.damageValue));
        vThirdPersonController hero = self as vThirdPersonController;
        if (hero != null) hero.currentStamina = Mathf.Clamp(hero.currentStamina - GetAttackStaminaCost(), 0f, hero.maxStamina);
        if (weapon != null && weapon.ApplyDamageAction != null) weapon.ApplyDamageAction();
    }
}
