/*
 * Keeps a count per bonus type and plays particle effects when a bonus is used or picked up. Only
 * health potions are counted. Awake seeds the count from save data and indexes the two effect
 * lists by type. AddBonus, SetBonusToZero and UseHealthPotion (through UseBonus) change the count,
 * report it through SetHealthPotion and write it to SaveManager. The use effect is moved onto the
 * player while it plays, and a coroutine stops it after its configured time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BonusCounter : MonoBehaviour 
{
    /// <summary>
    /// Set in every Awake without a check, so it holds the most recently awakened instance.
    /// </summary>
    public static BonusCounter Instance { get; private set; }
    public GameIntreface Interface;
    /// <summary>
    /// Receives the new potion count after each change. Awake subscribes the interface but never
    /// pushes the starting count.
    /// </summary>
    public Action<int> SetHealthPotion;
    /// <summary>
    /// Only the HEALTH_POTION key is ever added. Passing any other type to AddBonus, SetBonusToZero
    /// or UseBonus makes the indexer throw KeyNotFoundException.
    /// </summary>
    Dictionary<PrizeType, int> bonusesDictionary = new Dictionary<PrizeType, int>();
    /// <summary>
    /// Effects for using a bonus, keyed by type. Two list entries with the same type make Add throw
    /// ArgumentException in Awake.
    /// </summary>
    Dictionary<PrizeType, BonusEffect> effectsDictionary = new Dictionary<PrizeType, BonusEffect>();
    /// <summary>
    /// Effects for picking up a bonus. They are played at a world position and never reparented.
    /// </summary>
    Dictionary<PrizeType, BonusEffect> takeBonusDictionary = new Dictionary<PrizeType, BonusEffect>();

    public List<BonusEffect> BonusEffectList;
    public List<BonusEffect> AddsEffectList;
    Transform selfTransform;

    /// <summary>
    /// Local offset from the player's root at which a use effect is placed.
    /// </summary>
    Vector3 shiftVector = Vector3.up * 0.5f;
	
    void Awake ()
    {
        Instance = this;
        selfTransform = transform;
        foreach (PrizeType type in Enum.GetValues(typeof(PrizeType)))
        {
            switch (type)
            {
                case PrizeType.HEALTH_POTION:
                    // The count starts from the saved potion count when both the save manager and
                    // its cell exist, and from 0 otherwise.
                    if (SaveManager.Instance && SaveManager.Instance.saveCell != null)
                    {
                        bonusesDictionary.Add(type, SaveManager.Instance.saveCell.HEALTH_POTIONS);
                    }
                    else
                    {
                        bonusesDictionary.Add(type, 0);
                    }
                    break;                
            }
        }
        
        foreach (BonusEffect be in BonusEffectList)
        {
            effectsDictionary.Add(be.type, be);
            if (be.particle!=null)
            {
                // Use effects start stopped and parented here, where they wait until UseEffect
                // moves them onto the player.
                be.particle.Stop(true);
                be.particle.transform.SetParent(selfTransform);
            }
        }

        foreach(BonusEffect be in AddsEffectList)
        {
            takeBonusDictionary.Add(be.type, be);
            if (be.particle != null)
            {
                be.particle.Stop(true);
            }
        }

        if (Interface != null)
        {
            SetHealthPotion += Interface.SetHealthPotion;
        }
        
	}

    void Start () 
    {
	
	}

    public void AddBonus(PrizeType type)
    {
        // The new count goes to the callback and is saved straight away, so each pickup is
        // persisted on its own.
        bonusesDictionary[type]++;
        switch (type)
        {
            case PrizeType.HEALTH_POTION:
                if (SetHealthPotion != null)
                {
                    SetHealthPotion(bonusesDictionary[type]);
                }

                if (SaveManager.Instance != null && SaveManager.Instance.saveCell!=null)
                {
                    SaveManager.Instance.saveCell.HEALTH_POTIONS = bonusesDictionary[type];
                    SaveManager.Instance.SaveData();
                }
                break;
        }
    }

    public void SetBonusToZero(PrizeType type)
    {
        bonusesDictionary[type] = 0;
        switch (type)
        {
            case PrizeType.HEALTH_POTION:
                if (SetHealthPotion != null)
                {
                    SetHealthPotion(bonusesDictionary[type]);
                }

                if (SaveManager.Instance != null && SaveManager.Instance.saveCell != null)
                {
                    SaveManager.Instance.saveCell.HEALTH_POTIONS = bonusesDictionary[type];
                    SaveManager.Instance.SaveData();
                }
                break;
        }

    }

    /// <summary>
    /// Returns the count left after using one bonus. Example: a count of 2 drops to 1 and returns
    /// 1. A count of 0 changes nothing and returns 0, with no heal and no effect.
    /// </summary>
    int UseBonus(PrizeType type)
    {
        if (bonusesDictionary[type] > 0)
        {
            bonusesDictionary[type]--;
            switch (type)
            {
                case PrizeType.HEALTH_POTION:
                    if (SetHealthPotion != null)
                    {
                        SetHealthPotion(bonusesDictionary[type]);
                    }

                    if (SaveManager.Instance != null && SaveManager.Instance.saveCell != null)
                    {
                        SaveManager.Instance.saveCell.HEALTH_POTIONS = bonusesDictionary[type];
                        SaveManager.Instance.SaveData();
                    }

                    if (PlayerController.Instance!=null)
                    {
                        PlayerController.Instance.AddHealth(0.2f);
                    }

                    if (LANRIDORFlurry.Instance)
                    {
                        LANRIDORFlurry.Instance.pSetEventKeyVal("Use booster", "HealthPotion");
                    }
                    // Runs only after the count, UI, save, heal and analytics steps have
                    // succeeded.
                    UseEffect(type);
                    break;
            }
            return bonusesDictionary[type];
        }
        return 0;
    }

    /// <summary>
    /// Plays the use effect only when it has a particle and a third-person controller instance
    /// exists. The particle is attached to the player at shiftVector. If its time is above 0,
    /// StopParticle later returns it here. With a time of 0 it stays attached and keeps playing.
    /// </summary>
    void UseEffect(PrizeType type)
    {
        if (effectsDictionary.ContainsKey(type))
        {
            BonusEffect be = effectsDictionary[type];
            if (be.particle != null && Invector.CharacterController.vThirdPersonController.instance)
            {
                effectsDictionary[type].particle.transform.SetParent(Invector.CharacterController.vThirdPersonController.instance.transform);
                effectsDictionary[type].particle.transform.localPosition = shiftVector;
                effectsDictionary[type].particle.gameObject.SetActive(true);
                effectsDictionary[type].particle.Play(true);
                // Each use starts its own timer while all uses share one particle, so the earliest
                // timer stops it.
                if(effectsDictionary[type].time>0)
                StartCoroutine(StopParticle(effectsDictionary[type].particle, effectsDictionary[type].time));
            }
        }
    }

    /// <summary>
    /// Unlike UseEffect, this moves the particle to pos in world space and leaves its parent
    /// unchanged.
    /// </summary>
    public void UseAddBonusEffect(PrizeType type, Vector3 pos)
    {
        if (takeBonusDictionary.ContainsKey(type))
        {
            BonusEffect be = takeBonusDictionary[type];
            if (be.particle != null)
            {
                takeBonusDictionary[type].particle.transform.position = pos;
                takeBonusDictionary[type].particle.gameObject.SetActive(true);
                takeBonusDictionary[type].particle.Play(true);
                if (takeBonusDictionary[type].time > 0)
                    StartCoroutine(StopAddsParticle(takeBonusDictionary[type].particle, takeBonusDictionary[type].time));
            }
        }
    }

    /// <summary>
    /// WaitForSeconds counts scaled time. Reparenting to this object lets the next UseEffect find
    /// the particle where Awake left it.
    /// </summary>
    IEnumerator StopParticle(ParticleSystem system, float time)
    {
        yield return new WaitForSeconds(time);
        system.transform.SetParent(selfTransform);
        system.Stop(true);
    }

    IEnumerator StopAddsParticle(ParticleSystem system, float time)
    {
        yield return new WaitForSeconds(time);
        system.Stop(true);
    }

    /// <summary>
    /// The remaining count returned by UseBonus is discarded here.
    /// </summary>
    public void UseHealthPotion()
    {
        UseBonus(PrizeType.HEALTH_POTION);
    }
}
