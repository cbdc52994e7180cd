// Stand-in for the Invector game controller (respawns the dead hero and raises OnReloadGame),
// waypoint areas, lock-on and the vToList extension.
using System.Collections;
using System.Collections.Generic;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.Events;

namespace Invector
{
    public class vGameController : MonoBehaviour
    {
        public static vGameController instance;
        public vThirdPersonController currentController;
        public Transform spawnPoint;
        public float respawnTimer = 1f;
        public UnityEvent OnReloadGame = new UnityEvent();

        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            if (currentController == null) currentController = vThirdPersonController.instance;
            if (currentController != null) currentController.onDead.AddListener(OnCharacterDead);
        }

        void OnCharacterDead(GameObject hero)
        {
            StartCoroutine(Respawn());
        }

        /// <summary>
        /// Unlike Invector, which spawns a new hero at the spawn point or reloads the scene, this
        /// stub revives the same hero where it fell, and spawnPoint is never read.
        /// </summary>
        IEnumerator Respawn()
        {
            yield return new WaitForSeconds(respawnTimer);
            currentController.isDead = false;
            currentController.currentHealth = currentController.maxHealth;
            currentController.currentStamina = currentController.maxStamina;
            OnReloadGame.Invoke();
        }
    }

    public class vWaypoint : MonoBehaviour
    {
        public Vector3 position { get { return transform.position; } }
    }

    public class vWaypointArea : MonoBehaviour
    {
        public List<vWaypoint> waypoints;
    }

    public class vLockOn : MonoBehaviour
    {
        public Transform currentTarget;

        public void StopLockOnForcibly() { currentTarget = null; }
    }

    public static class vExtensions
    {
        public static List<T> vToList<T>(this T[] array) { return new List<T>(array); }
    }
}
