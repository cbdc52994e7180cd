// Stand-in for the Invector third-person controller's characters: health, damage taken by the
// TakeDamage message, death events, the hero's stamina and its recovery, and the AI's waypoint path.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Invector
{
    [Serializable]
    public class vDamage
    {
        public int damageValue = 10;

        public vDamage() { }

        public vDamage(int value) { damageValue = value; }
    }

    public class v_AIController : CharacterController.vCharacter
    {
        public vWaypointArea pathArea;
        public bool randomWaypoints;
    }
}

namespace Invector.CharacterController
{
    public class vCharacter : MonoBehaviour
    {
        public float maxHealth = 100f;
        public float currentHealth = 100f;
        public bool isDead;
        public UnityEvent<GameObject> onDead = new UnityEvent<GameObject>();
        public UnityEvent<vDamage> onReceiveDamage = new UnityEvent<vDamage>();

        public void TakeDamage(vDamage damage)
        {
            if (isDead) return;
            currentHealth = Mathf.Clamp(currentHealth - damage.damageValue, 0f, maxHealth);
            onReceiveDamage.Invoke(damage);
            if (currentHealth <= 0)
            {
                isDead = true;
                onDead.Invoke(gameObject);
            }
        }

        public void ChangeHealth(int value)
        {
            if (!isDead) currentHealth = Mathf.Clamp(currentHealth + value, 0f, maxHealth);
        }
    }

    public class vThirdPersonController : vCharacter
    {
        public static vThirdPersonController instance;
        public Animator animator;
        public float maxStamina = 200f;
        public float currentStamina = 200f;
        public float staminaRecoveryinUnits = 10f;

        void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// Stamina refills every frame in this stub, with none of the Invector motor's recovery
        /// delay after stamina is spent.
        /// </summary>
        void Update()
        {
            if (!isDead) currentStamina = Mathf.Clamp(currentStamina + staminaRecoveryinUnits * Time.deltaTime, 0f, maxStamina);
        }
    }
}
