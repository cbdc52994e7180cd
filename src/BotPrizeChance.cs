/*
 * When the owning bot dies, rolls each entry in prizesList and spawns every winner one unit above
 * the body. Awake finds an Invector vCharacter, or else an EnemyBot, in the parents. It subscribes
 * BotDead only when there are prizes. BotDead unsubscribes first, so it runs once per death. Gold
 * prizes get a higher chance from the saved LUCK value and receive a random amount.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// For prizes
/// </summary>
public class BotPrizeChance : MonoBehaviour 
{
    public List<BotPrize> prizesList;
    public Invector.CharacterController.vCharacter character;
    public EnemyBot enemyBot;
    int prizesListCount;
    
    public BotPrizeChance() { }

    void Awake()
    {
        if (!character)
        {
            character = GetComponentInParent<Invector.CharacterController.vCharacter>();
        }
        // Cached once, so entries added to the list after Awake are never rolled.
        prizesListCount = prizesList.Count;
        if (character)
        {
            if (prizesListCount > 0)
            {
                character.onDead.AddListener(BotDead);
            }
        }
        else
        {
            if (!enemyBot)
            {
                enemyBot = GetComponentInParent<EnemyBot>();
            }
            if (enemyBot && prizesListCount > 0)
            {
                enemyBot.onDead += BotDead;
            }
        }	
	}

    /// <summary>
    /// Remove a listener and create prize
    /// </summary>
    void BotDead(GameObject obj)
    {
        if (character)
        {
            character.onDead.RemoveListener(BotDead);
        }
        else if (enemyBot)
        {
            enemyBot.onDead -= BotDead;
        }

        for (int i = 0; i < prizesListCount; i++)
        {
            if (prizesList[i].Prefab == null)
            {
                continue;
            }

            // Extra chance for gold only, at 0.05 per LUCK point. Example: LUCK 2 adds 0.1.
            float chance =(prizesList[i].type == PrizeType.GOLD && SaveManager.Instance!=null)? SaveManager.Instance.saveCell.LUCK * 0.05f : 0;

            // Random.Range(0f, 1f) includes both ends. Example: chance 0.3 plus luck 0.1 sets the
            // threshold at 0.6, so about 40% of rolls spawn the prize. A total chance of 1 or more
            // always spawns it.
            if (Random.Range(0f, 1f) >= 1 - prizesList[i].chance - chance)
            {
                Vector3 pos = (character ? character.transform.position : enemyBot.transform.position) + Vector3.up;
                GameObject go = Instantiate(prizesList[i].Prefab, pos, prizesList[i].Prefab.transform.rotation);
                switch (prizesList[i].type)
                {
                    case PrizeType.GOLD:
                        Bonus bonus = go.GetComponent<Bonus>();
                        if (bonus)
                        {
                            // The int overload of Random.Range excludes its maximum, so the +1
                            // makes maxValue reachable. Example: min 5, max 10 gives 5 to 10.
                            bonus.SetValue(Random.Range(prizesList[i].minValue, prizesList[i].maxValue+1));
                        }
                        break;
                }
            }
        }
    }
}
