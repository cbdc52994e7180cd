using System;
using Invector;
using UnityEngine;

/// <summary>
/// A mob or boss without the Invector AI: takes the TakeDamage message of a landed hit and dies at 0
/// health.
/// </summary>
public class EnemyBot : MonoBehaviour
{
    public float maxHealth = 100f;
    public float currentHealth = 100f;
    public bool isDead;
    public vWaypointArea pathArea;
    public bool randomWaypoints;

    public Action<GameObject> onDead;

    Animator animator;

    void Awake()
    {
        animator = GetComponentInChildren<Animator>();
    }

    public void SetStartHealthParameters(float health)
    {
        maxHealth = health;
        currentHealth = health;
    }

    void TakeDamage(vDamage damage)
    {
        if (isDead)
        {
            return;
        }

        currentHealth -= damage.damageValue;
        if (currentHealth <= 0)
        {
            currentHealth = 0;
            isDead = true;
            if (animator)
            {
                animator.SetTrigger(AnimatorHashes.die);
            }
            if (onDead != null)
            {
                onDead(gameObject);
            }
        }
    }
}
