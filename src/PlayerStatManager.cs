/*
 * Equips one of several weapon sets on the player and sets per-hit melee damage and stamina cost
 * through a combo counter. Awake puts the weapon sets into a table keyed by index and equips the
 * saved choice. SetWeapon hides the previous set, saves the new index and hands the set's pieces
 * to the melee manager. SetCurrentWeaponStats then subscribes to the pieces' damage events. Each
 * damage event advances currentPunch and writes the matching entries of punchDamages and
 * staminaPunches onto the weapons. One second without a hit resets the combo to its first entry.
 * SetStats replaces both per-hit tables.
 */
using Invector.CharacterController;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerStatManager : MonoBehaviour
{
    public vMeleeManager playerMeleeManager;
    public vThirdPersonController playerThirdPersonController;

    /// <summary>
    /// Position in the combo; it selects the entries of punchDamages and staminaPunches to apply.
    /// </summary>
    private int currentPunch = 0;
    /// <summary>
    /// The pending reset timer, kept so that each new hit can cancel it and start it again.
    /// </summary>
    private Coroutine pauseCoroutine = null;
    private List<int> punchDamages = new List<int>();
    private List<float> staminaPunches = new List<float>();
    private List<vMeleeWeapon> weapons = new List<vMeleeWeapon>();
    /// <summary>
    /// One-second wait, created once and reused by every CheckWeapon run.
    /// </summary>
    private YieldInstruction pauseChecking = new WaitForSeconds(1f);
    /// <summary>
    /// Keys are positions in playerWeapons, so a weapon ID is an index into that array.
    /// </summary>
    private Dictionary<int, PlayerWeapon> playerWeaponDictionary = new Dictionary<int, PlayerWeapon>();

    public PlayerWeapon[] playerWeapons;

    private int currentWeaponID = 0;

    private void Awake()
    {
        if ((SaveManager.Instance != null) && (SaveManager.Instance.saveCell != null))
        {
            // The saved ID is read before the table exists; SetWeapon near the end of Awake
            // applies it.
            currentWeaponID = SaveManager.Instance.saveCell.CURRENT_WEAPON;
        }

        if(playerMeleeManager == null)
        {
            playerMeleeManager = GetComponentInChildren<vMeleeManager>();
        }

        if (vThirdPersonController.instance != null)
        {
            playerThirdPersonController = vThirdPersonController.instance;
        }
        else
        {
            playerThirdPersonController = GetComponent<vThirdPersonController>();
        }

        if (playerThirdPersonController == null)
            return;

        // An empty inspector array falls back to every PlayerWeapon under the controller, inactive
        // ones included, so hidden sets are found as well.
        if (playerWeapons.Length == 0)
        {
            playerWeapons = playerThirdPersonController.GetComponentsInChildren<PlayerWeapon>(true);
        }

        if (playerWeapons.Length > 0)
        {
            // Clearing first keeps Add from throwing on keys that are already present.
            if (playerWeaponDictionary.Count > 0)
            {
                playerWeaponDictionary.Clear();
            }

            for (int i = 0; i < playerWeapons.Length; ++i)
            {
                playerWeaponDictionary.Add(i, playerWeapons[i]);
            }

            // If the saved ID is not a key, SetWeapon does nothing and no set is activated.
            SetWeapon(currentWeaponID);
        }
    }

    public void SetWeapon(int weaponID)
    {
        if (playerWeaponDictionary.ContainsKey(weaponID))
        {
            // When the requested ID is already current, as on the call from Awake, nothing is
            // deactivated before activation.
            if ((currentWeaponID != weaponID) && (playerWeaponDictionary.ContainsKey(currentWeaponID)))
            {
                playerWeaponDictionary[currentWeaponID].SetWeaponActive(false);
            }

            currentWeaponID = weaponID;
            playerWeaponDictionary[weaponID].SetWeaponActive(true);

            // Each successful switch writes the ID to the save cell and through SetCurrentWeapon,
            // then saves.
            if (SaveManager.Instance && SaveManager.Instance.saveCell)
            {
                SaveManager.Instance.saveCell.CURRENT_WEAPON = currentWeaponID;
                SaveManager.Instance.SetCurrentWeapon(currentWeaponID);
                SaveManager.Instance.SaveData();
            }

            // Handlers are removed from the old hands before new weapons are assigned. Otherwise a
            // weapon kept across a switch would be subscribed twice and advance the combo twice
            // per hit.
            if (playerMeleeManager != null)
            {
                if (playerMeleeManager.rightWeapon != null)
                {
                    playerMeleeManager.rightWeapon.ApplyDamageAction -= SetWeaponDamage;
                }

                if (playerMeleeManager.leftWeapon != null)
                {
                    playerMeleeManager.leftWeapon.ApplyDamageAction -= SetWeaponDamage;
                }

                // A set with no pieces leaves the manager's weapons in place. A set with one piece
                // empties the left hand.
                if (playerWeaponDictionary[weaponID].meleeWeapon.Length > 0)
                {
                    playerMeleeManager.SetRightWeapon(playerWeaponDictionary[weaponID].meleeWeapon[0]);

                    if (playerWeaponDictionary[weaponID].meleeWeapon.Length > 1)
                    {
                        playerMeleeManager.SetLeftWeapon(playerWeaponDictionary[weaponID].meleeWeapon[1]);
                    }
                    else
                    {
                        playerMeleeManager.leftWeapon = null;
                    }
                }

                SetCurrentWeaponStats();
            }
        }
    }

    /// <summary>
    /// Rebuilds the list of weapons whose damage and stamina this class controls. Only hands whose
    /// melee type can attack are added and subscribed. If neither qualifies, the list stays empty
    /// and nothing is written.
    /// </summary>
    public void SetCurrentWeaponStats()
    {
        if (playerMeleeManager != null)
        {
            weapons.Clear();

            if (playerMeleeManager.rightWeapon != null && CheckMeleeType(playerMeleeManager.rightWeapon.meleeType))
            {
                weapons.Add(playerMeleeManager.rightWeapon);

                playerMeleeManager.rightWeapon.ApplyDamageAction += SetWeaponDamage;
            }

            if (playerMeleeManager.leftWeapon != null && CheckMeleeType(playerMeleeManager.leftWeapon.meleeType))
            {
                weapons.Add(playerMeleeManager.leftWeapon);

                playerMeleeManager.leftWeapon.ApplyDamageAction += SetWeaponDamage;
            }

            if (weapons.Count > 0)
            {
                SetDamageAndStamina();
            }
        }
    }

    /// <summary>
    /// Overwrites each table in place, appending or trimming so that it ends up as long as its
    /// input. For example, 5 old entries and 3 new ones gives RemoveRange(3, 2). The bonus is added
    /// before truncation to int, so 12.7 plus 2 gives 14. An empty array leaves its table
    /// untouched.
    /// </summary>
    public void SetStats(float[] damagesArray, float[] staminaArray, float damageBonus = 0f)
    {
        if (damagesArray.Length > 0)
        {
            int punchDamagesCount = punchDamages.Count;
            int length = damagesArray.Length;

            for (int i = 0; i < length; i++)
            {
                if (i < punchDamagesCount)
                {
                    punchDamages[i] = (int)(damagesArray[i] + damageBonus);
                }
                else
                {
                    punchDamages.Add((int)(damagesArray[i] + damageBonus));
                }
            }

            if (punchDamagesCount > damagesArray.Length)
            {
                punchDamages.RemoveRange(damagesArray.Length, punchDamagesCount - damagesArray.Length);
            }
        }

        if (staminaArray.Length > 0)
        {
            int staminaPunchesCount = staminaPunches.Count;
            int length = staminaArray.Length;

            for (int i = 0; i < length; ++i)
            {
                if (i < staminaPunchesCount)
                {
                    staminaPunches[i] = staminaArray[i];
                }
                else
                {
                    staminaPunches.Add(staminaArray[i]);
                }
            }

            if (staminaPunchesCount > staminaArray.Length)
            {
                staminaPunches.RemoveRange(staminaArray.Length, staminaPunchesCount - staminaArray.Length);
            }
        }

        if (weapons.Count > 0)
        {
            SetDamageAndStamina();
        }
    }

    /// <summary>
    /// Scales current health by the same ratio as the maximum, so the fraction stays the same. For
    /// example, a maximum going from 100 to 150 with current health 40 gives 60. Input of zero or
    /// less is ignored.
    /// </summary>
    public void SetHealth(float maxHealth)
    {
        if (playerThirdPersonController != null && maxHealth > 0f)
        {
            float oldMaxHealth = playerThirdPersonController.maxHealth;
            float multi = maxHealth / oldMaxHealth;

            playerThirdPersonController.maxHealth = maxHealth;
            playerThirdPersonController.currentHealth *= multi;
        }
    }

    /// <summary>
    /// Same proportional scaling as SetHealth, applied to stamina.
    /// </summary>
    public void SetStamina(float maxStamina)
    {
        if (playerThirdPersonController != null && maxStamina > 0f)
        {
            float oldMaxStamina = playerThirdPersonController.maxStamina;
            float multi = maxStamina / oldMaxStamina;

            playerThirdPersonController.maxStamina = maxStamina;
            playerThirdPersonController.currentStamina *= multi;
        }
    }

    private bool CheckMeleeType(vMeleeType type)
    {
        return (type == vMeleeType.AttackAndDefense || type == vMeleeType.OnlyAttack);
    }

    /// <summary>
    /// Runs on every damage event from a subscribed weapon. It cancels the pending reset, advances
    /// the index and writes the new entry's values. The index wraps on the length of punchDamages
    /// only, so with three damage entries it goes 1, 2, 0, 1. A shorter stamina table is covered by
    /// the fallback in SetDamageAndStamina.
    /// </summary>
    private void SetWeaponDamage()
    {
        if (pauseCoroutine != null)
        {
            StopCoroutine(pauseCoroutine);
        }

        currentPunch++;

        if (currentPunch >= punchDamages.Count)
        {
            currentPunch = 0;
        }

        SetDamageAndStamina();

        // Restarting the timer means the combo resets only after a full second with no hit.
        pauseCoroutine = StartCoroutine(CheckWeapon());
    }

    private IEnumerator CheckWeapon()
    {
        // After the wait, the combo returns to its first entry and those values are written.
        yield return pauseChecking;

        currentPunch = 0;

        SetDamageAndStamina();
    }

    /// <summary>
    /// When weapons are listed, each one gets the current entry, falling back to damage 5 and
    /// stamina 10 when the index is past the end of a table. When none are listed, the melee
    /// manager's default damage and stamina cost take the entry directly, with no fallback.
    /// </summary>
    private void SetDamageAndStamina()
    {
        int weaponsCount = weapons.Count;

        if (weaponsCount > 0)
        {
            for (int i = 0; i < weaponsCount; i++)
            {
                weapons[i].damage.damageValue = currentPunch >= punchDamages.Count ? 5 : punchDamages[currentPunch];
                weapons[i].staminaCost = (currentPunch >= staminaPunches.Count) ? 10f : staminaPunches[currentPunch];
            }
        }
        else
        {
            playerMeleeManager.defaultDamage.damageValue = punchDamages[currentPunch];
            playerMeleeManager.defaultStaminaCost = staminaPunches[currentPunch];
        }
    }
}
