/*
 * Tracks health for a breakable object. Once damage brings health to zero or below, it adds a
 * Rigidbody if none exists, removes all constraints, launches the object and destroys it after
 * sixty seconds.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Breakeable : MonoBehaviour
{
    private int meshIndex;

    public float mass = 100f;
    public float breakForceMultiplier = 1f;
    public float health = 1;

	Rigidbody rb;

	// Use this for initialization
	void Awake ()
	{
	    rb = GetComponent<Rigidbody>();
	}

    /// <summary>
    /// Velocity is force times breakForceMultiplier divided by mass; for example, force (0,0,500)
    /// with multiplier 1 and mass 100 gives (0,0,5). Hits after the break only relaunch the object.
    /// </summary>
    public void Break(Vector3 force, float damage)
    {
        if (health > 0)
        {
            health -= damage;
            if (health <= 0)
            {
                if (rb == null)
                {
                    rb = gameObject.AddComponent<Rigidbody>();
                    rb.mass = mass;
                }
                rb.constraints = RigidbodyConstraints.None;
                rb.velocity = force * breakForceMultiplier / mass;


                Destroy(gameObject, 60f);
            }
        }
        else
        {
            rb.velocity = force * breakForceMultiplier / mass;
        }
    }
}
