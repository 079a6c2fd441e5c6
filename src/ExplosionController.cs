/*
 * On spawn, pushes the rigidbody found on each collider within radius of explosionLoc with one
 * impulse explosion force of the set power.
 */
using UnityEngine;

public class ExplosionController : MonoBehaviour
{
    public Transform explosionLoc;
    public float radius = 5.0F;
    public float power = 10.0F;

    // Use this for initialization
    void Start()
    {

        Vector3 explosionPos = explosionLoc.position;
        Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
        foreach (Collider hit in colliders)
        {

            Rigidbody rb = hit.GetComponent<Rigidbody>();

            if (rb != null)
            {
                // Impulse mode applies the push at once, and the zero upwards modifier keeps it
                // straight out from the centre.
                rb.AddExplosionForce(power,
                                    explosionPos, radius, 0.0F,
                                    ForceMode.Impulse);
            }
        }


    }
}
