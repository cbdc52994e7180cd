/*
 * Groups the melee weapon objects that make up one selectable weapon set so they can be shown or
 * hidden together. PlayerStatManager equips the first and second entries of meleeWeapon as the
 * right-hand and left-hand weapons.
 */
using UnityEngine;
using Invector.CharacterController;
using Invector;

public class PlayerWeapon : MonoBehaviour
{
    public vMeleeWeapon[] meleeWeapon;
    public vMeleeAttackObject[] meleeAttackObjects;
    [HideInInspector]
    public float[] weaponDamage;
    [HideInInspector]
    public float[] weaponStamina;
    public string weaponName = string.Empty;

    private void OnEnable()
    {
    }

    public void SetWeaponActive(bool isActive)
    {
        if (meleeWeapon.Length > 0)
        {
            for (int i = 0; i < meleeWeapon.Length; i++)
            {
                // Empty slots in the array are skipped.
                if (meleeWeapon[i] != null)
                {
                    meleeWeapon[i].gameObject.SetActive(isActive);
                }
            }
        }
    }
}
