/*
 * Gives a bot's attacking melee weapons per-hit damage and stamina values and rescales its health.
 * SetStats stores the values, hooks each weapon's ApplyDamageAction to SetWeaponDamage and applies
 * the first step. Each landed hit then moves to the next step, and CheckWeapon returns to step 0
 * once a second passes with no further hit. Health changes go to whichever of the two controllers
 * the object carries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Invector;

public class BotStatManager : MonoBehaviour
{
    vMeleeManager botMeleeManager;
    List<vMeleeWeapon> weapons = new List<vMeleeWeapon>();
    Invector.v_AIController aiController;
    EnemyBot botController;


    /// <summary>
    /// Per-step damage and stamina; both are indexed by the same currentPunch, so stamina needs at
    /// least as many entries as damages.
    /// </summary>
    int[] botDamages;
    float[] staminaPunches;
    int currentPunch;

    Coroutine pauseCoroutine;
    YieldInstruction pauseChecking = new WaitForSeconds(1);


    void Awake()
    {
        botMeleeManager = GetComponent<vMeleeManager>();
        aiController = GetComponent<Invector.v_AIController>();
        botController = GetComponent<EnemyBot>();
    }

    /// <summary>
    /// Метод установки характеристик
    /// </summary>
    public void SetStats(float maxHealth, float[] damages, float[] stamina)
    {
        if (damages.Length > 0)
        {
            botDamages = new int[damages.Length];
            for (int i = 0; i < damages.Length; i++)
            {
                // Casting truncates: 12.7 becomes 12.
                botDamages[i] = (int)damages[i];
            }
        }
        if (stamina.Length > 0) staminaPunches = stamina;


        if (botMeleeManager != null)
        {
            // Only weapons that can attack get the step values and the hit callback.
            if (botMeleeManager.rightWeapon != null && CheckMeleeType(botMeleeManager.rightWeapon.meleeType))
            {
                weapons.Add(botMeleeManager.rightWeapon);
                botMeleeManager.rightWeapon.ApplyDamageAction += SetWeaponDamage;
            }
            if (botMeleeManager.leftWeapon != null && CheckMeleeType(botMeleeManager.leftWeapon.meleeType))
            {
                weapons.Add(botMeleeManager.leftWeapon);
                botMeleeManager.leftWeapon.ApplyDamageAction += SetWeaponDamage;
            }
            if (weapons.Count > 0)
            {
                SetDamageAndStamina();
            }
        }

        if (maxHealth > 0)
        {
            if (aiController != null)
            {
                // Current health is scaled by the same ratio and keeps its share of the maximum:
                // max 100, current 50 and a new max of 200 give a factor of 2 and current 100.
                float maxHealthMultiplier = maxHealth / aiController.maxHealth;
                aiController.maxHealth = maxHealth;
                aiController.currentHealth *= maxHealthMultiplier;
            }

            if (botController != null)
            {
                botController.SetStartHealthParameters(maxHealth);                
            }
        }
    }


    /// <summary>
    /// Метод проверки типа оружия
    /// </summary>
    bool CheckMeleeType(vMeleeType type)
    {
        return (type == vMeleeType.AttackAndDefense || type == vMeleeType.OnlyAttack);
    }


    /// <summary>
    /// Метод для переключения параметров нанесения удара у моба при нанесении удара игроку
    /// </summary>
    void SetWeaponDamage()
    {
        if (pauseCoroutine != null) StopCoroutine(pauseCoroutine);

        // Steps wrap: with three damages, hits move the index to 1, 2, then 0. The running timer
        // is restarted, so the reset comes only after a full second with no hit.
        currentPunch++;
        if (currentPunch >= botDamages.Length) currentPunch = 0;

        SetDamageAndStamina();

        pauseCoroutine = StartCoroutine(CheckWeapon());
    }


    /// <summary>
    /// Задержка для переключения параметров
    /// </summary>
    IEnumerator CheckWeapon()
    {
        yield return pauseChecking;
        currentPunch = 0;
        SetDamageAndStamina();
    }


    /// <summary>
    /// Установка параметров нанесения удара
    /// </summary>
    void SetDamageAndStamina()
    {
        for (int i = 0; i < weapons.Count; i++)
        {
            weapons[i].damage.damageValue = botDamages[currentPunch];
            weapons[i].staminaCost = staminaPunches[currentPunch];
        }
    }
}
