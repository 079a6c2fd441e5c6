/*
 * Spins an object every physics step. Crystals tumble about a random axis chosen once in Start;
 * other objects spin about rotateDirection, with the sign of each component flipped at random.
 */
using UnityEngine;

public class rotateScript : MonoBehaviour
{

    public Vector3 rotateDirection = Vector3.forward;
    public float rotateSpeed = 5f;

    private Vector3 baseRotation;
    private float randx = 1f;
    private float randy = 1f;
    private float randz = 1f;

    void Start()
    {
        // Integer Random.Range excludes the upper bound, so each axis is -1, 0 or 1; an all-zero
        // result leaves a crystal still.
        baseRotation = new Vector3(Random.Range(-1, 2), Random.Range(-1, 2), Random.Range(-1, 2));
        // Each check is an even chance, so one of eight sign patterns is applied to
        // rotateDirection.
        if (Random.value < 0.5f)
        {
            randx = -1f;
        }
        if (Random.value < 0.5f)
        {
            randy = -1f;
        }
        if (Random.value < 0.5f)
        {
            randz = -1f;
        }
        rotateDirection = new Vector3(rotateDirection.x * randx, rotateDirection.y * randy, rotateDirection.z * randz);

    }

    void FixedUpdate()
    {

        if (gameObject.tag == "Crystal")
        {
            // Rotate with a vector turns each axis by its value times the speed in degrees per
            // second; (1, 0, -1) at speed 5, for example, turns x by +5 and z by -5 per second.
            transform.Rotate(baseRotation * rotateSpeed * Time.deltaTime);
        }
        else
        {
            transform.RotateAround(transform.position, rotateDirection, rotateSpeed * Time.deltaTime);
        }
    }

}
